// Stand-in for the OS UI toolkit (Tizen.NUI): a hover event (a pointer over the screen), its points by number. Nothing
// points at the screen here, so nothing raises one unless a caller makes it.
using System.Collections.Generic;

namespace Tizen.NUI
{
    public class Hover : BaseHandle
    {
        internal readonly List<TouchPoint> Points = new List<TouchPoint>();

        public Hover() { }

        private TouchPoint Point(uint index) => index < Points.Count ? Points[(int)index] : null;

        /// <summary>The point's state; Interrupted for a point that isn't there.</summary>
        public PointStateType GetState(uint index) => Point(index)?.State ?? PointStateType.Interrupted;

        public Vector2 GetScreenPosition(uint index) => Point(index)?.ScreenPosition ?? new Vector2(0, 0);
    }
}
