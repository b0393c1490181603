/*
 * Runs as a Tizen background service that takes notification messages from a push connection and
 * keyed commands from app-control requests, parses the messages and posts them as notifications.
 * OnCreate sets up in a fixed order: it captures the sync context, logs unhandled exceptions, sets
 * the locale, prepares the shared resource directory (and may wipe stale notifications once),
 * waits for a marker file, and only then connects push. Each incoming push message or app control
 * is wrapped in an ExitManager scope that re-arms one shared static timer. Once that timer has
 * ticked more than fifteen times, it stops and posts ExitApp to the main context, so the service
 * quits after it goes idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Tizen;
using Tizen.Applications;
using Tizen.Applications.NotificationEventListener;
using Com.Quavilor.TV.Service;
using NotificationServiceAppTextResources;
using System.Globalization;
using Tizen.System;
using Tizen.TV.System.Information;
using SystemSettings = Tizen.TV.System.Information.SystemSettings;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    class NotificationServiceApp : ServiceApplication
    {
        /// <summary>
        /// Static lock that serializes the visibility change, the remind cancel and the post for
        /// each message, so concurrent push callbacks cannot interleave those steps.
        /// </summary>
        private static readonly object lockPostNotification = new object();
        private PushManager pushManager = null;
        /// <summary>
        /// Marker file that OnCreate polls before it connects push.
        /// </summary>
        private readonly string SmackEarlyReady = "/tmp/smack_early_ready";
        /// <summary>
        /// Captured in OnCreate before base.OnCreate runs; it is null when the calling thread has
        /// no synchronization context.
        /// </summary>
        public static SynchronizationContext currentContext;


        /// <summary>
        /// Becomes true only when the "firstboot" app-control key arrives and is never reset here,
        /// so every push message handled after that is posted hidden.
        /// </summary>
        public static bool FirstBoot { get; internal set; } = false;

        /// <summary>
        /// The timer is destroyed before Exit so that a pending tick cannot post ExitApp a second
        /// time.
        /// </summary>
        public static void ExitApp()
        {
            ComUtil.LOGI("exit app");
            ExitManager.DestroyTimer();
            Tizen.Applications.Application.Current.Exit();
        }

        /// <summary>
        /// Handle notification message 
        /// </summary>
        /// <param name="message"></param>
        /// <param name="isPushMessage"></param>
        private void HandleNotification(string message, bool isPushMessage = false)
        {
            // make notification info object
            NotificationInfo notiInfo = NotificationPayloadParser.ParseMessage(message);
            // The parser returned nothing usable, so nothing is posted and nothing needs
            // disposing.
            if (notiInfo == null)
            {
                ComUtil.LOGI("notiInfo is null");
                return;
            }

            lock (lockPostNotification)
            {
                // Only push messages are hidden after first boot; a call with isPushMessage false
                // keeps the visibility the parser set.
                if (isPushMessage && FirstBoot)
                {
                    notiInfo.VisibleState = false;
                    ComUtil.LOGE("isPushMessage & FirstBoot");
                }
                ComUtil.LOGE(string.Format("notiInfo.VisibleState : {0}", notiInfo.VisibleState));

                // step 1. cancel previous reminding schedule if existed.
                if (notiInfo.IsRemindable)
                {
                    // Clears any pending remind registered under the same Tag before the new
                    // notification is posted for that tag.
                    NotificationRemindController.CancelRemind(notiInfo.Tag);
                }
                // step 2. post notification
                switch (notiInfo.MessageType)
                {
                    // Only MessageType.None is posted; any other type falls through the switch and
                    // is just disposed.
                    case NotificationPayloadData.MessageType.None:
                        NotificationController.PostNotifcation(notiInfo);
                        break;
                }
            }

            // Dispose runs outside the lock, after posting; the early null return skips it.
            notiInfo.Dispose();
        }

        /// <summary>
        /// Handle the callback of notification
        /// </summary>
        /// <param name="message"></param>
        public void OnReceiveNotification(string message)
        {
            ComUtil.LOGE("OnReceiveNotification update timer");

            // Re-arms the shared exit timer to tick 5 s from now and every 5 s after that; leaving
            // the using block only lowers the scope count and does not change the timer.
            using (new ExitManager(5))
            {
                HandleNotification(message, true);
            }
        }

        /// <summary>
        /// Handle the error callback of notification
        /// </summary>
        /// <param name="message"></param>
        public void OnReceiveNotificationError(string message)
        {
            ComUtil.LOGE("OnReceiveNotificationError : " + message);
            // exit app directly because app will be restarted in callback
            ExitApp();
        }

        /// <summary>
        /// Tizen app called the created event.
        /// </summary>
        protected override void OnCreate()
        {
            ComUtil.LOGI("OnCreate");
            // Stored for other code to use; MainContextHandler keeps its own copy for ExitManager.
            currentContext = SynchronizationContext.Current;
            base.OnCreate();

            // The handler only logs; OnTerminate removes it again.
            AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;
            //in order to use mainContext in any page.
            MainContextHandler.Instance.SetMainContext();
            // set current locale once ServiceApp starts
            SetLocale();

            // Runs while pushManager is still null, so a reset done here skips PushDisconnect on a
            // fresh start.
            InitResourceDir();

            // Polls once a second, at most 60 times, so OnCreate blocks for up to about a minute;
            // push connects whether or not the file ever appears.
            for (int i = 0; !File.Exists(SmackEarlyReady) && i < 60; i++)
            {
                ComUtil.LOGE($"wait smack ready {i}...");
                Thread.Sleep(1000);
            }

            InitPushManager();
        }

        /// <summary>
        /// App control event arrived by publisher.
        /// </summary>
        /// <param name="args"></param>
        protected override void OnAppControlReceived(AppControlReceivedEventArgs args)
        {
            ComUtil.LOGI("OnAppControlReceived");
            base.OnAppControlReceived(args);

            // Re-arms the exit timer even when the request is rejected early below.
            using (new ExitManager(5))
            {
                try
                {
                    ReceivedAppControl appControl = args.ReceivedAppControl;
                    if (appControl == null)
                    {
                        ComUtil.LOGE("appControl null");
                        return;
                    }

                    // An empty bundle carries no keys to dispatch.
                    if (appControl.ExtraData.Count() == 0)
                    {
                        ComUtil.LOGI("ExtraData is null");
                        return;
                    }

                    ComUtil.LOGI("CallerAppId:" + appControl.CallerApplicationId);

                    AppControlHandler(appControl);
                }
                catch (ArgumentException e)
                {
                    ComUtil.LOGE(e.ToString());
                }
            }
        }

        /// <summary>
        /// Tizen app called the terminate event.
        /// </summary>
        protected override void OnTerminate()
        {
            ComUtil.LOGI("OnTerminate");
            base.OnTerminate();
            // pushManager is still null if OnCreate never reached InitPushManager.
            if (pushManager != null)
            {
                pushManager.NotiReceivedEvent -= OnReceiveNotification;
                pushManager.NotiReceivedError -= OnReceiveNotificationError;
            }

            // Runs on every termination, after the push handlers are detached.
            NotificationController.CheckExpiredResource();
            AppDomain.CurrentDomain.UnhandledException -= OnCurrentDomainUnhandledException;

            ComUtil.LOGI("complete OnTerminate");
        }

        protected override void OnLowMemory(LowMemoryEventArgs e)
        {
            ComUtil.LOGI("OnLowMemory");
            base.OnLowMemory(e);
        }

        protected override void OnLocaleChanged(LocaleChangedEventArgs e)
        {
            ComUtil.LOGI("OnLocaleChanged");
            base.OnLocaleChanged(e);
            SetLocale();
        }


        private void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is Exception)
            {
                Exception ex = e.ExceptionObject as Exception;
                ComUtil.LOGE(ex.Message);
                ComUtil.LOGE(ex.StackTrace);
            }
            else
            {
                ComUtil.LOGE("failed to get exception object");
            }
        }

        /// <summary>
        /// Handle the register service by agree license
        /// </summary>
        private void RegisterService()
        {
            ComUtil.LOGE("RegisterService start");
            // Registration must finish before VerifyService checks the result.
            ServiceController.RegisterServiceByDisclaimerAgree();
            ServiceController.VerifyService();
            ComUtil.LOGE("RegisterService done");
        }

        private void AppControlHandler(ReceivedAppControl appControl)
        {
            // The `as` cast yields null when GetKeys returns another collection type, and then no
            // key is handled.
            List<string> keyList = appControl.ExtraData.GetKeys() as List<string>;
            if (keyList == null)
            {
                ComUtil.LOGI("keyList is null");
                return;
            }

            foreach (string key in keyList)
            {
                // Values that are not strings become null through `as` and are skipped, just like
                // empty strings.
                string data = appControl.ExtraData.Get(key) as string;
                if (string.IsNullOrEmpty(data))
                {
                    continue;
                }

                ComUtil.LOGI("key: " + key + ", data: " + data);

                switch (key)
                {
                    case "firstboot":
                        {
                            ComUtil.LOGI("FirstBoot RegisterService");
                            // The flag is set before registration so that push messages arriving
                            // during or after it are already hidden.
                            FirstBoot = true;
                            RegisterService();
                        }
                        break;
                    case "smarthub_reset":
                        {
                            ComUtil.LOGI("smarthub_reset skipped!");
                        }
                        break;
                    case "ocf_noti":
                        {
                            ComUtil.LOGI("ocf_noti skipped!");
                        }
                        break;
                    case "test":
                        {
                            ComUtil.LOGI("test skipped!");
                        }
                        break;
                    case "NotiEvent":
                        {
                            ComUtil.LOGI("NotiEvent skipped!");
                        }
                        break;
                    case "__OSP_DATACONTROL_DATA__":
                        {
                            // This inner scope re-arms the timer to a first tick 10 s out, which
                            // replaces the 5 s delay the outer scope in OnAppControlReceived set.
                            using (new ExitManager(10))
                            {
                                ServiceIdProvider.Instance.AddServiceInfoProvider(data);
                            }
                        }
                        break;
                    case "__OSP_LAUNCH_TYPE__":
                        {
                            // Only the exact, case-sensitive value "datacontrol" triggers a load.
                            if(data.Equals("datacontrol"))
                            {
                                ServiceIdProvider.Instance.LoadServiceInfoProvider();
                            }
                        }
                        break;
                    case "update_onoff_option":
                        {
                            // data must be a decimal integer count; for example "2" reads
                            // changed_service0 and changed_service1, while "0" or a negative count
                            // reads none.
                            int updateCnt = Convert.ToInt32(data);
                            for (int i = 0; i < updateCnt; i++)
                            {
                                string serviceid = appControl.ExtraData.Get(string.Format("changed_service{0}", i)) as string;
                                if (!string.IsNullOrEmpty(serviceid))
                                {
                                    ComUtil.LOGI("service id:" + serviceid);
                                    ServiceIdProvider.Instance.UpdateServiceInfoProvider(serviceid);
                                }
                            }
                        }
                        break;
                    case "cmd":
                        {
                            ComUtil.LOGI("cmd skipped!");
                        }
                        break;
                    case "appid":
                        {
                            // The appid value itself is handed on for registration.
                            ServiceController.RegisterServiceByWas(data);
                        }
                        break;
                    case "memory":
                        {
                            // A forced collection happens only for the exact value "clear".
                            if (data.Equals("clear"))
                            {
                                GC.Collect();
                            }
                        }
                        break;
                    case "KEY_NOTIFICATION_REMIND_REQUESTED":
                        ComUtil.LOGI("KEY_NOTIFICATION_REMIND_REQUESTED skipped!");
                        break;
                    case "deviceCodeTest":
                        {
                            ComUtil.LOGI("deviceCodeTest skipped!");
                        }
                        break;
                    // "tomato" shares the default branch and only logs.
                    case "tomato":
                    default:
                        ComUtil.LOGI("Do nothing");
                        break;
                }
            }

            keyList.Clear();
        }

        private void InitResourceDir()
        {
            // The reset check runs before the directory is created, so on a fresh device it finds
            // no directory and deletes no files.
            Resource.Path.SharedRes = PlatformConfig.GetEnv("TZ_USER_SHARE");
            ComUtil.LOGI("shared dir:" + Resource.Path.SharedRes);
            CheckNeedToResetNoti();
            if (!Directory.Exists(Resource.Path.SharedRes))
            {
                Directory.CreateDirectory(Resource.Path.SharedRes);
                ComUtil.LOGI("create shared resource dir");
            }
        }

        /// <summary>
        /// Init the pushManager
        /// Set the callback if an notification is received
        /// </summary>
        private void InitPushManager()
        {
            if (pushManager == null)
            {
                pushManager = new PushManager();
            }

            pushManager.NotiReceivedEvent += OnReceiveNotification;
            pushManager.NotiReceivedError += OnReceiveNotificationError;
            pushManager.PushConnect();
        }


        private void SetLocale()
        {
            try
            {
                // Resources picks localized strings using this culture; OnLocaleChanged calls this
                // again so strings follow system changes.
                Resources.Culture = CultureInfo.CurrentCulture;
                ComUtil.LOGI("locale changed:" + Resources.Culture);
            }
            catch (ArgumentException e)
            {
                ComUtil.LOGE("failed to get current locale:" + e.Message);
                // Falls back to en-US when reading the current culture throws ArgumentException.
                Resources.Culture = new CultureInfo("en-US");
            }
        }

        /// <summary>
        /// 이미 상단바의 모든 noti 가 삭제 된 상태에서,
        /// noti service 가 호출 된 최초 시점에 resource 를 탐색해서 지워야 함
        /// </summary>
        private void CheckNeedToResetNoti()
        {
            try
            {
                int tvNotiResetVal;
                // Resets only when the read succeeds (a return of 0) and the stored value is 0;
                // setting it to 1 afterwards makes this a one-time wipe until the setting goes
                // back to 0.
                if (SystemSettings.GetValueInt(SystemSettingsKeyUtil.KEY_TV_NOTI_RESET_VAL, out tvNotiResetVal) == 0 && tvNotiResetVal == 0)
                {
                    ComUtil.LOGI("notification delete all");
                    NotificationListenerManager.DeleteAll();
                    SystemSettings.SetValueInt(SystemSettingsKeyUtil.KEY_TV_ANNOUNCE_NOTIFICATION_LEGACY, 0);
                    if (Directory.Exists(Resource.Path.SharedRes))
                    {
                        // Deletes only top-level files; subdirectories and their contents are left
                        // alone.
                        IEnumerable<string> files = Directory.EnumerateFiles(Resource.Path.SharedRes);
                        foreach (string f in files)
                        {
                            File.Delete(f);
                            ComUtil.LOGI("delete:" + f);
                        }
                        ComUtil.LOGI("reset resource dir:" + Resource.Path.SharedRes);
                    }
                    // Written after the deletions, so if a delete throws IOException the value
                    // stays 0 and the wipe is tried again on the next start.
                    SystemSettings.SetValueInt(SystemSettingsKeyUtil.KEY_TV_NOTI_RESET_VAL, 1);
                    // Skipped during OnCreate because push is connected only later, in
                    // InitPushManager.
                    if(pushManager != null)
                    {
                        pushManager.PushDisconnect();
                    }
                    
                }
            }
            catch (IOException e)
            {
                ComUtil.LOGE("failed to get reset value:" + e.Message);
            }
            catch (ArgumentException e)
            {
                ComUtil.LOGE("failed to get reset value:" + e.Message);
            }
            catch (MethodAccessException e)
            {
                ComUtil.LOGE("failed to get reset value:" + e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                ComUtil.LOGE("failed to get reset value:" + e.Message);
            }
            catch (InvalidOperationException e)
            {
                ComUtil.LOGE("failed to get reset value:" + e.Message);
            }
        }
    }

    /// <summary>
    /// Counts timer ticks for the idle shutdown; all state is static and guarded by lockObject, so
    /// every instance shares one timer and one counter.
    /// </summary>
    internal class ExitManager : IDisposable
    {
        /// <summary>
        /// Exit happens on the 16th tick; with sec = 5 and no re-arming, that is 5 + 15 × 5 = 80 s
        /// after the first scope opened.
        /// </summary>
        private const int MAX_WAITING_COUNT = 15;
        private static readonly object lockObject = new object();
        /// <summary>
        /// Never reset in this class, so re-arming the timer delays the next tick but keeps the
        /// ticks already counted.
        /// </summary>
        private static int waitingCountToExit = 0;
        private static Timer exitTimer = null;
        /// <summary>
        /// Raised by the constructor and lowered by Dispose; it is read only for the log lines.
        /// </summary>
        private static volatile int exitObjCount = 0;

        public static void OnTimerCb(object state)
        {
            ++waitingCountToExit;

            ComUtil.LOGI($"wait count...{waitingCountToExit}");

            bool shouldStopWaiting;

            lock (lockObject)
            {
                shouldStopWaiting = waitingCountToExit > MAX_WAITING_COUNT;
            }

            if (shouldStopWaiting)
            {
                lock (lockObject)
                {
                    try
                    {
                        // Change(-1, -1) stops further ticks, and ExitApp is posted to the main
                        // context so the exit runs on the app's main thread; nothing is posted if
                        // no main context is set.
                        exitTimer?.Change(-1, -1);
                        MainContextHandler.Instance.GetMainContext()?.Post((x) => { NotificationServiceApp.ExitApp(); }, null);
                    }
                    catch (Exception e)
                    {
                        // A timer already disposed by DestroyTimer makes Change throw
                        // ObjectDisposedException, which is logged here.
                        ComUtil.LOGI(e.ToString());
                        if (e is ObjectDisposedException)
                        {
                            ComUtil.LOGI("Timer has already been disposed.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the shared timer lazily, then sets its first tick sec seconds out and its period
        /// to 5 s; each new instance pushes the next tick back.
        /// </summary>
        public ExitManager(int sec = 5)
        {
            lock (lockObject)
            {
                if (exitTimer == null)
                {
                    exitTimer = new Timer(OnTimerCb);
                }
                exitTimer.Change(sec * 1000, 5000);
                ++exitObjCount;

                ComUtil.LOGI($"make exit manager:{exitObjCount}");
            }
        }

        /// <summary>
        /// Does not stop or reschedule the timer; only the scope count changes.
        /// </summary>
        public void Dispose()
        {
            lock (lockObject)
            {
                --exitObjCount;
                ComUtil.LOGI($"remove object to exit:{exitObjCount}");
            }
        }

        public static void DestroyTimer()
        {
            lock (lockObject)
            {
                // Returning here makes repeated calls harmless.
                if (exitTimer == null)
                {
                    return;
                }

                ComUtil.LOGI("DestroyTimer");

                try
                {
                    exitTimer.Dispose();
                }
                catch (Exception e)
                {
                    ComUtil.LOGI(e.ToString());
                    if (e is ObjectDisposedException)
                    {
                        ComUtil.LOGI("Timer has already been disposed.");
                    }
                }
                finally
                {
                    // Cleared in finally so that a later ExitManager builds a fresh timer even if
                    // Dispose threw.
                    exitTimer = null;
                }
            }
        }
    }
}
