/*
 * Forwards log lines to Tizen.Log under the fixed tag "ChannelList", one method for each level.
 * The caller-info attributes fill the file, member and line at every call site, so callers pass
 * only the message. Path.GetFileName cuts the file down to its bare name. Performance writes at
 * Info level with a prefix.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace Tizen.TV.App.ChannelList
{
    /// <summary>
    /// The channel list apps' log, written through the OS log under one tag with the calling file, method and line;
    /// Performance lines mark the begin and end of timed work.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Every line from these apps carries this tag, so filtering on it catches them all.
        /// </summary>
        private const string Tag = "ChannelList";

        /// <summary>
        /// Passing file, func or line explicitly would override the values taken from the call
        /// site.
        /// </summary>
        public static void Debug(string message = "", [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
            => Tizen.Log.Debug(Tag, message, Path.GetFileName(file), func, line);

        public static void Info(string message = "", [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
            => Tizen.Log.Info(Tag, message, Path.GetFileName(file), func, line);

        public static void Warning(string message = "", [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
            => Tizen.Log.Warn(Tag, message, Path.GetFileName(file), func, line);

        public static void Error(string message = "", [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
            => Tizen.Log.Error(Tag, message, Path.GetFileName(file), func, line);

        public static void Fatal(string message = "", [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
            => Tizen.Log.Fatal(Tag, message, Path.GetFileName(file), func, line);

        /// <summary>
        /// It uses the Info level with a "[PERF] " prefix, so timing lines can be picked out of the
        /// ordinary Info output.
        /// </summary>
        public static void Performance(string message = "", [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
            => Tizen.Log.Info(Tag, "[PERF] " + message, Path.GetFileName(file), func, line);
    }
}
