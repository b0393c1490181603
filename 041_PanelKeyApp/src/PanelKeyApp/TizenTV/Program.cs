/*
 * Runs the panel-key app. The static logger, system-info manager and navigation objects are built
 * once per process, and the lifecycle overrides forward create, show, hide and destroy calls to
 * the navigation object. Each incoming app control is either turned into a page switch or closes
 * the app. Requests are refused while the set is in a standby state or is flip hardware; otherwise
 * the five-way or one-way handler maps the "cmd" extra to a page. A power-state listener, attached
 * in OnCreate and removed in OnTerminate, quits the app when the set leaves normal power.
 */
using System;
using Tizen.Applications;
using Tizen.TV.FLUX;
using Tizen.TV.System.Manager;
using PanelKeyApp.TizenTV.Infrastructures;
using _Application = Tizen.Applications.Application;
using NUIApplication = Tizen.NUI.NUIApplication;

namespace PanelKeyApp.TizenTV
{
    class Program : FluxApplication
    {
        /// <summary>
        /// C# runs static initializers in textual order, so the logger exists before the two
        /// objects that take it; moving it below them would pass them null.
        /// </summary>
        static readonly TizenTVLogger _logger = new TizenTVLogger("PANEL_KEY_APP");
        static readonly TizenTVSystemInfoManager _sysMgr = new TizenTVSystemInfoManager(_logger);
        static readonly TizenTVNavigation _navigation = new TizenTVNavigation(_logger, _sysMgr);

        /// <summary>
        /// The unhandled-exception hook is attached here, before Main calls Run, so exceptions
        /// thrown during OnCreate are caught as well.
        /// </summary>
        public Program() : base(NUIApplication.WindowMode.Opaque)
        {
            // Handle unhandled exception
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
        }

        protected override void OnCreate()
        {
            _logger.TraceBegin();

            Deviced.StateChanged += OnPowerStateChanged;

            base.OnCreate();
            _navigation.Create();

            _logger.TraceEnd();
        }

        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            _logger.TraceBegin();

            base.OnAppControlReceived(e);

            var appControl = e.ReceivedAppControl;
            var result = false;

            // The checks run in priority order: standby, then flip hardware, then the five-way
            // layout. A set that matches none of them goes to the one-way handler.
            if (IsTVStandBy())
            {
                _logger.Info("TV standby, exit!");
                result = false;
            }
            else if (_sysMgr.IsFlip())
            {
                _logger.Info("IWB not support panel key!");
                result = false;
            }
            else if (_sysMgr.IsFiveWay())
            {
                result = FiveWayAppControlRequest(appControl);
            }
            else
            {
                result = OneWayAppControlRequest(appControl);
            }

            // Any false result ends the app, whether the request was refused or the command was
            // not recognised.
            if (!result)
            {
                this.Exit();
            }

            _logger.TraceEnd();
        }

        protected override void OnResume()
        {
            _logger.TraceBegin();

            base.OnResume();
            _navigation.OnWindowShow();

            _logger.TraceEnd();
        }

        protected override void OnPause()
        {
            _logger.TraceBegin();

            base.OnPause();
            _navigation.OnWindowHide();

            _logger.TraceEnd();
        }

        protected override void OnTerminate()
        {
            _logger.TraceBegin();

            // This reverses OnCreate: navigation is torn down before base termination, and the
            // power listener is removed last.
            _navigation.Destroy();
            base.OnTerminate();

            Deviced.StateChanged -= OnPowerStateChanged;

            _logger.TraceEnd();
        }

        // The main entry point of the application
        static void Main(string[] args)
        {
            _logger.TraceBegin();

            // This is set before the Program instance exists, so it is already in place when the
            // FluxApplication base constructor runs.
            FluxApplication.IsUsingXaml = true;
            var app = new Program();
            app.Run(args);
            // Dispose runs only after Run has returned.
            app.Dispose();

            _logger.TraceEnd();
        }

        void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Logs the full exception text and ends the process with exit code 1.
            _logger.Error(e.ExceptionObject.ToString());
            Environment.Exit(1);
        }

        private bool IsPowerOffFromNormal(PowerStateChangedEventArgs e)
        {
            // True only for a move from Normal to StandbyPasive or to Deactivating. Normal to
            // StandbyActive returns false, and so does any change that starts elsewhere, such as
            // StandbyPasive to Deactivating.
            return (e.PrevState == PowerState.Normal) &&
                (e.CurState == PowerState.StandbyPasive || e.CurState == PowerState.Deactivating);
        }

        private bool IsTVStandBy()
        {
            // StandbyActive counts here as well, unlike in IsPowerOffFromNormal, so a request that
            // arrives in any of the three states is refused.
            var powerState = Deviced.DevicePowerGetState();

            _logger.Error($"power state {powerState}");

            if (powerState == PowerState.StandbyActive || powerState == PowerState.StandbyPasive ||
                powerState == PowerState.Deactivating)
            {
                _logger.Info("standby!");
                return true;
            }
            else
            {
                _logger.Info("normal power!");
                return false;
            }
        }

        private void OnPowerStateChanged(object s, PowerStateChangedEventArgs e)
        {
            _logger.Info($"Power state change: {e.PrevState} -> {e.CurState}");

            if (IsPowerOffFromNormal(e))
            {
                _logger.Info("power off, exit app");
                _sysMgr.QuitApp();
            }
        }

        /*
         * One way Management
         */
        private bool OneWayAppControlRequest(ReceivedAppControl appControl)
        {
            bool result = false;
            if (appControl != null)
            {
                var bdle = appControl.ExtraData;
                // If ExtraData or its "cmd" key is missing, result stays false and
                // OnAppControlReceived exits the app.
                if (bdle != null && bdle.TryGet("cmd", out string p))
                {
                    switch (p)
                    {
                        // "default" is a command string here, not the switch's default label.
                        case "start":
                            _navigation.SwitchTo("OneWayGuidanceContentPage");
                            result = true;
                            break;
                        case "default":
                            _navigation.SwitchTo("OneWayLockContentPage");
                            result = true;
                            break;
                        case "XF86PanelEnter":
                        case "XF86PanelExit":
                            // Both panel keys give the same page: the lock page if the panel key
                            // is locked, otherwise the menu. For example, "XF86PanelExit" with an
                            // unlocked panel opens OneWayMenuContentPage.
                            if (_sysMgr.IsPanelKeyLocked())
                                _navigation.SwitchTo("OneWayLockContentPage");
                            else
                                _navigation.SwitchTo("OneWayMenuContentPage");
                            result = true;
                            break;
                        // Other commands, such as "XF86PanelUp", are refused on the one-way
                        // layout, so the app exits.
                        default:
                            result = false;
                            break;
                    }
                }
            }

            return result;
        }

        /*
         * Five way Lyout Management
         */
        private bool FiveWayAppControlRequest(ReceivedAppControl appControl)
        {
            bool result = false;
            if (appControl != null)
            {
                var bdle = appControl.ExtraData;
                if (bdle != null && bdle.TryGet("cmd", out string p))
                {
                    switch (p)
                    {
                        case "start":
                            _navigation.SwitchTo("FiveWayGuidanceContentPage");
                            result = true;
                            break;
                        case "default":
                            _navigation.SwitchTo("FiveWayLockContentPage");
                            result = true;
                            break;
                        // Exit always picks the UI-guidance-invisible page, whatever the OSD
                        // state, and then passes the key name on.
                        case "XF86PanelExit":
                            _navigation.SwitchTo("FiveWayUIGuidanceInvisibleContentPage");
                            _navigation.HandleKeyOnContentPage(p);
                            result = true;
                            break;
                        case "XF86PanelEnter":
                        case "XF86PanelUp":
                        case "XF86PanelDown":
                        case "XF86PanelMinus":
                        case "XF86PanelPlus":
                            // check OSD display
                            if (_sysMgr.IsOsdDisplaying())
                                _navigation.SwitchTo("FiveWayUIGuidanceInvisibleContentPage");
                            else
                                _navigation.SwitchTo("FiveWayGuidanceInvisibleContentPage");
                            // The key name is passed to navigation after the page switch.
                            _navigation.HandleKeyOnContentPage(p);
                            result = true;
                            break;
                        // An unknown command leaves result false, so the app exits.
                        default:
                            break;
                    }
                }
            }

            return result;
        }

    }
}
