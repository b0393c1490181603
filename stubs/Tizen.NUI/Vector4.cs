// Stand-in for the OS UI toolkit (Tizen.NUI): a four-component vector (also corner radii and colours).
namespace Tizen.NUI
{
    public class Vector4 : global::System.IDisposable
    {
        public void Dispose() { }

        public Vector4() { }

        /// <summary>The same value in all four.</summary>
        public Vector4(float value) : this(value, value, value, value) { }

        public Vector4(float x, float y, float z, float w)
        {
            X = x; Y = y; Z = z; W = w;
        }

        private readonly global::System.Action<float, float, float, float> changed;
        private float x, y, z, w;

        /// <summary>A vector that tells the callback its new values when one of them is set.</summary>
        internal Vector4(global::System.Action<float, float, float, float> callback, float x, float y, float z, float w) : this(x, y, z, w)
        {
            changed = callback;
        }

        public float X { get => x; set { x = value; changed?.Invoke(x, y, z, w); } }
        public float Y { get => y; set { y = value; changed?.Invoke(x, y, z, w); } }
        public float Z { get => z; set { z = value; changed?.Invoke(x, y, z, w); } }
        public float W { get => w; set { w = value; changed?.Invoke(x, y, z, w); } }

        /// <summary>X (0), Y (1), Z (2) or W (3).</summary>
        public float this[uint index]
        {
            get => index == 0 ? X : index == 1 ? Y : index == 2 ? Z : W;
            set { if (index == 0) X = value; else if (index == 1) Y = value; else if (index == 2) Z = value; else W = value; }
        }

        public static Vector4 Zero => new Vector4(0, 0, 0, 0);

        /// <summary>The same value in all four (e.g. one radius for every corner).</summary>
        public static implicit operator Vector4(float value) => new Vector4(value);

        public static implicit operator Vector4(Color color) => color == null ? null : new Vector4(color.R, color.G, color.B, color.A);
        public static implicit operator Color(Vector4 vector) => vector == null ? null : new Color(vector.X, vector.Y, vector.Z, vector.W);

        public static bool operator ==(Vector4 a, Vector4 b) => ReferenceEquals(a, b) || (a is not null && a.Equals(b));
        public static bool operator !=(Vector4 a, Vector4 b) => !(a == b);
        public override bool Equals(object obj) => obj is Vector4 v && v.X == X && v.Y == Y && v.Z == Z && v.W == W;
        public override int GetHashCode() => (X, Y, Z, W).GetHashCode();
        public override string ToString() => $"({X}, {Y}, {Z}, {W})";
    }
}
