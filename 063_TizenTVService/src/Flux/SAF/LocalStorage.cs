/*
 * Keeps string key/value pairs in a memory dictionary and mirrors them to a file as one line of
 * JSON followed by the marker "SAFEND". Init must come first: it binds the instance to a path, and
 * a static map keyed by path lets a later instance on the same path reuse the dictionary already
 * loaded, while a new path is read through ReadCache. SetItem, Clear and RemoveItem of an existing
 * key rewrite the whole file; GetItem reads only memory. Instances on one path share a single
 * dictionary object, so each sees the others' changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace Tizen.TV.Service.Flux.SAF
{
    public class LocalStorage
    {
        /// <summary>
        /// Replaced during Init by the shared dictionary or by the parsed file; before Init,
        /// changes stay in memory only because WriteCache returns when no path is set.
        /// </summary>
        Dictionary<string, string> memoryCache = new Dictionary<string, string>();

        private string cachePath;

        /// <summary>
        /// Written after the JSON and checked on read; a first line that does not end with it is
        /// discarded and storage starts empty.
        /// </summary>
        private string validEnd = "SAFEND";

        /// <summary>
        /// Static, so shared by every instance in the process; once a path is registered, Init on
        /// that path reuses its dictionary instead of rereading the file.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> fileMemCacheMap = new Dictionary<string, Dictionary<string, string>>();

        public LocalStorage()
        {

        }

        /*
        * init local storage by the path of the file that stores the localstorage items 
        *
        * @return nothing
        */
        public void Init(string path)
        {
            SAFLogger.Log("[LocalStorage]init");
            this.cachePath = path; 
            if(fileMemCacheMap.ContainsKey(path))
            {
                SAFLogger.Log(path + " has been inited, get the memorycache");
                fileMemCacheMap.TryGetValue(path, out this.memoryCache);
            }
            else
            {
                SAFLogger.Log(path + " is not init, readcache to init memoryCache");
                ReadCache();
            }
        }

        private void WriteCache()
        {
            if (String.IsNullOrEmpty(cachePath))
            {
                SAFLogger.Log(" cachePath is null, return");
                return;
            }
            try
            {
                // OpenOrCreate keeps any existing bytes past what is written now, but ReadCache
                // reads only the first line, which ends at the newline WriteLine adds.
                FileStream fs = File.Open(cachePath,FileMode.OpenOrCreate);
                StreamWriter sw = new StreamWriter(fs);
                string content = JsonHelper.Convert2Json(memoryCache);
                // Example: a dictionary holding a=1 is written as {"a":"1"}SAFEND followed by a
                // newline.
                content += validEnd;
                sw.WriteLine(content);
                // Disposing the writer flushes its buffered text and also closes the FileStream
                // beneath it.
                sw.Dispose();
                return;
            }
            catch (IOException e)
            {
                SAFLogger.Log("WriteCache exception = " + e.Message);
            }
        }

        private void ReadCache()
        {
            if (String.IsNullOrEmpty(cachePath))
            {
                SAFLogger.Log(" cachePath is null, return");
                return;
            }
            try
            {
                if(File.Exists(cachePath))
                {
                    SAFLogger.Log(cachePath + " exists");
                } else
                {
                    SAFLogger.Log(cachePath + " not exists");
                }
                // OpenOrCreate makes an empty file when none exists, so ReadLine returns null and
                // the cache is cleared below.
                FileStream fs = File.Open(cachePath, FileMode.OpenOrCreate);
                StreamReader sr = new StreamReader(fs);
                string localJson = sr.ReadLine();
                SAFLogger.Log("localJson 444 : " + localJson);
                if (localJson != null && localJson.Length > 0 && isValidString(localJson))
                {
                    SAFLogger.Log("LocalJson is valid end, remove the valid end string first, this.validEnd.ToCharArray() = " + this.validEnd.ToCharArray());
                    // TrimEnd strips any trailing characters from the set S,A,F,E,N,D, not the
                    // exact suffix; it stops at the closing brace, so {"a":"1"}SAFEND becomes
                    // {"a":"1"}.
                    localJson = localJson.TrimEnd(validEnd.ToCharArray());
                    // Assigns a new dictionary object, which is the one registered in the map
                    // below.
                    this.memoryCache = JsonHelper.ParseJson<Dictionary<string, string>>(localJson);
                    SAFLogger.Log("************** Dictionary read start ************");
                    foreach (KeyValuePair<string, string> keyValuePair in this.memoryCache)
                    {
                        SAFLogger.Log("Key: " + keyValuePair.Key + "; Value: " + keyValuePair.Value);
                    }
                    SAFLogger.Log("************** Dictionary read end **************");
                } else
                {
                    SAFLogger.Log("the content json string is null or is not valid");
                    this.memoryCache.Clear();
                }
                sr.Dispose();

                // Registered even when the file was empty or invalid, so later Init calls on this
                // path share this dictionary without reading the file again.
                fileMemCacheMap[cachePath] = this.memoryCache;
                return;
            }
            catch (IOException e)
            {
                SAFLogger.Log("ReadCache exception = " + e.Message);
            }
        }

        /*
        * set storage item
        *
        * @return nothing
        */
        public void SetItem(string key,string value)
        {
            if(this.memoryCache.ContainsKey(key))
            {
                this.memoryCache[key] = value;
            } else
            {
                this.memoryCache.Add(key,value);
            }
            // The whole dictionary is serialized on every change, so each write grows with the
            // number of stored items.
            WriteCache();
        }

        /*
        * get storage item
        *
        * @return string string 
        */
        public Object GetItem(string key)
        {
            // A missing key yields an empty string rather than null, so it cannot be told apart
            // from a key stored with an empty value.
            if (this.memoryCache.ContainsKey(key))
            {
                return this.memoryCache[key];
            } else { 
                return "";
            }
        }

        /*
        * remove storage item
        *
        * @return nothing
        */
        public void RemoveItem(string key)
        {
            // Removing an absent key leaves the file untouched.
            if (this.memoryCache.ContainsKey(key))
            {
                this.memoryCache.Remove(key);
                WriteCache();
            }
            else
            {
            }
        }

        /*
        * clear all storage items
        *
        * @return nothing
        */
        public void Clear()
        {
            SAFLogger.Log("[LocalStorage]clear all");
            memoryCache.Clear();
            WriteCache();
        }

        private bool isValidString(string content)
        {
            bool result = false;
            result = content.EndsWith(this.validEnd);
            SAFLogger.Log("[LocalStorage]is end of '" + this.validEnd + "' = " + result);
            return result;
        }

    }
}
