// Stand-in for the OS UI toolkit (Tizen.NUI): a position, x, y and z.
namespace Tizen.NUI
{
    public class Position
    {
        public Position() { }

        public Position(float x, float y, float z = 0)
        {
            X = x; Y = y; Z = z;
        }

        // The points of a view, as ParentOrigin and PivotPoint name them (inside a view, where ParentOrigin and
        // PivotPoint are the view's properties of this type, 056 names the points through them).
        public static Position TopLeft => ParentOrigin.TopLeft;
        public static Position TopCenter => ParentOrigin.TopCenter;
        public static Position TopRight => ParentOrigin.TopRight;
        public static Position CenterLeft => ParentOrigin.CenterLeft;
        public static Position Center => ParentOrigin.Center;
        public static Position CenterRight => ParentOrigin.CenterRight;
        public static Position BottomLeft => ParentOrigin.BottomLeft;
        public static Position BottomCenter => ParentOrigin.BottomCenter;
        public static Position BottomRight => ParentOrigin.BottomRight;

        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public static implicit operator Position(Position2D position) => position == null ? null : new Position(position.X, position.Y);
        public static implicit operator Position2D(Position position) => position == null ? null : new Position2D((int)position.X, (int)position.Y);

        public static Position operator +(Position a, Position b) => new Position(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Position operator -(Position a, Position b) => new Position(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static bool operator ==(Position a, Position b) => ReferenceEquals(a, b) || (a is not null && a.Equals(b));
        public static bool operator !=(Position a, Position b) => !(a == b);
        public override bool Equals(object obj) => obj is Position p && p.X == X && p.Y == Y && p.Z == Z;
        public override int GetHashCode() => (X, Y, Z).GetHashCode();
        public override string ToString() => $"({X}, {Y}, {Z})";
    }
}
