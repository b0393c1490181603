// Stand-in for the OS UI toolkit (Tizen.NUI): a two-component vector.
namespace Tizen.NUI
{
    public class Vector2 : global::System.IDisposable
    {
        public Vector2() { }

        public Vector2(float x, float y)
        {
            X = x; Y = y;
        }

        private readonly global::System.Action<float, float> changed;
        private float x;
        private float y;

        /// <summary>A vector that tells the callback its new values when X or Y is set.</summary>
        internal Vector2(global::System.Action<float, float> callback, float x, float y) : this(x, y)
        {
            changed = callback;
        }

        public float X { get => x; set { x = value; changed?.Invoke(x, y); } }
        public float Y { get => y; set { y = value; changed?.Invoke(x, y); } }
        public float Width { get => X; set => X = value; }
        public float Height { get => Y; set => Y = value; }

        /// <summary>X (0) or Y (1).</summary>
        public float this[uint index]
        {
            get => index == 0 ? X : Y;
            set { if (index == 0) X = value; else Y = value; }
        }

        public static Vector2 Zero => new Vector2(0, 0);

        public static bool operator ==(Vector2 a, Vector2 b) => ReferenceEquals(a, b) || (a is not null && a.Equals(b));
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object obj) => obj is Vector2 v && v.X == X && v.Y == Y;
        public override int GetHashCode() => (X, Y).GetHashCode();
        public override string ToString() => $"({X}, {Y})";

        /// <summary>Nothing to free: the vector is a plain object.</summary>
        public void Dispose() { }
    }
}
