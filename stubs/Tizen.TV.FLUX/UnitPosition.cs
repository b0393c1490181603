// Stand-in for the TV's UI framework (FLUX): a position in layout units (DisplayMetrics turns units into pixels).
namespace Tizen.TV.FLUX
{
    /// <summary>An x and a y in layout units.</summary>
    public class UnitPosition
    {
        public UnitPosition()
        {
        }

        public UnitPosition(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }

        public int Y { get; set; }

        public static bool operator ==(UnitPosition a, UnitPosition b) => ReferenceEquals(a, b) || (a is not null && a.Equals(b));

        public static bool operator !=(UnitPosition a, UnitPosition b) => !(a == b);

        public override bool Equals(object obj) => obj is UnitPosition other && other.X == X && other.Y == Y;

        public override int GetHashCode() => (X, Y).GetHashCode();

        public override string ToString() => $"{X}, {Y}";
    }
}
