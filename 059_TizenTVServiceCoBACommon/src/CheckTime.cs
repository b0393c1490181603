/*
 * Measures how long a block of code takes. A stopwatch starts when the object is made, and
 * FSLogger.CheckTime writes log lines that carry the caller's member, file and line as captured at
 * construction. A START line is written on creation, one line for each Check, and an END line on
 * the first Dispose, so a using block around the timed code records both ends. Every line reads as
 * the message, the step in brackets, and the elapsed milliseconds.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Times a block: made at its start, it logs a time check with the elapsed milliseconds at each Check and
    /// when it is disposed.
    /// </summary>
    public sealed class CheckTime : IDisposable
    {
        private readonly string message;
        private readonly string memberName;
        private readonly string sourceFilePath;
        private readonly int sourceLineNumber;
        /// <summary>
        /// Started by the field initializer, before the constructor body runs, so the START line
        /// and every later reading count from the moment the object was made.
        /// </summary>
        private readonly Stopwatch watch = Stopwatch.StartNew();
        private bool disposed = false;

        public CheckTime(int level, string message, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
            : this(message, memberName, sourceFilePath, sourceLineNumber)
        {
        }

        public CheckTime(string message, bool checkDeadlock, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
            : this(message, memberName, sourceFilePath, sourceLineNumber)
        {
        }

        public CheckTime(string message = "", [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            this.message = message ?? "";
            // The caller info kept here is that of the constructor call, so every later Check and
            // END line points to where the timer was created, not to where Check was called.
            this.memberName = memberName;
            this.sourceFilePath = sourceFilePath;
            this.sourceLineNumber = sourceLineNumber;
            FSLogger.CheckTime(Text("START", 0), memberName, sourceFilePath, sourceLineNumber);
        }

        public long Check(string step = "")
        {
            long elapsed = watch.ElapsedMilliseconds;
            FSLogger.CheckTime(Text(step, elapsed), memberName, sourceFilePath, sourceLineNumber);
            return elapsed;
        }

        /// <summary>Logs the elapsed time only when it is over limitMs; returns it.</summary>
        public long Check(int limitMs)
        {
            long elapsed = watch.ElapsedMilliseconds;
            if (elapsed > limitMs)
            {
                FSLogger.CheckTime(Text("OVER " + limitMs + "ms", elapsed), memberName, sourceFilePath, sourceLineNumber);
            }
            return elapsed;
        }

        public void Dispose()
        {
            // Only the first Dispose writes END; later calls return at once.
            if (disposed)
            {
                return;
            }
            disposed = true;
            FSLogger.CheckTime(Text("END", watch.ElapsedMilliseconds), memberName, sourceFilePath, sourceLineNumber);
        }

        private string Text(string step, long elapsed)
        {
            // Example: message "load", step "parse" and 120 ms give "load [parse] 120ms".
            return message + " [" + step + "] " + elapsed + "ms";
        }
    }
}
