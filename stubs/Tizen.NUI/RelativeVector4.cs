// Stand-in for the OS UI toolkit (Tizen.NUI): four values relative to a size (x, y, z, w).
using System;

namespace Tizen.NUI
{
    public class RelativeVector4
    {
        public RelativeVector4()
        {
        }

        public RelativeVector4(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        /// <summary>The vector's native handle (the vector itself as its wrapper).</summary>
        internal global::System.Runtime.InteropServices.HandleRef SwigCPtr => new global::System.Runtime.InteropServices.HandleRef(this, IntPtr.Zero);

        private readonly Action<float, float, float, float> changed;
        private float x, y, z, w;

        /// <summary>A vector that tells the callback its new values when one of them is set.</summary>
        internal RelativeVector4(Action<float, float, float, float> callback, float x, float y, float z, float w) : this(x, y, z, w)
        {
            changed = callback;
        }

        public float X { get => x; set { x = value; changed?.Invoke(x, y, z, w); } }

        public float Y { get => y; set { y = value; changed?.Invoke(x, y, z, w); } }

        public float Z { get => z; set { z = value; changed?.Invoke(x, y, z, w); } }

        public float W { get => w; set { w = value; changed?.Invoke(x, y, z, w); } }
    }
}
