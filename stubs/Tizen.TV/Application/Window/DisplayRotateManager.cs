// Stand-in for the TV window library's display rotation watcher (Tizen.TV.Application.Window.DisplayRotateManager): keeps its handlers; a headless TV never rotates.
using System;

namespace Tizen.TV.Application.Window
{
    public class DisplayRotateManager : IDisposable
    {
        public delegate void DisplayRotatedHandler(bool isRotating, RotationDirectionTypes rotationDirection, float angle);

        public event DisplayRotatedHandler DisplayRotated;

        public void Dispose()
        {
            DisplayRotated = null;
        }
    }
}
