/*
 * Implements ILogger on the Tizen platform log. Each instance writes under the tag it was made
 * with, and every level passes the caller's file name, member and line, which the caller-info
 * attributes fill in so call sites give only the message. TraceBegin and TraceEnd log fixed
 * markers at debug level, so a pair of calls brackets the work of one member.
 */
using System.IO;
using System.Runtime.CompilerServices;
using PanelKeyApp.Core.Infrastructures;

namespace PanelKeyApp.TizenTV.Infrastructures
{
    /// <summary>
    /// The app's logger: the platform log under its tag, with the caller's file, member and line.
    /// </summary>
    public class TizenTVLogger : ILogger
    {
        /// <summary>
        /// The log tag for every line this instance writes, fixed at construction.
        /// </summary>
        private readonly string _tag;

        public TizenTVLogger(string tag)
        {
            _tag = tag;
        }

        public void Debug(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            // Path.GetFileName keeps only the file's name, so a caller in a file whose path ends
            // in Views/GuidanceView.cs is logged as GuidanceView.cs.
            Tizen.Log.Debug(_tag, message, Path.GetFileName(file), func, line);
        }

        public void Error(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            Tizen.Log.Error(_tag, message, Path.GetFileName(file), func, line);
        }

        public void Info(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            Tizen.Log.Info(_tag, message, Path.GetFileName(file), func, line);
        }

        public void Fatal(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            Tizen.Log.Fatal(_tag, message, Path.GetFileName(file), func, line);
        }

        public void Verbose(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            Tizen.Log.Verbose(_tag, message, Path.GetFileName(file), func, line);
        }

        public void Warn(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            Tizen.Log.Warn(_tag, message, Path.GetFileName(file), func, line);
        }

        public void TraceBegin([CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            // Logs at the same debug level as Debug, with BEGIN >>>> as the message. The matching
            // TraceEnd writes END <<<<, and both carry the member's name so the two lines can be
            // paired in the log.
            Tizen.Log.Debug(_tag, "BEGIN >>>>", Path.GetFileName(file), func, line);
        }

        public void TraceEnd([CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            Tizen.Log.Debug(_tag, "END <<<<", Path.GetFileName(file), func, line);
        }
    }
}
