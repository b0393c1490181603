// Stand-in for the CoBA utilities' rectangle (Tizen.TV.Service.CoBA.Utils.Rect): a position and size kept.
namespace Tizen.TV.Service.CoBA.Utils
{
    public struct Rect
    {
        public int X { get; }
        public int Y { get; }
        public int Width { get; }
        public int Height { get; }

        public Rect(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}
