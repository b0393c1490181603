/*
 * Caches the pixel width and height of images keyed by path, measures an image only when its path
 * is not yet cached, and saves the cache to a single file. The cache is loaded once, when the
 * shared instance is created. Each change restarts a one-shot 60-second timer, so the file is
 * written only after a minute without changes, on a background task, from a copy of the cache.
 * Each new entry carries a group number from 0 to 15, with up to 100 entries per group. Once 1600
 * entries exist, the oldest group is evicted to make room.
 */
using Tizen.NUI;
using System.Collections.Generic;
using System.Text.Json;
using System.IO;
using Tizen.TV.Service.CoBA.Common;
using System;
using System.Globalization; 

namespace Tizen.TV.Service.ViewPlugin.Common
{
    public class SizeManager
    {
        /// <summary>
        /// Joined to DB.PATH_DATA. The file holds one line: the current group as two digits,
        /// followed by the cache as JSON.
        /// </summary>
        static readonly string filename = ".imageSize";
        static readonly int maxItemIndex = 100;
        static readonly int maxGruopIndex = 16;
        static readonly int totalCount = maxItemIndex * maxGruopIndex;
        /// <summary>
        /// One-shot timer that drives the deferred save; it is created in the constructor.
        /// </summary>
        Timer saveTimer = null;
        /// <summary>
        /// Group given to new entries. It advances each time the cache size reaches a further
        /// multiple of 100, and wraps from 15 back to 0.
        /// </summary>
        int currentGroup = 0;
        /// <summary>
        /// Set after a failed write. While it is set, changes no longer restart the save timer.
        /// </summary>
        bool ioError = false;
        Dictionary<string, Size> dictionary = new Dictionary<string, Size>();

        /// <summary>
        /// Any failure, including a missing file, resets the group to 0. The cache is replaced only
        /// when deserialization yields a non-null dictionary.
        /// </summary>
        void LoadData()
        {
            FSLogger.DebugC("LoadData");
            FileInfo file = new FileInfo(DB.PATH_DATA + filename);
            try
            {
                using (FileStream fs = file.Open(FileMode.Open))
                using (StreamReader reader = new StreamReader(fs))
                {
                    string jsonGroup = reader.ReadLine();
                    // Relies on the D2 prefix written by SaveData; for example, "07{...}" gives
                    // group 7.
                    string num = jsonGroup.Substring(0, 2);
                    currentGroup = int.Parse(num, NumberStyles.Any, CultureInfo.InvariantCulture);

                    string json = jsonGroup.Substring(2);
                    var tmp = JsonSerializer.Deserialize<Dictionary<string, Size>>(json);
                    if (tmp != null)
                    {
                        dictionary = tmp;
                    }
                    FSLogger.DebugC("CurrentGroup : %d1w, dictionary.count : %d2", currentGroup, dictionary.Count);
                }
            }
            catch (Exception e)
            {
                currentGroup = 0;
                FSLogger.DebugC("File not found : %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, e.Message);
            }
        }

        /// <summary>
        /// The copy is taken on the calling thread, so later SetSize calls cannot change what the
        /// background task serializes. The group number is still read when the task runs.
        /// </summary>
        void SaveData()
        {
            // for async file saving
            Dictionary<string, Size> saveData = new Dictionary<string, Size>(dictionary);
            FSParallelThread.Task(o =>
            {
                FileInfo file = new FileInfo(DB.PATH_DATA + filename);
                // Deleting first means the file is written from empty; OpenOrCreate alone would
                // leave the trailing bytes of a longer earlier file.
                file.Delete();
                try
                {
                    using (FileStream fs = file.Open(FileMode.OpenOrCreate))
                    using (StreamWriter writer = new StreamWriter(fs))
                    {
                        var json = currentGroup.ToString("D2") + JsonSerializer.Serialize(saveData);
                        FSLogger.DebugC("currentGroup.ToString() : %d1, dictionary.count %d2", currentGroup, saveData.Count);
                        writer.WriteLine(json);
                    }
                }
                catch (IOException e)
                {
                    ioError = true;
                    FSLogger.Error(e);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                return null;
            }, null, false, 5000);
        }

        /// <summary>
        /// One cache entry. JsonSerializer reads and writes its public properties. The group
        /// property records the 100-entry group the entry joined, and eviction uses it.
        /// </summary>
        class Size
        {
            public int width { get; set; }
            public int height { get; set; }
            public int group { get; set; }
            public Size()
            {
            }
            public Size(int w, int h, int g)
            {
                group = g;
                width = w;
                height = h;
            }
        }

        bool GetSize(string url, out int width, out int height)
        {
            if (!dictionary.ContainsKey(url))
            {
                width = height = -1;
                return false;
            }
            Size size = dictionary[url];
            width = size.width;
            height = size.height;

            return true;
        }

        /// <summary>
        /// The timer is stopped here and started again at the end, so every change restarts the
        /// 60-second wait and a burst of updates leads to one save.
        /// </summary>
        void SetSize(string url, int width, int height)
        {
            if (saveTimer != null)
            {
                if (saveTimer.IsRunning())
                {
                    saveTimer.Stop();
                }
            }

            if (!dictionary.ContainsKey(url))
            {
                int count = dictionary.Count;
                // A new entry that would begin a new block of 100 advances the group; for example,
                // with 200 entries cached the group moves from 1 to 2.
                if ((count % maxItemIndex) == 0 && count != 0)
                {
                    currentGroup = ++currentGroup % maxGruopIndex;

                    // When the cache is full at 1600, the group just advanced to is the oldest. Up
                    // to 100 of its entries are removed before the new entry joins it; for
                    // example, group 15 wraps to 0 and group 0's entries are dropped.
                    if (count == totalCount)
                    {
                        int cnt = 0;
                        var removeKey = new List<string>();
                        foreach (var item in dictionary)
                        {
                            if (item.Value.group == currentGroup)
                            {
                                removeKey.Add(item.Key);
                                ++cnt;
                                if (cnt == maxItemIndex)
                                    break;
                            }
                        }
                        if (removeKey.Count > 0)
                        {
                            foreach (var key in removeKey)
                            {
                                dictionary.Remove(key);
                            }
                        }
                        FSLogger.DebugC("Remove (Gruop(%d1), Item(%d2))", currentGroup, cnt);
                    }
                }

                // If eviction removed nothing, the count is still at capacity, so the whole cache
                // is cleared and grouping restarts at 0.
                if (dictionary.Count >= totalCount)
                {
                    FSLogger.DebugC("Dictionary OverFlow !!!");
                    dictionary.Clear();
                    currentGroup = 0;
                }
                Size size = new Size(width, height, currentGroup);
                dictionary[url] = size;
                FSLogger.DebugC("Add (group : %d1)%s1", currentGroup, 9999999L, 9999999L, 9999999L, 9999999L, url);
            }
            else
            {
                // An existing path keeps its original group, so updating it does not protect it
                // from eviction.
                dictionary[url].width = width;
                dictionary[url].height = height;
                FSLogger.DebugC("Update (group : %d1)%s1", currentGroup, 9999999L, 9999999L, 9999999L, 9999999L, url);
            }

            if (saveTimer != null && !ioError)
            {
                saveTimer.Start();
            }
        }

        /// <summary>
        /// A reported failure stores -2 by -2, and a missing file or directory stores -1 by -1, so
        /// the path is not measured again. Any other exception stores nothing and returns false.
        /// </summary>
        bool AnalyzeImageSize(string url)
        {
            try
            {
                if (ImageInfo.GetImageSize(url, out int width, out int height))
                {
                    SetSize(url, width, height);
                    return true;
                }
                SetSize(url, -2, -2);
                FSLogger.ErrorC("Failed to analyze image size for %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, url);
            }
            catch (DirectoryNotFoundException e)
            {
                SetSize(url, -1, -1);
                FSLogger.ErrorC("Failed to analyze image size for %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, url);
                FSLogger.Error(e);
            }
            catch (FileNotFoundException e)
            {
                SetSize(url, -1, -1);
                FSLogger.ErrorC("Failed to analyze image size for %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, url);
                FSLogger.Error(e);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return false;
        }

        /// <summary>
        /// Get image width and height in the buffer.
        /// </summary>
        /// <param name="url">image path</param>
        /// <param name="width">image width</param>
        /// <param name="height">image height</param>
        public bool GetImageSize(string url, out int width, out int height)
        {
            // A miss triggers measurement, which usually caches a result, including the negative
            // markers. Callers can therefore get true together with sizes of -1 or -2.
            if (!dictionary.ContainsKey(url))
            {
                AnalyzeImageSize(url);
            }
            if (dictionary.ContainsKey(url))
            {
                width = dictionary[url].width;
                height = dictionary[url].height;
                FSLogger.DebugC("%s1: %d1X%d2", width, height, 9999999L, 9999999L, 9999999L, url);
                return true;
            }
            // Reached only when measurement threw an exception other than a missing file or
            // directory, so nothing was cached.
            width = height = 0;
            return false;
        }

        /// <summary>
        /// Set image width and height on the buffer.
        /// </summary>
        /// <param name="url">image path</param>
        /// <param name="width">image width</param>
        /// <param name="height">image height</param>
        public void SetImageSize(string url, int width, int height)
        {
            SetSize(url, width, height);
        }

        /// <summary>
        /// Returning false stops the timer after this tick, so each Start in SetSize leads to at
        /// most one save.
        /// </summary>
        bool SaveTimerTick(object source, Timer.TickEventArgs e)
        {
            FSLogger.DebugC("saveData");
            SaveData();
            // don't use timer repeatManager
            return false;
        }

        static SizeManager instance = null;
        private SizeManager()
        {
            LoadData();
            if (saveTimer == null)
            {
                // The interval is in milliseconds, so the save runs 60 seconds after the last
                // change.
                saveTimer = new Timer(60000);
                saveTimer.Tick += SaveTimerTick;
            }
        }

        /// <summary>
        /// Finalization releases the timer and queues one last save of the current cache.
        /// </summary>
        ~SizeManager()
        {
            if (saveTimer != null)
            {
                saveTimer.Stop();
                saveTimer.Tick -= SaveTimerTick;
                saveTimer.Dispose();
            }
            SaveData();
        }

        /// <summary>
        /// The first call creates the instance, which loads the file; later calls return that same
        /// object.
        /// </summary>
        public static SizeManager GetInstance()
        {
            if (instance == null)
            {
                instance = new SizeManager();
            }
            return instance;
        }
    }
}
