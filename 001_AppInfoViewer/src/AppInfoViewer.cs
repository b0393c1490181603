/*
 * A transparent-window TV NUI application with a shared adapter for application launch and
 * terminate events. Program builds and hides a full-panel root view in OnCreate. Each app control
 * either exits the process, when the caller passed vs_debug=on, or shows the root view and creates
 * the PanelView once. SetWindowConfig must therefore run before the first OnAppControlReceived,
 * because that handler dereferences rootView. TriggerAdapter keeps one combined delegate per event
 * and keeps exactly that delegate subscribed to ApplicationManager.
 */
using System;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.System;
using Tizen.Applications;

namespace AppInfoViewer
{
    /// <summary>
    /// Singleton that forwards subscriptions to the static ApplicationManager events through a
    /// single combined delegate per event. Its finalizer removes both combined delegates.
    /// </summary>
    internal class TriggerAdapter
    {
        private static volatile TriggerAdapter instance;

        internal static TriggerAdapter Instance
        {
            get
            {
                // The instance is created on the first read of Instance and then reused.
                if (instance == null)
                {
                    instance = new TriggerAdapter();
                }
                return instance;
            }
        }

        private TriggerAdapter()
        {
        }

        ~TriggerAdapter()
        {
            UnsetAllHandler();
        }

        internal event EventHandler<ApplicationTerminatedEventArgs> ApplicationTerminatedHandler
        {
            add
            {
                // The old combined delegate is detached before it is replaced. Without this,
                // ApplicationManager would still hold the old combination, and earlier handlers
                // would run twice after every add.
                if (applicationTerminatedHandler != null)
                {
                    ApplicationManager.ApplicationTerminated -= applicationTerminatedHandler;
                }
                applicationTerminatedHandler += value;
                ApplicationManager.ApplicationTerminated += applicationTerminatedHandler;
            }
            remove
            {
                // The combined delegate is detached, shrunk and reattached, so ApplicationManager
                // always holds the current combination. When nothing has been added yet, the
                // remove does nothing.
                if (applicationTerminatedHandler != null)
                {
                    ApplicationManager.ApplicationTerminated -= applicationTerminatedHandler;
                    applicationTerminatedHandler -= value;
                    ApplicationManager.ApplicationTerminated += applicationTerminatedHandler;
                }
            }
        }

        internal event EventHandler<ApplicationLaunchedEventArgs> ApplicationLaunchedHandler
        {
            add
            {
                if (applicationLaunchedHandler != null)
                {
                    ApplicationManager.ApplicationLaunched -= applicationLaunchedHandler;
                }
                applicationLaunchedHandler += value;
                ApplicationManager.ApplicationLaunched += applicationLaunchedHandler;
            }
            remove
            {
                if (applicationLaunchedHandler != null)
                {
                    ApplicationManager.ApplicationLaunched -= applicationLaunchedHandler;
                    applicationLaunchedHandler -= value;
                    ApplicationManager.ApplicationLaunched += applicationLaunchedHandler;
                }
            }
        }

        private EventHandler<ApplicationTerminatedEventArgs> applicationTerminatedHandler;
        private EventHandler<ApplicationLaunchedEventArgs> applicationLaunchedHandler;

        private void UnsetAllHandler()
        {
            ApplicationManager.ApplicationLaunched -= applicationLaunchedHandler;
            ApplicationManager.ApplicationTerminated -= applicationTerminatedHandler;
        }
    }

    class Program : TVUIApplication
    {
        private View rootView;

        internal PanelView panelView;

        public Program() : base(NUIApplication.WindowMode.Transparent)
        {
        }

        protected override void OnCreate()
        {
            base.OnCreate();

            SetWindowConfig();
        }

        /// <summary>
        /// Returns true only when the app control's extra data has key "vs_debug" with the exact,
        /// case-sensitive value "on". A missing key leaves value null, which the IsNullOrEmpty
        /// check treats as off.
        /// </summary>
        private bool IsLaunchedWithDebugMode(AppControlReceivedEventArgs e)
        {
            bool isDebugMode = false;

            if (e != null && e.ReceivedAppControl != null && e.ReceivedAppControl.ExtraData != null)
            {
                e.ReceivedAppControl.ExtraData.TryGet("vs_debug", out string value);

                if (!String.IsNullOrEmpty(value) && value.Equals("on"))
                {
                    isDebugMode = true;
                }

            }
            return isDebugMode;
        }

        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            // When this application is executed with debug mode, e.g., launched from Visual Studio,
            // AppInfoViewer termiates directly not to overlap the screen when the other application
            // is launched.
            if (IsLaunchedWithDebugMode(e))
            {
                Tizen.Log.Info(ComDef.LOGTAG, "vs_debug is ON. Application will be terminated");
                Tizen.Applications.Application.Current.Exit();
            }
            else
            {
                // The root view was hidden in SetWindowConfig and is shown on every app control.
                // CreatePanel builds the panel only on the first call, so later launches just show
                // the existing panel again.
                rootView.Show();

                CreatePanel();
            }

            // The base handler runs in both branches, including after Exit has been requested.
            base.OnAppControlReceived(e);
        }

        private void SetWindowConfig()
        {
            // The window stays fully transparent; only rootView paints the translucent light-grey
            // background, with each channel at 0.9.
            Window.Instance.AddAuxiliaryHint("wm.comp.win.effect.enable", "0");
            Window.Instance.BackgroundColor = Color.Transparent;

            rootView = new View()
            {
                Name = "RootView",
                BackgroundColor = new Color(0.9f, 0.9f, 0.9f, 0.9f),
                Position2D = new Position2D(40, 20),
                Size2D = new Size2D(ComData.SCREEN_W, ComData.SCREEN_H),
            };
            // The root view stays hidden until an app control arrives, so a debug-mode launch that
            // exits never shows it.
            rootView.Hide();

            // In right-to-left layouts the view is anchored at its parent's top-right corner,
            // otherwise at the top-left. Because PositionUsesPivotPoint is true, the (40, 20)
            // position is an offset from that shared anchor.
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                rootView.PivotPoint = PivotPoint.TopRight;
                rootView.ParentOrigin = ParentOrigin.TopRight;
            }
            else
            {
                rootView.PivotPoint = PivotPoint.TopLeft;
                rootView.ParentOrigin = ParentOrigin.TopLeft;
            }
            rootView.PositionUsesPivotPoint = true;

            Window.Instance.GetDefaultLayer().Add(rootView);
        }

        private void CreatePanel()
        {
            // The null check makes panel creation, its appear animation and the initial focus
            // happen only once per process.
            if (panelView == null)
            {
                panelView = new PanelView();
                rootView.Add(panelView);

                panelView.PlayAppearAni();

                FocusManager.Instance.SetCurrentFocusView(panelView);
            }
        }

        static void Main(string[] args)
        {
            Program program = new Program();
            // Run blocks in the main loop until the application exits, and Dispose runs only after
            // that.
            program.Run(args);
            program.Dispose();
        }
    }
}
