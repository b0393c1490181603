// Stand-in for the OS UI toolkit (Tizen.NUI): raises Detected when an attached view is pressed long. No long press is
// fed here.
using System;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class LongPressGestureDetector : GestureDetector
    {
        public LongPressGestureDetector() { }

        public class DetectedEventArgs : EventArgs
        {
            public View View { get; set; }
            public LongPressGesture LongPressGesture { get; set; }
        }

        public event EventHandler<DetectedEventArgs> Detected;
    }
}
