// Stand-in for the OS UI toolkit (Tizen.NUI): a timer that ticks on the main loop every interval while a handler says so.
using System;

namespace Tizen.NUI
{
    public class Timer : BaseHandle
    {
        private object scheduled;

        public Timer(uint milliSec)
        {
            Interval = milliSec;
        }

        public class TickEventArgs : EventArgs { }

        /// <summary>Raised each interval; the timer goes on while the handlers answer true.</summary>
        public event EventHandlerWithReturnType<object, TickEventArgs, bool> Tick;

        public uint Interval { get; set; }

        public void Start()
        {
            Stop();
            scheduled = MainLoopClock.Schedule(Interval, Elapsed);
        }

        public void Stop()
        {
            if (scheduled == null) return;
            MainLoopClock.Cancel(scheduled);
            scheduled = null;
        }

        public bool IsRunning() => scheduled != null;

        private void Elapsed()
        {
            scheduled = null;
            bool again = false;
            if (Tick != null)
            {
                foreach (EventHandlerWithReturnType<object, TickEventArgs, bool> handler in Tick.GetInvocationList())
                {
                    again = handler(this, new TickEventArgs());
                }
            }
            if (again && scheduled == null && !disposed) scheduled = MainLoopClock.Schedule(Interval, Elapsed);
        }

        protected override void Dispose(DisposeTypes type)
        {
            Stop();
            base.Dispose(type);
        }
    }
}
