// Stand-in for the OS UI toolkit (Tizen.NUI): a size in whole pixels, width and height.
namespace Tizen.NUI
{
    public class Size2D : global::System.IDisposable
    {
        /// <summary>
        /// Does nothing here, whereas the toolkit frees its native object.
        /// </summary>
        public void Dispose() { }

        public Size2D() { }

        public Size2D(int width, int height)
        {
            Width = width; Height = height;
        }

        public int Width { get; set; }
        public int Height { get; set; }

        public bool EqualTo(Size2D other) => Equals(other);

        public static bool operator ==(Size2D a, Size2D b) => ReferenceEquals(a, b) || (a is not null && a.Equals(b));
        public static bool operator !=(Size2D a, Size2D b) => !(a == b);
        public override bool Equals(object obj) => obj is Size2D s && s.Width == Width && s.Height == Height;
        public override int GetHashCode() => (Width, Height).GetHashCode();
        public override string ToString() => $"({Width}, {Height})";
    }
}
