/*
 * Scans installed applications of one app type and caches, per plugin type, a JSON array of plugin
 * descriptors taken from each app's metadata. For each metadata key, the entries of every app that
 * declares it are checked, stamped with that app's ID and the plugin type, and stored as
 * serialized text in CacheJsonData, which DLLInfoLoader parses back. Init skips the scan once a
 * full pass has completed, because a static flag records that.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using Tizen.Applications;


namespace Tizen.TV.Service.SAFSdk
{
    public class ScanPlugInInfo
    {
        private static ScanPlugInInfo instance = new ScanPlugInInfo();
        /// <summary>
        /// Set only at the very end of SaveMetaData, so an exception partway through leaves it
        /// false and the next Init scans again.
        /// </summary>
        private static bool isSaved = false;

        public JsonObject CacheJsonData { get { return cacheJsonData; } }

        public static ScanPlugInInfo Instance { get { return instance; } }

        /// <summary>
        /// Restricts the scan to applications whose app type is "dotnet-inhouse".
        /// </summary>
        private ApplicationInfoFilter filter = null;

        private readonly string[] safDllType = { "uiplugin", "utilityplugin" };

        /// <summary>
        /// Each key maps to a JSON string holding serialized array text, not to a nested array.
        /// </summary>
        private JsonObject cacheJsonData = new JsonObject();

        private ScanPlugInInfo()
        {
            filter = new ApplicationInfoFilter();
            filter.Filter.Add("PACKAGE_INFO_PROP_APP_TYPE", "dotnet-inhouse");
        }

        public void Init()
        {
            SAFLogger.Log("isSaved = " + isSaved.ToString());
            if (isSaved)
                return;
            SaveMetaData();
        }

        // save metadata in singleton object
        public void SaveMetaData()
        {
            SAFLogger.Log();
            // Result blocks the calling thread until the query finishes; a failure surfaces
            // wrapped in an AggregateException.
            IEnumerable<ApplicationInfo> appList =  ApplicationManager.GetInstalledApplicationsAsync(filter).Result;

            JsonArray saveArray = new JsonArray();

            for (int i = 0; i < safDllType.Length; i++)
            {
                // One array is reused for both plugin types and cleared per key, so the second key
                // does not inherit the first key's entries. Reuse works because only the
                // serialized text is stored.
                saveArray.Clear();
                string metadataKey = "http://developer.quavilor.com/tizen/metadata/support-saf-external-" + safDllType[i];

                foreach (ApplicationInfo info in appList)
                {
                    if (info.Metadata.ContainsKey(metadataKey))
                    {
                        SAFLogger.Log("metadata key = " + metadataKey);
                        info.Metadata.TryGetValue(metadataKey, out string? cacheData);
                        // Every single quote becomes a double quote so metadata written with
                        // single quotes parses as JSON, e.g. [{'libName':'P.dll'}] becomes
                        // [{"libName":"P.dll"}]. Single quotes inside values are converted as
                        // well.
                        cacheData = cacheData.Replace("\'", "\"");
                        SAFLogger.Log("appid = " + info.ApplicationId + " value = " + cacheData);

                        JsonArray? cacheDataArray = null;
                        try
                        {
                            // Malformed JSON, or a root that is not an array, leaves the result
                            // null. That app is then skipped and the scan continues with the next
                            // one.
                            cacheDataArray = JsonNode.Parse(cacheData) as JsonArray;
                        }
                        catch (JsonException)
                        {
                        }

                        if (cacheDataArray == null)
                        {
                            SAFLogger.Log("cacheData is null, return");
                            continue;
                        }
                        
                        foreach(JsonNode? node in cacheDataArray)
                        {
                            if (node is not JsonObject data || data["moduleName"] == null || data["libName"] == null
                                || data["className"] == null || data["libPath"] == null)
                                continue;
                            // A fresh object is built so appID and dlltype come from the scan
                            // itself, and any such fields inside the metadata entry are ignored.
                            var obj = new JsonObject();
                            obj["appID"] = info.ApplicationId;
                            obj["dlltype"] = safDllType[i];
                            // Entries that are not objects or lack one of these fields are skipped.
                            obj["moduleName"] = data["moduleName"].ToString();
                            obj["libName"] = data["libName"].ToString();
                            obj["className"] = data["className"].ToString();
                            obj["libPath"] = data["libPath"].ToString();
                            saveArray.Add(obj);
                        }
                    }
                }
                SAFLogger.Log("Count = " + saveArray.Count.ToString());
                SAFLogger.Log("Value = " + JsonSerializer.Serialize(saveArray));
                // Stored even when no app matched, as "[]", so DLLInfoLoader always finds both
                // keys after a completed scan.
                cacheJsonData[metadataKey] = JsonSerializer.Serialize(saveArray);
            }
            isSaved = true;
        }

    }
}
