namespace Tizen.TV.NUI
{
    /// <summary>A rectangle: its left, top, width and height.</summary>
    public class Rect
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;

        public Rect(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}
