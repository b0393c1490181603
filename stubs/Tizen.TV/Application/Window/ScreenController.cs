// Stand-in for the TV window library's screen controller (Tizen.TV.Application.Window.ScreenController): the screen's rotation angle kept (0 until set).
using System;

namespace Tizen.TV.Application.Window
{
    public class ScreenController : IDisposable
    {
        private static int currentAngle;

        public static ScreenController Instance() => new ScreenController();

        public int GetCurrentAngle() => currentAngle;

        public void SetCurrentAngle(int angle) => currentAngle = angle;

        public void Dispose()
        {
        }
    }
}
