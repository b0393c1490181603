/*
 * Starts the quick-settings service and feeds its lifecycle to the CoBA framework. Main runs two
 * configuration steps first: BuildConfiguration registers the first-screen component and may set
 * the shared load flag, and SetCompList installs a blacklist of component identifiers. Main then
 * initializes CoBA with initData, whose bpiMain is a Program instance that receives the lifecycle
 * callbacks, installs a show-status handler, and starts the framework. On freestyle or
 * smart-monitor devices the load flag is set at startup. On other devices the first app-control
 * event invokes the RootReload command, which the first-screen component handles by setting that
 * flag and reloading its children.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.System;
using Config = Tizen.TV.System.Config;

namespace Com.Quavilor.TV.QuickSetting
{
    class Program : BPIMain, IConfigStrListener
    {
        /// <summary>
        /// Set only after RootReload has been invoked, so the reload runs at most once per Program
        /// instance. On freestyle or smart-monitor devices it stays false, because those devices
        /// set the load flag at startup instead.
        /// </summary>
        private bool IsLoaded = false;

        public string Title
        {
            get => "QUICKSETTINGS";
        }

        public Program() : base() { }

        /// <summary>
        /// With short-circuit evaluation, the two device checks are only reached while IsLoaded is
        /// false. Until the first reload, each event can therefore query system config again and
        /// log the result.
        /// </summary>
        public void OnAppControlReceived(AppControlEventArgs e)
        {
            FSLogger.Error("[PERFORMANCE_TEST] OnAppControlReceive");
            if (IsLoaded == false && IsFreestyle() == false && IsSmartMonitor() == false)
            {
                FSLogger.Error("Load all nodes!!");
                // Both arguments are null; the first-screen component's OnCommand, which handles
                // RootReload, reads neither the values nor the callback.
                Singleton<ServiceManager>.GetInstance().InvokeService("RootReload", null, null);
                IsLoaded = true;
            }
        }

        public void OnCreate()
        {
            FSLogger.Error("OnCreate");
        }

        public void OnHide()
        {
            FSLogger.Error("OnHide");
        }

        public void OnLocaleChanged(string changedLocale)
        {
            FSLogger.Error("changedLocale : {0}, / Current Culture {1}", changedLocale, CultureInfo.CurrentCulture);
        }

        public void OnLowMemory()
        {
            FSLogger.Error("OnLowMemory");
        }

        public void OnPause()
        {
            FSLogger.Error("OnPause");
        }

        public void OnResume()
        {
            FSLogger.Error("OnResume");
        }

        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            FSLogger.Error("OnChange");
            switch (key)
            {
                default:
                    throw new Exception($"Unknown key:{key}");
            }
        }

        public void OnShow()
        {
            FSLogger.Error("OnShow");
        }

        public void OnTerminate()
        {
            FSLogger.Error("OnTerminate");
        }

        /// <summary>
        /// A constant true, so CheckShowStatus returns false on every call.
        /// </summary>
        private static readonly bool preloading = true;
        private static readonly string[] Args = { };

        /// <summary>
        /// Handed to CoBA.Initialize in Main. Because bpiMain is a new Program, the instance
        /// callbacks above run on that object. As a static initializer, it is built before Main
        /// first reads it.
        /// </summary>
        private static readonly CoBAInitData initData = new CoBAInitData()
        {
            packageName = "com.quavilor.tv.quicksetting",
            packageOwnerEmail = "app.owner@vendor.example",

            presentationDllName = "QSView.dll",
            presentationPackageName = "com.quavilor.tv.quicksetting",
            resourcePackageName = "com.quavilor.tv.quicksetting",

            logTag = "QUICKSETTINGS",
            fileLogPath = "/run/user/5001/quicksettings_log.txt",
            bpiMain = new Program()
        };
        
        /// <summary>
        /// Both configuration steps fill the ComponentManager before CoBA.Initialize receives
        /// initData. The show-status handler is installed after initialization and before
        /// CoBA.Start runs with the command-line arguments.
        /// </summary>
        private static void Main(string[] args)
        {
            FSLogger.Error("[PERFORMANCE_TEST] Main START");
            BuildConfiguration();
            SetCompList();
            CoBA.Initialize(initData);
            // If BPIFactory returns no instance, the null-conditional skips installing the handler
            // instead of throwing.
            BPIFactory.GetInstance()?.SetCheckShowStatusHandler(new CheckShowStatusHandler(CheckShowStatus));
            CoBA.Start(args);
            FSLogger.Error("[PERFORMANCE_TEST] Main END");
        }

        /// <summary>
        /// On freestyle or smart-monitor devices the load flag is set here. The first-screen cache
        /// then lists its setting child from the start rather than waiting for the RootReload
        /// command. The factory is registered under the component's CLASS_ID string.
        /// </summary>
        private static void BuildConfiguration()
        {
            FSLogger.Error("[PERFORMANCE_TEST] BuildConfiguration START");

            if(IsFreestyle() == true || IsSmartMonitor() == true)
            {
                QuickSettingsLoadMgr.IsNeedLoad = true;
            }
            ComponentManager instance = Singleton<ComponentManager>.GetInstance();
            instance.AddComponent(QuickSettingsFirstScreen.CLASS_ID, new DelegateFork(QuickSettingsFirstScreen.Alloc), 2);
            FSLogger.Error("[PERFORMANCE_TEST]: BuildConfiguration END");
        }

        /// <summary>
        /// Passes a list of package and component identifiers to the ComponentManager as a
        /// blacklist.
        /// </summary>
        private static void SetCompList()
        {
            List<string> compbase = new List<string>
            {
                "com.quavilor.tv.coba.smartthings",
                "com.quavilor.tv.coba.mvicon",
                "com.quavilor.tv.coba.mviotcamera",
                "com.quavilor.tv.coba.privacychoice",
                "org.tizen.art-app",
                "com.quavilor.tv.coba.apps",
                "com.quavilor.tv.coba.adagent",
                "com.quavilor.tv.coba.decor",
                "com.quavilor.tv.coba.art",
                "com.quavilor.tv.coba.mvsound",
                "com.quavilor.tv.coba.setting.devicemanager",
                "com.quavilor.tv.coba.quaviloraccount",
                "com.quavilor.tv.coba.aodview",
                "com.quavilor.tv.coba.ambientcontentart",
                "com.quavilor.tv.coba.dhcategory",
                "com.quavilor.tv.coba.msview",
                "org.tizen.ambientapp",
                "com.quavilor.tv.coba.ambientcontentabout",
                "com.quavilor.tv.coba.soundmirroring",
                "com.quavilor.tv.coba.ambienttv",
                "com.quavilor.tv.coba.home",
                "com.quavilor.tv.coba.healthview",
                "com.quavilor.tv.coba.clock",
                "com.quavilor.tv.coba.mvscreensize",
                "com.quavilor.tv.coba.remoteguide",
                "com.quavilor.tv.coba.mvpictureinpicture",
                "com.quavilor.tv.coba.ambientcontentroutine",
                "com.quavilor.tv.coba.mvcontents",
                "com.quavilor.tv.coba.photo",
                "com.quavilor.tv.coba.edenview",
                "com.quavilor.tv.coba.remoteworkspace",
                "com.quavilor.tv.coba.mobilebff",
                "com.quavilor.tv.ContentsBrowser",
                "com.quavilor.tv.coba.ambientcontentapp",
                "com.quavilor.tv.coba.multiscreen",
                "com.quavilor.tv.coba.mvmobile",
                "com.quavilor.tv.coba.home-notification",
                "com.quavilor.tv.digitalbutler-app",
                "com.quavilor.tv.coba.ambient",
                "com.quavilor.tv.coba.livetv",
                "com.quavilor.tv.coba.search",
                "com.quavilor.tv.coba.specialedition",
                "com.quavilor.tv.coba.poster",
                "com.quavilor.tv.coba.source",
                "com.quavilor.tv.coba.usbcam",
                "com.quavilor.tv.coba.cinemagraph",
                "com.quavilor.tv.coba.vrview",
                "com.quavilor.tv.coba.ambientsetting",
                "com.quavilor.tv.coba.socialchat",
                "com.quavilor.tv.quavilordex",
                "com.quavilor.tv.gamehome",
                "com.quavilor.tv.coba.pconscreen",
                "com.quavilor.ep.hotelfs",
                "tv6pbVMQFF",
                "com.quavilor.tv.coba.privacy_app",
                "com.quavilor.tv.social-chat-app",
                "com.quavilor.tv.CNMedia",
                "com.quavilor.tv.social-chat-service"
            };

            // The hotel component is appended only when the B2B feature flag is off, so on B2B
            // devices it is left out of the blacklist.
            if (IsB2BSupport() == false)
            {
                compbase.Add("com.quavilor.ep.coba.hotel");
            }
            
            ComponentManager instance = Singleton<ComponentManager>.GetInstance();
            instance.SetBlackList(compbase);
        }

        /// <summary>
        /// Registered as the show-status handler in Main. It logs the preloading value and returns
        /// its negation, which is false given the constant.
        /// </summary>
        private static bool CheckShowStatus()
        {
            FSLogger.Error("preloading: {0}", preloading ? "TRUE" : "FALSE");
            if(preloading == true)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each of these three checks reads one custom boolean feature key from system info, logs
        /// it and returns it. Nothing is cached, so every call queries the config again.
        /// </summary>
        public static bool IsB2BSupport()
        {
            bool isB2B = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/ep.eden_for_b2btv.support");
            FSLogger.Info($"isB2B : {isB2B}");
            return isB2B;
        }
        public static bool IsFreestyle()
        {
            bool isFreestyle = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/luxo.lighthome_support");
            FSLogger.Info($"isFreestyle : {isFreestyle}");
            return isFreestyle;
        }

        public static bool IsSmartMonitor()
        {
            bool isSmartMonitor = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.smart_monitor_feature_support");
            FSLogger.Info($"isSmartMonitor : {isSmartMonitor}");
            return isSmartMonitor;
        }
    }
}
