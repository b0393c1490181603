using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// FSLogger's way to the system log. A message ends at its first '\0', as the system log reads a C string:
    /// the formatted (*C) calls hand over a per-thread buffer whose filler follows that '\0'.
    /// </summary>
    internal static class InternalLog
    {
        private static string Cut(string message)
        {
            if (message == null)
            {
                return "";
            }
            int end = message.IndexOf('\0');
            return end < 0 ? message : message.Substring(0, end);
        }

        public static void Debug(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            Tizen.Log.Debug(tag ?? "", Cut(message), file, func, line);
        }

        public static void Info(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            Tizen.Log.Info(tag ?? "", Cut(message), file, func, line);
        }

        public static void Warn(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            Tizen.Log.Warn(tag ?? "", Cut(message), file, func, line);
        }

        public static void Error(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            Tizen.Log.Error(tag ?? "", Cut(message), file, func, line);
        }
    }
}
