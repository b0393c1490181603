// Stand-in for the TV's UI framework (FLUX): the UI's layout configuration (writing direction, window orientation).
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    public static class Config
    {
        public static bool IsRTL()
        {
            return SystemProperty.Instance.UIDirection == UIDirection.RTL;
        }

        public static bool IsPortrait()
        {
            Window window = Window.Instance;
            return window != null && window.GetCurrentOrientation() == Window.WindowOrientation.Portrait;
        }

        public static Window.WindowOrientation GetWindowOrientation()
        {
            Window window = Window.Instance;
            return window != null ? window.GetCurrentOrientation() : Window.WindowOrientation.Landscape;
        }

        public static bool IsPortrait(Window.WindowOrientation orientation)
        {
            return orientation == Window.WindowOrientation.Portrait || orientation == Window.WindowOrientation.PortraitInverse;
        }
    }
}
