/*
 * Brings up the app's services in phases and holds its package-wide settings. PreInitialize starts
 * events, logging, debugging, the database and a parallel worker, and the later phases depend on
 * these: Initialize logs through FSLogger and builds paths from DB. Initialize applies an
 * animation setting read from a file and queues a background job that sizes the download cache; on
 * Android TV builds it then blocks until the platform and the session bus report ready. Start
 * records the main thread, makes sure a synchronization context exists, initializes the component
 * libraries and installs the NUI backend. Stop shuts the view plugins down before cleaning up the
 * components.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Loader;
using System.Threading;
using System.Threading.Tasks;

using Tizen.Applications;
using Tizen.NUI;
using Tizen.TV.Application.Window;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CNMedia;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.System;
using Tizen.TV.System.SysEvent;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public class ServiceManager
    {
        /// <summary>
        /// These three values go to FSLogger.Initialize, and PACKAGE_ID is also passed to
        /// DB.Initialize.
        /// </summary>
        private const string LOG_TAG = "CSFS";
        private const string LOG_FILEPATH = "/run/user/5001/csfs.log";
        private const string PACKAGE_ID = "com.quavilor.tv.csfs";
        private SynchronizationContext uiSynchronizationContext = null;

        public void PreInitialize()
        {
            FSEventManager.Initialize();
            FSLogger.Initialize(PACKAGE_ID, LOG_TAG, LOG_FILEPATH, "");
            FSDebug.Initialize();
            DB.Initialize(PACKAGE_ID, null);
            FSParallelThread.Initialize(8);
        }

        /// <summary>
        /// Any exception is logged and not rethrown. A failure in CheckAnimation therefore also
        /// skips the download job registration and both readiness waits.
        /// </summary>
        public void Initialize()
        {
            try
            {
                this.CheckAnimation();

                // The job is queued on the lazy thread, so Initialize does not wait for the
                // download manager to be configured.
                FSLazyThread.RegisterJob((o) =>
                {
                    // Defaults are 1 MB per file, 50 MB in total and a 20 MB cap for animation
                    // data.
                    FSDownloadManager.FSInit init = new FSDownloadManager.FSInit();
                    init.MaxFileSize = 1024 * 1024; //1MB
                    init.MaxSize = 50 * 1024 * 1024; //50MB
                    init.UpdateCheck = false;
                    init.CheckValidation = true;

                    init.UseEnhance = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/aifw.aie_support");
					FSLogger.ErrorC("UseEnhancE: %s1", init.UseEnhance ? "T" : "F");
                    int animationDataMaxSize = 20 * 1024 * 1024; //20MB

                    // On 4K the total becomes 100 MB and the animation cap 70 MB; the per-file
                    // limit stays at 1 MB.
                    if (FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image4K)
                    {
                        init.MaxFileSize = 1024 * 1024; //1MB
                        init.MaxSize = 100 * 1024 * 1024; //100MB
                        animationDataMaxSize = 70 * 1024 * 1024; //70MB
                    }

                    /* CP에서 40MB 를 요청했지만 X40은 Heap 제약으로 30MB로 적용
                     * 추후 Heap 증설되면 40MB 이상으로 증설하면 됨
                     * LEDID Upscale gtk 등록되면 Heap 증설
                     * 참고: 20240130 OPH30 gtk 등록됨.
                     * */
                    if (GUIDef.ANDROID_TV_FLAG)
                    {
                        // On Android TV these values replace the resolution-based ones, except the
                        // animation cap. A 4K Android TV therefore gets 800 KB per file, 270 MB in
                        // total, 70 MB for animation and 30 MB for theme resources.
                        init.MaxFileSize = 800 * 1024; /* 800KB */
                        init.MaxSize = (278 - 8) * 1024 * 1024; /* (278 - 8) MB*/
                        int themeResourceSize = 30 * 1024 * 1024; /* 30MB */
                        // Each key is a directory under DB.PATH_SHARED_TRUSTED and each value is
                        // its byte cap. The fsdm entry uses init.MaxSize, so it follows whichever
                        // total was chosen above.
                        init.CategoryList = new Dictionary<string, int>()
                        {
                            { DB.PATH_SHARED_TRUSTED + "/data/image/fsdm/", init.MaxSize },
                            { DB.PATH_SHARED_TRUSTED + "/data/image/Lifestyle/", animationDataMaxSize },
                            { DB.PATH_SHARED_TRUSTED + "/data/image/themeResource/", themeResourceSize }
                        };
                    }
                    else
                    {
                        // Other builds get only the fsdm and animation directories, with no theme
                        // resource entry.
                        init.CategoryList = new Dictionary<string, int>()
                        {
                            { DB.PATH_SHARED_TRUSTED + "/data/image/fsdm/", init.MaxSize },
                            { DB.PATH_SHARED_TRUSTED + "/data/image/Lifestyle/", animationDataMaxSize }
                        };
                    }

                    FSDownloadManager.Initialize(init);
                });

                // Both waits do nothing unless ANDROID_TV_FLAG is set. When it is set, the
                // platform wait runs before the bus wait.
                CheckWaydroidReady();
                WaitForDBusReady();
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        public void Start()
        {
            // Recorded first, from the thread that calls Start, so later code can compare its own
            // thread against it.
            CurrentState.MainThreadId = Thread.CurrentThread.ManagedThreadId;
            FSLogger.DebugC("MainThread ID: %d1",CurrentState.MainThreadId );

            // An existing context is kept; one is only created when the thread has none, and then
            // it is captured below.
            if (SynchronizationContext.Current == null)
            {
                TizenSynchronizationContext.Initialize();
            }

            uiSynchronizationContext = SynchronizationContext.Current;

            FSLogger.ErrorC("ComponentEntry.Initialize Start");
            Tizen.TV.FLUX.Component.ComponentEntry.Initialize();
            FSLogger.ErrorC("ComponentEntry.Initialize END");

            FSLogger.ErrorC("ComponentExtensionEntry.Initialize Start");
            Tizen.TV.FLUX.Component.Extension.ComponentExtensionEntry.Initialize();
            FSLogger.ErrorC("ComponentExtensionEntry.Initialize END");

            VirtualScreenLinker.Instance().EnableAutoRemoveByRestack();

            // NUI environments
            FSLogger.ErrorC("Set DALI Thread. Total : 12, hybrid : 4");
            EnvironmentVariable.SetEnvironmentVariable("DALI_ASYNC_MANAGER_THREAD_POOL_SIZE ", "12");//The maximum number of handled by asynchronous manager's thread pool.
            EnvironmentVariable.SetEnvironmentVariable("DALI_ASYNC_MANAGER_LOW_PRIORITY_THREAD_POOL_SIZE ", "4");//The maximum number of low priority tasks to be handled by asynchronous manager's thread pool.

            // Installs the NUI implementation, so later BPIFactory users get it.
            BPIFactory.SetInstance(new ImplNUI());

            // Called only to create the instance at this point; the return value is discarded.
            SourceManager.GetInstance();

            if (!GUIDef.ANDROID_TV_FLAG)
            {
                // Runs on the parallel worker after the component setup above. The lambda returns
                // null because the task delegate must produce a value.
                FSParallelThread.Task((o) =>
                {
                    FSVoiceInteraction.Instance();  //should be called after UI Initialized.
                    return null;
                });
            }
        }

        public void Stop()
        {
            // The view plugins are finished before ComponentEntry.CleanUp releases the component
            // library they were built on.
            ViewPlugin.Finish();
            ViewPluginPage.Finish();
            Tizen.TV.FLUX.Component.ComponentEntry.CleanUp();
        }

        /// <summary>
        /// The file's text decides the mode: text containing "on" sets both the NUI and the FLUX
        /// variable to "1". Text containing only "off" sets both to "0". A missing file, or text
        /// with neither substring (the match is case-sensitive, so "ON" matches neither), leaves
        /// both variables untouched.
        /// </summary>
        private void CheckAnimation()
        {
            using (new CheckTime("Check Animation"))
            {
                string animationSettingPath = "/home/owner/share/animation";
                FileInfo fileInfo = new FileInfo(animationSettingPath);
                if (fileInfo.Exists)
                {
                    string animationMode = File.ReadAllText(animationSettingPath);

                    if (animationMode.Contains("on"))
                    {
                        Environment.SetEnvironmentVariable("NUI_ANIMATION_ENABLE_MODE", "1");
                        Environment.SetEnvironmentVariable("FLUX_ANIMATION_ENABLE_MODE", "1");
                    }
                    else if (animationMode.Contains("off"))
                    {
                        Environment.SetEnvironmentVariable("NUI_ANIMATION_ENABLE_MODE", "0");
                        Environment.SetEnvironmentVariable("FLUX_ANIMATION_ENABLE_MODE", "0");
                    }
                }
            }
        }

        private static void CheckWaydroidReady()
        {
            if (GUIDef.ANDROID_TV_FLAG)
            {
                using (new CheckTime("Check Waydroid Ready"))
                {
                    // The wait count depends on the chipset: the first named chipset gets 480, the
                    // second 600 and any other 720.
                    int count = (FSSystemProperty.Chipset == "OSCARP") ? 480 : ((FSSystemProperty.Chipset == "PONTUSM") ? 600 : 720);

                    FSLogger.ErrorC("Chipset == %s1, count = %d1", FSSystemProperty.Chipset, count);
                    CNMediaAPI.Instance().WaitingWaydroidReady(count);
                }
            }
        }

        /*
        * The DBus service runs on the sec-dbus-daemon, which is executed by the systemd.
        */
        private static void WaitForDBusReady()
        {
            if (GUIDef.ANDROID_TV_FLAG)
            {
                using (new CheckTime("CT:Wait SESSION_BUS ready"))
                {
                    try
                    {
                        // A result of 0 is only logged as not ready. The method goes on in either
                        // case, and an exception is caught here rather than reaching Initialize.
                        int ret = SysEvent.WaitDbusReady(SysEvent.BusType.Session, 10000);
                        if (ret == 0)
                        {
                            FSLogger.ErrorC("dbus is not ready");
                        }

                        FSLogger.ErrorC("dbus...");
                    }
                    catch (Exception ex)
                    {
                        FSLogger.Error(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Loads two assemblies from SHARED_LIB_PATH into the default load context on a thread-pool
        /// task and returns without waiting. The resource logic one, for example, resolves to
        /// BASE_PATH + "/shared/res/ResourceCSFS.dll". A load failure is logged and the second load
        /// is skipped if the first throws.
        /// </summary>
        private static void LoadResources()
        {
            Task.Run(() => {
                try
                {
                    FSLogger.DebugC("LoadResources");
                    string path = Globals.SHARED_LIB_PATH;

                    FSLogger.DebugC("Load dll path : %s1 / %s2", path, Globals.RESOURCE_LOGIC_DLL);
                    AssemblyLoadContext.Default.LoadFromAssemblyPath(path + Globals.RESOURCE_LOGIC_DLL);

                    FSLogger.DebugC("Load dll path : %s1 / %s2", path, Globals.TEXT_RESOURCE_DLL);
                    AssemblyLoadContext.Default.LoadFromAssemblyPath(path + Globals.TEXT_RESOURCE_DLL);

                    FSLogger.DebugC("resource load done");
                }
                catch(Exception ex)
                {
                    FSLogger.Error(ex);
                }
            });
        }
    }

    #region Configure
    internal static class Globals
    {
        public static readonly string PACKAGE_ID = "com.quavilor.tv.csfs";

        static string basePath = null;
        public static string BASE_PATH
        {
            get
            {
                // The path is looked up once and cached. If the lookup returns null, it is
                // repeated on the next access.
                if (basePath == null)
                {
                    basePath = PackageManagerAgent.GetInstance().Path(PACKAGE_ID);
                    FSLogger.DebugC("[%s1] Base Path : [%s2]", PACKAGE_ID, basePath);
                }

                return basePath;
            }
        }

        /// <summary>
        /// Static field initializers run in textual order, so PACKAGE_ID is already set when this
        /// initializer calls BASE_PATH.
        /// </summary>
        public static readonly string SHARED_LIB_PATH = BASE_PATH + "/shared/res/";
        public static readonly string RESOURCE_LOGIC_DLL = "ResourceCSFS.dll";
        public static readonly string TEXT_RESOURCE_DLL = "TextResourceCSFS.dll";

        // The launch request's extra data keys. entry_point, livetv_enable and __NO_RAISE_WINDOW are the keys
        // other callers send; no file gives the others, which are this build's names.
        public const string APP_CONTROL_ENTRY_POINT = "entry_point";
        public const string APP_CONTROL_NO_RAISE_WINDOW = "__NO_RAISE_WINDOW";
        public const string APP_CONTROL_LIVETV_ENABLE = "livetv_enable";
        public const string APP_CONTROL_BG_LAUNCH = "bg_launch";
        public const string APP_CONTROL_PAUSE = "pause";
        public const string APP_CONTROL_RESUME = "resume";
        public const string APP_CONTROL_RESET_CACHE = "reset_cache";
        public const string APP_CONTROL_CONNECTING_REQ = "connecting_req";
        public const string APP_CONTROL_ICON_UPDATED = "icon_updated";
        public const string APP_CONTROL_COMP_DISABLE = "comp_disable";
        public const string APP_CONTROL_COMP_ENABLE = "comp_enable";
        public const string APP_CONTROL_NO_SHOW = "no_show";
    }
}
#endregion
