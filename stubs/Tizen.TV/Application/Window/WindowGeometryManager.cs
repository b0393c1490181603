// Stand-in for the TV window library's window geometry (Tizen.TV.Application.Window.WindowGeometryManager).
using System;

namespace Tizen.TV.Application.Window
{
    public static class WindowGeometryManager
    {
        public class VirtualScreen
        {
            public static VirtualScreen Instance { get; } = new VirtualScreen();
        }
    }
}
