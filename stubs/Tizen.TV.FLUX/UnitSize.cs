// Stand-in for the TV's UI framework (FLUX): a size in layout units (DisplayMetrics turns units into pixels).
namespace Tizen.TV.FLUX
{
    /// <summary>A width and a height in layout units; two sizes are equal when both numbers are.</summary>
    [global::System.ComponentModel.TypeConverter(typeof(UnitSizeTypeConverter))]
    public class UnitSize
    {
        public UnitSize()
        {
        }

        public UnitSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; set; }

        public int Height { get; set; }

        public static bool operator ==(UnitSize a, UnitSize b) => ReferenceEquals(a, b) || (a is not null && a.Equals(b));

        public static bool operator !=(UnitSize a, UnitSize b) => !(a == b);

        public override bool Equals(object obj) => obj is UnitSize other && other.Width == Width && other.Height == Height;

        public override int GetHashCode() => (Width, Height).GetHashCode();

        public override string ToString() => $"{Width}, {Height}";
    }
}
