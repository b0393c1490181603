// Stand-in for the TV's UI framework (FLUX): layout units and pixels on the app's window.
using Tizen.NUI;

namespace Tizen.TV.FLUX
{
    /// <summary>
    /// The layout grid of the screen: a window is 320 units wide (a 1920 x 1080 window: 6 pixels a unit, 320 x 180
    /// units, as the callers' sizes show), and fonts scale with the window against 1920 pixels. Units turned into
    /// pixels and back are truncated to whole numbers.
    /// </summary>
    public class DisplayMetrics
    {
        private const float WindowUnitWidth = 320f;
        private const float DesignPixelWidth = 1920f;
        private static readonly DisplayMetrics instance = new DisplayMetrics();

        public static DisplayMetrics Instance => instance;

        /// <summary>Pixels a layout unit, from the window's width.</summary>
        public float FloatPPU => Window.Instance.Size.Width / WindowUnitWidth;

        /// <summary>The window's width against the 1920-pixel design (1 on a 1920 x 1080 window).</summary>
        public float ScaleFactor => Window.Instance.Size.Width / DesignPixelWidth;

        public int UnitToPixel(int unit) => (int)(unit * FloatPPU);

        public int PixelToUnit(int pixel) => (int)(pixel / FloatPPU);
    }
}
