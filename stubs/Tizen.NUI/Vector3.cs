// Stand-in for the OS UI toolkit (Tizen.NUI): a three-component vector.
namespace Tizen.NUI
{
    /// <summary>
    /// Holds plain fields and has no Dispose, unlike the toolkit's Vector3, which wraps a native
    /// object and is disposable.
    /// </summary>
    public class Vector3
    {
        public Vector3() { }

        public Vector3(float x, float y, float z)
        {
            X = x; Y = y; Z = z;
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public float Width { get => X; set => X = value; }
        public float Height { get => Y; set => Y = value; }
        public float Depth { get => Z; set => Z = value; }

        public static Vector3 One => new Vector3(1, 1, 1);
        public static Vector3 Zero => new Vector3(0, 0, 0);
        public static Vector3 ZAxis => new Vector3(0, 0, 1);

        public static implicit operator Vector3(Position position) => position == null ? null : new Vector3(position.X, position.Y, position.Z);
        public static implicit operator Position(Vector3 vector) => vector == null ? null : new Position(vector.X, vector.Y, vector.Z);
        public static implicit operator Vector3(Size size) => size == null ? null : new Vector3(size.Width, size.Height, size.Depth);
        public static implicit operator Size(Vector3 vector) => vector == null ? null : new Size(vector.X, vector.Y, vector.Z);

        public static bool operator ==(Vector3 a, Vector3 b) => ReferenceEquals(a, b) || (a is not null && a.Equals(b));
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public override bool Equals(object obj) => obj is Vector3 v && v.X == X && v.Y == Y && v.Z == Z;
        public override int GetHashCode() => (X, Y, Z).GetHashCode();
        public override string ToString() => $"({X}, {Y}, {Z})";
    }
}
