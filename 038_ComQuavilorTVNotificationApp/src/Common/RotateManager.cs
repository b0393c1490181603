/*
 * Forwards the window's orientation changes to ScreenRotate subscribers through one shared
 * instance, logging each change and wrapping the new orientation in event args. Init and DeInit
 * must come in pairs: each Init adds the handler again, so two Inits raise ScreenRotate twice per
 * turn.
 */
using System;
using Tizen.NUI;

namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>Tells the banners when the screen (the app's window) turns.</summary>
    public class RotateManager
    {
        public class RotationChangedEventArgs : EventArgs
        {
            public RotationChangedEventArgs(Window.WindowOrientation orientation)
            {
                Orientation = orientation;
            }

            public Window.WindowOrientation Orientation { get; }
        }

        public static RotateManager Current { get; private set; } = new RotateManager();

        public event EventHandler<RotationChangedEventArgs> ScreenRotate;

        public static void Init()
        {
            Window.Instance.OrientationChanged += Current.OnOrientationChanged;
        }

        public static void DeInit()
        {
            Window.Instance.OrientationChanged -= Current.OnOrientationChanged;
        }

        private void OnOrientationChanged(object sender, WindowOrientationChangedEventArgs e)
        {
            NotiLogger.Info($"screen rotated to {e.WindowOrientation}");
            // Nothing is raised when no banner has subscribed.
            ScreenRotate?.Invoke(this, new RotationChangedEventArgs(e.WindowOrientation));
        }
    }
}
