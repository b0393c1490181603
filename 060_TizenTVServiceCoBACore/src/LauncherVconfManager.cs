/*
 * Tracks groups of configuration string keys, each group filed under a category name, and passes
 * their values to listeners held by weak reference. SetLauncherVconf subscribes to change
 * callbacks for a category's keys, caches each current value and pushes it to listeners. OnChange
 * then updates the cache and notifies again, and RemoveLauncherVconf or CategoryServiceEnd tear a
 * category down. In sidebar mode, registration and end of service are also forwarded to a separate
 * media application by launch request. UpdateLauncherVconf separately builds the screen-saver app
 * list from the launcher's components, stores it in configuration and starts a background cloud
 * backup of the web apps.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using Tizen.Applications;
using Tizen.Applications.Exceptions;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Single shared instance obtained through the Singleton base; it receives string-config change
    /// callbacks itself through OnChange. Two locks are in play: autolock for the category and
    /// value maps, and the listListener list itself for listeners. Paths that need both take
    /// autolock first, so taking them in the opposite order elsewhere could deadlock.
    /// </summary>
    public class LauncherVconfManager : Singleton<LauncherVconfManager>, IAdditionalConfigStrListener
    {
        /// <summary>
        /// Listener callbacks are not invoked directly but handed to FSEventManager.Send. Listeners
        /// are held only by weak reference, so a caller must keep its own reference alive to go on
        /// receiving them.
        /// </summary>
        public interface ILauncherVconfChanged
        {
            /// <summary>
            /// Receives a key and its value; an empty value is sent when the key's category is
            /// removed.
            /// </summary>
            void OnLauncherVconfChanged(string key, string value);
            /// <summary>
            /// Receives a category name, not a key, with the last cached value of one of its keys.
            /// It is called once per key when the category's service ends outside sidebar mode.
            /// </summary>
            void OnEosCategory(string category, string value);
        }

        /// <summary>
        /// Private so the instance comes only from the Singleton base.
        /// </summary>
        private LauncherVconfManager()
        {
        }

        /// <summary>
        /// Category name mapped to the keys registered under it; guarded by autolock.
        /// </summary>
        private Dictionary<string, List<string>> categoryVconf = new Dictionary<string, List<string>>();
        /// <summary>
        /// Last known value per registered key, filled at registration and updated by OnChange;
        /// OnChange ignores keys absent here.
        /// </summary>
        private Dictionary<string, string> vconfValue = new Dictionary<string, string>();
        /// <summary>
        /// Weak references so registration doesn't keep a listener alive; guarded by locking the
        /// list itself.
        /// </summary>
        private List<WeakReference<ILauncherVconfChanged>> listListener = new List<WeakReference<ILauncherVconfChanged>>();
        private object autolock = new object();
        /// <summary>
        /// Serializes background CloudBackup runs only; unrelated to autolock.
        /// </summary>
        private object cloudbackuplock = new object();

        /// <summary>
        /// Replaces any existing registration for the category: old keys are unsubscribed and
        /// dropped from the value cache before the new list is added. Each new key is subscribed,
        /// read and cached, and listeners get its current value at once. If any step throws, the
        /// keys handled so far stay registered and the rest are skipped, but the sidebar
        /// notification below still runs.
        /// </summary>
        public void SetLauncherVconf(string category, List<string> keys)
        {
            FSLogger.ErrorC("category : %s1", category);

            lock (autolock)
            {
                if (categoryVconf.ContainsKey(category))
                {
                    foreach (var item in categoryVconf[category])
                    {
                        FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(item, this);
                        vconfValue.Remove(item);
                    }
                    categoryVconf[category] = null;
                    categoryVconf.Remove(category);
                }
                categoryVconf.Add(category, new List<string>());

                try
                {
                    foreach (var key in keys)
                    {
                        // An OnChange for this key from another thread waits on autolock, which is
                        // held here, so it applies after the value read below is cached.
                        FSConfigAdapter.GetInstance().RegisterConfigStrChanged(key, this);
                        categoryVconf[category].Add(key);
                        FSConfigAdapter.GetInstance().GetConfigStr(key, out string value);
                        // A key may already be cached through another category, so the entry is
                        // overwritten, because Add would throw on a duplicate.
                        if (vconfValue.ContainsKey(key))
                        {
                            vconfValue[key] = value;
                        }
                        else
                        {
                            vconfValue.Add(key, value);
                        }
                        NotifyVconfChanged(key, value);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }

                // Except for the media category, sidebar mode forwards the category and its key
                // list to the media application on a background task; the task uses the caller's
                // keys list object itself.
                if (category != "d/media.category")
                {
                    if (FSSystemProperty.IsSidebarMode)
                    {
                        FSParallelThread.Task(
                            (o) =>
                            {
                                NotifyRegisterVconf(category, keys);
                                return null;
                            },
                            null,
                            false
                            , 5000
                        );
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes every key of the category, tells listeners each key is now empty and drops
        /// its cached value; an unknown category is ignored. It can be called while autolock is
        /// already held, as CategoryServiceEnd does, because C# lock is re-entrant on the same
        /// thread.
        /// </summary>
        internal void RemoveLauncherVconf(string category)
        {
            FSLogger.ErrorC("category : %s1", category);
            lock (autolock)
            {
                if (categoryVconf.ContainsKey(category))
                {
                    foreach (var item in categoryVconf[category])
                    {
                        FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(item, this);
                        NotifyVconfChanged(item, "");
                        vconfValue.Remove(item);
                    }
                    categoryVconf[category] = null;
                    categoryVconf.Remove(category);
                }
            }
        }

        /// <summary>
        /// In sidebar mode with at least one category, only the EOS launch request is sent and no
        /// local registration changes. Otherwise, for each registered category, listeners get
        /// OnEosCategory with each key's cached value and the stored config string is cleared. The
        /// category is then removed, which notifies an empty value per key. Unregistered categories
        /// are skipped, and an empty list falls to this branch and does nothing.
        /// </summary>
        public void CategoryServiceEnd(List<string> categories)
        {
            if (FSSystemProperty.IsSidebarMode && categories.Count > 0)
            {
                NotifyEOS(categories);
            }
            else
            {
                lock (autolock)
                {
                    foreach (var category in categories)
                    {
                        FSLogger.DebugC(category);
                        if (categoryVconf.ContainsKey(category))
                        {
                            foreach (var key in categoryVconf[category])
                            {
                                // The cache is read before RemoveLauncherVconf drops it, so the
                                // listener receives the last value rather than an empty one.
                                NotifyCategoryRemoved(category, vconfValue[key]);
                                FSConfigAdapter.GetInstance().SetConfigStr(key, "");
                            }
                            RemoveLauncherVconf(category);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the listener in a weak reference; registering the same listener twice yields two
        /// entries and two notifications per event.
        /// </summary>
        public void RegisterListener(ILauncherVconfChanged listener)
        {
            lock (listListener)
            {
                listListener.Add(new WeakReference<ILauncherVconfChanged>(listener));
            }
        }

        /// <summary>
        /// Removes every entry pointing to the listener; does nothing if it isn't registered.
        /// </summary>
        public void UnregisterListener(ILauncherVconfChanged listener)
        {
            lock (listListener)
            {
                if (listListener.Exists((item) => { return item.TryGetTarget(out ILauncherVconfChanged retval) && retval == listener; }))
                {
                    listListener.RemoveAll((item) => { return item.TryGetTarget(out ILauncherVconfChanged retval) && retval == listener; });
                    listListener.RemoveAll((item) => { return item.TryGetTarget(out ILauncherVconfChanged retval) && retval == null; });
                }
            }
        }

        /// <summary>
        /// Builds a new list with the keys of all categories concatenated, so a key registered
        /// under two categories appears twice.
        /// </summary>
        public List<string> GetLauncherVconf()
        {
            lock (autolock)
            {
                List<string> retval = new List<string>();
                foreach (var item in categoryVconf.Values)
                {
                    retval.AddRange(item);
                }
                return retval;
            }
        }

        /// <summary>
        /// Returns a copy of the category's keys, or an empty list for an unknown category, so
        /// callers can't change the map through it.
        /// </summary>
        public List<string> GetLauncherVconf(string category)
        {
            lock (autolock)
            {
                List<string> retval = new List<string>();
                if (categoryVconf.ContainsKey(category))
                {
                    foreach (var item in categoryVconf[category])
                    {
                        retval.Add(item);
                    }
                }
                return retval;
            }
        }

        /// <summary>
        /// Runs only where IsEdenProfile is set. Each launcher component becomes one entry with a
        /// preload flag. On Tizen 5.0 or later the result is a JSON document; otherwise it is a
        /// pipe-separated string of id;flag pairs between header fields and BEGIN/END markers. The
        /// result is written to SCREEN_SAVER_APP_LIST, then web app ids from the recommended
        /// recent-apps JSON are appended to the component list and the list goes to CloudBackup.
        /// Any exception is logged and ends the method.
        /// </summary>
        public void UpdateLauncherVconf()
        {
            try
            {
                if (FSSystemProperty.IsEdenProfile == false)
                {
                    FSLogger.DebugC("It is not Media profile, ignore it");
                    return;
                }
                using (CheckTime checkTime = new CheckTime())
                {
                    // Picks the output format, JSON from 5.0 up and the plain string below;
                    // appLayerMap exists only in the JSON case.
                    bool isVersionUp = ((FSSystemProperty.TizenVersion >= 5.0f) ? true : false);
                    string DEFAULT_JSON_STRING = "com.quavilor.tv.store;true";
                    int preloadCount = 0;

                    // preloadCount acts as a budget that Selected web apps use up one by one.
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SCREEN_SAVER_PRELOADING_COUNT, out preloadCount);
                    FSLogger.DebugC("PreloadingCount: %d1", preloadCount);

                    // Example with a preload count of 2 and two webapps marked Selected and one
                    // marked Always:
                    // "com.quavilor.tv.store;true|PreloadingCount;2|MAX;<MAX_TILE>|BEGIN;|a;true|b;true|c;true|END;3".
                    DEFAULT_JSON_STRING += "|PreloadingCount;" + preloadCount + "|MAX;" + AppListManager.MAX_TILE + "|BEGIN;";

                    List<Dictionary<string, Object>> appLayerMap = null;
                    if (isVersionUp)
                    {
                        appLayerMap = new List<Dictionary<string, Object>>();
                    }

                    int cnt = 0;
                    List<Component> preloadList = new List<Component>();

                    List<string> components = AppListManager.GetInstance().Components();
                    PreviewManager pm = new PreviewManager();
                    if (components != null)
                    {
                        foreach (string item in components)
                        {
                            string className;
                            string instanceId;
                            Component.SeperateComponentID(item, out className, out instanceId);
                            checkTime.Check();
                            preloadList.Clear();
                            string cid;

                            string type;
                            string source;

                            cid = instanceId;
                            FSLogger.DebugC("  launcher/list : %s1, instanceID:%s2", item, instanceId);
                            bool isPreload = false;
                            // Web apps with an instance id get a preload decision. With a budget
                            // of 1 and web apps a (Selected), b (Selected) and c (Always) in that
                            // order, the entries become a;true, b;false, c;true: c ignores the
                            // budget, and b finds it already spent.
                            if (!String.IsNullOrEmpty(cid) && className == "d/webapp")
                            {
                                LauncherCommon.Preloading p = LauncherCommon.WantToPreload(cid);

                                switch (p)
                                {
                                    case LauncherCommon.Preloading.Always:
                                        DEFAULT_JSON_STRING += "|" + cid + ";true";
                                        isPreload = true;
                                        break;
                                    case LauncherCommon.Preloading.Selected:
                                        if (preloadCount > 0)
                                        {
                                            DEFAULT_JSON_STRING += "|" + cid + ";true";
                                            preloadCount--;
                                            isPreload = true;
                                        }
                                        else
                                        {
                                            DEFAULT_JSON_STRING += "|" + cid + ";false";
                                        }
                                        break;
                                    case LauncherCommon.Preloading.No:
                                    default:
                                        DEFAULT_JSON_STRING += "|" + cid + ";false";
                                        break;
                                }
                                FSLogger.DebugC("   %s1 -> %s2", instanceId, FSLogger.GetEnumName(p));
                            }
                            else if (!String.IsNullOrEmpty(cid))
                            {
                                DEFAULT_JSON_STRING += "|" + cid + ";false";
                            }
                            else
                            {
                                // Without an instance id, the full component id serves as the
                                // entry id, in the JSON list as well.
                                DEFAULT_JSON_STRING += "|" + item + ";false";
                                cid = item;
                            }
                            FSLogger.DebugC("   Result:%s1", DEFAULT_JSON_STRING);
                            string contentId = "";
                            pm.Get(cid, "contentId", ref contentId);
                            // The END count leaves out the entry whose contentId is
                            // QUAVILOR_SERVICE1 and any live TV component, so it can be smaller
                            // than the number of entries listed.
                            if (String.Equals(contentId, "QUAVILOR_SERVICE1") == false)
                            {
                                if (item.Contains("s/livetv") == false)
                                {
                                    cnt++;
                                }
                            }

                            // Type tag: app for web apps, tv for live TV, src for everything else.
                            // A src entry also carries the numeric SourceType when SourceManager
                            // returns info for the instance, and an empty string otherwise.
                            type = "";
                            source = "";
                            if (String.Equals(className, "d/webapp"))
                            {
                                type = "app";
                            }
                            else if (String.Equals(className, "s/livetv"))
                            {
                                type = "tv";
                            }
                            else
                            {
                                type = "src";
                                SourceManager.GetInstance().GetSourceInfo(instanceId, out SourceInfo sinfo);
                                if (sinfo != null)
                                {
                                    source = ((int)sinfo.SourceType).ToString();
                                }
                            }

                            // Each JSON entry holds id, p as t or f for preload, the full
                            // component id and the type tag; src is added only for source entries.
                            // An entry that fails is logged and left out while the loop goes on.
                            if (isVersionUp)
                            {
                                try
                                {
                                    Dictionary<string, Object> tempAppInfo = new Dictionary<string, Object>();
                                    tempAppInfo.Add("id", cid);
                                    tempAppInfo.Add("p", ((isPreload == true) ? "t" : "f"));
                                    tempAppInfo.Add("component_id", item);
                                    tempAppInfo.Add("t", type);
                                    if (type == "src")
                                    {
                                        tempAppInfo.Add("src", source);
                                    }
                                    appLayerMap.Add(tempAppInfo);
                                }
                                catch (Exception e)
                                {
                                    FSLogger.Error(e);
                                }
                            }
                        }
                    }
                    // The END marker is appended even in the JSON case, where the whole string is
                    // then replaced.
                    DEFAULT_JSON_STRING += "|END;" + cnt;

                    if (isVersionUp)
                    {
                        Dictionary<string, Object> tempMediaData = new Dictionary<string, Object>();
                        try
                        {
                            tempMediaData.Add("version", "1.0.0");
                            tempMediaData.Add("app_layer", new Dictionary<string, Object>() {
                                {"max_tile", AppListManager.MAX_TILE},
                                {"list", appLayerMap},
                                {"count", cnt}
                            });
                            FSLogger.DebugC("JSON => [%s1]", tempMediaData.ToString());
                            // On success the plain string is discarded; on failure the exception
                            // message takes its place and is what gets written below.
                            DEFAULT_JSON_STRING = JsonSerializer.Serialize<object>(tempMediaData);
                        }
                        catch (Exception e)
                        {
                            FSLogger.Error(e);
                            DEFAULT_JSON_STRING = e.Message;
                        }
                        FSLogger.DebugC(DEFAULT_JSON_STRING);
                    }

                    FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.SCREEN_SAVER_APP_LIST, DEFAULT_JSON_STRING);

                    // Recent apps from the recommendation JSON are merged into the list that goes
                    // to backup. Each app_layer.list entry that has both id and t, with t equal to
                    // app, is added as a web app component id. Other types are skipped, and
                    // nothing is merged when components is null.
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.RECOMMENDED_TAGS_RECENT_APPS, out string originalJson);
                    if (!String.IsNullOrEmpty(originalJson))
                    {
                        JsonNode jsonNode = JsonNode.Parse(originalJson);

                        if (jsonNode["app_layer"] != null && jsonNode["app_layer"]["list"] != null)
                        {
                            JsonNode appLayerJson = JsonNode.Parse(jsonNode["app_layer"]["list"].ToJsonString());
                            foreach (JsonNode appObject in appLayerJson.AsArray())
                            {
                                if (appObject["id"] != null && appObject["t"] != null)
                                {
                                    FSLogger.DebugC("%s1, %s2", appObject["id"]?.ToJsonString(), appObject["t"]?.ToJsonString());
                                    if (String.Equals(appObject["t"].ToString(), "app"))
                                    {
                                        string tempCid = Component.ComponentID("d/webapp", appObject["id"].ToString());
                                        components?.Add(tempCid);
                                        FSLogger.ErrorC(tempCid);
                                    }
                                }
                            }
                        }
                    }
                    // Receives the same list object, which by now includes the appended recent
                    // apps; a null list still runs a backup with no apps added.
                    CloudBackup(components);
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Change callback for subscribed keys: it updates the cache and notifies listeners only
        /// for keys still cached, so a late callback for a removed key is dropped.
        /// </summary>
        public void OnChange(string key, string changedValue)
        {
            FSLogger.DebugC("vonf : %s1", key);
            lock (autolock)
            {
                if (vconfValue.ContainsKey(key))
                {
                    vconfValue[key] = changedValue;
                    NotifyVconfChanged(key, changedValue);
                }
            }
        }

        /// <summary>
        /// Posts OnLauncherVconfChanged for each listener still alive, holding the listListener
        /// lock while posting. Entries whose target is gone are skipped but stay in the list.
        /// </summary>
        private void NotifyVconfChanged(string key, string value)
        {
            lock (listListener)
            {
                foreach (var weakObject in listListener)
                {
                    // Each iteration declares its own retval, so each posted lambda calls the
                    // listener found in that iteration.
                    weakObject.TryGetTarget(out ILauncherVconfChanged retval);
                    if (retval != null)
                    {
                        FSEventManager.Send((FSEventManager.Object o) =>
                        {
                            retval.OnLauncherVconfChanged(key, value);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Same delivery as NotifyVconfChanged but for OnEosCategory; the key parameter carries a
        /// category name.
        /// </summary>
        private void NotifyCategoryRemoved(string key, string value)
        {
            lock (listListener)
            {
                foreach (var weakObject in listListener)
                {
                    weakObject.TryGetTarget(out ILauncherVconfChanged retval);
                    if (retval != null)
                    {
                        FSEventManager.Send((FSEventManager.Object o) =>
                        {
                            retval.OnEosCategory(key, value);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a background task so the caller isn't blocked. cloudbackuplock serializes runs,
        /// so one run's Init, AddApp and Backup sequence doesn't interleave with another's. Only
        /// components of the web app class or CompWebAppRow.CLASS_ID are added, by their instance
        /// id part, and exceptions are logged inside the task.
        /// </summary>
        private void CloudBackup(List<string> appList)
        {
            FSParallelThread.Task(
                (o) =>
                {
                    try
                    {
                        using (CheckTime checkTime = new CheckTime())
                        {
                            lock (cloudbackuplock)
                            {
                                Singleton<CloudAppList>.GetInstance().Init();
                                if (appList != null)
                                {
                                    foreach (string item in appList)
                                    {
                                        string className;
                                        string id;

                                        Component.SeperateComponentID(item, out className, out id);
                                        if (className == "d/webapp" || className == CompWebAppRow.CLASS_ID)
                                        {
                                            Singleton<CloudAppList>.GetInstance().AddApp(id);
                                        }
                                    }
                                }
                                Singleton<CloudAppList>.GetInstance().Backup();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }
                    return null;
                },
                null,
                false,
                5000
            );
        }

        /// <summary>
        /// Sends a JSON object with one member, the category name mapped to its key list, under the
        /// vconfReg extra-data key.
        /// </summary>
        private void NotifyRegisterVconf(string category, List<string> keys)
        {
            Dictionary<string, List<string>> map = new Dictionary<string, List<string>>()
            {
                {category, keys}
            };
            string json = JsonMap.Serialize(map);
            FSLogger.DebugC("%s1, %s2", category, json);

            LaunchMedia("vconfReg", json);
        }

        /// <summary>
        /// Sends the list of ended categories as JSON under the EOS extra-data key.
        /// </summary>
        private void NotifyEOS(List<string> eosList)
        {
            string json = JsonMap.Serialize(eosList);
            FSLogger.DebugC("%s1", json);

            LaunchMedia("EOS", json);
        }

        /// <summary>
        /// Sends a launch request to the media application with one extra-data pair. It makes at
        /// most two attempts: a rejection or timeout uses one attempt and retries, any other
        /// exception stops at once, and success returns. Failures are only logged, never thrown to
        /// the caller.
        /// </summary>
        private void LaunchMedia(string key, string value)
        {
            FSLogger.DebugC("%s1, %s2", key, value);
            AppControl ac = new AppControl()
            {
                ApplicationId = "com.quavilor.tv.home.media"
            };
            ac.ExtraData.Add(key, value);

            int trying = 2;
            while (trying > 0)
            {
                --trying;
                try
                {
                    FSLogger.DebugC("%d1", trying);
                    AppControl.SendLaunchRequest(ac);
                    return;
                }
                catch (LaunchRejectedException)
                {
                    FSLogger.ErrorC("Launch Media rejected");
                    continue;
                }
                catch (TimeoutException e)
                {
                    FSLogger.InfoC("AppControl TimeoutException: %s1", e.Message);
                    continue;
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                    trying = 0;
                    continue;
                }
            }
        }
    }
}
