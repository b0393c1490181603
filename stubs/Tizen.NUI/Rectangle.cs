// Stand-in for the OS UI toolkit (Tizen.NUI): a rectangle, x, y, width and height.
namespace Tizen.NUI
{
    public class Rectangle
    {
        public Rectangle() { }

        public Rectangle(int x, int y, int width, int height)
        {
            X = x; Y = y; Width = width; Height = height;
        }

        public void Set(int x, int y, int width, int height)
        {
            X = x; Y = y; Width = width; Height = height;
        }

        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public static bool operator ==(Rectangle a, Rectangle b) => ReferenceEquals(a, b) || (a is not null && a.Equals(b));
        public static bool operator !=(Rectangle a, Rectangle b) => !(a == b);
        public override bool Equals(object obj) => obj is Rectangle r && r.X == X && r.Y == Y && r.Width == Width && r.Height == Height;
        public override int GetHashCode() => (X, Y, Width, Height).GetHashCode();
        public override string ToString() => $"({X}, {Y}, {Width}, {Height})";
    }
}
