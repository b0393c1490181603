namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>The user's notification settings: the sound and the services allowed to show notifications.</summary>
    public static class NotificationSetting
    {
        /// <summary>Whether a notification plays its sound: the product's support for it.</summary>
        public static bool AllowSound => NotificationApp.Instance.SupportNotificationSound;

        public static void Init()
        {
            NotiLogger.Info("services are read from " + Resource.SharedResPath);
        }

        /// <summary>A service asks to show its notifications: its on/off option is switched on.</summary>
        public static void RegisterService(string serviceId)
        {
            NotiLogger.Info($"register {serviceId}: {ServiceManager.SetServiceOnOff(serviceId, true)}");
            ViewManager.Instance.SettingPopup?.Update();
        }

        /// <summary>A service's notifications are no longer shown: its on/off option is switched off.</summary>
        public static void UnregisterService(string serviceId)
        {
            NotiLogger.Info($"unregister {serviceId}: {ServiceManager.SetServiceOnOff(serviceId, false)}");
            ViewManager.Instance.SettingPopup?.Update();
        }
    }
}
