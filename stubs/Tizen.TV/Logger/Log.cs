// Stand-in for the TV's log library (Tizen.TV.Logger.Log): a tagged line with its caller, written through the OS log to standard error.
namespace Tizen.TV.Logger
{
    public static class Log
    {
        /// <summary>The log levels; no caller names one.</summary>
        public enum LogLevel
        {
        }

        public static void Debug(string tag, string message, string file = "", string func = "", int line = 0) => Tizen.Log.Debug(tag, message, file, func, line);

        public static void Info(string tag, string message, string file = "", string func = "", int line = 0) => Tizen.Log.Info(tag, message, file, func, line);

        public static void Warn(string tag, string message, string file = "", string func = "", int line = 0) => Tizen.Log.Warn(tag, message, file, func, line);

        public static void Error(string tag, string message, string file = "", string func = "", int line = 0) => Tizen.Log.Error(tag, message, file, func, line);
    }
}
