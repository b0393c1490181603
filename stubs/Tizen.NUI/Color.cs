// Stand-in for the OS UI toolkit (Tizen.NUI): a colour, red, green, blue and alpha from 0 to 1.
namespace Tizen.NUI
{
    public class Color
    {
        public Color() { }

        public Color(float r, float g, float b, float a)
        {
            R = r; G = g; B = b; A = a;
        }

        /// <summary>The colour's native handle (the colour itself as its wrapper).</summary>
        internal global::System.Runtime.InteropServices.HandleRef SwigCPtr => new global::System.Runtime.InteropServices.HandleRef(this, global::System.IntPtr.Zero);

        private readonly global::System.Action<float, float, float, float> changed;
        private float r, g, b, a;

        /// <summary>A colour that tells the callback its new values when one of them is set.</summary>
        internal Color(global::System.Action<float, float, float, float> callback, float r, float g, float b, float a) : this(r, g, b, a)
        {
            changed = callback;
        }

        public float R { get => r; set { r = value; changed?.Invoke(r, g, b, a); } }
        public float G { get => g; set { g = value; changed?.Invoke(r, g, b, a); } }
        public float B { get => b; set { b = value; changed?.Invoke(r, g, b, a); } }
        public float A { get => a; set { a = value; changed?.Invoke(r, g, b, a); } }

        public static Color Transparent => new Color(0, 0, 0, 0);
        public static Color Black => new Color(0, 0, 0, 1);
        public static Color White => new Color(1, 1, 1, 1);
        public static Color Red => new Color(1, 0, 0, 1);

        public static bool operator ==(Color a, Color b) => ReferenceEquals(a, b) || (a is not null && a.Equals(b));
        public static bool operator !=(Color a, Color b) => !(a == b);
        public override bool Equals(object obj) => obj is Color c && c.R == R && c.G == G && c.B == B && c.A == A;
        public override int GetHashCode() => (R, G, B, A).GetHashCode();
        public override string ToString() => $"({R}, {G}, {B}, {A})";
    }
}
