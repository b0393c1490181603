using Tizen.NUI;
using Tizen.TV.FLUX;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>While a popup comes up, the window takes no remote key for a short time (the screen is blocked).</summary>
    internal static class LongPressView
    {
        private static Timer blockTimer;

        public static void ScreenBlocking(int ms)
        {
            blockTimer?.Stop();
            blockTimer?.Dispose();
            TVWindow.IgnoreKeyEvent(Window.Instance);
            blockTimer = new Timer((uint)ms);
            blockTimer.Tick += (sender, e) =>
            {
                TVWindow.ReceiveKeyEvent(Window.Instance);
                return false;
            };
            blockTimer.Start();
        }
    }
}
