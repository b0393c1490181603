// Stand-in for the OS UI toolkit (Tizen.NUI): four offsets of a view's edges (left, right, bottom, top), e.g. its touch area's.
namespace Tizen.NUI
{
    public class Offset
    {
        public Offset()
        {
        }

        public Offset(int left, int right, int bottom, int top)
        {
            Left = left;
            Right = right;
            Bottom = bottom;
            Top = top;
        }

        public int Left { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public int Top { get; set; }
    }
}
