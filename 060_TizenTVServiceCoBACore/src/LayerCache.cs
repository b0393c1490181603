/*
 * Keeps an ordered list of component ids in memory and mirrors it to a file under DB.PATH_DATA,
 * one id per line. A subclass must set filename before any load or save. LoadApps fills the list
 * from the file. SetAppList replaces both the file and the list together. Save writes the current
 * list either directly or through events queued on FSEventManager; the dirty flag stops repeated
 * Save calls from queuing more events while a write is pending.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;

using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class LayerCache : Cache
    {
        /// <summary>
        /// Appended to DB.PATH_DATA for every read and write; SystemLayerCache sets it in Reset.
        /// </summary>
        protected string filename = null;
        protected List<string> applist = new List<string>();

        /// <summary>
        /// Set when Save queues events and cleared at the start of SaveLater, so Save calls made
        /// before the write runs queue events only once.
        /// </summary>
        private bool dirty = false;
        private static readonly int CONFIG_IMPROVE_SAVE_PERFORMANCE = 1;

        public LayerCache()
        {
        }

        ~LayerCache()
        {
            applist = null;
        }

        public void LoadApps()
        {
            FSLogger.DebugC("LoadApps");
            // The list is cleared first, so a missing or unreadable file leaves it empty; the
            // error is only logged.
            applist.Clear();
            try
            {
                using (FSStreamReader sr = new FSStreamReader(DB.PATH_DATA + filename))
                {
                    while (!sr.EndOfStream())
                    {
                        string appid = sr.ReadLine();
                        applist.Add(appid);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC(e.Message);
            }
            FSLogger.DebugC("COUNT: %d1", applist.Count);
        }

        public List<string> Components()
        {
            // Returns a copy so callers cannot change the cached list.
            return new List<string>(applist);
        }

        public void SetAppList(string[] apps)
        {
            FSLogger.DebugC("SetAppList");
            List<string> applist_new = new List<string>();
            // The file is rewritten from apps before the new list replaces the old one; an empty
            // array gives an empty file and an empty list.
            using (FSStreamWriter sw = new FSStreamWriter(DB.PATH_DATA + filename))
            {
                applist.Clear();
                foreach (string appid in apps)
                {
                    sw.WriteLine(appid);
                    applist_new.Add(appid);
                }
            }
            applist = applist_new;
            FSLogger.DebugC("SetAppList Size:%d1", applist.Count);
        }

        private static void OnSaveOnMainThread(FSEventManager.Object obj)
        {
            LayerCache me = (LayerCache)obj.userdata;
            me.SaveLater();
        }

        public void Save()
        {
            if (CONFIG_IMPROVE_SAVE_PERFORMANCE == 1)
            {
                FSLogger.DebugC("Dirty flag:%s1", s1: dirty ? "T" : "F");
                if (dirty == false)
                {
                    dirty = true;
                    // Two events are queued, one at High and one at Mid priority; each runs
                    // SaveLater and rewrites the file from the list as it is at that moment.
                    FSEventManager.Send(OnSaveOnMainThread, new FSEventManager.Object(this), FSEventManager.Priority.High);
                    FSEventManager.Send(OnSaveOnMainThread, new FSEventManager.Object(this), FSEventManager.Priority.Mid);

                }
            }
            else
            {
                SaveLater();
            }
        }

        private void SaveLater()
        {
            // Cleared before writing, so a Save that arrives during or after this write queues a
            // new save.
            dirty = false;
            FSLogger.DebugC("Save");
            try
            {
                using (FSStreamWriter sw = new FSStreamWriter(DB.PATH_DATA + filename))
                {
                    FSLogger.DebugC("UpdateAppList --- BEGIN");
                    foreach (string appid in applist)
                    {
                        FSLogger.DebugC("APP       : %s1", s1: appid);
                        sw.WriteLine(appid);
                    }
                    FSLogger.DebugC("UpdateAppList --- END");
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }
    }
}
