/*
 * Hosts the TV notification app as a transparent overlay window that does not take focus, and
 * routes incoming app-control requests to view display, notification processing, service
 * registration, expiry cleanup and test hooks. On create it first runs a one-time reset check
 * against a system setting. It then initializes config, settings, the data provider, the app
 * singleton and, except on LFD products, the voice manager. Most requests and every non-background
 * pause end by scheduling a delayed exit through AppStatus. The public isTerminating and isHidden
 * flags are shared with AppStatus so that pause handling and window re-hinting agree.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Com.Quavilor.TV.NotificationApp.Voice;
using Tizen.Applications;
using Tizen.Applications.NotificationEventListener;
using Tizen.TV.Application;
using Tizen.TV.Application.Utility;
using Tizen.TV.NUI;
using Tizen.TV.System.Boost;
using Tizen.TV.System.Information;
using Tizen.TV.System.Manager;
using static Com.Quavilor.TV.NotificationApp.AppStatus.StatusValue;
using static Tizen.NUI.NUIApplication;
using static Tizen.TV.Application.UIType;

namespace Com.Quavilor.TV.NotificationApp
{
    internal class AppMain : Tizen.TV.FLUX.FluxApplication
    {
        /// <summary>
        /// Captured in Initialize from the thread running OnCreate, so other code can post work
        /// back to the UI thread; it stays null until Initialize has run.
        /// </summary>
        public static SynchronizationContext UISynchronizationContext { get; private set; } = null;

        public AppMain() : base(WindowMode.Transparent)
        {
        }

        protected override void OnPreCreate()
        {
            base.OnPreCreate();

            // Before creation the window becomes a high-level notification window with compositor
            // effects off, marked as an overlay, with a transparent background and no focus. It
            // can then sit above other content without taking input focus; AppStatus later changes
            // type and level when the center or setting view opens.
            Tizen.NUI.Window.Instance.Type = Tizen.NUI.WindowType.Notification;
            Tizen.NUI.Window.Instance.SetNotificationLevel(Tizen.NUI.NotificationLevel.High);
            Tizen.NUI.Window.Instance.AddAuxiliaryHint("wm.comp.win.effect.enable", "0");
            Tizen.NUI.Window.Instance.AddAuxiliaryHint("wm.ambient.app.type", "overlay");
            Tizen.NUI.Window.Instance.BackgroundColor = Tizen.NUI.Color.Transparent;
            Tizen.NUI.Window.Instance.SetAcceptFocus(false);
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            NotiLogger.Info("OnCreate!! ");

            // Runs before Initialize, so a pending reset is applied before any subsystem is
            // initialized.
            CheckNeedToResetNoti();

            Initialize();
        }

        private static void Initialize()
        {
            SystemConfig.Init();
            NotificationSetting.Init();
            NotificationDataProvider.Init();
            NotificationApp.Instance.Init();

            // OnTerminate uses the same product check, so DeInit runs only where Init did.
            if (SystemConfig.CurrentProductType != SystemConfig.ProductType.LFD)
                BixbyManager.Init();
            else
                NotiLogger.Info("LFD product has no bixby");

            UISynchronizationContext = SynchronizationContext.Current;

            Tizen.TV.NUI.AudioFeedback.Instance.StateAudioFeedbackEnable = true;
        }

        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            var appControl = e.ReceivedAppControl;

            // Returns before the exit scheduling and base call below, so an empty request leaves
            // status and timers unchanged.
            if (appControl == null || appControl?.ExtraData == null)
            {
                NotiLogger.Info("Invalid appcontrol param!");
                return;
            }


            // Every key is handled on its own, so one request can, for example, both show a view
            // and process a notification; a value that is not a string arrives as null.
            foreach (var key in appControl?.ExtraData.GetKeys())
            {
                NotiLogger.Info("Appcontrol received key " + key);
                var value = appControl?.ExtraData?.Get(key) as string;
                switch (key)
                {
                    // convention :
                    // Key = "view" , Value = ("center"|"setting"|"banner");
                    case "view":

                        OnDrawViewRequested(value, appControl);

                        break;

                    // Key = "NOTIFICATION_PRIVATE_ID" , value = notiID;
                    case "NOTIFICATION_PRIVATE_ID":
                        OnNotificationEventReceived(value);
                        break;

                    // Key = "preload" , value = exitSecond;
                    case "preload":
                        uint second;
                        // Example: "7" gives TryExitAfter(7), which sets Background, so the
                        // 5-second default below is then skipped; an unparsable or negative value
                        // is ignored.
                        if (uint.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out second))
                        {
                            AppStatus.TryExitAfter(second);
                        }
                        break;
                    case "smarthub_reset":
                    // Both triggers rerun the reset check, which acts only while the reset-package
                    // setting is still 0.
                    case "firstboot":
                        NotiLogger.Info(key);
                        CheckNeedToResetNoti();
                        break;
                    case "service_register":
                        NotificationSetting.RegisterService(value);
                        break;

                    case "service_unregister":
                        NotificationSetting.UnregisterService(value);
                        break;
                    case "memory":
                        // Only "clear" forces a garbage collection; other values do nothing.
                        if (value == "clear")
                        {
                            GC.Collect();
                        }
                        break;
                    case "tomato":
                        Tests.Test.Instance.TomatoTest();
                        break;

                    // expired noti event
                    case "expired_notification":
                        NotiLogger.Error("[Alarm] Expired");
                        OnExpiredNotiAlarmReceived( value);
                        break;

                    case "testtest":
                        if (value == "send")
                        {
                            Tests.Test.Instance.SendDummyNotification();
                        }
                        else if(value == "send2")
                        {
                            Tests.Test.Instance.TestVideoNotification();
                        }
                        
                        break;

                    default:
                        break;
                }

            }

            // Schedules a 5-second exit unless an earlier key already moved status to Background
            // through TryExitAfter. TryExitAfter itself refuses while a banner, center or setting
            // view is showing, so a request that opened a view keeps the app alive.
            if (AppStatus.CurrentStatus != AppStatus.StatusValue.Background)
            {
                AppStatus.TryExitAfter(5);
            }

            base.OnAppControlReceived(e);
        }

        /// <summary>
        /// Looks up a notification by numeric id and passes it to the data provider's add path. The
        /// request is dropped while the provider is already handling an add, for id -1 (deleted),
        /// and for an id equal to the last one processed, so a repeated delivery of the same id is
        /// handled once. The id is stored only after the lookup returns a notification, and lookup
        /// exceptions are logged, not rethrown.
        /// </summary>
        private static void OnNotificationEventReceived(string uniqueId)
        {
            NotiLogger.Info(uniqueId??"");

            // If parsing fails, notiId is 0 and that value still goes through the checks and
            // lookup below.
            var intParsed = int.TryParse(uniqueId, NumberStyles.Any, CultureInfo.InvariantCulture, out var notiId);

            if (NotificationDataProvider.isAddEventHandleWorking)
            {
                NotiLogger.Error("ignored");
                return;
            }

            if (notiId == -1)
            {
                NotiLogger.Info("notification has been deleted");
                return;
            }

            if (notiId == NotificationDataProvider.initialUniqueNumber)
            {
                NotiLogger.Error("same uid update, ignored");
                return;
            }

            try
            {
                NotificationEventArgs ne = NotificationListenerManager.GetNotificationEventArgs(notiId);
                if (ne == null)
                {
                    NotiLogger.Error("notification " + notiId + " not found.");
                    return;
                }

                NotificationDataProvider.initialUniqueNumber = notiId; // store new UID

                NotiLogger.Info("call ProcessNotificationAddEvent");

                NotificationDataProvider.ProcessNotificationAddEvent(ne);

            }
            catch (Exception e)
            {
                NotiLogger.Error("Failed to GetNotificationEventArgs :" + e.Message);
            }
        }
        /// <summary>
        /// Handles an expiry alarm whose value is "uid,path", and is skipped while the center view
        /// is open. Example: "42,/a/b" gives uid 42 and path "/a/b", then a delete event goes to 42
        /// and the stored entry is deleted. A value without a comma throws on parseInfo[1], which
        /// is caught and logged; past the early returns the finally block always schedules a
        /// 3-second exit.
        /// </summary>
        private static void OnExpiredNotiAlarmReceived(string info)
        {
            if (AppStatus.CurrentStatus == AppStatus.StatusValue.Center)
                return;

            if (info == null)
                return;

            try
            {
                var parseInfo = info.Split(",");
                int.TryParse(parseInfo[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var uid);
                var path = parseInfo[1];

                NotificationDataController.Instance.SendDeleteEventToUid(uid);
                NotificationDataController.Instance.Delete(path, uid);
            }
            catch
            {
                NotiLogger.Error("Failed to parse expiredInfo");
            }
            finally
            {
                AppStatus.TryExitAfter(3);
            }
        }

        private static void OnDrawViewRequested(string viewName, ReceivedAppControl appControl)
        {
            switch (viewName)
            {
                case "center":
                    NotificationApp.Instance.ShowNotificationCenter();
                    break;

                case "setting":
                    var param = appControl.ExtraData;
                    if (param != null)
                    {
                        // A missing "focus_to" key leaves focusTo null, which is passed on to the
                        // popup as is.
                        param.TryGet("focus_to", out string focusTo);
                        NotificationApp.Instance.ShowSettingPopup(focusTo);
                    }
                    break;

                case "banner":
                    NotiLogger.Info("[BannerView Type Check] Start");
                    Tests.Test.Instance.SendBannerViewTestNotification(appControl);
                    break;

                default:
                    break;
            }

            return;
        }

        /// <summary>
        /// Set by AppStatus just before exiting; OnPause reads it so views are not torn down while
        /// the app is terminating.
        /// </summary>
        public static bool isTerminating = false;

        protected override void OnPause()
        {
            base.OnPause();

            // AppStatus sets this one-shot flag when it hides a visible window to re-hint its
            // virtual screen. The pause that follows re-shows and activates the window instead of
            // sending the app to the background, then clears the flag.
            if (AppStatus.WantToPreventAppTerminatingOnPauseOnce)
            {
                NotiLogger.Info("Show Window");
                Tizen.NUI.Window.Instance.Show();
                Tizen.NUI.Window.Instance.Activate();
                AppStatus.WantToPreventAppTerminatingOnPauseOnce = false;
            }
            else
            {
                isHidden = true;

                NotiLogger.Info("OnPause");
                if (AppStatus.CurrentStatus == AppStatus.StatusValue.Background)
                    return;

                if (isTerminating)
                    return;

                // Pauses views from the end of the list back to the start, then removes them all
                // before marking Background and scheduling a 5-second exit.
                var views = ViewManager.Instance.GetViews().ToList();
                for (int i = views.Count - 1; i >= 0; i--)
                {
                    views[i].Pause();
                }

                ViewManager.Instance.RemoveAll();

                AppStatus.CurrentStatus = AppStatus.StatusValue.Background;
                AppStatus.TryExitAfter(5);
            }
        }

        /// <summary>
        /// True until the first resume and after every pause; AppStatus reads it to decide whether
        /// a virtual-screen change must hide the window first.
        /// </summary>
        public static bool isHidden = true;
        protected override void OnResume()
        {
            isHidden = false;
            NotiLogger.Info("OnResume");
            base.OnResume();

            // On resume view timers are restarted and a boost request is sent with start set to
            // false.
            ViewManager.Instance.CheckViewToStartTimer();
            BoostRequest(false);
        }

        protected override void OnTerminate()
        {
            NotiLogger.Info("OnTerminate");

            // Shutdown order: provider retry timer, exit timer disposal, voice manager, system
            // config, then the base class.
            NotificationDataProvider.RemoveRetryTimer();

            AppStatus.Finish();

            if (SystemConfig.CurrentProductType != SystemConfig.ProductType.LFD)
                BixbyManager.DeInit();
            else
                NotiLogger.Info("LFD product has no bixby");

            SystemConfig.DeInit();

            base.OnTerminate();
        }

        protected override void OnLocaleChanged(LocaleChangedEventArgs e)
        {
            base.OnLocaleChanged(e);

            NotiLogger.Info($"Local has been changed to : {e.Locale} . CurrentCulture is {CultureInfo.CurrentCulture}");

            try
            {
                if (e.Locale != null)
                {
                    // The Tizen locale is converted to a .NET culture name; if the conversion or
                    // the CultureInfo constructor throws, resources fall back to en-US. A null
                    // locale keeps the current culture.
                    NotificationAppTextResources.Resources.Culture = new CultureInfo(LanguageUtil.ConvertTizenLocaleToDotnetLocale(e.Locale));
                }
            }
            catch
            {
                NotiLogger.Error("Failed to change culture info. restart required.");
                NotificationAppTextResources.Resources.Culture = new CultureInfo("en-US");
            }
        }

        protected override void OnLowMemory(LowMemoryEventArgs e)
        {
            NotiLogger.Error(string.Format("{0} LowMemory !!!{1}", e.LowMemoryStatus, GC.CollectionCount(0)));

            base.OnLowMemory(e);
        }

        private static void Main(string[] args)
        {
            NotiLogger.Error("Start Main");
            // Boost is requested before the app object exists; BoostRequest skips it when the TV
            // is in a low-power state.
            BoostRequest(true);

            AppMain app = new AppMain();

            app.Run(args);
            NotiLogger.Info("Dispose appMain");
            app.Dispose();
        }

        /// <summary>
        /// A reset-package value of 0 means a reset is pending. It sends delete events, deletes all
        /// notifications, zeroes the internal reset key and deletes the files directly inside the
        /// shared resource directory, leaving subdirectories alone. Only then does it write 1, so
        /// the reset runs once. Any exception before that write, including a failed file delete,
        /// leaves the value at 0 and the reset is attempted again on the next check.
        /// </summary>
        private static void CheckNeedToResetNoti()
        {
            try
            {
                int isResetPackage;
                var ret = SystemSettings.GetValueInt(SystemSettingsKey.NotificationBoxResetPackage, out isResetPackage);
                if (ret == 0 && isResetPackage == 0)
                {
                    NotiLogger.Info("reset notification");
                    NotificationDataController.Instance.SendDeleteEventToAll();
                    NotificationListenerManager.DeleteAll();
                    SystemSettings.SetValueInt(SystemSettingsKey.NotificationBoxResetInternal, 0);

                    if (Directory.Exists(Resource.SharedResPath))
                    {

                        IEnumerable<string> toBeDeleted = Directory.EnumerateFiles(Resource.SharedResPath);

                        foreach (string file in toBeDeleted)
                        {
                            File.Delete(file);
                            NotiLogger.Info("delete:" + file);
                        }

                        NotiLogger.Info("reset shared resource dir:" + Resource.SharedResPath);
                    }

                    SystemSettings.SetValueInt(SystemSettingsKey.NotificationBoxResetPackage, 1);
                }
            }
            catch(Exception e)
            {
                NotiLogger.Error("Failed to get reset value:"+e.Message);
            }
        }

        private static bool IsTVStandBy()
        {
            var ps = Deviced.DevicePowerGetState();
            NotiLogger.Error($"power state {ps}");
            // Low, Standby and Suspend fall through to return true; every other power state
            // returns false.
            switch (ps)
            {
                case PowerState.Low:
                    break;
                case PowerState.Standby:
                    break;
                case PowerState.Suspend:
                    break;
                default:
                    NotiLogger.Info("normal power!");
                    return false;
            }

            NotiLogger.Info("standby!");
            return true;
        }

        /// <summary>
        /// Builds a generic boost request for this process with normal scheduling and
        /// boostingTimeMs 0. Start uses the running cgroup and the other case uses the end cgroup;
        /// a start is skipped in low-power states, and exceptions from the request are logged.
        /// </summary>
        private static void BoostRequest(bool start)
        {
            if (IsTVStandBy() && start)
            {
                NotiLogger.Error("standby, skip boost!");
                return;
            }

            NotiLogger.Error($"boost {start}");

            var pid = Process.GetCurrentProcess().Id;
            BoostGenericInfo boostGenericInfo;

            boostGenericInfo = new BoostGenericInfo();

            boostGenericInfo.parent.frameworkType = BoostTypeFramework.BOOST_GENERIC; //BOOST_NATIVE

            if (start)
            {
                boostGenericInfo.genericEvent = BoostGenericEvent.BOOST_GENERIC_EVENT_START;
                boostGenericInfo.group = BoostCgorup.BOOST_CGROUP_RUNNING;
            }
            else
            {
                boostGenericInfo.genericEvent = BoostGenericEvent.BOOST_GENERIC_EVENT_START;
                boostGenericInfo.group = BoostCgorup.BOOST_CGROUP_END;
            }

            boostGenericInfo.sched = BoostSchedLevel.BOOST_API_SCHED_OTHER; //BOOST_SCHED_LVL_LOW

            boostGenericInfo.boostingTimeMs = 0;

            Boost boost = new Boost();

            try
            {
                boost.BoostRequestByPid(pid, out boostGenericInfo);
            }
            catch (Exception e)
            {
                NotiLogger.Error(e.Message??"");
            }
        }
    }
}
