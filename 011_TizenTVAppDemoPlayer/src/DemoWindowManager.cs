/*
 * Wraps the process-wide NUI window for the demo player through one lazily created instance.
 * Initialize makes the window transparent, builds a Frame root layout on the default layer and
 * subscribes to key and orientation events. Destroy undoes those steps in reverse. Views add and
 * remove child layouts on the root. Key presses and rotations reach the rest of the player as
 * DemoEventManager events. Until Initialize has run, or after Destroy, the layout methods do
 * nothing because the root is null.
 */
using System;
using Tizen.NUI;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.DemoPlayer
{
    /// <summary>
    /// The player's main window: its root layout holding the views, its orientation, and the
    /// source of the window key and rotation events.
    /// </summary>
    internal class DemoWindowManager
    {
        /// <summary>
        /// Created on the first GetInstance call and kept for the life of the process.
        /// </summary>
        private static DemoWindowManager Instance = null;
        /// <summary>
        /// Null before Initialize and after Destroy, which turns the null-conditional calls below
        /// into no-ops.
        /// </summary>
        private RootLayout MainRootLayout = null;

        public static DemoWindowManager GetInstance()
        {
            if (Instance == null)
            {
                Instance = new DemoWindowManager();
            }
            return Instance;
        }

        public void Initialize()
        {
            DemoLog.Info("");
            Window window = Window.Instance;
            // A transparent background lets whatever lies under the window show through where no
            // view draws.
            window.BackgroundColor = Color.Transparent;
            // The root is a Frame layout on the window's default layer; every child layout is
            // added under it.
            MainRootLayout = new RootLayout(window.GetDefaultLayer(), LayoutTypes.Frame);
            // Each Initialize adds another subscription, so it must be paired with Destroy; two
            // calls in a row would raise every event twice.
            window.KeyEvent += OnWindowKeyEvent;
            window.OrientationChanged += OnWindowOrientationChanged;
        }

        public void Destroy()
        {
            DemoLog.Info("");
            Window.Instance.KeyEvent -= OnWindowKeyEvent;
            Window.Instance.OrientationChanged -= OnWindowOrientationChanged;
            // Disposed and then nulled, so later Add, Remove and Update calls are skipped instead
            // of touching a disposed layout.
            MainRootLayout?.Dispose();
            MainRootLayout = null;
        }

        public void ShowWindow()
        {
            Window.Instance.Show();
            // Raise after Show brings the newly shown window to the front.
            Window.Instance.Raise();
        }

        public void HideWindow()
        {
            Window.Instance.Hide();
        }

        public DemoCommon.ENDEMO_WINDOW_ORIENTATION GetWindowOrientation()
        {
            // Landscape and any value not listed fall to the default branch and map to
            // DEMO_WINDOW_LANDSCAPE.
            switch (Window.Instance.GetCurrentOrientation())
            {
                case Window.WindowOrientation.Portrait:
                    return DemoCommon.ENDEMO_WINDOW_ORIENTATION.DEMO_WINDOW_PORTRAIT;
                case Window.WindowOrientation.LandscapeInverse:
                    return DemoCommon.ENDEMO_WINDOW_ORIENTATION.DEMO_WINDOW_LANDSCAPE_INVERSE;
                case Window.WindowOrientation.PortraitInverse:
                    return DemoCommon.ENDEMO_WINDOW_ORIENTATION.DEMO_WINDOW_PORTRAIT_INVERSE;
                default:
                    return DemoCommon.ENDEMO_WINDOW_ORIENTATION.DEMO_WINDOW_LANDSCAPE;
            }
        }

        public bool IsPortraitMode()
        {
            DemoCommon.ENDEMO_WINDOW_ORIENTATION orientation = GetWindowOrientation();
            // True for Portrait and PortraitInverse; both landscape orientations give false.
            return orientation == DemoCommon.ENDEMO_WINDOW_ORIENTATION.DEMO_WINDOW_PORTRAIT ||
                orientation == DemoCommon.ENDEMO_WINDOW_ORIENTATION.DEMO_WINDOW_PORTRAIT_INVERSE;
        }

        public Window GetWindowHandle()
        {
            return Window.Instance;
        }

        public void AddChildLayout(Layout ChildLayout)
        {
            MainRootLayout?.Add(ChildLayout);
            // The root is relaid out right after the add; RemoveChildLayout does not do this, so
            // callers run UpdateRootLayout themselves after a removal if they need it.
            UpdateRootLayout();
        }

        public void RemoveChildLayout(Layout ChildLayout)
        {
            MainRootLayout?.Remove(ChildLayout);
        }

        public void UpdateRootLayout()
        {
            MainRootLayout?.UpdateLayout();
        }

        /// <summary>
        /// Tells the window system the window is in use, as the screensaver reset does.
        /// </summary>
        public void SetWindowHint()
        {
            // The only effect is Raise, the same call ShowWindow makes after Show.
            Window.Instance.Raise();
        }

        private void OnWindowKeyEvent(object sender, Window.KeyEventArgs e)
        {
            // Only the down state is forwarded, so key releases produce no event.
            if (e.Key.State == Key.StateType.Down)
            {
                // The pressed key name is turned into the player's key type before it is sent.
                DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_WINDOW_KEYDOWN, DemoUtil.GetKeyType(e.Key.KeyPressedName));
            }
        }

        private void OnWindowOrientationChanged(object sender, WindowOrientationChangedEventArgs e)
        {
            // The event carries no data; receivers read the new orientation through
            // GetWindowOrientation.
            DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_WINDOW_ROTATION_CHANGED, null);
        }
    }
}
