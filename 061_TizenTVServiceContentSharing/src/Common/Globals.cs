namespace Tizen.TV.Service.ContentSharing.Common
{
    /// <summary>
    /// The CoSS service app and the keys of the bundles exchanged with it.
    /// </summary>
    public static class Globals
    {
        public static readonly string COSS_SERVICE_APPID = "com.quavilor.tv.coss-service";

        public static readonly string IPC_PORT = "coss.ipc";

        /// <summary>
        /// Keys of a request's bundle (and of the reply carrying a request).
        /// </summary>
        public static class RequestKey
        {
            public static readonly string COSS_RESERVED_DATA = "COSS_RESERVED_DATA";
            public static readonly string COSS_RESERVED_REQUEST_ID = "COSS_RESERVED_REQUEST_ID";
        }

        /// <summary>
        /// Keys of a reply's or an event's bundle.
        /// </summary>
        public static class MessageKey
        {
            public static readonly string COSS_RESERVED_MESSAGE = "COSS_RESERVED_MESSAGE";
            public static readonly string COSS_RESERVED_MESSAGETYPE = "COSS_RESERVED_MESSAGETYPE";
            public static readonly string COSS_RESERVED_EVENTTYPE = "COSS_RESERVED_EVENTTYPE";
            public static readonly string COSS_RESERVED_VERSION = "COSS_RESERVED_VERSION";
            public static readonly string COSS_RESERVED_EXCEPTION = "COSS_RESERVED_EXCEPTION";
        }
    }
}
