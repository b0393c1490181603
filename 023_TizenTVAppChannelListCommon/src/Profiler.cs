using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// Sample Usage
    /// using (new Profiler("MainPage_Ready")) { // allocate instance
    /// ... do MainPage Ready process
    /// }
    /// OR Set as a negative profiler (in the following example, profiler for Step#2 is negative)
    /// using (new Profiler("MainPage_Ready")) { // OuterProfiler
    ///   ... do Step#1
    ///   using (new Profiler("Eliminated-Step#2", true)) { // InnerProfiler (Negative)
    ///     ... do Step#2, but not wanted to count
    ///   }
    ///   ... do Step#3
    /// }
    /// 
    /// This class utilizes c#'s using keyword
    /// </summary>

    public class Profiler : IDisposable
    {
        // Elapsed process time since the last Reset() call
        private static TimeSpan elapsed = new TimeSpan();

        /// <summary>
        /// Both stacks are static, so profilers must be disposed in strict reverse order of
        /// creation on a single thread; they are not thread-safe.
        /// </summary>
        private static Stack<Stopwatch> swstack = new Stack<Stopwatch>();
        private static Stack<bool> flagstack = new Stack<bool>();

        private string pname;

        /// <summary>
        /// Resets the elapsed time to its default value
        /// </summary>
        static public void Reset()
        {
            Logger.Debug("[PERF] Reset");

            elapsed = default(TimeSpan);
        }

        /// <summary>
        /// Returns the total elapsed process time in Profilers
        /// </summary>
        static public TimeSpan Elapsed()
        {
            return elapsed;
        }

        public Profiler([global::System.Runtime.CompilerServices.CallerMemberName] string name = "", bool negative = false)
        {
            pname = name;
            // Indentation grows by two spaces for each enclosing profiler, so the log shows the
            // nesting.
            string sp = new string(' ', 2 * swstack.Count);
            Logger.Debug(sp + "[PERF][BEG] " + pname);

            flagstack.Push(negative);

            swstack.Push(new Stopwatch());
            swstack.Peek().Start();
        }

        void IDisposable.Dispose()
        {
            Stopwatch sw = swstack.Pop();
            bool flg = flagstack.Pop();
            string msg = "";
            sw.Stop();

            // Add elapsed time if not nested profiler
            if (swstack.Count == 0 || flagstack.Peek() != flg)
            {
                if (flg == true)
                {
                    msg = "-";
                    elapsed -= sw.Elapsed;
                }
                else
                {
                    elapsed += sw.Elapsed;
                }
            }

            string sp = new string(' ', 2 * swstack.Count);
            Logger.Debug(sp + "[PERF][END] " + pname + " [" + msg + sw.Elapsed.TotalMilliseconds + "]");
        }
    }
}
