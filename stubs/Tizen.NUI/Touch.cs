// Stand-in for the OS UI toolkit (Tizen.NUI): a touch event, its points by number (a "touch X Y" line makes one).
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class Touch : BaseHandle
    {
        internal readonly List<TouchPoint> Points = new List<TouchPoint>();

        public Touch() { }

        private TouchPoint Point(uint index) => index < Points.Count ? Points[(int)index] : null;

        /// <summary>The point's state; Interrupted for a point that isn't there.</summary>
        public PointStateType GetState(uint index) => Point(index)?.State ?? PointStateType.Interrupted;

        public View GetHitView(uint index) => Point(index)?.HitView;

        public Vector2 GetLocalPosition(uint index) => Point(index)?.LocalPosition ?? new Vector2(0, 0);

        public Vector2 GetScreenPosition(uint index) => Point(index)?.ScreenPosition ?? new Vector2(0, 0);

        public MouseButton GetMouseButton(uint index) => Point(index)?.Button ?? MouseButton.Primary;
    }
}
