using Tizen.TV.System.Information;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    /// <summary>
    /// The system settings the service reads and writes, by the names of the settings' keys. The notification app (038)
    /// sets NotificationBoxResetInternal to 0 when it resets the notification box, for the service to reset its
    /// resources next; MainMenuNotificationCount is the count of notifications the main menu announces.
    /// </summary>
    static class SystemSettingsKeyUtil
    {
        public const SystemSettingsKey KEY_TV_NOTI_RESET_VAL = SystemSettingsKey.NotificationBoxResetInternal;
        public const SystemSettingsKey KEY_TV_ANNOUNCE_NOTIFICATION_LEGACY = SystemSettingsKey.MainMenuNotificationCount;
    }
}
