/*
 * Turns a received app control into home-screen actions and, when the caller still has work to do,
 * into an AppControlEventArgs. The extra data is copied into a string dictionary, then a fixed
 * sequence of keys is checked in order. Requests that are fully handled here return null, while
 * the rest go on to entry_point handling and caller-app resolution before the args are returned.
 * Static state is shared across calls: the caller ID, the previous and current entry references
 * written to vconf by SetInReference, a lazily created Boost, and a one-way latch that stops the
 * uptime check once 120 seconds have passed.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Tizen.Applications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Page = Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Service.ViewPlugin.Common;

using Tizen.TV.System;
using System.Diagnostics;
using System.Linq.Expressions;

using Tizen.TV.System.Boost;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public static class AppControlConverter
    {
        /// <summary>
        /// Entry point from the previous SetInReference call, kept only so two "resume" calls in a
        /// row can be detected.
        /// </summary>
        private static string beforeInref="";
        /// <summary>
        /// Reset on every call, and null when the received control is null.
        /// </summary>
        public static string CallerApplicationId { get; private set; } = null;
        /// <summary>
        /// Code written to vconf; it keeps its last value when an entry point has no mapping, and
        /// starts as "shkey".
        /// </summary>
        private static string inReference = "shkey";
        /// <summary>
        /// Created on the first boost request and reused afterwards.
        /// </summary>
        private static Boost boost = null;
        /// <summary>
        /// One-way latch: once uptime is seen above 120 seconds it turns false and CheckStopVideo
        /// no longer reads /proc/uptime.
        /// </summary>
        private static bool IsNeedStopVideo = true;

        /// <summary>
        /// Null means the request was finished here. Otherwise the returned args carry the extra
        /// data and the received control. reply is true only when "sync" equals "true" and
        /// processing reaches that check.
        /// </summary>
        public static AppControlEventArgs OnAppControlReceived(AppControlReceivedEventArgs e, out bool reply)
        {
            AppControlEventArgs eventArgs = new AppControlEventArgs();
            eventArgs.control = new Dictionary<string, string>();

            CallerApplicationId = e.ReceivedAppControl?.CallerApplicationId;
 
            // The null-conditional cast leaves extraData null when no control was received, and
            // the caller-app resolution near the end relies on that null check.
            AppControl.ExtraDataCollection extraData = ((AppControl)e.ReceivedAppControl)?.ExtraData;
            if (extraData != null && extraData.Count() > 0)
            {
                foreach (string key in extraData.GetKeys())
                {
                    if (key == null)
                        continue;

                    extraData.TryGet(key, out string value);
                    FSLogger.ErrorC($" => {key}, {value}");
                    eventArgs.control.Add(key, value);
                    // Any key other than the RPC port clears PausedWithShow, so a control carrying
                    // only __K_RPC_PORT keeps the paused-with-show state.
                    if (!key.Equals("__K_RPC_PORT"))
                    {
                        Page.CurrentState.PausedWithShow = false;
                    }
                }
            }

            // Assigned before the first early return so the out parameter is set on every path;
            // every null return leaves it false.
            reply = false;

            string _NativePageRPC = eventArgs.control.GetOrDefault("__K_RPC_PORT");
            // A non-empty RPC port initializes the IPC stub; any other control clears the category
            // priority kept in FocusPosition.
            if (!string.IsNullOrEmpty(_NativePageRPC))
            {
                Singleton<IPC_Stub>.GetInstance().Initialize();
            }
            else
            {
                FocusPosition.CategoryIdByPriority = null;
            }

            string _ContentBrowser = eventArgs.control.GetOrDefault("contentbrowser");
            // Returns null for any non-empty value. "1" switches autoplay to screen-saver mode and
            // focuses the screensavers page. "0" moves focus to the sidebar only from the
            // application, onboard-service or hidden-and-reinit focus. Other values do nothing.
            if (!string.IsNullOrEmpty(_ContentBrowser))
            {
                if (_ContentBrowser == "1")
                {
                    Page.CurrentState.AutoPlayTimeForTV = Page.CurrentState.AutoPlayType.AP_SCREEN_SAVER_AUTO;
                    Page.ViewEventHandler.GetInstance().SendViewEvent(Page.ViewEvent.EVENT_SET_FOCUS_TO_PAGE, Page.SetFocusToPageType.PAGE_SCREENSAVERS);
                }
                else if (_ContentBrowser == "0")
                {
                    if (Page.CurrentState.IsFocused(Page.FocusType.APPLICATION_PAGE) == true || Page.CurrentState.IsFocused(Page.FocusType.ONBOARDSERVICE_PAGE) == true || Page.CurrentState.IsFocused(Page.FocusType.HIDDEN_AND_REINIT) == true)
                    {
                        Page.ViewEventHandler.GetInstance().SendViewEvent(Page.ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR);
                    }
                }

                FSLogger.ErrorC("Done - contentbrowser");
                return null;
            }

            string _FocusByTileIdPage = eventArgs.control.GetOrDefault("setfocusto");
            if (!string.IsNullOrEmpty(_FocusByTileIdPage))
            {
                Page.Tile _Tile = Page.NewPageModel.GetInstance().GetTile(_FocusByTileIdPage);
                FSLogger.DebugC($"FocusTo[{_Tile?.ID}]");
                // An unknown tile ID falls through to the checks below.
                if (_Tile != null)
                {
                    Page.ViewEventHandler.GetInstance().SendViewEvent(Page.ViewEvent.EVENT_SET_FOCUS_TO_PAGE, new Page.ViewEventArgs(false, _FocusByTileIdPage));

                    return null;
                }
            }

            string _RequestFocusToTab = eventArgs.control.GetOrDefault("focustotab");
            // Any non-empty focustotab value is consumed with no action.
            if(!string.IsNullOrEmpty(_RequestFocusToTab))
            {
                return null;
            }

            string _RequestFocusToGroupTag = eventArgs.control.GetOrDefault("__COBA_REQUEST_FOCUS_GROUPTAG__");
            if(!string.IsNullOrEmpty(_RequestFocusToGroupTag))
            {
                Page.Tile _Tile = Page.NewPageModel.GetInstance().GetTile(_RequestFocusToGroupTag);
                FSLogger.DebugC($"FocusTo[{_Tile?.ID}]");
                // Needs both a known tile and window focus; otherwise processing falls through.
                if(_Tile != null && Page.CurrentState.WindowFocused)
                {
                    Page.ViewEventHandler.GetInstance().SendViewEvent(Page.ViewEvent.EVENT_SET_FOCUS_TO_PAGE, new Page.ViewEventArgs(false, _RequestFocusToGroupTag));
                    return null;
                }
            }

            string _SwitchPageId = eventArgs.control.GetOrDefault("switch_page");
            // Does not return: after loading the maintenance view and recording the page as the
            // priority category, the checks below still run.
            if(!string.IsNullOrEmpty(_SwitchPageId))
            {
                Page.ViewEventHandler.GetInstance().SendViewEvent(Page.ViewEvent.EVENT_LOAD_MAINTENANCEVIEW, _SwitchPageId);

                FocusPosition.CategoryIdByPriority = _SwitchPageId;
                // For these three callers, page loading is reported as completed right away.
                if (CallerApplicationId == "org.tizen.art-app" || CallerApplicationId == "com.quavilor.tv.ghdaemon" || CallerApplicationId == "com.quavilor.tv.lightwarp")
                {
                    FSLogger.InfoC("");
                    Page.CurrentState.PageLoadingCompletedInvoke();
                }
                FSLogger.ErrorC("Done - Switchpage");
            }

            string _OnItemClick = eventArgs.control.GetOrDefault("OnItemClick");
            // Returns null whether or not the tile is found. For a found tile, the video source is
            // stopped during early uptime and a boost is requested before the click is forwarded.
            if (!string.IsNullOrEmpty(_OnItemClick))
            {
                FSLogger.ErrorC($"Start - OnItemClick[{_OnItemClick }]");
                FSLogger.CheckTimeC($"Start - OnItemClick[{_OnItemClick}]");
                var _Tile = Page.NewPageModel.GetInstance().GetTile(_OnItemClick);
                if (_Tile != null)
                {
                    CheckStopVideo();
                    BoostRequestByAppControl();
                    FSLogger.ErrorC($"Find - OnItemClick[{_Tile.ID}]");
                    Singleton.Resolve<ViewController>()?.OnItemClick(_Tile);
                }
                FSLogger.ErrorC("Done - OnItemClick");

                return null;
            }

            string _Focusby = eventArgs.control.GetOrDefault("FocusToSystemByKey");
            if (!string.IsNullOrEmpty(_Focusby))
            {
                //Key Event to CSFS
                string _KeytileID = eventArgs.control.GetOrDefault("FocusTileID");
                FSLogger.InfoC($"key event : {_Focusby} tile id:{_KeytileID} window f:{(Page.CurrentState.WindowFocused ? "T" : "F")}");
                // With window focus the key goes out as a view event and null is returned. Without
                // focus the received control is attached and the args are returned, but
                // CallerAppId is left unset.
                if (Page.CurrentState.WindowFocused)
                {
                    Page.ViewEventHandler.GetInstance().SendViewEvent(Page.ViewEvent.EVENT_KEY, new Page.ViewEventArgs(_Focusby, _KeytileID));
                    FSLogger.ErrorC("Done - OnKeyEvent");
                    return null;
                }
                else
                {
                    eventArgs.receivedApp = e.ReceivedAppControl;
                }

                return eventArgs;
            }

            string _MultiScreenLauncher = eventArgs.control.GetOrDefault("MultiScreenLauncher");
            if (!string.IsNullOrEmpty(_MultiScreenLauncher))
            {
                // "Show" while already shown only moves focus to the partial UI. Otherwise it
                // opens multi-screen partial UI and returns the args. "Hide", "Init" and other
                // values fall through to entry_point handling.
                switch (_MultiScreenLauncher)
                {
                    case "Show":
                        if (Page.CurrentState.Shown == true)
                        {
                            Page.ViewEventHandler.GetInstance().SendViewEvent(Page.ViewEvent.EVENT_SET_FOCUS_TO_PARTIALUI, null);
                            FSLogger.ErrorC("Done - MultiScreenLauncher");
                            return null;
                        }

                        Singleton.Resolve<ViewController>()?.HandlePartialKey("multiScreenlauncher", Page.ShowMode.MULTI_SCREEN);
                        KeyRegistrant.GetInstance().RegisterExitKey();

                        return eventArgs;
                    case "Hide":
                    case "Init":
                        break;
                }
            }

            string _FocusToSystemEnterState = eventArgs.control.GetOrDefault("sync");
            if (_FocusToSystemEnterState == "true")
            {
                reply = true;
            }

            string entryPoint = eventArgs.control.GetOrDefault("entry_point");
            // Runs before the switch, so entry points that return null below still update the
            // stored reference.
            SetInReference(entryPoint);

            switch (entryPoint)
            {
                case "booting":
                case "cold_booting":
                    Page.CurrentState.IsColdBoot = true;
                    break;
                case "no_sign_popup":
                case "source_key":
                case "quicksetting_key":
                case "settings":
                    // When the UI is already shown these entry points return null; otherwise the
                    // partial UI opens and the exit key is registered.
                    if (Page.CurrentState.Shown == true)
                        return null;

                    Singleton.Resolve<ViewController>()?.HandlePartialKey(entryPoint);
                    KeyRegistrant.GetInstance().RegisterExitKey();
                    break;
                case "androidmenu_key":
                    if (Page.CurrentState.Shown == true)
                    {
                        // Already shown but without window focus, nothing is done; with focus the
                        // sidebar is focused on the settings tile.
                        if (Page.CurrentState.WindowFocused == false)
                        {
                            return null;
                        }
                        Page.ViewEventHandler.GetInstance().SendViewEvent(Page.ViewEvent.EVENT_SET_FOCUS_TO_SIDEBAR, GUIDef.SETTING_TILE_ID);
                    }
                    else
                    {
                        Singleton.Resolve<ViewController>()?.HandlePartialKey(entryPoint);
                        KeyRegistrant.GetInstance().RegisterExitKey();
                    }
                    break;
                case "quick_source":
                case "quick_setting":
                case "multiview_key":
                    // The partial UI type is recorded before branching. While shown, quick_source
                    // is sent as a key event and the other two focus the partial UI.
                    Page.CurrentState.PARTIAL_UI_TYPE = entryPoint;
                    if (Page.CurrentState.Shown == true)
                    {
                        if (entryPoint == "quick_source")
                            Page.ViewEventHandler.GetInstance().SendViewEvent(Page.ViewEvent.EVENT_KEY, new Page.ViewEventArgs(entryPoint));
                        else
                            Page.ViewEventHandler.GetInstance().SendViewEvent(Page.ViewEvent.EVENT_SET_FOCUS_TO_PARTIALUI, new Page.ViewEventArgs(true));
                        FSLogger.ErrorC($"Done - {entryPoint}");
                    }
                    else
                    {
                        Singleton.Resolve<ViewController>()?.HandlePartialKey(entryPoint, Page.ShowMode.MULTI_SCREEN);
                        KeyRegistrant.GetInstance().RegisterExitKey();
                    }
                    break;
                case "smarthub_key":
                    // Show state becomes "full" on Android TV or when not shown with recent apps.
                    // The exception is a shown, unfocused "partial_menu" state with the smart
                    // regular or application page focused.
                    if (GUIDef.ANDROID_TV_FLAG
                        || Page.CurrentState.ShownWithRecentApp != Page.RecentAppSupportType.SHOWN_WITH_RECENTAPP)
                    {
                        if (Page.CurrentState.Shown && !Page.CurrentState.WindowFocused
                            && Page.CurrentState.CurrentShowState == "partial_menu"
                            && (Page.CurrentState.IsFocused(Page.FocusType.SMART_REGULAR_PAGE)
                                || Page.CurrentState.IsFocused(Page.FocusType.APPLICATION_PAGE)))
                        {
                            FSLogger.InfoC("Focus to the system. Skip the showstate change.");
                        }
                        else
                        {
                            Page.CurrentState.CurrentShowState = "full";
                        }
                    }

                    if (Page.CurrentState.Shown)
                    {
                        string focusCSFS = eventArgs.control.GetOrDefault("focus_to_page");
                        // Focus moves to the page only while shown and only for the exact value
                        // "true".
                        if (focusCSFS == "true")
                        {
                            Page.ViewEventHandler.GetInstance().SendViewEvent(Page.ViewEvent.EVENT_SET_FOCUS_TO_PAGE, true);
                        }
                    }
                    break;
            }

            if (extraData != null)
            {
                // The previous-app value wins over the control's caller ID. A collection such as
                // ["a","b"] gives "a", and an empty one gives null. When extraData is null,
                // CallerAppId stays unset.
                if (extraData.IsCollection("__TVCONTEXT_PREV_APP__"))
                {
                    if(extraData.TryGet("__TVCONTEXT_PREV_APP__", out IEnumerable<string> value))
                        eventArgs.CallerAppId = value.FirstOrDefault();
                    else
                        eventArgs.CallerAppId = e.ReceivedAppControl.CallerApplicationId;
                }
                else
                {
                    try
                    {
                        // Get throws KeyNotFoundException when the key is absent, and the catch
                        // turns that into the caller-ID fallback.
                        eventArgs.CallerAppId = extraData.Get<string>("__TVCONTEXT_PREV_APP__");
                    }
                    catch (KeyNotFoundException)
                    {
                        eventArgs.CallerAppId = e.ReceivedAppControl.CallerApplicationId;
                    }
                }
            }

            eventArgs.receivedApp = e.ReceivedAppControl;

            return eventArgs;
        }

        /// <summary>
        /// Blank input returns before beforeInref changes, so it does not break a "resume" pair.
        /// Example: after "resume", a second "resume" keeps the mapped code from the switch and is
        /// then overridden to "rtkey". An unmapped entry point such as "resume" on its own keeps
        /// the previous code.
        /// </summary>
        internal static void SetInReference(string str)
        {
            if(string.IsNullOrWhiteSpace(str))
                return;

            FSLogger.DebugC($"before:{beforeInref} / now:{str}");
            inReference = str switch {
                "booting" or "cold_booting" => "astart",
                "smarthub_key"              => "shkey",
                "source_key"                => "srckey",
                "exit_key"                  => "exkey",
                "androidmenu_key"           => "amkey",
                "quicksetting_key"          => "qskey",
                "settings"                  => "stbixby",
                "no_sign_popup"             => "nosig",
                _                           => inReference};
            if (beforeInref == "resume" && str == "resume"){
                inReference = "rtkey";
            }
            beforeInref = str;

            // The lambda reads the static inReference when it runs, so a later call made before it
            // runs can change the written value. The returned task is discarded.
            var _ = FSParallelThread.Task((o) =>{
                        // save the inReference value to vconf memory.
                        // Do not set with "set-file" because the value's life time is short life.
                Tizen.TV.System.Vconf.SetString("memory/eden/home_entrypoint", inReference);
                return null;
            }, null, false, 5000);
        }

        /// <summary>
        /// Any exception is logged and swallowed, so a failed boost does not stop the item click
        /// that follows.
        /// </summary>
        public static void BoostRequestByAppControl()
        {
            try
            {
                if (boost == null)
                {
                    boost = new Boost();
                }
                using (Process process = Process.GetCurrentProcess())
                {
                    int mypid = process.Id;
                    FSLogger.InfoC("Request boosting for Pid(%d1)",mypid);
                    BoostCsfsInfo csfsInfo = new BoostCsfsInfo();
                    csfsInfo.parent.frameworkType = BoostTypeFramework.BOOST_CSFS;
                    csfsInfo.csfsEvent = BoostCsfsEvent.BOOST_CSFS_EVENT_USER_REQUEST_START;
                    csfsInfo.boostingTimeMs = 0;
                    boost.BoostRequestByPid(mypid,out csfsInfo);
                }
            }
            catch(Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Deactivates the TV source only while uptime is at most 120 seconds. For example, "95.31
        /// 210.00" parses to 95.31 and deactivates, while 130.2 sets the latch and returns. A read
        /// or parse failure returns without latching, so the next call tries again.
        /// </summary>
        private static void CheckStopVideo()
        {
            if(!IsNeedStopVideo)
            {
                FSLogger.DebugC("more 120 seconds");
                return;
            }

            using (global::System.IO.StreamReader sr = new global::System.IO.StreamReader("/proc/uptime"))
            {
                try
                {
                    string value = sr.ReadToEnd();
                    string[] values = value.Split(' ');
                    float fValue = float.Parse(values[0], global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    FSLogger.InfoC($"current uptime = {fValue}");
                    if(fValue > 120.00f)
                    {
                        IsNeedStopVideo = false;
                        FSLogger.InfoC("more 120 seconds");
                        return;
                    }
                }
                catch (Exception)
                {
                    FSLogger.ErrorC("Read /proc/uptime - fail");
                    return;
                }
            }
            Singleton<TVServiceController>.GetInstance().DeactivateSource();
        }
    }
}
