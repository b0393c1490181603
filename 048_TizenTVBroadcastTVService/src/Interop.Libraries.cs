/// <summary>
/// Sends log text to the native dlog library under the fixed tag "ITVS", with one static method for
/// each priority.
/// </summary>
internal static class Interop
{
    internal static class Logger
    {
        const string tag = "ITVS";

        [System.Runtime.InteropServices.DllImport(Tizen.TV.Broadcast.TVService.Library.Library.dloglib, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling =true)]
             static extern int dlog_print(int prio, string tag, string fmt, string[] args);

        public static void Debug(string debuglog)
        {
            // dlog_print treats the text as a printf format and gets no arguments here, so each
            // "%" is doubled to print as a literal character.
            dlog_print((int)LogLevel.Debug, tag, debuglog.Replace("%", "%%"), null);
        }

        public static void Info(string debuglog)
        {
            dlog_print((int)LogLevel.Info, tag, debuglog.Replace("%", "%%"), null);
        }

        public static void Warning(string debuglog)
        {
            dlog_print((int)LogLevel.Warning, tag, debuglog.Replace("%", "%%"), null);
        }

        public static void Error(string debuglog)
        {
            dlog_print((int)LogLevel.Error, tag, debuglog.Replace("%", "%%"), null);
        }

        public static void Fatal(string debuglog)
        {
            dlog_print((int)LogLevel.Fatal, tag, debuglog.Replace("%", "%%"), null);
        }

        enum LogLevel
        {
            /// <summary>
            /// These are the priority numbers passed to dlog_print: Verbose is 2, so Debug is 3 and
            /// so on up to Fatal at 7.
            /// </summary>
            Verbose = 2,
            Debug,
            Info,
            Warning,
            Error,
            Fatal,
        }
    }
}
