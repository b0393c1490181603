using System;
using Tizen.TV.FLUX;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    /// <summary>
    /// The window's size in layout units (landscape, or turned for portrait), and sizes drawn for a 16:9 window
    /// adjusted to the window's own ratio (a height scaled by how much taller the window is than 16:9).
    /// </summary>
    public static class WindowSizeUtil
    {
        /// <summary>The window's size in units; in portrait its sides are swapped.</summary>
        public static UnitSize GetWindowSize(bool portrait)
        {
            Tizen.NUI.Size2D size = Tizen.NUI.Window.Instance.Size;
            int longSide = DisplayMetrics.Instance.PixelToUnit(Math.Max(size.Width, size.Height));
            int shortSide = DisplayMetrics.Instance.PixelToUnit(Math.Min(size.Width, size.Height));
            return portrait ? new UnitSize(shortSide, longSide) : new UnitSize(longSide, shortSide);
        }

        /// <summary>A height in units drawn for a 16:9 window, for this window (in portrait, for its turned sides).</summary>
        public static int GetWindowRatioAdjustedUnitsize(int height, bool portrait)
        {
            UnitSize window = GetWindowSize(portrait);
            if (window.Width <= 0 || window.Height <= 0)
            {
                return height;
            }
            float designRatio = portrait ? 16f / 9f : 9f / 16f;
            float windowRatio = (float)window.Height / window.Width;
            return (int)Math.Round(height * windowRatio / designRatio);
        }

        /// <summary>A size in units drawn for a 16:9 landscape window, its height adjusted to this window.</summary>
        public static UnitSize GetWindowRatioAdjustedUnitsize(int width, int height)
        {
            return new UnitSize(width, GetWindowRatioAdjustedUnitsize(height, false));
        }
    }
}
