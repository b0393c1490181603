/*
 * Routes managed log messages to the native dlog_print function under one fixed tag, with one
 * public method per severity level. Each method casts its level to the priority integer the native
 * call expects. It then passes the escaped message as the format string, with no extra arguments.
 */
using System.Runtime.InteropServices;

public static class Interop
{
    public static class Logger
    {
        const string tag = "ibroadcastapp-util";
        /// <summary>
        /// The numeric values are sent unchanged as the dlog priority, so they must match the
        /// native priority numbering.
        /// </summary>
        enum LogLevel
        {
            Verbose = 2,
            Debug = 3,
            Info = 4,
            Warning = 5,
            Error = 6,
            Fatal = 7,
        }

        [DllImport(Libraries.dloglib, EntryPoint = "dlog_print")]
        static extern int dlog_print(int prio, string tag, string fmt,  string[] args);
        /// <summary>
        /// The message is passed as the format string, so any '%' in the text is doubled to be
        /// printed as a literal character.
        /// </summary>
        public static void Debug(string debuglog)
        {
            dlog_print((int)LogLevel.Debug, tag, EscapeFormat(debuglog), null);
        }

        private static string EscapeFormat(string text)
        {
            // A null message stays null rather than throwing, and for example "50% done" becomes
            // "50%% done".
            return text?.Replace("%", "%%");
        }

        public static void Info(string debuglog)
        {
            dlog_print((int)LogLevel.Info, tag, EscapeFormat(debuglog), null);
        }

        public static void Warning(string debuglog)
        {
            dlog_print((int)LogLevel.Warning, tag, EscapeFormat(debuglog), null);
        }

        public static void Error(string debuglog)
        {
            dlog_print((int)LogLevel.Error, tag, EscapeFormat(debuglog), null);
        }

        public static void Fatal(string debuglog)
        {
            dlog_print((int)LogLevel.Fatal, tag, EscapeFormat(debuglog), null);
        }
    }

    static class Libraries
    {
        public const string dloglib = "/usr/lib/libdlog.so.0.0.0";
    }
}
