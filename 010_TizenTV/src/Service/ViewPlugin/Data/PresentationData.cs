/*
 * Builds the data side of the presentation model. It reads each companion application's SQLite
 * database, converts its entity, element and menu-item rows into PresentationDataBase records, and
 * hands them to EntityManager, which builds entities and view models. Start-up runs PreInitialize,
 * may preload through DefaultFocusDBLoading, then Initialize either builds view models from the
 * preloaded map or loads the root through DBChanged; other category databases load on
 * dbLoadingThread, which later entry points join before they change CCDB.PATH. CCDB.PATH is shared
 * state: each loader points it at the database in use, and businessDB, keyed by that path,
 * supplies the reader. During a reset, processes that report UpdateAll are collected until both
 * the sidebar and the default category's process are ready.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading;
using Tizen.Applications;
using Tizen.TV.Service.VoiceInteraction;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.NUI;
using System.IO;
using Tizen.TV.Service.CoBA.BusinessData;

namespace Tizen.TV.Service.ViewPlugin.Data
{
    public partial class PresentationData : Singleton<PresentationData>, IReceived
    {
        #region Variable
        /// <summary>
        /// One business-database reader per database path, created on first load by CreateDBControl
        /// and looked up through CCDB.PATH; EntityFromUID treats a missing key as a database that
        /// has not been loaded.
        /// </summary>
        private readonly Dictionary<string, IBusinessData> businessDB = new Dictionary<string, IBusinessData>();
        /// <summary>
        /// Processes that reported UpdateAll while a reset is in progress; emptied by ClearReset.
        /// </summary>
        private readonly List<string> resetProcessList = new List<string>();

        private EntityManager entityManager = null;

        /// <summary>
        /// ClassID of the sidebar category opened by default; replaced by the root's
        /// extension.default_focus value when that value is present.
        /// </summary>
        private string sidebarDefaultFocus = DataDef.MEDIA_TILE_ID;
        /// <summary>
        /// Root entity of the sidebar tree, set only when RequestCreateDBItems loads the root
        /// component.
        /// </summary>
        private CompCSFS rootEntity = null;

        /// <summary>
        /// Set when a reset-time root load could not open the default page because the default
        /// category's process had not reported yet; UpdateAll opens the page later from this flag.
        /// </summary>
        private bool skipSwitchPage = false;
        /// <summary>
        /// Reset mode taken from ResetManager; while true, UpdateAll records the reporting
        /// processes instead of starting dynamic reset launches.
        /// </summary>
        private bool isReset = false;
        /// <summary>
        /// True once DefaultFocusDBLoading has loaded the root database; Initialize uses it to
        /// choose between building view models directly and running a full DBChanged.
        /// </summary>
        private bool hasEntityMap = false;
        /// <summary>
        /// Set when the default category's database was preloaded, so the next category DBChanged
        /// skips rebuilding that category's children once.
        /// </summary>
        private bool skipDefaultCategoryVM = false;
        /// <summary>
        /// Category entity last loaded by DBChanged, or preloaded at start-up when auto start is
        /// off.
        /// </summary>
        private CompCSFS currentCategoryEntity = null;

        /// <summary>
        /// Background loader for the non-default category databases; joined before code that
        /// changes CCDB.PATH so the two never switch databases under each other.
        /// </summary>
        private Thread dbLoadingThread = null;
        private readonly string GAME_PROCESS = "com.quavilor.tv.home.game";

        /// <summary>
        /// Lets the recent tile mark its second element as current on the first conversion after
        /// boot; cleared once that happens.
        /// </summary>
        private bool isColdBootRecent = true;

        #region Variable (DataEventHandler)
        /// <summary>
        /// One queued IPC message; its bundle stays owned by the queue until
        /// UnprocessedReceivedData disposes it.
        /// </summary>
        private class ReceivedData
        {
            public ReceivedData(string process, string funcName, Bundle data)
            {
                Process = process;
                FuncName = funcName;
                Data = data;
            }
            public string Process { get; set; }
            public string FuncName { get; set; }
            public Bundle Data { get; set; }
        }
        private Queue<ReceivedData> ReceivedDataQueue = new Queue<ReceivedData>();
        private Tizen.NUI.Timer dequeueTimer = null;

        /// <summary>
        /// Key-event deferrals already used by the message at the head of the queue, at most 10.
        /// </summary>
        int retryCount = 0;
        #endregion Variable (DataEventHandler)

        #endregion Variable

        #region Initialize (@ CompanionService Start)
        /// <summary>
        /// PreInitialize - CCDB.PATH issue
        /// To set database path at sync time
        /// </summary>
        internal bool PreInitialize()
        {
            // Points CCDB.PATH at the sidebar database before anything opens it, captures the
            // reset state and the EntityManager instance, and on reset deletes every file under
            // the data and shared-trusted paths. Any exception is logged and returns false.
            try
            {
                FSLogger.ErrorC("PreInitialize");
                CCDB.PATH = GetDBPath(DataDef.SIDEBAR_PROCESS);
                FSLogger.ErrorC("Get CCDB.PATH");
                FSLogger.ErrorC("End Get CCDB.Path. Init [%s1]", s1: CCDB.RawInitCompleted ? "true" : "false");

                hasEntityMap = false;

                // Reset state is captured once here; Initialize, DBChanged and UpdateAll act on
                // this copy until ClearReset ends it.
                isReset = Singleton<ResetManager>.GetInstance().IsReset();

                entityManager = Singleton<EntityManager>.GetInstance();

                hasEntityMap = false;

                if(Singleton<ResetManager>.GetInstance().IsReset())
                {
                    Singleton<ResetManager>.GetInstance().DeleteAllFiles(DB.PATH_DATA);
                    Singleton<ResetManager>.GetInstance().DeleteAllFiles(DB.PATH_SHARED_TRUSTED);
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Exception %s1", s1: e?.Message);
                return false;
            }

            return true;
        }

        // set initial data, called from View
        internal void Initialize()
        {
            // Waits for earlier background loading, registers this object as the IPC listener,
            // checks the sidebar database, and then loads the root or builds view models from the
            // preloaded map. Exceptions are logged and not rethrown.
            try
            {
                FSLogger.ErrorC("Initialize. hasEntityMap: %s1, isReset: %s2", s1: hasEntityMap ? "true" : "false", s2: isReset ? "true" : "false");

                // Joining first keeps a category load from changing CCDB.PATH while the root is
                // handled.
                dbLoadingThread?.Join();
                dbLoadingThread = null;

                Singleton<IPC_Stub>.GetInstance().RegisterListener(this);
                // Each completed page load answers with a RESPONSE_LOAD_PAGE BPI event.
                CurrentState.pageLoadingCompleted += () => { DataDef.SendBpiEvent(BPIEvent.RESPONSE_LOAD_PAGE); };

                // Runs the integrity check on the sidebar database; a failed check removes its
                // ready file and sends the sidebar process a database-error launch.
                string dbpath = CheckDBPath(DataDef.SIDEBAR_PROCESS);

                // The reset is finished in ResetManager here, but isReset stays true in this
                // object until ClearReset.
                if (isReset)
                {
                    Singleton<ResetManager>.GetInstance().FinishReset();
                }

                // During a reset the root is not loaded until the sidebar process has reported
                // UpdateAll; that call then runs DBChanged for the root itself.
                if (isReset && !resetProcessList.Contains(DataDef.SIDEBAR_PROCESS))
                {
                    return;
                }

                // Without a preloaded map the root loads synchronously; with one, view models are
                // built at once and the other categories load on the background thread.
                if (!hasEntityMap)
                {
                    DBChanged(DataDef.SIDEBAR_PROCESS, DataDef.ROOT_ID);
                }
                else
                {
                    CreateInitViewModel();

                    dbLoadingThread = new Thread(CateogryDBLoading);
                    dbLoadingThread.Start();
                }

                FSLogger.ErrorC("END Initialize");
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
        /// <summary>
        /// Preloads the root sidebar database and then the default category's database, recording
        /// success in hasEntityMap; on reset it does nothing but clear that flag. Any failure in
        /// the root step leaves hasEntityMap false, so Initialize falls back to DBChanged; failures
        /// in the category step are only logged.
        /// </summary>
        private void DefaultFocusDBLoading()
        {
            FSLogger.ErrorC("Start");

            isReset = Singleton<ResetManager>.GetInstance().IsReset();
            entityManager = Singleton<EntityManager>.GetInstance();

            if (isReset)
            {
                hasEntityMap = false;
                return;
            }

            Entity parentEntity;
            List<CompCSFS> sidebarList;

            try
            {
                // The root is not read unless its ready marker, file and header all pass
                // CheckDBValidity.
                if (!CheckDBValidity(DataDef.SIDEBAR_PROCESS))
                {
                    FSLogger.ErrorC("fail to CheckDBFile");
                    hasEntityMap = false;
                    return;
                }

                parentEntity = DBLoading(GetDBPath(DataDef.SIDEBAR_PROCESS), DataDef.ROOT_ID);

                // rootEntity is set as a side effect of DBLoading on the root component, so both
                // it and the returned entity must be non-null.
                if (rootEntity == null || parentEntity == null)
                {
                    FSLogger.ErrorC("parentEntity is null");
                    hasEntityMap = false;
                    return;
                }
                FSLogger.ErrorC("LoadDB = {%s1}", s1: DataDef.SIDEBAR_PROCESS);

                hasEntityMap = true;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Exception %s1", s1: e?.Message);
                hasEntityMap = false;
                return;
            }

            try
            {
                sidebarList = entityManager.GetChildren(rootEntity);
                // Finds the sidebar child whose ClassID equals the default focus and loads its
                // application's database when that database passes the validity check.
                if (sidebarList != null &&
                    sidebarList.Find(x => x.ClassID == sidebarDefaultFocus) is Entity defaultEntity)
                {
                    FSLogger.ErrorC("LoadDB = {%s1}", s1: sidebarDefaultFocus);
                    if (CheckDBValidity(GetAppID(defaultEntity)))
                    {
                        var child = DBLoading(GetDBPath(GetAppID(defaultEntity)), sidebarDefaultFocus);
                        if (child == null)
                        {
                            skipDefaultCategoryVM = false;
                            return;
                        }

                        // Tells the next category DBChanged not to rebuild the children of this
                        // already-loaded default category.
                        skipDefaultCategoryVM = true;

                        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.AUTO_START,  out int autostart);
                        // With auto start off, the preloaded default category becomes the current
                        // category.
                        if (autostart == 0)
                            currentCategoryEntity = child;
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Exception %s1", s1: e?.Message);
            }
        }
        /// <summary>
        /// Body of dbLoadingThread: loads each sidebar child's database except the default-focus
        /// one, which is already loaded, and except children whose application id is blank or the
        /// sidebar process. Databases that fail the validity check are skipped; an exception stops
        /// the remaining loads and is only logged.
        /// </summary>
        private void CateogryDBLoading()
        {
            try
            {
                List<CompCSFS> sidebarList = entityManager.GetChildren(rootEntity);
                if (sidebarList != null)
                {
                    for (int i = 0; i < sidebarList.Count; ++i)
                    {
                        if (sidebarDefaultFocus == sidebarList[i].ClassID)
                            continue;

                        string appid = GetAppID(sidebarList[i]);
                        if (!string.IsNullOrWhiteSpace(appid) && appid != DataDef.SIDEBAR_PROCESS)
                        {
                            if (CheckDBValidity(appid))
                                DBLoading(GetDBPath(appid), sidebarList[i].ClassID);
                        }
                    }

                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Fail CategoryDBLoading %s1", s1: e?.Message);
            }
        }
        /// <summary>
        /// Builds the root view models from the preloaded root. With auto start set to 1, or with
        /// the hotel flag set, it opens the default-focus category view; otherwise it starts
        /// EntityManager's general view model loading. A null root is logged and nothing is built.
        /// </summary>
        private void CreateInitViewModel()
        {
            if (rootEntity == null)
            {
                FSLogger.Exception(new Exception("Root is Null"));
                return;
            }

            entityManager.SetRoot();
            entityManager.CreateChildrenViewModel(rootEntity);
            entityManager.TryNotifyDataChanged(rootEntity);

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.AUTO_START, out int autoStart);
            FSLogger.ErrorC("auto_start = %d1", autoStart);

            if (autoStart == 1)
            {
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_LOAD_MAINTENANCEVIEW, sidebarDefaultFocus);
            }
            else
            {
                if (DataDef.HOTEL_TV_FLAG)
                {
                    FSLogger.InfoC("Launch DefaultBP[%s1]", s1: sidebarDefaultFocus);
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_LOAD_MAINTENANCEVIEW, sidebarDefaultFocus);
                }
                else
                {
                    entityManager.StartVMLoading();
                }
            }
        }
        private void DoReset(bool needToCheckResetFlag = false)
        {
            // Root children are read from EntityManager, so DoReset sees the tree of the most
            // recently loaded root.
            List<CompCSFS> tempList = entityManager.GetChildren(DataDef.ROOT_ID);
            // Get DB list
            List<string> appIdList = new List<string>();
            string syncAppID = null;
            // Categories without a tile or with a hidden tile are skipped, and each application id
            // is collected once. syncAppID records the application of the default-focus category,
            // which is later launched with the synchronous call.
            foreach (CompCSFS rootChlidCategory in tempList)
            {
                Tile categoryTile = entityManager.GetTile(rootChlidCategory);
                if (categoryTile == null || !categoryTile.Visible) //invisible category doesn't need to reset
                {
                    FSLogger.ErrorC("%s1, Visible : %s2", s1: categoryTile?.ID, s2: categoryTile == null ? "-" : (categoryTile.Visible ? "T" : "F"));
                    continue;
                }

                string appID = GetAppID(categoryTile);
                if (!string.IsNullOrEmpty(appID) && !appIdList.Contains(appID))
                {
                    appIdList.Add(appID);
                    if (sidebarDefaultFocus.Equals(categoryTile.ID))
                    {
                        syncAppID = appID;
                    }
                }
            }

            try
            {
                // The game process is added even when it has no visible category, but only when
                // its database passes the validity check; a failure in that check is logged and
                // ignored.
                if (!appIdList.Contains(GAME_PROCESS))
                {
                    if (CheckDBValidity(GAME_PROCESS))
                    {
                        FSLogger.InfoC("Add GameProcess");
                        appIdList.Add(GAME_PROCESS);
                    }
                }
            }
            catch
            {
                FSLogger.ErrorC("Fail to check game DB");
            }

            // Dynamic reset: the config values are read before the task starts, so every
            // application is compared against the same pair. Launches happen on the parallel task,
            // one application at a time, and a failing application does not stop the others.
            if (needToCheckResetFlag)   //Dynamic Reset
            {
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.REGION_FACTORY_RESET, out int vconfFR);
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.REGION_SOFTWIRE_RESET, out int vconfSR);

                FSParallelThread.Task((o) =>
                {
                    foreach (string appId in appIdList)
                    {
                        try
                        {
                            if (CheckResetFlag(appId, vconfFR, vconfSR))
                            {
                                AppControlSendLaunchRequest(syncAppID, appId);
                            }
                        }
                        catch
                        {
                            FSLogger.ErrorC("Fail to AppControlSendLaunchRequest");
                        }
                    }
                    return null;
                }, null, false, 5000);
            }
            else // Hard Reset
            {
                // Hard reset launches every collected application without checking reset flags, on
                // the calling thread; an exception here leaves the later applications unlaunched.
                foreach (string appId in appIdList)
                {
                    AppControlSendLaunchRequest(syncAppID, appId);
                }
            }
        }

        /// <summary>
        /// Sends a launch request carrying the ICULoadDisable extra, at most twice. A rejected
        /// launch or a timeout tries once more; success or any other exception ends the loop. An
        /// empty application id sends nothing.
        /// </summary>
        private void AppControlSendLaunchRequest(string syncAppID, string appID)
        {
            FSLogger.ErrorC("appID: %s1", s1: appID);

            if (string.IsNullOrEmpty(appID))
                return;

            int retryAppControl = 2;

            while (retryAppControl > 0)
            {
                retryAppControl--;

                try
                {
                    FSLogger.DebugC("%d1", retryAppControl);
                    var appControl = new AppControl() { ApplicationId = appID };
                    appControl.ExtraData.Add("ICULoadDisable", "ICULoadDisable");
                    // The default-focus application is launched with the synchronous call so its
                    // data is requested before the others; all other applications use the
                    // asynchronous call.
                    if (syncAppID == appID)
                    {
                        AppControl.SendLaunchRequest(appControl);
                    }
                    else
                    {
                        AppControl.SendLaunchRequestAsync(appControl);
                    }
                    retryAppControl = 0;
                }
                catch (Tizen.Applications.Exceptions.LaunchRejectedException)
                {
                    FSLogger.ErrorC("%s1 is rejected", s1: appID);
                }
                catch (TimeoutException e)
                {
                    FSLogger.InfoC("AppControl TimeoutException: %s1", s1: e.Message);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                    retryAppControl = 0;
                }
            }
        }

        private bool CheckResetFlag(string appId, int vconfFR, int vconfSR)
        {
            using (new CheckTime("CheckResetDB"))
            {
                FSLogger.InfoC("CheckResetDB[%s1]", s1: appId);
                bool needToReset = true;

                string resetFilePath = null;

                if (!string.IsNullOrEmpty(appId))
                {
                    resetFilePath = GetResetFlagFilePath(appId);
                }

                if (resetFilePath != null)
                {
                    if (File.Exists(resetFilePath))
                    {
                        using (StreamReader sr = new StreamReader(resetFilePath))
                        {
                            try
                            {
                                // Both lines are parsed with invariant culture and any number
                                // style, so surrounding spaces or a leading sign do not cause a
                                // parse failure.
                                int fileRegionFactoryReset = int.Parse(sr.ReadLine(), NumberStyles.Any, CultureInfo.InvariantCulture);
                                int fileRegionSoftwireReset = int.Parse(sr.ReadLine(), NumberStyles.Any, CultureInfo.InvariantCulture);

                                if (fileRegionFactoryReset == vconfFR && fileRegionSoftwireReset == vconfSR)
                                {
                                    return false;
                                }
                                FSLogger.InfoC("Reset");
                                needToReset = true;
                            }
                            catch (Exception e)
                            {
                                FSLogger.ErrorC("Exception: %s1", s1: e.Message);
                            }
                        }
                    }
                }
                return needToReset;
            }
        }

        /// <summary>
        /// Creates the business-database reader for a path the first time the path is seen, and
        /// always asks EntityManager to create the entity map for it. A path already in businessDB
        /// keeps its existing reader.
        /// </summary>
        private void CreateDBControl(string dbPath)
        {
            FSLogger.InfoC("CCDB.PATH: %s1", s1: dbPath);

            if (!businessDB.ContainsKey(dbPath))
            {
                businessDB[dbPath] = new SQLiteBusinessDB(false);
            }

            entityManager.CreateEntityMap(dbPath);

            FSLogger.InfoC("End CreateDBControl");
        }
        #endregion Initialize (@ Right after CCDB.Path is loaded during CompanionService Start)

        #region Sync DB
        public void SyncSystemViewModel()
        {
            FSLogger.InfoC("");
            entityManager.SyncHighPriorityViewModel();
        }

        /// <summary>
        /// Re-reads the sidebar database's row with UID 1, which RequestCreateDBItems maps to the
        /// root entity, and updates that entity in place.
        /// </summary>
        public void UpdateRoot()
        {
            UpdateItem(DataDef.SIDEBAR_PROCESS, "1");
        }

        /// <summary>
        /// Points CCDB.PATH at dbPath, ensures its reader and entity map, reads the single entity
        /// row for componentID and builds the entity tree through RequestCreateDBItems. A null
        /// result or an exception sleeps RETRY_SLEEP_TIME and recurses with a higher retryCount,
        /// giving up with null once retryCount exceeds 5. CCDB.PATH is left pointing at dbPath
        /// afterwards.
        /// </summary>
        private CompCSFS DBLoading(string dbPath, string componentID, int retryCount = 0)
        {
            using (new CheckTime("DBLoading = " + componentID + ", " + dbPath))
            {
                CompCSFS result = null;

                try
                {
                    if (retryCount > 5)
                    {
                        FSLogger.ErrorC("Fail to Loading");
                        return null;
                    }

                    // Every later read in this load, including the businessDB lookup below, goes
                    // through this global path.
                    CCDB.PATH = dbPath;
                    FSLogger.ErrorC("success. Set DB Path");

                    CreateDBControl(dbPath);
                    FSLogger.ErrorC("success. Create DB Control");

                    // The handler is disposed when the row read and the tree build are finished,
                    // before any retry starts.
                    using (ControlDBHandler dBHandler = new ControlDBHandler())
                    {
                        var list = businessDB[CCDB.PATH].GetEntityList(dBHandler, componentID);
                        FSLogger.ErrorC("success. read DB Data");
                        result = RequestCreateDBItems(list, dBHandler, componentID);
                        FSLogger.ErrorC("success. Create AllEntity %s1", s1: result?.ID ?? "parent is null");
                    }

                    if (result == null && retryCount <= 5)
                    {
                        FSLogger.ErrorC("ErrorDB.RetryCount %d1", retryCount);
                        Thread.Sleep(DataDef.RETRY_SLEEP_TIME);
                        result = DBLoading(dbPath, componentID, ++retryCount);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("ErrorDB.RetryCount %d1, %s1", retryCount, s1: e?.Message);
                    Thread.Sleep(DataDef.RETRY_SLEEP_TIME);
                    result = DBLoading(dbPath, componentID, ++retryCount);
                }

                return result;
            }
        }

        /// <summary>
        /// Reloads one database and refreshes the view. For the root component it rebuilds the root
        /// view models, notifies the system and partial-UI launcher tiles, and decides whether to
        /// open the default-focus page; for a category it makes the loaded entity current and
        /// rebuilds its children. A category load that returns null re-checks the database and
        /// retries up to four more times; exceptions are logged and not rethrown.
        /// </summary>
        public void DBChanged(string appID, string componentID, int retryCount = 0, bool focusToPage = false)
        {
            try
            {
                FSLogger.ErrorC("Start DBChanged - [%s1]", s1: appID);

                // Waits for background category loading so the two loads do not change CCDB.PATH
                // at the same time.
                dbLoadingThread?.Join();

                string dbPath = GetDBPath(appID);

                CompCSFS parentEntity = DBLoading(dbPath, componentID);

                if (componentID == DataDef.ROOT_ID)
                {
                    entityManager.SetRoot();
                    // Root children are rebuilt with the extra arguments 0 and true, unlike the
                    // category rebuild below, which passes depth argument 1 only.
                    entityManager.CreateChildrenViewModel(rootEntity, 0, true);
                    entityManager.TryNotifyDataChanged(rootEntity);

                    CompCSFS systemIconTile = entityManager.GetCategoryEntity(DataDef.SYSTEM_TILE_ID);
                    if (systemIconTile != null)
                    {
                        entityManager.TryNotifyDataChanged(systemIconTile);
                    }

                    CompCSFS partialUILauncherTile = entityManager.GetCategoryEntity(DataDef.PARTIAL_UI_LAUNCHER_ID);
                    if (partialUILauncherTile != null)
                    {
                        entityManager.TryNotifyDataChanged(partialUILauncherTile);
                    }

                    // The boosting request for the sidebar process is released with false once the
                    // root view models exist.
                    BoostingControl.GetInstance().BoostingRequestByAppId(DataDef.SIDEBAR_PROCESS, false);


                    // During a reset the default page opens only when the default category's
                    // process is already in resetProcessList, which also ends the reset. Otherwise
                    // skipSwitchPage makes UpdateAll open the page when that process reports, and
                    // the method returns before the end log.
                    if (isReset)
                    {
                        Tile defaultTile = entityManager.GetCategoryTile(sidebarDefaultFocus);
                        if (defaultTile != null && resetProcessList.Contains(GetAppID(defaultTile)))
                        {
                            FSLogger.ErrorC("SwitchPage-[%s1]", s1: sidebarDefaultFocus);
                            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_LOAD_MAINTENANCEVIEW, sidebarDefaultFocus);
                            FSLogger.ErrorC("WindowFocused[%s1] ID[%s2]", s1: CurrentState.WindowFocused ? "T" : "F", s2: CurrentState.FocusedTile?.ID);
                            // Focus moves to the page only when the caller asked for it, the
                            // window is focused and no tile holds focus.
                            if (focusToPage && CurrentState.WindowFocused && CurrentState.FocusedTile == null)
                            {
                                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, true);
                            }
                            ClearReset();
                        }
                        else
                        {
                            skipSwitchPage = true;
                            return;
                        }
                    }
                    else
                    {
                        bool switchPage = true;

						if (!DataDef.ANDROID_TV_FLAG)
						{
							FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.AUTO_START, out int autostart);
							// Outside Android TV mode, with auto start off, the view not shown and
							// no selected page tile, the default page is not opened.
							if (autostart == 0 && !CurrentState.Shown && CurrentStateManager.SelectedPageTile == null)
							{
								FSLogger.ErrorC("autoStart off, CurrentState.Shown == false");
								switchPage = false;
							}
						}

                        if (switchPage)
                        {
							FSLogger.ErrorC("SwitchPage-[%s1]", s1: sidebarDefaultFocus);
							ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_LOAD_MAINTENANCEVIEW, sidebarDefaultFocus);
						}
                    }
                }
                else
                {
                    if (parentEntity == null)
                    {
                        if (retryCount <= 3)
                        {
                            FSLogger.ErrorC("Parent is null");
                            // Re-running the integrity check may remove a broken database's ready
                            // file and notify its application before the next attempt.
                            CheckDBPath(appID);
                            DBChanged(appID, componentID, ++retryCount);
                            return;
                        }
                        else
                        {
                            FSLogger.Exception(new Exception($"Parent is null!!! {retryCount}"));
                            return;
                        }
                    }

                    currentCategoryEntity = parentEntity;
                    // When the default category was preloaded at start-up, its children are not
                    // rebuilt a second time; any other category is rebuilt as usual. The flag is
                    // cleared, so it affects one call only.
                    if (skipDefaultCategoryVM)
                    {
                        if(currentCategoryEntity.ID != sidebarDefaultFocus)
                        {
                            entityManager.CreateChildrenViewModel(parentEntity, 1);
                        }
                        skipDefaultCategoryVM = false;
                    }
                    else
                    {
                        entityManager.CreateChildrenViewModel(parentEntity, 1);
                    }

                    // Loading the default category ends any reset still in progress.
                    if (sidebarDefaultFocus == componentID)
                    {
                        ClearReset();
                    }
                }

                FSLogger.ErrorC("END DBChanged - [%s1]", s1: appID);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
        #endregion Sync DB

        #region DB Util
        public string GetSidebarDefaultFocus()
        {
            return sidebarDefaultFocus;
        }
        
        /// <summary>
        /// Removes the db_ready marker so CheckDBValidity rejects this application's database until
        /// the marker exists again, then launches the application with the database-error extra.
        /// </summary>
        private void DeleteDBReadyFile(string appId)
        {
            string dbReadyPath = GetDBReadyPath(appId);

            FSLogger.ErrorC("Remove DB Ready File: %s1", s1: dbReadyPath);
            if (File.Exists(dbReadyPath))
            {
                File.Delete(dbReadyPath);
            }

            DBErrorAppControl(appId);
        }

        /// <summary>
        /// Launches the application with DBError set to "1" and the ICULoadDisable extra. A failed
        /// launch retries by recursion and gives up after retryCount passes 3, so at most five
        /// attempts are made.
        /// </summary>
        private void DBErrorAppControl(string appId, int retryCount = 0)
        {
            try
            {
                FSLogger.ErrorC("Send AppControl Event for DBError: %s1, %d1", retryCount, s1: appId);
                AppControl appControl;
                appControl = new AppControl { ApplicationId = appId };
                appControl.ExtraData.Add("DBError", "1");
                appControl.ExtraData.Add("ICULoadDisable", "ICULoadDisable");
                AppControl.SendLaunchRequest(appControl);
            }
            catch (Exception e)
            {
                if (retryCount > 3)
                {
                    FSLogger.Exception(new Exception(e.Message));
                    return;
                }

                DBErrorAppControl(appId, ++retryCount);
            }
        }

        /// <summary>
        /// Initializes the IPC proxy for the application and runs the SQLite integrity check on its
        /// database, with CCDB.PATH pointed at that database only for the check and restored
        /// afterwards. A missing file skips the check; a failed check removes the ready file and
        /// notifies the application. The returned path comes from IPCManager after ProxyInit, not
        /// from GetDBPath.
        /// </summary>
        public string CheckDBPath(string appId)
        {
            FSLogger.InfoC("[Start] Check DB: %s1", s1: appId);

            Singleton<IPCManager>.GetInstance().ProxyInit(appId);

            string dbPath = GetDBPath(appId);
            string currentCCDBPath = CCDB.PATH;
            CCDB.PATH = dbPath;

            if (!File.Exists(dbPath))
            {
                FSLogger.InfoC("No DB File: Skip Integrity Check(%s1)", s1: dbPath);
            }
            else
            {

                IPragmaCommand pragma = new SQLitePragmaCommand();
                if (!pragma.IsIntegrityCheckOK())
                {
                    DeleteDBReadyFile(appId);
                }
            }

            CCDB.PATH = currentCCDBPath;
            FSLogger.InfoC("[End] Check DB: %s1", s1: appId);
            return Singleton<IPCManager>.GetInstance().DBPath();
        }

        /// <summary>
        /// Ends reset mode once: clears the flag, the pending page switch and the collected
        /// processes. Nothing changes when no reset is active.
        /// </summary>
        private void ClearReset()
        {
            if(isReset)
            {
                isReset = false;
                FSLogger.DebugC("ClearReset");
                skipSwitchPage = false;
                resetProcessList.Clear();
            }
        }

        public void DestroyPreCateogryItems(Page.Tile preCategoryParent)
        {
            entityManager.DestroyAllChildrenVM(preCategoryParent);
        }
        #endregion DB Util

        #region GetPath
        /// <summary>
        /// Builds the database path inside the application's shared trusted directory; the
        /// ready-marker and reset-flag paths below use the same directory with a different file
        /// name.
        /// </summary>
        public string GetDBPath(string appID)
        {
            return "/home/owner/apps_rw/" + appID + "/shared/trusted/" + "sqlite.db";
        }
        /// <summary>
        /// A null entity gives null; otherwise the application id comes from bp_id in the entity's
        /// UI JSON, with the same fallbacks as GetAppID.
        /// </summary>
        public string GetDBPath(CoBA.BPI.Entity entity)
        {
            if (entity == null)
            {
                return null;
            }

            return "/home/owner/apps_rw/" + GetAppID(entity) + "/shared/trusted/" + "sqlite.db";
        }

        public string GetDBReadyPath(string appID)
        {
            return "/home/owner/apps_rw/" + appID + "/shared/trusted/" + "db_ready";
        }
        public string GetResetFlagFilePath(string appID)
        {
            return "/home/owner/apps_rw/" + appID + "/shared/trusted/" + ".resetflag";
        }
        #endregion GetPath

        #region Presentation Entity create

        /// <summary>
        /// Builds the entity tree for componentID from one database row. Any row count other than
        /// exactly one returns null, which makes DBLoading retry. For the root it creates the root
        /// entity, reads the default focus, stores rootEntity and builds the whole tree; for a
        /// category it attaches the row to the sidebar entity with the same id, so the root must
        /// already be loaded.
        /// </summary>
        private CompCSFS RequestCreateDBItems(List<TableEntity> list, ControlDBHandler handler, string componentID)
        {
            if (list == null || list.Count != 1)
            {
                FSLogger.ErrorC("RequestCreateDBItems fail [%s1][%d1]", list?.Count ?? -1, s1: componentID);
                return null;
            }

            PresentationDataBase tileData = GetTileData(handler, list[0]);
            if (tileData == null)
            {
                FSLogger.Exception(new Exception("tileData is null"));
                return null;
            }

            CompCSFS parentEntity = null;

            FSLogger.InfoC("[%s1]-[%s2]", s1: componentID, s2: tileData.componentID);
            // create Entity
            if (componentID == DataDef.ROOT_ID)
            {
                parentEntity = entityManager.CreateEntity(CCDB.PATH, null, tileData, true, true);
                if (parentEntity == null)
                {
                    FSLogger.ErrorC("parentEntity is null");
                    return null;
                }

                // The default focus is read before the tree is built, so the rest of start-up sees
                // the configured default category.
                UpdateSideBarDefaultFocus(parentEntity);

                rootEntity = parentEntity;

                CreateAll(handler, parentEntity, tileData);
            }
            else
            {
                // The category entity is looked up in the sidebar database's map under the root,
                // not in the category database being loaded.
                parentEntity = entityManager.GetEntity(GetDBPath(DataDef.SIDEBAR_PROCESS), componentID, DataDef.ROOT_ID);
                if (parentEntity == null || rootEntity == null)
                {
                    FSLogger.Exception(new Exception("Please Create SideBarItem " + componentID));
                    return null;
                }

                // A category row without a component id yields null, and therefore a retry in
                // DBLoading.
                if (tileData.componentID == null)
                {
                    return null;
                }

                // UID 1 is mapped to the root and the category row's UID to the sidebar entity in
                // this database's map, so IPC messages from the category process that use either
                // UID resolve in EntityFromUID.
                entityManager.UpdateUIDEntityMap(CCDB.PATH, 1, rootEntity);
                entityManager.UpdateUIDEntityMap(CCDB.PATH, tileData.UID, parentEntity);

                // The subtree is built only when EntityManager accepts the category mapping.
                if (entityManager.UpdateCategoryEntityMap(tileData.componentID, parentEntity))
                {
                    CreateAll(handler, parentEntity, tileData);
                }
            }

            // The system and partial-UI launcher tiles have rows of their own in the root
            // database; their component ids are mapped to the matching sidebar entities so later
            // lookups by category id find them.
            if (componentID == DataDef.ROOT_ID)
            {
                List<TableEntity> entityListSystemTile = businessDB[CCDB.PATH].GetEntityList(handler, DataDef.SYSTEM_TILE_ID);
                if (entityListSystemTile?.Count > 0)
                {
                    PresentationDataBase pdbSystemTile = GetTileData(handler, entityListSystemTile[0]);
                    if (pdbSystemTile != null)
                    {
                        FSLogger.InfoC("RequestCreateDBItems [%s1]", s1: pdbSystemTile.componentID);
                        var parentEntitySystem = entityManager.GetEntity(GetDBPath(DataDef.SIDEBAR_PROCESS), DataDef.SYSTEM_TILE_ID, DataDef.ROOT_ID);
                        entityManager.UpdateCategoryEntityMap(pdbSystemTile.componentID, parentEntitySystem);
                    }
                }

                List<TableEntity> entityListPartialUILauncher = businessDB[CCDB.PATH].GetEntityList(handler, DataDef.PARTIAL_UI_LAUNCHER_ID);
                if (entityListPartialUILauncher?.Count > 0)
                {
                    PresentationDataBase pdbPartialUILauncher = GetTileData(handler, entityListPartialUILauncher[0]);
                    if (pdbPartialUILauncher != null)
                    {
                        FSLogger.InfoC("RequestCreateDBItems [%s1]", s1: pdbPartialUILauncher.componentID);
                        var parentEntityPartialUILacuncher = entityManager.GetEntity(GetDBPath(DataDef.SIDEBAR_PROCESS), DataDef.PARTIAL_UI_LAUNCHER_ID, DataDef.ROOT_ID);
                        entityManager.UpdateCategoryEntityMap(pdbPartialUILauncher.componentID, parentEntityPartialUILacuncher);
                    }
                }
            }

            FSLogger.InfoC("Done RequestCreateDBItems [%s1]", s1: componentID);

            return parentEntity;
        }

        /// <summary>
        /// Reads bp_id from the tile's UI extension JSON. When it is absent or blank, the id is
        /// chosen by substring of the tile ID, checked in the order media, game, art, and otherwise
        /// the sidebar process; an ID containing both "media" and "game" therefore maps to the
        /// media application.
        /// </summary>
        public string GetAppID(Tile tile)
        {
            string appID = "";
            if (tile?.CurrentElement?.UiExtensionObject != null)
            {
                JsonMap jsonMap = new JsonMap();
                jsonMap.Parse(tile.CurrentElement.UiExtensionObject);
                appID = jsonMap.GetValueStr(jsonMap.GetNode("bp_id"));
                jsonMap.Dispose();
            }

            if (string.IsNullOrWhiteSpace(appID))
            {
                FSLogger.InfoC("bp_id is null");
                if (tile?.ID?.Contains("media") == true)
                {
                    appID = "com.quavilor.tv.home.media";
                }
                else if (tile?.ID?.Contains("game") == true)
                {
                    appID = "com.quavilor.tv.home.game";
                }
                else if (tile?.ID?.Contains("art") == true)
                {
                    appID = "com.quavilor.tv.home.art";
                }
                else
                {
                    appID = DataDef.SIDEBAR_PROCESS;
                }
            }

            FSLogger.DebugC("bp_id : %s1", s1: appID);
            return appID;
        }

        /// <summary>
        /// Same rule as the Tile overload, but reads extension.bp_id from the current element's
        /// UIJson.
        /// </summary>
        private string GetAppID(Entity entity)
        {
            string appID = "";
            if (entity?.CurrentElement?.UIJson != null)
            {
                JsonMap jsonMap = new JsonMap();
                jsonMap.Parse(entity.CurrentElement.UIJson);
                appID = jsonMap.GetValueStr(jsonMap.GetNode("extension.bp_id"));
                jsonMap.Dispose();
            }

            if (string.IsNullOrWhiteSpace(appID))
            {
                FSLogger.ErrorC("bp_id is null");
                if (entity?.ID?.Contains("media") == true)
                {
                    appID = "com.quavilor.tv.home.media";
                }
                else if (entity?.ID?.Contains("game") == true)
                {
                    appID = "com.quavilor.tv.home.game";
                }
                else if (entity?.ID?.Contains("art") == true)
                {
                    appID = "com.quavilor.tv.home.art";
                }
                else
                {
                    appID = DataDef.SIDEBAR_PROCESS;
                }
            }

            FSLogger.DebugC("bp_id : %s1", s1: appID);
            return appID;
        }

        /// <summary>
        /// Resolves an IPC sender and a UID string to an entity in the sender's database map. Blank
        /// input, a database not in businessDB or a non-numeric UID returns null. It joins the
        /// background loader and leaves CCDB.PATH set to the sender's database, which callers use
        /// for their reads; UID is 0 unless parsing succeeded.
        /// </summary>
        private CompCSFS EntityFromUID(string process, string strUID, out int UID)
        {
            UID = 0;
            if (string.IsNullOrWhiteSpace(process) || string.IsNullOrWhiteSpace(strUID))
            {
                FSLogger.ErrorC("process = %s1, strUID = %s2", s1: process, s2: strUID);
                return null;
            }

            string path = GetDBPath(process);
            if (!businessDB.ContainsKey(path))
            {
                FSLogger.ErrorC("DB does not exist. Path : %s1", s1: path);
                return null;
            }

            dbLoadingThread?.Join();

            CCDB.PATH = path;

            if (!int.TryParse(strUID, NumberStyles.Any, CultureInfo.InvariantCulture, out UID))
            {
                return null;
            }

            var entity = entityManager.GetEntity(CCDB.PATH, UID);
            if (entity != null)
            {
                return entity;
            }

            return null;
        }

        /// <summary>
        /// Re-reads one entity row from the database and updates its entity in place. The root
        /// entity can be updated only by the sidebar process. A failure retries by recursion,
        /// resolving the entity again, until retryCount passes 5.
        /// </summary>
        private void UpdateItem(string process, string strUID, int retryCount = 0)
        {
            using (new CheckTime("UpdateItem, " + process + "'s " + strUID))
            {
                    int UID;
                var parentEntity = EntityFromUID(process, strUID, out UID);
                if (parentEntity != null)
                {
                    if (parentEntity.ID == DataDef.ROOT_ID && process != DataDef.SIDEBAR_PROCESS)
                    {
                        return;
                    }
                    try
                    {
                        if (retryCount > 5)
                        {
                            FSLogger.ErrorC("Fail UpdateItem");
                            return;
                        }

                        using (var dBHandler = new ControlDBHandler())
                        {
                            // CCDB.PATH was set by EntityFromUID, so the reader and the row both
                            // come from the sender's database.
                            PresentationDataBase pdb = GetTileData( dBHandler, businessDB[CCDB.PATH].GetEntity(dBHandler, UID));
                            if (pdb != null)
                            {
                                entityManager.UpdateItem(parentEntity, pdb, true, true, true);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("ErrorDB.retryCount = %d1 , %s1", retryCount, s1: e?.Message);
                        UpdateItem(process, strUID, ++retryCount);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the entity with null data and a false second flag, where UpdateItem passes the
        /// refreshed row; the root is again reserved to the sidebar process.
        /// </summary>
        private void SelectedDoneItem(string process, string strUID)
        {
            using (new CheckTime("SelectedDoneItem, " + process + "'s " + strUID))
            {
                int UID;

                var parentEntity = EntityFromUID(process, strUID, out UID);
                if (parentEntity != null)
                {
                    if (parentEntity.ID == DataDef.ROOT_ID && process != DataDef.SIDEBAR_PROCESS)
                    {
                        return;
                    }
                    entityManager.UpdateItem(parentEntity, null, true, false, true);
                }
            }
        }

        /// <summary>
        /// Applies rows already received over IPC to their entities without reading the database,
        /// then notifies the parent entity once. Rows with a null entity or a negative UID are
        /// logged and skipped. A root row from a non-sidebar process, or an exception, returns at
        /// once, so the later rows and the parent notification are not processed.
        /// </summary>
        private void UpdateItem(string process, string parentUID, List<EntityData> entityDataList)
        {
            if (entityDataList == null)
            {
                return;
            }

            for (int i = 0; i < entityDataList.Count; i++)
            {
                if (entityDataList[i].entityData?.UID >= 0)
                {
                    using (new CheckTime("UpdateItem, " + process + "'s " + entityDataList[i].entityData.UID))
                    {
                        int UID;
                        var parentEntity = EntityFromUID(process, entityDataList[i].entityData.UID.ToString(), out UID);
                        if (parentEntity != null)
                        {
                            if (parentEntity.ID == DataDef.ROOT_ID && process != DataDef.SIDEBAR_PROCESS)
                            {
                                return;
                            }
                            try
                            {
                                PresentationDataBase pdb = GetTileData(entityDataList[i]);
                                if (pdb != null)
                                {
                                    // The last flag is false here, where the database-reading
                                    // UpdateItem passes true.
                                    entityManager.UpdateItem(parentEntity, pdb, true, true, false);
                                }
                            }
                            catch (Exception e)
                            {
                                FSLogger.ErrorC("ErrorDB.retryCount = %s1", s1: e?.Message);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    FSLogger.ErrorC("entityData.entityData is null or invalid UID");
                }
            }

            var entity = EntityFromUID(process, parentUID, out _);
            if (entity != null)
            {
                entityManager.TryNotifyDataChanged(entity);
            }
        }

        /// <summary>
        /// Outside a reset, only the sidebar process's call acts: it starts a dynamic reset that
        /// relaunches applications whose reset flags changed. During a reset each caller is
        /// recorded; the sidebar process reloads the root and hard-resets every application, and
        /// the default category's process opens the deferred page when the root load skipped it.
        /// The reset ends when both have reported, on whichever call comes second.
        /// </summary>
        private void UpdateAll(string process, string strUID)
        {
            using (new CheckTime("UpdateAll, " + process + "'s " + strUID))
            {
                if (!isReset)
                {
                    if (process == DataDef.SIDEBAR_PROCESS)
                    {
                        DoReset(true);
                    }
                    return;
                }

                resetProcessList.Add(process);

                if (process == DataDef.SIDEBAR_PROCESS)
                {
                    FSLogger.DebugC("DBChanged - %s1", s1: process);
                    // The sidebar database is integrity-checked before the root reload so a broken
                    // database is reported to its application first.
                    CheckDBPath(DataDef.SIDEBAR_PROCESS);
                    DBChanged(DataDef.SIDEBAR_PROCESS, DataDef.ROOT_ID, 0, true);
                    // DoReset runs after DBChanged so the category tiles it reads come from the
                    // reloaded root.
                    DoReset(false);
                }
                else
                {
                    var categoryTile = entityManager.GetCategoryTile(sidebarDefaultFocus);
                    if (categoryTile != null)
                    {
                        if (process == GetAppID(categoryTile))
                        {
                            FSLogger.ErrorC("skipSwitchPage[%s1] WindowFocused[%s2] ID[%s3]", s1: skipSwitchPage ? "T" : "F", s2: CurrentState.WindowFocused ? "T" : "F", s3: CurrentState.FocusedTile?.ID);
                            if (skipSwitchPage)
                            {
                                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_LOAD_MAINTENANCEVIEW, sidebarDefaultFocus);
                                if (CurrentState.WindowFocused && CurrentState.FocusedTile == null)
                                {
                                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, true);
                                }
                            }

                            if (resetProcessList.Contains(DataDef.SIDEBAR_PROCESS))
                            {
                                ClearReset();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a DBChanged message. Each received row is converted and EntityManager reconciles
        /// the parent's children against childEntityList. When a non-sidebar process sends its root
        /// UID, only the category's UID mapping is updated from the first row's component id and
        /// the children are left alone. Exceptions are logged and dropped.
        /// </summary>
        private void UpdateData(string process, string strUID, List<EntityData> addOrUpdateList, List<string> childEntityList)
        {
            using (new CheckTime("DBChanged, " + process + "'s " + strUID))
            {
                int UID;
                CompCSFS parentEntity = EntityFromUID(process, strUID, out UID);
                if (parentEntity != null)
                {
                    try
                    {
                        if (parentEntity.ID == DataDef.ROOT_ID && process != DataDef.SIDEBAR_PROCESS)
                        {
                            if (addOrUpdateList != null && addOrUpdateList.Count > 0 && addOrUpdateList[0].entityData != null)
                            {
                                // The category entity is looked up by the first row's component id
                                // under the root, in the sender's database map set by
                                // EntityFromUID.
                                var categoryEntity = entityManager.GetEntity(CCDB.PATH, addOrUpdateList[0].entityData.componentID, DataDef.ROOT_ID);
                                if (categoryEntity != null)
                                {
                                    entityManager.UpdateUIDEntityMap(CCDB.PATH, addOrUpdateList[0].entityData.UID, categoryEntity);
                                    FSLogger.DebugC("Updated Category of ParentUID(%d1) only: %s1", UID, s1: process);
                                }
                            }
                            return;
                        }

                        List<PresentationDataBase> pdbList = new List<PresentationDataBase>();
                        // Rows that fail conversion are left out, so pdbList can be shorter than
                        // addOrUpdateList.
                        for (int i = 0; i < addOrUpdateList.Count; ++i)
                        {
                            PresentationDataBase pdb = GetTileData(addOrUpdateList[i]);
                            if (pdb != null)
                            {
                                FSLogger.InfoC("parent[%d1]'s ChildList[%d2] - [%d3][%s1]", addOrUpdateList[i].entityData.parentUID, i, addOrUpdateList[i].entityData.UID, s1: addOrUpdateList[i].entityData.componentID);
                                pdbList.Add(pdb);
                            }
                            else
                            {
                                FSLogger.ErrorC("No Child Data: ParentUID(%d1)", UID);
                            }
                        }

                        entityManager.UpdateEntityChildren(CCDB.PATH, parentEntity, pdbList, childEntityList);
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("ErrorDB.retryCount = %s1", s1: e?.Message);
                    }
                }
                else
                {
                    FSLogger.ErrorC("can't get entity %s1", s1: strUID);
                }
            }
        }

        /// <summary>
        /// Opens the view for the entity's ID, passing true in the event arguments; an entity whose
        /// ID is empty is only logged.
        /// </summary>
        private void RequestLoadPage(string process, string strUID)
        {
            int UID;
            Entity targetEntity = EntityFromUID(process, strUID, out UID);
            if (targetEntity != null)
            {
                FSLogger.DebugC("target : %s1", s1: targetEntity.ID);
                if (string.IsNullOrEmpty(targetEntity.ID))
                {
                    FSLogger.ErrorC("EntityID is NUll");
                }
                else
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_LOAD_MAINTENANCEVIEW, new ViewEventArgs(targetEntity.ID, true));
            }
        }

        /// <summary>
        /// Ignored in maintenance mode. Otherwise sends a move request for the entity, with
        /// blockBack true only when the timeout text is exactly "True", for example "true" gives
        /// false.
        /// </summary>
        private void RequestMove(string process, string strUID, string strTimeout) // called from api side
        {
            if (VPGUIConfig.MAINTENANCE_MODE) return; // should block any interaction by user

            int UID;
            Entity targetEntity = EntityFromUID(process, strUID, out UID);
            if (targetEntity != null)
            {
                bool blockBack = strTimeout == "True";
                FSLogger.DebugC("target : %s1", s1: targetEntity.ID);
                DataEventHandler.GetInstance().SendDataEvent(DataEvent.RequestMove, new DataEventArgs(targetEntity, blockBack, null, null));
            }
        }

        /// <summary>
        /// Forwards the resolved entity itself as the menu request's argument.
        /// </summary>
        private void RequestMenu(string process, string strUID)
        {
            int UID;
            Entity targetEntity = EntityFromUID(process, strUID, out UID);
            if (targetEntity != null)
            {
                FSLogger.DebugC("target : %s1", s1: targetEntity.ID);
                DataEventHandler.GetInstance().SendDataEvent(DataEvent.RequestMenu, targetEntity);
            }
        }

        /// <summary>
        /// Unlike the move and menu requests, focus is requested with the entity's tile rather than
        /// the entity.
        /// </summary>
        private void SetFocus(string process, string strUID)
        {
            int UID;
            CompCSFS targetEntity = EntityFromUID(process, strUID, out UID);
            if (targetEntity != null)
            {
                FSLogger.DebugC("target : %s1", s1: targetEntity.ID);

                DataEventHandler.GetInstance().SendDataEvent(DataEvent.SetFocus, entityManager.GetTile(targetEntity));
            }
        }
        #endregion Presentation Entity create

        #region Presentation Entity create (@Right after Component Loading)
        /***************************************************************
         *
         * Load All Presentation Entities & Element Datas
         * 
         * ************************************************************/
        private int LoadAllDBData(ControlDBHandler handler)
        {
            // Reads all entity, element and menu-item rows once and converts each entity row with
            // in-memory lookups, storing each result under its UID in EntityManager. Returns the
            // number stored, or 0 when there are no entity rows or an exception occurs.
            try
            {
                List<TableEntity> entityList = GetAllEntityListFromDB(handler);
                if (entityList == null || entityList.Count == 0)
                {
                    FSLogger.ErrorC("Failed to load all db data: No TableEntity DB Datas");
                    return 0;
                }

                // Either list can be null when its reads fail six times; a conversion that then
                // needs it fails and that entity is not stored.
                List<TableElement> elementDataList = GetAllElementListFromDB(handler);
                List<TableMenuItem> menuitemDataList = GetAllMenuItemListFromDB(handler);

                int loadcnt = 0;
                foreach (var tableEntity in entityList)
                {
                    PresentationDataBase pdb = GetTileData(tableEntity, elementDataList, menuitemDataList);
                    if (pdb != null)
                    {
                        entityManager.AddPresentationDataBase(tableEntity.UID, pdb);
                        loadcnt++;
                    }
                }

                FSLogger.InfoC("%d1 PresentationDataBase datas are loaded", loadcnt);

                return loadcnt;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return 0;
            }
        }
        

        /***************************************************************
         *
         * Create All Entities & ViewModels from db datas
         * 
         * ***************************************************************/
        private void CreateAll(ControlDBHandler handler, CompCSFS parentEntity, PresentationDataBase parentTileData)
        {
            // Fills EntityManager's conversion cache from the whole database, creates the entities
            // below parentEntity from it, and clears the cache again. Nothing is built when the
            // parent data is null or lists no child entities. A zero load count is only logged and
            // entity creation still runs. Each long step is bracketed by watchdog notifications
            // with start and end labels.
            CheckTime ct = new CheckTime($"[Load Data ({CCDB.PATH})] CreateAllImpl: UID({parentTileData?.UID}) / EntityID({parentTileData?.componentID})");
            using (ct)
            {
                if (parentTileData == null || string.IsNullOrEmpty(parentTileData.childEntityList))
                {
                    FSLogger.ErrorC("Failed to create all");
                    return;
                }

                //1. DB의 Unique한 Data를 PresentationDataBase Map에 저장 (Child Entity, Element 정보 포함)
                entityManager.ClearPresentationDataBase();
                using (new CheckTime("Load All DB Data"))
                {
                    entityManager.AppWatchDogNotify("LoadDB_Start");

                    int loadCnt = LoadAllDBData(handler);
                    if (loadCnt == 0)
                    {
                        FSLogger.ErrorC("Failed to load db datas: %d1(P:%d2), %s1", parentTileData.UID, parentTileData.parentUID, s1: parentTileData.componentID);
                    }
                    else
                    {
                        FSLogger.InfoC("Loaded all PresentationDataBase datas: Count(%d1)", loadCnt);
                    }

                    entityManager.AppWatchDogNotify("LoadDB_End");
                }

                //2. DB에 저장된 데이터 계층 구조에 맞게 Entity, ViewModel 생성 후 매핑 (and parentEntity/tileData에 해당하는 Entity 및 Child Entity 전부 생성)
                using (new CheckTime("Create All Entity"))
                {
                    entityManager.AppWatchDogNotify("CreateAllEntity_Start");
                    entityManager.CreateAllEntity(handler, parentEntity, parentTileData.UID);
                    entityManager.AppWatchDogNotify("CreateAllEntity_End");
                }

                //3. Load 완료 후 Load Data(PresentationDataBase Map) 클리어
                entityManager.ClearPresentationDataBase();
            }
        }

        /***************************************************************
         *
         * Update SideBar DefaultFocus
         * 
         * ***************************************************************/
        private void UpdateSideBarDefaultFocus(CoBA.BPI.Entity entity)
        {
            // Reads extension.default_focus from the root's UI JSON; a missing or empty value
            // keeps the current default.
            if (entity.CurrentElement?.UIJson == null)
            {
                FSLogger.ErrorC("UIJson is null");
                return;
            }

            JsonMap map = new JsonMap();
            map.Parse(entity.CurrentElement.UIJson);
            JsonMapNode node = (JsonMapNode)map.GetNode("extension.default_focus");
            string ID = map.GetValueStr((nint)node) ?? "";
            map.Dispose();

            if (!string.IsNullOrEmpty(ID))
            {
                FSLogger.InfoC("Set defaultFocus: %s1", s1: ID);
                sidebarDefaultFocus = ID;
            }
        }

        /***************************************************************
         *
         * Check DB Validity
         * 
         * ***************************************************************/
        public bool CheckDBValidity(string appID)
        {
            // A database counts as valid only when the ready marker exists, the database file
            // exists and is at least 16 bytes long, and its first bytes pass IsDBHeader. Any
            // exception is logged and gives false.
            try
            {
                string dbReadyPath = GetDBReadyPath(appID);
                // The ready marker is checked first, so DeleteDBReadyFile alone is enough to make
                // this method reject a database.
                if (!File.Exists(dbReadyPath))
                {
                    FSLogger.ErrorC("need to create ready file");
                    return false;
                }
                FSLogger.InfoC("Exists - DB_readyFile");

                string dbPath = GetDBPath(appID);
                if (!File.Exists(dbPath))
                {
                    FSLogger.ErrorC("need to create db file");
                    return false;
                }

                byte[] buf = new byte[16];
                FSLogger.InfoC("Create buf");

                using (FileStream file = File.OpenRead(dbPath))
                {
                    long len = file.Length;
                    if (len < 16)
                    {
                        return false;
                    }

                    file.Read(buf, 0, 16);
                    FSLogger.InfoC("Read buf");

                    if (IsDBHeader(buf))
                    {
                        return true;
                    }
                }
            }
            catch (DirectoryNotFoundException e)
            {
                FSLogger.Error(e);
            }
            catch (FileNotFoundException e)
            {
                FSLogger.Error(e);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

            return false;
        }

        /// <summary>
        /// Compares bytes 0 to 5 and 7 to 12 with the annotated characters; byte 6 and bytes 13 to
        /// 15 are not compared.
        /// </summary>
        private bool IsDBHeader(byte[] buf)
        {
            return (buf[0] == 0x53 && /* S */
                    buf[1] == 0x51 &&   /* Q */
                    buf[2] == 0x4c &&   /* L */
                    buf[3] == 0x69 &&   /* i */
                    buf[4] == 0x74 &&   /* t */
                    buf[5] == 0x65 &&   /* e */
                    buf[7] == 0x66 &&   /* f */
                    buf[8] == 0x6f &&   /* o */
                    buf[9] == 0x72 &&   /* r */
                    buf[10] == 0x6d &&  /* m */
                    buf[11] == 0x61 &&  /* a */
                    buf[12] == 0x74);   /* t */
        }

        /// <summary>
        /// Matches exactly one component id; null gives false.
        /// </summary>
        private bool IsRecentTile(string id)
        {
            if (id == null)
                return false;

            return id == "s/livetv.recent_pig@Recent" ? true : false;
        }
        #endregion (@Right after Component Loading)

        #region Convert DB Data to Presentation Data (Create Entity)
        /// <summary>
        /// Converts a row received over IPC, whose element and menu rows travel with it, into
        /// PresentationDataBase. Without element rows the record is returned with Elements unset.
        /// If element conversion fails, the received row's element count, index and child list are
        /// reset and the record is still returned without elements. A null row gives null.
        /// </summary>
        private PresentationDataBase GetTileData(EntityData entityData)
        {
            try
            {
                if (entityData == null || entityData.entityData == null)
                {
                    throw new Exception("EntityData is null");
                }

                FSLogger.InfoC("[GetTileData START] Get TileData with Element, MenuItem of ParentUID(%d1), EntityUID(%d2), ElementCount(%d3)", entityData.entityData.parentUID, entityData.entityData.UID, entityData.elementDataList?.Count ?? -1);

                TableEntity dbEntity = entityData.entityData;

                PresentationDataBase tileData = new PresentationDataBase()
                {
                    componentID = dbEntity.componentID, 
                    parentUID = dbEntity.parentUID, 
                    childEntityList = dbEntity.childEntityList,
                    childElementList = dbEntity.childElementList,
                    Visible = dbEntity.visible,
                    UID = dbEntity.UID
                };

                if (entityData.elementDataList == null || entityData.elementDataList.Count == 0)
                {
                    FSLogger.InfoC("[GetTileData Info] No element data: ParentUID(%d1), EntityUID(%d2), EntityID(%s1)", dbEntity.parentUID, dbEntity.UID, s1: dbEntity.componentID);
                    return tileData;
                }

                //Each element's menu
                List<PresentationElement> pdbElements = GetPresentationElements(entityData);
                if (pdbElements == null || pdbElements.Count == 0)
                {
                    FSLogger.Exception(new Exception($"Failed to convert presentation elements: ElementCount({entityData.elementDataList.Count})"));

                    //Reset (to make sure each data) Element Info (Count, Index, ChildList)
                    entityData.entityData.elementCount = 0;
                    entityData.entityData.elementIndex = 0;
                    entityData.entityData.childElementList = null;
                }
                else
                {
                    tileData.Elements = pdbElements;
                }

                FSLogger.InfoC("[GetTileData END] TileData is converted: ParentUID(%d1), EntityUID(%d2), EntityID(%s1), ElementCount(%d3)", entityData.entityData.parentUID, entityData.entityData.UID, tileData.Elements?.Count ?? -1, s1: entityData.entityData.componentID);

                return tileData;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[GetTileData Exception] ParentUID(%d1), EntityUID(%d2), EntityID(%s1)", entityData?.entityData?.parentUID ?? -1, entityData?.entityData?.UID ?? -1, s1: entityData?.entityData?.componentID);
                FSLogger.Exception(e);
                return null;
            }
        }
        /// <summary>
        /// Builds one PresentationElement per received element row. Element 0 takes its UIJson from
        /// the entity row rather than from its own element row; later elements use their element
        /// rows. Mismatches are corrected in the received row: elementCount 2 with 3 rows becomes
        /// 3, and elementIndex 3 with 3 rows becomes 0.
        /// </summary>
        private List<PresentationElement> GetPresentationElements(EntityData entityData)
        {
            try
            {
                if (entityData == null || entityData.entityData == null)
                {
                    throw new Exception("EntityData is null");
                }

                FSLogger.InfoC("[GetPresentationElements START] Get ElementData List of ParentUID(%d1), EntityUID(%d2)", entityData.entityData.parentUID, entityData.entityData.UID);

                TableEntity dbEntity = entityData.entityData;
                List<ElementData> dbElementDataList = entityData.elementDataList;

                if (dbElementDataList == null || dbElementDataList.Count == 0)
                {
                    throw new Exception("ElementData List is empty");
                }

                //Check TableEntity's ElementCount and ElementDataList.Count
                if (entityData.entityData.elementCount != dbElementDataList.Count)
                {
                    FSLogger.Exception(new Exception($"Element Count({entityData.entityData.elementCount}) != ElementDataList Count({dbElementDataList.Count}). Element Count is reset as({dbElementDataList.Count})"));
                    
                    entityData.entityData.elementCount = dbElementDataList.Count;
                }

                //Check Element Index (from sqlite DB)
                if (entityData.entityData.elementIndex >= dbElementDataList.Count)
                {
                    FSLogger.Exception(new Exception($"Element Index({entityData.entityData.elementIndex}) is invalid. Index Reset({entityData.entityData.elementIndex}): ElementDataList Count({dbElementDataList.Count})"));
                    entityData.entityData.elementIndex = 0;
                }

                List<PresentationElement> pdbElements = new List<PresentationElement>();

                int currentElementIndex = entityData.entityData.elementIndex;
                int elementIndex = 0;
                FSLogger.DebugC("[GetPresentationElements] ElementList Count(%d1), Current ElementIndex(%d2)", entityData.elementDataList.Count, entityData.entityData.elementIndex);

                foreach (var menuitemData in dbElementDataList)
                {
                    PresentationElement pb = null;
                    if (elementIndex == 0)
                    {
                        pb = new PresentationElement() { UIJson = dbEntity.UIJson, Menu = null };
                    }
                    else
                    {
                        pb = new PresentationElement() { UIJson = menuitemData.elementData.UIJson, Menu = null };
                    }

                    // On the first conversion after boot the recent tile marks element 1 current
                    // whatever the stored index, and clears isColdBootRecent. The flag is shared
                    // by all three conversion paths, so only the first recent-tile conversion does
                    // this; with a single element no element is current and the flag stays set.
                    if (isColdBootRecent && IsRecentTile(dbEntity.componentID))
                    {
                        if (elementIndex == 1)
                        {
                            pb.IsCurrentElement = true;
                            isColdBootRecent = false;
                        }
                        else
                        {
                            pb.IsCurrentElement = false;
                        }
                    }
                    else
                    {
                        pb.IsCurrentElement = (currentElementIndex == elementIndex);
                    }

                
                    // The stored menu count is forced to match the rows actually present, and
                    // menus are built directly from the received rows.
                    if (menuitemData.menuItemDataList == null)
                    {
                        if (menuitemData.elementData.menuItemCount != 0)
                        {
                            FSLogger.Exception(new Exception($"MenuItem Count({menuitemData.elementData.menuItemCount}) But, MenuItemDataList is NULL. MenuItem Count Reset({menuitemData.elementData.menuItemCount})"));
                            
                            menuitemData.elementData.menuItemCount = 0;
                        }
                    }
                    else
                    {
                        //Check TableElement's MenuItemCount and MenuItemList.Count
                        if (menuitemData.elementData.menuItemCount != menuitemData.menuItemDataList.Count)
                        {
                            FSLogger.Exception(new Exception($"MenuItem Count({menuitemData.elementData.menuItemCount}) != MenuItemDataList Count({menuitemData.menuItemDataList.Count}). MenuItem Count is reset as({menuitemData.menuItemDataList.Count})"));
                            menuitemData.elementData.menuItemCount = menuitemData.menuItemDataList.Count;
                        }

                        //Get TableMenuitem from DB and Convert to PresenationMenuItem
                        if (menuitemData.menuItemDataList.Count > 0)
                        {
                            FSLogger.DebugC("[GetPresentationElements] Start GetMenuData");
                            pb.Menu = menuitemData.menuItemDataList.ConvertAll(x => new PresentationMenuItem(x));

                            FSLogger.DebugC("[GetPresentationElements] Index(%d1): ElementUID(%d2), ElementCount(%d3), MenuItemCount(%d4)", elementIndex, menuitemData.elementData.UID, dbElementDataList.Count, pb.Menu.Count);
                        }
                    }

                    pdbElements.Add(pb);

                    FSLogger.DebugC("[GetPresentationElements] Index(%d1): ElementCount(%d2), ElementUID(%d3) of EntityUID(%d4)", elementIndex, pdbElements.Count, menuitemData.elementData.UID, dbEntity.UID);
                    elementIndex++;
                }

                FSLogger.InfoC("[GetPresentationElements END] ElementData is converted: ParentUID(%d1), EntityUID(%d2), ElementCount(%d3), ElementIndex(%d4)", entityData.entityData.parentUID, entityData.entityData.UID, entityData.elementDataList.Count, currentElementIndex);
                return pdbElements;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[GetTileData Exception] ParentUID(%d1), EntityUID(%d2), EntityID(%s1)", entityData?.entityData?.parentUID ?? -1, entityData?.entityData?.UID ?? -1, s1: entityData?.entityData?.componentID);
                FSLogger.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// In-memory variant used by LoadAllDBData: the entity's elements and menus are looked up
        /// in preloaded tables. A zero element count returns the record without elements, and a
        /// failed conversion leaves the row unchanged.
        /// </summary>
        private PresentationDataBase GetTileData(TableEntity entityData, List<TableElement> elementDataList, List<TableMenuItem> menuitemDataList)
        {
            try
            {
                if (entityData == null)
                {
                    throw new Exception("TableEntity(DB Entity) is null");
                }

                FSLogger.InfoC("[GetTileData START] Get TileData with Element, MenuItem of ParentUID(%d1), EntityUID(%d2), ElementCount(%d3)", entityData.parentUID, entityData.UID, entityData.elementCount);

                PresentationDataBase tileData = new PresentationDataBase()
                {
                    componentID = entityData.componentID,
                    parentUID = entityData.parentUID,
                    childEntityList = entityData.childEntityList,
                    childElementList = entityData.childElementList,
                    Visible = entityData.visible,
                    UID = entityData.UID
                };

                if (entityData.elementCount == 0)
                {
                    FSLogger.InfoC("[GetTileData Info] No element data: ParentUID(%d1), EntityUID(%d2), EntityID(%s1)", entityData.parentUID, entityData.UID, s1: entityData.componentID);
                    return tileData;
                }

                List<PresentationElement> pdbElements = GetPresentationElements(entityData, elementDataList, menuitemDataList);
                if (pdbElements == null || pdbElements.Count == 0)
                {
                    FSLogger.ErrorC("[Exception] Failed to convert presentation elements: Element(Count[%d1], List[%s1])", entityData.elementCount, s1: entityData.childElementList);
                    FSLogger.Exception(new Exception("Failed to convert presentation elements"));
                }
                else
                {
                    tileData.Elements = pdbElements;
                }

                FSLogger.InfoC("[GetTileData END] TileData is converted: ParentUID(%d1), EntityUID(%d2), EntityID(%s1), ElementCount(%d3)", entityData.parentUID, entityData.UID, tileData.Elements?.Count ?? -1, s1: entityData.componentID);
                return tileData;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[GetTileData Exception] ParentUID(%d1), EntityUID(%d2), EntityID(%s1)", entityData?.parentUID ?? -1, entityData?.UID ?? -1, s1: entityData?.componentID);
                FSLogger.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Rebuilds the element list from the preloaded tables. A synthetic element with UID 0 is
        /// made from the entity's own columns, then each UID in childElementList is looked up; for
        /// example "7_9" gives the entity element, element 7 and element 9, in that order. UIDs
        /// missing from the table are logged and skipped, so the list can be shorter than
        /// elementCount, which is only logged.
        /// </summary>
        private List<PresentationElement> GetPresentationElements(TableEntity entityData, List<TableElement> dbElementDataList, List<TableMenuItem> dbMenuitemDataList)
        {
            try
            {
                if (entityData == null)
                {
                    throw new Exception("TableEntity(DB Entity) is null");
                }

                if (entityData.elementCount == 0)
                {
                    throw new Exception("Failed to get GetPresentationElement List: No Element Data Info");
                }

                FSLogger.InfoC("[GetPresentationElements START] Get ElementData List of ParentUID(%d1), EntityUID(%d2)", entityData.parentUID, entityData.UID);

                //The first element is kept in the entity itself
                List<TableElement> tableElements = new List<TableElement>();
                TableElement firstElement = new TableElement()
                {
                    entityUID = entityData.UID,
                    elementID = entityData.elementID,
                    UIJson = entityData.UIJson,
                    elementFocusable = entityData.elementFocusable,
                    menuItemCount = entityData.menuItemCount,
                    childMenuItemList = entityData.childMenuItemList,
                    UID = 0
                };
                tableElements.Add(firstElement);

                // Child UIDs are read only when more than one element is recorded, because the
                // first element comes from the entity row.
                if (entityData.elementCount > 1)
                {
                    string[] childElementUIDs = entityData.childElementList?.Split('_');
                    if (childElementUIDs == null || childElementUIDs.Length == 0)
                    {
                        FSLogger.ErrorC("[Exception] Failed to get child element list: EntityUID(%d1), ChildElement(Count[%d2], List[%s1])", entityData.UID, entityData.elementCount, s1: entityData.childElementList);
                    }
                    else
                    {
                        foreach (string elementUID in childElementUIDs)
                        {
                            // Matching compares the decimal text of each UID, so a child token
                            // such as "07" does not match UID 7.
                            TableElement element = dbElementDataList.Find(x => x.UID.ToString() == elementUID);
                            if (element == null)
                            {
                                FSLogger.ErrorC("[Exception] Can not find TableElement(%s1): EntityUID(%d1), ChildElement(Count[%d2], List[%s2])", entityData.UID, entityData.elementCount, s1: elementUID, s2: entityData.childElementList);
                            }
                            else
                            {
                                tableElements.Add(element);
                            }
                        }
                    }
                }

                if (entityData.elementCount != tableElements.Count)
                {
                    FSLogger.ErrorC("[Exception] Element Count of Entity(%d1) != ElementDataList Count(%d2)", entityData.elementCount, tableElements.Count);
                    FSLogger.Exception(new Exception("(Element Count of Entity) != (ElementDataList Count)"));
                }

                List<PresentationElement> pdbElements = new List<PresentationElement>();
                int elementIndex = 0;
                int currentElementIndex;

                // An out-of-range stored index falls back to 0 for this conversion only; the row
                // is not modified.
                if (entityData.elementIndex >= tableElements.Count)
                {
                    FSLogger.ErrorC("[Exception] Element Index(%d1) >= ElementData Count(%d2): Set Element Index => 0", entityData.elementIndex, tableElements.Count);
                    FSLogger.Exception(new Exception("Element Index >= ElementData Count: Reset Element Index => 0"));
                    currentElementIndex = 0;
                }
                else
                {
                    currentElementIndex = entityData.elementIndex;
                }

                FSLogger.DebugC("[GetPresentationElements] ElementList Count(%d1), Current ElementIndex(%d2)", tableElements.Count, currentElementIndex);

                foreach (TableElement element in tableElements)
                {
                    PresentationElement pb = new PresentationElement() { UIJson = element.UIJson, Menu = null };

                    if (isColdBootRecent && IsRecentTile(entityData.componentID))
                    {
                        if (elementIndex == 1)
                        {
                            pb.IsCurrentElement = true;
                            isColdBootRecent = false;
                        }
                        else
                        {
                            pb.IsCurrentElement = false;
                        }
                    }
                    else
                    {
                        pb.IsCurrentElement = (currentElementIndex == elementIndex);
                    }

                    // Elements with a zero menu count get no menu even when a child list is
                    // present; otherwise menus come from the preloaded menu table and a count
                    // mismatch is only logged.
                    if (element.menuItemCount == 0)
                    {
                        if (element.childMenuItemList != null)
                        {
                            FSLogger.ErrorC("[Exception] MenuItem Count(%d1) But, MenuItemDataList is NOT NULL: EntityUID(%d2), ElementUID(%d3)", element.menuItemCount, element.entityUID, element.UID);
                            FSLogger.Exception(new Exception("MenuItem Count is not 0. But, MenuItemDataList is NOT NULL"));
                        }
                    }
                    else
                    {
                        pb.Menu = GetPresentationMenuItems(element, dbMenuitemDataList);
                        if (pb.Menu == null || pb.Menu.Count != element.menuItemCount)
                        {
                            FSLogger.ErrorC("[Exception] MenuItem Count is different: %d1 != %d2", pb.Menu?.Count ?? -1, element.menuItemCount);
                            FSLogger.Exception(new Exception("MenuItem Count is different"));
                        }
                    }

                    pdbElements.Add(pb);

                    FSLogger.DebugC("[GetPresentationElements] Index(%d1): ElementCount(%d2), ElementUID(%d3) of EntityUID(%d4)", elementIndex, pdbElements.Count, element.UID, entityData.UID);
                    elementIndex++;
                }

                FSLogger.InfoC("[GetPresentationElements END] ElementData is converted: ParentUID(%d1), EntityUID(%d2), ElementCount(%d3), ElementIndex(%d4)", entityData.parentUID, entityData.UID, tableElements.Count, currentElementIndex);
                return pdbElements;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[GetTileData Exception] ParentUID(%d1), EntityUID(%d2), EntityID(%s1)", entityData?.parentUID ?? -1, entityData?.UID ?? -1, s1: entityData?.componentID);
                FSLogger.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Looks up each UID of the underscore-joined childMenuItemList in the preloaded table,
        /// keeping list order and skipping UIDs that are not found. A zero count or an empty list
        /// is treated as an error and returns null.
        /// </summary>
        private List<PresentationMenuItem> GetPresentationMenuItems(TableElement elementData, List<TableMenuItem> dbMenuitemDataList)
        {
            try
            {
                if (elementData == null)
                {
                    throw new Exception("TableElement(DB Element) is null");
                }

                if (elementData.menuItemCount == 0 || string.IsNullOrEmpty(elementData.childMenuItemList))
                {
                    throw new Exception("Failed to get PresentationMenuItem List: No MenuItem Data Info");
                }

                string[] menuItemUIDs = elementData.childMenuItemList.Split('_');
                if (menuItemUIDs == null || menuItemUIDs.Length == 0)
                {
                    throw new Exception("Failed to get PresentationMenuItem List: Invalid Child MenuItem List");
                }

                List<TableMenuItem> tableMenuItems = new List<TableMenuItem>();
                foreach (string menuItemUID in menuItemUIDs)
                {
                    TableMenuItem menuItem = dbMenuitemDataList.Find(x => x.UID.ToString() == menuItemUID);
                    if (menuItem == null)
                    {
                        FSLogger.ErrorC("[Exception] Can not find MenuItem Data: %s1, %s2", s1: menuItemUID, s2: elementData.childMenuItemList);
                        FSLogger.Exception(new Exception("Can not find MenuItem data"));
                    }
                    else
                    {
                        tableMenuItems.Add(menuItem);
                    }
                }

                return tableMenuItems.ConvertAll(x => new PresentationMenuItem(x));
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[Exception] EntityUID(%d1), ElementUID(%d2), MenuItemCount(%d3), MenuItemList(%s1)", elementData?.entityUID ?? -1, elementData?.UID ?? -1, elementData?.menuItemCount ?? -1, s1: elementData?.childMenuItemList);
                FSLogger.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Database-reading variant used when one row is loaded: elements and menus are queried
        /// through the handler on the current CCDB.PATH. On conversion failure the row's element
        /// fields are reset, as in the IPC variant.
        /// </summary>
        private PresentationDataBase GetTileData(ControlDBHandler handler, TableEntity dbEntity)
        {
            try
            {
                if (dbEntity == null)
                {
                    throw new Exception("[GetTileData Exception] Invalid DB Entity");
                }

                PresentationDataBase tileData = new PresentationDataBase()
                {
                    componentID = dbEntity.componentID, 
                    parentUID = dbEntity.parentUID, 
                    childEntityList = dbEntity.childEntityList,
                    childElementList = dbEntity.childElementList,
                    Visible = dbEntity.visible,
                    UID = dbEntity.UID
                };

                if (dbEntity.elementCount == 0)
                {
                    FSLogger.InfoC("[GetTileData Info] No element data: ParentUID(%d1), EntityUID(%d2), EntityID(%s1)", dbEntity.parentUID, dbEntity.UID, s1: dbEntity.componentID);
                    return tileData;
                }

                List<PresentationElement> pdbElements = GetPresentationElements(handler, dbEntity);
                if(pdbElements == null || pdbElements.Count == 0)
                {
                    FSLogger.Exception(new Exception($"Failed to convert presentation elements: ElementCount({dbEntity.elementCount})"));

                    //Reset (to make sure each data) Element Info (Count, Index, ChildList)
                    dbEntity.elementCount = 0;
                    dbEntity.elementIndex = 0;
                    dbEntity.childElementList = null;
                }
                else
                {
                    tileData.Elements = pdbElements;
                }

                FSLogger.InfoC("[GetTileData END] TileData is converted: ParentUID(%d1), EntityUID(%d2), EntityID(%s1), ElementCount(%d3)", dbEntity.parentUID, dbEntity.UID, tileData.Elements?.Count ?? -1, s1: dbEntity.componentID);
                return tileData;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[GetTileData Exception] ParentUID(%d1), EntityUID(%d2), EntityID(%s1)", dbEntity?.parentUID ?? -1, dbEntity?.UID ?? -1, s1: dbEntity?.componentID);
                FSLogger.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Reads elements from the database. A single element is built from the entity row and is
        /// always current. For several elements, the sorted child element rows are read and each
        /// becomes an element, with the stored index choosing the current one. Any exception sleeps
        /// and retries by recursion until retryCount passes 5, then returns null.
        /// </summary>
        private List<PresentationElement> GetPresentationElements(ControlDBHandler handler, TableEntity dbEntity, int retryCount = 0)
        {
            try
            {
                if (retryCount > 5)
                {
                    FSLogger.Exception(new Exception($"[GetPresentationElements Exception] Failed to get element list: EntityUID({dbEntity?.UID}) / RetryCount({retryCount})"));
                    return null;
                }

                if (dbEntity == null)
                {
                    FSLogger.Exception(new Exception($"[GetPresentationElements Exception] DB Entity is null: EntityUID({dbEntity?.UID}) / RetryCount({retryCount})"));
                    return null;
                }

                List<PresentationElement> pdbElements = new List<PresentationElement>();

                //Only 1 Element Case
                if (dbEntity.elementCount == 1)
                {
                    PresentationElement pb = new PresentationElement() { UIJson = dbEntity.UIJson, IsCurrentElement = true, Menu = null };
                    
                    if(dbEntity.menuItemCount > 0)
                    {
                        // A single element's menu is queried with element UID 0, the id used for
                        // the element held in the entity row.
                        pb.Menu = GetPresentationMenuItems(handler, dbEntity, dbEntity.menuItemCount, 0);
                    }

                    pdbElements.Add(pb);

                    return pdbElements;
                }

                //Multiple Element Case
                int currentElementIndex = dbEntity.elementIndex;
                List<TableElement> dbElementList = businessDB[CCDB.PATH].GetSortedChildElementList(handler, dbEntity.UID);
                if (dbElementList == null || dbElementList.Count == 0)
                {
                    FSLogger.ErrorC("[GetPresentationElements Exception] Invalid element list: EntityUID(%d1) / ElementCount(%d2) / ElementList(%s1)", dbEntity.UID, dbEntity.elementCount, s1: dbEntity.childElementList);
                    // An empty element list comes back as an empty list, which GetTileData treats
                    // as a failed conversion.
                    return pdbElements;
                }

                int idx = 0;
                foreach (TableElement element in dbElementList)
                {
                    PresentationElement pb = new PresentationElement() { UIJson = element.UIJson, Menu = null };
 
                    if (isColdBootRecent && IsRecentTile(dbEntity.componentID))
                    {
                        if (idx == 1)
                        {
                            pb.IsCurrentElement = true;
                            isColdBootRecent = false;
                        }
                        else
                        {
                            pb.IsCurrentElement = false;
                        }
                    }
                    else
                    {
                        pb.IsCurrentElement = (currentElementIndex == idx);
                    }

                    if (element.menuItemCount > 0)
                    {
                        pb.Menu = GetPresentationMenuItems(handler, dbEntity, element.menuItemCount, element.UID);
                    }

                    pdbElements.Add(pb);
                    idx++;
                }

                return pdbElements;
            }
            catch (Exception e)
            {
                FSLogger.InfoC("[GetPresentationElements Info] Retry get tile data(%s1): EntityUID(%d1) / RetryCount(%d2)", dbEntity?.UID ?? -1, retryCount, s1: e?.Message);
                Thread.Sleep(DataDef.RETRY_SLEEP_TIME);
                return GetPresentationElements(handler, dbEntity, ++retryCount);
            }
        }

        /// <summary>
        /// Queries the sorted menu rows for an entity and element UID and converts each one. A zero
        /// count returns null without a query; an exception sleeps and retries until retryCount
        /// passes 5.
        /// </summary>
        private List<PresentationMenuItem> GetPresentationMenuItems(ControlDBHandler handler, TableEntity dbEntity, int menuItemCount, int elementUID, int retryCount = 0)
        {
            try
            {
                if (retryCount > 5 )
                {
                    FSLogger.Exception(new Exception($"[GetPresentationMenuItems Exception] Failed to get menuitem list: EntityUID({dbEntity?.UID}) / ElementUID({elementUID}) / RetryCount({retryCount})"));
                    return null;
                }

                if (dbEntity == null)
                {
                    FSLogger.Exception(new Exception($"[GetPresentationElements Exception] DB Entity or DB Element is null: EntityUID({dbEntity?.UID}) / ElementUID({elementUID}) / RetryCount({retryCount})"));
                    return null;
                }

                if (menuItemCount == 0)
                {
                    FSLogger.InfoC("[GetPresentationMenuItem Info] No MenuItem data: EntityUID(%d1) / ElementUID(%d2) / RetryCount(%d3)", dbEntity?.UID ?? -1, elementUID, retryCount);
                    return null;
                }

                List<TableMenuItem> dbMenuitemList = businessDB[CCDB.PATH].GetSortedChildMenuItemList(handler, dbEntity.UID, elementUID);
                return dbMenuitemList?.ConvertAll(x => new PresentationMenuItem(x));
            }
            catch (Exception e)
            {
                FSLogger.InfoC("[GetPresentationMenuItem Info] Retry get menuitem data(%s1): EntityUID(%d1) / ElementUID(%d2) / RetryCount(%d3)", dbEntity?.UID ?? -1, elementUID, retryCount, s1: e?.Message);
                Thread.Sleep(DataDef.RETRY_SLEEP_TIME);
                return GetPresentationMenuItems(handler, dbEntity, menuItemCount, elementUID, ++retryCount);
            }
        }

        /// <summary>
        /// Returns the sorted sibling rows under a parent UID, using the same sleep-and-retry
        /// pattern: up to six attempts, then null.
        /// </summary>
        private List<TableEntity> GetChildEntityListFromDB(ControlDBHandler handler, int parentEntityUID, int retryCount = 0)
        {
            try
            {
                if (retryCount > 5)
                {
                    FSLogger.ErrorC("[Exception] Failed to get child entity datas: ParentUID(%d1) / RetryCount(%d2)", parentEntityUID, retryCount);
                    FSLogger.Exception(new Exception("Failed to get child entity datas from DB"));
                    return null;
                }

                return businessDB[CCDB.PATH].GetSortedSiblingEntityList(handler, parentEntityUID);
            }
            catch (Exception e)
            {
                FSLogger.InfoC("[GetChildEntityListFromDB Info] Retry get child entity datas: %s1, ParentUID(%d1), RetryCount(%d2)", parentEntityUID, retryCount, s1: e?.Message);
                Thread.Sleep(DataDef.RETRY_SLEEP_TIME);
                return GetChildEntityListFromDB(handler, parentEntityUID, ++retryCount);
            }
        }

        /// <summary>
        /// Whole-table read for LoadAllDBData; like the element and menu-item reads below, it makes
        /// up to six attempts with a sleep between them, then returns null.
        /// </summary>
        private List<TableEntity> GetAllEntityListFromDB(ControlDBHandler handler, int retryCount = 0)
        {
            try
            {
                if (retryCount > 5)
                {
                    FSLogger.ErrorC("[Exception] Fail to get all entity datas: RetryCount(%d1)", retryCount);
                    FSLogger.Exception(new Exception("Fail to get all entity datas from DB"));
                    return null;
                }

                return businessDB[CCDB.PATH].GetEntityList(handler);
            }
            catch (Exception e)
            {
                FSLogger.InfoC("[GetAllEntityListFromDB Info] Retry get all entity datas: %s1, RetryCount(%d1)", retryCount, s1: e?.Message);
                Thread.Sleep(DataDef.RETRY_SLEEP_TIME);
                return GetAllEntityListFromDB(handler, ++retryCount);
            }
        }
        private List<TableElement> GetAllElementListFromDB(ControlDBHandler handler, int retryCount = 0)
        {
            try
            {
                if (retryCount > 5)
                {
                    FSLogger.ErrorC("[Exception] Fail to get all element datas: RetryCount(%d1)", retryCount);
                    FSLogger.Exception(new Exception("Fail to get all element datas from DB"));
                    return null;
                }

                return businessDB[CCDB.PATH].GetElementList(handler);
            }
            catch (Exception e)
            {
                FSLogger.InfoC("[GetAllElementListFromDB Info] Retry get all element datas: %s1, RetryCount(%d1)", retryCount, s1: e?.Message);
                Thread.Sleep(DataDef.RETRY_SLEEP_TIME);
                return GetAllElementListFromDB(handler, ++retryCount);
            }
        }
        private List<TableMenuItem> GetAllMenuItemListFromDB(ControlDBHandler handler, int retryCount = 0)
        {
            try
            {
                if (retryCount > 5)
                {
                    FSLogger.ErrorC("[Exception] Fail to get all menuitem datas: RetryCount(%d1)", retryCount);
                    FSLogger.Exception(new Exception("Fail to get all menuitem datas from DB"));
                    return null;
                }

                return businessDB[CCDB.PATH].GetMenuItemList(handler);
            }
            catch (Exception e)
            {
                FSLogger.InfoC("[GetAllMenuItemListFromDB Info] Retry get all menuitem datas: %s1, RetryCount(%d1)", retryCount, s1: e?.Message);
                Thread.Sleep(DataDef.RETRY_SLEEP_TIME);
                return GetAllMenuItemListFromDB(handler, ++retryCount);
            }

        }
        #endregion (Convert DB Data to Presentation Data (Create Entity))
    }
}
