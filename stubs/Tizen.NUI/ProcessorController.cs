// Stand-in for the OS UI toolkit (Tizen.NUI): work run once at the main loop's next turn (ProcessorOnceEvent).
using System;

namespace Tizen.NUI
{
    internal class ProcessorController
    {
        private EventHandler once;
        private object scheduled;

        public static ProcessorController Instance { get; } = new ProcessorController();

        /// <summary>Handlers run once at the loop's next turn, then are dropped.</summary>
        public event EventHandler ProcessorOnceEvent
        {
            add { once += value; Awake(); }
            remove { once -= value; }
        }

        /// <summary>Has the loop turn once more (to run the waiting handlers).</summary>
        public void Awake()
        {
            if (scheduled == null) scheduled = MainLoopClock.Schedule(0, Process);
        }

        private void Process()
        {
            scheduled = null;
            EventHandler handlers = once;
            once = null;
            handlers?.Invoke(this, EventArgs.Empty);
        }
    }
}
