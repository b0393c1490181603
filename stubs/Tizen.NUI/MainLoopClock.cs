// Stand-in for the OS UI toolkit (Tizen.NUI): the main loop's clock, on which timers tick and animations run. The app's
// main loop moves it on (Advance); nothing runs while no loop moves it.
using System;
using System.Collections.Generic;

namespace Tizen.NUI
{
    internal static class MainLoopClock
    {
        private sealed class Entry
        {
            public long Due;
            public long Order;
            public Action Action;
        }

        private static readonly List<Entry> entries = new List<Entry>();
        private static long order;

        /// <summary>Milliseconds of loop time gone by.</summary>
        public static long Now { get; private set; }

        /// <summary>Runs the action on the loop once the given milliseconds have gone by; the returned object cancels it.</summary>
        public static object Schedule(long delay, Action action)
        {
            // Kept under a lock: views of tests side by side schedule from more than one thread.
            lock (entries)
            {
                var entry = new Entry { Due = Now + Math.Max(0, delay), Order = order++, Action = action };
                entries.Add(entry);
                return entry;
            }
        }

        public static void Cancel(object scheduled)
        {
            if (scheduled is Entry entry) lock (entries) entries.Remove(entry);
        }

        /// <summary>Lets the loop time run on by the milliseconds, running what falls due in time order.</summary>
        public static void Advance(long milliseconds)
        {
            long end = Now + Math.Max(0, milliseconds);
            while (true)
            {
                Entry next = null;
                lock (entries)
                {
                    foreach (Entry entry in entries)
                    {
                        if (entry.Due <= end && (next == null || entry.Due < next.Due || (entry.Due == next.Due && entry.Order < next.Order))) next = entry;
                    }
                    if (next == null) break;
                    entries.Remove(next);
                }
                Now = Math.Max(Now, next.Due);
                next.Action();
            }
            Now = end;
        }
    }
}
