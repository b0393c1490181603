/*
 * Registers itself with FSLogger as an exception-log source on construction and unregisters in its
 * finalizer. When asked for debug info in develop mode, it returns five busy-loop speed samples
 * followed by process and per-thread CPU times; outside develop mode it returns an empty string.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Tizen.TV.Service.CoBA.Common
{
    class PerformanceInfo : FSLogger.IExceptionLog
    {
        public PerformanceInfo()
        {
            FSLogger.RegisterException(this);
        }

        ~PerformanceInfo()
        {
            FSLogger.UnregisterException(this);
        }

        /// <summary>
        /// Counts loop passes until FSLogger.CurrentTime has moved 10000 units, so the number falls
        /// when the CPU is slow or busy.
        /// </summary>
        static internal long CountingSpeed()
        {
            long nSpeed = 0;
            long sTime = FSLogger.CurrentTime();

            do
            {
                nSpeed++;
            }
            while (FSLogger.CurrentTime() - sTime < 10000);

            return nSpeed;
        }

        #region IExceptionLog
        public string DebugInfo(ref StreamWriter writer)
        {
            if (!FSSystemProperty.IsDevelopMode) return "";

            var watch = global::System.Diagnostics.Stopwatch.StartNew();
            string info = "";

            // Five samples show how steady the speed is, and each one busy-waits for its full
            // interval.
            for (int i = 1; i <= 5; i++)
                info += $"PERF: count: {CountingSpeed()} / 10 ms\n";

            try
            {
                using (Process p = Process.GetCurrentProcess())
                {
                    ProcessThreadCollection tc = p.Threads;
                    info += $"PID:{p.Id}, TotalProcessorTime:{p.TotalProcessorTime.TotalMilliseconds}, UserProcessorTime:{p.UserProcessorTime.TotalMilliseconds}";
                    foreach (ProcessThread t in tc)
                    {
                        // A per-thread try keeps one unreadable thread, for example one that has
                        // exited, from dropping the rest of the list.
                        try
                        {
                            info += $"TID:{t.Id}, State:{t.ThreadState}, TotalProcessorTime:{t.TotalProcessorTime.TotalMilliseconds}, UserProcessorTime:{t.UserProcessorTime.TotalMilliseconds}\n";
                        }
                        catch (Exception e)
                        {
                            FSLogger.Error(e);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

            return info;
        }
        #endregion
    }
}
