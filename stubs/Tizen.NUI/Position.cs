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

        // The points of a view as ParentOrigin and PivotPoint name them, read through a position: inside a view
        // ParentOrigin and PivotPoint are the view's own properties of this type, and 056 names the points so.
        public Position TopLeft => ParentOrigin.TopLeft;
        public Position TopCenter => ParentOrigin.TopCenter;
        public Position TopRight => ParentOrigin.TopRight;
        public Position CenterLeft => ParentOrigin.CenterLeft;
        public Position Center => ParentOrigin.Center;
        public Position CenterRight => ParentOrigin.CenterRight;
        public Position BottomLeft => ParentOrigin.BottomLeft;
        public Position BottomCenter => ParentOrigin.BottomCenter;
        public Position BottomRight => ParentOrigin.BottomRight;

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
