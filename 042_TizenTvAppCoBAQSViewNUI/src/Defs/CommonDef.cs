using Tizen.NUI;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    internal static class CommonDef
    {
        /// <summary>The quick launch app; a launch it requests pauses it (no file names its id: this build's).</summary>
        public const string QuickLaunchAppId = "com.quavilor.tv.quicklaunch";

        /// <summary>The window stands upright (portrait or portrait inverse).</summary>
        public static bool IsPortrait()
        {
            Window.WindowOrientation orientation = Window.Instance.GetCurrentOrientation();
            return orientation == Window.WindowOrientation.Portrait || orientation == Window.WindowOrientation.PortraitInverse;
        }
    }
}
