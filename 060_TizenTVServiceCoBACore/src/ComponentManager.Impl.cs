/*
 * Keeps the process-wide registry that maps component class IDs to factory agents, and fills it
 * with built-in factories and with DLL components from installed packages whose metadata marks
 * them as external components. PreStart must run before Start. It subscribes to package install,
 * update and uninstall events once the session bus is up, and its worker thread fetches the
 * installed-app list that m_LoadDllComponents waits for. Start then registers built-ins, loads the
 * version cache, orders the packages and loads each one on its own task. Meanwhile Instance
 * blocks, using the cache to decide whether a class is ready and pulling the needed package to the
 * front of the queue. Package events later load, unload or hot-replace live components, and Module
 * records the order in which packages are first used into the cobaorder file for the next start.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.System.SysEvent;

using Tizen.TV.Application.Fiber;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Dotnet;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Singleton with a private constructor. It implements ITimer so that the recheck timer created
    /// in PreStart calls back into OnTimer.
    /// </summary>
    public sealed class ComponentManager : Singleton<ComponentManager>, Tizen.TV.Service.CoBA.BPI.Library.ITimer
    {
        /// <summary>
        /// Metadata key that marks an app as carrying external components. It is the installed-app
        /// filter (value "true"), and the install and uninstall handlers compare its value to
        /// "true" ignoring case.
        /// </summary>
        private static readonly string EXTERNAL_COMPONENT_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/support-fs-external-component";
        private static readonly string PLATFORM_PRIVILEGE_NAME = "http://tizen.org/privilege/internal/default/platform";
        /// <summary>
        /// Metadata key read during updates. A value of "noneed" in any case turns real-time
        /// reloading off, and any other value, or a missing key, turns it on whenever the app info
        /// can be read.
        /// </summary>
        private static readonly string UPDATE_IN_REALTIME = "http://developer.quavilor.com/tizen/metadata/update-in-realtime";

        /// <summary>
        /// Interval handed to GetTimer for the recheck timer. OnTimer keeps the timer running until
        /// the initial external load is complete.
        /// </summary>
        private static readonly uint TIMER_RECHECK = 1000;

        /// <summary>
        /// Package IDs skipped by the initial load and by RecheckLoadDll. SetBlackList stores the
        /// caller's list itself, so later changes the caller makes to that list are seen here.
        /// </summary>
        private List<string> listBlacklist;
        /// <summary>
        /// Explicit loading order from SetLoadingOrder. ArrangeOrder applies it after the saved
        /// history, so these packages end up ahead of the history ones.
        /// </summary>
        private List<string> listLoadingOrder;

        /// <summary>
        /// The delegates are kept in fields so that Stop can unsubscribe exactly the instances that
        /// PreStart added.
        /// </summary>
        private EventHandler<PackageManagerEventArgs> packageEventHandler = null;
        private EventHandler<PackageManagerEventArgs> packageUninstallEventHandler = null;
        private EventHandler<PackageManagerEventArgs> packageUpdateEventHandler = null;

        /// <summary>
        /// Starts at zero. m_LoadDllComponents releases it once, right after creating compCache,
        /// which lets exactly one pending Sync caller through per load.
        /// </summary>
        private Semaphore sem = new Semaphore(0, 5);
        /// <summary>
        /// Released by m_GetInstalledApplication once listApp is set. m_LoadDllComponents waits on
        /// it before reading listApp.
        /// </summary>
        private Semaphore semFilter = new Semaphore(0, 5);
        /// <summary>
        /// Maximum count is 1. Finish releases it so that the up-to-10-second wait at the end of
        /// m_LoadDllComponents ends early.
        /// </summary>
        private Semaphore semDelay = new Semaphore(0, 1);

        private bool escape = false; //only use when the process is terminating

        /// <summary>
        /// At most one recheck timer exists. PreStart stops any previous one before creating a new
        /// one, and Stop stops and drops it.
        /// </summary>
        private CSTimer recheckTimer = null;
        /// <summary>
        /// Packages whose DLL components have been loaded successfully. The list object is also the
        /// monitor that LoadExtComponent waits on while another call loads the same package.
        /// </summary>
        private List<string> loadPackageID = new List<string>();
        /// <summary>
        /// Packages a LoadExtComponent call is loading now, guarded by the loadPackageID lock.
        /// </summary>
        private List<string> loadingPackageID = new List<string>();

        /// <summary>
        /// Shared by the initial query and RecheckLoadDll and locked around each query. The
        /// metadata condition is added to it only once, in m_GetInstalledApplication.
        /// </summary>
        private ApplicationInfoMetadataFilter filter = new ApplicationInfoMetadataFilter();
        private IEnumerable<ApplicationInfo> listApp = null;
        /// <summary>
        /// Queue of packages still to be loaded, consumed from the front. Instance may move a
        /// package it is waiting for to index 0 while the queue is being drained.
        /// </summary>
        private List<string> listPackage = new List<string>();
        /// <summary>
        /// Registry that maps each class ID to a list of agents. Lookups and creation always use
        /// the agent at index 0.
        /// </summary>
        private ComponentVersionManager cvm = new ComponentVersionManager();

        /// <summary>
        /// Created inside m_LoadDllComponents. Instance reads it while loading is in progress to
        /// learn which component versions to expect.
        /// </summary>
        private ComponentManagerCache compCache = null;

        /// <summary>
        /// Set once every package load has been dispatched, not once they finish. compLoadingCount
        /// reaching zero marks that the loads have finished.
        /// </summary>
        private bool complete = false; //external load completed
        private int compLoadingCount = 0;

        /// <summary>
        /// Agents in the order their package was first requested through Module, with at most one
        /// entry per package because dicPackageId is checked first. dirty keeps at most one
        /// SaveHistory queued at a time.
        /// </summary>
        private List<ComponentAgent> listRequest = new List<ComponentAgent>();
        private Dictionary<string, ComponentAgent> dicPackageId = new Dictionary<string, ComponentAgent>();
        private bool dirty = false;
        /// <summary>
        /// Package order read from the cobaorder file by LoadHistory and applied by ArrangeOrder.
        /// </summary>
        private List<string> listOrder = new List<string>();
        /// <summary>
        /// Packages unloaded when an update starts in real-time mode. They are reloaded when that
        /// update completes.
        /// </summary>
        private List<string> unloadPackage = new List<string>();

        private ComponentManager()
        {
        }

        /// <summary>
        /// Finalizer that unsubscribes from package events and stops the recheck timer through
        /// Stop.
        /// </summary>
        ~ComponentManager()
        {
            FSLogger.DebugC("Destructor");
            Stop();
        }

        /// <summary>
        /// Registers a factory under id at the given version and returns whatever cvm.Add reports.
        /// It takes the same lock(this) as the DLL loader.
        /// </summary>
        public bool AddComponent(string id, DelegateFork callback, int version = 1)
        {
            lock (this)
            {
                return cvm.Add(id, new ComponentAgent(callback, version));
            }
        }

        /// <summary>
        /// Checks only that a class ID key exists in the registry, not that its agent has a usable
        /// factory.
        /// </summary>
        public bool AvailableClassID(string id)
        {
            lock (this)
            {
                return cvm.hashs.ContainsKey(id);
            }
        }

        public void SetBlackList(List<string> listPackage)
        {
            lock (this)
            {
                listBlacklist = listPackage;
            }
        }

        /// <summary>
        /// Returns a copy so callers can iterate it without holding the lock. Returns null when no
        /// blacklist has been set.
        /// </summary>
        internal List<string> GetBlackList()
        {
            lock (this)
            {
                if (listBlacklist == null)
                {
                    return null;
                }
                return new List<string>(listBlacklist);
            }
        }

        public void SetLoadingOrder(List<string> listPackage)
        {
            // Count is read before the lock, so listPackage must not be null here.
            FSLogger.DebugC("SetLoadingOrder :%d1", listPackage.Count);
            lock (this)
            {
                listLoadingOrder = listPackage;
            }
        }

        internal void Finish()
        {
            // Releasing semDelay wakes m_LoadDllComponents out of its final 10-second wait.
            // Because the semaphore's maximum is 1, only one release can be pending at a time.
            escape = true;
            semDelay.Release();
        }

        internal void PreStart()
        {
            Task.Run(() =>
            {
                FSLogger.InfoC("wait SESSION_BUS");
                // Makes up to 5 attempts, each waiting for the session bus with a timeout argument
                // of 10000. If every attempt fails, no package events are subscribed and no
                // recheck timer is started.
                for (int i = 0; i < 5; i++)
                {
                    int ret = SysEvent.WaitDbusReady(SysEvent.BusType.Session, 10000);
                    if (ret == (int)SysEvent.ErrorType.SUCCESS)
                    {
                        using (var c2 = new CheckTime("PackageEventHandler"))
                        {
                            packageEventHandler = sm_CbProgressChanged;
                            packageUninstallEventHandler = sm_CbUninstallProgressChanged;
                            packageUpdateEventHandler = sm_CbUpdateProgressChanged;

                            PackageManager.InstallProgressChanged += packageEventHandler;
                            c2.Check();
                            PackageManager.UpdateProgressChanged += packageUpdateEventHandler;
                            PackageManager.UninstallProgressChanged += packageUninstallEventHandler;
                            // The timer is created through FSEventManager.Send rather than on this
                            // background task. Any earlier timer is stopped first so that only one
                            // is active.
                            FSEventManager.Send((o) =>
                            {
                                if (this.recheckTimer != null)
                                {
                                    recheckTimer.Stop(true);
                                    recheckTimer = null;
                                }
                                recheckTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_RECHECK);
                                recheckTimer.SetHandler(this);
                                recheckTimer.Start();
                            });
                        }

                        break;
                    }
                    else
                    {
                        FSLogger.ErrorC("SESSION_BUS isn't Ready!!!! -> retry:%d1", i);
                    }
                }
            });

            // Runs on its own thread so that the installed-app query overlaps with the bus wait.
            // When it finishes it releases semFilter and unblocks m_LoadDllComponents.
            new Thread(new ParameterizedThreadStart((unused) => m_GetInstalledApplication())).Start();
        }

        /// <summary>
        /// Returning true keeps the timer alive while the initial load is still running. Once
        /// complete is set, RecheckLoadDll is scheduled a single time and false stops the timer,
        /// which picks up packages installed during startup.
        /// </summary>
        public bool OnTimer()
        {
            if (!complete)
            {
                //external load가 끝나지 않은 상황이니 원래대로 다시 Timer를 시작한다.
                return true;
            }

            FSParallelThread.Task((o) =>
            {
                RecheckLoadDll();
                return null;
            }, null, false, 5000);

            //loading이 끝났으니 쓸모없는 timer를 종료한다.
            return false;
        }

        /// <summary>
        /// Runs the main load inside a fiber. It blocks in m_LoadDllComponents until PreStart's
        /// query thread releases semFilter.
        /// </summary>
        internal void Start()
        {
            Fiber f = FiberFactory.Create(async (Fiber f) =>
            {
                using (var ct = new CheckTime("ComponentManager Start"))
                {
                    m_LoadDllComponents();
                }
            });

            f.Run();
        }

        /// <summary>
        /// Adds the external-component metadata condition to the shared filter and blocks on the
        /// async query's Result. The filter lock stops RecheckLoadDll from querying with a
        /// half-built filter.
        /// </summary>
        private void m_GetInstalledApplication()
        {
            FSThread.SetName("GetInstallApp");
            lock (filter)
            {
                FSLogger.DebugC(".");
                filter.Filter.Add(EXTERNAL_COMPONENT_METADATA_KEY, "true");

                FSLogger.DebugC(".");
                listApp = Task.Run(() => ApplicationManager.GetInstalledApplicationsAsync(filter)).Result;
                FSLogger.DebugC(".");
            }
            semFilter.Release();
            FSLogger.DebugC(".");
        }

        /// <summary>
        /// When the cache is empty it is filled from cvm. When it is not empty and its versions
        /// disagree with cvm, it is overwritten and an error is logged, because instances already
        /// created from the old cache may not match.
        /// </summary>
        private void UpdateCache()
        {
            lock (compCache)
            {
                if (compCache.IsEmpty())
                {
                    compCache.Set(cvm);
                }
                else
                {
                    if (!compCache.CheckVersion(cvm))
                    {
                        compCache.Set(cvm);
                        FSLogger.ErrorC("Component version mismatch !!! Please restart the application using CoBA");
                    }
                }
            }
        }

        /// <summary>
        /// Main startup load. It runs the steps in order: built-ins, cache, package list, ordering,
        /// parallel loads, completion wait, cache update and service notification.
        /// </summary>
        private void m_LoadDllComponents()
        {
            FSThread.SetName("ComponentMgr");

            FSLogger.DebugC("m_LoadDllComponents Start");
            lock (this)
            {
                // Built-in factories go into cvm before any external package, so Instance can
                // create them as soon as their keys appear.
                m_AllocInstance();

                FSLogger.DebugC(".");
                this.compCache = new ComponentManagerCache();

                FSLogger.DebugC(".");
                lock (compCache)
                {
                    FSLogger.DebugC(".");
                    // Sync callers are released as soon as compCache exists. Load still runs under
                    // the compCache lock, so UpdateCache cannot run until loading of the cache is
                    // finished.
                    sem.Release();
                    FSLogger.DebugC(".");
                    compCache.Load();
                    FSLogger.DebugC(".");
                }
                try
                {
                    using (var c = new CheckTime("Loading External Components"))
                    {
                        // Blocks until m_GetInstalledApplication has stored listApp.
                        semFilter.WaitOne();
                        c.Check();
                        var pMgr = PackageManagerAgent.GetInstance();

                        foreach (var app in listApp)
                        {
                            if (listBlacklist != null)
                            {
                                if (listBlacklist.Contains(app.PackageId))
                                {
                                    FSLogger.DebugC("DenyList:%s1", app.PackageId);
                                    continue;
                                }
                            }

                            lock (listPackage)
                            {
                                listPackage.Add(app.PackageId);
                            }

                        }
                        lock (listPackage)
                        {
                            // The counter starts at the number of queued packages, and each load
                            // task decrements it once.
                            this.compLoadingCount = listPackage.Count();
                        }

                        // History ordering is applied first and the explicit loading order second,
                        // so the explicit order wins at the front of the queue.
                        LoadHistory();
                        ArrangeOrder();

                        object compCountLock = new object();
                        FSLogger.ErrorC("Loading %d1 CoBA Components", this.compLoadingCount);
                        // Each pass pops the front under the listPackage lock. This lets Instance
                        // reorder the remaining packages between pops and get a needed package
                        // loaded sooner.
                        while (true)
                        {
                            string pkg = "";
                            lock (listPackage)
                            {
                                if (listPackage.Count == 0)
                                {
                                    break;
                                }
                                // pkg is declared inside the loop, so each task's closure captures
                                // its own package ID.
                                pkg = listPackage[0];
                                listPackage.RemoveAt(0);
                            }

                            // The tasks are not awaited. Because LoadExtComponent catches its own
                            // exceptions, every task reaches the decrement.
                            Task.Run(() =>
                            {
                                LoadExtComponent(pkg);
                                lock (compCountLock)
                                {
                                    --(this.compLoadingCount);
                                    FSLogger.DebugC("compLoadingCount : %d1", compLoadingCount);
                                }
                            }).ConfigureAwait(false);//nowait;
                        }
                        c.Check();
                    }
                    FSLogger.DebugC("------- END");
                }
                catch (Exception ex)
                {
                    FSLogger.Exception(ex);
                }
            }
            // Set outside lock(this) after all tasks are dispatched. From here Instance waits only
            // for compLoadingCount to reach zero.
            complete = true;

            // Polls every 100 ms until every load task has decremented the counter. Only then is
            // the cache compared against the fully loaded registry.
            while (this.compLoadingCount > 0)
            {
                Thread.Sleep(100);
            }
            UpdateCache();

            // Waits up to 10 seconds, or less if Finish releases semDelay first.
            semDelay.WaitOne(10 * 1000); // at first, wait 10sec for compDummy's all creation
            // The service is invoked only when ServiceManager reports it as ready. Otherwise this
            // step is skipped.
            if (ServiceManager.GetInstance().IsServiceReady("no_delete_on_smarthub_reset"))
            {
                var param = new Dictionary<string, string>() {
                    { "0", "cobaorder.1" },
                    { "1", "cobaorder.2" }
                };
                ServiceManager.GetInstance().InvokeService("no_delete_on_smarthub_reset", param);
            }

            FSLogger.DebugC("m_LoadDllComponents Finished");
        }

        /// <summary>
        /// Runs once after startup from OnTimer. It queries the installed apps again with the same
        /// filter, skips blacklisted and already loaded packages, and queues each new package for a
        /// refresh load followed by a single cache update. Because the method is async void, every
        /// exception is caught and logged here.
        /// </summary>
        private async void RecheckLoadDll()
        {
            FSLogger.ErrorC("");
            IEnumerable<ApplicationInfo> newAppList = null;
            try
            {
                await Task.Run(() =>
                {
                    lock (filter)
                    {
                        newAppList = ApplicationManager.GetInstalledApplicationsAsync(filter).Result;
                    }
                });

                var newListPackage = new List<string>();
                foreach (var app in newAppList)
                {
                    if (listBlacklist != null)
                    {
                        if (listBlacklist.Contains(app.PackageId))
                        {
                            continue;
                        }
                    }
                    lock (loadPackageID)
                    {
                        // Packages loaded during startup are skipped, so only packages installed
                        // after the first query remain.
                        if (loadPackageID.Contains(app.PackageId)) // 이미 로딩하신 거양
                        {
                            FSLogger.DebugC("loaded:%s1", app.PackageId);
                            continue;
                        }
                    }

                    FSLogger.ErrorC("new:%s1", app.PackageId);

                    newListPackage.Add(app.PackageId);
                }

                bool needUpdate = false;
                while (true)
                {
                    if (newListPackage.Count == 0)
                    {
                        break;
                    }

                    needUpdate = true;
                    string pkg = newListPackage[0];
                    newListPackage.RemoveAt(0);

                    // pkg is declared per iteration, so each queued event loads its own package.
                    // refresh=true replaces any live instances of the newly registered classes.
                    FSEventManager.Send((o) =>
                    {
                        LoadExtComponent(pkg, true);
                    });
                }
                // UpdateCache is queued only when at least one new package was queued, and it is
                // sent after the load requests.
                if (needUpdate)
                {
                    FSEventManager.Send((o) =>
                    {
                        UpdateCache();
                    });
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("%s1", e.Message);
            }
        }

        /// <summary>
        /// Blocks until m_LoadDllComponents has created compCache. Each load releases sem once, so
        /// only one Sync call returns per load.
        /// </summary>
        internal void Sync()
        {
            using (var c = new CheckTime("Sync"))
            {
                sem.WaitOne();
            }
        }

        internal void Stop()
        {
            // Removing a null delegate from an event has no effect, so Stop can run before
            // PreStart has subscribed, and it can run more than once.
            PackageManager.InstallProgressChanged -= packageEventHandler;
            PackageManager.UpdateProgressChanged -= packageUpdateEventHandler;
            PackageManager.UninstallProgressChanged -= packageUninstallEventHandler;
            packageEventHandler = null;
            packageUpdateEventHandler = null;
            packageUninstallEventHandler = null;
            recheckTimer?.Stop(true);
            recheckTimer = null;
        }

        /**
          * @brief Alloc internal Component function for each classId
          * @param none
          */
        private bool m_AllocInstance()
        {
            using (var c = new CheckTime("m_AllocInstance"))
            {
                GetInstance().cvm.Add(ComponentFirstScreen.CLASS_ID, new ComponentAgent(ComponentFirstScreen.Alloc));
                GetInstance().cvm.Add(ComponentSystemLayerBase.CLASS_ID, new ComponentAgent(ComponentSystemLayer.Alloc));
                GetInstance().cvm.Add(ComponentAppLayerBase.CLASS_ID, new ComponentAgent(ComponentAppLayer.Alloc));
                GetInstance().cvm.Add(CompWebApp.CLASS_ID, new ComponentAgent(CompWebApp.Alloc));
                GetInstance().cvm.Add(CompWebAppRow.CLASS_ID, new ComponentAgent(CompWebAppRow.Alloc));
                GetInstance().cvm.Add(CompWebAppLayer.CLASS_ID, new ComponentAgent(CompWebAppLayer.Alloc));
                GetInstance().cvm.Add(CompWebAppTile.CLASS_ID, new ComponentAgent(CompWebAppTile.Alloc));

                GetInstance().cvm.Add("s/setup.layer", new ComponentAgent(CompSetupLayer.Alloc));
                GetInstance().cvm.Add("s/setup.layer.preview", new ComponentAgent(CompSetupPreview.Alloc));
            }

            return true;
        }

        /// <summary>
        /// Empties the whole registry under lock(this).
        /// </summary>
        private void ReleaseInstance()
        {
            FSLogger.DebugC("ReleaseInstance");
            lock (this)
            {
                GetInstance().cvm.Clear();
            }
        }

        /// <summary>
        /// Enumerates the component files of the package under path and runs each one through
        /// ComponentLoader, which returns that file's own registry. It merges the index-0 agent of
        /// each class into cvm, tagged with the package ID and path. When refresh is set, live
        /// instances of each loaded class are then rebuilt through ReplaceComponent.
        /// </summary>
        protected internal void LoadDllComponents(string packageId, string path, bool refresh)
        {
            using (var c1 = new CheckTime("path:" + path))
            {
                var dllList = ComponentFileManager.GetInstance().Files(packageId, path);

                foreach (string file in dllList)
                {
                    ComponentVersionManager localCvm =
                        (ComponentVersionManager)Tizen.TV.Dotnet.ReflectionEliminator.ComponentLoader.Invoke(file);
                    c1.Check();
                    lock (this)
                    {
                        var hashs = localCvm.hashs;
                        FSLogger.DebugC("localCvm.hashs count : %d1", hashs.Count);
                        foreach (var comp in hashs)
                        {
                            // The tags let UnloadComponent find every agent that came from this
                            // package, and they let Module record the package in the history.
                            comp.Value[0].packageId = packageId;
                            comp.Value[0].path = path;
                            cvm.Add(comp.Key, comp.Value[0]);
                        }
                    }
                    // Replacement happens outside lock(this), after the merge, so
                    // ReplaceComponent's calls to Instance see the new agents.
                    if (refresh)
                    {
                        foreach (var c in localCvm.hashs)
                        {
                            ReplaceComponent(c.Key);
                        }
                    }
                }

                // In develop mode it logs every registered class ID, joined into one line.
                if (FSSystemProperty.IsDevelopMode)
                {
                    FSLogger.DebugC("------- BEGIN : Loaded Dll Components : %d1", cvm.hashs.Count);
                    string str = " - ID:";
                    lock (cvm.hashs)
                    {
                        foreach (var kv in cvm.hashs)
                        {
                            str += kv.Key + ", ";
                        }
                    }
                    FSLogger.DebugC(str);
                }
            } 
        }

        /// <summary>
        /// A package already in loadPackageID is skipped. It is marked as loaded only after
        /// LoadDllComponents returns without throwing, so a failed load can be retried. A call for a
        /// package that another call is loading waits for that load first.
        /// </summary>
        protected internal void LoadExtComponent(string packageId, bool refresh = false)
        {
            using (var ct2 = new CheckTime($"LoadExtComponent ({Thread.CurrentThread.ManagedThreadId})- {packageId}"))
            {
                try
                {
                    var loaded = false;
                    lock (loadPackageID)
                    {
                        // Monitor.Wait releases the lock while it waits and reacquires it when
                        // woken. Woken threads check the loading list again, then see the package
                        // as loaded, or claim it themselves if the earlier attempt failed.
                        while (loadingPackageID.Contains(packageId))
                        {
                            Monitor.Wait(loadPackageID);
                        }
                        loaded = loadPackageID.Contains(packageId);
                        if (!loaded)
                        {
                            loadingPackageID.Add(packageId);
                        }
                    }
                    if (!loaded)
                    {
                        try
                        {
                            var pkgInfo = PackageManagerAgent.GetInstance();
                            // Components are looked up under the package's shared/res directory.
                            string path = pkgInfo.Path(packageId) + "/shared/res/";
                            ct2.Check();
                            LoadDllComponents(packageId, path, refresh);

                            lock (loadPackageID)
                            {
                                loadPackageID.Add(packageId);
                            }
                        }
                        finally
                        {
                            // Runs whether or not the load succeeded, so that threads waiting on
                            // the same package always wake up.
                            lock (loadPackageID)
                            {
                                loadingPackageID.Remove(packageId);
                                Monitor.PulseAll(loadPackageID);
                            }
                        }
                    }
                    else
                    {
                        FSLogger.InfoC("%s1 already loaded", packageId);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
        }

        /// <summary>
        /// Forgets that the package was loaded, so a reinstall can load it again. It removes every
        /// class whose agent list holds an agent from this package, then rebuilds live instances so
        /// they switch to a remaining agent or to a CompDummy.
        /// </summary>
        private void UnloadComponent(string packageId)
        {
            FSLogger.DebugC("UnloadComponent of %s1", packageId);
            lock (loadPackageID)
            {
                if (loadPackageID.Contains(packageId))
                {
                    loadPackageID.Remove(packageId);
                }
            }
            // Keys are collected first and removed after enumeration ends, outside the hashs lock.
            // Each key is visited once, and the break stops at the first match, so Add never sees
            // a duplicate key.
            var removeLists = new Dictionary<string, int>();
            lock (cvm.hashs)
            {
                foreach (var kv in cvm.hashs)
                {
                    foreach (var v in kv.Value)
                    {
                        if (v.packageId == packageId)
                        {
                            FSLogger.DebugC("Remove %s1, %d1", kv.Key, v.version);
                            removeLists.Add(kv.Key, v.version);
                            break;
                        }
                    }
                }
            }

            foreach (var kv in removeLists)
            {
                FSLogger.DebugC("Remove %s1 from cvm", kv.Key);
                cvm.Remove(kv.Key, kv.Value);

                ReplaceComponent(kv.Key);
            }
        }

        /// <summary>
        /// Rebuilds every live component with this ID from the current registry and keeps its
        /// position among its parent's children. Under CoBA_1 the old child is removed through the
        /// parent and the new one runs after its previous sibling. Otherwise the new one runs with
        /// 0, takes over the old one's children, replaces its item and reloads children.
        /// </summary>
        private void ReplaceComponent(string id)
        {
            using (var ct2 = new CheckTime("ReplaceComponent : " + id))
            {
                var replList = new List<Component>();
                AppListManager.GetInstance().GetComponents(id, ref replList);

                foreach (var comp in replList)
                {
                    FSLogger.DebugC("replace %s1", comp.ID);

                    var parent = comp.Parent;
                    var index = parent.m_control.listComponent.FindIndex(_comp => _comp.ID == comp.ID);
                    FSLogger.DebugC("replace index %d1", index);

                    Component prevComp = null;
                    // At index 0 there is no previous sibling, so prevComp stays null and Run
                    // receives null.
                    if (index > 0)
                    {
                        prevComp = parent.m_control.listComponent[index - 1];
                        FSLogger.DebugC("previous componet : %s1", prevComp.ID);
                    }

                    // This goes through Instance, which can block while the startup load is still
                    // running.
                    var newComp = GetInstance().Instance(id, parent);
                    var createNew = false;

                    // When no factory exists, for example after an uninstall, a CompDummy
                    // placeholder is created from the split class and instance IDs. createNew then
                    // stops children from being moved onto it.
                    if (newComp == null)
                    {
                        string clsId, instId;
                        Component.SeperateComponentID(id, out clsId, out instId);

                        newComp = new CompDummy(parent, clsId, instId);
                        createNew = true;
                    }

                    newComp.LoadDepth = comp.LoadDepth;
                    if (CoBAVersionManager.CoBAVersion == CoBAVersionManager.Version.CoBA_1)
                    {
                        FSLogger.DebugC("[YY] Remove %s1 from %s2", comp.ID, parent.ID);
                        parent.RemoveChild(comp); // 자식 remove를 부른다.
                        FSLogger.DebugC("[YY] Run %s1", newComp.ID);
                        newComp.Run(prevComp);
                    }
                    else
                    {
                        newComp.Run(0);
                    }
                    

                    // 인덱스를 지킨다.
                    parent.m_control.listComponent.Insert(index, newComp);

                    if (comp.ID == "s/terra.layer")
                    {
                        ContentListManager.GetInstance().ClearTerraLayer();
                    }

                    if (CoBAVersionManager.CoBAVersion == CoBAVersionManager.Version.CoBA_1)
                        continue; // Skip ~!

                    // 기존에 있던 친구는 없앤다.
                    parent.m_control.listComponent.Remove(comp);

                    // They need to remove from plist before call replaceitem
                    if (!createNew)
                    {
                        if (comp.m_control != null)
                        {
                            foreach (var c in comp.m_control.listComponent)
                            {
                                if (newComp.m_control != null)
                                    newComp.m_control.listComponent.Add(c);
                            }
                        }

                        if (newComp.m_control != null)
                        {
                            foreach (var c in newComp.m_control.listComponent)
                            {
                                c.ChangeParent(newComp);
                            }
                        }
                    }

                    newComp.ReplaceItem(comp);

                    comp.OnExit();
                    // 자식을 chaining 방식인지라, 직접 붙어서 chaining 방법으로 Run 시킨다~
                    newComp.ReloadChild();
                }
            }
        }

        /// <summary>
        /// Looks up the agent for the class, or for the class and instance. The first time any
        /// agent from a given package is requested, that agent is appended to listRequest, and a
        /// SaveHistory is queued unless one is already pending. Built-ins have no packageId and are
        /// never recorded.
        /// </summary>
        internal ComponentAgent Module(string classId, string instanceId = null)
        {
            var ret = cvm.DataComponentAgent(classId, instanceId);
            using (var ct2 = new CheckTime("Module"))
            {
                if (ret != null)
                {
                    if (!string.IsNullOrEmpty(ret.packageId))
                    {
                        lock (listRequest)
                        {
                            if (!dicPackageId.ContainsKey(ret.packageId))
                            {
                                listRequest.Add(ret);
                                dicPackageId.Add(ret.packageId, ret);
                                if (!dirty)
                                {
                                    dirty = true;
                                    FSEventManager.Send((o) =>
                                    {
                                        SaveHistory();
                                    });
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads the cobaorder file. It expects a first line of "1", then one package ID per line.
        /// Any other version gives an empty list, and a read error is logged and also gives an
        /// empty list.
        /// </summary>
        private List<string> LoadCobaOrder()
        {
            var ret = new List<string>();
            try
            {
                using (var file = new FSStreamReader(DB.PATH_DATA + "cobaorder"))
                {
                    string version = file.ReadLine();
                    switch (version)
                    {
                        case "1":
                            while (!file.EndOfStream())
                            {
                                string line = file.ReadLine();
                                FSLogger.DebugC("        ---> %s1", line);
                                ret.Add(line);
                            }
                            break;
                        default:
                            FSLogger.DebugC("Unknown version : %s1", version);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e.Message);
                ret.Clear();
            }

            return ret;
        }

        /// <summary>
        /// Reports a change when there are more requested packages than saved lines, or when any
        /// requested package differs from the saved one at the same position. Example: saved
        /// [A,B,C] and requested [A,B] gives false, and requested [A,C] gives true at index 1.
        /// </summary>
        private bool CheckOrderChange()
        {
            var ret = LoadCobaOrder();
            lock (listRequest)
            {
                if (listRequest.Count > ret.Count)
                {
                    FSLogger.InfoC("count changed: %d1 -> %d2", ret.Count, listRequest.Count);
                    return true;
                }

                int index = 0;
                foreach (var r in listRequest)
                {
                    if (r.packageId != ret[index])
                    {
                        FSLogger.InfoC("item changed: %s1", r.packageId);
                        return true;
                    }

                    ++index;
                }
            }
            FSLogger.InfoC("not changed");
            return false;
        }

        /// <summary>
        /// Clears dirty before queuing, so a request for another new package made after this point
        /// queues a further save. The lazy job rewrites the file only when CheckOrderChange reports
        /// a difference, writing the version line followed by the packages in first-request order.
        /// </summary>
        private void SaveHistory()
        {
            FSLogger.DebugC("SaveHistory");
            dirty = false; //Moved in here for security
            FSLazyThread.RegisterJob(new DelegateJob((o) =>
            {
                // file에 저장하기 작업
                try
                {
                    if (CheckOrderChange())
                    {
                        using (FSStreamWriter file = new FSStreamWriter(DB.PATH_DATA + "cobaorder"))
                        {
                            file.WriteLine("1"); // Version Number!
                            lock (listRequest)
                            {
                                foreach (var pkg in listRequest)
                                {
                                    file.WriteLine(pkg.packageId);
                                    FSLogger.DebugC("   --> %s1", pkg.packageId);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }), "ComponentManager.SaveHistory");
        }

        /// <summary>
        /// Appends the saved package order to listOrder. A missing or unreadable file is only
        /// logged and leaves the order empty.
        /// </summary>
        private void LoadHistory()
        {
            FSLogger.DebugC("LoadHistory");
            try
            {
                using (var file = new FSStreamReader(DB.PATH_DATA + "cobaorder"))
                {
                    string version = file.ReadLine();
                    FSLogger.DebugC("Version: %s1", version);
                    switch (version)
                    {
                        case "1":
                            while (!file.EndOfStream())
                            {
                                string line = file.ReadLine();
                                FSLogger.DebugC("        ---> %s1", line);
                                listOrder.Add(line);
                            }
                            break;
                        default:
                            FSLogger.DebugC("Unknown version : %s1", version);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Walks each order list from its last entry to its first and moves every ID found in
        /// listPackage to the front. Saved IDs therefore lead in their saved sequence, followed by
        /// the rest in their original order. Example: listPackage [X,A,Y,B] with order [B,A]
        /// becomes [A,X,Y,B], then [B,A,X,Y]. IDs absent from listPackage return null from Find and
        /// are skipped.
        /// </summary>
        private void ArrangeOrder()
        {
            using (var t = new CheckTime("ArrangeOrder"))
            {
                if (listOrder != null)
                {
                    var tmp = new List<string>(listOrder);

                    lock (listPackage)
                    {
                        while (tmp.Count > 0)
                        {
                            var i = tmp.Count - 1;
                            var id = tmp[i];
                            var word = listPackage.Find(match => match == id);// 맨뒤에 값을 맨앞으로 뺀다.
                            if (!string.IsNullOrEmpty(word))
                            {
                                listPackage.Remove(word);
                                listPackage.Insert(0, word);
                            }
                            tmp.RemoveAt(i);
                        }
                    }
                }

                if (listLoadingOrder != null)
                {
                    var tmp = new List<string>(listLoadingOrder);

                    lock (listPackage)
                    {
                        while (tmp.Count > 0)
                        {
                            var i = tmp.Count - 1;
                            var id = tmp[i];
                            var word = listPackage.Find(match => match == id);// 맨뒤에 값을 맨앞으로 뺀다.
                            if (!string.IsNullOrEmpty(word))
                            {
                                listPackage.Remove(word);
                                listPackage.Insert(0, word);
                            }
                            tmp.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tries the agent registered for the class and instance pair first, then falls back to the
        /// class-only agent, and returns null when neither has a factory. The factory runs outside
        /// the hashs lock, and the observer is told about each created component.
        /// </summary>
        internal Component _Instance(string classId, string instanceId, Component parent)
        {
            DelegateFork func = null;

            lock (cvm.hashs)
            {
                var ret = Module(classId, instanceId);
                if ((func = ret?.function) == null)
                {
                    ret = Module(classId);
                    if ((func = ret?.function) == null)
                    {
                        FSLogger.DebugC("Can't find the key Component class ");
                        return null;
                    }
                }
            }

            var result = func(parent, instanceId);
            ComponentObserver.GetInstance().SetNotify(CompNotifyType.Create, result);
            return result;
        }

        /// <summary>
        /// While the startup load runs, it polls every 10 ms. It creates the component as soon as
        /// the registry's version matches the cached one, pulls the package it is waiting for to
        /// the front of the queue, and returns null at once for IDs the cache does not know. After
        /// loading, the class ID must be registered. Exceptions are logged and give null.
        /// </summary>
        internal Component Instance(string id, Component parent = null)
        {
            Component ret = null;
            using (var t = new CheckTime("Instance:" + id))
            {
                Component.SeperateComponentID(id, out string classID, out string instanceID);
                try
                {
                    while (!complete || compLoadingCount > 0)
                    {
                        // The full ID is looked up in the cache first, then the class ID. newID
                        // follows whichever key is used for the registry check.
                        ComponentManagerCache.Object cobaObj = compCache.Data(id);
                        string newID = id;
                        if (cobaObj == null)
                        {
                            cobaObj = compCache.Data(classID);
                            newID = classID;
                        }

                        bool create = false;
                        bool wait = false;
                        lock (cvm.hashs)
                        {
                            // A registered class with no cache entry sets neither flag, so the
                            // loop keeps sleeping until loading ends and the final check decides.
                            if (cvm.hashs.ContainsKey(newID))
                            {
                                if (cobaObj != null)
                                {
                                    if (cobaObj.version == cvm.hashs[newID][0].version)
                                    {
                                        FSLogger.DebugC("Check TRUE");
                                        create = true;
                                    }
                                    else
                                    {
                                        FSLogger.DebugC("Version Mismatch : %d1 vs. %d2"
                                            , cobaObj.version, cvm.hashs[newID][0].version);
                                        wait = true;
                                    }
                                }
                                else
                                {
                                    FSLogger.DebugC("CoBA Object is null : %s1", id);
                                }
                            }
                            else
                            {
                                FSLogger.DebugC("CHECK");
                                wait = true;
                            }
                        }

                        if (create == true)
                        {
                            ret = _Instance(classID, instanceID, parent);
                            return ret;
                        }
                        else if (wait == true && cobaObj != null)
                        {
                            //cache시점 이후, loading과정에서 delete되었으나 아직 삭제되지 않는 경우 있음.
                            //cache는 load되었으나, cvm에는 반영 안된 component에 대한 request가 왔을 경우
                            FSLogger.DebugC("CHECK");
                            lock (listPackage)
                            {
                                if (listPackage.Count > 0)
                                {
                                    // Index 0 is already next in line, and -1 means the package
                                    // has already been taken off the queue, so the package is only
                                    // moved when its index is above 0.
                                    if (listPackage.FindIndex(p => p == cobaObj.packageId) > 0) //첫번째 원소의 경우 아래 코드는 불필요함.
                                    {
                                        FSLogger.DebugC("CHECK");
                                        listPackage.Remove(cobaObj.packageId);
                                        listPackage.Insert(0, cobaObj.packageId);
                                    }
                                }
                            }
                        }
                        else if (wait == true && cobaObj == null)
                        {
                            FSLogger.ErrorC("  %s1 is not in Cache.", id);//예외상황. 10ms 대기하면 USB로 componnet 설치했을 때 무한루프 문제 발생.
                            ret = null;
                            return ret;
                        }

                        Thread.Sleep(10);
                    }

                    // After loading, only the class ID is required here. _Instance still prefers
                    // an instance-specific agent if one exists.
                    lock (cvm.hashs)
                    {
                        if (!cvm.hashs.ContainsKey(classID))
                        {
                            FSLogger.ErrorC("Can't find the key Component class:%s1, CNT:%d1", id, cvm.hashs.Count);
                            foreach (var kv in cvm.hashs)
                            {
                                FSLogger.DebugC("     => %s1", kv.Key);
                            }
                            ret = null;
                            return ret;
                        }
                    }
                    ret = _Instance(classID, instanceID, parent);
                    return ret;
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                ret = null;
            }

            return ret;
        }

        internal void RemoveComponent(string id)
        {
            lock (this)
            {
                cvm.Remove(id);
            }
        }

        /// <summary>
        /// When any install starts, cached file and package information for the package is dropped.
        /// When a TPK install completes with external-component metadata set to "true", the package
        /// is loaded with refresh and the cache is updated. The update handler also calls this at
        /// completion.
        /// </summary>
        private void sm_CbProgressChanged(object sender, PackageManagerEventArgs e)
        {
            try
            {
                if (e.State == PackageEventState.Started)
                {
                    FSLogger.DebugC(e.PackageId);
                    ComponentFileManager.GetInstance().Delete(e.PackageId);
                    PackageManagerAgent.GetInstance().Remove(e.PackageId);
                }

                if (e.PackageType != PackageType.Tpk)
                {
                    FSLogger.DebugC("Non-TPK package : [%s1|%s2|%d1]", FSLogger.GetEnumName(e.PackageType), e.PackageId, e.Progress);
                    return;
                }

                if (e.State == PackageEventState.Completed)
                {
                    using (var appInfo = ApplicationManager.GetInstalledApplication(e.PackageId))
                    {
                        if (appInfo == null)
                        {
                            FSLogger.ErrorC("appInfo is null pkgID: [%s1]", e.PackageId);
                            return;
                        }

                        string metadataValue = "";
                        appInfo.Metadata.TryGetValue(EXTERNAL_COMPONENT_METADATA_KEY, out metadataValue);

                        if (metadataValue?.ToLowerInvariant() == "true")
                        {
                            FSLogger.DebugC("A New External Component has been installed : %s1", e.PackageId);
                            LoadExtComponent(e.PackageId, true);
                            UpdateCache();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }
        }

        /// <summary>
        /// Acts on TPK packages at both Started and Completed. Apps whose executable path starts
        /// with /usr/apps, or that have no app info, are ignored. When UnloadComponent runs a
        /// second time for the same package it finds no tagged agents and replaces nothing.
        /// </summary>
        private void sm_CbUninstallProgressChanged(object sender, PackageManagerEventArgs e)
        {
            try
            {
                if (e.PackageType != PackageType.Tpk)
                {
                    return;
                }

                FSLogger.DebugC("Uninstall package : [%s1|%s2|%d1|%s3]"
                    , FSLogger.GetEnumName(e.PackageType), e.PackageId, e.Progress,
                    FSLogger.GetEnumName(e.State));

                if (e.State == PackageEventState.Started || e.State == PackageEventState.Completed)
                {
                    FSLogger.DebugC("%s1 uninstall started", e.PackageId);
                    using (var appInfo = ApplicationManager.GetInstalledApplication(e.PackageId))
                    {
                        if (appInfo == null)
                        {
                            FSLogger.ErrorC("appInfo is null pkgID: [%s1]", e.PackageId);
                            return;
                        }
                        if (appInfo.ExecutablePath.StartsWith("/usr/apps"))
                        {
                            FSLogger.DebugC("Invalid install path : [%s1]", appInfo.ExecutablePath);
                            return;
                        }

                        string metadataValue = "";
                        appInfo.Metadata.TryGetValue(EXTERNAL_COMPONENT_METADATA_KEY, out metadataValue);

                        if (metadataValue?.ToLowerInvariant() == "true")
                        {
                            FSLogger.DebugC("External Component has been uninstalled : %s1", e.PackageId);
                            UnloadComponent(e.PackageId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }
        }

        /// <summary>
        /// Decides from the update metadata whether live components are swapped. At Started it
        /// drops cached package data and, in real-time mode, unloads the package and marks it in
        /// unloadPackage. At Completed a marked package is reloaded, while an unmarked package in
        /// real-time mode is unloaded and reloaded in one step.
        /// </summary>
        private void sm_CbUpdateProgressChanged(object sender, PackageManagerEventArgs e)
        {
            try
            {
                bool realTimeUpdate = false;

                // realTimeUpdate stays false when the app info cannot be read.
                if (e.State == PackageEventState.Started || e.State == PackageEventState.Completed)
                {
                    FSLogger.DebugC(e.PackageId);
                    using (var appInfo = ApplicationManager.GetInstalledApplication(e.PackageId))
                    {
                        if (appInfo != null)
                        {
                            string metadataValue = "";
                            appInfo.Metadata.TryGetValue(UPDATE_IN_REALTIME, out metadataValue);
                            FSLogger.DebugC(" metadataValue: %s1, %s2", metadataValue, FSLogger.GetEnumName(e.State));
                            if (metadataValue?.ToLowerInvariant() == "noneed")
                            {
                                FSLogger.DebugC("No need to update in realtime : %s1", e.PackageId);
                                realTimeUpdate = false;
                            }
                            else
                            {
                                realTimeUpdate = true;
                            }
                        }
                    }
                }

                if (e.State == PackageEventState.Started)
                {
                    ComponentFileManager.GetInstance().Delete(e.PackageId);
                    PackageManagerAgent.GetInstance().Remove(e.PackageId);

                    if (realTimeUpdate == true)
                    {
                        unloadPackage.Add(e.PackageId);
                        sm_CbUninstallProgressChanged(sender, e);
                    }

                    // Started ends here. Loading waits for the Completed event, once the new files
                    // are in place.
                    return;
                }

                if (e.State == PackageEventState.Completed)
                {
                    if (unloadPackage.Contains(e.PackageId))
                    {
                        unloadPackage.RemoveAll(item => item == e.PackageId);
                        sm_CbProgressChanged(sender, e);
                    }
                    else if (realTimeUpdate == true)
                    {
                        sm_CbUninstallProgressChanged(sender, e);
                        sm_CbProgressChanged(sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }
        }
    }
}
