/*
 * Caches a width, height and Shape per string id, and persists the cache to a file under
 * DB.PATH_DATA. The data is loaded once when GetInstance first builds the object. Each SetShape
 * call restarts a one-minute timer, so the file is written after a quiet minute and again from the
 * finalizer. Entries are tagged with a rotating group number, so the cache can reclaim space one
 * group at a time. The file holds one line: the current group as two digits, followed by the
 * dictionary as JSON.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    public class ShapeManager
    {
        public enum Shape
        {
            None,
            Rect,
            RoundRect,
            Function
        }

        /// <summary>
        /// Serialized through System.Text.Json, so the property names are the JSON keys and the
        /// parameterless constructor is used when reading the file back.
        /// </summary>
        private class Info
        {
            public int group { get; set; }
            public int width { get; set; }
            public int height { get; set; }

            public Shape shape { get; set; } = Shape.None;

            public Info()
            {
            }

            public Info(int g, int w, int h, Shape shape = Shape.None)
            {
                group = g;
                this.shape = shape;
                width = w;
                height = h;
            }

            public void Update(int w, int h, Shape shape = Shape.None)
            {
                width = w;
                height = h;
                this.shape = shape;
            }
        }

        private Timer saveTimer = null;
        private static readonly string filename = ".shapeInfo";
        /// <summary>
        /// Entries added per group before the group number advances. With 32 groups, totalCount is
        /// 6400 entries.
        /// </summary>
        private static readonly int maxItemIndex = 200;
        private static readonly int maxGruopIndex = 32;
        private static readonly int totalCount = maxItemIndex * maxGruopIndex;
        private static ShapeManager instance = null;
        private int currentGroup = 0;
        private Dictionary<string, Info> dicInfo = new Dictionary<string, Info>();
        private void LoadData()
        {
            FSLogger.DebugC("LoadData");
            FileInfo fileInfo = new FileInfo(DB.PATH_DATA + filename);
            try
            {
                // Any failure here, whether a missing file, an empty or short line, or bad JSON,
                // is caught below. That resets the group to 0 and leaves the cache empty.
                using (FileStream stream = fileInfo.Open(FileMode.Open))
                using (TextReader tr = new StreamReader(stream))
                {
                    var str = tr.ReadLine();

                    // str : 00{"id":{"group" : 0 , "whidth": , "height":}}
                    var tempString = str.Substring(0, 2);     // 00
                    // The first two characters hold the current group. SaveData writes it with
                    // "D2", for example group 7 as "07", and values stay below 32.
                    currentGroup = int.Parse(tempString, NumberStyles.Any, CultureInfo.InvariantCulture);

                    var json = str.Substring(2);        //{"id":{"group" : 0 , "whidth": , "height":}}
                    var dic = JsonSerializer.Deserialize<Dictionary<string, Info>>(json);
                    if (dic != null)
                    {
                        dicInfo = dic;
                    }

                    FSLogger.DebugC("CurrentGroup : %d1w, dictionary.count : %d2", currentGroup, dicInfo.Count);
                }
            }
            catch (Exception e)
            {
                currentGroup = 0;

                FSLogger.DebugC("File not found : %s1", e.Message);
            }
        }

        private void SaveData()
        {
            FileInfo fileInfo = new FileInfo(DB.PATH_DATA + filename);
            // Removes the old file first so the new line is not written over leftover content from
            // a longer earlier save.
            fileInfo.Delete();
            using (FileStream stream = fileInfo.Open(FileMode.OpenOrCreate))
            using (TextWriter tw = new StreamWriter(stream))
            {
                var save = currentGroup.ToString("D2") + JsonSerializer.Serialize(dicInfo);
                FSLogger.DebugC("currentGroup.ToString() : %d1, dictionary.count %d2", currentGroup, dicInfo.Count);
                tw.WriteLine(save);
            }
        }

        private ShapeManager()
        {
            LoadData();
            if (saveTimer == null)
            {
                // Interval in milliseconds, one minute. The timer is not started here; SetShape
                // starts it.
                saveTimer = new Timer(60 * 1000);
                saveTimer.Tick += SaveTimerTick;
            }
        }

        /// <summary>
        /// Writes any unsaved changes when the object is finalized, after detaching the timer.
        /// </summary>
        ~ShapeManager()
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
        /// An unknown id returns false with zero sizes and Shape.None.
        /// </summary>
        public bool GetShape(string id, out int width, out int height, out Shape shape)
        {
            shape = Shape.None;
            width = height= 0;

            if(dicInfo.ContainsKey(id) == false)
            {
                return false;
            }

            var shapeInfo = dicInfo[id];
            shape = shapeInfo.shape;
            width = shapeInfo.width;
            height = shapeInfo.height;
            return true;
        }

        public void SetShape(string id, int width, int height, Shape shape = Shape.None)
        {
            // Stopping and restarting the timer on each call delays the save until a minute passes
            // without a new SetShape.
            if (saveTimer != null)
            {
                if (saveTimer.IsRunning())
                {
                    saveTimer.Stop();
                }
            }

            // Reuse slot
            if (dicInfo.ContainsKey(id) == false)
            {
                var count = dicInfo.Count;
                // Advances the group each time the count reaches a multiple of 200. For example,
                // adding a new id when 400 entries exist moves group 2 to 3, and the new entry is
                // tagged 3.
                if (count % maxItemIndex == 0 && count != 0)
                {
                    // Increase group
                    currentGroup = (currentGroup + 1) % maxGruopIndex;

                    // remove group info
                    if (count == totalCount)
                    {
                        var gruopCount = 0;
                        var removeKeyList = new List<string>();

                        foreach (KeyValuePair<string, Info> info in dicInfo)
                        {
                            if (info.Value.group == currentGroup)
                            {
                                removeKeyList.Add(info.Key);
                                gruopCount++;
                                if (gruopCount == maxItemIndex)
                                {
                                    break;
                                }
                            }
                        }

                        if (removeKeyList.Count > 0)
                        {
                            foreach (var removeKey in removeKeyList)
                            {
                                dicInfo.Remove(removeKey);
                            }
                        }

                        FSLogger.DebugC("Remove (Gruop(%d1), Item(%d2))", currentGroup, gruopCount);
                    }
                }

                // If the removal freed nothing, and the count is therefore still at the limit, the
                // whole cache is cleared and grouping restarts at 0.
                if (dicInfo.Count >= totalCount)
                {
                    // Dictionary Overflow!!!
                    FSLogger.DebugC("Dictionary OverFlow !!!");
                    dicInfo.Clear();
                    currentGroup = 0;
                }

                var newInfo = new Info(currentGroup, width, height, shape);
                dicInfo[id] = newInfo;
                FSLogger.DebugC("Add (group : %d1) id=%s1, shape=%s2, w=%d2, h=%d3", currentGroup, id, FSLogger.GetEnumName(shape), width, height);
            }
            else
            {
                // An existing id keeps the group it was first added under; only its size and shape
                // change.
                dicInfo[id].Update(width, height, shape);
                FSLogger.DebugC("Update (group : %d1) id=%s1, shape=%s2, w=%d2, h=%d3", currentGroup, id, FSLogger.GetEnumName(shape), width, height);
            }

            if (saveTimer != null)
            {
                saveTimer.Start();
            }
        }

        private bool SaveTimerTick(object source, Timer.TickEventArgs e)
        {
            FSLogger.DebugC("saveData");
            SaveData();
            // Returning false stops the NUI timer after a single tick, so the next save waits
            // until the next SetShape.
            return false;
        }


        public static ShapeManager GetInstance()
        {
            if (instance == null)
            {
                instance = new ShapeManager();
            }

            return instance;
        }
    }
}
