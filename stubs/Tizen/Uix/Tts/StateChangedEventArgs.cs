// Stand-in for the OS text-to-speech state change (Tizen.Uix.Tts.StateChangedEventArgs).
using System;

namespace Tizen.Uix.Tts
{
    public class StateChangedEventArgs : EventArgs
    {
        internal StateChangedEventArgs(State previous, State current)
        {
            Previous = previous;
            Current = current;
        }

        public State Previous { get; }

        public State Current { get; }
    }
}
