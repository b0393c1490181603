/*
 * Finds installed applications whose metadata marks them as wizard-activity providers and checks
 * that each package holds the platform privilege. For each such package it loads the matching
 * assemblies from the package's shared/res folder. In each loaded assembly, reflection creates the
 * Factory type and calls its GetWizardActivity method, which fills a fresh version manager. Those
 * entries are stamped with the package id and merged into the shared wvm map. After the scan,
 * waCache is either filled for the first time or compared with wvm and overwritten on mismatch. A
 * package-event handler repeats the per-package load for newly completed TPK installs and then
 * refreshes the cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Tizen.Applications;
using Tizen.Applications.Attributes;

using Tizen.System;
using Tizen.TV.Application;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.Wizard.Core;

namespace Tizen.TV.Service.Wizard.Core
{
    internal sealed partial class WizardActivityManager : Singleton<WizardActivityManager>
    {

        /// <summary>
        /// Shared map from activity id to registration data; LoadDll fills it, and the lookup
        /// methods read it under a lock on its hashs collection.
        /// </summary>
        private WizardActivityVersionManager wvm = new WizardActivityVersionManager();
        /// <summary>
        /// Stored version snapshot; it is loaded before the scan and compared with wvm after it.
        /// </summary>
        private WizardActivityManagerCache waCache = new WizardActivityManagerCache();
        private static readonly string EXTENSION_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/support-wizard-activity";
        /// <summary>
        /// Privilege a package must declare before any of its DLLs are loaded; checked in
        /// LoadExtWizardActivityDlls.
        /// </summary>
        private static readonly string PLATFORM_PRIVILEGE_NAME = "http://tizen.org/privilege/internal/default/platform";

        public WizardActivityManager()
        {
            
        }

        internal void Init()
        {
            LoadWizardActivityDlls();
        }

        internal void LoadWizardActivityDlls()
        {
            // Serializes a whole reload against other callers that lock this same instance.
            lock(this)
            {
                try
                {
                    // A cache load failure is only logged, so the scan still runs; an unloaded
                    // cache may then take the first-run branch below.
                    waCache.Load();
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }

                // 2. Load all WizardActivity DLLs in external apps
                try
                {
                    // 2.1 Find all packages which have the wizard activity metadata key
                    using (new CheckTime("Loading External WizardActivity DLLs"))
                    {
                        try
                        {
                            ApplicationInfoMetadataFilter filter = new ApplicationInfoMetadataFilter();

                            filter.Filter.Add(EXTENSION_METADATA_KEY, "true");
                            // Blocks on the async query; if it throws, the inner catch logs the
                            // error and no package is scanned, but the cache step below still
                            // runs.
                            IEnumerable<ApplicationInfo> appInfos = Task.Run(() => ApplicationManager.GetInstalledApplicationsAsync(filter)).Result;
                            foreach (ApplicationInfo ai in appInfos)
                            {
                                FSLogger.Info("AppID = " + ai.PackageId);
                                // Each package's failures are caught inside
                                // LoadExtWizardActivityDlls, so one bad package does not stop the
                                // rest of the loop.
                                LoadExtWizardActivityDlls(ai.PackageId);
                            }
                        }
                        catch (Exception e)
                        {
                            FSLogger.Error($"Exception: {e}");
                        }
                    }

                    // Setting and Comparing Cache
                    if (waCache.IsEmpty())
                    {
                        //First time, Set cache
                        waCache.Set(wvm);
                    }
                    else
                    {
                        // On a version mismatch the cache is overwritten with the current wvm;
                        // this method only logs the request to restart and does nothing more.
                        if (!waCache.CheckVersion(wvm))
                        {
                            waCache.Set(wvm);
                            FSLogger.Info("Extension version mismatch !!! Please restart C#FS");
                        }
                    }

                    FSLogger.Info("------- END");
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        /// <summary>
        /// Loads one package's assemblies only if the package exists and declares the platform
        /// privilege; any exception from the checks or from LoadDll is logged here and not
        /// rethrown.
        /// </summary>
        internal void LoadExtWizardActivityDlls(string packageId)
        {
            using (new CheckTime("LoadExtViewPluginDlls - " + packageId))
            {
                try
                {
                    // 2.1.2 Check package privileges, which is to be signed as platform level
                    Package agentPkg = PackageManager.GetPackage(packageId);
                    // A missing package or privilege list is turned into an exception so that the
                    // single catch below handles every rejection.
                    if (agentPkg == null || agentPkg.Privileges == null)
                    {
                        throw new Exception("[" + packageId + "] package is null or package.Privileges is null!!!");
                    }

                    {
                        if (!agentPkg.Privileges.Contains(PLATFORM_PRIVILEGE_NAME))
                        {
                            // Logs the privileges the package does declare, to show why it was
                            // rejected.
                            foreach (string s in agentPkg.Privileges)
                            {
                                FSLogger.Info("  [" + s + "]");
                            }

                            throw new Exception("[" + packageId + "] is not signed as Platform Level!!!");
                        }
                    }

                    // The trailing slash matters: LoadDll strips path.Length characters to get the
                    // library name.
                    string libPath = agentPkg.RootPath + "/shared/res/";
                    LoadDll(packageId,libPath);
                }
                catch (Exception e)
                {
                    FSLogger.Error($"Exception: {e}");
                }
            }
        }

        /// <summary>
        /// Scans path for wizard DLLs and loads only those whose base name appears in the parser's
        /// LibData list; files that are not listed are skipped silently.
        /// </summary>
        internal void LoadDll(string packageId, string path)
        {
            FSLogger.Info("LoadDll START");
            FSLogger.Info("DIRECTORY:" + Directory.GetCurrentDirectory() + "        " + path);
            string[] filenames = Directory.GetFiles(path, "Com.Quavilor.TV.Wizard.*.dll");
            foreach (string filename in filenames)
            {
                FSLogger.Error("filename:" + filename);
                // Native-image files are skipped, and companion Text.dll files are skipped here
                // because they are loaded further down after their main assembly.
                if (filename.EndsWith("ni.dll") || filename.EndsWith("Text.dll"))
                {
                    continue;
                }

                List<LibData> libDataList = Singleton<WizardDataParser>.GetInstance().GetLibDataList();
                // Removes the directory prefix and the ".dll" suffix. With path "/p/" and filename
                // "/p/Com.Quavilor.TV.Wizard.X.dll", the result is "Com.Quavilor.TV.Wizard.X".
                // This relies on path ending in a separator.
                string libname = filename.Substring(path.Length, filename.Length - path.Length - 4);
                FSLogger.Info("libname:" + libname);
                // Find returns the first LibData with the same name, or null, in which case the
                // file is ignored.
                LibData libData =  libDataList.Find(delegate (LibData data)
                                               {
                                                   return data.name == libname;
                                               });

                if (libData != null)
                {
                    global::System.Reflection.Assembly assembly = null;

                    FSLogger.Info("filename : " + filename);
                    try
                    {
                        // Loads by full assembly name first; if that throws, the catch falls back
                        // to loading straight from the file path.
                        var assemblyName = global::System.Reflection.AssemblyName.GetAssemblyName(filename);
                        FSLogger.Info("fullname : " + assemblyName.FullName);
                        assembly = global::System.Reflection.Assembly.Load(assemblyName.FullName);
                    } catch (Exception e)
                    {
                        FSLogger.Error("Assembly.Load failed : " + e.Message);

                        FSLogger.Info("Assembly.LoadFile: " + filename);

				// An exception from LoadFile is not caught in this method, so it ends the loop and
				// the remaining files of this package are not processed.
				assembly = global::System.Reflection.Assembly.LoadFile(filename);
                    }

                    if(assembly == null)
                    {
                        FSLogger.Error("ERR LoadFile : " + filename);
                        continue;
                    }

                    // The factory must use this exact namespace-qualified name; assemblies without
                    // it are skipped.
                    Type factoryType = assembly.GetType("Tizen.TV.Service.Wizard.Activity.Factory");

                    if (factoryType == null)
                    {
                        FSLogger.Error("Tizen.TV.Service.Wizard.Activity.Factory class does not exist");
                        continue;
                    }

                    // CreateInstance needs a public parameterless constructor; otherwise its
                    // exception leaves this method like the LoadFile case.
                    object activityFactoryaObj = Activator.CreateInstance(factoryType);

                    var greetMethodInfo = activityFactoryaObj.GetType().GetTypeInfo()
                        .GetMethod("GetWizardActivity");
                    if (greetMethodInfo == null)
                    {
                        FSLogger.Error("GetWizardActivity method does not exist");
                        continue;
                    }

                    // A fresh manager for each assembly lets its registrations be stamped with
                    // this package id before they are merged into the shared wvm.
                    WizardActivityVersionManager localWvm = new WizardActivityVersionManager();

                    try
                    {
                        // Reflection wraps the factory's exceptions; they are logged and the
                        // assembly contributes nothing.
                        greetMethodInfo.Invoke(activityFactoryaObj, new object[] { localWvm });

                    }
                    catch (Exception e)
                    {
                        FSLogger.Error(e);
                        continue;
                    }

                    lock (localWvm.hashs)
                    {
                        FSLogger.Info($"localWvm.hashs count : {localWvm.hashs.Count}");
                        foreach (var pair in localWvm.hashs)
                        {
                            // Records the owning package on each entry before it is added to the
                            // shared map.
                            pair.Value.packageId = packageId;
                            wvm.Add(pair.Key, pair.Value);
                        }
                    }

                    //load text dll
                    string textName = filename.Substring(0, filename.Length - 4);
                    // The companion name is the main path minus ".dll" plus ".Text.dll"; for
                    // example, "/p/A.B.dll" gives "/p/A.B.Text.dll".
                    FSLogger.Info("Text.dll : " + textName + ".Text.dll");

                    // Compares full paths from the same directory scan, so the companion is loaded
                    // only if it sits next to the main DLL.
                    if (filenames.Contains(textName + ".Text.dll"))
                    {
                        global::System.Runtime.Loader.AssemblyLoadContext.Default.LoadFromAssemblyPath(textName + ".Text.dll");
                        FSLogger.Error("Text.dll LoadFromAssemblyPath done : " + textName + ".Text.dll");
                    }
                }
            }
        }

        /// <summary>
        /// Handles package-manager progress events and acts only on completed TPK events.
        /// </summary>
        private void CbProgessChanged(object sender, PackageManagerEventArgs e)
        {
            try
            {
                if (e.PackageType != PackageType.Tpk)
                {
                    FSLogger.Error($"Non-TPK package : [{e.PackageType}|{e.PackageId}|{e.Progress}]");
                    return;
                }

                FSLogger.Info($"package : [{e.PackageType}|{e.PackageId}|{e.Progress}|{e.State}]");

                if (e.State == PackageEventState.Completed)
                {
                    FSLogger.Info(e.PackageId + " installed");
                    using (ApplicationInfo appInfo = ApplicationManager.GetInstalledApplication(e.PackageId))
                    {
                        if (appInfo == null)
                        {
                            FSLogger.Error("appInfo is null pkgID: [" + e.PackageId + "]");
                            return;
                        }

                        // Applications whose executable lies under /usr/apps are ignored; only
                        // other install locations go on to the metadata check.
                        if (appInfo.ExecutablePath.StartsWith("/usr/apps"))
                        {
                            FSLogger.Info("Invalid install path : [" + appInfo.ExecutablePath + "]");
                            return;
                        }

                        string activityValue = "";
                        // If Metadata is null, activityValue stays empty; if the key is missing,
                        // TryGetValue sets it to null. Both cases fail the comparison below.
                        appInfo.Metadata?.TryGetValue(EXTENSION_METADATA_KEY, out activityValue);
                        // This check ignores case, unlike the exact "true" filter used in the
                        // startup scan.
                        if (activityValue?.ToLowerInvariant() == "true")
                        {
                            FSLogger.Info("A New External Wizard Activity has been installed : " + e.PackageId);
                            LoadExtWizardActivityDlls(e.PackageId);
                            FSLogger.Info("WizardActivity Cache set");
                            // The cache is set unconditionally after a runtime install, without
                            // the version comparison done at startup.
                            waCache.Set(wvm);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error($"Exception: {ex}");
            }
        }
    }
}
