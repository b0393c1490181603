// Stand-in for the OS UI toolkit (Tizen.NUI): a pan (a drag): where it is, how far and how fast it moved.
namespace Tizen.NUI
{
    public class PanGesture : Gesture
    {
        public PanGesture() { }

        public Vector2 Displacement { get; set; } = new Vector2(0, 0);
        public Vector2 Velocity { get; set; } = new Vector2(0, 0);
        public Vector2 ScreenPosition { get; set; } = new Vector2(0, 0);
        public Vector2 ScreenDisplacement { get; set; } = new Vector2(0, 0);
        public Vector2 ScreenVelocity { get; set; } = new Vector2(0, 0);
    }
}
