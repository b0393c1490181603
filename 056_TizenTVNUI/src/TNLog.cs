/*
 * Every level method funnels into Print, which adds the managed thread id and a Stopwatch
 * timestamp and hands the call to one logger shared by the whole class. The level letter D, I, W,
 * E or P passed with each call mirrors its LogLevel.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The widgets' log: each call goes to the system log under the tag "TV.NUI" through DlogLogger, with the
    /// caller's member, file and line.
    /// </summary>
    internal static class TNLog
    {
        private static readonly ITNLog logger = new DlogLogger("TV.NUI");

        private static void Print(LogLevel level, string levelString, string message, string memberName, string filePath, int lineNumber)
        {
            // Stopwatch.GetTimestamp gives high-resolution ticks, not a clock time;
            // Stopwatch.Frequency converts differences between them to seconds.
            logger.Print(level, levelString, message, memberName, filePath, lineNumber, Environment.CurrentManagedThreadId, Stopwatch.GetTimestamp());
        }

        /// <summary>
        /// The compiler fills in the caller-info defaults at each call site; passing them
        /// explicitly overrides what gets logged, so callers pass only the message.
        /// </summary>
        public static void D(string message, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            Print(LogLevel.Debug, "D", message, memberName, filePath, lineNumber);
        }

        public static void I(string message, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            Print(LogLevel.Information, "I", message, memberName, filePath, lineNumber);
        }

        public static void W(string message, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            Print(LogLevel.Warning, "W", message, memberName, filePath, lineNumber);
        }

        public static void E(string message, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            Print(LogLevel.Error, "E", message, memberName, filePath, lineNumber);
        }

        public static void P(string message, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            Print(LogLevel.Performance, "P", message, memberName, filePath, lineNumber);
        }
    }
}
