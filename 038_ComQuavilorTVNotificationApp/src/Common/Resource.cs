using Tizen.Applications;

namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>
    /// The app's files: its own images (in its package's resource folder; no file gives their names, these are
    /// this build's) and the shared folder where the notification service keeps the notifications' images.
    /// </summary>
    public static class Resource
    {
        private static string ResPath => Application.Current?.DirectoryInfo?.Resource ?? string.Empty;

        public static string SharedResPath => Tizen.System.PlatformConfig.GetEnv("TZ_USER_SHARE");

        public static string IconDefaultNotification => ResPath + "images/notification_default_icon.png";

        public static string SlimBannerBG => ResPath + "images/slim_banner_bg.png";
    }
}
