/*
 * Runs a transparent overlay TV app, handling its lifecycle and the launch requests it receives.
 * Each lifecycle callback does the app's own work and then passes the event on to every BPIMain
 * module registered through RegisterApp. Launch requests are parsed into the static
 * EntryParameters and move AppStates through NONE, INIT, FIRST_LAUNCH and NORMAL. AppEntry is set
 * up in OnCreate, restarted on normal launches and ended in OnTerminate. A vconf watch on the
 * current full-screen app id raises an exit event whenever that id changes.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.Application;
using Thread = System.Threading.Thread;
using FluxApplication = Tizen.TV.FLUX.FluxApplication;
using TVWindow = Tizen.TV.FLUX.TVWindow;
using NUIApplication = Tizen.NUI.NUIApplication;
using Window = Tizen.NUI.Window;
using Vconf = Tizen.TV.System.Vconf;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    public partial class CobaExten
    {
        /// <summary>
        /// Static, so every CobaExten instance reads and writes the same value; it starts as
        /// Pointer.
        /// </summary>
        public static RemoteType remoteType = RemoteType.Pointer;

        public CobaExten()
        {
           
        }
    }

    /// <summary>
    /// Lifecycle overrides mostly call base first and modules after, but OnLowMemory, OnPause and
    /// OnTerminate run the module callbacks before the base call.
    /// </summary>
    class NUIApp : FluxApplication
    {
        /// <summary>
        /// EventDelegate
        /// </summary>
        internal event BPIEventDelegate BpiEvent;

        /// <summary>
        /// Modules receive each event in registration order, and a module added twice receives it
        /// twice.
        /// </summary>
        private readonly List<BPIMain> apps;

        // Callback to check App is destoryed or not
        private CheckShowStatusHandler ShowStatusHandler;
        /// <summary>
        /// Passed by ref to AppEntry.OnInit during Init, so SetNUIAppHander must be called before
        /// OnCreate or AppEntry receives null.
        /// </summary>
        private NUIApp nuiApp = null;
        /// <summary>
        /// Static guard so the vconf notification is registered at most once per process, however
        /// many times Init runs.
        /// </summary>
        static private bool callbackRegistered = false;
        /// <summary>
        /// Vconf key holding the id of the app now shown full screen; read by CheckDemoPlayerStatus
        /// and watched by RegisterFullScreenChangeCb.
        /// </summary>
        static readonly string VCONF_CURRENT_FULLSCREEN = "memory/appfw/current_fullscreen_appid";
        /// <summary>
        /// The window is created transparent so the overlay draws over other content; the
        /// constructor also publishes itself as Instance, so the last instance built wins.
        /// </summary>
        public NUIApp() : base(NUIApplication.WindowMode.Transparent)
        {
            apps = new List<BPIMain>();
            Instance = this;
        }

        public void TriggerBpiEvent(BPIEvent e)
        {
            // With no subscribers the null-conditional call does nothing.
            BpiEvent?.Invoke(e);
        }

        internal void SetNUIAppHander(ref NUIApp app)
        {
            nuiApp = app;
        }

        internal void RegisterApp(BPIMain app)
        {
            apps.Add(app);
        }

        internal void SetCheckShowStatusHandler(CheckShowStatusHandler handler)
        {
            ShowStatusHandler = handler;
        }

        internal int WindowID()
        {
            return TVWindow.GetResourceID(Window.Instance);
        }

        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            CommLogger.Error($"[PERFORMANCE_TEST] OnAppControlReceived START  {AppStates.AppState}");

            base.OnAppControlReceived(e);
            var receivedAppControl = e.ReceivedAppControl;
            // launch_mode is read before any parameter is stored, so a preload ("init") arriving
            // after the state has left NONE is dropped without touching EntryParameters.
            var launchMode = GetKeyValue(receivedAppControl, "launch_mode");
            if(launchMode == "init" && AppStates.AppState != AppStates.APPSTATE.NONE)
            {
                CommLogger.Error("preload comes but app is already running in background, return");
                return;
            }

            // Requests are ignored outright while the demo player holds the full screen.
            if (CheckDemoPlayerStatus()) return;

            if (AppEntry.Instance != null) AppEntry.Instance.InitPara();

            // Only keys present in the request overwrite EntryParameters, and unknown keys are
            // skipped here; ProcessAppControlCoba still forwards every key to the modules.
            foreach (string key in receivedAppControl?.ExtraData?.GetKeys())
            {
                string value = receivedAppControl?.ExtraData?.Get(key) as string;
                switch (key)
                {
                    case "cmd":
                        EntryParameters.cmd = value;
                        break;
                    case "tts":
                        EntryParameters.tts = value;
                        // The tts value is also given to the TTS helper as its skip setting.
                        TTSHelper.Instance.TTSSkip = value;
                        break;
                    case "force_exit":
                        EntryParameters.force_exit = value;
                        break;
                    case "launch_mode":
                        EntryParameters.launch_mode = value;
                        break;
                    default:
                        break;
                }
            }
            EntryParameters.appID = receivedAppControl?.CallerApplicationId;
            // Type is always "SETTING", whoever the caller is.
            EntryParameters.type = "SETTING";

            CommLogger.Error("---------------------------------------------------------");
            CommLogger.Error($"CallerApp Id: {EntryParameters.appID}, Type: {EntryParameters.type}" +
                $",Cmd: {EntryParameters.cmd}, TTS: {EntryParameters.tts}," +
                $"ForceExit: {EntryParameters.force_exit}, launch_mode: {EntryParameters.launch_mode}");
            CommLogger.Error("---------------------------------------------------------");

            // When CheckCmd rejects the command, the method returns before any state change and
            // before the modules see the request.
            if (!KeyPadCheck.CheckCmd(EntryParameters.cmd))
            {
                CommLogger.Error("Hide cmd received. App will Exit!");
                return;
            }

            // An init launch only resets the first-boot preference and moves NONE to INIT; it does
            // not restart AppEntry.
            if (EntryParameters.launch_mode == "init")
            {
                //Handling first launch scenario

                ProcessFirstBoot();

                if (AppStates.AppState == AppStates.APPSTATE.NONE)
                {
                    AppStates.AppState = AppStates.APPSTATE.INIT;
                }
                
            }
            else
            {
                // A first launch that is not a preload skips INIT and FIRST_LAUNCH entirely and
                // goes straight to NORMAL.
                if (AppStates.AppState == AppStates.APPSTATE.NONE)
                {
                    CommLogger.Error("Now App is not under init state !!");
                    AppStates.AppState = AppStates.APPSTATE.NORMAL;
                    EventMgr.Instance.OnKpiProcessEvent(TypeDef.KPIEvents.REMOVE);
                }
                else if(AppStates.AppState == AppStates.APPSTATE.FIRST_LAUNCH)
                {
                    // Writes 0 to the pad-show vconf on the first real launch after a preload;
                    // OnPause writes 2 when the app is hidden by others.
                    CheckApi.SetPadShowVconf(0);
                }

                // When the quick launch app is the caller, it is paused before the views restart.
                if (receivedAppControl?.CallerApplicationId == CommonDef.QuickLaunchAppId)
                {
                    AppManagerExtension.PauseApp(CommonDef.QuickLaunchAppId);
                }

                // AppEntry is torn down and then started again so every non-init launch rebuilds
                // the views from the new parameters.
                AppEntry.Instance.OnDestory();
                AppEntry.Instance.OnStart();
            }

            // Trace of the transitions: preload gives NONE to INIT (above) and then FIRST_LAUNCH
            // here; the next normal launch writes vconf 0 and moves FIRST_LAUNCH to NORMAL; a
            // direct launch goes NONE to NORMAL and stays there.
            CommLogger.Error($"{AppStates.AppState}");
            //Setting the app state to normal
            if (AppStates.AppState == AppStates.APPSTATE.INIT)
                AppStates.AppState = AppStates.APPSTATE.FIRST_LAUNCH;
            else if (AppStates.AppState == AppStates.APPSTATE.FIRST_LAUNCH)
                AppStates.AppState = AppStates.APPSTATE.NORMAL;

            CommLogger.Error($"{AppStates.AppState}");

            // Modules see the request last, after the state and parameters are updated.
            ProcessAppControlCoba(receivedAppControl);
            CommLogger.Error($"[PERFORMANCE_TEST] OnAppControlReceived END");
        }

        protected override void OnCreate()
        {
            CommLogger.Error($"[PERFORMANCE_TEST] OnCreate START");
            // Component setup happens before base.OnCreate, and ComponentEntry.CleanUp in
            // OnTerminate is its counterpart.
            ComponentEntry.Initialize();

            base.OnCreate();
            // Init runs before the modules' OnCreate, so the window and AppEntry are prepared when
            // modules are created.
            Init();

            apps.ForEach(s => s.OnCreate());
            CommLogger.Error($"[PERFORMANCE_TEST] OnCreate END");
        }

        protected override void OnLocaleChanged(LocaleChangedEventArgs e)
        {
            CommLogger.Info("NUIApp.OnLocaleChanged");
            base.OnLocaleChanged(e);
            // A null locale is passed to the modules as null.
            apps.ForEach(s => s.OnLocaleChanged(e.Locale?.ToString()));
            SubMenuUtil.Instance.UpdateSubMenuText();
        }

        protected override void OnLowMemory(LowMemoryEventArgs e)
        {
            CommLogger.Warn("NUIApp.OnLowMemory");
            apps.ForEach(s => s.OnLowMemory());
            base.OnLowMemory(e);
        }

        protected override void OnPause()
        {
            CommLogger.Error($"OnPause: {AppStates.IsHideSelf}, {CheckApi.IsLoadingFinished}");

            // Keys are released and IsExit is set on every pause; OnResume clears IsExit again.
            KeyMap.Instance.UnGrabKey();
            EventMgr.Instance.OnUIHideEvent();
            KeyPadSetting.KeyPadType = null;
            CheckApi.IsExit = true;

            if (CobaExten.ExWidget != null)
            {
                CommLogger.Error("Hide Coba Extern Widget");
                CobaExten.ExWidget.OnHide();
            }

            // Removes the switch key preference only if it is stored.
            if (PreferenceLoc.Contains("switchkey.name"))
            {
                PreferenceLoc.Remove("switchkey.name");
            }

            // When something else hid the app, it writes pad-show vconf 2, disposes the message
            // box and drops the KPI; a self-hide instead fires the pause handler and destroys
            // AppEntry.
            if (!AppStates.IsHideSelf)
            {
                CheckApi.SetPadShowVconf(2);
                CbMessageBox.Instance.Dispose();
                EventMgr.Instance.OnKpiProcessEvent(TypeDef.KPIEvents.REMOVE);   
            }
            else
            {
                EventMgr.Instance.OnAppPauseHandlerEvent();
                if (AppEntry.Instance != null)
                    AppEntry.Instance.OnDestory();

                CommLogger.Error("OnPause");
            }

            // Modules pause after the app's own teardown, and base.OnPause runs last.
            apps.ForEach(s => s.OnPause());
            base.OnPause();

            CommLogger.Info("OnPause - END");
        }

        /// <summary>
        /// OnResume
        /// </summary>
        protected override void OnResume()
        {
            CommLogger.Error($"[PERFORMANCE_TEST] OnResume START");
            // The resume handler is skipped only while IsDelayFirstEntryBG is set; the flag is
            // cleared just below, so only one resume is skipped.
            if (!CheckApi.IsDelayFirstEntryBG)
            {
                EventMgr.Instance.OnAppResumeHandlerEvent();
            }

            //Reset flag when application is coming to foreground
            CheckApi.IsDelayFirstEntryBG = false;

            //Reset Exit flag
            CheckApi.IsExit = false;

            //Register event handlers for application hide control
            CheckApi.RegisterHideEventHandlers();

            CommLogger.Error($"[PERFORMANCE_TEST] base.OnResume");
            // base.OnResume runs before the UI show event and before the modules resume.
            base.OnResume();
            EventMgr.Instance.OnUIResumShowEvent();
            CommLogger.Error($"[PERFORMANCE_TEST] apps.ForEach");
            apps.ForEach(s => s.OnResume());
            CommLogger.Error($"[PERFORMANCE_TEST] OnResume END");
        }

        protected override void OnTerminate()
        {
            // The whole teardown runs inside the CheckDeadlock scope, which is disposed when the
            // using block ends.
            using (new CheckDeadlock("OnTerminate", "OnTerminate"))
            {
                CommLogger.Error("OnTerminate");

                // Full-screen notifications stop first, so a change during teardown cannot raise
                // an exit event.
                UnregisterFullScreenChangeCb();

                QSBlurView.Destory();

                EventMgr.Instance.OnKpiProcessEvent(TypeDef.KPIEvents.REMOVE);
                if (AppEntry.Instance != null)
                {
                    AppEntry.Instance.OnEnd();
                    // Clearing Instance makes the later null checks on AppEntry in OnPause and
                    // OnAppControlReceived skip it.
                    AppEntry.Instance = null;
                }
                apps.ForEach(s => s.OnTerminate());
                // Component cleanup follows module termination and comes before base.OnTerminate.
                ComponentEntry.CleanUp();
                base.OnTerminate();
            }
        }

        /// <summary>
        /// Runs on the background thread started by Init, and Init does not wait for it, so this
        /// work can finish after OnCreate returns.
        /// </summary>
        private static void ThreadInit()
        {
            CommLogger.Error("ThreadInit");
            KeyMap.Instance.OnCreate();
            Singleton<MbrManager>.GetInstance();
            KeyMemory.Remove(CheckApi.GetFileType(ViewTypes.ViewType.E_VIEW_SETTING), true);
        }

        /// <summary>
        /// Linear scan over the extras: it returns the first matching key's value, or "" when the
        /// key is absent. For example, launch_mode=init gives "init", a missing key gives "", and a
        /// value that is not a string gives null.
        /// </summary>
        private string GetKeyValue(ReceivedAppControl appControl, string request_key)
        {
            CommLogger.Error($"[PERFORMANCE_TEST] GetKeyValue START");
            foreach (string key in appControl?.ExtraData?.GetKeys())
            {
                string value = appControl?.ExtraData?.Get(key) as string;

                if (key == request_key)
                {
                    CommLogger.Error($"[PERFORMANCE_TEST] GetKeyValue END " +
                        $"key: " + request_key +", value: " + value);
                    return value;
                }
            }
            CommLogger.Error($"[PERFORMANCE_TEST] GetKeyValue END");
            return "";
        }

        /// <summary>
        /// A failure to store the preference is only logged; the KPI remove event still fires.
        /// </summary>
        private void ProcessFirstBoot()
        {
            CommLogger.Error($"[PERFORMANCE_TEST] ProcessFirstBoot START");
            try
            {
                PreferenceLoc.Set("pad.show.state", false);
            }
            catch (Exception e)
            {
                CommLogger.Error(e.Message ?? "");
            }

            EventMgr.Instance.OnKpiProcessEvent(TypeDef.KPIEvents.REMOVE);
            CommLogger.Error($"[PERFORMANCE_TEST] ProcessFirstBoot END");

        }

        /// <summary>
        /// Copies every extra into a string dictionary for the modules; a value that TryGet cannot
        /// read as a string is stored as null.
        /// </summary>
        private void ProcessAppControlCoba(ReceivedAppControl appControl)
        {
            CommLogger.Error($"[PERFORMANCE_TEST] ProcessAppControlCoba START");
            if (appControl == null)
            {
                CommLogger.Error("Please check parameter!!");
                return;
            }
            AppControlEventArgs arg = new AppControlEventArgs();
            arg.receivedApp = appControl;
            arg.CallerAppId = appControl.CallerApplicationId;
            AppControl.ExtraDataCollection additional_info = appControl?.ExtraData;
            arg.control = new Dictionary<string, string>();
            foreach (string key in additional_info?.GetKeys())
            {
                string value = null;
                additional_info?.TryGet(key, out value);
                arg.control.Add(key, value);
            }
            apps.ForEach(s => s.OnAppControlReceived(arg));
            CommLogger.Error($"[PERFORMANCE_TEST] ProcessAppControlCoba END");
        }

        private void Init()
        {
            CommLogger.Error($"[PERFORMANCE_TEST] Init START");
            // Init order: mark the app not ready and not shown, set up the window, initialise
            // AppEntry and the blur view, register the full-screen watch, then start the
            // background thread.
            CheckApi.MarkAppReady(false);

            AppStates.MarkAppShowStatus(false);

            InitWindow();

            AppEntry.Instance.OnInit(ref nuiApp);
            QSBlurView.OnCreate();
            RegisterFullScreenChangeCb();

            Thread thread = new Thread(ThreadInit);
            thread.Start();
            try
            {
                // A failure to load the colour chip table is logged and startup continues.
                ColorChipTable.Instance.UpdateColorChipTable(ResourceDef.LocalResPath + "images/CONTROL_UI/custom_colochip/CC_Control_Custom_Option_BG.json");
            }
            catch (Exception e)
            {
                CommLogger.Error(e.Message ?? "");
            }
            CommLogger.Error($"[PERFORMANCE_TEST] Init END");
        }

        private void InitWindow()
        {
            // Auxiliary hints pass string values to the window manager for effects, iconify policy
            // and overlay type.
            Window.Instance.AddAuxiliaryHint("wm.comp.win.effect.enable", "0");
            Window.Instance.AddAuxiliaryHint("wm.policy.win.iconify", "enable");
            Window.Instance.AddAuxiliaryHint("wm.ambient.app.type", "overlay");

            Window.Instance.BackgroundColor = Tizen.NUI.Color.Transparent;

            // All four orientations are allowed, so rotation never blocks the overlay.
            Window.Instance.AddAvailableOrientation(Window.WindowOrientation.Landscape);
            Window.Instance.AddAvailableOrientation(Window.WindowOrientation.Portrait);
            Window.Instance.AddAvailableOrientation(Window.WindowOrientation.LandscapeInverse);
            Window.Instance.AddAvailableOrientation(Window.WindowOrientation.PortraitInverse);
        }

        // If current full screen is demo-player, quicksetting should not launch for this scenario
        // return true if it is demo-player status
        private bool CheckDemoPlayerStatus()
        {
            const string DEMO_FULL_SCREEN = "com.quavilor.tv.demo-player";
            string fullscreen = Vconf.GetString(VCONF_CURRENT_FULLSCREEN);

            CommLogger.Info("Current full screen " + fullscreen);
            // An empty or unset key means no demo player; otherwise the id must match exactly.
            if (!string.IsNullOrEmpty(fullscreen) && fullscreen.Equals(DEMO_FULL_SCREEN))
            {
                return true;
            }
            return false;
        }

        private void RegisterFullScreenChangeCb()
        {
            if (!callbackRegistered)
            {
                // Register signal for fullscreen change
                callbackRegistered = true;
                // No user data is passed, and the callback ignores both of its arguments.
                Vconf.NotifyKeyChanged(VCONF_CURRENT_FULLSCREEN, OnFullScreenChanged, IntPtr.Zero);
            }
        }

        private void UnregisterFullScreenChangeCb()
        {
            Vconf.IgnoreKeyChanged(VCONF_CURRENT_FULLSCREEN, OnFullScreenChanged);
        }

        /// <summary>
        /// Any change of the full-screen app id, not only a change to the demo player, raises the
        /// exit event.
        /// </summary>
        private void OnFullScreenChanged(global::System.IntPtr node, global::System.IntPtr userData)
        {
            CommLogger.Info("OnFullScreenChanged");
            // Full screen changed hide quicksetting
            EventMgr.Instance.OnExitEvent(true, false);
        }

        /// <summary>The app made last (the one running).</summary>
        internal static NUIApp Instance { get; private set; }
    }
}
