/*
 * Keeps a disk cache of HTTP response bodies keyed by a caller-supplied cache key, with an
 * in-memory map from each key to its ETag and use count. UpdateResponseCache adds or replaces an
 * entry, evicts the least-used other entry once more than 50 are held, writes the
 * Deflate-compressed body to its own file and rewrites the JSON index. GetETag and GetResponseBody
 * read entries back and raise their use count. At construction, Initialize rebuilds the map from
 * the index and deletes body files it does not name. cacheLock guards the map, and the static
 * indexFileLock serializes access to the index file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Tizen.TV.Service.CoBA.Common.HttpRequest
{
    internal class ETagManager : Singleton<ETagManager>
    {

        /// <summary>
        /// One map entry, serialized into the index by JsonMap; eTag also names the body file, and
        /// useCount decides eviction.
        /// </summary>
        private class CacheInfo
        {
            public string eTag { get; set; } = null;
            /// <summary>
            /// Only ever incremented; the entry with the lowest count is the eviction candidate.
            /// </summary>
            public int useCount { get; set; } = 0;
        }

        const string FOLDER = "ETagCache/";
        const string PREFIX = ".ETagCache.";
        const string INDEX = ".ETagCacheIndex";
        /// <summary>
        /// Eviction runs when the count exceeds this, removing at most one entry per update.
        /// </summary>
        const int MAX_CACHE = 50;

        private string CACHE_FOLDER_PATH
        {
            get { return DATA_PATH + FOLDER; }
        }

        /// <summary>
        /// For an entry with ETag "a/b" the body file is DATA_PATH + "ETagCache/.ETagCache.a.b";
        /// slashes become dots so an ETag cannot name a subfolder.
        /// </summary>
        private string CACHE_PATH
        {
            get { return this.CACHE_FOLDER_PATH + PREFIX; }
        }

        private string CACHE_INDEX_PATH
        {
            // The index sits in the data folder itself, beside the cache folder rather than inside
            // it.
            get { return DATA_PATH + INDEX; }
        }

        /// <summary>
        /// When there is no current application this is null, and the concatenations above then
        /// yield relative paths such as "ETagCache/".
        /// </summary>
        string DATA_PATH = Tizen.Applications.Application.Current?.DirectoryInfo.Data;
        Dictionary<string, CacheInfo> cacheList = new Dictionary<string, CacheInfo>();
        object cacheLock = new object();
        static object indexFileLock = new object();

        private ETagManager()
        {
            Initialize();
        }

        ~ETagManager()
        {
        }

        /// <summary>
        /// Succeeds only if the key is known, its ETag is non-empty and the body file exists. A
        /// missing file drops the key from the map, though the index file keeps it until the next
        /// rewrite.
        /// </summary>
        public bool GetETag(string cachekey, out string eTag)
        {
            eTag = "";
            lock (cacheLock)
            {
                if (cacheList.ContainsKey(cachekey))
                {
                    eTag = cacheList[cachekey].eTag;
                    if (string.IsNullOrEmpty(eTag))
                    {
                        FSLogger.InfoC("[%s1] Get eTag fail!", cachekey);
                        return false;
                    }
                    if (File.Exists(CACHE_PATH + eTag.Replace('/', '.')))
                    {
                        cacheList[cachekey].useCount++;
                        FSLogger.InfoC("[%s1] Get eTag success --> %s2", cachekey, eTag);
                        return true;
                    }
                    FSLogger.InfoC("[%s1] Cache file not exist! remove cache key", cachekey);
                    cacheList.Remove(cachekey);
                }
            }
            FSLogger.InfoC("[%s1] Get eTag fail!", cachekey);
            return false;
        }
        /// <summary>
        /// An empty or unreadable body counts as a miss; a non-empty body means GetCacheFileName
        /// found the key, so the use count can be raised.
        /// </summary>
        public bool GetResponseBody(string cacheKey, out string response)
        {
            response = this.LoadCache(cacheKey);
            if (string.IsNullOrEmpty(response))
            {
                FSLogger.InfoC("[%s1] Get response body fail!", cacheKey);
                return false;
            }
            else
            {
                FSLogger.InfoC("[%s1] Get response body success!", cacheKey);
                lock (cacheLock)
                {
                    cacheList[cacheKey].useCount++;
                }
                return true;
            }

        }
        /// <summary>
        /// A new key, a changed ETag or an empty ETag marks the entry as changed. Only a changed
        /// entry has its body written and the index rewritten; a repeated non-empty ETag leaves the
        /// stored body as it is.
        /// </summary>
        public void UpdateResponseCache(string cachekey, string eTag, string responseData)
        {
            FSLogger.DebugC("[%s1]", cachekey);
            bool listChanged = false;
            lock (cacheLock)
            {
                if (!cacheList.ContainsKey(cachekey))
                {
                    listChanged = true;
                    CacheInfo cacheInfo = new CacheInfo();
                    cacheInfo.eTag = eTag;
                    cacheList.Add(cachekey, cacheInfo);
                }
                else if (cacheList[cachekey].eTag != eTag || string.IsNullOrEmpty(eTag))
                {
                    listChanged = true;
                    // Must run before the ETag is replaced, because GetCacheFileName derives the
                    // old file name from the stored ETag.
                    RemoveCacheFile(cachekey);
                    cacheList[cachekey].eTag = eTag;
                }

                // Scans every entry except the one just updated and keeps the lowest use count,
                // stopping at the first zero. With counts A:3, B:1, C:0 it picks C and stops; ties
                // keep the earlier entry because the comparison is strict.
                if (cacheList.Count > MAX_CACHE)
                {
                    string key = "";
                    int count = -1;
                    foreach (KeyValuePair<string, CacheInfo> item in cacheList)
                    {
                        if (string.Equals(item.Key, cachekey)) continue;
                        if ((count == -1) || (count > item.Value.useCount))
                        {
                            key = item.Key;
                            count = item.Value.useCount;
                        }
                        if (count == 0) break;
                    }
                    // The entry leaves the map only if deleting its file did not throw.
                    if (RemoveCacheFile(key))
                    {
                        cacheList.Remove(key);
                    }
                }
                if (listChanged)
                {
                    FSLogger.InfoC("Update. cachekey: %s1, eTag: %s2", cachekey, eTag);
                    bool ret = SaveCacheFile(cachekey, eTag, responseData);
                    if (!ret)
                    {
                        FSLogger.ErrorC("Failed to update. cachekey: %s1, eTag: %s2 ", cachekey, eTag);
                        string fileName;
                        // After a failed write the entry is dropped only when no body file exists,
                        // so no map entry is left pointing at a missing file.
                        if (GetCacheFileName(cachekey, out fileName) && !File.Exists(CACHE_PATH + fileName))
                        {
                            cacheList.Remove(cachekey);
                        }
                    }
                    UpdateIndex();
                }
            }
        }
        /// <summary>
        /// Uses the ETag with slashes turned into dots, falling back to the key when the ETag is
        /// empty; key "api/list" with no ETag gives "api.list". Returns false for an unknown key.
        /// Nested locking from UpdateResponseCache is fine because C# locks are reentrant.
        /// </summary>
        private bool GetCacheFileName(string cacheKey, out string fileName)
        {
            fileName = "";
            lock (cacheLock)
            {
                CacheInfo cacheInfo;
                if (cacheList.ContainsKey(cacheKey) && cacheList.TryGetValue(cacheKey, out cacheInfo))
                {
                    fileName = cacheInfo.eTag?.Replace('/', '.');
                    if (string.IsNullOrEmpty(fileName))
                    {
                        fileName = cacheKey.Replace('/', '.');
                    }
                }
            }
            FSLogger.InfoC("fileName: %s1", fileName);
            return !string.IsNullOrEmpty(fileName);
        }
        /// <summary>
        /// True when a name was resolved and File.Delete did not throw.
        /// </summary>
        private bool RemoveCacheFile(string cacheKey)
        {
            try
            {
                bool isValid;
                string fileName;
                isValid = GetCacheFileName(cacheKey, out fileName);
                if (isValid)
                {
                    FSLogger.InfoC("Delete %s1%s2", CACHE_PATH, fileName);
                    File.Delete(CACHE_PATH + fileName);
                    return true;
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }
            return false;
        }
        private bool SaveCacheFile(string cacheKey, string eTag, string responseData)
        {
            FSLogger.DebugC("SaveCacheFile");
            try
            {
                string fileName;
                if (GetCacheFileName(cacheKey, out fileName))
                {
                    FSLogger.InfoC("CacheFile :  %s1%s2", CACHE_PATH, fileName);
                    // FileMode.Create truncates any earlier body. WriteLine appends a newline,
                    // which LoadCache returns as part of the body.
                    using (FileStream fileStream = File.Open(CACHE_PATH + fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                    using (DeflateStream deflateStream = new DeflateStream(fileStream, CompressionMode.Compress))
                    using (StreamWriter sw = new StreamWriter(deflateStream))
                    {
                        sw.WriteLine(responseData);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }
            return false;
        }

        /// <summary>
        /// Returns an empty string on an unknown key or any read error. A missing file also removes
        /// the key from the map.
        /// </summary>
        private string LoadCache(string cacheKey)
        {
            FSLogger.DebugC("LoadCache");
            string response = "";
            try
            {
                string fileName;
                if (GetCacheFileName(cacheKey, out fileName))
                {
                    FSLogger.InfoC("CacheFile :  %s1%s2", CACHE_PATH, fileName);
                    using (FileStream fileStream = File.Open(CACHE_PATH + fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    using (DeflateStream deflateStream = new DeflateStream(fileStream, CompressionMode.Decompress))
                    using (StreamReader reader = new StreamReader(deflateStream))
                    {
                        response = reader.ReadToEnd().ToString();
                    }
                }
            }
            catch (FileNotFoundException ex)
            {
                FSLogger.Error(ex);
                lock (cacheLock)
                {
                    cacheList.Remove(cacheKey);
                }
                FSLogger.InfoC("[%s1] Cache file not exist! remove cache key", cacheKey);
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }
            return response;
        }

        /// <summary>
        /// Rebuilds the map in the order: ensure the folder exists, list body files, read the
        /// index, then keep only entries whose file exists and delete files that no entry claims.
        /// </summary>
        private void Initialize()
        {
            FSLogger.DebugC("Initialize");

            string[] fileArray = null;
            try
            {
                lock (cacheLock)
                {
                    cacheList.Clear();
                }

                if (!Directory.Exists(CACHE_FOLDER_PATH))
                {
                    FSLogger.DebugC("CreateDirectory: %s1", CACHE_FOLDER_PATH);
                    Directory.CreateDirectory(CACHE_FOLDER_PATH);
                }

                fileArray = Directory.GetFiles(CACHE_FOLDER_PATH, ".ETagCache.*");
                // With no body files, the map stays empty, and the ".1" and ".2" companions of the
                // index path are deleted.
                if (fileArray.Length == 0)
                {
                    lock (indexFileLock)
                    {
                        FSLogger.DebugC("Delete: %s1", CACHE_INDEX_PATH);
                        File.Delete(CACHE_INDEX_PATH + ".1");
                        File.Delete(CACHE_INDEX_PATH + ".2");
                    }
                    return;
                }
                string response = "";
                Dictionary<string, CacheInfo> newList = new Dictionary<string, CacheInfo>();
                lock (indexFileLock)
                {
                    // A missing index throws FileNotFoundException, handled below by deleting
                    // every body file.
                    using (FSStreamReader reader = new FSStreamReader(CACHE_INDEX_PATH))
                    {
                        response = reader.ReadToEnd().ToString();
                        newList = JsonMap.Deserialize<Dictionary<string, CacheInfo>>(response);
                    }
                }
                // An index that deserializes to null leaves no way to match files, so all body
                // files are removed.
                if (newList == null)
                {
                    FSLogger.DebugC("newList is null");
                    foreach (string file in fileArray)
                    {
                        File.Delete(file);
                    }
                    return;

                }
                // Each listed file starts unclaimed and becomes true when an index entry maps to
                // it.
                Dictionary<string, bool> listTemp = new Dictionary<string, bool>();
                for (int i = 0; i < fileArray.Length; ++i)
                {
                    listTemp.Add(fileArray[i], false);
                }

                lock (cacheLock)
                {
                    cacheList.Clear();
                    foreach (KeyValuePair<string, CacheInfo> item in newList)
                    {
                        // Same naming rule as GetCacheFileName, so claimed paths match the full
                        // paths Directory.GetFiles returns.
                        string fileName = string.IsNullOrEmpty(item.Value.eTag) ? item.Key.Replace('/', '.') : item.Value.eTag.Replace('/', '.');
                        FSLogger.DebugC("fileName: %s1", fileName);
                        bool isValid;
                        // Index entries whose body file is gone are not loaded.
                        if (listTemp.TryGetValue(this.CACHE_PATH + fileName, out isValid))
                        {
                            cacheList.Add(item.Key, item.Value);
                            listTemp[this.CACHE_PATH + fileName] = true;
                        }
                    }
                }
                // Files no index entry claimed are deleted.
                foreach (KeyValuePair<string, bool> item in listTemp)
                {
                    if (!item.Value)
                    {
                        FSLogger.DebugC("Delete %s1", item.Key);
                        File.Delete(item.Key);
                    }
                }
            }
            catch (FileNotFoundException ex)
            {
                FSLogger.Error(ex);
                if (fileArray != null)
                {
                    foreach (string file in fileArray)
                    {
                        File.Delete(file);
                    }
                }
                lock (cacheLock)
                {
                    cacheList.Clear();
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }
        }

        /// <summary>
        /// Serializes the map under cacheLock, then writes it under indexFileLock;
        /// UpdateResponseCache calls this while holding cacheLock, so those locks are taken in that
        /// order.
        /// </summary>
        private void UpdateIndex()
        {
            FSLogger.DebugC("UpdateIndex");
            try
            {
                string response = "";
                lock (cacheLock)
                {
                    response = JsonMap.Serialize(cacheList);
                }
                lock (indexFileLock)
                {
                    using (FSStreamWriter writer = new FSStreamWriter(CACHE_INDEX_PATH))
                    {
                        writer.WriteLine(response);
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
