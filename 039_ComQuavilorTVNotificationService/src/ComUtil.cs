/*
 * Writes the notification service's log lines at info, error and debug level, all under the one
 * tag NOTI_SERVICE.
 */
using System.Runtime.CompilerServices;
using Tizen;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    /// <summary>
    /// The service's log lines, under one tag, with the caller's file, method and line.
    /// </summary>
    static class ComUtil
    {
        const string TAG = "NOTI_SERVICE";

        /// <summary>
        /// Callers pass only the message. The caller-info attributes fill in the calling file's
        /// full path, the member and the line, and the path reaches the log untrimmed.
        /// </summary>
        public static void LOGI(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            Log.Info(TAG, message, file, func, line);
        }

        public static void LOGE(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            Log.Error(TAG, message, file, func, line);
        }

        public static void LOGD(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            Log.Debug(TAG, message, file, func, line);
        }
    }
}
