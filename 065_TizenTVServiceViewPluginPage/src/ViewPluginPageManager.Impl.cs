/*
 * Finds installed packages whose apps carry the view-plugin metadata flag, loads their plugin DLLs
 * and merges the factories those DLLs register into the shared registry `vvm`, keeping `vpCache`
 * in step with it. `Init` runs one full load, either on the caller's thread or in a background
 * task, and separately waits for the session bus before subscribing to package install and update
 * progress events. The load path is `LoadViewPluginDlls`, then `LoadExtViewPluginDlls` for each
 * package (block list and privilege checks), then `LoadDll` for each DLL file. When a TPK install
 * completes, a delayed task checks the app's metadata again and, if the flag is set, loads that
 * package and rewrites the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.System.SysEvent;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public sealed partial class ViewPluginPageManager
    {
        /// <summary>
        /// Metadata key whose value must be "true" (in any case) for a package to be loaded, both
        /// at startup and on install events.
        /// </summary>
        static readonly string EXTENSION_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/support-view-plugin-page";
        /// <summary>
        /// A package must declare this privilege or none of its DLLs are loaded.
        /// </summary>
        static readonly string PLATFORM_PRIVILEGE_NAME = "http://tizen.org/privilege/internal/default/platform";
        /// <summary>
        /// Metadata key; the value "noneed" (in any case) stops a freshly installed package from
        /// being loaded until the next full load.
        /// </summary>
        static readonly string UPDATE_IN_REALTIME = "http://developer.quavilor.com/tizen/metadata/update-in-realtime";

        /// <summary>
        /// Number of session-bus wait attempts in `Init`; each attempt waits up to 10000 ms, so the
        /// subscription is given up after about 50 seconds.
        /// </summary>
        private const int TIME_FOR_WAITING_SESSION_BUS_READY = 5;
        /// <summary>
        /// Delay in milliseconds handed to the background task that runs after an install
        /// completes.
        /// </summary>
        private const int TIME_TO_UPDATE_AFTER_INSTALLATION = 5000;

        /// <summary>
        /// Shape of an entity's UIJson; only `type` is read, and `Create` uses it as the class ID.
        /// </summary>
        class UIData
        {
            public string? type { get; set; }
        }

        /// <summary>
        /// The block list is stored before loading starts because `LoadExtViewPluginDlls` checks
        /// it. The bus wait runs in its own task whatever `sync` is, so `Init` returns before the
        /// package event handlers are attached.
        /// </summary>
        internal void Init(string packageName, List<string>? blockList, bool sync=false)
        {
            if (sync)
            {
                vpBlockList = blockList;
                PrintBlockList();
                LoadViewPluginDlls(packageName);
            }
            else
            {
                Task.Run(() =>
                {
                    vpBlockList = blockList;
                    PrintBlockList();
                    LoadViewPluginDlls(packageName);
                });
            }

            // Wait for message-port dbus connection before registering package event handler
            Task.Run(() =>
            {
                FSLogger.InfoC("wait SESSION_BUS");
                // The loop stops after the first ready result, so each `Init` call attaches the
                // handler at most once; if all five attempts fail, no install events are seen.
                for (int t = 0; t < TIME_FOR_WAITING_SESSION_BUS_READY; t++)
                {
                    int ret = Tizen.TV.System.SysEvent.SysEvent.WaitDbusReady(Tizen.TV.System.SysEvent.SysEvent.BusType.Session, 10000);

                    // Only a return value of 1 counts as ready; any other value starts another
                    // attempt.
                    if (ret == 1)
                    {
                        FSLogger.InfoC("SESSION_BUS is Ready");
                        // The delegate is kept in a field so the destructor can detach this same
                        // instance.
                        packageEventHandler = CbProgessChanged;
                        Tizen.Applications.PackageManager.InstallProgressChanged += packageEventHandler;
                        Tizen.Applications.PackageManager.UpdateProgressChanged += packageEventHandler;
                        break;
                    }
                    else
                    {
                        FSLogger.ErrorC("SESSION_BUS isn't Ready!!!! -> retry:%d1", t);
                    }
                }
            });
        }

        private void PrintBlockList()
        {
            // With a null list the comparison is false, so nothing is printed.
            for (int i = 0; i < vpBlockList?.Count; i++)
            {
                FSLogger.InfoC("BlockList - %d1. %s1",i, vpBlockList[i]);
            }
        }

        /// <summary>
        /// The whole load runs under `lock(this)`, the same monitor `LoadDll` takes when merging,
        /// which is re-entrant on this thread. A failure to load the cache is logged and loading
        /// still goes on.
        /// </summary>
        internal void LoadViewPluginDlls(string packageName)
        {
            lock (this)
            {
                try
                {
                    vpCache.Load();
                }
                catch (global::System.Exception e)
                {
                    FSLogger.Exception(e);
                }

                try
                {
                    using (new CheckTime("Loading External ViewPlugin DLLs"))
                    {
                        try
                        {
                            Tizen.Applications.ApplicationInfoMetadataFilter filter = new Tizen.Applications.ApplicationInfoMetadataFilter();
                            filter.Filter.Add(EXTENSION_METADATA_KEY, "true");

                            // Blocks this thread until the installed-application query finishes.
                            var _appInfoList = Task.Run(() => Tizen.Applications.ApplicationManager.GetInstalledApplicationsAsync(filter)).Result;
                            List<Tizen.Applications.ApplicationInfo>? appInfoList = _appInfoList?.ToList();

                            // Moves the first app of `packageName` to the front so its package
                            // loads first; for example, [A, B, C] with `packageName` C becomes [C,
                            // A, B].
                            var itemToMoveApp = appInfoList?.Find(item => item.PackageId == packageName);
                            if (itemToMoveApp != null)
                            {
                                appInfoList?.Remove(itemToMoveApp);
                                appInfoList?.Insert(0, itemToMoveApp);
                            }

                            foreach(Tizen.Applications.ApplicationInfo info in appInfoList!)
                            {
                                FSLogger.InfoC("AppID = %s1", info.PackageId);

                                // Loading goes by package ID for each matching app entry.
                                LoadExtViewPluginDlls(info.PackageId);
                            }                            
                        }
                        catch(global::System.Exception e)
                        {
                            FSLogger.Error(e);
                        }
                    }

                    // An empty cache is filled from `vvm`. A cache whose version check fails is
                    // overwritten and only a log line is written; the `vvm` already in memory
                    // stays in use.
                    if (vpCache.IsEmpty())
                    {
                        vpCache.Set(vvm);
                    }
                    else
                    {
                        if (!vpCache.CheckVersion(vvm))
                        {
                            vpCache.Set(vvm);
                            FSLogger.DebugC("Extension version mismatch !!! Please restart C#FS");
                        }
                    }

                    FSLogger.DebugC("------- END");
                }
                catch (global::System.Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        /// <summary>
        /// Never throws to its caller: block-listed packages return at once, and a missing package,
        /// missing privileges or any load failure is logged. DLLs are read from the package root
        /// plus "/shared/res/".
        /// </summary>
        internal void LoadExtViewPluginDlls(string packageId)
        {
            using (new CheckTime($"LoadExtViewPluginDlls - {packageId}"))
            {
                try
                {
                    // Install events also come through here, so the block list applies to them as
                    // well.
                    if (packageId != null && vpBlockList?.Contains(packageId) == true)
                    {
                        FSLogger.InfoC("Block List : %s1", packageId);
                        return;
                    }

                    Tizen.Applications.Package pkg = Tizen.Applications.PackageManager.GetPackage(packageId);
                    if(pkg == null || pkg.Privileges == null)
                    {
                        throw new Exception($"[{packageId}] package is null or package.Privileges is null!!!");
                    }

                    if (Enumerable.Contains(pkg.Privileges, PLATFORM_PRIVILEGE_NAME) == false)
                    {
                        // Logs the privileges the package does declare before rejecting it.
                        foreach (string privilege in pkg.Privileges)
                        {
                            FSLogger.DebugC("  [%s1]", privilege);
                        }
                        throw new Exception($"[{packageId}] is not signed as Platform Level!!!");
                    }

                    String path = pkg.RootPath + "/shared/res/";
                    LoadDll(packageId, path);
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
        }

        /// <summary>
        /// Wraps the factory delegate and its version in an agent; if `vvm` refuses the entry, the
        /// failure is only logged.
        /// </summary>
        private void AddViewPlugin(ref ViewPluginPageVersionManager vvm, string classID, string? doxygen, int version, DelegateFork function)
        {
            if (!vvm.Add(classID, new ViewPluginAgent(function, version), doxygen))
            {
                FSLogger.ErrorC("Add %s1 failed", classID);
            }
        }

        /// <summary>
        /// Scans `path` for ViewPluginPage*.dll. Each file must contain
        /// `Tizen.TV.Service.ViewPlugin.Page.Factory`, with a parameterless constructor and a
        /// `GetViewPlugin` method that takes the version manager. A file that fails any of these
        /// checks is skipped and the next file is tried.
        /// </summary>
        internal void LoadDll(string packageId, string path)
        {
            FSLogger.DebugC("DIRECTORY:%s1", path);
            // Throws if the directory is missing; `LoadExtViewPluginDlls` catches this, so the
            // package loads nothing.
            string[] files = Directory.GetFiles(path, "ViewPluginPage*.dll");

            foreach (string filename in files)
            {
                // For example, ViewPluginPageFoo.ni.dll is skipped here and ViewPluginPageFoo.dll
                // is loaded.
                if (filename.EndsWith("ni.dll"))
                {
                    continue;
                }

                Assembly? _assembly = null;
                
                FSLogger.InfoC("--FILE:%s1", filename);

                try
                {
                    // Loads by full assembly name first, which needs the file's name to resolve
                    // through normal assembly loading.
                    var asmName = AssemblyName.GetAssemblyName(filename);
                    _assembly = Assembly.Load(asmName.FullName);
                }
                catch(Exception exception)
                {
                    FSLogger.ErrorC("Assembly.Load failed : %s1", exception.Message);
                    FSLogger.DebugC("Assembly.LoadFile: %s1", filename);
                    // Exceptions from `LoadFile` are not caught here; they reach
                    // `LoadExtViewPluginDlls` and skip the rest of this package's files.
                    _assembly = Assembly.LoadFile(filename);
                }
                
                if (_assembly == null)
                {
                    FSLogger.ErrorC("ERR LoadFile : %s1", filename);
                    continue;
                }

                Type? factory = _assembly.GetType("Tizen.TV.Service.ViewPlugin.Page.Factory");
                if (factory == null)
                {
                    FSLogger.ErrorC("Tizen.TV.Service.ViewPlugin.Page.Factory class does not exist");
                    continue;
                }

                object? obj = Activator.CreateInstance(factory);
                MethodInfo? methodInfo = obj?.GetType().GetTypeInfo().GetMethod("GetViewPlugin");
                if (methodInfo == null)
                {
                    FSLogger.ErrorC("GetViewPlugin method does not exist");
                    continue;
                }

                // Each DLL registers into its own fresh manager, so a `GetViewPlugin` call that
                // throws adds nothing to the shared `vvm`.
                ViewPluginPageVersionManager localVvm = new ViewPluginPageVersionManager();
                try
                {
                    //Loading...
                    methodInfo?.Invoke(obj, new object[] { localVvm });
                }
                catch (global::System.Exception e)
                {
                    FSLogger.Error(e);
                    continue;
                }

                // Merged under the lock; each entry is tagged with its package ID and added with
                // no doxygen text.
                lock (this)
                {
                    FSLogger.InfoC("localVvm.hashs count : %d1", localVvm.hashs.Count);
                    foreach (KeyValuePair<string, ViewPluginAgent> item in localVvm.hashs)
                    {
                        item.Value.packageId = packageId;
                        vvm.Add(item.Key, item.Value, null);
                    }
                }
            }
        }

        /// <summary>
        /// Registers each non-empty preset name with `PresetManager` only once per manager;
        /// `registeredPreset` remembers names that are already done.
        /// </summary>
        private void CheckPresetRegistered(ViewPluginPageBase vp)
        {
            vp.GetPresetInfo(out var presetName, out var presetTypeOrg);

            if (!string.IsNullOrEmpty(presetName) && !registeredPreset.Contains(presetName))
            {
                FSLogger.InfoC("register preset - %s1", presetName);
                registeredPreset.Add(presetName);
                Tizen.TV.FLUX.Component.PresetManager.RegisterPreset(presetName, presetTypeOrg);
            }
        }

        /// <summary>
        /// Ignores non-TPK packages and acts only on the Completed state, scheduling the work with
        /// a `TIME_TO_UPDATE_AFTER_INSTALLATION` delay. Exceptions thrown while scheduling are
        /// logged.
        /// </summary>
        private void CbProgessChanged(object? sender, Tizen.Applications.PackageManagerEventArgs e)
        {
            try
            {
                if (e.PackageType != Tizen.Applications.PackageType.Tpk)
                {
                    FSLogger.ErrorC("Non-TPK package : [%s1|%s2|%d1]", FSLogger.GetEnumName(e.PackageType), e.PackageId, e.Progress);
                    return;
                }

                FSLogger.DebugC("package : [%s1|%s2|%d1|%s3]", FSLogger.GetEnumName(e.PackageType), e.PackageId, e.Progress, FSLogger.GetEnumName(e.State));

                if (e.State == Tizen.Applications.PackageEventState.Completed)
                {

                    FSParallelThread.Task(o =>
                    {
                        FSLogger.InfoC("%s1 installed", e.PackageId);
                        // The package ID is passed as the application ID here.
                        using (Tizen.Applications.ApplicationInfo appInfo = Tizen.Applications.ApplicationManager.GetInstalledApplication(e.PackageId))
                        {
                            if (appInfo == null)
                            {
                                FSLogger.ErrorC("appInfo is null pkgID: [%s1]", e.PackageId);
                                return null;
                            }

                            // Apps whose executable path starts with /usr/apps are not loaded
                            // here.
                            if (appInfo.ExecutablePath.StartsWith("/usr/apps"))
                            {
                                FSLogger.DebugC("Invalid install path : [%s1]", appInfo.ExecutablePath);
                                return null;
                            }

                            string noNeedValue = "";
                            // `TryGetValue` sets its out value to null when the key is absent,
                            // which is why the next comparison uses `?.`.
                            appInfo.Metadata?.TryGetValue(UPDATE_IN_REALTIME, out noNeedValue);
                            FSLogger.DebugC("[Vp Page][%s1] metadataNoNeedValue: %s2", e.PackageId, noNeedValue);

                            if (noNeedValue?.ToLowerInvariant() == "noneed")
                            {
                                FSLogger.DebugC("No need to update in realtime : %s1", e.PackageId);
                                return null;
                            }

                            String key = "";
                            appInfo.Metadata?.TryGetValue(EXTENSION_METADATA_KEY, out key);

                            // Loads only when the flag is "true"; the cache is then rewritten from
                            // the whole `vvm`, not just the new package.
                            if (key?.ToLowerInvariant() == "true")
                            {
                                FSLogger.InfoC("A New External Component has been installed : %s1", e.PackageId);
                                LoadExtViewPluginDlls(e.PackageId);

                                FSLogger.DebugC("ViewPlugin Cache set");
                                vpCache.Set(vvm);
                            }
                        }

                        return null;
                    },
                    null, false, TIME_TO_UPDATE_AFTER_INSTALLATION);
                }
            }
            catch (global::System.Exception exception)
            {
                FSLogger.Error(exception);
            }
        }
    }
}
