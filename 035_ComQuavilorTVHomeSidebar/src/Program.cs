/*
 * Starts the home sidebar on the CoBA framework and then handles the app's lifecycle and
 * app-control requests. Main registers the sidebar component, prepares the database files, sets
 * the blacklist and loading order, and fills the init data before it calls CoBA.Initialize and
 * CoBA.Start. The Program instance placed in that init data carries the On* handlers below.
 * OnAppControlReceived sets the smarthubReset flag, and OnTerminate reads and clears it. The
 * process-group setup runs once per process, guarded by initDone.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Tizen.Applications;
using Tizen.System;
using Tizen.TV.Application;
using Tizen.TV.System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;

namespace Com.Quavilor.TV.Home.Sidebar
{
    /// <summary>
    /// Acts both as the static startup code and as the instance handed to CoBA through
    /// initData.bpiMain.
    /// </summary>
    class Program : BPIMain
    {
        private static readonly string LOGTAG = "HOME_SIDEBAR";
        private static readonly string HomeSidbarPackageName = "com.quavilor.tv.home.sidebar";
        /// <summary>
        /// Marker file whose absence makes CheckDBFile discard the database at startup.
        /// </summary>
        private static readonly string dbReady = "/home/owner/apps_rw/com.quavilor.tv.home.sidebar/shared/trusted/db_ready";
        private static readonly string dbFile = "/home/owner/apps_rw/com.quavilor.tv.home.sidebar/shared/trusted/sqlite.db";

        public string Title { get { return "HOME_SIDEBAR"; } }

        /// <summary>
        /// Set on the first OnAppControlReceived call, so the process-group linking runs at most
        /// once.
        /// </summary>
        private bool initDone = false;

        /// <summary>
        /// Set when an app-control key contains "smarthub_reset" and consumed by OnTerminate, which
        /// runs the reset before shutdown.
        /// </summary>
        private bool smarthubReset = false;

        public Program() { }

        static void Main(string[] args)
        {
            FSLogger.SetLogTag(LOGTAG);
            FSLogger.CheckTimeC("1 %d1", FSLogger.CurrentTime());

            // Captured before configuration and database work, so the time passed to
            // CoBA.Initialize covers the whole startup.
            long cobaCreateElapsedTime = FSLogger.CurrentTime();

            BuildConfiguration();

            FSLogger.CheckTimeC("2 %d1", FSLogger.CurrentTime());

            // The DB is initialized before CheckDBFile, but CheckDBFile only touches the files on
            // disk.
            DB.Initialize(HomeSidbarPackageName, null);
            CheckDBFile();

            FSSystemProperty.IsEdenProfile = true;

            // A pending reset runs before any component list is set or CoBA is initialized.
            if(Singleton<ResetManager>.GetInstance().IsReset())
                Singleton<ResetManager>.GetInstance().DoReset();

            var BlackList = new List<string>{"com.quavilor.tv.coba.edenview",
                "com.quavilor.tv.coba.healthview",
                "com.quavilor.tv.coba.dhcategory",
                "com.quavilor.tv.coba.apps"};
            Singleton<ComponentManager>.GetInstance().SetBlackList(BlackList);

            List<string> LoadingOrder;
            // The two device types use different package lists and a different order, with
            // privacy_app first on the non-Android path.
            if(FSSystemProperty.IsAndroidTV)
            {
                LoadingOrder = new List<string>{
                    "com.quavilor.tv.coba.quaviloraccount",
                    "com.quavilor.tv.cnsearch",
                    "com.quavilor.tv.coba.art",
                    "com.quavilor.tv.CNLifePlus",
                    "com.quavilor.tv.CNGameHome",
                    "com.quavilor.tv.CNMedia",
                    "com.quavilor.tv.coba.newhome",
                    "com.quavilor.tv.coba.privacy_app",
                    "com.quavilor.tv.coba.home-notification",
                    "com.quavilor.tv.coba.setting",
                    "com.quavilor.tv.coba.multiscreen"};
            }
            else
            {
                LoadingOrder = new List<string>{
                    "com.quavilor.tv.coba.privacy_app",
                    "com.quavilor.tv.coba.quaviloraccount",
                    "com.quavilor.tv.coba.newhome",
                    "com.quavilor.tv.coba.art",
                    "com.quavilor.tv.gamehome",
                    "com.quavilor.tv.ContentsBrowser",
                    "com.quavilor.tv.coba.setting",
                    "com.quavilor.tv.coba.multiscreen"};
            }
            Singleton<ComponentManager>.GetInstance().SetLoadingOrder(LoadingOrder);
            CoBAInitData initData = new CoBAInitData();
            // The init data must be complete here because CoBA.Initialize consumes it on the next
            // line.
            InitialzeInitData(ref initData);
            CoBA.Initialize(initData, cobaCreateElapsedTime);

            FSLogger.CheckTimeC("3 %d1", FSLogger.CurrentTime());
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.ProductCluster, out string productCluster);
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.ProductSubCluster, out string productSubCluster);
            FSLogger.ErrorC("Home Sidebar CoBA.Initialize END : %s1 / %s2", productCluster, productSubCluster);

            // The watchdog is notified only after CoBA.Start returns.
            CoBA.Start(args);
            Singleton<WatchDog>.GetInstance().WatchDogNotify();
       }

        /// <summary>
        /// FillExternalPackageInitData returns false, so the default sidebar values below are
        /// always the ones written into initData.
        /// </summary>
        static void InitialzeInitData(ref CoBAInitData initData)
        {
            if (FillExternalPackageInitData(ref initData))
                return;

            initData.packageName = HomeSidbarPackageName;
            initData.presentationPackageName = "com.quavilor.tv.coba.viewdb";
            initData.presentationDllName = "ImplViewDB.dll";
            initData.logTag = LOGTAG;
            initData.fileLogPath = "/run/user/5001/home-sidebar.txt";
            initData.packageOwnerEmail = "sidebar.owner@mail.example";
            initData.loadDepth = 1;
            initData.initialFocusID = "s/setting";
            // A fresh Program instance, separate from any static state, receives the lifecycle
            // callbacks, while the flags live on this instance.
            initData.bpiMain = new Program();
        }

        static void BuildConfiguration()
        {
            FSLogger.DebugC("BuildConfiguration !!!!");
            var cm = Singleton<ComponentManager>.GetInstance();
            // Must run before CoBA.Initialize so the component is registered when loading begins.
            cm.AddComponent(SidebarFirstscreen.CLASS_ID, SidebarFirstscreen.Alloc, 10);
        }

        /// <summary>
        /// Deletes the marker and the database together whenever either one is missing or the
        /// header check fails, so the two are only kept as a pair.
        /// </summary>
        static void CheckDBFile()
        {
            bool result = true;
            try {
                if (File.Exists(dbReady) == false) {
                    result = false;
                } else if (File.Exists(dbFile) == false) {
                    result = false;
                } else {
                    result = CheckDBHeader();
                }

                // File.Delete does not throw for a missing file, so deleting both is harmless when
                // only one existed.
                if (result == false) {
                    File.Delete(dbReady);
                    File.Delete(dbFile);
                }
            } catch (Exception) {
                // Any failure while checking, such as a read error, also leads to deleting both
                // files, and a failure in this second attempt is only logged.
                try {
                    File.Delete(dbReady);
                    File.Delete(dbFile);
                } catch(Exception e2) {
                    Tizen.InternalLog.Error(LOGTAG, e2.Message);
                }
            }
        }

        /// <summary>
        /// Returns true only when the file holds at least 16 bytes and its first bytes match
        /// IsDBHeader. For example, a 10-byte file returns false, and the caller then deletes it.
        /// </summary>
        static bool CheckDBHeader()
        {
            byte[] buf = new byte[16];
            using (FileStream fs = File.OpenRead(dbFile))
            {
                long len = fs.Length;
                if (len < 16)
                {
                    Tizen.InternalLog.Error(LOGTAG, "db len < 16");
                    return false;
                }

                // The header is judged from this single read of the first 16 bytes.
                fs.Read(buf, 0, 16);
                //53, 51, 4c, 69, 74, 65, 20, 66, 6f, 72, 6d, 61, 74
                if (IsDBHeader(buf))
                {
                    Tizen.InternalLog.Error(LOGTAG, "DB invalid header");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Bytes 0 to 5 and 7 to 12 are compared, and bytes 6 and 13 to 15 may hold anything.
        /// </summary>
        static bool IsDBHeader(byte[] buf)
        {
            return  buf[0] == 0x53
                && buf[1] == 0x51
                && buf[2] == 0x4c
                && buf[3] == 0x69
                && buf[4] == 0x74
                && buf[5] == 0x65
                && buf[7] == 0x66
                && buf[8] == 0x6f
                && buf[9] == 0x72
                && buf[10] == 0x6d
                && buf[11] == 0x61
                && buf[12] == 0x74
                ;
        }

        /// <summary>
        /// Creates an empty file, or leaves an existing one untouched. Any exception is logged
        /// rather than thrown to the caller.
        /// </summary>
        public static void CreateFile(string filename)
        {
            try {
                if (File.Exists(filename) == true)
                    return;

                FSLogger.CheckTimeC("%s1", filename);
                // FileMode.Create with no writes leaves a zero-length file. The file is only used
                // as a marker.
                using (Stream filestream = File.Open(filename, FileMode.Create))
                    using (BinaryWriter filewriter = new BinaryWriter(filestream)) {
                        //nothing to do 
                    }
                FSLogger.InfoC("%s1 is generated", filename);
            } catch (Exception e) {
                FSLogger.Error(e);
            }
}

        static bool FillExternalPackageInitData(ref CoBAInitData initData)
        {
            return false;
        }

        /// <summary>
        /// The CheckTime scope times the whole method. The vconf flag and the manager singletons
        /// are built on a worker task, so OnCreate does not wait for them, while the Bixby init and
        /// CPU-inheritance registration run synchronously.
        /// </summary>
        public void OnCreate()
        {
            using (var tc = new CheckTime("OnCreate", "OnCreate"))
            {
                Singleton<WatchDog>.GetInstance().WatchDogNotify();

                Task.Run(()=>
                {
                    Vconf.SetInt("memory/eden/home_sidebar_ready", 1);
                    SourceAppManager.GetInstance();
                    FSLogger.DebugC("Create SourceAppManager END");
                    var sm = SourceManager.GetInstance();
                    FSLogger.DebugC("Create SourceManager END");
                    Singleton<KPILogger>.GetInstance();
                });

                Singleton<BixbyHandler>.GetInstance().Init();

                FSLogger.DebugC("ResourceRegisterCpuInheritanceDestination: %s1", DB.PACKAGE_NAME);
                // The registration made here is undone in OnTerminate with the same package name.
                var info = new ResourcePidInfo() { Pid = 0, Tid = IntPtr.Zero, TidCount = 0 };
                Resource.ResourceRegisterCpuInheritanceDestination(DB.PACKAGE_NAME, info);
            }
        }

        public void OnPause()
        {
            FSLogger.ErrorC("OnPause");
        }

        public void OnResume()
        {
            FSLogger.ErrorC("OnResume");
        }

        public void OnShow()
        {
            FSLogger.ErrorC("OnShow");
        }

        public void OnHide()
        {
            FSLogger.ErrorC("OnHide");
        }

        public void OnLowMemory()
        {
            FSLogger.ErrorC("OnLowMemory");
        }

        /// <summary>
        /// The reset branch runs before CoBA.Finish, so DoReset(true) still runs while CoBA is up.
        /// Clearing the flag keeps a repeated call from resetting twice.
        /// </summary>
        public void OnTerminate()
        {
            FSLogger.ErrorC("OnTerminate: %s1", smarthubReset ? "T" : "F");

            if (smarthubReset)
            {
                Singleton<ResetManager>.GetInstance().DoReset(true);
                Vconf.SetInt("memory/eden/smarthub_reset_sidebar", 1);
                smarthubReset = false;
            }

            Singleton<BixbyHandler>.GetInstance().Finish();

            // CPU-inheritance unregistration comes after CoBA shutdown, mirroring the order of
            // registration in OnCreate.
            CoBA.Finish();

            FSLogger.DebugC("ResourceUnregisterCpuInheritanceDestination: %s1", DB.PACKAGE_NAME);
            Resource.ResourceUnregisterCpuInheritanceDestination(DB.PACKAGE_NAME);
        }

        /// <summary>
        /// Scans every control key, sets flags, and then acts once after the loop. Keys are matched
        /// with Contains, so "myappId" counts as appId, and the first matching branch in the order
        /// shown wins for each key.
        /// </summary>
        public void OnAppControlReceived(AppControlEventArgs e)
        {
            FSLogger.ErrorC("OnAppControlReceive: %s1", e.CallerAppId);
            if (!initDone)
            {
                initDone = true;
                try
                {
                    // Links this process to the group of its last caller, and only on the first
                    // call because initDone is set before the attempt, even if it fails.
                    using(Process mProcess = Process.GetCurrentProcess())
                    {
                        int childPid = mProcess.Id;
                        int ownerPid = AppManagerExtension.GetLastCallerPid(childPid);
                        //For debugging purpose
                        FSLogger.ErrorC("SetProcessGroup: OwnerPID [%d1], ChildPID [%d2]", ownerPid, childPid);
                        AppManagerExtension.SetProcessGroup(ownerPid, childPid);
                    }
                }catch (Exception ex){
                    FSLogger.ErrorC(ex.Message);
                }
            }

            bool bAddToHome = false;
            bool bLaunchMedia = false;
            // When several keys contain "appId", the last one seen supplies the value.
            string appId = "";
            if (e.control != null)
            {
                foreach (var kvp in e.control)
                {
                    FSLogger.DebugC("OnAppControlReceived   %s1 = %s2", kvp.Key, kvp.Value);
                    if (kvp.Key.Contains( "smarthub_reset")) {
                        smarthubReset = true;
                        // Exit is requested but the loop keeps going, so later keys are still
                        // processed in this call.
                        Application.Current.Exit();
                    } else if (kvp.Key.Contains("DBError")) {
                        //DB error -> delete only the home-sidebar db and exit
                        FSLogger.ErrorC("DBError");
                        // Only the database file is removed. The marker remains, but CheckDBFile
                        // deletes both at the next start because the database is then missing.
                        File.Delete(dbFile);
                        Application.Current?.Exit();
                    } else if (kvp.Key.Contains("appId")) {
                        appId = kvp.Value;
                        bAddToHome = true;
                    } else if (kvp.Key.Contains("addToHome")) {
                        //if no appId is sent with addToHome bundle, just switch page only
                        bAddToHome = true;
                    } else if (kvp.Key == "tvkey" || kvp.Key == "tvkey_uuid" || kvp.Key == "tvkey_position" || kvp.Key == "livetv_enable") {
                        // The whole request is copied and forwarded once after the loop, even
                        // when it carries several tvkey keys.
                        bLaunchMedia = true;
                    }
                }
                // Forwarded once even when several tvkey keys were present, and only when the
                // control bundle was not null.
                if (bLaunchMedia)
                    LaunchUtil.LaunchMedia(new Dictionary<string, string>(e.control));
            }
            if (bAddToHome)
            {
                if (!string.IsNullOrEmpty(appId))
                {
                    // An app rejected by CheckAddApp is force-added to the media category after
                    // switching to that page. For example, {appId: X} with CheckAddApp(X) false
                    // leads to LaunchSwitchPage and then AddAppToMedia(X).
                    if (!Singleton<AddToHomeManager>.GetInstance().CheckAddApp(appId)) {
                        FSLogger.ErrorC("[Force Add] Add %s1 to Media Category", appId);
                        LaunchUtil.LaunchSwitchPage("d/media.category");
                        Tizen.TV.Service.CoBA2.Core.CategoryManager.AddAppToMedia(appId);
                    }
                }
                else
                {
                    // Without an appId, the request relies on EDIT add info stored earlier. When
                    // none exists, it falls back to opening Home.
                    if (Singleton<AddToHomeManager>.GetInstance().HasAddInfo(AddToHomeManager.AddType.EDIT))
                        Singleton<AddToHomeManager>.GetInstance().SwitchPageAndAddComponent(AddToHomeManager.AddType.EDIT);
                    else
                    {
                        FSLogger.ErrorC("addToHome is requested but there is no add info yet");
                        LaunchUtil.LaunchHome();
                    }
                }
            }

            // Written at the end of every call, but CreateFile only creates it on the first one.
            CreateFile(@"/tmp/home_sidebar_done");
        }

        public void OnLocaleChanged(string changedLocale)
        {
            FSLogger.ErrorC("OnLocaleChanged : %s1", changedLocale);
        }

    }
}
