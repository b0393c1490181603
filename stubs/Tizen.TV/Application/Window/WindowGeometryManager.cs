// Stand-in for the TV window library's window geometry (Tizen.TV.Application.Window.WindowGeometryManager): a window fitted to the virtual screen's size.
using System;

namespace Tizen.TV.Application.Window
{
    public static class WindowGeometryManager
    {
        public class VirtualScreen
        {
            public static VirtualScreen Instance { get; } = new VirtualScreen();

            /// <summary>Sizes a window to width x height (within it, at the window's own ratio, when followRatio); false for no window or an empty size.</summary>
            public bool CalculateWindowGeometry(Tizen.NUI.Window window, int width, int height, bool followRatio)
            {
                if (window == null || width <= 0 || height <= 0) return false;
                if (followRatio)
                {
                    var size = window.Size;
                    if (size.Width > 0 && size.Height > 0)
                    {
                        float scale = Math.Min((float)width / size.Width, (float)height / size.Height);
                        width = (int)(size.Width * scale);
                        height = (int)(size.Height * scale);
                    }
                }
                window.Size = new Tizen.NUI.Size2D(width, height);
                return true;
            }
        }
    }
}
