// Stand-in for the TV window library's screensaver (Tizen.TV.Application.Window.Screensaver): the timeout resets counted.
namespace Tizen.TV.Application.Window
{
    public static class Screensaver
    {
        public static int ResetCount { get; private set; }

        public static void ResetTimeout() => ResetCount++;
    }
}
