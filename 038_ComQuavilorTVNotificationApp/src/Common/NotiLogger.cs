/*
 * Wraps the platform log under one tag. The caller attributes make the compiler fill in the
 * calling file, member and line at each call site, so callers pass only the message. The four
 * methods differ only in the log level they call.
 */
using System.Runtime.CompilerServices;

namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>
    /// The app's log: each line goes to the platform log under the app's tag, with the calling file, method and
    /// line.
    /// </summary>
    public static class NotiLogger
    {
        private const string TAG = "NOTIFICATION_UI_APP";

        /// <summary>
        /// Passing file, func or line explicitly replaces the call-site values the compiler would
        /// fill in.
        /// </summary>
        public static void Debug(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            Tizen.Log.Debug(TAG, message, file, func, line);
        }

        public static void Info(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            Tizen.Log.Info(TAG, message, file, func, line);
        }

        public static void Warn(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            Tizen.Log.Warn(TAG, message, file, func, line);
        }

        public static void Error(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            Tizen.Log.Error(TAG, message, file, func, line);
        }
    }
}
