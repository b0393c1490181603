/*
 * Builds a singleton registry that maps module names to plugin descriptors, with a fixed fallback
 * table behind it. The constructor first fills the fixed table, then reads the per-type JSON
 * arrays that ScanPlugInInfo caches. Each scanned entry's library location is rebased onto its
 * owning app's shared folder, and entries that would resolve outside that folder are dropped.
 * GetDllInfo looks in the scanned registry first and uses the fixed table only when the module is
 * absent there. LoadSharedDll is public, but ScanPlugInInfo.Init rescans only while its saved flag
 * is false, so calling LoadSharedDll again normally re-reads the same cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using Tizen.Applications;

namespace Tizen.TV.Service.SAFSdk
{
    internal class DLLInfoLoader
    {
        public static DLLInfoLoader Instance { get { return instance; } }
        /// <summary>
        /// The static initializer runs the private constructor when the type is first used, so the
        /// first access to Instance also pays for the installed-app scan.
        /// </summary>
        private static DLLInfoLoader instance = new DLLInfoLoader();
        /// <summary>
        /// These names must match the list in ScanPlugInInfo, because both classes build the
        /// metadata keys from them in the same way.
        /// </summary>
        private readonly string[] safDllType = { "uiplugin", "utilityplugin" };

        /// <summary>
        /// Fixed fallback descriptors keyed by moduleName. They are filled by indexer assignment,
        /// so a repeated module name overwrites the earlier entry.
        /// </summary>
        private readonly Dictionary<string, ExternalDLLInfo> defaultDict = new Dictionary<string, ExternalDLLInfo>();

        /// <summary>
        /// Scanned descriptors keyed by moduleName, whose libPath holds the full rebased file path.
        /// </summary>
        private Dictionary<string, ExternalDLLInfo> dllInfoDict = new Dictionary<string, ExternalDLLInfo>();


        /// <summary>
        /// The fixed table is filled before the scan, but neither step reads the other's
        /// dictionary; priority between the two is decided only in GetDllInfo.
        /// </summary>
        private DLLInfoLoader()
        {
            SAFLogger.Log("LoadDefaultInfo");
            LoadDefaultInfo();
            SAFLogger.Log("LoadSharedDll");
            LoadSharedDll();
        }

        /// <summary>
        /// These entries carry absolute library paths and are never passed through IsInsideFolder,
        /// unlike scanned entries, which are rebased and checked.
        /// </summary>
        private void LoadDefaultInfo()
        {
            SAFLogger.Log();
            ExternalDLLInfo defaultInfoPlugin1 = new ExternalDLLInfo();
            defaultInfoPlugin1.appID = "com.quavilor.tv.store"; defaultInfoPlugin1.dlltype = "uiplugin"; defaultInfoPlugin1.moduleName = "AppsDetailPlugin";
            defaultInfoPlugin1.libName = "CommonStore.dll"; defaultInfoPlugin1.libPath = "/opt/usr/apps/com.quavilor.tv.store/shared/res/lib/netcoreapp2.0/CommonStore.dll"; defaultInfoPlugin1.className = "Tizen.TV.Service.CommonStore.CommonDetail";
            defaultDict[defaultInfoPlugin1.moduleName] = defaultInfoPlugin1;

            ExternalDLLInfo defaultInfoPlugin2 = new ExternalDLLInfo();
            defaultInfoPlugin2.appID = "com.quavilor.tv.searchall"; defaultInfoPlugin2.dlltype = "uiplugin"; defaultInfoPlugin2.moduleName = "CommonSearchPlugin";
            defaultInfoPlugin2.libName = "CommonSearch.dll"; defaultInfoPlugin2.libPath = "/opt/usr/apps/com.quavilor.tv.searchall/shared/res/CommonSearch.dll"; defaultInfoPlugin2.className = "Tizen.TV.Service.CommonSearch.CommonSearch";
            defaultDict[defaultInfoPlugin2.moduleName] = defaultInfoPlugin2;

            ExternalDLLInfo appLaunchPlugin = new ExternalDLLInfo();
            appLaunchPlugin.appID = "com.quavilor.tv.store"; appLaunchPlugin.dlltype = "utilityplugin"; appLaunchPlugin.moduleName = "AppLaunchPlugin";
            appLaunchPlugin.libName = "AppLaunchPlugin.dll"; appLaunchPlugin.libPath = "/opt/usr/apps/com.quavilor.tv.store/shared/res/lib/netcoreapp2.0/AppLaunchPlugin.dll"; appLaunchPlugin.className = "Tizen.TV.Service.AppLaunchPlugin.AppLaunchPlugin";
            defaultDict[appLaunchPlugin.moduleName] = appLaunchPlugin;


            ExternalDLLInfo defaultInfoPlugin3 = new ExternalDLLInfo();
            defaultInfoPlugin3.appID = "com.quavilor.tv.cnsearch"; defaultInfoPlugin3.dlltype = "uiplugin"; defaultInfoPlugin3.moduleName = "CNCommonSearchPlugin";
            defaultInfoPlugin3.libName = "CNCommonSearch.dll"; defaultInfoPlugin3.libPath = "/opt/usr/apps/com.quavilor.tv.cnsearch/shared/lib/netcoreapp2.0/CNCommonSearch.dll"; defaultInfoPlugin3.className = "Tizen.TV.Service.CNCommonSearch.CommonSearch";
            defaultDict[defaultInfoPlugin3.moduleName] = defaultInfoPlugin3;

            ExternalDLLInfo defaultInfoPlugin4 = new ExternalDLLInfo();
            defaultInfoPlugin4.appID = "com.quavilor.tv.safLaunchBridge"; defaultInfoPlugin4.dlltype = "uiplugin"; defaultInfoPlugin4.moduleName = "MessageBoxPlugin";
            defaultInfoPlugin4.libName = "MessageBoxPlugin.dll"; defaultInfoPlugin4.libPath = "/opt/usr/apps/com.quavilor.tv.safLaunchBridge/shared/lib/netcoreapp2.0/MessageBoxPlugin.dll"; defaultInfoPlugin4.className = "Tizen.TV.Service.MessageBox.MessageBoxPlugin";
            defaultDict[defaultInfoPlugin4.moduleName] = defaultInfoPlugin4;

            ExternalDLLInfo defaultInfoPlugin5 = new ExternalDLLInfo();
            defaultInfoPlugin5.appID = "com.quavilor.tv.safLaunchBridge"; defaultInfoPlugin5.dlltype = "uiplugin"; defaultInfoPlugin5.moduleName = "PinPopupPlugin";
            defaultInfoPlugin5.libName = "PinPopupPlugin.dll"; defaultInfoPlugin5.libPath = "/opt/usr/apps/com.quavilor.tv.safLaunchBridge/shared/lib/netcoreapp2.0/PinPopupPlugin.dll"; defaultInfoPlugin5.className = "Tizen.TV.Service.PinPopup.PinPopupPlugin";
            defaultDict[defaultInfoPlugin5.moduleName] = defaultInfoPlugin5;

            ExternalDLLInfo defaultUtilityPlugin5 = new ExternalDLLInfo();
            defaultUtilityPlugin5.appID = "com.quavilor.tv.safLaunchBridge"; defaultUtilityPlugin5.dlltype = "utilityplugin"; defaultUtilityPlugin5.moduleName = "NetworkUtilPlugin";
            defaultUtilityPlugin5.libName = "NetworkUtilPlugin.dll"; defaultUtilityPlugin5.libPath = "/opt/usr/apps/com.quavilor.tv.safLaunchBridge/shared/lib/netcoreapp2.0/NetworkUtilPlugin.dll"; defaultUtilityPlugin5.className = "Tizen.TV.Service.NetworkUtil.NetworkUtilPlugin";
            defaultDict[defaultUtilityPlugin5.moduleName] = defaultUtilityPlugin5;

            ExternalDLLInfo defaultInfoPlugin6 = new ExternalDLLInfo();
            defaultInfoPlugin6.appID = "com.quavilor.tv.safLaunchBridge"; defaultInfoPlugin6.dlltype = "uiplugin"; defaultInfoPlugin6.moduleName = "NetErrorPopupPlugIn";
            defaultInfoPlugin6.libName = "NetErrorPopupPlugIn.dll"; defaultInfoPlugin6.libPath = "/opt/usr/apps/com.quavilor.tv.safLaunchBridge/shared/lib/netcoreapp2.0/NetErrorPopupPlugIn.dll"; defaultInfoPlugin6.className = "Tizen.TV.Service.NetErrorPopup.NetErrorPopupPlugIn";
            defaultDict[defaultInfoPlugin6.moduleName] = defaultInfoPlugin6;
        }

        public void LoadSharedDll() 
        {
            SAFLogger.Log();
            // Triggers the installed-app scan only the first time; later calls reuse the cached
            // metadata.
            ScanPlugInInfo.Instance.Init();

            SAFLogger.Log("SAFSDKVersion = 1.0.5");

            try 
            {
                // Each value under a metadata key is the serialized text of a JSON array, written
                // by SaveMetaData.
                var cacheDict = ScanPlugInInfo.Instance.CacheJsonData;

                for (int i = 0; i < safDllType.Length; i++)
                {
                    string metadataKey = "http://developer.quavilor.com/tizen/metadata/support-saf-external-" + safDllType[i];
                    if(cacheDict.ContainsKey(metadataKey))
                    {
                        // The cached value is a JSON string node, and ToString yields its text,
                        // which is parsed back into an array. If the text is not an array, AsArray
                        // throws, and the outer catch ends the whole load.
                        JsonArray cacheDataArray = JsonNode.Parse(cacheDict[metadataKey]?.ToString()).AsArray();
                        if (cacheDataArray != null)
                        {
                            // Each element is cast to JsonObject. SaveMetaData writes only
                            // objects, but any other element would throw and reach the outer
                            // catch.
                            foreach (JsonObject cacheData in cacheDataArray)
                            {
                                ExternalDLLInfo? dllInfo = new ExternalDLLInfo();
                                // A missing field gives null rather than the empty default set by
                                // the constructor.
                                dllInfo.appID = cacheData["appID"]?.ToString();
                                dllInfo.dlltype = cacheData["dlltype"]?.ToString();
                                dllInfo.moduleName = cacheData["moduleName"]?.ToString();
                                dllInfo.libName = cacheData["libName"]?.ToString();
                                dllInfo.libPath = cacheData["libPath"]?.ToString();
                                dllInfo.className = cacheData["className"]?.ToString();

                                if(dllInfo == null)
                                {
                                    SAFLogger.Log("dllInfo is null");
                                    continue;
                                }
                                string appSharedPath = GetAppSharedPath(dllInfo.appID);
                                // Plain concatenation, so libPath is treated as relative to the
                                // shared folder and must end with a separator. Example: shared
                                // folder "/opt/usr/apps/x.y/shared/", libPath "lib/" and libName
                                // "P.dll" give "/opt/usr/apps/x.y/shared/lib/P.dll".
                                string combinedPath = appSharedPath + dllInfo.libPath + dllInfo.libName;
                                // A libPath such as "../../" normalizes to a location above the
                                // shared folder, so the entry is skipped and never reaches the
                                // registry.
                                if (!IsInsideFolder(appSharedPath, combinedPath))
                                {
                                    SAFLogger.E("libPath is outside shared folder, skip moduleName = " + dllInfo.moduleName);
                                    continue;
                                }
                                // From here on libPath holds the complete file path including the
                                // library name, not the relative folder from the metadata.
                                dllInfo.libPath = combinedPath;
                                
                                // On a duplicate moduleName the later entry wins, unless the
                                // current one belongs to com.quavilor.tv.SAFCommonPlugin, which is
                                // never replaced.
                                if (dllInfoDict.ContainsKey(dllInfo.moduleName))
                                {
                                    SAFLogger.Log("contains same moduleName = " + dllInfo.moduleName);
                                    ExternalDLLInfo beforeDllInfo = dllInfoDict[dllInfo.moduleName];
                                    SAFLogger.Log("before app = " + beforeDllInfo?.appID + ", new app = " + dllInfo.appID);
                                    // A replacement uses Remove followed by Add, which has the
                                    // same effect as overwriting the key.
                                    if(beforeDllInfo?.appID != "com.quavilor.tv.SAFCommonPlugin")
                                    {
                                        SAFLogger.Log("remove same plugin, add new");
                                        dllInfoDict.Remove(dllInfo.moduleName);
                                        dllInfoDict.Add(dllInfo.moduleName, dllInfo);
                                    }

                                }
                                else
                                {
                                    dllInfoDict.Add(dllInfo.moduleName, dllInfo);
                                }
                            }
                        }
                    }
                }

                // Logs the merged registry only when every metadata key was processed without an
                // exception.
                foreach (KeyValuePair<string, ExternalDLLInfo> pair in dllInfoDict)
                {
                    SAFLogger.Log("//////////////////////////////////////////////");
                    CommonFunctions.PrintDllInfo(pair.Value);
                }

            }
            catch (Exception ex)
            {
                // Any exception ends the load early. Entries added before the failure stay in
                // dllInfoDict, and later entries and later types are lost.
                SAFLogger.Log("ReadCache exception = " + ex.Message);
                return;
            }
        }

        /// <summary>
        /// Both paths are normalized first, and the path must begin with the base plus a trailing
        /// slash, compared ordinally. Because of the slash, "/a/sharedX/f" does not match base
        /// "/a/shared". Because the path must be strictly longer, the folder itself does not count
        /// as inside it. Example: "/a/shared/lib/../../f.dll" normalizes to "/a/f.dll" and is
        /// rejected.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string fullBase = Path.GetFullPath(baseFolder);
            if (!fullBase.EndsWith("/"))
            {
                fullBase += "/";
            }
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullBase, StringComparison.Ordinal) && fullPath.Length > fullBase.Length;
        }

        public string GetAppSharedPath(string appID)
        {
            SAFLogger.Log("appID = " + appID);

            string sharedPath;
            // The conventional app location is used when that directory exists; otherwise the
            // package's root path is asked for. A null package makes the result just "/shared/",
            // and an exception thrown by GetPackage propagates to LoadSharedDll's catch.
            if(global::System.IO.Directory.Exists("/opt/usr/apps/" + appID + "/shared/"))
            {
                sharedPath = "/opt/usr/apps/" + appID + "/shared/";
            } 
            else
            {
                Package package = PackageManager.GetPackage(appID);
                sharedPath = package?.RootPath + "/shared/";
            }
            SAFLogger.Log("sharedPath = " + sharedPath);
            return sharedPath;
        }

        /// <summary>
        /// Returns the scanned descriptor if present, otherwise the fixed one, otherwise null. A
        /// null moduleName makes ContainsKey throw, and the catch turns that into null.
        /// </summary>
        public ExternalDLLInfo? GetDllInfo(string moduleName)
        {
            try
            {

                if (!dllInfoDict.ContainsKey(moduleName))
                {
                    SAFLogger.E("try getting from defaultDict...");
                    if(defaultDict.ContainsKey(moduleName))
                    {
                        return defaultDict[moduleName];
                    }
                    SAFLogger.E("module name not exist!!!");
                    return null;
                }
                else
                {
                    return dllInfoDict[moduleName];
                }
            }
            catch(Exception ex)
            {
                SAFLogger.Log("module name not exist!!! ex = " + ex.StackTrace);
                return null;
            }
        }
    }
}
