// Stand-in for the OS UI toolkit (Tizen.NUI): raises Detected while an attached view is dragged. No drag is fed here.
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class PanGestureDetector : GestureDetector
    {
        public PanGestureDetector() { }

        public class DetectedEventArgs : EventArgs
        {
            public View View { get; set; }
            public PanGesture PanGesture { get; set; }
        }

        public static Radian DirectionHorizontal => new Radian(0);
        public static Radian DirectionVertical => new Radian((float)(Math.PI / 2));

        public event EventHandler<DetectedEventArgs> Detected;

        internal List<Radian> Directions { get; } = new List<Radian>();

        /// <summary>A direction the pans must take; kept.</summary>
        public void AddDirection(Radian direction) => Directions.Add(direction);
    }
}
