// Stand-in for the OS UI toolkit (Tizen.NUI): the native handle of a value object (the object itself as its wrapper).
using System;
using System.Runtime.InteropServices;

namespace Tizen.NUI
{
    internal static class Disposable
    {
        public static HandleRef getCPtr(object obj) => new HandleRef(obj, IntPtr.Zero);
    }
}
