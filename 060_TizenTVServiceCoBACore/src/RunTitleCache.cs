/*
 * Keeps a JSON file that maps tracked component ids to their run titles, and answers lookups from
 * it. UpdateRuntitle sets the tracked ids and hooks app add and remove callbacks. Those callbacks,
 * and app-sync timestamp changes for a tracked web app, restart a single timer, so a burst of
 * changes ends in one save. When the timer fires, the disclaimer is agreed and app sync is done, a
 * new thread rebuilds the map from a snapshot of the ids. It rewrites the file only when the JSON
 * differs from the cached string. GetRunTitles parses that cached string, loading it from the file
 * on first use, and autolock guards both applist and the cached string.
 */
using System;
using System.Collections.Generic;

using static Tizen.Applications.PackageManager;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;

using System.Text.Json;
using JSON = System.Text.Json.JsonSerializer;
using System.Threading;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class RunTitleCache : Singleton<RunTitleCache>, Tizen.TV.Service.CoBA.BPI.Library.ITimer, IChangeApp, IConfigStrListener
    {
        private readonly string runTitleCacheFile = DB.PATH_DATA + "/.runTitleCache";
        private List<String> applist = null;
        private object autolock = new object();
        private CSTimer timer = null;
        /// <summary>
        /// The last JSON known to be in the file, with the trailing newline trimmed; null means not
        /// yet loaded, and an empty string means a load was tried.
        /// </summary>
        private String oldRuntitles = null;
        /// <summary>
        /// Created once in UpdateRuntitle and held here so the manager that calls OnAddApp and
        /// OnRemoveApp stays referenced.
        /// </summary>
        private AppListManager alm = null; // keep-alive

        private RunTitleCache()
        {
            FSLogger.DebugC("Constructor RuntitleCache");
            // Only the app-sync timestamp key is registered, and it is the only key OnChange
            // handles.
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.STR_APPSYNC_TIMESTAMP, this);
        }

        ~RunTitleCache()
        {
            FSLogger.DebugC("Destructor RuntitleCache");
            // Unregisters the listener and stops any pending timer, so no further config callbacks
            // or timer saves reach this object.
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.STR_APPSYNC_TIMESTAMP, this);
            if (timer != null)
            {
                timer.Stop(true);
                timer = null;
            }
            alm = null;
        }

        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            switch (key)
            {
                case FSConfigAdapter.StrKey.STR_APPSYNC_TIMESTAMP:
                    OnAppInstallChange(key, changedValue);
                    break;
            }
        }

        public void UpdateRuntitle(List<String> list)
        {
            FSLogger.DebugC("");
            lock (autolock)
            {
                // OnAddApp and OnRemoveApp use applist without a null check,
                // so they rely on this method having run first.
                if (applist != null)
                {
                    applist.Clear();
                    applist = null;
                }
                // The list passed in is copied, so later changes by the caller do not affect the
                // tracked ids.
                applist = new List<String>(list);
            }

            // The app-change listener is set up only once; later calls just replace the ids and
            // restart the timer.
            if (alm == null)
            {
                alm = new AppListManager(null);
                alm.SetAppChangeListener(this);
            }
            StartTimer();
        }

        public void OnAddApp(String id)
        {
            FSLogger.DebugC(id);
            lock (autolock)
            {
                // Duplicates are skipped, so an id added twice is tracked once; the timer restarts
                // either way.
                if (applist.Contains(id) == false)
                {
                    // insert
                    applist.Add(id);
                }
            }
            StartTimer();
        }

        public void OnMoveApp(String id)
        {
        }

        public void OnRemoveApp(String id)
        {
            FSLogger.DebugC(id);
            lock (autolock)
            {
                // Removing an id that is not tracked changes nothing, but the timer is still
                // restarted.
                applist.Remove(id);
            }
            StartTimer();
        }

        private void OnAppInstallChange(FSConfigAdapter.StrKey key, String storeId)
        {
            // Timestamp changes that arrive before app sync is done are ignored.
            bool isAppSyncDone = AppSyncManager.CheckAppsSyncState();
            FSLogger.DebugC("isAppSyncDone:%s1", s1: isAppSyncDone ? "T" : "F");
            if (!isAppSyncDone)
            {
                return;
            }
            // changedValue is used as a store id. The timer restarts only if the "d/webapp"
            // component id built from it is already in applist.
            String newId = Component.ComponentID("d/webapp", storeId);
            lock (autolock)
            {
                if (applist == null || !applist.Contains(newId))
                {
                    return;
                }
            }
            StartTimer();
        }

        private void LoadRunTitles()
        {
            // Set to an empty string first, so a failed read still marks the cache as loaded and
            // later callers do not read the file again.
            oldRuntitles = "";

            try
            {
                string sRuntitles = "";
                using (FSStreamReader sr = new FSStreamReader(runTitleCacheFile))
                {
                    sRuntitles = sr.ReadToEnd();
                }
                // The file is written with WriteLine, so trailing newlines are trimmed to let this
                // string equal a fresh serialization in the comparison in m_SaveRunTitleToFile.
                oldRuntitles = sRuntitles.Trim('\n');
            }
            catch (Exception e)
            {
                FSLogger.DebugC("MESSAGE:%s1", s1: e.Message);
            }
        }

        internal Dictionary<String, String> GetRunTitles()
        {
            Dictionary<String, String> resultMap = null;
            lock (autolock)
            {
                try
                {
                    // After the first load, the cached string is parsed on each call instead of
                    // rereading the file. Any parse failure is logged and null is returned.
                    if (oldRuntitles != null)
                    {

                        resultMap = JsonMap.Deserialize<Dictionary<String, String>>(oldRuntitles);
                        return resultMap;
                    }
                    LoadRunTitles();
                    resultMap = JsonMap.Deserialize<Dictionary<String, String>>(oldRuntitles);
                    FSLogger.DebugC(oldRuntitles);
                    return resultMap;
                }
                catch (Exception ex)
                {
                    FSLogger.DebugC("MESSAGE:%s1", s1: ex.Message);
                }
            }
            return null;
        }

        private void StartTimer()
        {
            if (timer == null)
            {
                // Created once and reused; every call stops and restarts it with 60000, so each
                // change pushes the save back by a full period.
                timer = BPIFactory.GetInstance().GetLibrary().GetTimer(60000);
                timer.SetHandler(this);
            }
            timer.Stop(true);
            timer.Start();
        }

        public bool OnTimer()
        {
            if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
            {
                // If there's no disclaimer, update cache logic is skipped.
                return false;
            }

            if (AppSyncManager.CheckAppsSyncState())
            {
                // The save runs on its own thread, keeping file and app database work off the
                // timer callback; true is returned only in the retry branch below.
                new Thread(arg => m_SaveRunTitleToFile()).Start();
            }
            else
            {
                // try later
                FSLogger.DebugC("AppSync is not done");
                return true;
            }
            return false;
        }

        private void m_SaveRunTitleToFile()
        {
            FSThread.SetName("SaveRunTitle");
            FSLogger.DebugC("");

            Dictionary<String, String> titleMap = new Dictionary<string, string>();

            // make a snapshot of applist
            List<String> appsnapshot = null;
            lock (autolock)
            {
                // Copied under the lock, so the loop can query the app database without holding
                // autolock while the callbacks keep changing applist.
                appsnapshot = new List<string>(applist);
            }

            foreach (String id in appsnapshot)
            {
                String runtitle = "";

                String type;
                String name;
                Component.SeperateComponentID(id, out type, out name);
                // Only the browser and "d/webapp" ids get entries: the browser gets a fixed title,
                // and every other type is skipped.
                if (id.Equals("org.tizen.browser"))
                {
                    runtitle = "WebBrowser";
                    titleMap[id] = runtitle;
                }
                else if (type.Equals("d/webapp"))
                {
                    try
                    {
                        AppDB db = new AppDB();
                        DownloadableApp app = db.GetDownloadableApp(name);
                        runtitle = app.Runtitle;
                        FSLogger.DebugC("storeId : %s1, title: %s2", s1: id, s2: runtitle);
                        // Empty titles are left out, and the first title stored for an id is kept.
                        if (!String.IsNullOrEmpty(runtitle) && !titleMap.ContainsKey(id))
                        {
                            titleMap.Add(id, runtitle);
                        }
                    }
                    catch (DownLoadableAppException ele)
                    {
                        // A failure for one app is logged and the loop moves on to the next id.
                        FSLogger.DebugC("MESSAGE:%s1", s1: ele.Message);
                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }
                }
            }

            try
            {
                // The same indented form is written to the file and kept in oldRuntitles, so the
                // next comparison is between strings in the same form.
                var options = new JsonSerializerOptions { WriteIndented = true };
                String newRuntitlesString = JsonMap.Serialize(titleMap, options);

                lock (autolock)
                {
                    // Loaded here if GetRunTitles has not run yet, so an unchanged map found on
                    // the first save does not rewrite the file.
                    if (oldRuntitles == null)
                    {
                        LoadRunTitles();
                    }

                    FSLogger.DebugC("%s1, %s2", s1: oldRuntitles, s2: newRuntitlesString);
                    if (oldRuntitles != newRuntitlesString)
                    {
                        using (FSStreamWriter sw = new FSStreamWriter(runTitleCacheFile))
                        {
                            sw.WriteLine(newRuntitlesString);
                        }
                        // Updated only after the write succeeds, which keeps the cached string in
                        // step with the file.
                        oldRuntitles = newRuntitlesString;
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
