/*
 * Keeps an ordered list of app ids in the inherited applist and writes it out through Save after
 * every change that alters the list. Add refuses an id already present, while Insert, Rename and
 * Move do not check for duplicates.
 */
using System;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class LauncherLayerCache : LayerCache
    {
        public LauncherLayerCache(string cacheFileName)
        {
            filename = cacheFileName;
        }

        public void Add(string id)
        {
            FSLogger.DebugC("AddComponent : %s1", id);
            if (applist.Contains(id))
            {
                throw new Exception("ID(" + id + ") is already existed in AppList");
            }

            applist.Add(id);
            Save();
        }

        public void Insert(int index, string id)
        {
            // No duplicate check here. An index outside 0..Count makes List.Insert throw before
            // Save runs.
            applist.Insert(index, id);
            Save();
        }

        public bool Remove(string id)
        {
            FSLogger.DebugC("RemoveComponent %s1", id);
            bool result = applist.Remove(id);
            if (result)
            {
                Save();
            }
            return result;
        }
        
        public void Rename(string oldname, string newname)
        {
            // Only the first matching entry is renamed. An unknown name is logged, not thrown, and
            // nothing is saved.
            int index = applist.FindIndex(n=>n == oldname);
            if (index >= 0)
            {
                applist[index] = newname;
                Save();
            }
            else 
            {
                FSLogger.DebugC("Can't find %s1", oldname);
            }
        }

        public string Move(int from, int to)
        {
            if (applist.Count == 0)
            {
                throw new Exception("No component");
            }
            string movedItem = null;
            try
            {
                // A from at or past Count returns null without logging. A negative from throws in
                // the indexer, and the catch turns that into null.
                if (from < applist.Count)
                {
                    movedItem = applist[from]; //movedItem is used for find out which item was moved.
                    FSLogger.DebugC("MoveComponent from:%d1, to:%d2, id:%s1", from, to, movedItem);
                    if (to < 0 || to >= applist.Count)
                    {
                        throw new ArgumentOutOfRangeException(nameof(to));
                    }
                    // The check on to uses Count before removal, so to = Count-1 puts the item
                    // last. For example, [a,b,c] with Move(0,2) becomes [b,c] and then [b,c,a].
                    applist.RemoveAt(from);
                    applist.Insert(to, movedItem);
                    Save();
                }
            }
            catch (Exception e)
            {
                // A bad to index is logged and swallowed; it is rejected before the item is
                // removed, so the list is left as it was.
                FSLogger.Exception(e);
                movedItem = null;
            }
            return movedItem;
        }

        public void Clear()
        {
            applist.Clear();
            Save();
        }

        /// <summary>
        /// Only logs the ids in order. Nothing is saved.
        /// </summary>
        public void Print()
        {
            foreach (string id in applist)
            {
                FSLogger.DebugC("Print applist id:%s1", id);
            }
        }
    }
}
