/*
 * When the configured wizard mode is "OFF", a worker requests an app list and reconciles the
 * launcher's component list with the entries tagged QUAVILOR_SERVICE1. OnComplete collects the
 * tagged entries from the returned cache. It then marks as stale every tagged web-app component
 * that is missing from that set. Both lists go through FSEventManager to cbCheckSS1App. That
 * callback strips and removes the stale components, then writes preview attributes for each tagged
 * app and moves it to its sorted slot or inserts it.
 */
using System;
using System.Linq;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using static Tizen.TV.Service.CoBA.Common.FSEventManager;

namespace Tizen.TV.Service.CoBA2.Core
{
    /// <summary>
    /// Quavilor Service1 model operator
    /// </summary>
    public class SS1Manager : Singleton<SS1Manager>
    {
        internal static string launcherType = "Media";
        /// <summary>
        /// The comparison with "OFF" is exact and case-sensitive, so any other value leaves the
        /// list untouched; each call builds a new worker, so repeated calls start separate
        /// requests.
        /// </summary>
        public void CheckSS1()
        {
            string mode;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.WizardMode, out mode);
            FSLogger.DebugC("wizardMode:%s1", s1: mode);
            if (mode == "OFF")
            {
                FSLogger.DebugC("");
                SS1Worker worker = new SS1Worker();
                worker.Start();
            }
        }

        /// <summary>
        /// The worker passes itself as the listener, so OnComplete runs on the same instance and
        /// reads the cache from the mysh field that made the request.
        /// </summary>
        private class SS1Worker : MakeYourSmarthub.ISmartHubListener
        {
            private MakeNextHome mysh = new MakeNextHome();
            public void Start()
            {
                mysh.RequestMakeYourSmartHub(this);
            }

            /// <summary>
            /// On failure, or when the cache is null or empty, the code only logs, so no component
            /// is removed or placed in those cases.
            /// </summary>
            public void OnComplete(bool success)
            {
                FSLogger.DebugC("");
                if (success)
                {
                    var mshList = mysh.GetMakeYourSmartHubCache();
                    if (mshList == null || mshList.Count == 0)
                    {
                        FSLogger.ErrorC("list is null or empty");
                    }
                    else
                    {
                        var ss1AppList = new global::System.Collections.Generic.List<MakeYourSmarthub.Data>();
                        foreach (var item in mshList)
                        {
                            // An entry matches on either its content id or its launcher type; the
                            // content id is then overwritten so both kinds are stored and later
                            // recognised under the single QUAVILOR_SERVICE1 value.
                            if (String.Equals(item.contentId, "QUAVILOR_SERVICE1") || String.Equals(item.launcherAppType, "SS1"))
                            {
                                FSLogger.DebugC("QUAVILOR_SERVICE1 app is found! appId[%s1] title[%s2]", s1: item.appId, s2: item.title);
                                item.contentId = "QUAVILOR_SERVICE1";
                                ss1AppList.Add(item);
                            }
                        }

                        // This scan finds stale entries: if tagged components A and B are present
                        // but the fetched list holds only A, then B is added to removeList.
                        PreviewManager preview = new PreviewManager();
                        var removeList = new global::System.Collections.Generic.List<string>();
                        var components = AppListManager.GetInstance().Components();
                        foreach(var comp in components)
                        {
                            Component.SeperateComponentID(comp, out var type, out var instanceId);
                            if (type == "d/webapp")
                            {
                                var contentId = "";
                                preview.Get(instanceId, "contentId", ref contentId);
                                // Only web apps tagged QUAVILOR_SERVICE1 are removal candidates,
                                // so ordinary launcher web apps are never taken off here.
                                if (String.Equals(contentId, "QUAVILOR_SERVICE1"))
                                {
                                    // An installed instance counts as still wanted only when its
                                    // instanceId equals some fetched entry's appId.
                                    var exist = ss1AppList.Where(item => item.appId == instanceId).FirstOrDefault() != null;
                                    if (exist == false)
                                    {
                                        FSLogger.DebugC("%s1 SS1 -> Launcher App", s1: instanceId);
                                        removeList.Add(comp);
                                    }
                                }
                            }
                        }

                        // An event is sent only when there is something to remove or place;
                        // sorting by order ascending makes each list index the target position
                        // used in cbCheckSS1App.
                        if (removeList.Count > 0 || ss1AppList.Count > 0)
                        {
                            if (ss1AppList.Count > 0)
                            {
                                ss1AppList.Sort((data1, data2) => data1.order.CompareTo(data2.order));
                            }
                            // The two lists travel as an object array, and cbCheckSS1App reads
                            // them back by position, with removals at index 0 and apps at index 1,
                            // so this order must be kept.
                            FSEventManager.Send(cbCheckSS1App, new FSEventManager.Object(null, new object[] { removeList, ss1AppList }));
                        }
                    }
                }
                else
                {
                    FSLogger.ErrorC("Failed to get mysh data");
                }
            }

            /// <summary>
            /// Removals run before placement, so the indices later passed to MoveComponent are
            /// measured on a list without the stale entries.
            /// </summary>
            private void cbCheckSS1App(FSEventManager.Object o)
            {
                global::System.Collections.Generic.List<string> removeList = ((object[])o.param)[0] as global::System.Collections.Generic.List<string>;
                global::System.Collections.Generic.List<MakeYourSmarthub.Data> ss1AppList = ((object[])o.param)[1] as global::System.Collections.Generic.List<MakeYourSmarthub.Data>;

                FSLogger.DebugC("removeList: %d1, ss1AppList: %d2", d1: removeList.Count, d2: ss1AppList.Count);

                var preview = new PreviewManager();
                foreach (var comp in removeList)
                {
                    FSLogger.DebugC("Remove Component: %s1", s1: comp);
                    Component.SeperateComponentID(comp, out var type, out var instanceId);
                    // Clearing contentId and fixed_position means a removed instance no longer
                    // matches the QUAVILOR_SERVICE1 check in a later scan.
                    preview.Set(instanceId, "contentId", "", false);
                    preview.Set(instanceId, "fixed_position", "false", true);
                    AppListManager.GetInstance().RemoveComponent(comp);
                }

                // The loop index i is the slot each app should occupy; for example, a sorted list
                // [X with order 3, Y with order 7] places X at 0 and Y at 1.
                for (int i = 0; i < ss1AppList.Count; i++)
                {
                    FSLogger.DebugC("SS1 App %s1, %s2, %s3", s1: ss1AppList[i].appId, s2: ss1AppList[i].title, s3: ss1AppList[i].order);
                    var appid = ss1AppList[i].appId;
                    var fullId = Component.ComponentID("d/webapp", appid);
                    preview.Set(appid, "focused_icon", ss1AppList[i].focusedIcon, false);
                    preview.Set(appid, "unfocused_icon", ss1AppList[i].normalIcon, false);
                    preview.Set(appid, "title", ss1AppList[i].title, false);
                    preview.Set(appid, "stored_id", ss1AppList[i].appId, false);
                    preview.Set(appid, "contentId", ss1AppList[i].contentId, false);
                    preview.Set(appid, "type", "WebAppLauncher", true);
                    preview.Set(appid, "fixed_position", "true", true);

                    // The component list is read again on every pass because the previous move or
                    // insert shifts indices.
                    var components = AppListManager.GetInstance().Components();
                    var exist = components.Contains(fullId);
                    if (exist)
                    {
                        var idxAppList = components.IndexOf(fullId);
                        // A move happens only when the current index differs from i, so an app
                        // that is already in place keeps its position.
                        if (idxAppList != i)
                        {
                            AppListManager.GetInstance().MoveComponent(idxAppList, i);
                        }
                        preview.Save();
                    }
                    else
                    {
                        // An app missing from Components is inserted only if CheckComponent
                        // returns false; this branch passes no index, so the inserted app is not
                        // moved to slot i here.
                        var check = AppListManager.GetInstance().CheckComponent(fullId);
                        if (!check)
                        {
                            FSLogger.DebugC("InsertComponent: %s1", s1: fullId);
                            AppListManager.GetInstance().InsertComponent(null, fullId, true);
                        }                        
                    }
                }
            }
        }
    }
}
