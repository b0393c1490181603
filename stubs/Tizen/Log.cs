// Stand-in for the OS log (Tizen.Log, dlog): each line goes to standard error as "LEVEL/TAG: message".
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Tizen
{
    public static class Log
    {
        internal static void Print(string level, string tag, string message, string file, string func, int line)
        {
            Console.Error.WriteLine($"{level}/{tag}: {Path.GetFileName(file)}: {func}({line}) > {message}");
        }

        public static void Verbose(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
            => Print("V", tag, message, file, func, line);

        public static void Debug(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
            => Print("D", tag, message, file, func, line);

        public static void Info(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
            => Print("I", tag, message, file, func, line);

        public static void Warn(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
            => Print("W", tag, message, file, func, line);

        public static void Error(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
            => Print("E", tag, message, file, func, line);

        public static void Fatal(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
            => Print("F", tag, message, file, func, line);
    }

    /// <summary>The OS's log for its own platform libraries; the same output as <see cref="Log"/>.</summary>
    internal static class InternalLog
    {
        public static void Debug(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
            => Log.Print("D", tag, message, file, func, line);

        public static void Info(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
            => Log.Print("I", tag, message, file, func, line);

        public static void Warn(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
            => Log.Print("W", tag, message, file, func, line);

        public static void Error(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
            => Log.Print("E", tag, message, file, func, line);

        public static void Fatal(string tag, string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
            => Log.Print("F", tag, message, file, func, line);
    }
}
