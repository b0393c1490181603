/*
 * Forwards log messages to the TV logger under a fixed tag, so call sites pass only the text. The
 * caller-info attributes let the compiler fill in the calling file, member and line at each call
 * site, and these are passed through unchanged.
 */
using System.Runtime.CompilerServices;
using Log = Tizen.TV.Logger.Log;
using LogLevel = Tizen.TV.Logger.Log.LogLevel;
using InternalLog = Tizen.TV.Logger.Log;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    internal class CommLogger
    {
        public const string LOGTAG = "QUICKSETTINGS";
        public const string LOGTAG_COBA_PRINT = "QUICKSETTINGS_COBA";

        /// <summary>
        /// Callers should not pass file, func or line themselves, or the recorded location becomes
        /// whatever they supplied.
        /// </summary>
        public static void Debug(
            string log,
            [CallerFilePath] string file = "",
            [CallerMemberName] string func = "",
            [CallerLineNumber] int line = 0)
        {
            InternalLog.Debug(LOGTAG, log, file, func, line);

        }

        public static void Info(
            string log,
            [CallerFilePath] string file = "",
            [CallerMemberName] string func = "",
            [CallerLineNumber] int line = 0)
        {
            InternalLog.Info(LOGTAG, log, file, func, line);
        }

        public static void Warn(
           string log,
           [CallerFilePath] string file = "",
           [CallerMemberName] string func = "",
           [CallerLineNumber] int line = 0)
        {
            InternalLog.Warn(LOGTAG, log, file, func, line);
        }

        public static void Error(
           string log,
           [CallerFilePath] string file = "",
           [CallerMemberName] string func = "",
           [CallerLineNumber] int line = 0)
        {
            InternalLog.Error(LOGTAG, log, file, func, line);
        }

        /// <summary>
        /// Same as Info but under a separate tag, so these lines can be filtered apart from the
        /// rest of the app's output.
        /// </summary>
        public static void InfoC(
            string log,
            [CallerFilePath] string file = "",
            [CallerMemberName] string func = "",
            [CallerLineNumber] int line = 0)
        {
            InternalLog.Info(LOGTAG_COBA_PRINT, log, file, func, line);
        }

    }
}
