/*
 * Keeps the Home component's source-item cache as a single shared instance. The cache maps a
 * component ID to a (string, bool) pair, is loaded lazily from a JSON file under the DB data path,
 * and is handed to FSParallelThread.Task to be written back whenever it changes. sourceCacheLock
 * guards the in-memory dictionary and fileLock guards reads, writes and deletes of the file;
 * GetSourceCache hands out copies rather than the live dictionary. UpdateCurrentUSBList must run
 * before SortSourceItemList, because the sort ranks USB entries by their position in
 * CurrentUSBList. The instance also listens to the ServiceProvider config string and turns it into
 * IsServiceProviderOn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
// using Tizen.TV.Service.CoBA.Core.UI.Common; (no file declares this namespace; nothing in it is used here)

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class SourceData : IConfigStrListener
    {
        /// <summary>
        /// Created by GetInstance on its first call; later calls return the same object.
        /// </summary>
        static SourceData instance = null;

        static readonly string DB_ROOT_PATH = Tizen.TV.Service.CoBA.Common.DB.PATH_DATA;
        /// <summary>
        /// The suffix is appended straight onto DB_ROOT_PATH, with no separator added here.
        /// </summary>
        static readonly string SORTED_ITEM_LIST_CACHE_PATH = DB_ROOT_PATH + ".sourceSortedItemListCache";

        // Test USB
        static readonly string LOG_TEST_USB = "$USB4$VLOG$";

        /// <summary>
        /// Registering before the first read means a change arriving between the two steps is still
        /// delivered through OnChange.
        /// </summary>
        private SourceData()
        {
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.ServiceProvider, this);
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.ServiceProvider, out string json);
            UpdateServiceProvider(json);
        }

        ~SourceData()
        {
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.ServiceProvider, this);
        }

        internal static SourceData GetInstance()
        {
            if(instance == null)
            {
                instance = new SourceData();
            }
            return instance;
        }

        /// <summary>
        /// Component IDs of attached USB sources in the order they appear in the list given to
        /// UpdateCurrentUSBList, with test USBs moved to the end; SortSourceItemList reads it.
        /// </summary>
        internal List<string> CurrentUSBList { get; set; } = new List<string>();
        internal List<string> LuxoDeviceList { get; set; } = new List<string>();
        /// <summary>
        /// Stays true unless the ServiceProvider config explicitly sets int_item_enable to 0.
        /// </summary>
        internal bool IsServiceProviderOn { get; set; } = true;

        internal bool IsSelectedMSLayer { get; set; } = false;
        internal string LaunchData { get; set; } = null;

        /// <summary>
        /// Null until the first load; LoadSourceCacheFile returns an empty dictionary on any
        /// failure, so after loading it is not null.
        /// </summary>
        private Dictionary<string, Tuple<string, bool>> sourceCache = null;

        private object sourceCacheLock = new object();
        private object fileLock = new object();

        /// <summary>
        /// Loading more than once does nothing, because the file is read only while sourceCache is
        /// still null.
        /// </summary>
        internal void Load()
        {
            lock (sourceCacheLock)
            {
                if (sourceCache == null)
                {
                    FSLogger.DebugC();
                    sourceCache = LoadSourceCacheFile();
                }
            }
        }

        /// <summary>
        /// Loads the file on demand if needed, then returns a copy made under the lock, so callers
        /// can modify the result without touching the shared cache.
        /// </summary>
        internal Dictionary<string, Tuple<string, bool>> GetSourceCache()
        {
            Dictionary<string, Tuple<string, bool>> mirror = new Dictionary<string, Tuple<string, bool>>();
            lock (sourceCacheLock)
            {
                if(sourceCache == null)
                {
                    FSLogger.DebugC("sourceCache is null, Start LoadSourceCache");
                    sourceCache = LoadSourceCacheFile();
                }
                mirror = sourceCache.ToDictionary(x => x.Key, x => x.Value);
            }
            PrintItemList(mirror);
            return mirror;
        }

        /// <summary>
        /// Replaces the cache and schedules a save, but only when the new list differs from the
        /// current one in count, key, value or position.
        /// </summary>
        internal void SetSourceCache(Dictionary<string, Tuple<string, bool>> itemList)
        {
            // No Need to Save, Same ItemList.
            if(CompareCache(itemList))
            {
                FSLogger.DebugC("Same");
                return;
            }

            PrintItemList(itemList);

            lock (sourceCacheLock)
            {
                // Stores a copy, so later edits the caller makes to itemList do not reach the
                // cache.
                sourceCache = itemList.ToDictionary(x => x.Key, x => x.Value);
            }

            SaveSourceCacheFile();
        }

        private bool CompareCache(Dictionary<string, Tuple<string, bool>> newItemList)
        {
            Dictionary<string, Tuple<string, bool>> compItems = null;
            lock (sourceCacheLock)
            {
                // A cache that has not been loaded counts as different, so the first
                // SetSourceCache before any load always saves.
                if (sourceCache == null || sourceCache.Count != newItemList.Count)
                {
                    FSLogger.DebugC("No need to compare more");
                    return false;
                }
                // The copy lets the comparison run without holding the lock.
                compItems = new Dictionary<string, Tuple<string, bool>>(sourceCache);
            }

            if (compItems == null)
                return false;

            int index = 0;
            foreach (var cache in compItems)
            {
                // Entries are compared position by position, so a reordered list with the same
                // entries counts as different.
                var newItem = newItemList.ElementAt(index++);
                if (newItem.Key != cache.Key || newItem.Value.Item1 != cache.Value.Item1 || newItem.Value.Item2 != cache.Value.Item2)
                {
                    FSLogger.DebugC(" [Can not find]  %s1 | %s2 | %s3", cache.Key, cache.Value.Item1, cache.Value.Item2 ? "T":"F");
                    return false;
                }
            }
            return true;
        }

        private Dictionary<string, Tuple<string, bool>> LoadSourceCacheFile()
        {
            FSLogger.DebugC();
            Dictionary<string, Tuple<string, bool>> readMap = new Dictionary<string, Tuple<string, bool>>();

            try
            {
                string jsonStr = null;
                lock (fileLock)
                {
                    using (new CheckTime("CP-B-FILEIO CompSourceLayerCache.LoadSourceCacheFile"))
                    {
                        FileInfo cacheFile = new FileInfo(SORTED_ITEM_LIST_CACHE_PATH);

                        // FileMode.Open throws FileNotFoundException when the file is absent,
                        // which the handler below only logs, leaving an empty result.
                        using (FileStream fs = cacheFile.Open(FileMode.Open))
                        {
                            using (StreamReader sr = new StreamReader(fs))
                            {
                                jsonStr = sr.ReadToEnd();
                            }
                        }
                    }
                }

                // An empty file, or JSON that deserializes to null, leaves readMap as the empty
                // dictionary.
                if (jsonStr?.Length > 0)
                {
                    FSLogger.InfoC("Cache Data : %s1", jsonStr);
                    var tempMap = JsonMap.Deserialize<Dictionary<string, Tuple<string, bool>>>(jsonStr);
                    if (tempMap != null)
                        readMap = tempMap;
                }
            }
            catch (global::System.Security.SecurityException e)
            {
                FSLogger.Exception(e);
                // On access errors the file is removed, so the next load sees a missing file and
                // also starts empty.
                TryToDelete(SORTED_ITEM_LIST_CACHE_PATH);
            }
            catch (global::System.UnauthorizedAccessException e)
            {
                FSLogger.Exception(e);
                TryToDelete(SORTED_ITEM_LIST_CACHE_PATH);
            }
            catch (global::System.IO.FileNotFoundException e)
            {
                FSLogger.InfoC("MESSAGE:%s1", e.Message.ToString());
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

            return readMap;
        }

        /// <summary>
        /// The write runs on a parallel task, so this returns before the file is written.
        /// </summary>
        private void SaveSourceCacheFile()
        {
            FSParallelThread.Task((object o) =>
            {
                FSLogger.DebugC();
                try
                {
                    Dictionary<string, Tuple<string, bool>> itemList = null;
                    // The snapshot is taken when the task runs, not when SaveSourceCacheFile is
                    // called, so it writes the latest cache state.
                    lock(sourceCacheLock)
                    {
                        if (sourceCache != null)
                            itemList = new Dictionary<string, Tuple<string, bool>>(sourceCache);
                    }                    

                    if (itemList == null)
                        return null;

                    FileInfo cacheFile = new FileInfo(SORTED_ITEM_LIST_CACHE_PATH);

                    lock(fileLock)
                    {
                        // FileMode.Create truncates any existing file before the new JSON is
                        // written.
                        using (FileStream fs = cacheFile.Open(FileMode.Create))
                        {
                            using (StreamWriter sw = new StreamWriter(fs))
                            {
                                sw.Write(JsonMap.Serialize(itemList));
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                    // A failed write deletes the file rather than leaving partial JSON behind; the
                    // next load then starts from an empty cache.
                    TryToDelete(SORTED_ITEM_LIST_CACHE_PATH);
                }
                return null;
            });
        }

        /// <summary>
        /// Rebuilds CurrentUSBList from every USB-typed source ID in currentList; non-USB IDs are
        /// skipped.
        /// </summary>
        internal void UpdateCurrentUSBList(List<string> currentList)
        {
            CurrentUSBList.Clear();
            List<string> tempTestUsbList = new List<string>();
            foreach (string id in currentList)
            {
                if (SourceManager.GetInstance().SourceType(id) == Tizen.TV.Service.CoBA.Core.Manager.SourceType.USB)
                {
                    SourceManager.GetInstance().GetSourceInfo(id, out var info);
                    // Sources whose volume name equals LOG_TEST_USB are collected separately and
                    // appended after all other USBs.
                    if (info?.UsbVolumeName == LOG_TEST_USB)
                    {
                        tempTestUsbList.Add(CompSourceCommon.GenerateComponentID(SourceType.USB, id));
                        FSLogger.InfoC("%s1 is test USB (%s2)", info?.UsbDeviceName, id);
                        continue;
                    }
                    CurrentUSBList.Add(CompSourceCommon.GenerateComponentID(SourceType.USB, id));
                }
            }
            CurrentUSBList.AddRange(tempTestUsbList);
        }

        /// <summary>
        /// Reorders itemList in two passes and replaces the caller's reference with a newly built
        /// dictionary; the resulting order is carried by the insertion order of the dictionaries
        /// that ToDictionary builds.
        /// </summary>
        internal void SortSourceItemList(ref Dictionary<string, Tuple<string, bool>> itemList)
        {
            FSLogger.DebugC();
            foreach (var item in itemList)
                FSLogger.InfoC("[B] => %s1 | %s2 | %s3", item.Key, item.Value.Item1, item.Value.Item2 ? "T" : "F");

            // Pass one puts keys missing from CurrentUSBList (index -1) first, then USBs in list
            // order. Pass two puts true entries first, then sorts by Item1's index in
            // Globals.orderingRefTable. Both sorts are stable, so ties keep pass-one order.
            // Example: CurrentUSBList [U2, U1], U1 and U2 true with the same Item1, and A false,
            // gives U2, U1, A.
            Dictionary<string, Tuple<string, bool>> newItemList = new Dictionary<string, Tuple<string, bool>>();

            try
            {
                // (SortOld:업데이트 전 소스순서 -> 신규USB 인식순)
                itemList = itemList
                           .OrderBy(id => CurrentUSBList.IndexOf(id.Key))
                           .ToDictionary(x => x.Key, x => x.Value);

                // (SortDef:신규USB 인식순 -> 기본순서)
                newItemList = itemList
                              .OrderByDescending(id => id.Value.Item2)
                              .ThenBy(id => Globals.orderingRefTable.IndexOf(id.Value.Item1))
                              .ToDictionary(x => x.Key, x => x.Value);
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Exception: %s1", e.Message);
                // If the first pass succeeded, itemList already holds its USB ordering; otherwise
                // it is unchanged.
                newItemList = itemList;
            }

            foreach (var item in newItemList)
                FSLogger.InfoC("[A] => %s1 | %s2 | %s3", item.Key, item.Value.Item1, item.Value.Item2 ? "T" : "F");

            itemList = newItemList;
        }

        /// <summary>
        /// CallerMemberName fills memberName with the calling method's name, so the log shows where
        /// the list came from.
        /// </summary>
        private void PrintItemList(Dictionary<string, Tuple<string, bool>> list, [CallerMemberName] string memberName = "")
        {
            FSLogger.InfoC("Caller : %s1", memberName);
            foreach (KeyValuePair<string, Tuple<string, bool>> pair in list)
            {
                FSLogger.InfoC("  [%s1] [%s2|%s3]", pair.Key, pair.Value.Item1, pair.Value.Item2 ? "T" : "F");
            }
        }

        /// <summary>
        /// Deletion errors are only logged, so callers inside catch blocks cannot throw again from
        /// here.
        /// </summary>
        private void TryToDelete(string filepath)
        {
            try
            {
                FSLogger.InfoC("Try to Delete : [%s1]", filepath);
                FileInfo saveFile = new FileInfo(filepath);
                lock(fileLock)
                {
                    saveFile.Delete();
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Requires sourceCache to be loaded already (via Load or GetSourceCache); on a null cache
        /// ContainsKey throws.
        /// </summary>
        internal void ReplaceSourceCacheItem(string oldKey, KeyValuePair<string, Tuple<string, bool>> keyValuePair)
        {
            lock(sourceCacheLock)
            {
                if (sourceCache.ContainsKey(oldKey))
                {
                    sourceCache.Remove(oldKey);
                }

                // If the new key already exists, its existing value is kept and keyValuePair.Value
                // is dropped.
                if (!sourceCache.ContainsKey(keyValuePair.Key))
                {
                    sourceCache.Add(keyValuePair.Key, keyValuePair.Value);
                }

                // Sorting replaces sourceCache with a new dictionary through ref while the lock is
                // held, so readers never see a half-sorted cache.
                SortSourceItemList(ref sourceCache);
            }
            SaveSourceCacheFile();
        }

        /// <summary>
        /// Callback from FSConfigAdapter; only ServiceProvider changes are acted on, and other keys
        /// are ignored.
        /// </summary>
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            switch (key)
            {
                case FSConfigAdapter.StrKey.ServiceProvider:
                    UpdateServiceProvider(changedValue);
                    break;
                default:
                    break;
            }
        }

        private void UpdateServiceProvider(string serviceProviderInfo)
        {
            // Reset to true first, so null, empty or unparsable input leaves the service provider
            // on.
            IsServiceProviderOn = true;
            if (!String.IsNullOrEmpty(serviceProviderInfo))
            {
                try
                {
                    using (JsonMap jsonMap = new JsonMap())
                    {
                        jsonMap.Parse(serviceProviderInfo);

                        JsonMapNode enableNode = (JsonMapNode)jsonMap.GetNode("int_item_enable");
                        if (jsonMap.GetValueInt(enableNode) == 0)
                        {
                            IsServiceProviderOn = false;
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("parse error - %s1",e.Message);
                }

            }
        }
    }
}
