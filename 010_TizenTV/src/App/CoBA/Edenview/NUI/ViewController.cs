/*
 * Drives the launcher's full-screen view: it turns window focus changes, key and view events,
 * accessibility settings and boot timing into focus moves, show/hide calls and AV mute requests on
 * a single FullView. Start must run first; it registers this object for view events, hooks the
 * window focus event and builds the FullView that nearly every other method uses, and Stop undoes
 * these steps. Shared state lives mostly in the static CurrentState and GUIDef, plus private flags
 * that hold focus requests back: while GUIDef.DUMMY_FOCUS is set, focus events are stored and
 * replayed on the first real window focus gain. On cold boot, SetWaitDPI06Ready and
 * StartWaitDPI06Ready keep a partial menu on screen and poll on a timer until a "DPI06Finished"
 * command arrives or a retry budget runs out, and EndWaitSystem then switches to the full view
 * once.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using BPI = Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BusinessData;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using Tizen.TV.FLUX;

using Tizen.TV.System;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.Service.Settings;
using System.Text.Json.Nodes;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Tizen.Tv.App.CoBA.Edenview.ResourceGUI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class ViewController : IConfigIntListener, IViewListener
    {

        /// <summary>
        /// Created in CreateFullView and set to null in Stop; methods that call it without a null
        /// check rely on Start having run and Stop not having run yet.
        /// </summary>
        private FullView fullView = null;
        /// <summary>
        /// Latest focus request received while GUIDef.DUMMY_FOCUS is set; OnViewEvent stores it
        /// here and WindowFocusChanged replays it once the window really gains focus, so only the
        /// most recent request survives.
        /// </summary>
        private ViewEvent? initFocusViewEvent = null;
        private ViewEventArgs initFocusViewEventArgs = null;
        /// <summary>
        /// Set by RequestMenu so that the next TOOLMENU transition in OnViewEvent does not send
        /// EVENT_HOME_OR_MENU_KEY; that transition clears it again.
        /// </summary>
        private bool menuRequested = false;
        private bool callByResume = false;
        /// <summary>
        /// Safety timer for the on-select loading indicator: when it fires, the indicator is hidden
        /// and focus is re-applied to the current focus type.
        /// </summary>
        private Timer LoadingTimer = null;

        private Dictionary<string, string> maintenanceModeExtension = null;

        /// <summary>
        /// Uptime in seconds below which a cold boot waits for DPI06: 30 on low or mid performance
        /// models, 23 otherwise.
        /// </summary>
        private static readonly int WAIT_SYSTEM_START_LIMIT_SEC = GUIDef.LOW_PERF_MODEL || GUIDef.MID_PERF_MODEL ? 30 : 23; // seconds
        /// <summary>
        /// Uptime in seconds by which the DPI06 wait must end; also the base of the retry count
        /// computed in StartWaitDPI06Ready.
        /// </summary>
        private static readonly int WAIT_SYSTEM_END_LIMIT_SEC = GUIDef.LOW_PERF_MODEL || GUIDef.MID_PERF_MODEL ? 40 : 30; // seconds
        private static readonly uint WAIT_SYSTEM_RETRY_INTERVAL_MSEC = 300;
        private Timer waitSystemTimer = null; // for cold boot booting completion check
        private Timer retryRequsetMoveTimer = null;
        private CsfsShowController showController = null;
        /// <summary>
        /// True while the partial menu is shown during the boot wait; WindowFocusChanged defers
        /// focus changes while it is set, and only the post-wait 300 ms timer clears it.
        /// </summary>
        private bool waitDPI06 = false;
        /// <summary>
        /// Guards EndWaitSystem so its switch to the full view runs only once per instance, however
        /// many callers reach it.
        /// </summary>
        private bool needToCallEndWaitSystem = true;
        private bool windowFocusChange = false; // for window manager control
        private Window.FocusChangedEventArgs windowFocusChangedEvent = new Window.FocusChangedEventArgs(); // for window manager control
        /// <summary>
        /// Number of 300 ms polls allowed before the boot wait gives up; the initial 10 is replaced
        /// by the value derived from uptime in StartWaitDPI06Ready.
        /// </summary>
        private int waitSystemRetryCount = 10; // for dpi and was check while booting, warmBootCheckTimer
        /// <summary>
        /// Extra condition reported by CheckNotArrivedKeyEvent while the window has focus; set by
        /// the "BreakEventManager" command and cleared by breakEventManagerResetTimer.
        /// </summary>
        private bool breakEventManager = false;
        /// <summary>
        /// Set by the "DPI06Finished" command; CheckDPI06 polls it to end the boot wait early.
        /// </summary>
        private bool dPI06Finished = false; // for DPI06
        private Timer breakEventManagerResetTimer = null;
        private Timer windoFocusAfterFinishedDPI06Timer = null;
        /// <summary>
        /// Tile ID kept while the password verification service runs, so the source or settings
        /// callback can focus the tile the key asked for.
        /// </summary>
        private string focusTileAOT = null;
        /// <summary>
        /// Toast handed over by WidgetManager; it is shown and cleared at the next RequestMenu.
        /// </summary>
        private PopupToast launcherToast = null;
        /// <summary>
        /// Marks that a focus gain arrived while the launcher was not shown and was re-posted, so
        /// the re-posted call handles it instead of posting it again.
        /// </summary>
        private bool preWindowFocusGained = false;
        /// <summary>
        /// Builds the two timers used later; neither is started here. Each tick handler returns
        /// false, which stops the Tizen NUI timer after one firing, so both act as one-shot timers
        /// that are restarted when needed.
        /// </summary>
        public ViewController()
        {
            if(LoadingTimer == null)
            {
                LoadingTimer = new Timer(10000);

                LoadingTimer.Tick += (object source, Timer.TickEventArgs e) =>
                {
                    // The loading indicator outlived its interval, so it is removed and focus is
                    // re-applied to whatever CurrentState says is focused.
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_ONSELECT_LOADING, null);
                    FocusTo(CurrentState.FocusedState.Type, false);
                    return false;
                };
            }

            if(windoFocusAfterFinishedDPI06Timer == null)
            {
                // 300 ms delay that EndWaitSystem restarts; its tick ends the DPI06 wait and
                // replays a focus change held back during it.
                windoFocusAfterFinishedDPI06Timer = new Timer(300);
                windoFocusAfterFinishedDPI06Timer.Tick += WindoFocusAfterFinishedDPI06TimerTick;
            }
        }

        /// <summary>
        /// Runs once after EndWaitSystem. Clearing waitDPI06 first lets the replayed
        /// WindowFocusChanged take its normal path instead of storing the event again. Only the
        /// last focus change seen during the wait is replayed, and both stored values are cleared
        /// so it cannot be replayed twice.
        /// </summary>
        private bool WindoFocusAfterFinishedDPI06TimerTick(object source, Timer.TickEventArgs e)
        {
            waitDPI06 = false;
            if (windowFocusChange && windowFocusChangedEvent != null)
            {
                FSLogger.InfoC("Call WindowFocusChanged");
                WindowFocusChanged(null, windowFocusChangedEvent);
                windowFocusChange = false;
                windowFocusChangedEvent = null;
            }

            return false;
        }

        public void SetShowController(CsfsShowController showController)
        {
            this.showController = showController;
        }

        /// <summary>
        /// Order matters: the view listener and the window focus hook are in place before
        /// CreateFullView, and the "s/firstscreen" request and widget set-up follow once fullView
        /// exists. If any step throws, the exception is logged and the remaining steps are skipped,
        /// leaving fullView possibly null.
        /// </summary>
        public void Start()
        {
            using (CheckTime e = new CheckTime("Start"))
            {
                ViewEventHandler.GetInstance().RegisterEvent(this);

                try
                {
                    // The break handler lets FSEventManager ask this class whether pending event
                    // processing should be broken off; see CheckNotArrivedKeyEvent for the rule.
                    FSEventManager.EventBreakHandler eventBreakHandler = CheckNotArrivedKeyEvent;
                    FSEventManager.SetEventBreakHandler(eventBreakHandler);

                    Window.Instance.FocusChanged += WindowFocusChanged;
                    SetFocusStyle();
                    e.Check("step0");

                    CreateFullView();
                    e.Check("CreateFullView");

                    RequestManager.GetInstance().RequestCreate("s/firstscreen", null, true, false);
                    Singleton.Resolve<WidgetManager>().InitWidget();
                    Singleton.Resolve<WidgetManager>().ShowLauncherToastEvent += ShowLauncherToastPopup;

                    // Both accessibility settings are delivered to OnChange; Stop unregisters the
                    // same two keys.
                    FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.High_Contrast, this);
                    FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.Enlarge, this);
                }
                catch (Exception ex)
                {
                    FSLogger.Exception(ex);
                }
                e.Check("step1");
            }
        }

        /// <summary>
        /// Reads /proc/uptime, whose first space-separated field is the seconds since boot, e.g.
        /// "21.40 80.12" gives 21.4. Parsing uses the invariant culture so a decimal point is read
        /// the same under any locale. A parse failure returns 0, and both callers treat 0 as
        /// "unknown" because they require an uptime above 0.0.
        /// </summary>
        private float GetUpTime()
        {
            using (StreamReader sr = new StreamReader("/proc/uptime"))
            {
                try
                {
                    string data = sr.ReadToEnd();
                    string[] info = data.Split(' ');
                    float uptime = float.Parse(info[0], global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    FSLogger.InfoC("current uptime = %f1", (double)(uptime));
                    return uptime;                    
                }
                catch (Exception)
                {
                    FSLogger.ErrorC("Read /proc/uptime - fail");
                    return 0;
                }
            }
        }

        /// <summary>
        /// Decides at boot whether to hold the launcher in partial-menu mode until DPI06 is ready.
        /// Nothing happens when the marker file exists, on Android TV, when the
        /// Is_Use_SystemReadySleeper config is 0, or when the set is in standby. Otherwise, if
        /// uptime is below the start limit, e.g. 18.5 s on a high-performance model (limit 23), the
        /// show state becomes "partial_menu", waitDPI06 is set and fullView switches show mode; at
        /// 25 s no wait starts. fullView must already exist, so Start has to run first.
        /// </summary>
        public void SetWaitDPI06Ready()
        {
            if (File.Exists("/home/owner/share/home_no_wait_dpi_06_ready") || GUIDef.ANDROID_TV_FLAG)
            {
                return;
            }

            int isUsed = 0;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.Is_Use_SystemReadySleeper, out isUsed);
            if (isUsed == 0)
            {
                return;
            } else
            {
                FSPowerManager powerManager = new FSPowerManager();
                if (powerManager.PowerState() == FSPowerManager.State.Standby)
                {                    
                    return;
                }
            }
            float bootingTime = GetUpTime();

            if ( WAIT_SYSTEM_START_LIMIT_SEC > bootingTime && bootingTime > 0.0f )
            {
                CurrentState.CurrentShowState = "partial_menu";
                waitDPI06 = true;
                fullView.ChangeShowMode(true);
            }
        }

        /// <summary>
        /// Starts the polling that ends the boot wait; it only acts after SetWaitDPI06Ready entered
        /// the wait and before EndWaitSystem has run, otherwise it just calls WindManager.GetWind.
        /// </summary>
        public void StartWaitDPI06Ready()
        {
            if (waitDPI06 && needToCallEndWaitSystem)
            {
                FSLogger.ErrorC(".");
                float bootingTime = GetUpTime();

                // If uptime is already past the end limit, or unknown (0), the wait ends at once
                // instead of polling.
                if (WAIT_SYSTEM_END_LIMIT_SEC > bootingTime && bootingTime > 0.0f)
                {
                    if ( waitSystemTimer == null )
                    {
                        // total time - bootingTime, / interval
                        waitSystemRetryCount  = (int)((WAIT_SYSTEM_END_LIMIT_SEC * 1000 - (bootingTime * 1000.0f)) / WAIT_SYSTEM_RETRY_INTERVAL_MSEC );

                        waitSystemTimer = new Timer(WAIT_SYSTEM_RETRY_INTERVAL_MSEC);
                        int count = 0;
                        waitSystemTimer.Tick += (object source, Timer.TickEventArgs e) =>
                        {
                           // count++ passes the value before the increment, so the first tick
                           // checks count 0; true keeps the timer running, and false stops it
                           // after CheckDPI06 has already called EndWaitSystem.
                           if (CheckDPI06(count++))
                            {
                                FSLogger.InfoC("Waiting...%d1", (long)(count));
                                return true;
                            }
                            else
                            {
                                // When the wait ends, the show controller is told the first screen
                                // is done; this happens only from the timer path, not when
                                // EndWaitSystem is reached directly.
                                if (showController != null) showController.TriggerFirstScreenDone();
                                return false;
                            }
                        };

                        waitSystemTimer.Start();
                    }
                    else
                    {
                        // A timer already exists, so this is a second call during the same wait;
                        // it finishes the wait rather than starting another poll.
                        EndWaitSystem();
                    }

                    FSLogger.ErrorC("coldBootCheckTimer retryCount[%d1]", (long)waitSystemRetryCount);
                }
                else
                {
                    EndWaitSystem();
                } // if ( WAIT_SYSTEM_END_LIMIT_SEC > bootingTime && bootingTime > 0.0f )
            }
            else
            {
                WindManager.GetWind();
            }
        }
        /// <summary>
        /// Reports whether the web runtime loader has created its ready marker file; any exception
        /// counts as not ready.
        /// </summary>
        private bool CheckWrtReadyFile()
        {
            try
            {
                bool isReady = false;
                if (File.Exists("/run/user/5001/.wrt_loader.ready"))
                {
                    isReady = true;
                }

                FSLogger.CheckTimeC("Wait CheckWrtReadyFile[%s1]", isReady ? "T" : "F");
                
                return isReady;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the vconf key for the web app service; only the value 1 counts as ready, and the
        /// initial -1 or any exception counts as not ready.
        /// </summary>
        private bool CheckWasReadyFile()
        {
            try
            {
                int isWasReady = -1;
                Vconf.GetInt("memory/lwas/lwas_ready", out isWasReady);

                FSLogger.CheckTimeC("Wait CheckWasReadyFile[%d1]", (long)(isWasReady));
                return isWasReady == 1;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Leaves boot-wait mode exactly once. The view returns to full show mode, and the show
        /// state is briefly "full" while WindManager.GetWind runs, then settles to "full" on
        /// Android TV or when recent apps are not supported, and "partial" otherwise. waitDPI06
        /// stays true until the 300 ms timer fires, so focus changes in that window are still held
        /// back and replayed afterwards.
        /// </summary>
        public void EndWaitSystem()
        {
            if (needToCallEndWaitSystem == true )
            {
                FSLogger.ErrorC(".");
                waitSystemTimer?.Stop();

                fullView.ChangeShowMode(false);

                CurrentState.CurrentShowState = "full";
                WindManager.GetWind();

                CurrentState.CurrentShowState = GUIDef.ANDROID_TV_FLAG || CurrentState.ShownWithRecentApp != RecentAppSupportType.Supported
                                              ? "full" : "partial";
                // Stop before Start restarts the delay from zero when the timer was already
                // running.
                windoFocusAfterFinishedDPI06Timer.Stop();
                windoFocusAfterFinishedDPI06Timer.Start();
                needToCallEndWaitSystem = false;
            }
        }

        /// <summary>
        /// Timer predicate for the boot wait: returns true to keep polling, and false after calling
        /// EndWaitSystem, either because the "DPI06Finished" command arrived or because retryCount
        /// passed waitSystemRetryCount.
        /// </summary>
        public bool CheckDPI06(int retryCount)
        {
            if (dPI06Finished == true)
            {
                FSLogger.InfoC("[isDPI06Finished] are Ready");
                EndWaitSystem();

                return false;
            }
            else if (waitSystemRetryCount < retryCount)
            {
                FSLogger.InfoC("totalRetryCount[%d1] < retryCount[%d2]", (long)(waitSystemRetryCount), (long)(retryCount));
                EndWaitSystem();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows the system page only when the current show mode is System; otherwise nothing
        /// happens.
        /// </summary>
        public void ShowSystemPage()
        {
            if( CurrentState.CurrentMode == ShowMode.System )
            {
                fullView.ShowSystemPage();
            }
        }

        /// <summary>
        /// Same predicate shape as CheckDPI06 but waits for both the web app service and the web
        /// runtime loader to report ready; true means keep polling.
        /// </summary>
        public bool CheckSystem(int retryCount)
        {
            if (CheckWasReadyFile() && CheckWrtReadyFile())
            {
                FSLogger.InfoC("[Was, Wrt] are Ready");
                EndWaitSystem();
                return false;
            }
            else if (waitSystemRetryCount < retryCount)
            {
                FSLogger.InfoC("totalRetryCount[%d1] < retryCount[%d2]", (long)waitSystemRetryCount, (long)(retryCount));
                EndWaitSystem();
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only while the boot-wait poll timer exists and is running; false before
        /// StartWaitDPI06Ready has created it.
        /// </summary>
        public bool UsingWaitSystemReady()
        {
            return waitSystemTimer?.IsRunning() ?? false;
        }

        /// <summary>
        /// Break handler registered with FSEventManager in Start. While the window has no focus it
        /// always answers true; while focused it answers KeyChecker's check OR the
        /// breakEventManager flag. An exception is logged and answered with false.
        /// </summary>
        private bool CheckNotArrivedKeyEvent()
        {
            try
            {
                bool isNotInKeyArrived = true;

                if (CurrentState.WindowFocused == true)
                {
                    isNotInKeyArrived = KeyChecker.GetInstance().CheckNotArrivedKeyEvent() || breakEventManager;
                }

                return isNotInKeyArrived;
            }
            catch(Exception e)
            {
                FSLogger.Exception(new Exception($"{e}")); // What ever with all stacktrace
                return false;
            }
        }

        /// <summary>
        /// Central reaction to window focus. During the boot wait the event is only stored for
        /// replay. While the launcher is not shown, only WindowFocused is tracked (with one
        /// re-post, explained below). While shown, a gain replays the focus request held back under
        /// DUMMY_FOCUS or picks a focus target from the app control arguments and the current focus
        /// type, and a loss pops temporary menus and clears focus.
        /// </summary>
        private void WindowFocusChanged(object sender, Window.FocusChangedEventArgs focusChangedEventArgs)
        {
            using (CheckTime e = new CheckTime("CT:WindowFocusChanged"))
            {
                if(waitDPI06 == true )
                {
                    // Only the latest event is kept; earlier ones during the wait are overwritten.
                    windowFocusChange = true;
                    windowFocusChangedEvent = focusChangedEventArgs;
                    return;
                }

                FSLogger.InfoC("FocusGained=%s1, shown=%s2, preWindowFocusGained=%s3", focusChangedEventArgs.FocusGained ? "T" : "F", CurrentState.Shown ? "T" : "F", preWindowFocusGained ? "T" : "F");

                if (!CurrentState.Shown)
                {
                    // OFF -> LM 으로 전환하면서 ON 으로 바뀌기 때문에 windowmanager 의 show, hide 로는 focus 상태 판단 불가능함.
                    if (focusChangedEventArgs.FocusGained && !preWindowFocusGained)
                    {
                        preWindowFocusGained = true;
                        // sdk 처리 순서가 FocusChanged 가 먼저 불리고, 그 다음 DeviceTracker, Window Show 가 불림.
                        // Off -> IO 상황에는 FocusChanged 가 불린 후, 실제 ON 이 불렸는지를 판단하여야 하므로 postEvent 로 처리함.
                        // 웹에서 DPI06 Finished 를 FocusChanged 전에 보낼 경우에는, preEvent(HIGH priority) 로 처리함.
                        FSEventManager.Send(new FSEventManager.FunctionCallback<FSEventManager.Object>((o) => {
                            WindowFocusChanged(sender, focusChangedEventArgs);
                        }),
                        null, FSEventManager.Priority.High);
                    }
                    else
                    {
                        // Hidden-launcher path: only the focus flag is recorded, and the loading
                        // indicator is removed on a loss. Resetting preWindowFocusGained lets the
                        // next hidden gain be re-posted again.
                        CurrentState.WindowFocused = focusChangedEventArgs.FocusGained;

                        if (!CurrentState.WindowFocused)
                        {
                            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_ONSELECT_LOADING, null);
                        }

                        preWindowFocusGained = false;
                    }
                    return;
                }

                // TTS is enabled exactly while the shown launcher has window focus.
                CurrentState.TtsEnabled = focusChangedEventArgs.FocusGained;

                // Never use Window.HideEvent
                if (focusChangedEventArgs.FocusGained)
                {
                    FSLogger.InfoC("dummy:%s1 viewType:%s2 window:%s3 init:%s4", GUIDef.DUMMY_FOCUS ? "T" : "F", FSLogger.GetEnumName(CurrentState.FocusedViewType()), CurrentState.WindowFocused ? "T" : "F", !initFocusViewEvent.HasValue ? "" : FSLogger.GetEnumName(initFocusViewEvent));

                    // A repeated gain while WindowFocused is already true does nothing further.
                    if (!CurrentState.WindowFocused)
                    {
                        CurrentState.WindowFocused = true;

                        // Audio/video muting is only re-evaluated when the current show mode is
                        // fully shown.
                        if (CurrentState.GetShowModeState(CurrentState.CurrentMode) == ShowModeState.STATE_SHOWN)
                        {
                            ControlAVMuteByFocused();
                        }

                        // First real focus after start-up while no popup is focused: DUMMY_FOCUS
                        // is cleared so OnViewEvent stops holding requests back, then one target
                        // is chosen in order: the stored request, the apps key entry point, a
                        // switch_page app addition, or the default page focus.
                        if (GUIDef.DUMMY_FOCUS && CurrentState.FocusedViewType() != FocusType.Popup)
                        {
                            GUIDef.DUMMY_FOCUS = false;

                            if (initFocusViewEvent.HasValue)
                            {
                                // IsInstantOn is kept only when the held-back request was a page
                                // focus.
                                if (initFocusViewEvent != ViewEvent.EVENT_SET_FOCUS_TO_PAGE)
                                {
                                    CurrentState.IsInstantOn = false;
                                }

                                // Removes the floating page before the stored request takes
                                // effect.
                                fullView.DestroyFloatingPage();

                                // Cleared after sending so the request cannot be replayed on a
                                // later gain.
                                ViewEventHandler.GetInstance().SendViewEvent(initFocusViewEvent.Value, initFocusViewEventArgs);
                                initFocusViewEvent = null;
                                initFocusViewEventArgs = null;
                            }
                            else if(GUIDef.ArgsAppControl?.control is not null && GUIDef.ArgsAppControl.control.ContainsKey("entry_point") && GUIDef.ArgsAppControl.control["entry_point"] == "apps_key")
                            {
                                fullView.SetFocusToPage(SetFocusToPageType.SFP_TILEID, GUIDef.MEDIA_APPS_TILE_ID);
                            }
                            else if (GUIDef.ArgsAppControl?.control is not null && GUIDef.ArgsAppControl.control.ContainsKey("switch_page") && GUIDef.ArgsAppControl.control.ContainsKey("add_type") && GUIDef.ArgsAppControl.control["add_type"] == "App")
                            {
                                fullView.SetFocusToPage(SetFocusToPageType.SFP_TILEID);
                            }
                            else
                            {
                                fullView.SetFocusToPage();
                            }
                        }
                        else if (CurrentState.FocusedViewType() == FocusType.PartialPage)
                        {
                            fullView.SetFocusToPartialUI(false);
                        }
                        else
                        {
                            GUIDef.DUMMY_FOCUS = false;

                            FSPowerManager pm = new FSPowerManager();
                            if (pm.PowerState() == FSPowerManager.State.Standby)
                            {
                                // KEYCODE_MEDIA_APPS case, comes from dpi_06_ready_sleep
                                fullView.SetFocusToPage();
                            }
                            else
                            {
                                // A "settings" request in the app control arguments is routed as a
                                // settings key; the arguments are then cleared and the method
                                // returns early, skipping the IsInstantOn and PausedWithShow
                                // resets below.
                                if (GUIDef.ArgsAppControl != null && SetFocusBySettingKeys(GUIDef.ArgsAppControl, true) == true)
                                {
                                    GUIDef.ArgsAppControl.control?.Clear();
                                    GUIDef.ArgsAppControl = null;
                                    return;
                                }

                                // Re-applies the focus type recorded in CurrentState, since the
                                // view itself may have dropped focus while the window was
                                // unfocused.
                                FocusTo(CurrentState.FocusedViewType());
                                CurrentState.IsInstantOn = false;
                                // delete MODE SHOW & FOCUS about  
                                // App Control when user cannot see launcher. 
                                // Unlike app_control (such as apps key and source key), 
                                // view controller need to receive app control inside by XAPP.
                            }
                        }

                        // Reached on every gain path except the early settings-key return.
                        CurrentState.PausedWithShow = false;
                    }
                }
                else
                {
                    // Focus loss: the loading indicator, move mode and the previous-gain marker
                    // are all cleared before focus is popped.
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_ONSELECT_LOADING, null);
                    preWindowFocusGained = false;
                    CancelMoveMode();

                    // A focused popup is popped unless an external widget window exists, since
                    // that widget window can take window focus while the popup should stay
                    // current.
                    if (CurrentState.IsFocused(FocusType.Popup))
                    {
                        bool externalMangoWidgetIsExist = Singleton.Resolve<WidgetManager>().IsExternalMangoWidgetExist();
                        FSLogger.DebugC("external mango widget %s1", externalMangoWidgetIsExist ? "T" : "F");
                        if (externalMangoWidgetIsExist == false)
                        {
                            // I cannot be visible in t-launcher, some event could be notified to launcher-key even if my window hide.
                            // So, The situation popup as current focus must be returned to previous.
                            // external-mango-widget is another window in launcher. If it is created, window could be hide but popup window is current focus.
                            PopFocus();
                        }
                    }
                    else if( CurrentState.CurrentMode != ShowMode.PartialUI)
                    {
                        // MODE_IMMERSIVEBANNER could finish its life cycle while send messages to platform
                        // during MODE_PARTIALKEY situation, when PartialView is destroyed in advance.

                        // WindowFocusChanged will be called into FocusLost whenever SendViewEvent called
                        // COB-2124(Quick settings key does not function after combining with Shortcut Switcher menu specifications)

                        if (CurrentState.IsFocused(FocusType.TOOLMENU) || CurrentState.IsFocused(FocusType.MENU_VIEW)
                        || CurrentState.IsFocused(FocusType.EASY_TUNE) )
                        {
                            PopFocus();
                        }
                    }

                    e.Check();

                    // Cleared after the pops above, which may still read the focus state.
                    CurrentState.WindowFocused = false;
                    CurrentState.FocusedTile = null;

                    FocusManager.Instance.ClearFocus();
                }
            }
        }

        /// <summary>
        /// Handles the "FocusToSystemByKey" app control entry; only the value "settings" is acted
        /// on, by sending it as an EVENT_KEY so OnKeyEvent focuses the settings layer. Returns the
        /// result of that send; a missing or different value, or checkEntryPoint false, returns
        /// false without acting.
        /// </summary>
        private bool SetFocusBySettingKeys(AppControlEventArgs arg, bool checkEntryPoint)
        {
            if (checkEntryPoint == true)
            {
                var entryPoint = arg.control.GetOrDefault("FocusToSystemByKey");
                FSLogger.DebugC("FocusToSystemByKey = %s1", entryPoint);
                if (string.IsNullOrEmpty(entryPoint) || entryPoint != "settings")
                    return false;

                return ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_KEY, new ViewEventArgs(entryPoint, null));
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Decides from the focused tile whether to mute the TV's audio/video when the launcher
        /// gains focus. On Android TV everything but the recent live TV tile mutes. With no focused
        /// tile: paused-with-show mutes; a selected page tile other than media mutes; instant-on or
        /// cold boot leave AV alone; anything else mutes. With a focused tile, its parent two
        /// levels up decides: see below.
        /// </summary>
        private void ControlAVMuteByFocused()
        {
            FSLogger.InfoC("%s1 is focused tile", CurrentState.FocusedTile?.ID);
            if (GUIDef.ANDROID_TV_FLAG)
            {
                if (CurrentState.FocusedTile?.ID != "s/livetv.recent_pig@Recent")
                {
                    Singleton<TVServiceController>.GetInstance().MuteAV(1);
                }
            }
            else if (CurrentState.FocusedTile == null)
            {
                if (CurrentState.PausedWithShow == true)
                {
                    Singleton<TVServiceController>.GetInstance().MuteAV(1);
                }
                else
                {
                    if(!String.IsNullOrEmpty(CurrentStateManager.SelectedPageTile?.ID) && CurrentStateManager.SelectedPageTile.ID != GUIDef.MEDIA_TILE_ID)
                    {
                        // case of mirroring from no destination device. 
                        Singleton<TVServiceController>.GetInstance().MuteAV(1);
                    }
                    else if(CurrentState.IsInstantOn || CurrentState.IsColdBoot)
                    {
                        FSLogger.InfoC("Skip MuteVideo");
                    }
                    else
                    {
                        Singleton<TVServiceController>.GetInstance().MuteAV(1);
                    }
                }
            }
            else
            {
                // The parent two levels up is treated as the layer; if it cannot be found, AV is
                // left unchanged.
                Tile currentLayerTile = NewPageModel.GetInstance().GetParent(CurrentState.FocusedTile, 2);
                if(currentLayerTile != null)
                {
                    FSLogger.InfoC("%s1 is current layer", currentLayerTile.ID);
                    // On the "on now" layer, the window hint is "0" when recent apps are supported
                    // in any form, otherwise "1" together with a video connection.
                    if (FSCommonUtil.IsOnNowLayer(currentLayerTile))
                    {
                        // Skips if RECENT_APP is current
                        if (CurrentState.ShownWithRecentApp != RecentAppSupportType.NotSupported)
                        {
                            CurrentState.WindowHintTvsState = "0";
                        }
                        else
                        {
                            CurrentState.WindowHintTvsState = "1";
                            Singleton<TVServiceController>.GetInstance().ConnectToVideo(true, false);
                        }
                    }
                    else if (!FSCommonUtil.IsAutoPlayTab(CurrentState.FocusedTile))
                    {
                        // Autoplay must be Conncted to Video even if focus is not livetv.
                        Singleton<TVServiceController>.GetInstance().MuteAV(1);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces NUI's default focus frame with a transparent view so the launcher's own focus
        /// visuals are the only ones drawn.
        /// </summary>
        private void SetFocusStyle()
        {
            // Remove default style for NUI Focus
            Tizen.NUI.BaseComponents.View transparentIndicator = new Tizen.NUI.BaseComponents.View();
            transparentIndicator.BackgroundColor = Color.Transparent;
            FocusManager.Instance.FocusIndicator = transparentIndicator;
        }

        public void SetCallByResume(bool callByResume)
        {
            this.callByResume = callByResume;
        }

        /// <summary>
        /// Reuses a FullViewModel already registered with Singleton, so a restart after Stop builds
        /// a new FullView on the same model. A new model is subscribed to the page model and
        /// registered before the view is created and subscribed to it.
        /// </summary>
        private void CreateFullView()
        {
            FullViewModel fullViewModel = Singleton.Resolve<FullViewModel>();

            if (fullViewModel == null)
            {
                fullViewModel = new FullViewModel(NewPageModel.GetInstance());
                NewPageModel.GetInstance().AddObserver(fullViewModel);

                Singleton.Register<FullViewModel>(fullViewModel);
            }

            if (fullViewModel != null)
            {
                fullView = new FullView(fullViewModel);
                fullView.CreateViews(null);
                fullViewModel.AddObserver(fullView);
            }
            else
            {
                FSLogger.Exception(new Exception("FullViewModel is NULL"));
            }
        }

        /// <summary>
        /// Reverses Start: the view is destroyed and dropped, listeners and the widget toast
        /// handler are removed and widgets are disposed. Afterwards any method that calls fullView
        /// without a null check fails until Start runs again.
        /// </summary>
        public void Stop()
        {
            fullView.OnDestroy();
            fullView = null;

            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.High_Contrast, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.Enlarge, this);

            Singleton.Resolve<WidgetManager>().ShowLauncherToastEvent -= ShowLauncherToastPopup;
            Singleton.Resolve<WidgetManager>().DisposeWidget();
            Singleton.Resolve<WidgetManager>().HideExternalWidget();

            Window.Instance.FocusChanged -= WindowFocusChanged;

            // 4. unregister eventHandler onHide and onShow, etc. 창캐싱의 Start, Stop이랑 별개로 visible 여부에 따라 계속 불림
            ViewEventHandler.GetInstance().UnregisterEvent(this);
        }

        public void OnAppControlReceived()
        {
            CurrentState.TtsEnabled = true;
        }

        /// <summary>
        /// Called before resume: TTS and first-focus flags are set, the boot recovery popup is
        /// offered only on cold boot, and the low-memory flag is reset.
        /// </summary>
        public void OnPreResume()
        {
            CurrentState.TtsEnabled = true;
            CurrentState.FirstFocus = true;

            if (CurrentState.IsColdBoot)
            {
                Singleton.Resolve<WidgetManager>().ShowPopupForAppRecorveryAtBoot();
            }

            CurrentState.LowMemory = false;
        }

        /// <summary>
        /// The Shown guard makes fullView.OnShow(true) run once per visible period; Hide clears
        /// Shown so the next show runs it again.
        /// </summary>
        public void OnShow()
        {
            FSLogger.DebugC("ViewController.OnShow");

            if (!CurrentState.Shown)
            {
                CurrentState.Shown = true;

                fullView.OnShow(true);
            }

            FSLogger.DebugC("ViewController.OnShow done");
        }

        /// <summary>
        /// Pops focus only for popup, tool menu, menu view or easy tune, the temporary states that
        /// must not survive a hide; other focus is kept.
        /// </summary>
        public void HideMenu()
        {
            if (CurrentState.IsFocused(FocusType.Popup) || CurrentState.IsFocused(FocusType.TOOLMENU) ||CurrentState.IsFocused(FocusType.MENU_VIEW) || CurrentState.IsFocused(FocusType.EASY_TUNE))
            {
                // No Action if not shown yet
                PopFocus();
            }
        }

        public void OnPause()
        {
            fullView?.OnPause();
        }

        /// <summary>
        /// Tears down transient UI before the view is hidden: loading, move mode, widgets and
        /// temporary menus go first, while CurrentState.Shown is still true. The show state flags
        /// are cleared after fullView.OnHide and before preloading is requested.
        /// </summary>
        public void Hide()
        {
            LoadingTimer.Stop();
            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_ONSELECT_LOADING, null);
            CancelMoveMode();

            Singleton.Resolve<WidgetManager>().HideAll();

            SetOpacity(0.0f);

            HideMenu();

            using (new CheckTime("fullView OnHide"))
            {
                fullView.OnHide();
            }
      
            // 먼저 Hide 되는 cover의 window focus가 false 되기 전에 preload가 시작되지 않도록 함.
            CurrentState.TtsEnabled = false;
            CurrentState.Shown = false;
            CurrentState.WindowFocused = false;

            RequestPreloading(true);

            // A fully shown mode falls back to MODE_APP; other modes keep their value.
            if (CurrentState.GetShowModeState(CurrentState.CurrentMode) == ShowModeState.STATE_SHOWN)
            {
                CurrentState.CurrentMode = ShowMode.MODE_APP;
            }

            // Any hide ends the cold-boot phase, so ControlAVMuteByFocused no longer skips muting
            // for it.
            CurrentState.IsColdBoot = false;
        }

        /// <summary>
        /// Only acts while a move is in progress; the view cancels it and the moving flag is
        /// cleared.
        /// </summary>
        private void CancelMoveMode()
        {
            if (CurrentState.MovingState)
            {
                fullView.CancelMoveMode();
                CurrentState.MovingState = false;
            }
        }

        /// <summary>
        /// A null tile is ignored; otherwise the page focuses the tile by ID.
        /// </summary>
        public void SetFocus(Tile focusTile)
        {
            if(focusTile != null)
            {
                fullView.SetFocusToPage(SetFocusToPageType.SFP_TILEID, focusTile.ID, false);
            }
        }

        private void ShowLauncherToastPopup(PopupToast toast)
        {
            launcherToast = toast;
        }

        /// <summary>
        /// Maps a focus type to the view call that puts focus there. Only the Page, TOOLMENU and
        /// TOASTPOPUP group also records a transition to Page here; the other groups leave the
        /// focus state to the view's own events. defaultFocus picks D-pad style default focus for
        /// pages and is passed on for system and partial UI; tileID is used only in the page case.
        /// </summary>
        public void FocusTo(FocusType focusType, bool defaultFocus = false, string tileID = null)
        {
            using (new CheckTime("CT:FocusTo"))
            {
                FSLogger.InfoC("FocusTo current type = %s1, new type = %s2 ", FSLogger.GetEnumName(CurrentState.FocusedState.Type), FSLogger.GetEnumName(focusType));

                switch (focusType)
                {
                    case FocusType.SideBar:
                    case FocusType.TOOLTIP :
                        fullView.SetFocusToSideBar();
                        break;
                    case FocusType.Page:
                    case FocusType.TOOLMENU:
                    case FocusType.TOASTPOPUP:
                        if (defaultFocus)
                        {
                            // case of change focus for recorevered apps
                            // see POPUP_PRIVACY_WARNING_ID at Southbound
                            fullView.SetFocusToPage(SetFocusToPageType.SFP_DPADKEY);
                        }
                        else
                        {
                            fullView.SetFocusToPage(SetFocusToPageType.SFP_TILEID, tileID);
                        }
                        DoFocusTransition(new FocusState(FocusType.Page));
                        break;
                    case FocusType.SystemPage:
                    case FocusType.MENU_VIEW:
                        fullView.SetFocusToSystem(defaultFocus);
                        break;
                    case FocusType.PartialPage:
                    case FocusType.EASY_TUNE:
                        // Partial UI focus only makes sense in partial or immersive banner mode;
                        // in any other mode focus falls back to the page.
                        if (CurrentState.CurrentMode == ShowMode.PartialUI ||
                            CurrentState.CurrentMode == ShowMode.MODE_IMMERSIVEBANNER)
                        {
                            fullView.SetFocusToPartialUI(defaultFocus);
                        }
                        else
                        {
                            // ex) Background(PartialUI) > App
                            fullView.SetFocusToPage(); 
                        }
                        break;
                    case FocusType.Popup:
                        FocusToVisiblePopup();
                        break;
                    default:
                        FSLogger.ErrorC("Error focusing to %s1, return to launcher", FSLogger.GetEnumName(focusType));
                        break;
                }
            }
        }

        /// <summary>
        /// Focuses the visible message box. With none visible, focus falls back to the page unless
        /// a popup is already recorded as focused, in which case nothing changes.
        /// </summary>
        private void FocusToVisiblePopup()
        {
            if (MessageBoxView.Instance.IsVisible())
            {
                MessageBoxView.Instance.FocusToSelf();
            }
            else if (!CurrentState.IsFocused(FocusType.Popup))
            {
                FSLogger.ErrorC("Tried to focus to popup, but no visible popup found");
                fullView.SetFocusToPage(SetFocusToPageType.SFP_TILEID);
            }
        }

        /// <summary>
        /// Records newFocus in CurrentState before notifying the view and OnFocusTransition, so
        /// both see the new state while getting the old one as an argument. Equal states are
        /// ignored unless forceOnSame is set, which OnChange uses to redraw after a style change.
        /// Animation runs only while the launcher is shown.
        /// </summary>
        private void DoFocusTransition(FocusState newFocus, bool forceOnSame = false)
        {
            if(!forceOnSame && newFocus.Equals(CurrentState.FocusedState)){
                FSLogger.InfoC("Focus transition: ignore, same focus type %s1", FSLogger.GetEnumName(newFocus.Type));
            }
            else
            {
                bool animate = CurrentState.Shown;

                FSLogger.InfoC("Focus transition: [%s1] -> [%s2], animate = %s3", FSLogger.GetEnumName(CurrentState.FocusedState.Type), FSLogger.GetEnumName(newFocus.Type), animate ? "T" : "F");
                using (new CheckTime("DoFocusTransition"))
                {
                    FocusState oldFocus = CurrentState.FocusedState;
                    CurrentState.FocusedState = newFocus;

                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_ONSELECT_LOADING, null);

                    fullView?.OnFocusTransition(oldFocus, newFocus, animate);
                    OnFocusTransition(oldFocus, newFocus, animate);
                }
            }
        }

        /// <summary>
        /// Only temporary states can be popped; focus returns to the state each one recorded. A
        /// popup flagged ReturnToDefaultFocus returns with default focus, and a menu state returns
        /// to its tile; other states pass a null tile ID.
        /// </summary>
        private void PopFocus()
        {
            if (CurrentState.FocusedState is TemporaryState state)
            {
                bool defaultFocus = false;
                //recorevered popup
                if (state is PopupState popupState && popupState.ReturnToDefaultFocus)
                {
                    FSLogger.DebugC("popup return to default focus case ");
                    defaultFocus = true;
                }
                FocusTo(state.ReturnToState, defaultFocus, (state as MenuState)?.Tile?.ID);
            }
        }

        /// <summary>
        /// Rebuilds the view when high contrast or enlarge changes. TTS is muted while the
        /// temporary focus is popped and the view is rebuilt, then restored, and the forced
        /// transition re-applies the same focus state on the rebuilt views. Any other key throws,
        /// since only these two are registered in Start.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            switch (key)
            {
                case FSConfigAdapter.IntKey.High_Contrast:
                    {
                        bool ttsEnabledBackup = CurrentState.TtsEnabled;
                        CurrentState.TtsEnabled = false;

                        PopFocus();
                        fullView.OnHighContrastChanged();

                        CurrentState.TtsEnabled = ttsEnabledBackup;
                        DoFocusTransition(CurrentState.FocusedState, true);
                    }
                    break;
                case FSConfigAdapter.IntKey.Enlarge:
                    {
                        bool ttsEnabledBackup = CurrentState.TtsEnabled;
                        CurrentState.TtsEnabled = false;

                        PopFocus();
                        fullView.OnEnlargeChanged();

                        CurrentState.TtsEnabled = ttsEnabledBackup;
                        DoFocusTransition(CurrentState.FocusedState, true);
                    }
                    break;
                default:
                    throw new Exception($"Unknown key:{key}");
            }
        }

        public void EnableUiUpdate()
        {
        }

        public void DisableUiUpdate()
        {
        }

        public void PageInitState(bool withTab = false)
        {
            fullView.PageInitState(withTab);
        }

        private void SetOpacity(float opacity)
        {
            FSLogger.DebugC("set opacity value = %f1", (double)opacity);
        }

        /// <summary>
        /// Applies side effects when focus enters or leaves a popup: leaving hides all widgets and
        /// sends translucent-off, entering sends translucent-on with an opacity chosen from the
        /// popup's dim type. Popup-to-popup and non-popup-to-non-popup moves do nothing here.
        /// </summary>
        private void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            if (oldFocus.Type == FocusType.Popup && newFocus.Type != FocusType.Popup)
            {
                Singleton.Resolve<WidgetManager>().HideAll();

                GUIDef.SendBpiEvent(BPIEvent.EVENT_TRANSLUCENT_OFF);

                if (CurrentState.Shown)
                {
                    SetOpacity(1.0f);
                }
            }

            if (oldFocus.Type != FocusType.Popup && newFocus.Type == FocusType.Popup)
            {
                GUIDef.SendBpiEvent(BPIEvent.EVENT_TRANSLUCENT_ON);
                PopupState popupState = newFocus as PopupState;

                if (popupState != null)
                {
                    switch (popupState.DimType)
                    {
                        case DimType.Full:
                            SetOpacity(0.0f);
                            break;
                        case DimType.DIM:
                            SetOpacity(1.0f);
                            break;
                        default:
                            SetOpacity(1.0f);
                            break;
                    }
                }
                else
                {
                    SetOpacity(1.0f);
                }
            }
        }

        /// <summary>
        /// Finds the tile to focus under a system root. Without a tile ID, it takes the first
        /// visible entry in the layer's focus-priority child list. With a tile ID, it looks in the
        /// given layer first, then in the other layers of the root in priority order. Returns null
        /// when nothing matches.
        /// </summary>
        private Tile FindFocusTile(string focusSystem, string focusSystemLayer = null, string focusSystemTile = null, string focusSystemCategory = null)
        {
            FSLogger.InfoC("FindFocusTile : %s1", focusSystemTile ?? "NULL");
            Tile focusTile = null;

            if (string.IsNullOrWhiteSpace(focusSystemTile))
            {
                Tile layerTile = NewPageModel.GetInstance().GetTile(focusSystemLayer, focusSystem, focusSystemCategory, 2);
                if (layerTile != null)
                {
                    List<Tile> priorityTileList = NewPageModel.GetInstance().FindFocusPriorityChildList(layerTile);
                    if (priorityTileList != null && priorityTileList.Count > 0)
                    {
                        foreach (Tile tile in priorityTileList)
                        {
                            if (tile == null || !tile.IsVisible())
                            {
                                FSLogger.ErrorC("skip invalid tile %s1", tile?.ID);
                            }
                            else
                            {
                                focusTile = tile;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // The final argument gives the lookup depth: 2 finds a layer, 3 a tile inside a
                // layer.
                focusTile = NewPageModel.GetInstance().GetTile(focusSystemTile, focusSystemLayer, focusSystemCategory, 3);

                if (focusTile == null)
                {
                    Tile sledRootTile = NewPageModel.GetInstance().GetTile(focusSystem, focusSystemCategory);
                    List<Tile> priorityTileList = NewPageModel.GetInstance().FindFocusPriorityChildList(sledRootTile);
                    if (priorityTileList != null && priorityTileList.Count > 0)
                    {
                        foreach (Tile layer in priorityTileList)
                        {
                            // The requested layer was already searched above, so it is skipped in
                            // the fallback.
                            if (layer == null || layer.ID == focusSystemLayer)
                                continue;

                            FSLogger.InfoC("found layer : %s1", layer.ID);

                            focusTile = NewPageModel.GetInstance().GetTile(focusSystemTile, layer.ID, focusSystemCategory, 3);
                            if (focusTile != null)
                            {
                                FSLogger.InfoC("found tile : %s1", focusSystemTile);
                                break;
                            }
                        }
                    }
                }
            }

            return focusTile;
        }

        /// <summary>
        /// Always returns true. A found tile is sent with the flag false; when none is found the
        /// flag is true and the tile is null, which OnViewEvent also passes on as "no tile".
        /// </summary>
        private bool SetFocusToPartial(string focusSystem, string focusSystemLayer = null, string focusSystemTile = null)
        {
            using (new CheckTime("SetFocusToPartial"))
            {
                Tile focusTile = FindFocusTile(focusSystem, focusSystemLayer, focusSystemTile, GUIDef.PARTIAL_UI_LAUNCHER_ID);

                if (focusTile != null)
                {
                    FSLogger.DebugC("SetFocusToPartial focusTile = %s1", focusTile.ID);
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PARTIALUI, new ViewEventArgs(false, focusTile));
                    return true;
                }
                else
                {
                    FSLogger.ErrorC("focusTile is null");
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PARTIALUI, new ViewEventArgs(true, focusTile));
                    return true;
                }
            }
        }

        /// <summary>
        /// Always returns true. directFocus sends the system root tile at once; otherwise
        /// FindFocusTile picks a tile, and the flag becomes true when none is found, as in
        /// SetFocusToPartial.
        /// </summary>
        private bool SetFocusToSystem(bool directFocus, string focusSystem, string focusSystemLayer = null, string focusSystemTile = null)
        {
            using (new CheckTime("SetFocusToSystem"))
            {
                if (directFocus)
                {
                    Tile focusTile = NewPageModel.GetInstance().GetTile(focusSystem, GUIDef.SYSTEM_TILE_ID);

                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SYSTEM, new ViewEventArgs(false, focusTile));
                    return true;
                }
                else
                {
                    Tile focusTile = FindFocusTile(focusSystem, focusSystemLayer, focusSystemTile, GUIDef.SYSTEM_TILE_ID);
                    if (focusTile != null)
                    {
                        FSLogger.DebugC("SetFocusToSystem focusTile = %s1", focusTile.ID);
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SYSTEM, new ViewEventArgs(false, focusTile));
                        return true;
                    }
                    else
                    {
                        FSLogger.ErrorC("focusTile is null");
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SYSTEM, new ViewEventArgs(true, focusTile));
                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// Routes a key name from an EVENT_KEY to a system or partial UI focus request. Source and
        /// settings keys may first be intercepted by the password check, which returns false while
        /// the check runs. Unknown keys return false, which OnViewEvent logs as a failed event.
        /// </summary>
        private bool OnKeyEvent(string key, string focusTile = null)
        {
            FSLogger.InfoC("OnKeyEvent, key : %s1", key);

            switch (key)
            {
                case "source_key":
                    {
                        if (ShowPasswordVerificationWidget(key, focusTile))
                        {
                            return false;
                        }
                        return SetFocusToSystem(false, GUIDef.SOURCE_TILE_ID, "s/source.layer", focusTile);
                    }
                case "no_sign_popup":
                    {
                        return SetFocusToSystem(false, GUIDef.SOURCE_TILE_ID, "s/source.layer", focusTile);
                    }
                case "quick_source":
                    {
                        return SetFocusToPartial(GUIDef.SOURCE_TILE_ID, "s/source.layer", focusTile);
                    }
                case "quick_setting":
                case "multiview_key":
                    {
                        // Without a tile ID no lookup is made and partial UI gets a null tile with
                        // the flag true.
                        Tile partialTile = string.IsNullOrEmpty(focusTile) ? null : NewPageModel.GetInstance().GetTile(focusTile, GUIDef.PARTIAL_UI_LAUNCHER_ID);
                        return ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PARTIALUI, new ViewEventArgs(true, partialTile));
                    }
                case "settings":
                    {
                        if (ShowPasswordVerificationWidget(key, focusTile))
                        {
                            return false;
                        }
                        return SetFocusToSystem(false, GUIDef.SETTING_TILE_ID, "s/setting.layer", focusTile);
                    }
                case "androidmenu_key":
                case "quicksetting_key":
                    {
                        // These keys always open the settings layer at its own priority focus,
                        // ignoring any tile ID.
                        return SetFocusToSystem(false, GUIDef.SETTING_TILE_ID, "s/setting.layer");
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// On Android TV in kids mode (vconf value "1") with the launcher shown, source and
        /// settings keys go through the password verification service instead of moving focus; the
        /// requested tile is kept in focusTileAOT for the callback. Returns true only when the
        /// service was invoked; a service that is not ready, any other key or any other mode
        /// returns false so the caller moves focus directly.
        /// </summary>
        private bool ShowPasswordVerificationWidget(string key, string focusTile)
        {
            FSLogger.InfoC("");

            if (GUIDef.ANDROID_TV_FLAG)
            {
                const string keyKidModeCN = "db/cnmedia/kids_mode";
                string isKidMode = Vconf.GetString(keyKidModeCN);
                if (isKidMode == "1")  // Is Kid Mode
                {
                    if(CurrentState.GetShowModeState(CurrentState.CurrentMode) == ShowModeState.STATE_SHOWN && CurrentState.Shown)
                    {
                        focusTileAOT = focusTile;
                        if (Singleton<Tizen.TV.Service.CoBA.Core.ServiceManager>.GetInstance().IsServiceReady("CNShowPasswordVerificationWidget"))
                        {
                            switch (key)
                            {
                                case "source_key":
                                    Dictionary<string, string> sourceArgs = new Dictionary<string, string>
                                    {
                                        { "callbackId", "FocusToSource" }
                                    };
                                    Singleton<Tizen.TV.Service.CoBA.Core.ServiceManager>.GetInstance().InvokeService("CNShowPasswordVerificationWidget", sourceArgs, OnSourceCallback);
                                    return true;
                                case "settings":
                                    Dictionary<string, string> settingArgs = new Dictionary<string, string>
                                    {
                                        { "callbackId", "FocusToSetting" }
                                    };
                                    Singleton<Tizen.TV.Service.CoBA.Core.ServiceManager>.GetInstance().InvokeService("CNShowPasswordVerificationWidget", settingArgs, OnSettingCallback);
                                    return true;
                            }
                        }
                        else
                        {
                            FSLogger.Error("launch CNShowPasswordVerificationWidget service is not ready");
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Service callback for the source key: completes the focus move that was held back, then
        /// clears the stored tile.
        /// </summary>
        public void OnSourceCallback(object obj)
        {
            SetFocusToSystem(false, GUIDef.SOURCE_TILE_ID, "s/source.layer", focusTileAOT);
            focusTileAOT = null;
        }

        public void OnSettingCallback(object obj)
        {
            SetFocusToSystem(false, GUIDef.SETTING_TILE_ID, "s/setting.layer", focusTileAOT);
            focusTileAOT = null;
        }

        public void ShowToastPopupState()
        {
            fullView?.ShowToastPopupState();
        }

        /// <summary>
        /// Forwards directly to fullView, so it must not be called before Start or after Stop.
        /// </summary>
        public void RequestPreloading(bool start, bool forced = false)
        {
            FSLogger.DebugC("RequestPreloading = %s1, %s2", start ? "T" : "F", forced ? "T" : "F");
            fullView.RequestPreloading(start, forced);
        }

        /// <summary>
        /// One attempt to move to the entity's tile. On success, dummy focus is dropped, any retry
        /// timer is stopped and the loading indicator is removed.
        /// </summary>
        private bool TryRequesetMove(BPI.Entity entity, bool timeout)
        {
            if (fullView.RequestMove(NewPageModel.GetInstance().GetTile(entity), timeout))
            {
                FSLogger.InfoC("RequsetMove");
                GUIDef.DUMMY_FOCUS = false;
                retryRequsetMoveTimer?.Stop();
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_ONSELECT_LOADING, null);// BPI create call twice.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves to an entity's tile, retrying every 300 ms if the view cannot do it yet. Returns
        /// true only if the first attempt succeeded; false means a retry is running with the
        /// loading indicator shown. An older retry timer is disposed first, so only the latest
        /// request retries.
        /// </summary>
        public bool RequestMove(BPI.Entity entity, bool timeout = false)
        {
            if (!TryRequesetMove(entity, timeout))
            {
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SHOW_ONSELECT_LOADING, null);
                if (retryRequsetMoveTimer != null)
                {
                    EraseUtil.DisposeAndEraseTimer(ref retryRequsetMoveTimer);
                }
                retryRequsetMoveTimer = new Timer(300);
                int count = 0;
                retryRequsetMoveTimer.Tick += (object source, Timer.TickEventArgs e) =>
                {
                    // count is incremented before each attempt, so six failed retries (count 6,
                    // about 1.8 s) end the retries; if the launcher is shown, focus then falls
                    // back to the page.
                    count++;
                    if (TryRequesetMove(entity, timeout))
                    {
                        return false;
                    }
                    else if (count > 5)
                    {
                        if (CurrentState.Shown)
                        {
                            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, true);//DP-on, launcher focused, kill .......... kill before ready. so reset focus
                        }
                        return false;
                    }
                    return true;
                };
                retryRequsetMoveTimer.Start();

                return false;
            }
            return true;
        }

        /// <summary>
        /// Setting menuRequested first tells the TOOLMENU transition that follows that this menu
        /// came from a request, so no HOME_OR_MENU_KEY event is sent for it.
        /// </summary>
        public bool RequestMenu(BPI.Entity entity)
        {
            menuRequested = true;

            bool result = fullView.RequestMenu(NewPageModel.GetInstance().GetTile(entity));

            if (launcherToast != null)
            {
                fullView.ShowLauncherToastPopup(launcherToast);
                launcherToast = null;
            }

            return result;
        }

        /// <summary>
        /// Cancel and Finish end move mode and reset the focus direction to forward; MODE_REORDER
        /// starts it; any other mode is ignored.
        /// </summary>
        private void MoveModeUpdated(MoveMode moveMode)
        {
            FSLogger.DebugC("%s1", FSLogger.GetEnumName(moveMode));
            switch (moveMode)
            {
                case MoveMode.Cancel:
                case MoveMode.Finish:
                    {
                        CurrentState.CurrentFocusDirection = FocusMoveDirection.FORWARD;
                        CurrentState.MovingState = false;
                        fullView.OnMoveModeChanged(false);
                        break;
                    }
                case MoveMode.MODE_REORDER:
                    {
                        CurrentState.MovingState = true;
                        fullView.OnMoveModeChanged(true);
                        break;
                    }
            }
        }

        public void HandlePartialKey(string entryPoint, ShowMode mode = ShowMode.PartialUI)
        {
            fullView.HandlePartialKey(entryPoint, mode);
        }

        public void OnItemClick(Tile tile)
        {
            fullView.OnItemClick(tile);
        }

        /// <summary>
        /// Entry point for view events sent through ViewEventHandler. Focus events that arrive
        /// while GUIDef.DUMMY_FOCUS is set are stored for WindowFocusChanged instead of being
        /// handled. result starts true and becomes false for unknown events or a failed key; early
        /// returns skip the final log.
        /// </summary>
        public bool OnViewEvent(ViewEvent e, ViewEventArgs args)
        {
            FSLogger.InfoC("event=%s1", FSLogger.GetEnumName(e));
            bool result = true;

            switch (e)
            {
                case ViewEvent.EVENT_SHOW: //just for window show
                {
                    fullView.OnShow(true);
                    break;
                }
                case ViewEvent.EVENT_HIDE:
                {
                    // A shown launcher runs the full Hide sequence; an already hidden one only
                    // tells the view. Preloading is requested in both cases.
                    if (CurrentState.Shown)
                    {
                        Hide();
                    }
                    else
                    {
                        fullView.OnHide();
                    }

                    RequestPreloading(true, false);
                    break;
                }
                case ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR:
                {
                    if (GUIDef.DUMMY_FOCUS)
                    {
                        // Held back; a later request of any focus kind replaces this one.
                        initFocusViewEvent = ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR;
                        initFocusViewEventArgs = args;
                    }
                    else
                    {
                        fullView.SetFocusToSideBar((string)args.param1, (bool)(args.param2 ?? true));
                    }
                    break;
                }
                case ViewEvent.EVENT_SET_FOCUS_TO_PAGE:
                {
                    if (GUIDef.DUMMY_FOCUS)
                    {
                        initFocusViewEvent = ViewEvent.EVENT_SET_FOCUS_TO_PAGE;
                        initFocusViewEventArgs = args;
                    }
                    else
                    {
                        // In maintenance mode page focus is redirected to the sidebar source tile
                        // and the event reports false.
                        if (GUIDef.MAINTENANCE_MODE)
                        {
                            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR, GUIDef.SOURCE_TILE_ID);
                            return false;
                        }
                        else if (args.param1 is SetFocusToPageType type)
                        {
                            if (args.param2 is bool focusToDefault)
                            {
                                fullView.SetFocusToPage(type, null, true, focusToDefault);
                            }
                            else
                            {
                                fullView.SetFocusToPage(type, (string)args.param2, string.IsNullOrWhiteSpace((string)args.param2) ? true : false);
                            }
                        }
                        else
                        {
                            if ((bool?)args.param1 ?? false)
                            {
                                fullView.SetFocusToPage(SetFocusToPageType.SFP_DPADKEY, (string)args.param2, string.IsNullOrWhiteSpace((string)args.param2) ? true : false);
                            }
                            else
                            {
                                fullView.SetFocusToPage(SetFocusToPageType.SFP_TILEID, (string)args.param2, string.IsNullOrWhiteSpace((string)args.param2) ? true : false);
                            }
                        }
                    }
                    break;
                }
                case ViewEvent.PopFocus:
                {
                    PopFocus();
                    break;
                }
                case ViewEvent.EVENT_DO_FOCUS_TRANSITION:
                {
                    // Immersive banner is started directly; every other transition expects a
                    // FocusState in param1.
                    if (args.param1 is FocusType && (FocusType)args.param1 == FocusType.IMMERSIVE_BANNER)
                    {
                        fullView.StartImmersiveBanner();
                    }
                    else
                    {
                        if(args.param1 is MenuState state)
                        {
                            if (state.Type == FocusType.TOOLMENU)
                            {
                                if(!menuRequested)
                                {
                                    GUIDef.SendBpiEvent(BPIEvent.EVENT_HOME_OR_MENU_KEY);
                                }
                                menuRequested = false;
                            }
                        }
                        DoFocusTransition((FocusState)args.param1);
                    }
                    break;
                }
                case ViewEvent.EVENT_STOP_FOCUS_TRANSITION:
                {
                    if (args.param1 is FocusType && (FocusType)args.param1 == FocusType.IMMERSIVE_BANNER)
                    {
                        fullView.StopImmersiveBanner();
                    }
                    break;
                }
                case ViewEvent.EVENT_MOVEMODE_UPDATED:
                {
                    MoveModeUpdated((MoveMode)args.param1);
                    break;
                }
                case ViewEvent.EVENT_SHOW_ONSELECT_LOADING:
                {
                    CurrentState.ShowLoading = true;
                    LoadingTimer.Stop();
                    Tile visibleTile = (Tile)args.param1;
                    fullView.ShowOnSelectLoading(visibleTile);
                    
                    if (args.param2 != null && (int)args.param2 > 0)
                    {
                        LoadingTimer.Interval = (uint)((int)args.param2 * 1000); // Arg is second.
                    }
                    else
                    {
                        LoadingTimer.Interval = 10000;
                    }
                    LoadingTimer.Start();
                    break;
                }
                case ViewEvent.EVENT_HIDE_ONSELECT_LOADING:
                {
                    CurrentState.ShowLoading = false;
                    LoadingTimer.Stop();
                    fullView.HideOnSelectLoading();
                    break;
                }
                case ViewEvent.EVENT_PAGE_CHANGED:
                {
                    // param1 is either a parsed JSON object or a JSON string; both go to the same
                    // view method.
                    if (args.param1 is JObject)
                    {
                        fullView.PageChanged((JObject)args.param1);
                    }
                    else
                    {
                        fullView.PageChanged((string)args.param1);
                    }
                    break;
                }
                case ViewEvent.EVENT_SET_FOCUS_TO_SYSTEM:
                {
                    if (GUIDef.DUMMY_FOCUS)
                    {
                        initFocusViewEvent = ViewEvent.EVENT_SET_FOCUS_TO_SYSTEM;
                        initFocusViewEventArgs = args;
                    } 
                    else
                    {
                        // The system view model is synced before focusing it, so the chosen tile
                        // matches current data; a null tile in param2 is flagged in the third
                        // argument.
                        Singleton<ViewPluginDataController>.GetInstance().SyncSystemViewModel();
                        fullView.SetFocusToSystem((bool?)args.param1 ?? false, (Tile)args.param2, args.param2 is null);
                    }
                    break;
                }
                case ViewEvent.EVENT_SET_FOCUS_TO_PARTIALUI:
                {
                    if (GUIDef.DUMMY_FOCUS)
                    {
                        initFocusViewEvent = ViewEvent.EVENT_SET_FOCUS_TO_PARTIALUI;
                        initFocusViewEventArgs = args;
                    }
                    else
                    {
                        Singleton<ViewPluginDataController>.GetInstance().SyncSystemViewModel();
                        fullView.SetFocusToPartialUI((bool?)args.param1 ?? false, (Tile)args.param2, args.param2 is null);
                    }
                    break;
                }
                case ViewEvent.EVENT_HIDE_PARTIALUI:
                {
                    fullView.HidePartialUI();
                    break;
                }
                case ViewEvent.EVENT_POPUP_VISIBLE:
                {
                    FSLogger.ErrorC("visible = %s1 %s2", (bool)args.param1 ? "T" : "F", GUIDef.DUMMY_FOCUS ? "T" : "F");
                    // param1 says whether a popup became visible and param2 its dim type. A hidden
                    // popup pops focus back to the state recorded when it appeared.
                    if ((bool)args.param1)
                    {
                        // A popup during boot that covers a held-back page focus records Page as
                        // its return state, with the default-focus flag read from whichever of the
                        // two page-focus argument forms was stored.
                        if (GUIDef.DUMMY_FOCUS && initFocusViewEvent == ViewEvent.EVENT_SET_FOCUS_TO_PAGE )
                        {
                            bool default_focus = initFocusViewEventArgs.param1 is SetFocusToPageType
                                ? (initFocusViewEventArgs.param2 is bool bootDefault && bootDefault)
                                : (bool)(initFocusViewEventArgs.param1 ?? false);
                            FSLogger.DebugC("boot popup case default:%s1", default_focus ? "T" : "F");
                            DoFocusTransition(new PopupState(FocusType.Page, (DimType)args.param2, default_focus));
                        }
                        else
                        {
                            // Otherwise the popup returns to the focus type CurrentState names
                            // when it closes.
                            DoFocusTransition(new PopupState(CurrentState.ReturnFocusType(), (DimType)args.param2));
                        }
                    }
                    else
                    {
                        PopFocus();
                    }
                    break;
                }
                case ViewEvent.EVENT_LOAD_MAINTENANCEVIEW:
                {
                    if (GUIDef.MAINTENANCE_MODE)
                    {
                        // The maintenance page gets a JSON map of colour chip names, each falling
                        // back to a second chip when the first is missing from the table; it is
                        // sent as a page change and the event reports false.
                        if (maintenanceModeExtension == null)
                        {
                            JsonMapPair mc = new JsonMapPair();
                            mc.Add("sidebar_colorchip", ColorChipTable.Instance.ExistColorChip("CC_Home_BG_Side_Home") ? "CC_Home_BG_Side_Home" : "CC_BG1298");
                            mc.Add("sidebar_spread_colorchip", ColorChipTable.Instance.ExistColorChip("CC_Home_BG_Side_Black") ? "CC_Home_BG_Side_Black" : "CC_BG1198");

                            fullView.PageChanged(mc.ToJsonString());
                            mc.Dispose();
                        }

                        return false;
                    }

                    string currentTile = (string)args.param1;
                    bool shouldHideSideBar = (bool?)args.param2 ?? false;

                    // A missing tile ID falls back to the sidebar's default focus tile.
                    if (string.IsNullOrEmpty(currentTile))
                    {
                        currentTile = Singleton<ViewPluginDataController>.GetInstance().GetSidebarDefaultFocus();
                    }

                    fullView.SwitchPage(currentTile, shouldHideSideBar, callByResume);

                    // Hiding the sidebar shows the loading indicator with a 10 s timeout and then
                    // sends the HideSideBar command back through this handler.
                    if (shouldHideSideBar)
                    {
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SHOW_ONSELECT_LOADING, new ViewEventArgs(null, 10));
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, new ViewEventArgs("HideSideBar", null));
                    }
                    break;
                }
                case ViewEvent.EVENT_KEY:
                {
                    // The system view model is synced before the key is routed, as OnKeyEvent
                    // looks up tiles in it.
                    Singleton<ViewPluginDataController>.GetInstance().SyncSystemViewModel();
                    result = OnKeyEvent((string)args.param1, (string)args.param2);
                    break;
                }
                case ViewEvent.EVENT_HIDE_SIDEBAR:
                {
                    // Despite its name this event carries a command name in param1 and an optional
                    // string value in param2.
                    string command = (string)args.param1;
                    string value = (string)args.param2;
                    switch (command)
                    {
                        case "ShowToastPopup":
                            if (value != null && value is string)
                            {
                                string msg = value as string;
                                // Only these two message IDs produce a toast; the first is shown
                                // for 1500 ms, the second with the default duration, and any other
                                // message is ignored.
                                if (msg == "TV_SID_HOME_CCDEC_PREPARING_TRY_AGAIN_LATER")
                                {
                                    var model = new ToastPopup(ResourceTts.Text(ResourceTts.TextType.HomePreparingTryAgain), ToastPopup.Type.TOAST_1LINE, ToastPopup.Position.TOP, 1500);
                                    Singleton.Resolve<WidgetManager>().ShowToastPopup(model);
                                }
                                if (msg == "TV_SID_HOME_CCJAN_EDIT_LIST_PRESS_HOLD_SELECT_BUTTON")//COB-2230
                                {
                                    var model = new ToastPopup(ResourceTts.Text(ResourceTts.TextType.EditListPressHoldSelectButton), ToastPopup.Type.TOAST_1LINE, ToastPopup.Position.TOP);
                                    Singleton.Resolve<WidgetManager>().ShowToastPopup(model);
                                }
                            }
                            break;
                        case "HideToastPopup":
                            Singleton.Resolve<WidgetManager>().HideToastPopup();
                            break;
                        case "Dim":
                            // Only One Out-Show UI can control DIM because of changed UX.
                            // DIM_SIDEBAR ID has been removed.
                            fullView.OnDimStateChanged(value == "On");
                            break;
                        case "HideSideBar":
                            fullView.HideSideBar(true, false);// other server's approach in order to do DO_FOCUS_TRANSITION.
                            break;
                        case "BreakEventManager":
                            // Only "False" clears the flag; any other value, including null, sets
                            // it.
                            breakEventManager = value == "False" ? false : true;
                            if(breakEventManagerResetTimer == null)
                            {
                                breakEventManagerResetTimer = new Timer(1000);

                                breakEventManagerResetTimer.Tick += (object source, Timer.TickEventArgs te) =>
                                {
                                    breakEventManager = false;
                                    FSLogger.InfoC("BreakEventManager[F]");
                                    return false;
                                };
                            }

                            // Every command restarts the reset timer from scratch; while set, the
                            // value is parsed as the interval in ms, e.g. "2500" clears the flag
                            // 2.5 s later.
                            breakEventManagerResetTimer.Stop();
                            if(breakEventManager)
                            {
                                uint i = 1000;
                                try
                                {
                                    uint.TryParse(value, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture, out i); 
                                }
                                catch
                                {
                                    // 1000 default
                                    i = 1000;
                                }
                                breakEventManagerResetTimer.Interval = i;
                                breakEventManagerResetTimer.Start();
                            }

                            FSLogger.InfoC("BreakEventManager[%s1], interval[%d1]", breakEventManager ? "T" : "F", (long)breakEventManagerResetTimer.Interval);
                            break;
                        case "DPI06Finished":
                            // request to edenview at coldboot
                            FSLogger.InfoC("dPI06Finished");
                            // Read by CheckDPI06 on its next tick, which then ends the boot wait.
                            dPI06Finished = true;
                            break;
                        default:
                            break;
                    }
                    break;
                }
                case ViewEvent.EVENT_REQUEST_PRELOADING:
                {
                    // Both parameters are unboxed as bool, so the sender must supply both.
                    RequestPreloading((bool)args.param1, (bool)args.param2);
                    break;
                }
                default:
                    result = false;
                    break;
            }

            if (!result)
            {
                FSLogger.ErrorC("event=%s1 is failed.", FSLogger.GetEnumName(e));
            }
            else
            {
                FSLogger.DebugC("ret=%s1", result ? "TRUE" : "FALSE");
            }

            return result;
        }

    }
}
