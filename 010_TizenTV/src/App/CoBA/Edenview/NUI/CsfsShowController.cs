/*
 * Decides whether the first-screen window is shown, raised or hidden for each app control, and
 * tells a listener through the WindowVisible event. CheckShowStatus turns the app-control keys,
 * boot context and device state into a ShowStatus, and OnAppControlReceived acts on it.
 * OnPowerChange keeps a standby flag that sends standby shows down a delayed path through
 * ShowAfterInterval and ForceToShow. Empty trigger files mark first-screen progress, and their
 * presence makes later triggers do nothing. The ambient mode is read on a thread started by the
 * constructor and joined only when CheckShowStatus needs it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Manager;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.Application;
using Tizen.TV.System;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Core.RPC.WMGR.Provider;
using Tizen.TV.FLUX;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Broadcast;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.NUI;
using static Tizen.Tracer;

using Config = Tizen.TV.System.Config;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public class CsfsShowController
    {
        /// <summary>
        /// Raised with (visible, keepVisible) by SetWindowVisible, and is the only path by which
        /// Show and Hide reach the window owner.
        /// </summary>
        internal event Action<bool, bool> WindowVisible;

        /// <summary>
        /// Milliseconds, logged by the done-trigger thread as the CSFS done delay.
        /// </summary>
        private static readonly int CSFS_DONE_DELAY = 5000;
        /// <summary>
        /// Milliseconds the standby show path waits in ShowAfterInterval before it posts
        /// ForceToShow.
        /// </summary>
        private static readonly int STANDBY_SHOW_DELAY = 1000;        
        /// <summary>
        /// True until OnAppControlReceived finishes a call, so together with a missing done trigger
        /// it marks a cold boot in CheckShowStatus.
        /// </summary>
        private bool isFirstAppControl = true;
        /// <summary>
        /// Set on a Standby power change and cleared on On; it routes Show to the standby path and
        /// gates ForceToShow.
        /// </summary>
        private bool isStanbyMode = false;
        /// <summary>
        /// Set when a delayed standby show is scheduled and cleared after it is posted, so repeated
        /// app controls schedule at most one at a time.
        /// </summary>
        private bool waitingStandByShow = false;
        /// <summary>
        /// Stays Mode0 until the background thread stores the value read from Deviced.
        /// </summary>
        private AmbientMode ambientMode = AmbientMode.Mode0;
        /// <summary>
        /// Joined and then set to null in CheckShowStatus, so any later bg_launch cold boot skips
        /// the join.
        /// </summary>
        private Thread checkAmbientModeThread = null;

        /// <summary>
        /// Reads the ambient mode on its own thread so the constructor does not block on Deviced.
        /// </summary>
        public CsfsShowController()
        {
            checkAmbientModeThread = new Thread(CheckAmbientMode);
            checkAmbientModeThread.Start();
        }

        ~CsfsShowController()
        {
            
        }

        /// <summary>
        /// Runs on checkAmbientModeThread; its result is read only after that thread has been
        /// joined.
        /// </summary>
        private void CheckAmbientMode()
        {
            ambientMode = Deviced.GetAmbientMode();
        }

        /// <summary>
        /// Only Standby and On are handled; any other state leaves every flag as it is.
        /// </summary>
        public void OnPowerChange(FSPowerManager.State curState, FSPowerManager.State prevState)
        {
            switch (curState)
            {
                case FSPowerManager.State.Standby:
                    FSLogger.ErrorC("CurState: %s1", FSLogger.GetEnumName(curState));
                    isStanbyMode = true;
                    break;
                // CurrentState.IsInstantOn is set to true when CSFS autostart is enabled (value 1)
                // and is never cleared here.
                case FSPowerManager.State.On:
                    int isInstantOn = 0;
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CSFS_AUTOSTART_ENABLE, out isInstantOn);
                    if(isInstantOn == 1)
                        CurrentState.IsInstantOn = true;
                    isStanbyMode = false;
                    // A wakeup by the ambient key hides the window, leaving the screen to the
                    // disclaimer.
                    PowerWakeupReason wakeupReason = Deviced.DevicePowerGetWakeupReason();
                    FSLogger.ErrorC("CurState: %s1 / WakeupReason: %s2", FSLogger.GetEnumName(curState), FSLogger.GetEnumName(wakeupReason));
                    if (wakeupReason == PowerWakeupReason.WAKEUP_ID_KEY_BT_AMBIENT)
                    {
                        // To disclaimer which does not need GL
                        SetWindowVisible(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs on a parallel task; obj.userdata holds the delay in milliseconds and obj.param
        /// holds the {visible, keepVisible} pair.
        /// </summary>
        private void ShowAfterInterval(object param)
        {
            FSLogger.ErrorC("ShowAfterInterval");
            FSEventManager.Object obj = (FSEventManager.Object)param;
            int interval = (int)obj.userdata;
            // Blocks only this worker, for example 1000 ms when scheduled by OnAppControlReceived.
            global::System.Threading.Thread.Sleep(interval);
            // Posts ForceToShow through FSEventManager, which re-checks the power state once the
            // delay has passed.
            FSEventManager.Send<FSEventManager.Object>(ForceToShow, obj);
            // Cleared only after the send, so an app control that arrives during the wait does not
            // schedule a second show.
            waitingStandByShow = false;
        }

        /// <summary>
        /// Acts only while still in standby and not yet in normal power, so a delayed show is
        /// dropped if the TV woke up in the meantime.
        /// </summary>
        private void ForceToShow(FSEventManager.Object obj)
        {
            if (!isStanbyMode)
            {
                return;
            }

            PowerState powerState = Deviced.DevicePowerGetState();
            if (powerState == PowerState.Normal)
            {
                FSLogger.InfoC("Power is already %s1 -> Skip ForceToShow", FSLogger.GetEnumName(powerState));
                return;
            }
            // Element 0 is visible and element 1 is keepVisible, in the order ShowAfterInterval
            // was given them.
            bool visible = (bool)((object[])obj.param)[0];
            bool keepVisible = (bool)((object[])obj.param)[1];
            FSLogger.ErrorC("ForceToShow %s1, %s2", (visible ? "TRUE" : "FALSE"), (keepVisible ? "TRUE" : "FALSE"));
            SetWindowVisible(visible, keepVisible);
        }

        /// <summary>
        /// Re-checks the disclaimer, then creates the done trigger unless usingWaitSystem is true.
        /// </summary>
        public void ShowFinished(bool usingWaitSystem = false)
        {
            Singleton<Disclaimer>.GetInstance().CheckDisclaimerRevised();
            if (!usingWaitSystem)
            {
                TriggerFirstScreenDone();
            }
        }

        /// <summary>
        /// Does nothing if the file exists; otherwise it sets the shared vconf flag to 1 and then
        /// creates the file.
        /// </summary>
        public void CreateFirstscreenFile(string filename)
        {
            try
            {
                if (File.Exists(filename))
                {
                    FSLogger.ErrorC("File.Exists[%s1]", filename);
                    return;
                }
                // A failure to set the vconf flag is only logged, so the file is still created.
                try
                {
                    FSLogger.ErrorC("set share_firstscreen_done");
                    Vconf.SetInt("memory/eden/share_firstscreen_done", 1);
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC(e.Message);
                }
                CreateFile(filename);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Returns at once if the done trigger exists; otherwise a named thread traces the event
        /// and creates the file with the vconf flag.
        /// </summary>
        public void TriggerFirstScreenDone()
        {
            // Checked before the thread starts, and CreateFile checks again on the thread, so a
            // repeated call never rewrites an existing trigger.
            if (File.Exists(GlobalsConst.FIRSTSCREEN_DONE_TRIGGER))
            {
                FSLogger.ErrorC("File.Exists[%s1]", GlobalsConst.FIRSTSCREEN_DONE_TRIGGER);
                return;
            }
            Thread t = new Thread(arg =>
            {
                FSThread.SetName("TriggerFSDone");
                FSLogger.InfoC("Wait for CSFS Done %d1", CSFS_DONE_DELAY);
                Tracer.TraceValue(TraceLogic.EDENVIEW, "CSFS/firstscreen done");
                CreateFirstscreenFile(GlobalsConst.FIRSTSCREEN_DONE_TRIGGER);
            });
            t.Start();
        }

        /// <summary>
        /// Creates an empty marker file; an existing file is left untouched, and any exception is
        /// logged rather than thrown.
        /// </summary>
        private void CreateFile(string filename)
        {
            try
            {
                if (File.Exists(filename))
                {
                    FSLogger.ErrorC("File.Exists[%s1]", filename);
                    return;
                }

                FSLogger.CheckTimeC(filename);
                // FileMode.Create, so the file is empty even if another caller created it after
                // the check.
                Stream textFile = File.Open(filename, global::System.IO.FileMode.Create);
                // The writer writes nothing; disposing it closes the underlying stream, which
                // leaves a zero-length file on disk.
                using (BinaryWriter sw = new BinaryWriter(textFile))
                {
                }
                FSLogger.InfoC("%s1 is generated", filename);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Same pattern as TriggerFirstScreenDone but for the ready trigger, without setting the
        /// vconf flag.
        /// </summary>
        public void TriggerFirstScreenReadyDone()
        {
            if (File.Exists(GlobalsConst.FIRSTSCREEN_READY_TRIGGER))
            {
                FSLogger.ErrorC("File.Exists[%s1]", GlobalsConst.FIRSTSCREEN_READY_TRIGGER);
                return;
            }
            Thread t = new Thread(arg =>
            {
                FSThread.SetName("TriggerFSReadyDone");
                Tracer.TraceValue(TraceLogic.EDENVIEW, "CSFS/firstscreen ready done");
                CreateFile(GlobalsConst.FIRSTSCREEN_READY_TRIGGER);
            });
            t.Start();
        }

        /// <summary>
        /// Returns true only for Show, including a Show that is delayed or sent straight to the
        /// window in standby. A Show blocked by orientation returns false.
        /// </summary>
        public bool OnAppControlReceived(AppControlEventArgs e)
        {
            ShowStatus status = CheckShowStatus(e);
            bool ret = false;
            switch (status)
            {
                case ShowStatus.Show:
                    // In standby, the poweroffmode vconf value decides whether the panel
                    // orientation must match: "current" accepts any rotation.
                    if (isStanbyMode)
                    {
                        string powerOffMode = Vconf.GetString("db/portland/poweroffmode");
                        if (!powerOffMode.Equals("current"))
                        {
                            // Passive
                            int rotation = 0;
                            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DISPLAY_ROTATION_STATE, out rotation);
                            FSLogger.InfoC("powerOffMode=%s1, rotationState(0or2:portrait,1or3:landscape)=%d1", powerOffMode, rotation);
                            // Rotation 0 or 2 is portrait and 1 or 3 is landscape; for example
                            // "portrait" with rotation 1 returns false. Any other mode string
                            // accepts every rotation.
                            if ((powerOffMode.Equals("portrait") && (rotation != 0 && rotation != 2))
                                || (powerOffMode.Equals("landscape") && !(rotation == 1 || rotation == 3)))
                            {
                                FSLogger.ErrorC("Don't show CSFS by StandbyMode");
                                // This early return skips clearing isFirstAppControl.
                                return ret;
                            }
                        }
                        FSLogger.ErrorC("Show CSFS by StandbyMode");

                        // AOV launches show immediately with keepVisible; other callers go through
                        // the delayed ForceToShow path.
                        if (e.CallerAppId == GlobalsConst.AOV_APP_ID)
                        {
                            FSLogger.ErrorC("aov launch");
                            SetWindowVisible(true, true);
                        }
                        else
                        {
                            if (!waitingStandByShow)
                            {
                                waitingStandByShow = true;
                                // The lambda ignores its argument and passes {true, true}, so the
                                // delayed show keeps the window visible.
                                FSParallelThread.Task((object o) =>
                                {
                                    ShowAfterInterval(new FSEventManager.Object(STANDBY_SHOW_DELAY, new object[] { true, true }));
                                    return null;
                                }, null, false, 5000);
                            }
                        }
                    }
                    else
                    {
                        SetWindowVisible(true);
                    }
                    ret = true;
                    break;
                // Raises the NUI window directly without raising WindowVisible, and ret stays
                // false.
                case ShowStatus.ShowOnly:
                    Window.Instance.Show();
                    break;
                case ShowStatus.Hide:
                    SetWindowVisible(false);
                    break;
                default: break;
            }
            // Reached for every status, including None, so only the first completed app control
            // can count as a cold boot by that rule.
            isFirstAppControl = false;
            FSLogger.ErrorC("CSFS Show Status %s1, ret %s2", FSLogger.GetEnumName(status), (ret ? "TRUE" : "FALSE"));
            return ret;
        }

        /// <summary>
        /// Every visibility change made by this class goes through here.
        /// </summary>
        private void SetWindowVisible(bool visible, bool keepVisible = false)
        {
            WindowVisible(visible, keepVisible);
            FSLogger.ErrorC("SetWindowVisible %s1, %s2", (visible ? "TRUE" : "FALSE"), (keepVisible ? "TRUE" : "FALSE"));
        }

        /// <summary>
        /// Starts true and is set again by bg_launch=enable; the first smarthub or apps key under
        /// no_raise_window consumes it.
        /// </summary>
        private bool appControlByHomeKey = true;

        /// <summary>
        /// Hide raises WindowVisible(false), Show raises true (or defers it in standby), ShowOnly
        /// raises the NUI window without the event, and None changes nothing.
        /// </summary>
        public enum ShowStatus
        {
            Hide,
            Show,
            ShowOnly,
            None,
        }

        /// <summary>
        /// Checks run in a fixed order and the first match returns, so moving a check changes which
        /// key wins. With a null appControl, all key checks are skipped and only the boot rules
        /// apply.
        /// </summary>
        public ShowStatus CheckShowStatus(AppControlEventArgs appControl = null)
        {
            using (CheckTime t1 = new CheckTime("CheckShowStatus"))
            {
                string entryPoint = null;
                if (appControl != null)
                {
                    // A multiview key on a device without multiview support hides at once, before
                    // any other key is looked at.
                    if (appControl.control?.ContainsKey(Globals.APP_CONTROL_ENTRY_POINT) ?? false)
                    {
                        entryPoint = appControl.control[Globals.APP_CONTROL_ENTRY_POINT];
                        if (entryPoint == "multiview_key" && !GUIDef.IsMultiViewSupport)
                        {
                            return ShowStatus.Hide;
                        }
                    }
                    // Only re-arms the home-key flag; it does not return, and bg_launch is read
                    // again in the cold-boot checks.
                    if ((appControl.control?.ContainsKey(Globals.APP_CONTROL_BG_LAUNCH) ?? false) &&
                        appControl.control[Globals.APP_CONTROL_BG_LAUNCH] == "enable")
                    {
                        appControlByHomeKey = true;
                    }
                    // With no_raise_window=enable, every path in this block returns, so the
                    // cold-boot and autostart checks never run for such app controls.
                    if ((appControl.control?.ContainsKey(Globals.APP_CONTROL_NO_RAISE_WINDOW) ?? false) &&
                    appControl.control[Globals.APP_CONTROL_NO_RAISE_WINDOW] == "enable")
                    {
                        FSLogger.InfoC("[Keep State] %s1 : %s2", Globals.APP_CONTROL_NO_RAISE_WINDOW, appControl.control[Globals.APP_CONTROL_NO_RAISE_WINDOW]);
                        // The pause key hides only when its value is non-blank; a blank value
                        // falls through.
                        if ((appControl.control?.ContainsKey(Globals.APP_CONTROL_PAUSE) ?? false))
                        {
                            FSLogger.ErrorC("[Hide] by %s1", appControl.control[Globals.APP_CONTROL_PAUSE]);
                            if (!string.IsNullOrWhiteSpace(appControl.control[Globals.APP_CONTROL_PAUSE]))
                            {
                                return ShowStatus.Hide;
                            }
                        }
                        // The presence of the livetv key alone keeps the current state, whatever
                        // its value.
                        if ((appControl.control?.ContainsKey(Globals.APP_CONTROL_LIVETV_ENABLE) ?? false))
                        {
                            FSLogger.ErrorC("[Keep State] by %s1:%s2", Globals.APP_CONTROL_LIVETV_ENABLE, appControl.control[Globals.APP_CONTROL_LIVETV_ENABLE]);
                            return ShowStatus.None;
                        }
                        if ((appControl.control?.ContainsKey(Globals.APP_CONTROL_ENTRY_POINT) ?? false) &&
                            (appControl.control[Globals.APP_CONTROL_ENTRY_POINT] == "smarthub_key"
                            || appControl.control[Globals.APP_CONTROL_ENTRY_POINT] == "apps_key"))
                        {
                            FSLogger.DebugC("appControlByHomeKey: %s1", appControlByHomeKey ? "T" : "F");
                            // The first home-key press after bg_launch relaunches this package
                            // with the same entry point and only raises the window; later presses
                            // return Show.
                            if (appControlByHomeKey)
                            {
                                appControlByHomeKey = false;
                                using (CheckTime t = new CheckTime("Launch for Exit BG State"))
                                {
                                    Dictionary<string, string> param1 = new Dictionary<string, string> { { Globals.APP_CONTROL_ENTRY_POINT, appControl.control[Globals.APP_CONTROL_ENTRY_POINT] } };
                                    AppLauncher.LaunchApp(Globals.PACKAGE_ID, param1, false);
                                }
                                return ShowStatus.ShowOnly;
                            }
                            else
                                return ShowStatus.Show;
                        }
                        // These entry points need the full Show; any other entry point, or none,
                        // gets ShowOnly.
                        if (appControl.control?.ContainsKey(Globals.APP_CONTROL_ENTRY_POINT) ?? false)
                        {
                            string entryPointValue = appControl.control[Globals.APP_CONTROL_ENTRY_POINT];
                            if ((entryPointValue == "multiview_key") ||
                                (entryPointValue == "androidmenu_key") ||
                                (entryPointValue == "quicksetting_key") ||
                                (entryPointValue == "quick_source") ||
                                (entryPointValue == "quick_setting"))
                            {
                                return ShowStatus.Show;
                            }
                        }
                        return ShowStatus.ShowOnly;
                    }
                    // From here on, the keys are checked only for app controls without
                    // no_raise_window=enable.
                    if (appControl.control?.ContainsKey(Globals.APP_CONTROL_RESET_CACHE) ?? false)
                    {
                        FSLogger.DebugC("reset_cache do not show first screen value: %s1", appControl.control[Globals.APP_CONTROL_RESET_CACHE]);
                        return ShowStatus.Hide;
                    }
                    if (appControl.control?.ContainsKey(Globals.APP_CONTROL_ENTRY_POINT) ?? false)
                    {
                        entryPoint = appControl.control[Globals.APP_CONTROL_ENTRY_POINT];
                        FSLogger.DebugC("entry_point : %s1", entryPoint);
                    }
                    // The keys checked in the next steps keep the state (None) when present;
                    // icon_updated needs "1" and no_show needs "true".
                    if (appControl.control?.ContainsKey(Globals.APP_CONTROL_CONNECTING_REQ) ?? false)
                    {
                        FSLogger.DebugC("[Keep State] Connecting requested by : %s1", appControl.control[Globals.APP_CONTROL_CONNECTING_REQ]);
                        return ShowStatus.None;
                    }
                    if ((appControl.control?.ContainsKey(Globals.APP_CONTROL_ICON_UPDATED) ?? false) &&
                        appControl.control[Globals.APP_CONTROL_ICON_UPDATED] == "1")
                    {
                        FSLogger.ErrorC("[Keep State] Receive %s1 from WAS.", Globals.APP_CONTROL_ICON_UPDATED);
                        return ShowStatus.None;
                    }
                    if ((appControl.control?.ContainsKey(Globals.APP_CONTROL_COMP_DISABLE) ?? false)
                               || (appControl.control?.ContainsKey(Globals.APP_CONTROL_COMP_ENABLE) ?? false))
                    {
                        FSLogger.ErrorC("[Keep State] Receive disable/enable_comp");
                        return ShowStatus.None;
                    }
                    if (appControl.control?.ContainsKey(Globals.APP_CONTROL_NO_SHOW) ?? false)
                    {
                        if (appControl.control[Globals.APP_CONTROL_NO_SHOW] == "true")
                        {
                            FSLogger.ErrorC("[Keep State] no_show : true");
                            return ShowStatus.None;
                        }
                    }
                    // A lower-show-below request raises the window only, whatever its value.
                    if (appControl.control?.ContainsKey("__K_EX_LOWER_SHOW_BELOW") ?? false)
                    {
                        FSLogger.ErrorC("[ShowOnly] Lower show below %s1", appControl.control["__K_EX_LOWER_SHOW_BELOW"]);
                        return ShowStatus.ShowOnly;
                    }
                    if (appControl.control?.ContainsKey(Globals.APP_CONTROL_PAUSE) ?? false)
                    {
                        FSLogger.ErrorC("[Hide] by %s1", appControl.control[Globals.APP_CONTROL_PAUSE]);
                        if (!string.IsNullOrWhiteSpace(appControl.control[Globals.APP_CONTROL_PAUSE]))
                        {
                            return ShowStatus.Hide;
                        }
                    }
                    // A resume with autostart disabled or a blank value keeps the state; otherwise
                    // it falls through to the boot rules and can end as Show.
                    if (appControl.control?.ContainsKey(Globals.APP_CONTROL_RESUME) ?? false)
                    {
                        FSLogger.ErrorC("[Show] by %s1", appControl.control[Globals.APP_CONTROL_RESUME]);
                        int csfsAutostart = 0;
                        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CSFS_AUTOSTART_ENABLE, out csfsAutostart);
                        FSLogger.ErrorC("auto_start = %d1", csfsAutostart);
                        if (csfsAutostart == 0 || string.IsNullOrWhiteSpace(appControl.control[Globals.APP_CONTROL_RESUME]))
                        {
                            return ShowStatus.None;
                        }
                    }
                }
                // A missing done trigger means the first screen has not finished since the file
                // was last removed.
                bool isFirstExecution = !File.Exists(GlobalsConst.FIRSTSCREEN_DONE_TRIGGER);
                FSLogger.DebugC("entryPoint :  %s1, isFirstExcution : %s2, isFirstAppControl : %s3",
                    entryPoint, (isFirstExecution ? "TRUE" : "FALSE"), (isFirstAppControl ? "TRUE" : "FALSE"));

                bool isLaunchByBootManager = (entryPoint != null && entryPoint == "booting");
                // For example, no trigger file and the first app control, or entry point
                // "cold_booting" at any time, both count as a cold boot.
                bool isColdboot = (isFirstExecution && isFirstAppControl) || (entryPoint != null && entryPoint == "cold_booting");
                // Only entry point "booting" counts as instant on here; CurrentState.IsInstantOn
                // is not read.
                bool isInstantOn = isLaunchByBootManager;

                // On a cold boot, a recent built-in web app in the background hides the window;
                // this Hide does not create the done trigger.
                if (isColdboot)
                {
                    try
                    {
                        IEnumerable<RecentApplicationInfo> recent = ApplicationManager.GetRecentApplications();
                        if (recent != null)
                        {
                            foreach (var info in recent)
                            {
                                // Matches by substring of the application ID, so several recent
                                // entries can be checked.
                                if (info.ApplicationId.Contains(GlobalsConst.PACKAGE_NAME_BUILTIN_WEB))
                                {
                                    ApplicationRunningContext ctx = null;
                                    try
                                    {
                                        using (ctx = new ApplicationRunningContext(info.ApplicationId))
                                        {
                                            if (ctx.State == ApplicationRunningContext.AppState.Background)
                                            {
                                                return ShowStatus.Hide;
                                            }
                                        }
                                    }
                                    catch (Exception e) { FSLogger.Error(e); }
                                    // Exceptions from a context are logged and the loop goes on to
                                    // the next entry.
                                    if (null == ctx)
                                    {
                                        FSLogger.DebugC("\"==> %s1 / ctx is null ", info.ApplicationId);
                                    }
                                    else
                                    {
                                        FSLogger.DebugC("\"==> %s1 / %s2", info.ApplicationId, FSLogger.GetEnumName(ctx.State));
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e) { FSLogger.Error(e); }
                }

                FSLogger.ErrorC("isLaunchByBootManager %s1, isColdboot %s2, isInstantOn %s3",
                    (isLaunchByBootManager ? "T" : "F"), (isColdboot ? "T" : "F"), (isInstantOn ? "T" : "F"));

                // Each cold-boot rejection below first creates the done trigger, so first-screen
                // completion is still signalled even though nothing is shown.
                if (isColdboot)
                {
                    // A pending wizard hides the window unless the wizard app itself is the
                    // caller.
                    int needWizard = 0;
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NEED_WIZARD, out needWizard);
                    if (needWizard != 0)
                    {
                        if (appControl?.CallerAppId != "org.tizen.wizard")
                        {
                            FSLogger.ErrorC("Don't show CSFS window because of needWizard");
                            TriggerFirstScreenDone();
                            return ShowStatus.Hide;
                        }
                    }

                    // Fast USB booting returns None rather than Hide, so the window state is left
                    // as it is.
                    int fastUsbBooting = Config.system_info.GetInt(Config.SystemInfoKeye.SYSTEM_INFO_KEY_BOOL_FAST_USBBOOTING);
                    if (fastUsbBooting == 1)
                    {
                        FSLogger.ErrorC("Don't show CSFS window because of enabled faseUsbBooting");
                        TriggerFirstScreenDone();
                        return ShowStatus.None;
                    }


                    // Ambient-key and panel SerDes-error wakeups both hide on a cold boot.
                    PowerWakeupReason powerWakeupReason = Deviced.DevicePowerGetWakeupReason();
                    if (powerWakeupReason == PowerWakeupReason.WAKEUP_ID_KEY_BT_AMBIENT)
                    {
                        FSLogger.ErrorC("Don't show CSFS window because of WakeupReason(KeyBTAmbient)");
                        TriggerFirstScreenDone();
                        return ShowStatus.Hide;
                    }

                    if (powerWakeupReason == PowerWakeupReason.WAKEUP_ID_PANEL_SERDES_ERROR)
                    {
                        FSLogger.ErrorC("Don't show CSFS window because of WakeupReason(SerdesError)");
                        TriggerFirstScreenDone();
                        return ShowStatus.Hide;
                    }


                    if ((appControl != null) && 
                        (appControl.control?.ContainsKey(Globals.APP_CONTROL_BG_LAUNCH) ?? false) &&
                        appControl.control[Globals.APP_CONTROL_BG_LAUNCH] == "enable")
                    {
                        // The join makes sure the background thread has stored ambientMode before
                        // it is read; clearing the field skips the join next time.
                        checkAmbientModeThread?.Join();
                        checkAmbientModeThread = null;
                        FSLogger.ErrorC("ambientMode : %s1", FSLogger.GetEnumName(ambientMode));
                        // Ambient mode 1 hides the window on a background launch, except on
                        // projectors.
                        if (ambientMode == AmbientMode.AmbientMode1 && !FSSystemProperty.IsProjector)
                        {
                            TriggerFirstScreenDone();
                            return ShowStatus.Hide;
                        }
                    }

                    // If another app already holds the main operation, this app hides; an empty ID
                    // or this package's own ID passes.
                    string mainAppId = AppOperation.GetCurrentApp(GlobalsConst.BP_OPERATION_MAIN);                    
                    FSLogger.DebugC("mainAppId = %s1", mainAppId);
                    if (!string.IsNullOrEmpty(mainAppId) && mainAppId != GlobalsConst.PACKAGE_NAME)
                    {
                        TriggerFirstScreenDone();
                        return ShowStatus.Hide;
                    }
                }

                // Autostart is read only for cold boot or instant on; for example entry point
                // "booting" with autostart 0 creates the done trigger and returns None.
                if ((isColdboot) || isInstantOn)
                {
                    int csfsAutostart = 0;
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CSFS_AUTOSTART_ENABLE, out csfsAutostart);
                    FSLogger.ErrorC("auto_start = %d1", csfsAutostart);
                    if ((isColdboot || isInstantOn) && csfsAutostart == 0)
                    {
                        FSLogger.ErrorC("Don't show CSFS window because of disabled autoStart");
                        TriggerFirstScreenDone();
                        return ShowStatus.None;
                    }
                }

                // Reached when no rule matched, for example a cold boot with autostart 1 and no
                // blocking condition.
                return ShowStatus.Show;
            }
        }
    }
}
