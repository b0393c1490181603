/*
 * Holds fixed settings shared by this library: cloud device and domain values, the client ID and
 * log tag, timing and retry limits, and two key strings.
 */
namespace Tizen.TV.Service.Ambient.Util
{
    static class DEFINE {
        public static class SCLOUD
        {
            public static readonly string DEVICE_ID = "YOUR_DEVICE_ID";
            public static readonly string DOMAIN_URL = "https://api.cloud-service.example/";
            public static readonly string DOMAIN_URL_CHINA = "https://api.cloud-service-cn.example";
        }
        public static class COMMON
        {
            public static readonly string AMBIENT_CLIENT_ID = "YOUR_APP_ID";
            public static readonly string LOG_TAG = "AmbientUtil";
            /// <summary>
            /// Times are in milliseconds: MINUTES is 60,000, so TIMEOUT is one minute and
            /// TIMEOUT_DOWNLOAD is 1,800,000 ms, which is 30 minutes.
            /// </summary>
            public static readonly int SECONDS = 1000;
            public static readonly int MINUTES = 60 * SECONDS;
            public static readonly int TIMEOUT = MINUTES;
            public static readonly int TIMEOUT_DOWNLOAD = 30 * MINUTES;
            public static readonly int RETRY_MAX = 3;
            public static readonly string REGENERATE_TOKEN = "REGENERATE_TOKEN";
            public static readonly string VCONF_KEY_SAT = "db/ambient/cl_server/sat_info";
        }
    }

}
