using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>The app's usage statistics (KPI): each record is a category and its fields, written to the log.</summary>
    public static class KPILogger
    {
        public enum CategoryType
        {
            NOTI_SHOW,
            NOTI_BANNER,
            NOTI_CENTER,
            BTN_SEL,
            VIEW_ALL_SEL,
            SETTING_SEL,
            DELETE_SEL,
        }

        /// <summary>Why a view was closed.</summary>
        public enum CloseType
        {
            Etc,
            Timeout,
            Exit,
            Return,
            ClickButton,
        }

        public static void SendKPILog(CategoryType category, Dictionary<string, string> data)
        {
            string fields = data == null ? string.Empty : string.Join(", ", data.Select(kv => kv.Key + "=" + kv.Value));
            NotiLogger.Info($"[KPI] {category}: {fields}");
        }

        public static class Util
        {
            /// <summary>The count of stored notifications as text; empty when it can't be read.</summary>
            public static string TryGetNotificationCount()
            {
                try
                {
                    return NotificationDataProvider.GetNotificationCount().ToString(CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    NotiLogger.Error("Failed to get the count: " + e.Message);
                    return string.Empty;
                }
            }

            public static string GetCurrentTime(string format)
            {
                return DateTime.Now.ToString(format, CultureInfo.InvariantCulture);
            }

            /// <summary>Whole seconds since a time given in ticks.</summary>
            public static long GetDurationSec(long startTicks)
            {
                return (DateTime.Now.Ticks - startTicks) / TimeSpan.TicksPerSecond;
            }

            /// <summary>What plays behind the app; no file names where it is read, so it is empty.</summary>
            public static string GetBackgroundSource()
            {
                return string.Empty;
            }
        }
    }
}
