// Stand-in for the OS main loop (the app framework's event loop): posted work, timers and the standard input's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Tizen.Applications
{
    /// <summary>
    /// The one main loop of this process. Work may be posted and timers added from any thread, before or while the
    /// loop runs; they run on the thread that runs the loop. Lines of standard input are read on a helper thread
    /// and handled one at a time, after a "wait MS" has passed; during the wait the loop time goes by in steps as the
    /// loop runs (the wait callback of Run), all of it before the next line.
    /// </summary>
    internal static class MainLoop
    {
        private sealed class TimerEntry
        {
            internal int Id;
            internal int Interval;
            internal DateTime Due;
            internal Func<bool> Tick;
        }

        private static readonly object sync = new object();
        private static readonly Queue<Action> work = new Queue<Action>();
        private static readonly List<TimerEntry> timers = new List<TimerEntry>();
        private static readonly Queue<string> lines = new Queue<string>();
        private static bool inputEnded;
        private static bool quit;
        private static int nextTimerId = 1;
        private static DateTime waitUntil = DateTime.MinValue;
        private static DateTime waitMark;
        private static int waitLeft;
        private const int WaitStepMs = 10;
        private static int generation;
        private static volatile bool ended;

        /// <summary>The thread that runs the loop, while it runs.</summary>
        internal static Thread LoopThread { get; private set; }

        internal static void Post(Action action)
        {
            if (action == null)
            {
                return;
            }
            lock (sync)
            {
                work.Enqueue(action);
                Monitor.PulseAll(sync);
            }
        }

        /// <summary>
        /// Runs the action on the loop's thread and waits for it, as the OS hands a port's events to the app's main
        /// loop: work posted before the loop runs waits for it. Run at once on the loop's own thread, in a process
        /// with no app, or once the loop has ended.
        /// </summary>
        internal static void Invoke(Action action)
        {
            if (ended || Application.Current == null || Thread.CurrentThread == LoopThread)
            {
                action();
                return;
            }
            var done = new ManualResetEventSlim();
            int taken = 0;
            Exception error = null;
            Action once = () =>
            {
                if (Interlocked.Exchange(ref taken, 1) != 0)
                {
                    return;
                }
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    done.Set();
                }
            };
            Post(once);
            while (!done.Wait(200))
            {
                if (ended)
                {
                    once();
                }
            }
            if (error != null)
            {
                global::System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        internal static int AddTimer(int intervalMs, Func<bool> tick)
        {
            lock (sync)
            {
                var entry = new TimerEntry { Id = nextTimerId++, Interval = Math.Max(0, intervalMs), Tick = tick };
                entry.Due = DateTime.UtcNow.AddMilliseconds(entry.Interval);
                timers.Add(entry);
                Monitor.PulseAll(sync);
                return entry.Id;
            }
        }

        internal static void RemoveTimer(int id)
        {
            lock (sync)
            {
                timers.RemoveAll(t => t.Id == id);
            }
        }

        /// <summary>Ends the running loop after the work in hand.</summary>
        internal static void Quit()
        {
            lock (sync)
            {
                quit = true;
                Monitor.PulseAll(sync);
            }
        }

        /// <summary>
        /// Runs the loop until <see cref="Quit"/> or the end of the input. Each input line goes to
        /// <paramref name="handleLine"/>, which returns the milliseconds to wait before the next line (0: none);
        /// <paramref name="waited"/> gets the milliseconds of that wait in steps as they go by (every 10 ms between the
        /// loop's work and timers), the last of them before the next line.
        /// </summary>
        internal static void Run(TextReader input, Func<string, int> handleLine, Action<int> waited = null)
        {
            lock (sync)
            {
                quit = false;
                inputEnded = false;
                lines.Clear();
                waitUntil = DateTime.MinValue;
                waitLeft = 0;
                generation++;
            }
            int run = generation;
            ended = false;
            LoopThread = Thread.CurrentThread;
            var reader = new Thread(() => ReadInput(input, run)) { IsBackground = true, Name = "stdin" };
            reader.Start();
            try
            {
                while (true)
                {
                    Action next = null;
                    TimerEntry dueTimer = null;
                    string line = null;
                    int step = 0;
                    lock (sync)
                    {
                        if (quit)
                        {
                            return;
                        }
                        DateTime now = DateTime.UtcNow;
                        if (work.Count > 0)
                        {
                            next = work.Dequeue();
                        }
                        else if ((dueTimer = NextTimer()) != null && dueTimer.Due <= now)
                        {
                            dueTimer.Due = now.AddMilliseconds(dueTimer.Interval);
                        }
                        else if (waitLeft > 0 && (now >= waitUntil || now >= waitMark.AddMilliseconds(WaitStepMs)))
                        {
                            dueTimer = null;
                            step = now >= waitUntil ? waitLeft : Math.Min(waitLeft, (int)(now - waitMark).TotalMilliseconds);
                            waitLeft -= step;
                            waitMark = waitMark.AddMilliseconds(step);
                        }
                        else if (now >= waitUntil && lines.Count > 0)
                        {
                            dueTimer = null;
                            line = lines.Dequeue();
                        }
                        else if (now >= waitUntil && inputEnded)
                        {
                            return;
                        }
                        else
                        {
                            DateTime wake = DateTime.MaxValue;
                            if (dueTimer != null)
                            {
                                wake = dueTimer.Due;
                            }
                            if (waitUntil > now && waitUntil < wake)
                            {
                                wake = waitUntil;
                            }
                            if (waitLeft > 0 && waitMark.AddMilliseconds(WaitStepMs) < wake)
                            {
                                wake = waitMark.AddMilliseconds(WaitStepMs);
                            }
                            dueTimer = null;
                            TimeSpan span = wake == DateTime.MaxValue ? Timeout.InfiniteTimeSpan : wake - now;
                            Monitor.Wait(sync, span < TimeSpan.Zero ? TimeSpan.Zero : span);
                            continue;
                        }
                    }
                    if (next != null)
                    {
                        next();
                    }
                    else if (dueTimer != null)
                    {
                        if (dueTimer.Tick == null || !dueTimer.Tick())
                        {
                            RemoveTimer(dueTimer.Id);
                        }
                    }
                    else if (step > 0)
                    {
                        waited?.Invoke(step);
                    }
                    else if (line != null)
                    {
                        int wait = handleLine(line);
                        if (wait > 0)
                        {
                            lock (sync)
                            {
                                waitMark = DateTime.UtcNow;
                                waitUntil = waitMark.AddMilliseconds(wait);
                                waitLeft = waited == null ? 0 : wait;
                            }
                        }
                    }
                }
            }
            finally
            {
                LoopThread = null;
                ended = true;
            }
        }

        private static TimerEntry NextTimer()
        {
            TimerEntry first = null;
            foreach (var t in timers)
            {
                if (first == null || t.Due < first.Due)
                {
                    first = t;
                }
            }
            return first;
        }

        private static void ReadInput(TextReader input, int run)
        {
            while (true)
            {
                string line = null;
                try
                {
                    line = input?.ReadLine();
                }
                catch (IOException)
                {
                }
                lock (sync)
                {
                    if (run != generation)
                    {
                        return;
                    }
                    if (line == null)
                    {
                        inputEnded = true;
                    }
                    else if (line.Trim().Length > 0)
                    {
                        lines.Enqueue(line.Trim());
                    }
                    Monitor.PulseAll(sync);
                }
                if (line == null)
                {
                    return;
                }
            }
        }
    }
}
