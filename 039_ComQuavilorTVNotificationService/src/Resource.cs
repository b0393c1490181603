namespace Com.Quavilor.TV.NotificationServiceApp
{
    /// <summary>
    /// Where the service keeps its files: its databases and the notifications' images.
    /// </summary>
    static class Resource
    {
        public static class Path
        {
            /// <summary>The user's shared folder (TZ_USER_SHARE), set when the app is created.</summary>
            public static string SharedRes { get; set; }
        }
    }
}
