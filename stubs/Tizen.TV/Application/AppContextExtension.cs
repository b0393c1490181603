// Stand-in for the TV platform's app context (Tizen.TV.Application.AppContextExtension): the UI type and priority the app tells the platform, kept; the full-screen app is the running app (the only one with a window here) until told otherwise.
using System;
using System.Threading.Tasks;

namespace Tizen.TV.Application
{
    public static class AppContextExtension
    {
        private static UIType uiType = UIType.TvBase;
        private static Priority priority = Priority.Normal;

        /// <summary>Raised when another app takes the full screen; no other app runs here, so nothing raises it.</summary>
        public static event EventHandler<FullscreenApplicationChangedEventArgs> FullscreenApplicationChanged;

        /// <summary>Tells the platform the kind of UI the app shows now.</summary>
        public static void SetUIType(UIType type) => uiType = type;

        /// <summary>The same, without waiting for the platform: done at once here.</summary>
        public static Task SetUITypeAsync(UIType type)
        {
            SetUIType(type);
            return Task.CompletedTask;
        }

        /// <summary>Tells the platform how the app's window ranks against others.</summary>
        public static void SetPriority(Priority value) => priority = value;

        /// <summary>The app shown full screen: the running app.</summary>
        public static string GetFullscreenApplicationId()
        {
            return Tizen.Applications.Application.Current?.ApplicationInfo?.ApplicationId;
        }
    }
}
