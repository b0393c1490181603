/*
 * Loads view plugin factories from installed packages into the shared class table vvm, and keeps
 * it current as packages are installed or updated. Init stores the block list and runs
 * LoadViewPluginDlls either inline or on a background task. Separately, it waits for the session
 * bus before subscribing to package progress events. LoadViewPluginDlls queries applications
 * marked for view plugin support and passes each package through LoadExtViewPluginDlls, which
 * checks the block list and the platform privilege before LoadDll merges each plugin DLL's class
 * table into vvm. On a completed TPK install or update, sm_CbProgessChanged reloads that package
 * and writes vvm back to vpCache.
 */
using Tizen.TV.UIFW.UIConfig;
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using System.Text.Json;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.NUI;
using Tizen.TV.FLUX;
using System.Collections.Generic;
using Tizen.TV.Application.Fiber;
using Tizen.TV.FLUX.Component;
using Tizen.TV.System.SysEvent;
using Tizen.Applications;
using System.Linq;

namespace Tizen.TV.Service.ViewPlugin
{
    public sealed partial class ViewPluginManager : Singleton<ViewPluginManager>
    {
        /// <summary>
        /// Metadata key that applications must carry with the value "true" to be queried at startup
        /// and to be reloaded after an install.
        /// </summary>
        private static readonly string EXTENSION_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/support-view-plugin";
        /// <summary>
        /// Privilege a package must hold, or LoadExtViewPluginDlls rejects it before any of its
        /// DLLs are opened.
        /// </summary>
        private static readonly string PLATFORM_PRIVILEGE_NAME = "http://tizen.org/privilege/internal/default/platform";
        /// <summary>
        /// Metadata key read after an install; the value "noneed", in any letter case, stops that
        /// package from being reloaded at once.
        /// </summary>
        private static readonly string UPDATE_IN_REALTIME = "http://developer.quavilor.com/tizen/metadata/update-in-realtime";
        //prohibit to use the ViewPluginManager from outsider.
        ViewPluginVersionManager vvm = new ViewPluginVersionManager();
        /// <summary>
        /// Persisted copy of the class table. LoadViewPluginDlls reads it first and overwrites it
        /// from vvm when it is empty or its versions differ. Each accepted realtime install also
        /// overwrites it.
        /// </summary>
        ViewPluginManagerCache vpCache = new ViewPluginManagerCache();

        /// <summary>
        /// Package IDs that LoadExtViewPluginDlls skips. The field stays null until Init assigns
        /// it, and every use goes through a null-conditional, so null acts as an empty list.
        /// </summary>
        List<string> vpBlockList = null;

        private ViewPluginManager() { }
        /// <summary>
        /// Detaches the handler stored in packageEventHandler from the install and update events
        /// that Init subscribed it to.
        /// </summary>
        ~ViewPluginManager()
        {
            PackageManager.InstallProgressChanged -= packageEventHandler;
            PackageManager.UpdateProgressChanged -= packageEventHandler;
            packageEventHandler = null;
        }

        /// <summary>
        /// Preset keys already passed to PresetManager.RegisterPreset, so each key is registered at
        /// most once per manager.
        /// </summary>
        HashSet<string> registeredPreset = new HashSet<string>();
        EventHandler<PackageManagerEventArgs> packageEventHandler = null;

        /**
         * @brief This function is internal function, which should not be called by external component.
         *        This function initializes ViewPluginManager system.
         *        After load all C#FS dynamic library, view plugin dll files also should be loaded.
         *        This function will load all view plugin DLLs.
         */
        internal void Init(List<string> blockList, bool sync=false)
        {
            // With sync true the caller blocks until every DLL is loaded. Otherwise loading runs
            // on a thread-pool task and Init returns at once, so Instance and Verification can
            // miss classes until that task finishes.
            if(sync)
            {
                vpBlockList = blockList;
                PrintBlockList();
                LoadViewPluginDlls();
            }
            else 
            {
                global::System.Threading.Tasks.Task.Run(() => {
                    vpBlockList = blockList;
                    PrintBlockList();
                    LoadViewPluginDlls();
                });
            }

            // Runs independently of DLL loading. It makes up to five waits of 10000 ms each, about
            // 50 seconds in total. Only a return of 1 subscribes the handler, so after five failed
            // waits no package events are handled.
            global::System.Threading.Tasks.Task.Run(() => {
                FSLogger.InfoC("Wait SESSION_BUS");
                for (int i = 0; i < 5; i++)
                {
                    int ret = SysEvent.WaitDbusReady(SysEvent.BusType.Session, 10000);
                    if (ret == 1)
                    {
                        FSLogger.InfoC("SESSION_BUS is Ready");

                        packageEventHandler = new EventHandler<PackageManagerEventArgs>(sm_CbProgessChanged);
                        PackageManager.InstallProgressChanged += packageEventHandler;
                        PackageManager.UpdateProgressChanged += packageEventHandler;
                        break;
                    }
                    else
                    {
                        FSLogger.ErrorC("SESSION_BUS isn't Ready!!!! -> retry:%d", i + 1);
                    }
                }
            });
        }

        private void PrintBlockList()
        {
            // When the list is null, vpBlockList?.Count is null and i < null is false, so the loop
            // body never runs.
            for (int i = 0; i < vpBlockList?.Count; i++)
            {
                FSLogger.InfoC("BlockList - %d. %s", i, vpBlockList[i]);
            }
        }

        /**
         * @brief This function is internal function, which should not be called by external component.
         *        This function loads all ViewPlugin dlls.
         *        and builds hash table for instaniate ViewPlugin.
         */
        internal void LoadViewPluginDlls()
        {
            // LoadDll takes this same monitor while merging. Monitor locks are reentrant, so the
            // nested lock taken inside this one does not block.
            lock (this)
            {
                //### ### ### ### ### ### ### ### ###
                // 1. Load previously cached ViewPlugin dll files
                try
                {
                    // A failed cache load is only logged; step 2 still fills vvm from the packages
                    // and then refreshes the cache.
                    vpCache.Load();
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }

                //### ### ### ### ### ### ### ### ###
                // 2. Load all possible ViewPlugin dll files and update cache if neccessary.
                try
                {
                    using (new CheckTime("Loading External ViewPlugin DLLs"))
                    {
                        try
                        {
                            ApplicationInfoMetadataFilter filter = new ApplicationInfoMetadataFilter();
                            filter.Filter.Add(EXTENSION_METADATA_KEY, "true");
                            // Runs the async query on a thread-pool task and blocks on Result, so
                            // the loop below starts only with the complete list. A failure arrives
                            // as an AggregateException, which the catch below logs.
                            IEnumerable<ApplicationInfo> infos = global::System.Threading.Tasks.Task.Run<IEnumerable<ApplicationInfo>>(async () => await ApplicationManager.GetInstalledApplicationsAsync(filter)).Result;
                            if(infos!=null)
                            {
                                foreach (ApplicationInfo app in infos)
                                {
                                    // Each package is loaded before the cache comparison below
                                    // runs, so every package is part of the version check.
                                    Tizen.TV.Service.CoBA.Common.FSLogger.InfoC("AppID = %s", app.PackageId);
                                    LoadExtViewPluginDlls(app.PackageId);
                                }
                            }
                        }
                        catch(Exception e)
                        { 
                            // After a failed query the cache comparison below still runs with
                            // whatever vvm holds.
                            FSLogger.Error(e);
                        }
                    }

                    // With nothing cached there is nothing to compare, so vvm is stored as it
                    // stands.
                    if (vpCache.IsEmpty())
                    {
                        vpCache.Set(vvm);
                    }
                    else
                    {
                        //All external component should be loaded before ViewPlugin Cache, and swap the vvm by cache when they are diff.
                        if (!vpCache.CheckVersion(vvm))
                        {
                            // The cache is overwritten from the live vvm, and the classes in use
                            // this session stay the ones just loaded.
                            vpCache.Set(vvm);
                            FSLogger.DebugC("Extension version mismatch !!! Please restart C#FS");
                        }
                    }
                    FSLogger.DebugC("------- END");
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }
        
        internal void LoadExtViewPluginDlls(string packageId)
        {
            using (new CheckTime("LoadExtViewPluginDlls - " + packageId))
            {
                try
                {
                    // The block list is checked before any package lookup; a null packageId skips
                    // this check and goes on to GetPackage.
                    if (packageId != null && vpBlockList?.Contains(packageId) == true)
                    {
                        FSLogger.InfoC("Block List : %s", packageId);
                        return;
                    }

                    //1. Find the dynamic libraries by package ID from the applications.
                    //We check the platform-level signing privilege with package directly.
                    Package pkg = PackageManager.GetPackage(packageId);
                    // Throws land in the catch below, so a missing or unprivileged package is
                    // logged and skipped without stopping the caller's loop over the other
                    // packages.
                    if (pkg == null || pkg.Privileges == null)
                        throw new Exception("[" + packageId + "] package is null or package.Privileges is null!!!");

                    if (!pkg.Privileges.Contains(PLATFORM_PRIVILEGE_NAME))
                    {
                        // Logs the privileges the package actually has before rejecting it.
                        foreach (string priv in pkg.Privileges)
                        {
                            FSLogger.DebugC("  [%s]", priv);
                        }
                        throw new Exception("[" + packageId + "] is not signed as Platform Level!!!");
                    }

                    // DLLs are searched only in the package's shared resource folder; for example,
                    // a root path R gives R/shared/res/.
                    string path = pkg.RootPath + "/shared/res/";
                    LoadDll(packageId, path);
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
        }

        /// <summary>
        /// Wraps the factory and its version in a ViewPluginAgent and adds it with its doxygen
        /// text; a false return from Add is only logged.
        /// </summary>
        private void AddViewPlugin(ref ViewPluginVersionManager vvm, string classID, string doxygen, int version, DelegateFork function)
        {
            if (!vvm.Add(classID, new ViewPluginAgent(function, version), doxygen))
            {
                FSLogger.ErrorC("Add %s failed", classID);
            }
        }

        /**
         * @brief This function is internal function,
         * which should not be called by external component.
         * This function loads dll files in a given directory.
         * In here, dll file contains hash table about view plugins that the package provides.
         * @param[in] path directory of the dll files
         */
        internal void LoadDll(string packageId, string path)
        {
            FSLogger.DebugC("DIRECTORY:%s", path);

            // Finds only top-level files matching ViewPlugin*.dll. A missing directory makes
            // GetFiles throw, which LoadExtViewPluginDlls catches and logs.
            string[] files = global::System.IO.Directory.GetFiles(path, "ViewPlugin*.dll");
            foreach (string f in files)
            {
                // skip native dependency
                if (f.EndsWith("ni.dll"))
                    continue;

                // skip non-ViewPluginLoader classes.
                if (f.Contains("ViewPluginPage"))
                    continue;

                ViewPluginVersionManager localVvm = null;
                FSLogger.InfoC("--FILE:%s", f);
                try
                {
                    // Returns the DLL's own class table. A throw or a null result is logged as
                    // "load nothing" and the loop moves on to the next file.
                    localVvm = (ViewPluginVersionManager)TV.Dotnet.ReflectionEliminator.ViewPluginLoader.Invoke(f);
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
                if (localVvm == null)
                {
                    FSLogger.ErrorC("%s load nothing", f);
                }
                else
                {
                    lock (this)
                    {
                        FSLogger.InfoC("localVvm.hashs count : %d", localVvm.hashs.Count);
                        foreach (KeyValuePair<string, ViewPluginAgent> item in localVvm.hashs)
                        {
                            // Stamps each agent with the package that supplied it before adding it
                            // to the shared vvm.
                            item.Value.packageId = packageId;
                            vvm.Add(item.Key, item.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks the plugin for its preset; an empty key means it has none, and a key already in
        /// registeredPreset is not registered again.
        /// </summary>
        private void CheckPresetRegistered(ViewPluginBase vp)
        {
            string presetKey;
            Type presetType;

            vp.GetPresetInfo(out presetKey, out presetType);
            if (!string.IsNullOrEmpty(presetKey) && !registeredPreset.Contains(presetKey))
            {
                FSLogger.InfoC("register preset - %s", presetKey);
                registeredPreset.Add(presetKey);
                PresetManager.RegisterPreset(presetKey, presetType);
            }
        }

        private void sm_CbProgessChanged(object sender, PackageManagerEventArgs e)
        {
            try
            {
                // Only TPK packages are considered; any other type is logged and ignored.
                if (e.PackageType != PackageType.Tpk)
                {
                    FSLogger.ErrorC("Non-TPK package : [%s|%s|%d]", FSLogger.GetEnumName(e.PackageType), e.PackageId, e.Progress);
                    return;
                }
                FSLogger.DebugC("package : [%s|%s|%d|%s]", FSLogger.GetEnumName(e.PackageType), e.PackageId, e.Progress, FSLogger.GetEnumName(e.State));

                // Progress events repeat during an install, and only the Completed state triggers
                // a reload.
                if (e.State == PackageEventState.Completed)
                {
                    // The reload runs on a parallel task, so this event callback returns without
                    // waiting for DLL loading.
                    FSParallelThread.Task(delegate (object o)
                    {
                        FSLogger.InfoC("%s installed", e.PackageId);
                        IEnumerable<ApplicationInfo> pkgApps = PackageManager.GetPackage(e.PackageId)?.GetApplications();
                        // Sorting descending by whether Metadata holds the support key puts such
                        // an app first, because true sorts after false. If no app has the key, the
                        // first app is used and the "true" check below fails. The using disposes
                        // the chosen ApplicationInfo.
                        using (ApplicationInfo appInfo = pkgApps?.OrderByDescending(a => a.Metadata?.ContainsKey(EXTENSION_METADATA_KEY) == true).FirstOrDefault())
                        {
                            if (appInfo == null)
                            {
                                FSLogger.ErrorC("appInfo is null pkgID: [%s]", e.PackageId);
                                return null;
                            }

                            // Apps whose executable path starts with /usr/apps are not reloaded
                            // here.
                            if (appInfo.ExecutablePath.StartsWith("/usr/apps"))
                            {
                                FSLogger.DebugC("Invalid install path : [%s]", appInfo.ExecutablePath);
                                return null;
                            }

                            string updateInRealtimeValue = "";
                            // When Metadata exists but lacks the key, TryGetValue sets the value
                            // to null. When Metadata is null, the value stays "". The ?. on the
                            // next line covers the null case.
                            appInfo.Metadata?.TryGetValue(UPDATE_IN_REALTIME, out updateInRealtimeValue);
                            FSLogger.DebugC("[Vp][%s] metadataNoNeedValue: %s", e.PackageId, updateInRealtimeValue);
                            if (updateInRealtimeValue?.ToLowerInvariant() == "noneed")
                            {
                                FSLogger.DebugC("No need to update in realtime : %s", e.PackageId);
                                return null;
                            }

                            string supportViewPluginValue = "";
                            appInfo.Metadata?.TryGetValue(EXTENSION_METADATA_KEY, out supportViewPluginValue);
                            // Only "true", in any letter case, loads the package; any other value
                            // ends the task without changes.
                            if (supportViewPluginValue?.ToLowerInvariant() == "true")
                            {
                                FSLogger.InfoC("A New External Component has been installed : %s", e.PackageId);
                                LoadExtViewPluginDlls(e.PackageId);
                                FSLogger.DebugC("ViewPlugin Cache set");
                                // Saves the updated table so that the next startup's version check
                                // sees the newly added package.
                                vpCache.Set(vvm);
                            }
                        }
                        return null;
                    }, null, false, 5000);
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }
        }
    }//ViewPluginManager
} //namespace Tizen.TV.Service.ViewPlugin
