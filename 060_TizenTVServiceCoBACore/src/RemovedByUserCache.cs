/*
 * Keeps a persistent map from instance ID to a flag that tells whether the user removed that item,
 * shared through a singleton. The constructor loads the map from a JSON file under the data path.
 * Lookups read the in-memory copy, and each update writes the whole map back so the next load sees
 * it.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    public class RemovedByUserCache : Singleton<RemovedByUserCache>
    {
        const string LIST_OF_REMOVED_BY_USER = ".listofremovedbyuser";
        Dictionary<string, bool> removedList;

        RemovedByUserCache()
        {
            LoadRemovedListFile();
        }

        /// <summary>
        /// IDs that were never recorded return false, so an absent entry counts as not removed;
        /// only a stored true reports removal.
        /// </summary>
        public bool CheckRemovedByUser(string instanceID)
        {
            if (removedList == null)
            {
                FSLogger.InfoC("removedList is null");
                return false;
            }

            if (removedList.ContainsKey(instanceID) == false)
            {
                FSLogger.InfoC("%s1 is not contained ", instanceID);
                return false;
            }

            FSLogger.InfoC("%s1 --> %s2", instanceID, removedList[instanceID] ? "T" : "F");
            return removedList[instanceID];
        }

        /// <summary>
        /// Adds or overwrites the entry, then saves the full map. The result is true even when the
        /// write fails, because save errors are only logged.
        /// </summary>
        public bool UpdateCache(string instanceID, bool changedValue)
        {
            FSLogger.DebugC("instanceID %s1, changedValue %s2", instanceID, changedValue ? "T" : "F");

            if (removedList.ContainsKey(instanceID))
            {
                removedList[instanceID] = changedValue;
            }
            else
            {
                removedList.Add(instanceID, changedValue);
            }

            SaveRemovedListFile();

            return true;
        }

        /// <summary>
        /// A read or parse failure, including a missing file, and a JSON body that deserializes to
        /// null both leave an empty map, so removedList is assigned on every path.
        /// </summary>
        void LoadRemovedListFile()
        {
            try
            {
                Dictionary<string, bool> readData = null;
                using (FSStreamReader sr = new FSStreamReader(DB.PATH_DATA + LIST_OF_REMOVED_BY_USER))
                {
                    string data = sr.ReadToEnd();
                    readData = JsonMap.Deserialize<Dictionary<string, bool>>(data);
                }

                if (readData != null)
                {
                    FSLogger.DebugC("Load from file");
                    removedList = readData;
                }
                else
                {
                    FSLogger.ErrorC("Initialize removedList");
                    removedList = new Dictionary<string, bool>();
                }
            }
            catch (global::System.Exception e)
            {
                FSLogger.ErrorC("Can't read %s1 file: %s2", LIST_OF_REMOVED_BY_USER, e.Message);
                removedList = new Dictionary<string, bool>();
            }
        }

        void SaveRemovedListFile()
        {
            try
            {
                // The map is written as a single JSON line, which LoadRemovedListFile reads back
                // whole with ReadToEnd.
                using (FSStreamWriter sw = new FSStreamWriter(DB.PATH_DATA + LIST_OF_REMOVED_BY_USER))
                {
                    sw.WriteLine(JsonMap.Serialize(removedList));
                }
            }
            catch (global::System.Exception e)
            {
                FSLogger.ErrorC("Can't write %s1 file: %s2", LIST_OF_REMOVED_BY_USER, e.Message);
            }
        }
    }
}
