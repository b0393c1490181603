// Stand-in for the OS UI toolkit (Tizen.NUI): the native objects behind the handles, each a store of property values by index.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Tizen.NUI
{
    internal static class NativeStore
    {
        private static readonly Dictionary<IntPtr, Dictionary<int, object>> objects = new Dictionary<IntPtr, Dictionary<int, object>>();
        private static long last;

        /// <summary>A new native object; its pointer is its number (its store is made on the first value set).</summary>
        public static IntPtr Create()
        {
            lock (objects)
            {
                return new IntPtr(++last);
            }
        }

        public static void Delete(HandleRef handle)
        {
            lock (objects)
            {
                objects.Remove(handle.Handle);
            }
        }

        public static void Set(HandleRef handle, int index, object value)
        {
            lock (objects)
            {
                if (!objects.TryGetValue(handle.Handle, out Dictionary<int, object> properties))
                {
                    properties = new Dictionary<int, object>();
                    objects[handle.Handle] = properties;
                }
                properties[index] = value;
            }
        }

        /// <summary>The value kept under the index, null when none was set.</summary>
        public static object Get(HandleRef handle, int index)
        {
            lock (objects)
            {
                return objects.TryGetValue(handle.Handle, out Dictionary<int, object> properties) && properties.TryGetValue(index, out object value) ? value : null;
            }
        }

        /// <summary>The four values of a vector or colour handle (its wrapper).</summary>
        public static Vector4 ReadVector4(HandleRef vector)
        {
            switch (vector.Wrapper)
            {
                case Vector4 v: return new Vector4(v.X, v.Y, v.Z, v.W);
                case Color c: return new Vector4(c.R, c.G, c.B, c.A);
                case RelativeVector4 r: return new Vector4(r.X, r.Y, r.Z, r.W);
                default: return null;
            }
        }

        /// <summary>Writes the four values into a vector or colour handle (its wrapper).</summary>
        public static void WriteVector4(Vector4 value, HandleRef output)
        {
            if (value == null) return;
            switch (output.Wrapper)
            {
                case Vector4 v: v.X = value.X; v.Y = value.Y; v.Z = value.Z; v.W = value.W; break;
                case Color c: c.R = value.X; c.G = value.Y; c.B = value.Z; c.A = value.W; break;
                case RelativeVector4 r: r.X = value.X; r.Y = value.Y; r.Z = value.Z; r.W = value.W; break;
            }
        }
    }
}
