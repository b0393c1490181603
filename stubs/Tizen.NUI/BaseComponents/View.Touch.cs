// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): a view's touch, hover and wheel events. A touch comes from a
// "touch X Y" line (Window.FeedTouch); nothing points at or wheels the screen here.
using System;

namespace Tizen.NUI.BaseComponents
{
    public partial class View
    {
        public class TouchEventArgs : EventArgs
        {
            public Touch Touch { get; set; }
        }

        public class HoverEventArgs : EventArgs
        {
            public Hover Hover { get; set; }
        }

        public class WheelEventArgs : EventArgs
        {
            public Wheel Wheel { get; set; }
        }

        /// <summary>A touch on this view; a handler answering true consumes it.</summary>
        public event EventHandlerWithReturnType<object, TouchEventArgs, bool> TouchEvent;

        public event EventHandlerWithReturnType<object, HoverEventArgs, bool> HoverEvent;

        public event EventHandlerWithReturnType<object, WheelEventArgs, bool> WheelEvent;

        /// <summary>Hands the touch to this view's handlers; true when one consumed it.</summary>
        internal bool DispatchTouch(Touch touch)
        {
            if (TouchEvent == null) return false;
            var args = new TouchEventArgs { Touch = touch };
            foreach (EventHandlerWithReturnType<object, TouchEventArgs, bool> handler in TouchEvent.GetInvocationList())
            {
                if (handler(this, args)) return true;
            }
            return false;
        }

        /// <summary>The deepest shown view at the window point, from this view down (later children lie on top).</summary>
        internal View HitTest(float x, float y)
        {
            if (!Visibility) return null;
            for (int i = ChildViews.Count - 1; i >= 0; i--)
            {
                View hit = ChildViews[i].HitTest(x, y);
                if (hit != null) return hit;
            }
            Position corner = WindowCorner();
            Size size = Size;
            return x >= corner.X && y >= corner.Y && x < corner.X + size.Width && y < corner.Y + size.Height ? this : null;
        }
    }
}
