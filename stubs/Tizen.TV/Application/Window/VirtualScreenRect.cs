// Stand-in for the TV window library's virtual screen rectangle (Tizen.TV.Application.Window.VirtualScreenRect): passed to the linker by pointer.
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Application.Window
{
    [StructLayout(LayoutKind.Sequential)]
    public struct VirtualScreenRect
    {
        public int x;
        public int y;
        public int width;
        public int height;
    }
}
