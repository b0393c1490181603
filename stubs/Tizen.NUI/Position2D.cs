// Stand-in for the OS UI toolkit (Tizen.NUI): a position in whole pixels, x and y.
namespace Tizen.NUI
{
    public class Position2D
    {
        public Position2D() { }

        public Position2D(int x, int y)
        {
            X = x; Y = y;
        }

        public int X { get; set; }
        public int Y { get; set; }

        public static explicit operator Position2D(Vector2 vector) => vector == null ? null : new Position2D((int)vector.X, (int)vector.Y);

        public static Position2D operator +(Position2D a, Position2D b) => new Position2D(a.X + b.X, a.Y + b.Y);

        public static bool operator ==(Position2D a, Position2D b) => ReferenceEquals(a, b) || (a is not null && a.Equals(b));
        public static bool operator !=(Position2D a, Position2D b) => !(a == b);
        public override bool Equals(object obj) => obj is Position2D p && p.X == X && p.Y == Y;
        public override int GetHashCode() => (X, Y).GetHashCode();
        public override string ToString() => $"({X}, {Y})";
    }
}
