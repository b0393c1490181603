/*
 * Keeps an in-memory copy of a value stored as JSON in a file under the data path, loading it once
 * on construction and rebuilding it on demand on a background thread. A caller-supplied build
 * delegate produces fresh data. Each successful rebuild replaces the held value, writes it back to
 * the file and passes it to the notify delegate, which also receives the value after a successful
 * load. UpdateCacheAsync and UpdateCacheFunc share autoLock, cacheUpdateThread and
 * retryUpdateCache so that only one rebuild runs at a time. Requests that arrive during a run
 * collapse into a single follow-up run.
 */
using System;
using System.Threading;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    internal class JsonFileCache<DataType> where DataType : new()
    {
        public delegate DataType BuildFunc();
        public delegate void NotifyFunc(DataType data);

        private string path = null;
        /// <summary>
        /// For a reference type this stays null until Load or Sync succeeds, so Data can return
        /// null before then.
        /// </summary>
        private DataType data = default(DataType);
        private BuildFunc fn_Build = null;
        private NotifyFunc fn_Notify = null;
        private object autoLock = new object();
        private Thread cacheUpdateThread = null;
        /// <summary>
        /// Set when a request arrives while a rebuild is running. The finishing thread consumes it
        /// and starts exactly one more run, however many requests came in meanwhile.
        /// </summary>
        private bool retryUpdateCache = false;

        public JsonFileCache(string fileName ,BuildFunc build, NotifyFunc notify)
        {
            this.path = DB.PATH_DATA + fileName;
            this.fn_Build = build;
            this.fn_Notify = notify;
            // Load runs synchronously, so notify can fire before the constructor returns. A
            // missing or unreadable file is only logged, and data keeps its default.
            this.Load();
        }

        private void Load()
        {
            using (CheckTime log = new CheckTime("Load [" + path + "]", "Load"))
            {
                try
                {
                    string json = null;
                    using (FSStreamReader stream = new FSStreamReader(path))
                    {
                        json = stream.ReadToEnd();
                    }
                    DataType newData = JsonMap.Deserialize<DataType>(json, null);
                    // A null result keeps the previous value and skips notification.
                    if(newData != null)
                    {
                        this.data = newData;

                        fn_Notify?.Invoke(data);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Can't load CacheFile. %s1", s1: e.Message);
                }
            }
        }

        private void Save()
        {
            using (CheckTime log = new CheckTime("Save [" + path + "]", "Save"))
            {
                try
                {
                    using (FSStreamWriter stream = new FSStreamWriter(path))
                    {
                        string json = JsonMap.Serialize(this.data, null);
                        stream.WriteLine(json);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Can't save CacheFile. %s1", s1: e.Message);
                }

            }
        }

        private void Sync()
        {
            using (CheckTime log = new CheckTime("Sync [" + path + "]", "Sync"))
            {
                try
                {
                    // Without a build delegate, updates neither change the data nor rewrite the
                    // file.
                    if (fn_Build == null)
                        return;

                    DataType newData = fn_Build();

                    if(newData != null)
                    {
                        this.data = newData;

                        // Saving before notifying means the file already matches what listeners
                        // receive. A failed Save is logged inside Save, and notify still runs.
                        Save();

                        fn_Notify?.Invoke(data);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Can't save CacheFile. %s1", s1: e.Message);
                }
            }
        }

        private void UpdateCacheFunc()
        {
            FSThread.SetName("FSJsonCache");
            Sync();
            // Clearing the thread and checking the retry flag under the same lock as
            // UpdateCacheAsync means a request racing with this run's end is either picked up here
            // or starts its own thread, never dropped.
            lock (autoLock)
            {
                cacheUpdateThread = null;
                if (retryUpdateCache)
                {
                    FSLogger.InfoC("Restart UpdateCacheThread [%s1]", s1: path);
                    retryUpdateCache = false;
                    cacheUpdateThread = new Thread(UpdateCacheFunc);
                    cacheUpdateThread.IsBackground = true;
                    cacheUpdateThread.Start();
                }
            }
        }

        public void UpdateCacheAsync()
        {
            lock (autoLock)
            {
                if (cacheUpdateThread == null)
                {
                    FSLogger.InfoC("Start UpdateCacheThread [%s1]", s1: path);
                    retryUpdateCache = false;
                    cacheUpdateThread = new Thread(UpdateCacheFunc);
                    cacheUpdateThread.IsBackground = true;
                    cacheUpdateThread.Start();
                }
                else
                {
                    FSLogger.InfoC("UpdateCacheThread is currently running.");
                    retryUpdateCache = true;
                }
            }
        }

        /// <summary>
        /// Returns the current reference without locking, so a concurrent Sync may replace it right
        /// afterwards.
        /// </summary>
        public DataType Data()
        {
            return this.data;
        }
    }
}
