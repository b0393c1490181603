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

        public float R { get; set; }
        public float G { get; set; }
        public float B { get; set; }
        public float A { get; set; }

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
