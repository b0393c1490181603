// Stand-in for the OS UI toolkit (Tizen.NUI): a rectangle, x, y, width and height.
namespace Tizen.NUI
{
    public class Rectangle : global::System.IDisposable
    {
        private readonly global::System.Action<int, int, int, int> changed;
        private int x, y, width, height;

        public Rectangle() { }

        /// <summary>A rectangle that tells the callback its new values when one of them is set.</summary>
        internal Rectangle(global::System.Action<int, int, int, int> callback, int x, int y, int width, int height) : this(x, y, width, height)
        {
            changed = callback;
        }

        public Rectangle(Rectangle other) : this(other.X, other.Y, other.Width, other.Height) { }

        /// <summary>
        /// Does nothing here, whereas the toolkit's Rectangle frees its native object on Dispose.
        /// </summary>
        public void Dispose() { }

        public Rectangle(int x, int y, int width, int height)
        {
            X = x; Y = y; Width = width; Height = height;
        }

        public void Set(int x, int y, int width, int height)
        {
            X = x; Y = y; Width = width; Height = height;
        }

        public int X { get => x; set { x = value; changed?.Invoke(x, y, width, height); } }
        public int Y { get => y; set { y = value; changed?.Invoke(x, y, width, height); } }
        public int Width { get => width; set { width = value; changed?.Invoke(x, y, width, height); } }
        public int Height { get => height; set { height = value; changed?.Invoke(x, y, width, height); } }

        public static bool operator ==(Rectangle a, Rectangle b) => ReferenceEquals(a, b) || (a is not null && a.Equals(b));
        public static bool operator !=(Rectangle a, Rectangle b) => !(a == b);
        public override bool Equals(object obj) => obj is Rectangle r && r.X == X && r.Y == Y && r.Width == Width && r.Height == Height;
        public override int GetHashCode() => (X, Y, Width, Height).GetHashCode();
        public override string ToString() => $"({X}, {Y}, {Width}, {Height})";
    }
}
