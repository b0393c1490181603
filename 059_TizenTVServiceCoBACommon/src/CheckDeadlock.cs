using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Guards a block that may hang: when the block ends after more than LIMIT_MS, an error names it. No file gives
    /// the limit; it is FSParallelThread's default wait.
    /// </summary>
    public sealed class CheckDeadlock : IDisposable
    {
        private const int LIMIT_MS = 5000;
        private readonly string message;
        private readonly string memberName;
        private readonly string sourceFilePath;
        private readonly int sourceLineNumber;
        private readonly Stopwatch watch = Stopwatch.StartNew();
        private static readonly Dictionary<IWatchdogHandler, int> watchdogs = new Dictionary<IWatchdogHandler, int>();

        /// <summary>A guarded block that runs longer than the handler's seconds calls its OnDeadlock.</summary>
        public static void SetWatchdogEvent(IWatchdogHandler handler, int seconds)
        {
            lock (watchdogs)
            {
                watchdogs[handler] = seconds;
            }
        }

        public CheckDeadlock(string message = "", [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            this.message = message;
            this.memberName = memberName;
            this.sourceFilePath = sourceFilePath;
            this.sourceLineNumber = sourceLineNumber;
        }

        public void Dispose()
        {
            long elapsed = watch.ElapsedMilliseconds;
            if (elapsed > LIMIT_MS)
            {
                FSLogger.Error("Deadlock suspected: " + message + " took " + elapsed + "ms", memberName, sourceFilePath, sourceLineNumber);
            }
            List<IWatchdogHandler> expired = new List<IWatchdogHandler>();
            lock (watchdogs)
            {
                foreach (var watchdog in watchdogs)
                {
                    if (elapsed > watchdog.Value * 1000L)
                    {
                        expired.Add(watchdog.Key);
                    }
                }
            }
            foreach (var handler in expired)
            {
                handler.OnDeadlock();
            }
        }
    }
}
