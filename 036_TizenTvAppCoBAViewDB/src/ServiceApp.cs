using Tizen.TV.Service.CoBA.Common;
using System;
using System.IO;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.Applications;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    /// <summary>
    /// Hosts BPIMain modules and relays each lifecycle callback to them in registration order;
    /// modules must be registered before OnCreate to receive it.
    /// </summary>
    class ServiceApp : ServiceApplication
    {
        private Delegate idleEventDelegate;
        List<BPIMain> apps;
        public event BPIEventDelegate BpiEvent;
        private CheckShowStatusHandler ShowStatusHandler;

        private ServiceApp serviceApp = null;
        private Boolean IsRegisterPowerCallBack = false;



        public ServiceApp()
        {
            this.apps = new List<BPIMain>();
        }

        private delegate void idleCallbackFunctionDelegate();
        MessageBox messageBox = null;

        public void Init()
        {
            FSLogger.DebugC("%s1", "");
        }
        public static bool FileExist(string str)
        {
            return File.Exists(str);
        }

        public void RegisterApp(BPIMain app)
        {
            FSLogger.DebugC("%s1", "");
            apps.Add(app);
        }

        protected override void OnCreate()
        {
            FSLogger.DebugC("%s1", "[PERFORMANCE_TEST]: OnCreate");
            base.OnCreate();
            FSLogger.DebugC("%s1", "[PERFORMANCE_TEST]: base.OnCreate");

            using (new CheckTime("CT:ServiceApp On Create"))
            {
                FSLogger.DebugC("%s1","[PERFORMANCE_TEST]:");
                Init();
                FSLogger.DebugC("%s1", "[PERFORMANCE_TEST]: Init");

                // Modules are created only after Init, inside the timed block, so their start-up
                // cost counts toward the measured creation time.
                apps.ForEach(s => s.OnCreate());               
            }
            FSLogger.DebugC("%s1", "[PERFORMANCE_TEST]: ServiceApp.OnCreate - END");
        }

        /// <summary>A user application overrides this callback
        /// to perform operations that are only necessary before the</summary>
        protected override void OnTerminate()
        {
            using (CheckDeadlock chkDeadlock = new CheckDeadlock("OnTerminate"))
            {
                FSLogger.DebugC("%s1", "OnTerminate");

                // The terminate event goes out before the modules shut down, so listeners see it
                // while the modules still exist.
                Singleton<BPIStateManager>.GetInstance().SendBpiEvent(BPIEvent.APP_TERMINATED);
                GC.SuppressFinalize(this);

                apps.ForEach(s => s.OnTerminate());

                // The notifier is disposed after every module has terminated, so a module can
                // still use it during its own OnTerminate.
                Singleton<DBNotifier>.GetInstance().Dispose();

                base.OnTerminate();
            }

        }
        /// <summary>
        /// A user application overrides this callback to reclaim some memory for avoiding the low memory kill. 
        /// When the system detects that the current memory is below the low memory limit, the system will kill some processes 
        /// in the order of background processes.
        /// A user application should release some holding memory resources(for example, cache data)
        /// to make the amount of the currently available memory more
        /// </summary>
        /// <param name="e">The data related to the LowMemoryEventArgs</param>
        protected override void OnLowMemory(LowMemoryEventArgs e)
        {
            FSLogger.DebugC("%s1", "OnLowMemory ");
            apps.ForEach(s => s.OnLowMemory());
            base.OnLowMemory(e);
        }

        /// <summary>
        /// A user application overrides this callback to get the notification from the system level when the user changes the language. 
        /// When the user changes the language, the system level can get this event with the locale string and the user application can get this notification. 
        /// For this feature, the application declaration should include the category with the level as "http://tizen.org/category/system"; 
        /// otherwise, the user application is not allowed to receive the notification.
        /// </summary>
        /// <param name="e">The data related to the LocaleChangedEventArgs</param>

        protected override void OnLocaleChanged(LocaleChangedEventArgs e)
        {
            FSLogger.DebugC("%s1", "OnLocaleChanged ");
            // The base handler runs first, and the modules then receive only the locale string,
            // not the event args.
            base.OnLocaleChanged(e);
            apps.ForEach(s => s.OnLocaleChanged(e.Locale));
        }

        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            string value;
            FSLogger.DebugC("%s1", "Service .OnAppControlReceived");
            base.OnAppControlReceived(e);
            var receivedRequest = e.ReceivedAppControl;
            AppControlEventArgs appcontroleventarg = new AppControlEventArgs();
            appcontroleventarg.receivedApp = receivedRequest;
            appcontroleventarg.CallerAppId = receivedRequest?.CallerApplicationId;
            var extradata = (appcontroleventarg.receivedApp as AppControl)?.ExtraData;
            appcontroleventarg.control = new Dictionary<string, string>();

            // A request without extra data still reaches the modules, with an empty control
            // dictionary.
            if (extradata?.GetKeys() != null)
            {
                foreach (string key in extradata?.GetKeys())
                {
                    value = null;
                    extradata.TryGet(key, out value);
                    FSLogger.DebugC("=========> %s1, %s2", key, value);
                    // Dictionary.Add throws on a duplicate key, which would abort the whole loop
                    // and skip forwarding to the modules.
                    appcontroleventarg.control.Add(key, value);

                    // A button choice is honoured only when it comes from the alert system popup;
                    // the same key from any other caller is just copied into the dictionary.
                    if (key == "button" && receivedRequest?.CallerApplicationId == "org.tizen.alert-syspopup")
                    {
                        OnMessageBoxSelect(value);
                    }
                    else if (key == "__K_RPC_PORT")
                    {
                        // The channels start each time a request carries this key, so both
                        // Initialize calls must tolerate repeated calls.
                        Singleton<IPCStub>.GetInstance().Initialize();

                        Singleton<SocketServer>.GetInstance().Initialize();
                    }
                }
            }
            // Modules are notified after popup handling and channel start-up, so they can rely on
            // both having happened.
            apps.ForEach(s => s.OnAppControlReceived(appcontroleventarg));
        }

        public void SetServiceAppHander(ref ServiceApp app)
        {
            serviceApp = app;
        }

        public void TriggerBpiEvent(BPIEvent e)
        {
            if (BpiEvent != null)
            {
                BpiEvent(e);
            }

        }

        public void SetMessageBoxInstance(MessageBox messageBox)
        {
            this.messageBox = messageBox;
        }

        /// <summary>
        /// Only "0" and "1" map to buttons; any other value, or a missing button, throws and is
        /// only logged, so a bad choice never reaches the caller.
        /// </summary>
        private void OnMessageBoxSelect(string value)
        {
            try
            {
                FSLogger.DebugC("OnMessageBoxSelect: button index: %s1", value);

                // Without a registered message box the choice is dropped silently.
                if (this.messageBox == null)
                {
                    return;
                }

                switch (value)
                {
                    case "0":
                        {
                            this.messageBox.ListButtons()[0].Handler()?.Invoke();
                        }
                        break;
                    case "1":
                        {
                            this.messageBox.ListButtons()[1].Handler()?.Invoke();
                        }
                        break;
                    default:
                        throw new Exception("It is not supported ask to alert-syspopup");
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
    }
}
