// Stand-in for the OS UI toolkit (Tizen.NUI): a size, width, height and depth.
namespace Tizen.NUI
{
    /// <summary>
    /// Holds plain fields and is not disposable, unlike the toolkit's Size, which wraps a native
    /// object.
    /// </summary>
    public class Size
    {
        public Size() { }

        public Size(float width, float height, float depth = 0)
        {
            Width = width; Height = height; Depth = depth;
        }

        public float Width { get; set; }
        public float Height { get; set; }
        public float Depth { get; set; }

        public bool EqualTo(Size other) => Equals(other);
        public bool NotEqualTo(Size other) => !Equals(other);

        public static implicit operator Size(Size2D size) => size == null ? null : new Size(size.Width, size.Height);
        public static implicit operator Size2D(Size size) => size == null ? null : new Size2D((int)size.Width, (int)size.Height);

        public static Size operator *(Size a, float b) => new Size(a.Width * b, a.Height * b, a.Depth * b);

        public static bool operator ==(Size a, Size b) => ReferenceEquals(a, b) || (a is not null && a.Equals(b));
        public static bool operator !=(Size a, Size b) => !(a == b);
        public override bool Equals(object obj) => obj is Size s && s.Width == Width && s.Height == Height && s.Depth == Depth;
        public override int GetHashCode() => (Width, Height, Depth).GetHashCode();
        public override string ToString() => $"({Width}, {Height}, {Depth})";
    }
}
