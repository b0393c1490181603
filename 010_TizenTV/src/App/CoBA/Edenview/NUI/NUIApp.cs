/*
 * Runs the home launcher as an NUI application with a transparent window. The constructor and
 * OnCreate set up services, the view plugin data, the view controller and the show controller.
 * After that, the framework lifecycle callbacks (resume, pause, app control) and power-state
 * notifications decide when the window is shown, where focus lands and whether the last fullscreen
 * app is shown alongside it. Flags such as needResume, onResumeFromCreate, hideBySelf,
 * isStandByMode and powerOnByChannelKey are set by one callback and consumed by a later one, so
 * the order of create, resume, pause and power events matters. A separate chain of readiness
 * flags, updated by vconf callbacks and a background task, controls when the home-open sound
 * plays.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

using Tizen.Applications;
using Tizen.NUI;
using Tizen.TV.Application;
using Tizen.TV.FLUX;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;
using Tizen.TV.System.Manager;
using Service = Tizen.TV.Service;
using BPI = Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// Also acts as the FSPowerManager listener through OnPowerChange and as the view-plugin IPC
    /// receiver through Received. Both are registered in OnCreate and removed in OnTerminate.
    /// </summary>
    public class NUIApp : FluxApplication, FSPowerManager.IListener, Service.ViewPlugin.Common.IReceived
    {
        /// <summary>
        /// Created in OnCreate around Window.Instance. It is null before that, so any method that
        /// uses it must run after OnCreate. It also supplies the GUIDef.AutoHide and
        /// GUIDef.SelfHide delegates, so GUIDef.SelfHide calls this object's Hide, not NUIApp.Hide.
        /// </summary>
        private WindowHider windowHider;
        /// <summary>
        /// Created in OnCreate. Its WindowVisible event is routed to SetWindowVisible and
        /// unsubscribed in OnTerminate. It also decides at create time whether a cold boot shows
        /// the window.
        /// </summary>
        private CsfsShowController showController = null;
        private ServiceManager serviceManager = null;
        /// <summary>
        /// Guards the one-time write of the window resource id in OnPostResume.
        /// </summary>
        private bool writeWindowId = false;
        /// <summary>
        /// Starts true. Show clears it and Hide sets it. _OnPause and SetWindowVisible call Hide
        /// only when it is false; otherwise they only write show state 0.
        /// </summary>
        public bool Hidden { get; private set; } = true;
        /// <summary>
        /// Records the bySelf argument of the last Hide and is cleared on every OnResume. _OnPause
        /// reads it to choose how CurrentShowState and PausedWithShow are updated.
        /// </summary>
        private bool hideBySelf = false;
        /// <summary>
        /// Read in both branches of Show and reset to false at the end of every Show.
        /// </summary>
        private bool isSmartHubKey = false;
        /// <summary>
        /// Makes BlurCapture.Initialize run only on the first OnResume.
        /// </summary>
        private bool needBlurInitialize = true;
        /// <summary>
        /// Set by OnPowerChange when the wake reason matches IsPowerOnByChannelKey. The next
        /// OnResume clears it and returns early. OnAppControlReceived also clears it, so an app
        /// control arriving first lets that resume proceed normally.
        /// </summary>
        private bool powerOnByChannelKey = false;
        /// <summary>
        /// Created on a worker thread in OnCreate, so it can still be null when Show,
        /// PreCheckCategoryPriority or _OnPause run early. Every use checks for null first.
        /// </summary>
        private FSPowerManager pm = null;
        /// <summary>
        /// Created lazily by the first Show and restarted by each later Show.
        /// </summary>
        private Timer showFinishedTimer = null;
        /// <summary>
        /// While this is true, OnAppControlReceived drops every request; OnPause clears it.
        /// </summary>
        public bool waitPauseWhenHideByPartialKey = false;

        /// <summary>
        /// False means _OnResume has already run for the current show, either from OnCreate on cold
        /// boot or from SetWindowVisible. The next framework OnResume then skips it and sets this
        /// back to true. Hide also sets it to true, and OnPowerChange and PostCheckCategoryPriority
        /// read it.
        /// </summary>
        private bool needResume = true;
        /// <summary>
        /// True only while the window was brought up by the cold-boot path of OnCreate. Show then
        /// requests the menu instead of restoring the previous focus. Hide and _OnPause clear it.
        /// </summary>
        private bool onResumeFromCreate = true;

        /// <summary>
        /// Set when OnPowerChange sees a change from Off to On. CheckStandByMode clears it in most
        /// cases. OnAppControlReceived and IsRecentAppAllowed read it while it is still set.
        /// </summary>
        private bool isStandByMode = false;

        /// <summary>
        /// Runs before Main waits for the window manager ready file, so nothing here may depend on
        /// that file. The service manager's PreInitialize and Initialize bracket the view-plugin
        /// setup, and the boost request comes last.
        /// </summary>
        public NUIApp() : base(WindowMode.Transparent)
        {
            FSLogger.Error("FontPreInitialize Start");
            base.FontPreInitialize();
            FSLogger.Error("FontPreInitialize END");

            serviceManager = new ServiceManager();
            serviceManager.PreInitialize();

            VconfPreloading();

            // Builds the WebAppCommon singleton on the thread pool. Nothing awaits this task, so
            // later code cannot assume the instance exists yet.
            Task.Run(() =>
            {
                Singleton<Service.CoBA.Core.WebAppCommon>.GetInstance();
            });

            // Start, LoadViewPlugin and PreInitialize are called in this order on the same
            // singleton. Initialize is called later, in OnCreate.
            Singleton<ViewPluginDataController>.GetInstance().Start();
            Singleton<ViewPluginDataController>.GetInstance().LoadViewPlugin();
            Singleton<ViewPluginDataController>.GetInstance().PreInitialize();

            serviceManager.Initialize();

            BoostingControl.GetInstance().BoostRequestByKey(500, true);
        }

        /// <summary>
        /// Reads a fixed set of vconf keys and system-info features on an FSParallelThread task and
        /// discards each value. The delegate must return a value, so it returns null.
        /// </summary>
        private static void VconfPreloading()
        {
            FSParallelThread.Task(o =>
            {
                int value;
                Vconf.GetInt("db/smarthub/reset/firstscreen_reset_ready", out value);
                Vconf.GetInt("db/factory/factory_reset_count", out value);
                Vconf.GetInt("db/factory/service_reset_count", out value);
                Vconf.GetInt("db/sdk/emulator", out value);
                bool b;
                Vconf.GetBool("db/menu/security/parental-lock", out b);
                Vconf.GetBool("db/menu/system/accessibility/slow_key_repeat", out b);
                Vconf.GetBool("db/setting/accessibility", out b);
                Vconf.GetBool("db/setting/accessibility/tts", out b);
                Vconf.GetBool("db/setting/auto_rotate_screen", out b);
                Vconf.GetInt("db/homedatacontrol/disclaimer_revised", out value);
                Vconf.GetInt("db/menu/maintenance_mode", out value);
                Vconf.GetInt("db/menu/picture/pip/onoff", out value);
                Vconf.GetInt("db/menu/smart_hub/ontvsetting/auto_start", out value);
                Vconf.GetInt("db/menu/support/use_mode", out value);
                Vconf.GetInt("db/menu/system/accessibility/focuszoom", out value);
                Vconf.GetInt("db/menu/system/accessibility/highcontrast", out value);
                Vconf.GetInt("db/menu/system/general/sound_feedback", out value);
                Vconf.GetInt("db/setting/accessibility/font_size", out value);
                Vconf.GetInt("db/system/country", out value);
                Vconf.GetInt("db/was/factory_reset", out value);
                Vconf.GetInt("memory/menu/system/accessibility/graphiczoom", out value);
                Vconf.GetInt("memory/eden/activate_status", out value);
                Vconf.GetInt("memory/eden/display_current_source", out value);
                Vconf.GetInt("memory/eden/first_focus_after_coldboot", out value);
                Vconf.GetInt("memory/lwas/lwas_ready", out value);
                // Reads the same projector key that AudioFeedbackHomeOpen later polls and watches.
                Vconf.GetInt(VconfProjectorReady, out value);
                Vconf.GetInt("db/home/mute_autoplay_sound", out value);
                // The only write in this method: sets memory/volt/smarthub_reset_state to 1 while
                // everything else is only read.
                Vconf.SetInt("memory/volt/smarthub_reset_state", 1);
                Vconf.GetString("db/appfw/overlay_home_appid");
                Vconf.GetString("db/comss/countrycode");
                Vconf.GetString("db/homedatacontrol/disclaimeragrees");
                Vconf.GetString("db/menu_widget/regionformat");
                Vconf.GetString("db/theme/theme-type");
                Vconf.GetString("db/theme/theme-path");
                Vconf.GetString("memory/appfw/current_fullscreen_appid");
                Vconf.GetString("memory/appfw/previous_fullscreen_appid");
                Vconf.GetString("memory/boot/dyboost/eden_onfocus");
                Vconf.GetString("memory/eden/recent_app_id");
                Vconf.GetString("memory/multiscreen/info");
                Vconf.GetString("memory/volt/last_service");
                // Logs three system flags as T or F for diagnostics.
                FSLogger.Info("IsB2BSupport=%s1, IsAppDownloadable=%s2, GUIDef.ANDROID_TV_FLAG=%s3",
                    FSSystemProperty.IsB2BSupport ? "T" : "F",
                    FSSystemProperty.IsAppDownloadable ? "T" : "F",
                    GUIDef.ANDROID_TV_FLAG ? "T" : "F");
                Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/android_on_tizen.support");
                Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/display_rotator_supported");
                Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/frame_portrait_mode_support");
                Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.rotation_accessory_support");
                Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/sensor.rotation_support");
                Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/the_wall_support");
                Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/uifw.support_animation");
                Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/luxo.lighthome_support");
                Tizen.TV.System.Config.system_info.GetCustomInt("com.quavilor/featureconf/pbp_hdmi.layout_support");
                Tizen.TV.System.Config.system_info.GetCustomString("com.quavilor/featureconf/product.chipset");
                Tizen.TV.System.Config.system_info.GetCustomString("com.quavilor/featureconf/theme.default");
                Tizen.TV.System.Config.system_info.GetCustomString("com.quavilor/featureconf/uifw.theme_type");
                return null;
            });
        }

        /// <summary>
        /// Work is split around base.OnCreate: shader and preset setup runs before it, and
        /// window-dependent objects are built after it. The method ends by either running the first
        /// resume directly (cold boot with a Show decision) or lowering the window until the
        /// framework resumes it.
        /// </summary>
        protected override void OnCreate()
        {
            FSLogger.Error("NUIApp.OnCreate");

            Singleton<BootingKPI>.GetInstance().SetCreateStart();
            FSLogger.CheckTime("NUIApp.OnCreate - START");
            using (new CheckTime("CT:PreCreate"))
            {
                FSLogger.Error("UsePreCompiledShader Start");
                VisualFactory.Instance.UsePreCompiledShader();
                FSLogger.Error("UsePreCompiledShader END");
                
                // Starts the service manager that the constructor already pre-initialized and
                // initialized.
                serviceManager.Start();
                PresetController.RegisterPresets();
            }
            base.OnCreate();
            using (new CheckTime("CT:PostCreate"))
            {
                // Built after base.OnCreate and before key registration. TVWindow.IgnoreKeyEvent
                // stays in effect until _OnResume calls ReceiveKeyEvent.
                windowHider = new WindowHider(Window.Instance, this);
                KeyRegistrant.GetInstance().Start(Window.Instance);
                TVWindow.IgnoreKeyEvent(Window.Instance);
                // Sets up the hide delegates and the power manager on a worker thread, so pm and
                // GUIDef.SelfHide may be unset for a short time after OnCreate returns.
                FSParallelThread.Task((o) =>
                {
                    GUIDef.AutoHide = windowHider.SetAutoHideEnabled;
                    GUIDef.SelfHide = windowHider.Hide;
                    pm = new FSPowerManager();
                    pm.SetListener(this);
                    return null;
                });

                // Initializes the IPC stub here; this object is registered as its listener only
                // near the end of OnCreate.
                Singleton<Service.ViewPlugin.Common.IPC_Stub>.GetInstance().Initialize();

                // Must exist before the ViewController is given it below and before the cold-boot
                // CheckShowStatus test.
                showController = new CsfsShowController();
                showController.WindowVisible += SetWindowVisible;


                Singleton<AudioFeedback>.GetInstance();

                // _OnPause creates this file through CreateFirstscreenFile. While it is absent,
                // the process treats itself as cold booting, and OnCreate, OnResume and
                // IsRecentAppAllowed read that state.
                if (!File.Exists("/tmp/firstscreen_done"))
                {
                    FSLogger.Debug("File not created!");
                    CurrentState.IsColdBoot = true;
                    CurrentState.ColdbootMode = true;
                }

                // Both are registered before the Resolve calls that follow; every later
                // Singleton.Resolve of these types depends on this step.
                Singleton.Register(new WidgetManager());
                Singleton.Register(new ViewController());
                Singleton.Resolve<ViewController>().SetShowController(showController);
            }
            using (CheckTime chGUI = new CheckTime("GUI Start"))
            {
                // With the Android flag set, the widget loader starts here. Otherwise it starts in
                // the show-finished timer tick in Show.
                if (GUIDef.ANDROID_TV_FLAG)
                {
                    Singleton.Resolve<WidgetManager>().InitWidgetLoader();
                }
                NewPageModel.GetInstance().EnableUiUpdate();

                chGUI.Check("GUI Start - 1");
                Singleton.Resolve<ViewController>().Start();
                chGUI.Check("GUI Start - 2");

                // SyncRange is set before ViewPluginDataController.Initialize runs.
                NewPageModel.GetInstance().SyncRange = 4;
                Singleton<ViewPluginDataController>.GetInstance().Initialize();
            }

            // With the Android flag set, OnCreate forces dummy focus, requests the menu and
            // invokes the auth widget.
            if (GUIDef.ANDROID_TV_FLAG)
            {
                GUIDef.DUMMY_FOCUS = true;
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.MenuShowReq, true);
                Service.CNMedia.CNMediaAPI.Instance().InvokeTVAuthWidget();
            }
            FSLogger.CheckTime("NUIApp.OnCreate - END");
            // From here on, Received gets IPC calls; OnTerminate removes the listener.
            Singleton<Service.ViewPlugin.Common.IPC_Stub>.GetInstance().RegisterListener(this);

            // On cold boot with a Show decision, _OnResume runs now and needResume is set to
            // false, so the framework's first OnResume skips it and only re-arms the flag.
            // Otherwise the window is lowered and the first OnResume does the full resume.
            if (CurrentState.IsColdBoot && showController.CheckShowStatus() == CsfsShowController.ShowStatus.Show)
            {
                onResumeFromCreate = true;
                _OnResume();
                needResume = false;
                Singleton.Resolve<ViewController>().SetWaitDPI06Ready();
            }
            else
            {
                needResume = true;
                onResumeFromCreate = false;
                Window.Instance.Lower();
            }
            FSLogger.Info("SetBackgroundColor - start");
            // Keeps the window background transparent, matching the WindowMode.Transparent passed
            // to the base constructor.
            Window.Instance.BackgroundColor = Color.Transparent;
            FSLogger.Info("SetBackgroundColor - done");
             

            Singleton<BootingKPI>.GetInstance().SetCreateEnd();
        }

        /// <summary>
        /// Teardown runs inside CheckDeadlock and roughly reverses OnCreate. pm uses a
        /// null-conditional call because its creation task may never have run.
        /// </summary>
        protected override void OnTerminate()
        {
            using (new CheckDeadlock("NUIApp.OnTerminate"))
            {
                FSLogger.Error("NUIApp.OnTerminate");
                KeyRegistrant.GetInstance().UnregisterKey();
                Singleton<Service.ViewPlugin.Common.IPC_Stub>.GetInstance().UnregisterListener(this);

                Singleton.Resolve<ViewController>().Stop();

                pm?.RemoveListener(this);
                pm = null;

                // Detaches SetWindowVisible so the show controller no longer drives this window
                // after terminate.
                showController.WindowVisible -= SetWindowVisible;
                serviceManager.Stop();
                Singleton<AudioFeedback>.GetInstance().Finish();
                base.OnTerminate();
            }
        }

        /// <summary>
        /// Shared resume body called from OnResume, from OnCreate on cold boot and from
        /// SetWindowVisible. It updates the standby and recent-app state, picks partial or full
        /// show state, applies Home-mode audio and window hints, re-enables keys and finally shows
        /// the window.
        /// </summary>
        private void _OnResume()
        {
            FSLogger.CheckTime("NUIApp.OnResume - START");

            FSLogger.Error("NUIApp.OnResume");

            // Runs before the show-state decision because it can recompute
            // CurrentState.ShownWithRecentApp, which the conditions below read.
            CheckStandByMode();

            base.OnResume();

            // Outside SubPrimary mode the mode becomes Home. The state is "partial" only when
            // every condition holds. For example: media tile selected, remote key device present,
            // previous fullscreen app equal to the recent app id, no Android flag,
            // ShownWithRecentApp is Partial, not PausedWithShow and the media app running. Any
            // single false makes it "full".
            if ( CurrentState.GetShowModeState(CurrentState.CurrentMode) != ShowModeState.SubPrimary )
            {
                bool isPreviousFullscreenAppDiff = Singleton<Service.ViewPlugin.Common.TVServiceController>.GetInstance()
                                        .PreviousFullScreenApp !=
                                     RecentAppManager.GetInstance().GetRecentAppId();

                bool remoteKeyDeviceEnabled = Singleton<Service.ViewPlugin.Common.FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey();
                bool isMediaTile = CurrentStateManager.SelectedPageTile?.ID == GUIDef.MEDIA_TILE_ID;

                FSLogger.Debug("CurrentState.CurrentMode -> %s1 ShownWithRecentApp -> %s2", 
                                FSLogger.GetEnumName(CurrentState.CurrentMode), 
                                FSLogger.GetEnumName(CurrentState.ShownWithRecentApp));

                CurrentState.CurrentShowState = (isMediaTile &&
                    remoteKeyDeviceEnabled &&
                    !isPreviousFullscreenAppDiff &&
                    !GUIDef.ANDROID_TV_FLAG &&
                    CurrentState.ShownWithRecentApp ==  RecentAppSupportType.Partial &&
                    !CurrentState.PausedWithShow &&
                    CommonApp.IsRunning("com.quavilor.tv.home.media")) ? "partial" : "full";

                CurrentState.CurrentMode  = ShowMode.Home;
            }
            else if(GUIDef.ArgsAppControl?.control != null &&
                    GUIDef.ArgsAppControl.control.ContainsKey("entry_point") &&
                    GUIDef.ArgsAppControl.control["entry_point"] == "smarthub_key")
            {
                // Reached only in SubPrimary mode when the entry point is smarthub_key. This path
                // switches to Home with fewer conditions: no tile, remote or previous-app checks.
                FSLogger.Debug("CurrentState.CurrentMode -> %s1 ShownWithRecentApp -> %s2", 
                                FSLogger.GetEnumName(CurrentState.CurrentMode), 
                                FSLogger.GetEnumName(CurrentState.ShownWithRecentApp));

                CurrentState.CurrentShowState = (!GUIDef.ANDROID_TV_FLAG &&
                    CurrentState.ShownWithRecentApp == RecentAppSupportType.Partial &&
                    !CurrentState.PausedWithShow &&
                    CommonApp.IsRunning("com.quavilor.tv.home.media")) ? "partial" : "full";

                CurrentState.CurrentMode = ShowMode.Home;
            }

            // In Home mode the exclusive AV session is taken here; _OnPause releases it with
            // TvsExclusiveAVSession(false).
            if (CurrentState.CurrentMode == ShowMode.Home)
            {
                Singleton<Service.ViewPlugin.Common.TVServiceController>.GetInstance().TvsExclusiveAVSession(true);

                int muteAutoPlaySound;
                Vconf.GetInt("db/home/mute_autoplay_sound", out muteAutoPlaySound);

                // Audio is muted only when db/home/mute_autoplay_sound reads exactly 1; other
                // values leave audio as it is.
                if(muteAutoPlaySound == 1)
                {
                    FSLogger.Info("Mute Audio since AutoPlay Sound is off");
                    Singleton<Service.ViewPlugin.Common.TVServiceController>.GetInstance().MuteAudio(1);
                }
            }

            if (!GUIDef.ANDROID_TV_FLAG)
            {
                // Sets the window TVS hint to "1" only for Home on the media tile, not paused with
                // show, with no recent app shown. _OnPause resets it to "0".
                if ((CurrentState.CurrentMode == ShowMode.Home) &&
                    (CurrentStateManager.SelectedPageTile?.ID == GUIDef.MEDIA_TILE_ID &&
                    !CurrentState.PausedWithShow) &&
                    (CurrentState.ShownWithRecentApp == RecentAppSupportType.NonRecentApp))
                {
                    CurrentState.WindowHintTvsState = "1";
                }

                if ((CurrentState.CurrentMode == ShowMode.Home) &&
                    (GUIDef.ArgsAppControl?.control != null) &&
                    GUIDef.ArgsAppControl.control.ContainsKey("entry_point") &&
                    (GUIDef.ArgsAppControl.control["entry_point"] == "smarthub_key"))
                {
                    // The smarthub_key entry in Home mode resets the page state with
                    // PageInitState(true).
                    Singleton.Resolve<ViewController>()?.PageInitState(true);
                }
            }

            using (new CheckTime("NUIApp.ReceiveKeyEvent"))
            {
                // Undoes the TVWindow.IgnoreKeyEvent applied in OnCreate, so key events reach the
                // window only after the first resume.
                TVWindow.ReceiveKeyEvent(Window.Instance);
            }

            using (new CheckTime("NUIApp.OnResume"))
            {
                // Pre-resume lets the view controller prepare and turns off PIP; post-resume then
                // calls Show.
                OnPreResume();
                OnPostResume();
            }
            FSLogger.CheckTime("NUIApp.OnResume - END 1");
        }

        /// <summary>
        /// Framework resume callback. A resume caused by a channel-key power-on returns early, and
        /// only the boost, DPI06 wait and one-time blur setup run. Otherwise the window is
        /// activated, audio feedback is armed, and _OnResume runs unless needResume says it already
        /// ran.
        /// </summary>
        protected override void OnResume()
        {
            BoostingControl.GetInstance().BoostRequestByKey(5000, true);
            Singleton.Resolve<ViewController>().StartWaitDPI06Ready();

            if (needBlurInitialize)
            {
                FSLogger.Error("BlurCapture.Initialize Start");
                BlurCapture.Instance.Initialize();
                FSLogger.Error("BlurCapture.Initialize END");

                needBlurInitialize = false;
            }

            FSLogger.CheckTime("NUIApp.OnResume - START");
            // Consumes the channel-key flag set in OnPowerChange. Returning here leaves
            // activate_status, key registration and _OnResume untouched for this resume.
            if (powerOnByChannelKey)
            {
                powerOnByChannelKey = false;
                FSLogger.Info("NUIApp.OnResume - Skip by channel key boot");
                return;
            }

            // Marks the home as active; _OnPause writes 0 to the same key.
            Vconf.SetInt("memory/eden/activate_status", 1);
            CurrentState.DisableAutoUpdateVideoGeometry = false;
            CurrentState.AutoPlayTimeForTV = CurrentState.AutoPlayType.AutoplayLayer4;

            KeyRegistrant.GetInstance().TryRegisterHomeKey();
            // Starts the home-open sound checks, which may hand off to a background retry task.
            AudioFeedbackHomeOpen();

            // _OnResume already ran from OnCreate or SetWindowVisible, so this call only re-arms
            // needResume. Outside cold boot it also marks the resume as instant on.
            if (!needResume)
            {
                needResume = true;
                if (!CurrentState.IsColdBoot)
                {
                    CurrentState.IsInstantOn = true;
                }
            }
            else
            {
                _OnResume();
            }
            // Cleared on each resume, so _OnPause only sees a self-hide that happened during this
            // show.
            hideBySelf = false;

            if (CurrentState.CurrentMode == ShowMode.Home)
            {
                // Settings items are disabled only for Home mode; _OnPause calls
                // ManageSettings.EnableItems.
                ManageSettings.DisableItems();
            }

            // Sets both window hints to "1" on every normal resume; SetWindowVisible sets them to
            // "0" before its direct resume.
            windowHider.SetBufferFlushHint("1");
            windowHider.SetDeiconifyUpdateHint("1");

            // Android and cold boot: the csfs window is relocated below the TV viewer. If the
            // viewer is not available yet and the call throws InvalidOperationException,
            // ApplicationWindowAppeared retries once the viewer's window appears.
            if (GUIDef.ANDROID_TV_FLAG && CurrentState.IsColdBoot)
            {
                FSEventManager.Send<FSEventManager.Object>(o =>
                {
                    try
                    {
                        AppManagerExtension.RelocateBelow("com.quavilor.tv.csfs", "org.tizen.tv-viewer");
                        FSLogger.Info("RelocateBelow Succeeded.");
                    }
                    catch (InvalidOperationException)
                    {
                        AppWindowExtension.WindowAppeared += ApplicationWindowAppeared;
                        FSLogger.Info("RelocateBelow Failed.");
                    }
                });
            }

            // Reports the smarthub_key entry to the device tracker; failures are only logged.
            SetDeviceTracker();
            // Cold boot applies the AVOC setting once, and later Home resumes register for AVOC
            // events instead.
            if (CurrentState.CurrentMode == ShowMode.Home)
            {
                if (CurrentState.IsColdBoot)
                {
                    Singleton<FSAVMuteControl>.GetInstance().AvocSettingByColdboot();
                }
                else
                {
                    Singleton<FSAVMuteControl>.GetInstance().ResigterEventForAvoc(true);
                }
            }
            // Marks the app-control reference as "resume"; OnAppControlReceived may set it to
            // "booting" in standby.
            AppControlConverter.SetInReference("resume");

            FSLogger.CheckTime("NUIApp.OnResume - END 2");
            Singleton<BootingKPI>.GetInstance().SetShow();
        }

        /// <summary>
        /// One-shot retry for the relocation in OnResume. Windows of other apps are ignored. After
        /// a matching window appears, the handler detaches whether or not the relocation succeeds,
        /// so there is at most one retry.
        /// </summary>
        private void ApplicationWindowAppeared(object sender, AppWindowEventArgs args)
        {
            if (args.ApplicationId != "org.tizen.tv-viewer")
            {
                return;
            }
            try
            {
                AppManagerExtension.RelocateBelow("com.quavilor.tv.csfs", "org.tizen.tv-viewer");
                FSLogger.Info("RelocateBelow Succeeded.");
            }
            catch (InvalidOperationException)
            {
                FSLogger.Error("RelocateBelow Failed.");
            }
            AppWindowExtension.WindowAppeared -= ApplicationWindowAppeared;
        }

        /// <summary>
        /// A standby flag set by OnPowerChange survives only if the last app does not auto-run over
        /// another fullscreen app and smart hub auto start is on. If the flag was cleared, or this
        /// is a hotel home, ShownWithRecentApp is recomputed. Otherwise the flag is dropped and the
        /// value set in OnPowerChange is kept. For example, standby with auto-run on and a video
        /// app fullscreen clears the flag, so the value is recomputed.
        /// </summary>
        private void CheckStandByMode()
        {
            FSLogger.Info("StandByMode: %s1, HotelTV: %s2", isStandByMode ? "T" : "F", GUIDef.HOTEL_TV_FLAG ? "T" : "F");
            if (isStandByMode)
            {
                if (RecentAppManager.GetInstance().IsAutoRunLastAppOn() && AppContextExtension.GetFullscreenApplicationId() != "com.quavilor.tv.csfs")
                {
                    isStandByMode = false;
                }

                if (!RecentAppManager.GetInstance().IsSmartHubAutoStart())
                {
                    isStandByMode = false;
                }
            }

            if (!isStandByMode || RecentAppManager.GetInstance().IsHotelHome())
            {
                CurrentState.ShownWithRecentApp = IsRecentAppAllowed();
                FSLogger.Info("ShownWithRecentApp = %s1", FSLogger.GetEnumName(CurrentState.ShownWithRecentApp));
            }
            else
            {
                isStandByMode = false;
            }
        }

        /// <summary>
        /// Only the smarthub_key entry point triggers the DISPLAY_SMART_HUB operation. A non-zero
        /// result or any exception is logged and swallowed, so resume always continues.
        /// </summary>
        private void SetDeviceTracker()
        {
            try
            {
                if (GUIDef.ArgsAppControl?.control != null &&
                    GUIDef.ArgsAppControl.control.ContainsKey("entry_point") &&
                    GUIDef.ArgsAppControl.control["entry_point"] == "smarthub_key")
                {
                    int operationResult = Tizen.TV.System.DeviceTracker.STApi.OperationCall("DISPLAY_SMART_HUB");
                    if (operationResult != 0)
                    {
                        FSLogger.Error("SmartHub operation ret:[%d1]", operationResult);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("SmartHub operation. error:[%s1]", e.Message);
            }
        }

        /// <summary>
        /// Runs the view controller's pre-resume before PIP is turned off. The controller is
        /// resolved with a null check.
        /// </summary>
        private void OnPreResume()
        {
            FSLogger.CheckTime("NUIApp.OnResume - PreResume");
            Singleton.Resolve<ViewController>()?.OnPreResume();

            FSVconfSetting.TurnOffPIP();
        }

        /// <summary>
        /// Shows the window, then stores the window resource id in config once per process. Later
        /// resumes skip the GetResourceID call.
        /// </summary>
        private void OnPostResume()
        {
            FSLogger.CheckTime("NUIApp.OnResume - PostResume");
            using (new CheckTime("NUIApp.OnPostResume"))
            {
                FSLogger.Debug("NUIApp.OnPostResume");
                Show();

                if (!writeWindowId)
                {
                    // Stays -1 only if GetResourceID is never reached; the value written is
                    // whatever that call returns.
                    int windowId = -1;
                    using (new CheckTime("GetResourceID"))
                    {
                        windowId = TVWindow.GetResourceID(Window.Instance);
                    }
                    FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.FSEDEN_WINDOW_ID, windowId);
                    writeWindowId = true;
                }
            }
        }

        /// <summary>
        /// Framework pause callback. Primary or Hidden mode first leaves full home and disconnects
        /// video. The menu is hidden before the shared pause body runs, and the view controller is
        /// paused after it.
        /// </summary>
        protected override void OnPause()
        {
            FSLogger.CheckTime("NUIApp.OnPause - START");

            if (CurrentState.GetShowModeState(CurrentState.CurrentMode) == ShowModeState.Primary ||
                CurrentState.CurrentMode == ShowMode.Hidden)
            {
                Singleton<FSAVMuteControl>.GetInstance().ExitFullHome(true);
                Singleton<Service.ViewPlugin.Common.TVServiceController>.GetInstance().ConnectToVideo(false);
            }

            // Clearing this lets OnAppControlReceived process requests again after the pause it
            // was waiting for.
            if (waitPauseWhenHideByPartialKey)
            {
                waitPauseWhenHideByPartialKey = false;
            }

            // Save FocusedTile to move focus to last component when come back from app.
            FocusPosition.LastFocusComponent = CurrentState.FocusedTile;

            // Runs after the focused tile is saved, because _OnPause clears
            // CurrentState.FocusedTile.
            Singleton.Resolve<ViewController>()?.HideMenu();

            _OnPause();

            Singleton.Resolve<ViewController>()?.OnPause();
            // Clearing Shown also ends the play-retry loop in TryAudioFeedbackHomeOpen.
            CurrentState.Shown = false;
            CurrentState.IsInstantOn = false;

            FSLogger.CheckTime("NUIApp.OnPause - END");
        }

        /// <summary>
        /// Shared pause body. It deactivates the home, drops the stored app control, decides the
        /// show state to keep for the next show, hides the window if needed, clears focus, writes
        /// the first-screen file and resets per-show state. It is public and called directly by
        /// OnPause.
        /// </summary>
        public void _OnPause()
        {
            using (new CheckTime("_OnPause"))
            {
                FSLogger.Error("NUIApp._OnPause");

                Vconf.SetInt("memory/eden/activate_status", 0);

                // Clearing ArgsAppControl means the next resume, Show and IsRecentAppAllowed do
                // not see this launch's entry point.
                if (GUIDef.ArgsAppControl != null)
                {
                    GUIDef.ArgsAppControl.control?.Clear();
                    GUIDef.ArgsAppControl = null;
                }

                // A self-hide in SubPrimary mode resets the show state to "full" here; the general
                // non-SubPrimary reset comes later.
                if (hideBySelf && CurrentState.GetShowModeState(CurrentState.CurrentMode) == ShowModeState.SubPrimary)
                {
                    CurrentState.CurrentShowState = "full";
                }

                // Only when the pause was not a self-hide and the power manager reports Off. A
                // multiview_key partial UI in SourceBar or Multiview mode is reset to full. Any
                // other case sets PausedWithShow, which Show and _OnResume read on the next show.
                if (!hideBySelf && pm != null && pm.PowerState() == FSPowerManager.State.Off)
                {
                    if ((CurrentState.CurrentMode == ShowMode.SourceBar || CurrentState.CurrentMode == ShowMode.Multiview) &&
                       CurrentState.PARTIAL_UI_TYPE == "multiview_key")
                    {
                        CurrentState.CurrentShowState = "full";
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.PauseItemForPA);
                    }
                    else
                    {
                        CurrentState.PausedWithShow = true;
                    }
                }

                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.PauseMenuAni);
                // Every mode except SubPrimary leaves pause with "full", whatever was chosen in
                // the resume.
                if (!(CurrentState.GetShowModeState(CurrentState.CurrentMode) == ShowModeState.SubPrimary))
                {
                    CurrentState.CurrentShowState = "full";
                }

                // Hide writes show state 0 itself, so the else branch writes it only when the
                // window was already hidden.
                if (!Hidden)
                {
                    Hide();
                }
                else
                {
                    FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.FSEDEN_SHOW_STATE, 0);
                }

                using (new CheckTime("ClearFocus"))
                {
                    FocusManager.Instance.ClearFocus();
                }
                CurrentState.FocusedTile = null;

                // Creates the file whose absence OnCreate treats as a cold boot.
                showController.CreateFirstscreenFile("/tmp/firstscreen_done");

                base.OnPause();

                Singleton<Service.CoBA.Core.Vdb>.GetInstance().SetCustomKey("vs_hide", true);
                Singleton<FSAVMuteControl>.GetInstance().CurrentSource = null;
                CurrentState.WindowHintTvsState = "0";
                CurrentState.IsResumeByReturnOrExit = false;
                ManageSettings.EnableItems();

                // Releases the exclusive AV session taken in _OnResume for Home mode.
                Singleton<Service.ViewPlugin.Common.TVServiceController>.GetInstance().TvsExclusiveAVSession(false);

                onResumeFromCreate = false;

                Singleton<FSAVMuteControl>.GetInstance().ReapplyResolution();
                CurrentState.DisableAutoUpdateVideoGeometry = false;

                Singleton<BootingKPI>.GetInstance().SendBootingInfo();
                FSLogger.Error("NUIApp._OnPause - END");
            }
        }

        /// <summary>
        /// Marks the window shown, then places focus. Which branch runs depends on PausedWithShow,
        /// window focus, power state and whether the show came from OnCreate. It then records show
        /// state 1 and (re)starts a one-second timer for the show-finished work.
        /// </summary>
        public void Show()
        {
            Hidden = false;
            GUIDef.DUMMY_FOCUS = false;

            Singleton.Resolve<ViewController>()?.OnShow();
            GUIDef.SetAutoHide(true);

            FSLogger.Info("CurrentState.PausedWithShow[%s1]", CurrentState.PausedWithShow ? "T" : "F");

            // The entry point is read only when the show did not come from create, and it is used
            // only in the log line below.
            string entryPoint = "";
            if (!onResumeFromCreate)
            {
                if (GUIDef.ArgsAppControl?.control?.ContainsKey("entry_point") ?? false)
                {
                    entryPoint = GUIDef.ArgsAppControl.control["entry_point"];
                }
            }
            FSLogger.Info("wf:%s1 fv:%s2 ke:%s3 ps:%s4",
                CurrentState.WindowFocused ? "T" : "F",
                FSLogger.GetEnumName(CurrentState.FocusedViewType()),
                entryPoint,
                pm != null ? FSLogger.GetEnumName(pm.PowerState()) : "pm not ready");

            // Normal show. An unfocused window gets dummy focus unless power is known to be On.
            if (!CurrentState.PausedWithShow)
            {
                if (!CurrentState.WindowFocused)
                {
                    if (pm == null || pm.PowerState() != FSPowerManager.State.On)
                    {
                        GUIDef.DUMMY_FOCUS = true;
                    }

                    if (isSmartHubKey)
                    {
                        FSLogger.Info("isSmartHubKey. focus to page");
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.MenuShowReq, true);
                    }
                }

                // A show from OnCreate only requests the menu. Other shows reset the page state
                // when power is On, then restore focus with SetCallByResume set to true around
                // SetFocusOnShow and ShowSystemPage.
                if (onResumeFromCreate)
                {
                    FSLogger.Info("onResumeFromCreate");
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.MenuShowReq, true);
                }
                else
                {
                    if (pm != null && pm.PowerState() == FSPowerManager.State.On)
                    {
                        // Only called when booting ends or power key is pressed
                        Singleton.Resolve<ViewController>()?.PageInitState();
                    }
    
                    Singleton.Resolve<ViewController>()?.SetCallByResume(true);
                    FocusPosition.SetFocusOnShow();
                    FocusPosition.LastFocusComponent = null;
                    Singleton.Resolve<ViewController>()?.ShowSystemPage();
                    Singleton.Resolve<ViewController>()?.SetCallByResume(false);
                }
            }
            else
            {
                // Show after a pause with show. Lite-memory builds always restore focus. Otherwise
                // a smarthub key requests the menu, and a focused window refocuses the current
                // view type.
                if (GUIDef.LITE_MEMORY_SUPPORT)
                {
                    if (!CurrentState.WindowFocused)
                    {
                        GUIDef.DUMMY_FOCUS = true;
                    }
                    FocusPosition.SetFocusOnShow();
                    FSLogger.Info("isSmartHubKey. focus to page");
                }
                else if (isSmartHubKey)
                {
                    if (!CurrentState.WindowFocused)
                    {
                        GUIDef.DUMMY_FOCUS = true;
                    }
                    FSLogger.Info("isSmartHubKey. focus to page");
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.MenuShowReq, true);
                }
                else if (CurrentState.WindowFocused)
                {
                    FSLogger.Info("FocusTo -> %s1", FSLogger.GetEnumName(CurrentState.FocusedViewType()));
                    Singleton.Resolve<ViewController>()?.FocusTo(CurrentState.FocusedViewType());
                }
            }
            isSmartHubKey = false;

            // Mirrors the 0 written by Hide and _OnPause, so config tracks visibility.
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.FSEDEN_SHOW_STATE, 1);

            Singleton.Resolve<WidgetManager>().CheckDelayedMessageBox();

            using (new CheckTime("BPIEvent.Show"))
            {
                GUIDef.SendBpiEvent(BPI.BPIEvent.EVENT_GUI_SHOW);
                showController.TriggerFirstScreenReadyDone();
                // The timer is built once with a 1000 interval. Stop then Start restarts the
                // countdown, so repeated Shows push the tick back. The handler returns false,
                // which stops the NUI timer after one tick.
                if (showFinishedTimer == null)
                {
                    showFinishedTimer = new Timer(1000);
                    showFinishedTimer.Tick += (source, e) =>
                    {
                        FSLogger.Debug("");
                        // The tick does nothing if the window was hidden in the meantime. Without
                        // the Android flag, the widget loader starts here rather than in OnCreate.
                        if (!Hidden)
                        {
                            if (!GUIDef.ANDROID_TV_FLAG)
                            {
                                Singleton.Resolve<WidgetManager>().InitWidgetLoader();
                            }

                            GUIDef.SendBpiEvent(BPI.BPIEvent.GuiShowFinished);
                            showController.ShowFinished(Singleton.Resolve<ViewController>()?.UsingWaitSystemReady() ?? false);
                        }
                        return false;
                    };
                }
                showFinishedTimer.Stop();
                showFinishedTimer.Start();
            }
            FSLogger.Info("CurrentState.CurrentShowState %s1", CurrentState.CurrentShowState);

        }

        /// <summary>
        /// Writes show state 0, hides the view, and passes byRequest to the hider. SetWindowVisible
        /// passes byRequest true. Resetting onResumeFromCreate and needResume makes the next
        /// OnResume run _OnResume fully. bySelf is kept for _OnPause.
        /// </summary>
        public void Hide(bool bySelf = false, bool byRequest = false)
        {
            // Commit status before Hide()
            // Keep this at least.
            Hidden = true;
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.FSEDEN_SHOW_STATE, 0);

            using (new CheckTime("Hide"))
            {
                Singleton.Resolve<ViewController>()?.Hide();
                windowHider.OnHideFinished(byRequest);
            }
            onResumeFromCreate = false;
            needResume = true;

            hideBySelf = bySelf;
        }

        /// <summary>
        /// Raises the low-memory flag before the base handler runs.
        /// </summary>
        protected override void OnLowMemory(LowMemoryEventArgs e)
        {
            FSLogger.Error("NUIApp.OnLowMemory");
            CurrentState.LowMemory = true;
            base.OnLowMemory(e);
        }

        /// <summary>
        /// The base handler runs first, then the menu language is refreshed.
        /// </summary>
        protected override void OnLocaleChanged(LocaleChangedEventArgs e)
        {
            FSLogger.Error("NUIApp.OnLocaleChanged");
            base.OnLocaleChanged(e);
            Singleton<TV.Service.CoBA.Common.MenuLanguageUtil>.GetInstance().UpdateMenuLanguage();
        }

        /// <summary>
        /// Ignored while waitPauseWhenHideByPartialKey is set. Otherwise powerOnByChannelKey is
        /// cleared, so the coming OnResume is not skipped. The request is converted and checked
        /// against category priority. It is then handed to the show controller and stored in
        /// GUIDef.ArgsAppControl for the resume path. A reply is sent only when the converter asked
        /// for one.
        /// </summary>
        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            FSLogger.Error("NUIApp.OnAppControlReceived");
            if (waitPauseWhenHideByPartialKey)
            {
                FSLogger.Error("Skip OnAppControlReceived by waitPauseWhenHideByPartialKey");
                return;
            }
            powerOnByChannelKey = false;

            base.OnAppControlReceived(e);

            bool createReply;
            BPI.AppControlEventArgs ap = AppControlConverter.OnAppControlReceived(e, out createReply);

            // A null conversion result leaves state unchanged and sends no reply.
            if (ap != null)
            {
                // A rejected pre-check clears the request and returns before it is stored, so no
                // reply is sent even if one was asked for.
                if (ap != null && !PreCheckCategoryPriority(ap))
                {
                    ap.control?.Clear();
                    ap = null;
                    return;
                }

                Singleton.Resolve<ViewController>()?.OnAppControlReceived();
                // When the show controller accepts the request, the home is marked active. In
                // standby the reference is also set to "booting", replacing the "resume" set in
                // OnResume.
                if (showController.OnAppControlReceived(ap) == true)
                {
                    if (isStandByMode)
                    {
                        AppControlConverter.SetInReference("booting");
                    }
                    Vconf.SetInt("memory/eden/activate_status", 1);
                }
                PostCheckCategoryPriority(ap);

                // From here _OnResume, Show, SetDeviceTracker and IsRecentAppAllowed read this
                // request; _OnPause clears it.
                GUIDef.ArgsAppControl = ap;

                // The launch request is answered with an empty AppControl and Succeeded.
                if (createReply)
                {
                    FSLogger.Info("ReplyToLaunchRequest");
                    var appControl = new AppControl();
                    e.ReceivedAppControl?.ReplyToLaunchRequest(appControl, AppControlReplyResult.Succeeded);
                }
            }

        }

        /// <summary>
        /// Runs only when power is On and the entry point is not cold_booting. It refreshes the
        /// root and records the priority category's id. If no category tile is found, it returns
        /// false and the request is dropped. With power not On, or pm not yet created, it returns
        /// true without touching CategoryIdByPriority.
        /// </summary>
        private bool PreCheckCategoryPriority(BPI.AppControlEventArgs arg)
        {
            string entryPoint = arg.control.GetOrDefault("entry_point", null);
            bool isPowerOn = pm != null && pm.PowerState() == FSPowerManager.State.On;
            if (entryPoint != "cold_booting" && isPowerOn)
            {
                Singleton<ViewPluginDataController>.GetInstance().UpdateRoot();
                var categoryTile = NewPageModel.GetInstance().FindFocusPriorityChild(null, isPowerOn);

                if (categoryTile != null)
                {
                    FSLogger.Info("PreCheckCategoryPriority %s1", categoryTile.ID);
                    FocusPosition.CategoryIdByPriority = categoryTile.ID;
                }
                else
                {
                    FSLogger.Error("home-sidebar not ready -> ignore");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Focus returns to the show default in two cases: the window came from the OnCreate
        /// cold-boot path and the entry is return_key_artapp, or a resume already ran (needResume
        /// false) and the entry is source_key.
        /// </summary>
        private void PostCheckCategoryPriority(BPI.AppControlEventArgs arg)
        {
            string entryPoint = arg.control.GetOrDefault("entry_point", null);
            if ((onResumeFromCreate && entryPoint == "return_key_artapp") ||
                (!needResume && entryPoint == "source_key"))
            {
                FSLogger.Info("onResumeFromCreate=%s1, needResume=%s2",
                    onResumeFromCreate ? "T" : "F",
                    needResume ? "T" : "F");
                FocusPosition.SetFocusOnShow();
                FocusPosition.LastFocusComponent = null;
            }
        }

        /// <summary>
        /// Handler for showController.WindowVisible. Making the window visible shows and raises it,
        /// and keepVisible turns auto-hide off. When power is On, it also runs _OnResume directly
        /// and sets needResume to false. Making it invisible hides the window, runs Hide with
        /// byRequest true if it was shown and clears any tile focus.
        /// </summary>
        public void SetWindowVisible(bool visible, bool keepVisible)
        {
            FSLogger.Info("visible=%s1, keepVisible=%s2", visible ? "T" : "F", keepVisible ? "T" : "F");

            if (visible)
            {
                Window.Instance.Show();
                Window.Instance.Raise();

                GUIDef.SetAutoHide(!keepVisible);

                // Clears PausedWithShow and sets both hints to "0" before _OnResume. needResume
                // false then makes the next framework OnResume skip a second _OnResume.
                if (keepVisible && pm != null && pm.PowerState() == FSPowerManager.State.On)
                {
                    CurrentState.PausedWithShow = false;
                    windowHider.SetBufferFlushHint("0");
                    windowHider.SetDeiconifyUpdateHint("0");

                    _OnResume();
                    needResume = false;

                    if (CurrentState.CurrentMode == ShowMode.Home)
                    {
                        Singleton<FSAVMuteControl>.GetInstance().ResigterEventForAvoc(true, true);
                    }
                    GC.Collect();
                    GUIDef.SendBpiEvent(BPI.BPIEvent.RestorePA);
                }

            }
            else
            {
                // The native window is hidden first. Hide runs only if the app still counts as
                // shown; otherwise only show state 0 is written.
                Window.Instance.Hide();
                if (!Hidden)
                {
                    Hide(false, true);
                }
                else
                {
                    FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.FSEDEN_SHOW_STATE, 0);
                }

                if (CurrentState.FocusedTile != null)
                {
                    using (new CheckDeadlock("NUIApp.OnPause: ClearFocus"))
                    {
                        FocusManager.Instance.ClearFocus();
                    }
                    CurrentState.FocusedTile = null;
                }
            }
        }

        /// <summary>
        /// Power listener. Going from On to Off may mark instant on and, for the channel-key wake
        /// reasons, launches the TV viewer. Going from Off to On resets the audio readiness, sets
        /// standby and updates the recent-app state. Every change is then passed to the show
        /// controller.
        /// </summary>
        public void OnPowerChange(FSPowerManager.State current, FSPowerManager.State previous)
        {
            if (current == FSPowerManager.State.Off && previous == FSPowerManager.State.On)
            {
                int useNeedResumeOn;
                FSConfigAdapter.GetInstance()
                    .GetConfigInt(FSConfigAdapter.IntKey.NEED_RESUME_ON_SCREEN_OFF, out useNeedResumeOn);

                var wakeupReason = Deviced.DevicePowerGetWakeupReason();
                FSLogger.Debug("[%s1 -> %s2] wakeupReason: %s3, autoStart: %d1", useNeedResumeOn,
                    FSLogger.GetEnumName(previous), FSLogger.GetEnumName(current), FSLogger.GetEnumName(wakeupReason));

                // Instant on applies only when NEED_RESUME_ON_SCREEN_OFF is 1 and the current show
                // already resumed. A worker thread clears it again if the ambient mode reports
                // Exit.
                if (useNeedResumeOn == 1 && !needResume)
                {
                    CurrentState.IsInstantOn = true;
                    FSParallelThread.Task((o) =>
                    {
                        if (Deviced.GetAmbientMode() == AmbientMode.Exit)
                        {
                            CurrentState.IsInstantOn = false;
                        }
                        return null;
                    });
                }

                // Clears the recent app and sets powerOnByChannelKey so the next OnResume returns
                // early. It then tries up to twice to launch the TV viewer.
                if (IsPowerOnByChannelKey(wakeupReason) && useNeedResumeOn == 1)
                {
                    FSLogger.Error("Clear Recent App ID (Power On By Channel Key)");

                    RecentAppManager.GetInstance().SetRecentAppID("");
                    CurrentState.ShownWithRecentApp = RecentAppSupportType.NonRecentApp;
                    CurrentState.WakeupByChannelKeyInvoke();
                    powerOnByChannelKey = true;

                    int maxRetry = 2;
                    int i;
                    // Trace: try 0 throws LaunchRejectedException, so it continues with i at 1;
                    // try 1 succeeds, so full home is left and the loop breaks with i at 1. Any
                    // other exception is logged and takes the success path. Two rejections or
                    // timeouts end with i equal to maxRetry.
                    for (i = 0; i < maxRetry; i++)
                    {
                        bool launchRejectedException = false;
                        try
                        {
                            FSLogger.Error("Launch tv-viewer (Power On By Channel Key, Try: %d1)", i);
                            AppControl appControl = new AppControl();
                            appControl.ApplicationId = "org.tizen.tv-viewer";
                            AppControl.SendLaunchRequest(appControl);
                        }
                        catch (Exception e)
                        {
                            FSLogger.Error("Exception: %s1", e.Message);
                            if (e is Tizen.Applications.Exceptions.LaunchRejectedException || e is TimeoutException)
                            {
                                FSLogger.Error("[%d1] Launch Reject. %s1", i, e.Message);
                                launchRejectedException = true;
                                continue;
                            }
                        }

                        if (!launchRejectedException)
                        {
                            Singleton<FSAVMuteControl>.GetInstance().ExitFullHomeByChannelKey();
                            break;
                        }
                    }

                    // Both launches were rejected, so the home hides itself through SelfHide(true)
                    // and still leaves full home.
                    if (maxRetry == i)
                    {
                        FSLogger.Error("Failed to launch tv-viewer. Force Pause Home");
                        GUIDef.SelfHide?.Invoke(true);
                        Singleton<FSAVMuteControl>.GetInstance().ExitFullHomeByChannelKey();
                    }
                }
            }
            else if (current == FSPowerManager.State.On && previous == FSPowerManager.State.Off)
            {
                // Cleared so the home-open sound waits again for AVOC and a successful play after
                // this power-on.
                IsAvocReady = false;
                IsPulseAudioReady = false;

                isStandByMode = true;
                string fullScreenAppId = AppContextExtension.GetFullscreenApplicationId();
                // The recent-app state is recomputed unless the csfs app is already the fullscreen
                // app.
                if (fullScreenAppId != "com.quavilor.tv.csfs")
                {
                    CurrentState.ShownWithRecentApp = IsRecentAppAllowed();
                }
                
                string recentAppId = RecentAppManager.GetInstance().GetRecentAppId();
                FSLogger.Info("power state change to off , current recent app id is %s1 ",recentAppId);

                // For reason of exception about drm check for webapp
                // for case: play the video from vd => then press power key
                if(RecentAppManager.GetInstance().IsUSBRelatedApp(recentAppId))
                {
                        RecentAppManager.GetInstance().SetRecentAppID("");
                        CurrentState.ShownWithRecentApp = RecentAppSupportType.NonRecentApp;
                }
            }

            // Forwarded for every transition, including ones neither branch above handles.
            showController.OnPowerChange(current, previous);
        }

        /// <summary>
        /// Returns true only for the listed wake reasons and false for any other value.
        /// </summary>
        private bool IsPowerOnByChannelKey(PowerWakeupReason wakeupReason)
        {
            switch (wakeupReason)
            {
                case PowerWakeupReason.PowerWakeupRfin:
                case PowerWakeupReason.PowerWakeupRfinTvlink:
                case PowerWakeupReason.PowerWakeupRfinSetBtnSmall:
                case PowerWakeupReason.PowerWakeupRfinSetBtnBig:
                case PowerWakeupReason.PowerWakeupIrMicom:
                case PowerWakeupReason.PowerWakeupIr:
                case PowerWakeupReason.PowerWakeupBle:
                case PowerWakeupReason.PowerWakeupWifiRf:
                case PowerWakeupReason.PowerWakeupIrWifiRf:
                case PowerWakeupReason.PowerWakeupFinspread:
                case PowerWakeupReason.PowerWakeupIrMicomWifiRf:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Works out which app counts as the fullscreen app, records it as PreviousFullScreenApp
        /// and returns how the recent app may be shown. Empty or blocked apps give NonRecentApp and
        /// clear the stored recent id. A policy other than Partial uses either no recent app or
        /// GetRecentAppInfo. The Partial policy also takes the entry point and the selected tile
        /// into account.
        /// </summary>
        private RecentAppSupportType IsRecentAppAllowed()
        {
            // Local to this method; it hides the isSmartHubKey field, which this method does not
            // change.
            bool isSmartHubKey = false;
            bool isReturnArtAppKey = false;

            string fullScreenAppId = AppContextExtension.GetFullscreenApplicationId();  // "com.quavilor.tv.csfs"

            // When csfs or the pillarbox app is fullscreen, the previous fullscreen app is used
            // instead. If the previous one was csfs too, the stored recent app id is used, or an
            // empty string when that is null.
            if (fullScreenAppId == "com.quavilor.tv.csfs" || fullScreenAppId == "com.quavilor.tv.pillarbox")
            {
                string previousFullscreenAppId = Vconf.GetString("memory/appfw/previous_fullscreen_appid");
                string recentAppId = Vconf.GetString("memory/eden/recent_app_id") ?? "";
                fullScreenAppId = previousFullscreenAppId == "com.quavilor.tv.csfs" ? recentAppId : previousFullscreenAppId;
            }
            // For HbbTV the deeplinked app id stored in db/hbbtv/last_app_tizen_id replaces it.
            if (fullScreenAppId == "org.tizen.hbbtv")
            {
                fullScreenAppId = Vconf.GetString("db/hbbtv/last_app_tizen_id");
                FSLogger.Info("currentFullScreenAppID is org.tizen.hbbtv. Replace with deeplink id (%s1)", fullScreenAppId);
            }
            // _OnResume compares this value with the recent app id when choosing a partial show.
            Singleton<Service.ViewPlugin.Common.TVServiceController>.GetInstance().PreviousFullScreenApp = fullScreenAppId;

            if (string.IsNullOrEmpty(fullScreenAppId) || RecentAppManager.GetInstance().IsBlockedApp(fullScreenAppId))
            {
                RecentAppManager.GetInstance().SetRecentAppID("");
                return RecentAppSupportType.NonRecentApp;
            }

            // Return and exit style entries, or a request without an entry point that carries the
            // focus key, set IsResumeByReturnOrExit. With no request at all, outside standby it is
            // set as well. Only _OnPause resets it to false.
            if (GUIDef.ArgsAppControl?.control != null)
            {
                if (GUIDef.ArgsAppControl.control.ContainsKey("entry_point"))
                {
                    if (GUIDef.ArgsAppControl.control["entry_point"] == "smarthub_key")
                    {
                        isSmartHubKey = true;
                    }
                    else if (GUIDef.ArgsAppControl.control["entry_point"] == "return_key_artapp")
                    {
                        isReturnArtAppKey = true;
                    }
                    else if (GUIDef.ArgsAppControl.control["entry_point"] == "exit_key")
                    {
                        CurrentState.IsResumeByReturnOrExit = true;
                    }
                }
                else if (GUIDef.ArgsAppControl.control.ContainsKey("__COBA_REQUEST_FOCUS_ON__"))
                {
                    CurrentState.IsResumeByReturnOrExit = true;
                }
            }
            else if (!isStandByMode) // Launchpad mode
            {
                CurrentState.IsResumeByReturnOrExit = true;
            }

            FSLogger.Info("SelectedPage: %s1, CategoryIdByPriority: %s2",
                CurrentStateManager.SelectedPageTile?.ID,
                FocusPosition.CategoryIdByPriority ?? "");
            FSLogger.Info("Entry - Home: %s1, ReturnArtApp: %s2, ReturnOrExit: %s3",
                isSmartHubKey ? "T" : "F",
                isReturnArtAppKey ? "T" : "F",
                CurrentState.IsResumeByReturnOrExit ? "T" : "F");
            RecentAppManager.Policy policy = RecentAppManager.GetInstance().GetPolicy();

            // Policy Na clears the recent id and returns NonRecentApp. Any other policy except
            // Partial asks GetRecentAppInfo with the resume flag false.
            if (policy != RecentAppManager.Policy.Partial)
            {
                FSLogger.Info("Not supported model. Policy: %s1", FSLogger.GetEnumName(policy));
                if (policy == RecentAppManager.Policy.Na)
                {
                    RecentAppManager.GetInstance().SetRecentAppID("");
                    return RecentAppSupportType.NonRecentApp;
                }
                else
                {
                    return RecentAppManager.GetInstance().GetRecentAppInfo(ref fullScreenAppId, false);
                }
            }
            else
            {
                // A return-art entry or a selected tile other than the media tile returns early. A
                // smarthub key keeps the current value unless the priority category is the media
                // tile, and any other entry gives NonRecentApp.
                if (isReturnArtAppKey || (!string.IsNullOrEmpty(CurrentStateManager.SelectedPageTile?.ID) && CurrentStateManager.SelectedPageTile.ID != GUIDef.MEDIA_TILE_ID))
                {
                    if (isSmartHubKey)
                    {
                        if (string.IsNullOrEmpty(FocusPosition.CategoryIdByPriority) ||
                            FocusPosition.CategoryIdByPriority != GUIDef.MEDIA_TILE_ID)
                        {
                            return CurrentState.ShownWithRecentApp;
                        }
                    }
                    else
                    {
                        return RecentAppSupportType.NonRecentApp;
                    }
                }

                // GetRecentAppInfo takes fullScreenAppId by ref, so the running check below uses
                // the id it leaves there.
                var supported = RecentAppManager.GetInstance().GetRecentAppInfo(ref fullScreenAppId, CurrentState.IsResumeByReturnOrExit);

                var isRunning = CommonApp.IsRunning(fullScreenAppId);
                FSLogger.Info("GetFullscreenApplicationId: %s1 isRunning: %s2", fullScreenAppId, isRunning ? "T" : "F");

                // If that app is not running, Partial becomes Full and other results pass through.
                // For example, Partial for a stopped app returns Full.
                if (isRunning)
                {
                    return supported;
                }
                else
                {
                    return supported == RecentAppSupportType.Partial ? RecentAppSupportType.Full : supported;
                }
            }
        }

        /// <summary>
        /// Vconf key watched for projector readiness; VconfPreloading reads the same key.
        /// </summary>
        private const string VconfProjectorReady = "memory/projector/status/ready";
        private const string VconfCurFullscreenAppId = "memory/appfw/current_fullscreen_appid";
        /// <summary>
        /// Readiness flags for the home-open sound. They are written on the UI thread, in vconf
        /// callbacks and in the background task started by TryAudioFeedbackHomeOpen.
        /// </summary>
        private bool IsProjectorReady = false;
        private bool IsAvocReady = false;
        private bool IsFinishSplashAni = false;
        private bool IsPulseAudioReady = false;

        /// <summary>
        /// Plays the home-open sound once its conditions are met. Light-home builds need the
        /// projector ready, the splash finished and AVOC ready; other builds need only the splash
        /// finished and AVOC ready. If the play has not succeeded yet, a background retry takes
        /// over.
        /// </summary>
        private void AudioFeedbackHomeOpen()
        {
            if (FSSystemProperty.IsLightHome)
            {
                /* Check condition */
                Vconf.NotifyKeyChanged(VconfProjectorReady, OnVconfProjectorReady);
                // The flag is refreshed from vconf only while false; later changes arrive through
                // OnVconfProjectorReady.
                if (!IsProjectorReady)
                {
                    int isReady = -1;
                    Vconf.GetInt(VconfProjectorReady, out isReady);
                    if (isReady == 1)
                    {
                        FSLogger.Info("Success ===> Projector ready");
                        IsProjectorReady = true;
                    }
                    else
                    {
                        FSLogger.Info("Wait ===> projector not ready");
                    }
                }
                if (!IsFinishSplashAni)
                {
                    string currentFullyScreenAppId = Vconf.GetString(VconfCurFullscreenAppId);
                    // The splash counts as finished once this launcher's package is the current
                    // fullscreen app. A null or empty vconf value counts as not finished.
                    if (string.Equals(currentFullyScreenAppId, Globals.PACKAGE_ID))    // com.quavilor.tv.csfs
                    {
                        FSLogger.Info("Success ===> Splash Ani finished");
                        IsFinishSplashAni = true;
                    }
                    else
                    {
                        FSLogger.Info("Wait ===> splash ani not finished");
                        Vconf.NotifyKeyChanged(VconfCurFullscreenAppId, OnVconfCurFullScreenAppId);
                    }
                }
                // Even with IsPulseAudioReady already true from an earlier resume, the sound plays
                // again when all flags hold.
                if (IsProjectorReady && IsFinishSplashAni && IsAvocReady)
                {
                    if (Singleton<AudioFeedback>.GetInstance().Play(AudioFeedback.Pattern.Home_Open))
                    {
                        FSLogger.Info("Success ===> Play!!!");
                        IsPulseAudioReady = true;
                    }
                }
                // Once any play has succeeded, IsPulseAudioReady stays true until OnPowerChange or
                // a non-ready projector value clears it, so a failed play here is not retried in
                // that period.
                if (!IsPulseAudioReady)
                {
                    TryAudioFeedbackHomeOpen();
                }
            }
            else
            {
                // Same sequence without the projector condition.
                if (!IsFinishSplashAni)
                {
                    string currentFullyScreenAppId = Vconf.GetString(VconfCurFullscreenAppId);
                    if (string.Equals(currentFullyScreenAppId, Globals.PACKAGE_ID))    // com.quavilor.tv.csfs
                    {
                        FSLogger.Info("Success ===> Splash Ani finished");
                        IsFinishSplashAni = true;
                    }
                    else
                    {
                        FSLogger.Info("Wait ===> splash ani not finished");
                        Vconf.NotifyKeyChanged(VconfCurFullscreenAppId, OnVconfCurFullScreenAppId);
                    }
                }
                if (IsFinishSplashAni && IsAvocReady)
                {
                    if (Singleton<AudioFeedback>.GetInstance().Play(AudioFeedback.Pattern.Home_Open))
                    {
                        FSLogger.Info("Success ===> Play!!!");
                        IsPulseAudioReady = true;
                    }
                }
                if (!IsPulseAudioReady)
                {
                    TryAudioFeedbackHomeOpen();
                }
            }
        }

        /// <summary>
        /// Vconf callback: copies the native key node into a managed struct and reads its int. A
        /// value of 1 marks the projector ready. Any other value clears the projector, AVOC and
        /// play flags, so the whole chain waits again.
        /// </summary>
        public void OnVconfProjectorReady(IntPtr node, IntPtr userData)
        {
            VconfKeyNode vconfNode = Marshal.PtrToStructure<VconfKeyNode>(node);

            if (vconfNode.intValue == 1)
            {
                FSLogger.Info("Success ===> Projector ready");
                IsProjectorReady = true;
            }
            else
            {
                IsProjectorReady = false;
                IsAvocReady = false;
                IsPulseAudioReady = false;
            }
        }

        /// <summary>
        /// Vconf callback: the splash counts as finished when the new fullscreen app equals the
        /// package id. It unregisters after the first notification whatever the value.
        /// AudioFeedbackHomeOpen registers it again when the splash is still unfinished.
        /// </summary>
        public void OnVconfCurFullScreenAppId(IntPtr node, IntPtr userData)
        {
            VconfKeyNode vconfNode = Marshal.PtrToStructure<VconfKeyNode>(node);
            string currentFullyScreenAppId = Marshal.PtrToStringAnsi(vconfNode.strValue);

            if (currentFullyScreenAppId.Equals(Globals.PACKAGE_ID))    // com.quavilor.tv.csfs
            {
                FSLogger.Info("Success ===> Splash Ani finished");
                IsFinishSplashAni = true;
            }
            Vconf.IgnoreKeyChanged(VconfCurFullscreenAppId, OnVconfCurFullScreenAppId);
        }

        /// <summary>
        /// Runs on the thread pool in two phases. First it polls every 300 ms until the splash
        /// (plus the projector on light home) is ready and AVOC is ready. AVOC counts as ready when
        /// /run/.volume_init_ready exists and /run/.state_standby does not. Then it retries the
        /// sound every 300 ms while CurrentState.Shown holds.
        /// </summary>
        private void TryAudioFeedbackHomeOpen()
        {
            Task.Run(() => {
                for (; ; )
                {
                    global::System.Threading.Thread.Sleep(300);
                    if ((FSSystemProperty.IsLightHome && IsProjectorReady && IsFinishSplashAni) ||
                        (!FSSystemProperty.IsLightHome && IsFinishSplashAni))
                    {
                        // If AVOC was already ready, the first poll that finds the other
                        // conditions met breaks out after one 300 ms sleep.
                        if (!IsAvocReady)
                        {
                            if (File.Exists("/run/.volume_init_ready") && !File.Exists("/run/.state_standby"))
                            {
                                FSLogger.Info("Success ===> avoc ready");
                                IsAvocReady = true;
                                break;
                            }
                            else
                            {
                                FSLogger.Info("Wait ===> avoc not ready");
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                // OnPause clears CurrentState.Shown, which ends this loop without playing.
                while (CurrentState.Shown)
                {
                    if (Singleton<AudioFeedback>.GetInstance().Play(AudioFeedback.Pattern.Home_Open))
                    {
                        FSLogger.Info("Success ===> Play!!!");
                        IsPulseAudioReady = true;
                        break;
                    }
                    else
                    {
                        FSLogger.Info("Wait ===> Pulse Audio not ready");
                    }
                    global::System.Threading.Thread.Sleep(300);
                }
                if (!CurrentState.Shown)
                {
                    FSLogger.Info("Skip ===> already hide");
                }
            });
        }

        /// <summary>
        /// Blocks the calling thread, polling every 100 ms, and returns only once the file exists.
        /// </summary>
        private static void WaitForReady(string readyFile)
        {
            FSLogger.CheckTime("Wait %s1", readyFile);
            while (!File.Exists(readyFile))
            {
                global::System.Threading.Thread.Sleep(100);
                FSLogger.Debug("Waiting for %s1...", readyFile);
            }
            FSLogger.CheckTime("%s1 done", readyFile);
        }

        /// <summary>
        /// The app is constructed first, so all constructor work runs before the wait for
        /// /run/.wm_ready. Run then starts the framework lifecycle, and the using block disposes
        /// the app when Run returns.
        /// </summary>
        static void Main(string[] args)
        {
            using (NUIApp app = new NUIApp())
            {
                Singleton<BootingKPI>.GetInstance().SetMainStart();
                FSSystemProperty.IsEdenProfile = true;
                WaitForReady("/run/.wm_ready");
                Singleton<BootingKPI>.GetInstance().SetMainEnd();

                app.Run(args);
            }
        }

        /// <summary>
        /// IPC entry point. Only "Pause" is handled: it hides through GUIDef.SelfHide(true), which
        /// is null until OnCreate's worker task sets it. Every other function name is ignored.
        /// </summary>
        public void Received(string process, string funcName, Bundle data)
        {
            switch(funcName)
            {
                case "Pause":
                    FSLogger.Info("%s1", funcName);
                    GUIDef.SelfHide?.Invoke(true);
                    break;
            }
        }
    }
}
