/*
 * Decides how apps and input sources are added to the launcher list, and forwards add requests to
 * the media home application. The Check*Pri methods set a priority and report whether a request is
 * accepted. The AddTo*Media methods pack a request into launch extra data and pass it to
 * LaunchMedia, which retries rejected or timed-out launches. AddSourceToMediaLauncher edits the
 * launcher list directly: based on where the request came from, it picks which existing entries to
 * remove and where the new component goes, and it often queues the add through FSEventManager.Send
 * instead of calling it inline. Each list helper creates its own AppListManager, so this class
 * keeps no list state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using static Tizen.TV.Service.CoBA.Core.AddToHomeManager;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.Applications;
using Tizen.Applications.Exceptions;

namespace Tizen.TV.Service.CoBA2.Core
{
    public class CategoryManager
    {
        private static readonly string LauncherTypeMedia = "Media";

        /// <summary>
        /// Logs every id in the category control's cache list, then reloads the control only when a
        /// list was returned. A null m_control gives a null list, so nothing is logged or loaded.
        /// </summary>
        public static void UpdateChild(Component category)
        {
            FSPrivilegeUtil.PrivilegeChecker();

            FSLogger.DebugC("UpdateChild of %s1", category?.ID);

            List<string> list = category.m_control?.CacheList();

            if (list != null)
            {
                foreach (string id in list)
                {
                    FSLogger.DebugC(id);
                }
                category.m_control?.Load();
            }
        }

        /// <summary>
        /// Accepts every app request and sets the caller's priority to 10.
        /// </summary>
        public static bool CheckAddAppPri(ref int priority, string storeId)
        {
            FSPrivilegeUtil.PrivilegeChecker();

            FSLogger.DebugC($"");
            priority = 10;
            return true;
        }

        /// <summary>
        /// Asks the media home app to add the app, allowing up to three launch attempts.
        /// </summary>
        public static void AddAppToMedia(string storeId)
        {
            FSLogger.DebugC($"");

            Dictionary<string, string> pair = new Dictionary<string, string>();
            pair.Add("addToHomeType", "app");
            pair.Add("addToHomeId", storeId);
            LaunchMedia(3, pair);
        }

        /// <summary>
        /// Unlike AddAppToMedia, this adds the app directly through WebAppCommon instead of
        /// launching the media home app.
        /// </summary>
        public static void AddAppToMediaLauncher(string storeId)
        {
            FSLogger.DebugC($"");

            Singleton<WebAppCommon>.GetInstance().AddToHomeByStoreId(storeId);
        }

        /// <summary>
        /// Returns whether a source may be added and sets its priority. TV key and TV plus
        /// instances skip the source lookup and get 100. Other sources need source info, and their
        /// priority depends on the setting method.
        /// </summary>
        public static bool CheckAddSourcePri(ref int priority, string componentId)
        {
            FSPrivilegeUtil.PrivilegeChecker();

            FSLogger.DebugC($"");

            Component.SeperateComponentID(componentId, out string name, out string instanceID);

            // The match is case-insensitive and can occur anywhere in the instance id, so
            // "tvkey.abc" becomes "TVKEY.ABC" and gets priority 100.
            if (instanceID.ToUpperInvariant().Contains("TVKEY") || instanceID.ToUpperInvariant().Contains("TVPLUS"))
            {
                priority = 100;
                FSLogger.DebugC("%s1, priority: %d1", priority, componentId);
                return true;
            }

            SourceManager.GetInstance().GetSourceInfo(instanceID, out var srcInfo);

            if (srcInfo == null)
            {
                FSLogger.ErrorC("requested [%s1] source info doesn't exist...", instanceID);
                return false;
            }
            else
            {
                switch (srcInfo.SettingMethod)
                {
                    // Setting-app sources are accepted only when they are a live TV cable box. Any
                    // other setting-app source is rejected.
                    case SourceSettingMethod.LaunchSettingApp:
                        if (SourceManager.GetInstance().IsLiveTVCableBox(srcInfo))
                        {
                            priority = 10;
                        }
                        else
                        {
                            return false;
                        }
                        break;
                    case SourceSettingMethod.Virtual:
                        priority = 10;
                        break;
                    // Any other setting method is accepted, and priority keeps whatever value the
                    // caller passed in.
                    default:

                        break;
                }

                return true;
            }
        }

        /// <summary>
        /// The origin is sent as the enum's text, which lets the receiver tell requests from
        /// different layers apart.
        /// </summary>
        public static void AddSourceToMedia(string componentId, AddToHomeFrom from)
        {
            FSLogger.DebugC($"{componentId}, {FSLogger.GetEnumName(from)}");

            Dictionary<string, string> pair = new Dictionary<string, string>();
            pair.Add("addToHomeType", "source");
            pair.Add("addToHomeId", componentId);
            pair.Add("addToHomeFrom", $"{from}");

            LaunchMedia(3, pair);
        }

        /// <summary>
        /// Same request as AddSourceToMedia, but typed "sourceBG" so the media app can treat it as
        /// a background add.
        /// </summary>
        public static void AddSourceBGToMedia(string componentId, AddToHomeFrom from)
        {
            FSLogger.DebugC($"{componentId}, {FSLogger.GetEnumName(from)}");

            Dictionary<string, string> pair = new Dictionary<string, string>();
            pair.Add("addToHomeType", "sourceBG");
            pair.Add("addToHomeId", componentId);
            pair.Add("addToHomeFrom", $"{from}");

            LaunchMedia(3, pair);
        }

        /// <summary>
        /// Edits the launcher list directly, using rules chosen by the request's origin. background
        /// only affects the ConnectionLayer path, where it turns off move and the hotplug userdata.
        /// </summary>
        public static void AddSourceToMediaLauncher(string componentId, AddToHomeFrom from, bool background = false)
        {
            FSLogger.InfoC("[%s1] %s2", FSLogger.GetEnumName(from), componentId);

            // For the setting-app origin, componentId can hold several ids joined by '|'. They are
            // handled together in AddSetupComponent through the event queue, and no id separation
            // is done here.
            if (from == AddToHomeFrom.LaunchSettingApp)
            {
                FSEventManager.Send(new FSEventManager.FunctionCallback<FSEventManager.Object>((FSEventManager.Object o) =>
                {
                    AddSetupComponent(componentId);
                }), new FSEventManager.Object(null));
                return;
            }

            Component.SeperateComponentID(componentId, out var name, out var instanceID);

            switch (from)
            {
                // Removes the current entry first. TV key sources are then placed at their
                // profile's launcher position, and other sources are re-added under the s/livetv
                // name.
                case AddToHomeFrom.ConfirmLayer:
                    CheckAndRemoveComponent(componentId);

                    if (instanceID.ToUpperInvariant().Contains("TVKEY"))
                    {
                        // Drops the first six characters, the length of "tvkey.", so "tvkey.abc"
                        // gives profile key "abc".
                        string profileKey = instanceID.Substring("tvkey.".Length);
                        Singleton<TVKeyManager>.GetInstance().GetTVKeyProfileData(profileKey, out var profileData);

                        if (profileData == null)
                        {
                            FSLogger.ErrorC("There is no profile data for %s1, But Add. (profile data will be upated)", instanceID);
                        }

                        // With no profile data the component still goes in, at position 0, because
                        // the profile is expected to be updated later.
                        InsertComponentToSpecificPosition(profileData != null ? profileData.launcherPosition : 0, Component.ComponentID("s/livetv", instanceID), false);
                    }
                    else
                    {

                        SourceManager.GetInstance().GetSourceInfo(instanceID, out var findInfo);
                        // Rebuilds the type-based id from the name and source type so that older
                        // entry can also be removed. With no source info, the type part is null.
                        string job = Component.ComponentID(name, findInfo?.SourceType.ToString());

                        CheckAndRemoveComponent(job);

                        FSEventManager.Send(new FSEventManager.FunctionCallback<FSEventManager.Object>((FSEventManager.Object o) =>
                        {
                            CheckAndInsertComponent(null, Component.ComponentID("s/livetv", instanceID), false);
                        }), null);
                    }
                    break;
                // Removes up to three forms of the entry: the type-based id, the s/livetv id and
                // the id as given. PC sources are then added back under the s/livetv id, and all
                // others under componentId.
                case AddToHomeFrom.ConnectionLayer:
                    SourceManager.GetInstance().GetSourceInfo(instanceID, out var srcInfo);

                    SourceCategory category = (srcInfo == null) ? SourceCategory.Invalid : srcInfo.SourceCategory;

                    string livetv_component = Component.ComponentID("s/livetv", instanceID);
                    string oldComponentId = Component.ComponentID(name, srcInfo?.SourceType.ToString());

                    bool ret = false;
                    ret = CheckAndRemoveComponent(oldComponentId);

                    ret |= CheckAndRemoveComponent(livetv_component);
                    ret |= CheckAndRemoveComponent(componentId);

                    var newComponentId = category == SourceCategory.PC ? livetv_component : componentId;

                    // When any removal happened, the add is queued through the event manager.
                    // Otherwise it runs at once. Both branches pass the same arguments.
                    if (ret)
                    {
                        FSEventManager.Send(new FSEventManager.FunctionCallback<FSEventManager.Object>((FSEventManager.Object o) =>
                        {
                            CheckAndAddComponent(newComponentId, !background, background ? null : Globals.HOTPLUG_POSTFIX);
                        }), null);
                    }
                    else
                    {
                        CheckAndAddComponent(newComponentId, !background, background ? null : Globals.HOTPLUG_POSTFIX);
                    }
                    break;
                // Adds the component with default move and no userdata, and only if it is not
                // already listed.
                case AddToHomeFrom.ChannelsLive:
                    CheckAndAddComponent(componentId);
                    break;
            }
        }

        /// <summary>
        /// tryTimes counts the attempts that remain and is set to 0 on success. Only
        /// LaunchRejectedException and TimeoutException allow another try, and there is no delay
        /// between attempts. Example with 3: reject (2 remain), reject (1 remain), success, and the
        /// loop ends. Three rejections log 2, 1 and 0, then the method gives up silently.
        /// </summary>
        private static void LaunchMedia(int tryTimes, Dictionary<string, string> payload)
        {
            do
            {
                try
                {
                    tryTimes--;
                    AppControl appControl = new AppControl
                    {
                        ApplicationId = "com.quavilor.tv.home.media"
                    };

                    foreach (var item in payload)
                    {
                        appControl.ExtraData.Add(item.Key, item.Value);
                    }

                    AppControl.SendLaunchRequest(appControl, null);

                    tryTimes = 0;   //Send Success
                }
                catch (Exception ex)
                {
                    if (ex is LaunchRejectedException || ex is TimeoutException)
                    {
                        FSLogger.InfoC("Remain retry(%d1), Launch Fail: %s1", tryTimes, ex.Message);
                    }
                    else
                    {
                        tryTimes = 0;   //Exit reason not launch
                        FSLogger.InfoC("Launch Error: %s1", ex.Message);
                    }
                }
            } while (tryTimes > 0);
        }

        /// <summary>
        /// Splits the id on '|' and appends each new, non-PC id to the current component list. The
        /// layer is reloaded once, and only if something was appended. For "a||pc|a" with a not yet
        /// listed, only "a" is added: the empty part, the PC source and the repeated "a" are all
        /// skipped.
        /// </summary>
        private static void AddSetupComponent(string id)
        {
            string[] array = id.Split('|');
            List<string> list = AppListManager.GetInstance().Components();
            bool flag = false;

            foreach (string text in array)
            {
                FSLogger.DebugC("comp :%s1", text);

                if (string.IsNullOrEmpty(text))
                {
                    continue;
                }

                Component.SeperateComponentID(text, out var name, out var instanceID);

                SourceManager.GetInstance().GetSourceInfo(instanceID, out var srcInfo);

                SourceCategory category = (srcInfo == null) ? SourceCategory.Invalid : srcInfo.SourceCategory;

                if (category == SourceCategory.PC)
                {
                    continue;
                }

                if (list.Contains(text))
                {
                    FSLogger.DebugC("%s1 is exist", text);
                }
                else
                {
                    flag = true;
                    list.Add(text);
                }
            }

            if (flag)
            {
                AppListManager.GetInstance().ReloadAppLayer(list, "Add Setup");
            }
        }

        /// <summary>
        /// Returns true only when the component was present and has been removed, which callers use
        /// to choose between queuing and adding immediately.
        /// </summary>
        private static bool CheckAndRemoveComponent(string componentId)
        {
            var appListManager = new AppListManager(null);

            if (appListManager.CheckComponent(componentId))
            {
                FSLogger.ErrorC("Remove duplicate [%s1] from Launcher", componentId);
                appListManager.RemoveComponent(componentId);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Does nothing when the component is already listed, so repeated requests do not create
        /// duplicates.
        /// </summary>
        private static void CheckAndAddComponent(string componentId, bool move = true, object userdata = null)
        {
            var appListManager = new AppListManager(null);

            if (!appListManager.CheckComponent(componentId))
            {
                appListManager.AddComponent(componentId, move, userdata);
            }
        }

        /// <summary>
        /// Same duplicate guard as CheckAndAddComponent, but inserts after previous instead of
        /// appending.
        /// </summary>
        private static void CheckAndInsertComponent(string previous, string componentId, bool move = true, object userdata = null)
        {
            var appListManager = new AppListManager(null);

            if (!appListManager.CheckComponent(componentId))
            {
                appListManager.InsertComponent(previous, componentId, move, userdata);
            }
        }


        /// <summary>
        /// Moves the requested position forward past entries whose preview contentId is
        /// "QUAVILOR_SERVICE1", then inserts after the entry just before the resulting index.
        /// Example: position 2, with entries 2 and 3 matching, gives a modified position of 4 and
        /// previous = comp_list[3].
        /// </summary>
        private static void InsertComponentToSpecificPosition(int position, string componentId, bool move = true, object userdata = null)
        {
            var appListManager = new AppListManager(null);

            List<string> comp_list = appListManager.Components();
            int modified_position = position;
            while (true)
            {
                // An index outside the list ends the scan without changing the position.
                if (modified_position < 0 || modified_position >= comp_list.Count) break;
                string component = comp_list[modified_position];
                Component.SeperateComponentID(component, out var app, out var instance);
                PreviewManager mgr = new PreviewManager();
                String value = "";
                mgr.Get(instance, "contentId", ref value);
                if (value == "QUAVILOR_SERVICE1")
                {
                    FSLogger.InfoC("MODIFIED. %d1 is SS1. (%s1)", modified_position, component);
                    modified_position += 1;
                    continue;
                }
                break;
            }

            int modified_previous = modified_position - 1;
            string previous = null;
            // At position 0 there is no preceding entry, so previous stays null.
            if (modified_previous >= 0)
            {
                previous = comp_list[modified_previous];
            }
            FSLogger.InfoC("Requested Position %d1, Modified Position %d2, previous %s1", position, modified_position, previous);
            appListManager.InsertComponent(previous, componentId, move, userdata);
        }
    }
}
