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

        public float X { get; set; }

        public float Y { get; set; }

        public float Z { get; set; }

        public float W { get; set; }
    }
}
