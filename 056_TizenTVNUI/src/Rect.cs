namespace Tizen.TV.NUI
{
    /// <summary>A rectangle: its left, top, width and height.</summary>
    public class Rect
    {
        public float X;
        public float Y;
        public float W;
        public float H;

        public Rect(float x, float y, float w, float h)
        {
            X = x;
            Y = y;
            W = w;
            H = h;
        }
    }
}
