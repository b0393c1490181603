/*
 * Runs a TV home media launcher process on the CoBA framework. Main checks the on-disk SQLite
 * cache, applies any pending reset, registers components and their loading order, and then hands
 * control to CoBA.Start, which calls the lifecycle methods on the Program instance stored in
 * initData. OnCreate starts service singletons on a background task. OnAppControlReceived turns
 * app-control key/value pairs into actions: adding apps or sources to the launcher, adding or
 * removing TV key profiles, registering vconf keys, forwarding focus requests, and exiting. When
 * an add has to wait for the category page to load, the id is parked in storeId or sourceCompId
 * and this instance registers as a BPI listener; OnBPIEvent finishes the add when
 * RESPONSE_LOAD_PAGE arrives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;
using Tizen.Applications;
using Com.Quavilor.TV.Home.Media;
using Tizen.TV.Application;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Globalization;
using Newtonsoft.Json;

using Tizen;
using Tizen.TV.Service.CoBA2.Core;
using Tizen.System;


namespace Com.Quavilor.TV.Home.Media
{
    using CoBA = Tizen.TV.Service.CoBA2.Core.CoBA;
    using CoBAInitData = Tizen.TV.Service.CoBA2.Core.CoBAInitData;

    /// <summary>
    /// Serves as both the BPI main entry and the BPI event listener. The only instance shown is the
    /// one built inside initData, so the instance fields below belong to the object that CoBA calls
    /// back.
    /// </summary>
    internal class Program : BPIMain, OnBPIListener
    {
        private static readonly string LOGTAG = "HOME_MEDIA";
        private static readonly string HomeMediaPackageName = "com.quavilor.tv.home.media";
        /// <summary>
        /// CheckDBFile treats the database as usable only when this marker file and dbFile both
        /// exist and the header check passes; in every other case it deletes both files.
        /// </summary>
        private static readonly string dbReady = "/home/owner/apps_rw/com.quavilor.tv.home.media/shared/trusted/db_ready";
        private static readonly string dbFile = "/home/owner/apps_rw/com.quavilor.tv.home.media/shared/trusted/sqlite.db";
        /// <summary>
        /// Used to look up the media category component, and in OnLowMemory to decide whether this
        /// category is the one currently shown.
        /// </summary>
        private static readonly string MyCategory = "d/media.category";
        /// <summary>
        /// Set to 1 on the first app-control request this process receives.
        /// </summary>
        private static readonly string HomeMediaDone = "memory/eden/home_media_done";

        /// <summary>
        /// Static field initializers run in textual order, so LOGTAG and HomeMediaPackageName
        /// already hold their values here; if this field were moved above them, it would capture
        /// nulls.
        /// </summary>
        private static CoBAInitData initData = new CoBAInitData
        {
            packageName = HomeMediaPackageName,
            packageOwnerEmail = "package.owner@mail.example",
            presentationDllName = "ImplViewDB.dll",
            presentationPackageName = "com.quavilor.tv.coba.viewdb",
            resourcePackageName = HomeMediaPackageName,
            logTag = LOGTAG,
            fileLogPath = "/run/user/5001/home-media.txt",
            bpiMain = new Program()
        };

        public string Title { get { return "HOME_MEDIA"; } }

        /// <summary>
        /// Guards the one-time vconf and process-group setup in OnAppControlReceived. It is set
        /// before that setup runs, so a failure there is never retried.
        /// </summary>
        private bool initDone = false;
        /// <summary>
        /// Set by a "smarthub_reset" request just before Exit; OnTerminate reads it and performs
        /// the reset.
        /// </summary>
        private bool smarthubReset = false;
        /// <summary>
        /// Lazily cached first component of MyCategory; its Node is the page that RequestLoadPage
        /// loads.
        /// </summary>
        private Component category = null;
        /// <summary>
        /// Pending store app id that waits for RESPONSE_LOAD_PAGE. A second request that arrives
        /// before the response overwrites it, so only the last id is added.
        /// </summary>
        private string storeId = null;
        /// <summary>
        /// Pending source component id that works like storeId and is consumed, then cleared, in
        /// OnBPIEvent.
        /// </summary>
        private string sourceCompId = null;

        public Program()
        {
        }

        /// <summary>
        /// Creates the watchdog through the event manager, starts the service singletons off the
        /// calling thread, and registers CPU inheritance. OnTerminate later unregisters it.
        /// </summary>
        public void OnCreate()
        {
            FSLogger.ErrorC("%s1");
            FSEventManager.Send((o) =>
            {
                var watchDog = Singleton<WatchDog>.GetInstance();
            });
            // The task is not awaited, so OnCreate returns while these singletons are still being
            // created, in the order written.
            Task.Run(() =>
            {
                Singleton<TVServiceManager>.GetInstance().InitializeServiceListCache();
                FSLogger.DebugC("%s1", "Create TVServiceManager END");
                SourceManager.GetInstance();
                FSLogger.DebugC("%s1", "Create SourceManager END");
                Singleton<MbrManager>.GetInstance();
                FSLogger.DebugC("%s1", "Create MbrManager END");

                Singleton<TVKeyManager>.GetInstance();
                FSLogger.DebugC("%s1", "Create TVKeyManager END");

                Singleton<LauncherAddToHomeHandler>.GetInstance();
                FSLogger.DebugC("%s1", "Create LauncherAddToHomeHandler END");

                Singleton<KPILogger>.GetInstance();
            });

            FSLogger.DebugC("ResourceRegisterCpuInheritanceDestination: %s1", DB.PACKAGE_NAME);
            ResourcePidInfo pidInfo = new ResourcePidInfo { Pid = 0, Tid = IntPtr.Zero, TidCount = 0 };
            // Paired with ResourceUnregisterCpuInheritanceDestination in OnTerminate, which uses
            // the same package name.
            Tizen.System.Resource.ResourceRegisterCpuInheritanceDestination(DB.PACKAGE_NAME, pidInfo);
        }

        /// <summary>
        /// Handles every launch request. Keys are read in one pass over e.control: most actions run
        /// at once, while addToHome and tvkey entries are collected and processed after the loop.
        /// The /tmp marker is created at the end unless an early return happens first.
        /// </summary>
        public void OnAppControlReceived(AppControlEventArgs e)
        {
            FSLogger.ErrorC($"OnAppControlReceive: {e}");
            FSLogger.ErrorC("OnAppControlReceive: %s1", e.CallerAppId);

            if (!initDone)
            {
                // This block runs only on the first request, because initDone stays true
                // afterwards.
                Vconf.SetInt(HomeMediaDone, 1);

                initDone = true;
                try
                {
                    using (Process p = Process.GetCurrentProcess())
                    {
                        int pid = p.Id;
                        // Puts this process into the same process group as its last caller, using
                        // the caller's pid as the group owner.
                        int ownerPid = AppManagerExtension.GetLastCallerPid(pid);
                        FSLogger.ErrorC("SetProcessGroup: OwnerPID [%d1], ChildPID [%d2]", ownerPid, pid);
                        AppManagerExtension.SetProcessGroup(ownerPid, pid);
                    }
                }
                catch (Exception ex)
                {
                    FSLogger.ErrorC(ex.Message);
                }
            }

            // dic collects the addToHome keys. tvKeyDic is created only when a tvkey entry
            // appears, so a null tvKeyDic later means no TV key request was sent.
            var dic = new Dictionary<string, string>();
            Dictionary<string, string> tvKeyDic = null;
            if (e.control != null)
            {
                foreach (var pair in e.control)
                {
                    FSLogger.DebugC("OnAppControlReceived   %s1 = %s2", pair.Key, pair.Value);
                    // This is a substring test, so any key containing "appId" matches, for example
                    // "callerappId". If the category lookup fails, the method returns at once and
                    // skips the remaining pairs, the addToHome and tvkey handling, and the marker
                    // file.
                    if (pair.Key.Contains("appId"))
                    {
                        if (category == null)
                        {
                            List<Component> components = new List<Component>();
                            AppListManager.GetInstance().GetComponents(MyCategory, ref components);
                            if (components.Count == 0)
                            {
                                FSLogger.Exception(new Exception(MyCategory + " category has not created yet!!"));
                                return;
                            }
                            category = components.FirstOrDefault();
                        }

                        // The app is added only after the category page finishes loading, in
                        // OnBPIEvent. Here the code just records the id and requests the load.
                        storeId = pair.Value;
                        BPIFactory.GetInstance()?.RegisterEvent(this);
                        BPIFactory.GetExtInstance()?.RequestLoadPage(category.Node);
                    }
                    else if (pair.Key.Contains("smarthub_reset"))
                    {
                        smarthubReset = true;
                        // Exits the application; OnTerminate sees smarthubReset and calls
                        // DoReset(true).
                        Tizen.Applications.Application.Current?.Exit();
                    }
                    else if (pair.Key.Contains("DBError"))
                    {
                        FSLogger.ErrorC("DBError");
                        // On the next start, CheckDBFile finds the marker without the database
                        // file and deletes the marker too, so the cache is rebuilt from scratch.
                        File.Delete(dbFile);
                        Tizen.Applications.Application.Current?.Exit();
                    }
                    else if (pair.Key == "addToHomeType" ||
                        pair.Key == "addToHomeId" ||
                        pair.Key == "addToHomeFrom" ||
                        pair.Key == "addToHomeSourceType")
                    {
                        FSLogger.DebugC("%s1: %s2", pair.Key, pair.Value);
                        // e.control is enumerated as unique dictionary keys, so Add cannot hit a
                        // duplicate key here.
                        dic.Add(pair.Key, pair.Value);
                    }
                    else if (pair.Key == "__COBA_REQUEST_FOCUS_GROUPTAG__")
                    {
                        FSLogger.DebugC("%s1: %s2", pair.Key, pair.Value);

                        string groupTagId = pair.Value;
                        if (!String.IsNullOrEmpty(groupTagId))
                        {
                            PreviewManager pmSharedElement = new PreviewManager();
                            string groupId = "";
                            // Resolves the group tag to a component id through PreviewManager. If
                            // nothing is found, groupId stays empty and the request is dropped.
                            pmSharedElement.Get(groupTagId, "ComponentID", ref groupId);
                            FSLogger.DebugC("GroupTag: %s1, ComponentID: %s2", groupTagId, groupId);
                            if (!String.IsNullOrEmpty(groupId))
                            {
                                // Forwards the focus request to the csfs app as a new launch that
                                // carries only the resolved component id.
                                FSEventManager.Send((obj) =>
                                {
                                    var para = new Dictionary<string, string>();
                                    para.Add("__COBA_REQUEST_FOCUS_GROUPTAG__", groupId);
                                    AppLauncher.LaunchApp("com.quavilor.tv.csfs", para, false);
                                });
                            }
                        }
                    }
                    else if (pair.Key == "tvkey" || pair.Key == "tvkey_uuid" || pair.Key == "tvkey_position")
                    {
                        if (tvKeyDic == null)
                        {
                            tvKeyDic = new Dictionary<string, string>();
                        }
                        // These values are only collected here; the add or remove happens after
                        // the loop, once both tvkey and tvkey_uuid are known.
                        tvKeyDic.Add(pair.Key, pair.Value);
                        FSLogger.Debug($"TVKey  ({pair.Key}: {pair.Value})");
                    }
                    else if (pair.Key == "livetv_enable")
                    {
                        Singleton<TVKeyManager>.GetInstance().SetTVKeyOption(pair.Key, pair.Value);
                        // Passes a copy of the entire control payload, so LaunchHomeByTVKey can
                        // check __NO_RAISE_WINDOW.
                        LaunchHomeByTVKey(new Dictionary<string, string>(e.control));
                    }
                    else if (pair.Key == "vconfReg")
                    {
                        // The value is a JSON object that maps each vconf key to a list of
                        // strings. For example, {"k":["a","b"]} leads to one SetLauncherVconf("k",
                        // ["a","b"]) call. A JSON null gives null and is skipped.
                        var vconfDataDic = JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(pair.Value);
                        if (vconfDataDic != null)
                        {
                            foreach (var kvp in vconfDataDic)
                            {
                                Singleton<LauncherVconfManager>.GetInstance().SetLauncherVconf(kvp.Key, kvp.Value);
                            }
                        }
                    }
                    else if (pair.Key == "EOS")
                    {
                        // The value is a JSON array of vconf key names that is passed whole to
                        // CategoryServiceEnd.
                        List<string> vconfKeyList = JsonConvert.DeserializeObject<List<string>>(pair.Value);
                        if (vconfKeyList != null)
                        {
                            Singleton<LauncherVconfManager>.GetInstance().CategoryServiceEnd(vconfKeyList);
                        }
                    }
                }
            }

            if (dic.Count > 0)
            {
                try
                {
                    // A missing key leaves the out variable null, and both type and id must be
                    // non-empty before anything is added.
                    dic.TryGetValue("addToHomeType", out string type);
                    dic.TryGetValue("addToHomeId", out string id);
                    if (!string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(type))
                    {
                        AddToHomeManager.AddToHomeFrom tapFrom = AddToHomeManager.AddToHomeFrom.TAP_NONE;
                        // "sourceBG" follows the same path as "source"; the only difference is the
                        // true background flag passed to AddSourceToMediaLauncher.
                        if (type == "source" || type == "sourceBG")// source
                        {
                            // When a source type is given, the add is deferred in the same way as
                            // the appId path: the id is rewritten into a full component id and
                            // kept until the page loads.
                            if (dic.TryGetValue("addToHomeSourceType", out string sourceTypeStr))
                            {
                                Singleton<KPILogger>.GetInstance().SetExtraReference("fromCategory");

                                // NumberStyles.Any also accepts surrounding whitespace, a sign and
                                // group separators. A value such as "x" throws FormatException,
                                // which the catch below logs.
                                SourceType sourceType = (SourceType)int.Parse(sourceTypeStr, NumberStyles.Any, CultureInfo.InvariantCulture);
                                FSLogger.DebugC("%s1 : %s2", FSLogger.GetEnumName(sourceType), id);
                                id = Component.ComponentID(SourceIDConverter.SourceClassID(sourceType), id);

                                if (category == null)
                                {
                                    List<Component> components = new List<Component>();
                                    AppListManager.GetInstance().GetComponents(MyCategory, ref components);
                                    if (components.Count == 0)
                                    {
                                        FSLogger.Exception(new Exception(MyCategory + " category has not created yet!!"));
                                        return;
                                    }
                                    category = components.FirstOrDefault();
                                }

                                sourceCompId = id;
                                BPIFactory.GetInstance()?.RegisterEvent(this);
                                BPIFactory.GetExtInstance()?.RequestLoadPage(category.Node);
                            }
                            else if (dic.TryGetValue("addToHomeFrom", out string from))
                            {
                                // Enum.Parse matches the enum member name exactly, case included.
                                // An unknown name throws and is logged by the catch below.
                                tapFrom = (AddToHomeManager.AddToHomeFrom)Enum.Parse(typeof(AddToHomeManager.AddToHomeFrom), from);
                                if (tapFrom == AddToHomeManager.AddToHomeFrom.TAP_NONE)
                                {
                                    // Only a TAP_NONE add records the id under the custom key
                                    // AddedToHomeSourceID.
                                    Singleton<Vdb>.GetInstance().SetCustomKey("AddedToHomeSourceID", id);
                                }

                                FSLogger.DebugC("AddSourceToMediaLauncher: %s1, %s2, %s3", id, FSLogger.GetEnumName(tapFrom), type);
                                Singleton<KPILogger>.GetInstance().SetExtraReference("source");
                                CategoryManager.AddSourceToMediaLauncher(id, tapFrom, type == "sourceBG" ? true : false);
                            }
                        }
                        else if (type == "app")// app
                        {
                            FSLogger.DebugC("AddAppToMediaLauncher: %s1", id);
                            Singleton<KPILogger>.GetInstance().SetExtraReference("apps");
                            // An app add is applied immediately and does not wait for a page load.
                            CategoryManager.AddAppToMediaLauncher(id);
                        }
                    }
                }
                catch (Exception ex)
                {
                    FSLogger.ErrorC("Can not add to launcher: %s1", ex.Message);
                    FSLogger.Error(ex);
                }
            }

            if (tvKeyDic != null)
            {
                // Nothing happens unless both tvkey and tvkey_uuid were present in the request.
                if (tvKeyDic.TryGetValue("tvkey", out string key) && tvKeyDic.TryGetValue("tvkey_uuid", out string uuid))
                {
                    try
                    {
                        if (key == "add")
                        {
                            // A missing profile is only logged and the component is still added.
                            // In that case info is null, which selects TAP_BY_TVKEY below.
                            if (!Singleton<TVKeyManager>.GetInstance().GetTVKeyProfileData(uuid, out TVKeyManager.TVKeyProfileInfo info) || info == null)
                            {
                                FSLogger.ErrorC("There is no data for %s1. (Add Component. Cache will be updated later)", uuid);
                            }

                            // TV key components use a fixed scheme: the livetv class plus "TVKEY/"
                            // and the uuid. Remove builds the same id, so the two operations stay
                            // paired.
                            string compId = Component.ComponentID("s/livetv", "TVKEY/" + uuid);
                            FSLogger.ErrorC("[%s1] id: %s2, compID: %s3", key, uuid, compId);

                            if (!AppListManager.GetInstance().CheckComponent(compId))
                            {
                                // For example, a profile with launcherPosition -1 is added as
                                // TAP_MEDIA_LAUNCHER, while position 2 or a missing profile is
                                // added as TAP_BY_TVKEY.
                                CategoryManager.AddSourceToMediaLauncher(compId, info != null && info.launcherPosition == -1 ? AddToHomeManager.AddToHomeFrom.TAP_MEDIA_LAUNCHER : AddToHomeManager.AddToHomeFrom.TAP_BY_TVKEY, false);
                            }
                            else
                            {
                                FSLogger.ErrorC("%s1 is already exist", compId);
                            }

                            // Home is launched whether or not the component already existed.
                            LaunchHomeByTVKey(new Dictionary<string, string>(e.control));
                        }
                        else if (key == "remove")
                        {
                            string compId = Component.ComponentID("s/livetv", "TVKEY/" + uuid);
                            FSLogger.ErrorC("[%s1] id: %s2, compID: %s3", key, uuid, compId);

                            if (AppListManager.GetInstance().CheckComponent(compId))
                            {
                                // Removal is skipped when the component is absent, so repeating a
                                // remove request does nothing.
                                AppListManager.GetInstance().RemoveComponent(compId);
                            }

                            LaunchHomeByTVKey(new Dictionary<string, string>(e.control));
                        }
                        else
                        {
                            FSLogger.InfoC("%s1 is not handled command", key);
                        }
                    }
                    catch (Exception ex)
                    {
                        FSLogger.Error(ex);
                    }
                }
            }

            // CreateFile does nothing if the file already exists, so only the first handled
            // request creates it.
            CreateFile("/tmp/home_media_done");
        }

        public void OnPause()
        {
            FSLogger.ErrorC("%s1");
        }

        public void OnResume()
        {
            FSLogger.ErrorC("%s1");
        }

        public void OnShow()
        {
            FSLogger.ErrorC("%s1");
        }

        public void OnHide()
        {
            FSLogger.ErrorC("%s1");
        }

        public void OnLowMemory()
        {
            // Reads the current low-memory level from the framework configuration. Levels other
            // than 2 and 4 cause no action.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CONFIG_INT_LOW_MEMORY, out int level);
            FSLogger.ErrorC("OnLowMemory : %d1", level);
            switch (level)
            {
                case 2:
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CONFIG_STR_CURRENT_CATEGORY, out string currentCategory);
                    FSLogger.InfoC("Current Category : %s1", currentCategory);
                    // At level 2 the process exits only when another category is on screen, so it
                    // stays alive while its own category is showing.
                    if (currentCategory != MyCategory)
                    {
                        FSLogger.ErrorC("Exit on Low Memory : Soft Warning");
                        Tizen.Applications.Application.Current?.Exit();
                    }
                    break;

                case 4:
                    Vconf.GetInt("memory/eden/activate_status", out int homeActive);
                    FSLogger.InfoC("Home is Active : %d1", homeActive);
                    // At level 4 the process exits only when the activate_status vconf reads 0.
                    // Any other value keeps it running.
                    if (homeActive == 0)
                    {
                        FSLogger.ErrorC("Exit on Low Memory : Hard Warning");
                        Tizen.Applications.Application.Current?.Exit();
                    }
                    break;
            }
        }

        public void OnLocaleChanged(string changedLocale)
        {
            FSLogger.ErrorC("changedLocale : %s1", changedLocale);
        }

        /// <summary>
        /// Finishes the work deferred by a "smarthub_reset" request, shuts down CoBA, and undoes
        /// the CPU inheritance registration made in OnCreate.
        /// </summary>
        public void OnTerminate()
        {
            FSLogger.ErrorC("OnTerminate: %s1", smarthubReset ? "T" : "F");
            if (smarthubReset)
            {
                // Clears the flag after the reset, so a repeated OnTerminate does not reset twice.
                Singleton<ResetManager>.GetInstance().DoReset(true);
                smarthubReset = false;
            }
            CoBA.Finish();

            FSLogger.DebugC("ResourceUnregisterCpuInheritanceDestination: %s1", DB.PACKAGE_NAME);
            Tizen.System.Resource.ResourceUnregisterCpuInheritanceDestination(DB.PACKAGE_NAME);
        }

        /// <summary>
        /// Order matters here: component allocators are registered before CoBA.Initialize, the
        /// database is initialized and checked before any reset runs, the loading order is set
        /// before Initialize, and the firstscreen marker is created after Initialize but before
        /// CoBA.Start takes over.
        /// </summary>
        private static void Main(string[] args)
        {
            FSLogger.ErrorC("%s1");
            BuildConfiguration();
            SetCompList();

            Singleton<PreviewSyncManager>.GetInstance().Start();

            DB.Initialize(HomeMediaPackageName, null);
            // Runs after DB.Initialize, so an invalid cache file found here is deleted after
            // initialization.
            CheckDBFile();

            FSSystemProperty.IsEdenProfile = true;

            // A reset that is pending from an earlier run is applied with false, whereas
            // OnTerminate calls DoReset(true) for a reset requested in this run.
            if (Singleton<ResetManager>.GetInstance().IsReset())
            {
                Singleton<ResetManager>.GetInstance().DoReset(false);
            }

            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CONFIG_STR_TV_SETTING, out string tvSetting);
            // When the TV setting reports PNP_SETUP, the no-recent flag is created.
            if (tvSetting == "PNP_SETUP")
            {
                Singleton<ResetManager>.GetInstance().CreateNoRecentFlag();
            }

            // The ComponentManager receives this list through SetLoadingOrder before CoBA starts.
            List<string> compLoadingOrderList = new List<string>()
            {
                "com.quavilor.tv.ContentsBrowser",
                "com.quavilor.tv.coba.newhome",
                "com.quavilor.tv.coba.dhcategory",
                "com.quavilor.tv.coba.adagent",
                "com.quavilor.tv.coba.apps"
            };

            Singleton<ComponentManager>.GetInstance().SetLoadingOrder(compLoadingOrderList);

            CoBA.Initialize(initData);
            CreateFile("/tmp/firstscreen_ready");
            CoBA.Start(args);
            // Logged only after CoBA.Start returns.
            FSLogger.ErrorC("%s1", "Main END");
        }

        /// <summary>
        /// Registers the three Media component classes with their Alloc factories, each with the
        /// value 4, before CoBA.Initialize.
        /// </summary>
        private static void BuildConfiguration()
        {
            FSLogger.ErrorC("%s1", "BuildConfiguration !!!!");
            var manager = Singleton<ComponentManager>.GetInstance();
            manager.AddComponent(MediaFirstscreen.CLASS_ID, MediaFirstscreen.Alloc, 4);
            manager.AddComponent(MediaSystemLayer.CLASS_ID, MediaSystemLayer.Alloc, 4);
            manager.AddComponent(MediaAppLayer.CLASS_ID, MediaAppLayer.Alloc, 4);
            FSLogger.ErrorC("%s1", "BuildConfiguration END!!!!");
        }

        /// <summary>
        /// Creates an empty marker file only if none exists, so an existing file keeps its content.
        /// Disposing the BinaryWriter also closes the underlying stream. Any IO error is logged and
        /// never thrown.
        /// </summary>
        public static void CreateFile(string filename)
        {
            try
            {
                if (File.Exists(filename))
                {
                    return;
                }

                FSLogger.CheckTimeC("%s1", filename);
                Stream myFileStream = File.Open(filename, FileMode.Create);
                using (var binWriter = new BinaryWriter(myFileStream))
                {
                }

                FSLogger.InfoC("%s1 is generated", filename);
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }
        }

        private static void SetCompList()
        {
        }

        /// <summary>
        /// Decides whether the cache survives: no marker gives false; marker plus database file
        /// gives the result of the header check; marker without database gives false. On false, or
        /// on any exception, both files are deleted. File.Delete on a missing file does not throw.
        /// </summary>
        private static void CheckDBFile()
        {
            bool result = true;
            try
            {
                if (!File.Exists(dbReady))
                {
                    result = false;
                }
                else if (File.Exists(dbFile))
                {
                    result = CheckDBHeader();
                }
                else
                {
                    result = false;
                }

                // if db not exist or DB header (ready flag) is invalid
                if (!result)
                {
                    File.Delete(dbReady);
                    File.Delete(dbFile);
                }
            }
            catch (Exception)
            {
                // The delete is retried inside its own try, so a failure here is logged but never
                // stops startup.
                try
                {
                    File.Delete(dbReady);
                    File.Delete(dbFile);
                }
                catch (Exception ex1)
                {
                    Tizen.InternalLog.Error(LOGTAG, ex1.Message);
                }
            }
        }

        /// <summary>
        /// Files shorter than 16 bytes are rejected before anything is read. Otherwise the first 16
        /// bytes go to IsDBHeader, and any other result returns false.
        /// </summary>
        private static bool CheckDBHeader()
        {
            byte[] dbHeaderBuf = new byte[16];

            using (FileStream stream = File.OpenRead(dbFile))
            {
                long fileSize = stream.Length;
                if (fileSize < 16)
                {
                    Tizen.InternalLog.Error(LOGTAG, "db len < 16");
                    return false;
                }

                stream.Read(dbHeaderBuf, 0, 16);

                if (IsDBHeader(dbHeaderBuf))
                {
                    Tizen.InternalLog.Error(LOGTAG, "DB valid header");
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Compares the buffer with the SQLite file header text "SQLite format". Indexes 0 to 5 and
        /// 7 to 12 are compared; index 6 and indexes 13 to 15 are not.
        /// </summary>
        private static bool IsDBHeader(byte[] buf)
        {
            if (buf[0] != 'S' || buf[1] != 'Q' || buf[2] != 'L' || buf[3] != 'i' ||
                buf[4] != 't' || buf[5] != 'e' || buf[7] != 'f' || buf[8] != 'o' ||
                buf[9] != 'r' || buf[10] != 'm' || buf[11] != 'a' || buf[12] != 't')
                return false;
            return true;
        }

        /// <summary>
        /// Home is launched unless the payload has __NO_RAISE_WINDOW set exactly to "enable". A
        /// missing key or any other value launches.
        /// </summary>
        private void LaunchHomeByTVKey(Dictionary<string, string> payload)
        {
            if (payload.TryGetValue("__NO_RAISE_WINDOW", out string isNoRais) && isNoRais == "enable")
            {
                FSLogger.DebugC("__NO_RAISE_WINDOW is enable. Do not launch csfs");
                return;
            }

            LaunchHome(payload);
        }

        /// <summary>
        /// The launch URI comes from the framework configuration. A null payload uses the overload
        /// without extras, but every caller shown passes a payload.
        /// </summary>
        private void LaunchHome(Dictionary<string, string> payload = null)
        {
            FSLogger.DebugC("");
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CONFIG_STR_CSFS_LAUNCH_URI, out string uri);

            if (payload == null)
            {
                AppLauncher.LaunchApp(uri);
            }
            else
            {
                AppLauncher.LaunchApp(uri, payload);
            }
        }

        /// <summary>
        /// Completes the adds deferred by OnAppControlReceived. Unregistering first means one load
        /// response consumes one registration, and each pending id is cleared after use so it is
        /// added only once.
        /// </summary>
        public void OnBPIEvent(BPIEvent e)
        {
            FSLogger.DebugC("%s1", FSLogger.GetEnumName(e));
            switch (e)
            {
                case BPIEvent.RESPONSE_LOAD_PAGE:
                    BPIFactory.GetInstance()?.UnregisterEvent(this);
                    if (!String.IsNullOrEmpty(storeId))
                    {
                        CategoryManager.AddAppToMedia(storeId);
                        storeId = null;
                    }
                    if (!String.IsNullOrEmpty(sourceCompId))
                    {
                        // A deferred source is always added as TAP_NONE without the background
                        // flag, whatever addToHomeType it arrived with.
                        CategoryManager.AddSourceToMediaLauncher(sourceCompId, AddToHomeManager.AddToHomeFrom.TAP_NONE, false);
                        sourceCompId = null;
                    }
                    break;
            }
        }
    }
}
