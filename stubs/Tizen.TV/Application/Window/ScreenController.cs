// Stand-in for the TV window library's screen controller (Tizen.TV.Application.Window.ScreenController): the screen's angle, 0 (landscape) on a headless TV.
using System;

namespace Tizen.TV.Application.Window
{
    public class ScreenController : IDisposable
    {
        public static ScreenController Instance()
        {
            return new ScreenController();
        }

        public int GetCurrentAngle()
        {
            return 0;
        }

        public void Dispose()
        {
        }
    }
}
