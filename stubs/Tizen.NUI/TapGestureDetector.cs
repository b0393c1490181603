// Stand-in for the OS UI toolkit (Tizen.NUI): raises Detected when an attached view is tapped (a "touch X Y" line).
using System;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class TapGestureDetector : GestureDetector
    {
        public TapGestureDetector() { }

        public TapGestureDetector(uint tapsRequired)
        {
            MaximumTapsRequired = tapsRequired;
        }

        public class DetectedEventArgs : EventArgs
        {
            public View View { get; set; }
            public TapGesture TapGesture { get; set; }
        }

        public event DaliEventHandler<object, DetectedEventArgs> Detected;

        internal uint MaximumTapsRequired { get; private set; } = 1;

        public void SetMaximumTapsRequired(uint taps) => MaximumTapsRequired = taps;

        internal void Raise(View view, TapGesture gesture) => Detected?.Invoke(this, new DetectedEventArgs { View = view, TapGesture = gesture });
    }
}
