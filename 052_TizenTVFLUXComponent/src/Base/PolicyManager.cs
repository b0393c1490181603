using System;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The responsive layout policy: the minimum version of the responsive rules the application follows, the UI
    /// area (the window in units, less its side margins in pixels) and whether the scale factor is changing now.
    /// </summary>
    internal class PolicyManager
    {
        private static PolicyManager instance;

        private PolicyManager()
        {
        }

        internal static PolicyManager Instance => instance ??= new PolicyManager();

        /// <summary>The responsive rules' minimum version the application set (1 until set).</summary>
        internal float Version { get; set; } = 1.0f;

        /// <summary>The side margins of the UI area in pixels (X left, Y right); none until set.</summary>
        internal Vector2 Margin { get; set; } = new Vector2(0, 0);

        /// <summary>Whether the scale factor is being changed now (the layouts wait for it).</summary>
        internal bool IsChangingScaleFactor { get; set; }

        /// <summary>Whether the window's size is being changed now.</summary>
        internal bool IsChangingSize { get; set; }

        /// <summary>The UI area in units: the window's size.</summary>
        internal UnitSize UIAreaUnitSize
        {
            get
            {
                Size2D size = Window.Instance.Size;
                return new UnitSize(DisplayMetrics.Instance.PixelToUnit(size.Width), DisplayMetrics.Instance.PixelToUnit(size.Height));
            }
        }
    }
}
