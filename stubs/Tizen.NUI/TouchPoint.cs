// Stand-in for the OS UI toolkit (Tizen.NUI): one point of a touch or hover event (its state, view and places).
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    internal sealed class TouchPoint
    {
        public PointStateType State;
        public View HitView;
        public Vector2 LocalPosition = new Vector2(0, 0);
        public Vector2 ScreenPosition = new Vector2(0, 0);
        public MouseButton Button = MouseButton.Primary;
    }
}
