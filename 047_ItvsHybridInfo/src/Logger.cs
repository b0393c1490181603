/*
 * Sends text messages to the native dlog library under the fixed tag cs-hybrid-info, with one
 * public method per priority. Each public method forwards to LoggerInternal, which casts its
 * LogLevel to int and calls dlog_print with the message as the format string and a null argument
 * array.
 */
using System.Runtime.InteropServices;

public static partial class Interop
{
    public static class Logger
    {
        private const string tag = "cs-hybrid-info";
        [DllImport(Libraries.dloglib, EntryPoint = "dlog_print")]
        private static extern int dlog_print(int prio, string tag, string fmt, string[] args);
        public static void Debug(string debuglog)
        {
            LoggerInternal(LogLevel.Debug, debuglog);
        }

        public static void Info(string debuglog)
        {
            LoggerInternal(LogLevel.Info, debuglog);
        }

        public static void Warning(string debuglog)
        {
            LoggerInternal(LogLevel.Warning, debuglog);
        }

        public static void Error(string debuglog)
        {
            LoggerInternal(LogLevel.Error, debuglog);
        }

        public static void Fatal(string debuglog)
        {
            LoggerInternal(LogLevel.Fatal, debuglog);
        }

        private static void LoggerInternal(LogLevel level, string debuglog)
        {
            dlog_print((int)level, tag, debuglog, null);
        }

        /// <summary>
        /// Priority numbers start at 2 and rise by one, so Debug is 3, Info 4 and Fatal 7; these
        /// are the values dlog_print receives.
        /// </summary>
        private enum LogLevel
        {
            Verbose = 2,
            Debug,
            Info,
            Warning,
            Error,
            Fatal
        }
    }
}
