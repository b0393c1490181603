/*
 * Chooses which component receives focus when the screen is shown. SetFocusOnShow tries a fixed
 * chain of strategies and stops at the first one that reports success. Each strategy reads the
 * caller id and app control JSON from the Vdb singleton, or probes the system and app layers that
 * the handler returns. SetDefaultFocus runs only when every strategy fails. Most strategies end in
 * the private SetFocus, which runs the component through the ComponentThreadPool before passing
 * its Node to the BPI focus call. FocusComponent ranks candidates by the priority each reports
 * through WantToFocus, which the nested CheckPriority helper collects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Tizen.Applications;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.Core
{
    internal partial class AppListManagerST
    {
        /// <summary>
        /// Records one component's bid for focus when it is constructed. The constructor asks the
        /// component through WantToFocus and stores the reported priority and whether it wants
        /// focus. A null component leaves ret false and priority 0, so it can never be chosen.
        /// </summary>
        class CheckPriority
        {
            public CheckPriority(Component comp)
            {
                component = comp;
                if (comp==null)
                {
                    return;
                }
                FSLogger.DebugC("Before Wait : %s1", component.ID);
                m_CheckFocus();
            }

            void m_CheckFocus()
            {
                FSLogger.DebugC(" COMP:%s1", component.ID);
                // WantToFocus returns whether the component wants focus and writes its priority
                // through the ref argument. Priority only counts when ret is true, because
                // FocusComponent skips candidates whose ret is false.
                if (component.WantToFocus(ref priority))
                {
                    ret = true;
                    FSLogger.DebugC("Priority:%d1 <- %s1 ", priority, component.ID);
                }
            }

            public Component component = null;
            public int priority = 0;
            public bool ret = false;
        }


        /// <summary>
        /// Key in the app control JSON map whose value is the id of a component to focus directly.
        /// It is checked before the group tag key.
        /// </summary>
        private static readonly string COBA_REQUEST_FOCUS_ON = "__COBA_REQUEST_FOCUS_ON__";

        /// <summary>
        /// Each step returns once its strategy succeeds, so this order is the precedence: app
        /// control target, last focus, source entry point, multiview, voice settings,
        /// SetFocusOnBixby, launcher priority, source without an entry check, and finally the
        /// default.
        /// </summary>
        public void SetFocusOnShow()
        {
            using (new CheckTime())
            {
                // 0. App control data has priority
                // Activate, Reset
                if (SetFocusOnComponentViaAppControlData())
                {
                    return;
                }

                // 1. Enable last focus
                // WakeUp
                if (SetFocusOnLastFocus())
                {
                    return;
                }

                // 2. Check Current Source With EntryPoint While Screen Mirroring
                if (SetFocusOnCurrentSource(true))
                {
                    return;
                }

                // 3. Check Multiview
                if (SetFocusOnMultiview())
                {
                    return;
                }

                // 4. Check Setting if entrypoint == sttings
                if (SetFocusOnVoiceCommand())
                {
                    return;
                }

                // 5. Check Bixby
                if (SetFocusOnBixby())
                {
                    return;
                }

                // 6. Launcher
                if (SetFocusOnLauncher())
                {
                    return;
                }

                // Second call with the entry point check turned off. It succeeds whenever the
                // source layer exists, because if no source item wants focus it focuses the source
                // layer itself.
                if (SetFocusOnCurrentSource(false))
                {
                    return;
                }

                // Reached only when every strategy above returned false.
                FSLogger.ErrorC("Set Focus Componet does not exist");

                // 7. Default Focus
                // System layer's first component
                // 1 depth - highest priority component
                // 2 depth - highest priority component
                SetDefaultFocus();
            }
        }

        /// <summary>
        /// Fallback focus. The first child of the system layer is treated as a container, its
        /// children as layers, and the first child of the first layer gets focus. Each level is run
        /// through the thread pool before its children are read. A missing or empty level ends the
        /// method without setting any focus.
        /// </summary>
        private void SetDefaultFocus()
        {
            FSLogger.DebugC("SetDefaultFocus");

            if (handler?.GetAppListComponent(AppListManager.Type.System) == null)
            {
                FSLogger.DebugC("SystemLayer is not created yet");
                return;
            }
            var systemLayerChild = handler.GetAppListComponent(AppListManager.Type.System)?.ChildAll();

            if (systemLayerChild == null || systemLayerChild.Count <= 0)
            {
                FSLogger.DebugC("systemLayerChild does not exist");
                return;
            }

            Component focusComponent = systemLayerChild[0];

            if (focusComponent == null)
            {
                FSLogger.DebugC("focusComponent is null");
                return;
            }

            Singleton<ComponentThreadPool>.GetInstance().RunComponent(focusComponent);

            var layerList = focusComponent?.ChildAll();

            if (layerList == null || layerList.Count <= 0)
            {
                FSLogger.DebugC("layerList does not exist");
                return;
            }

            // Every layer is run, not just the first, although only the first layer's children are
            // considered for focus.
            foreach (var item in layerList)
            {
                Singleton<ComponentThreadPool>.GetInstance().RunComponent(item);
            }

            // first layer
            var previewComponentList = layerList[0].ChildAll();

            if (previewComponentList == null || previewComponentList.Count <= 0)
            {
                FSLogger.DebugC("previewComponentList does not exist");
                return;
            }

            //First Item Focus
            SetFocus(previewComponentList[0]);

            FSLogger.DebugC("SetFocusOnCurrentSource !!!");
        }



        /// <summary>
        /// Highest-precedence strategy. It needs a non-empty caller app id and app control data
        /// that parses as a string-to-string JSON map. A direct target id is tried first. Otherwise
        /// a group tag is resolved through PreviewManager to a component id, and focus goes to the
        /// first grandchild of that component. Both paths call the component's own SetFocus, not
        /// the private helper.
        /// </summary>
        private bool SetFocusOnComponentViaAppControlData()
        {
            string callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            if (string.IsNullOrEmpty(callerAppId))
            {
                FSLogger.DebugC("No callerAppID");
                return false;
            }

            string appControlData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            if (string.IsNullOrEmpty(appControlData))
            {
                return false;
            }

            var appControlDataMap = JsonMap.Deserialize<Dictionary<string, string>>(appControlData);
            if (appControlDataMap == null)
            {
                return false;
            }

            List<Component> list = new List<Component>();

            if (appControlDataMap.TryGetValue(COBA_REQUEST_FOCUS_ON, out string value))
            {
                // A max of 1 stops the search at the first match. GetComponents clears the list
                // first, so an empty list means no component has that id.
                GetComponents(value, ref list, 1);
                if (list.Count != 0)
                {
                    FSLogger.ErrorC("Caller:[%s1] Target:[%s2]", callerAppId, value);
                    list[0].SetFocus();
                    return true;
                }
            }

            if (appControlDataMap.TryGetValue("__COBA_REQUEST_FOCUS_GROUPTAG__", out string groupTag))
            {
                var prvManager = new PreviewManager();
                string compID = "";
                // Looks up the ComponentID stored for the group tag. If no component matches it,
                // the group path falls through to false.
                prvManager.Get(groupTag, "ComponentID", ref compID);

                list = new List<Component>();
                GetComponents(compID, ref list);
                if (list.Count != 0)
                {
                    Component comp = list[0];
                    var layerCompList = comp.ChildAll();
                    // Walks component, then its first layer, then that layer's first group. A
                    // missing level at any depth makes the method return false.
                    if (layerCompList?.Count > 0)
                    {
                        var groupList = layerCompList[0].ChildAll();
                        if (groupList?.Count > 0)
                        {
                            groupList[0].SetFocus();
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Restores the component that ComponentObserver last focused, but only when that component
        /// asks to keep focus through WantToMaintainLastFocus.
        /// </summary>
        private bool SetFocusOnLastFocus()
        {
            var lastFocused = Singleton<ComponentObserver>.GetInstance().LastFocusedComponent();
            FSLogger.DebugC("LastFocusedComponent ID: %s1", lastFocused?.ID);

            if (lastFocused != null && lastFocused.WantToMaintainLastFocus())
            {
                //Keep LastFocus
                FSLogger.DebugC("SetFocusOnLastFocus !!!");
                SetFocus(lastFocused);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies only when entry_point is multiview_key and the system layer has a visible
        /// d/multiscreen child. Modules are searched in order for the first visible item that wants
        /// focus. If none does, the multiscreen layer itself is focused, so the method returns true
        /// whenever that layer exists and is visible.
        /// </summary>
        private bool SetFocusOnMultiview()
        {
            // Entry Point Only
            string data = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            FSLogger.DebugC("AppControlData: %s1", data);
            if (data == null || data == "")
            {
                return false;
            }

            var appControlDataMap = JsonMap.Deserialize<Dictionary<string, string>>(data);
            if (appControlDataMap == null)
            {
                return false;
            }
            if (appControlDataMap.ContainsKey("entry_point") == false ||
                appControlDataMap["entry_point"] != "multiview_key")
            {
                return false;
            }

            if (handler?.GetAppListComponent(AppListManager.Type.System) == null)
            {
                FSLogger.DebugC("SystemLayer is not created yet");
                return false;
            }

            var multiViewLayer = handler?.GetAppListComponent(AppListManager.Type.System)?.Child("d/multiscreen");

            if (multiViewLayer == null || multiViewLayer.Visible == false)
            {
                FSLogger.DebugC("d/multiscreen does not exist");
                return false;
            }

            Singleton<ComponentThreadPool>.GetInstance().RunComponent(multiViewLayer);

            Component followingComponent = multiViewLayer;
            bool bFind = false;

            foreach (Component module in multiViewLayer?.ChildAll())
            {
                foreach (Component item in module?.ChildAll())
                {
                    // The priority written by WantToFocus is not used here. The first willing item
                    // in iteration order wins, not the one with the highest priority.
                    int headBlankCount = 0;
                    if (item != null && item.Visible == true && item.WantToFocus(ref headBlankCount))
                    {
                        followingComponent = item;
                        FSLogger.DebugC("found item - %s1", followingComponent.ClassID);
                        bFind = true;
                        break;
                    }
                }

                // The inner break only leaves the item loop, so this flag is what ends the module
                // loop.
                if (bFind)
                {
                    break;
                }
            }

            SetFocus(followingComponent);
            FSLogger.DebugC("%s1 - SetFocusOnMultiview !!!", followingComponent.ClassID);
            return true;
        }

        /// <summary>
        /// With checkEntryPoint true it only continues when entry_point is source_key or
        /// no_sign_popup; with false the entry point is not inspected. Focus goes to the first
        /// child of s/source.layer that wants focus, or to s/source itself if none does. It returns
        /// false only when the system layer, s/source or its s/source.layer child is missing.
        /// </summary>
        private bool SetFocusOnCurrentSource(bool checkEntryPoint)
        {
            FSLogger.DebugC("checkEntryPoint: %s1", checkEntryPoint?"T":"F");

            if (checkEntryPoint)
            {
                string data = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
                FSLogger.DebugC("AppControlData: %s1", data);
                if (data == null || data == "")
                {
                    return false;
                }
                var appControlDataMap = JsonMap.Deserialize<Dictionary<string, string>>(data);
                if (appControlDataMap == null)
                {
                    return false;
                }
                if (appControlDataMap.ContainsKey("entry_point") == false ||
                    !(appControlDataMap["entry_point"] == "source_key" || appControlDataMap["entry_point"] == "no_sign_popup"))
                {
                    return false;
                }
            }

            if (handler?.GetAppListComponent(AppListManager.Type.System) == null)
            {
                FSLogger.DebugC("SystemLayer is not created yet");
                return false;
            }

            var appLayer = handler?.GetAppListComponent(AppListManager.Type.System)?.Child("s/source");

            if (appLayer == null)
            {
                FSLogger.DebugC("s/source does not exist");
                return false;
            }

            Singleton<ComponentThreadPool>.GetInstance().RunComponent(appLayer);

            // Takes the first child whose ClassID is s/source.layer. If there is none, the
            // null-conditional chain yields null and the method returns false.
            var layerCompList = appLayer?.ChildAll().Where(item => item.ClassID == "s/source.layer").FirstOrDefault()?.ChildAll();
            if (layerCompList == null)
            {
                return false;
            }

            Component followingComponent = appLayer;
            foreach (var layer in layerCompList)
            {
                FSLogger.DebugC("item ID: %s1", layer?.ID);

                int headBlankCount=0;
                // As in the multiview search, the reported priority is discarded and the first
                // willing layer wins.
                if(layer.WantToFocus(ref headBlankCount))
                {
                    followingComponent = layer;
                    break;
                }
            }

            SetFocus(followingComponent);

            FSLogger.DebugC("SetFocusOnCurrentSource !!!");
            return true;
        }

        /// <summary>
        /// Applies only when the caller app id equals the voice app id below and entry_point is
        /// settings. In that case the first child of s/setting.layer under the system layer's
        /// s/setting child gets focus.
        /// </summary>
        private bool SetFocusOnVoiceCommand()
        {
            string data = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            FSLogger.DebugC("CallerAppId: %s1", data);
            if (data != "org.tizen.voice-app")
            {
                return false;
            }

            string data_2 = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            FSLogger.DebugC("AppControlData: %s1", data_2);
            if (data_2 == null || data_2 == "")
            {
                return false;
            }

            Dictionary <string, string>  appControlData= JsonMap.Deserialize<Dictionary<string, string>>(data_2);
            if (appControlData == null)
            {
                return false;
            }
            if (appControlData.ContainsKey("entry_point") == false ||
                appControlData["entry_point"] != "settings")
            {
                return false;
            }

            var appLayer = handler?.GetAppListComponent(AppListManager.Type.System)?.Child("s/setting");

            if (appLayer == null)
            {
                FSLogger.DebugC("s/setting does not exist");
                return false;
            }

            var layerCompList = appLayer?.Child("s/setting.layer")?.ChildAll();

            if (layerCompList == null || layerCompList.Count <= 0)
            {
                return false;
            }

            // The settings layer has at least one child here.
            Component followingComponent = layerCompList[0];

            SetFocus(followingComponent);

            FSLogger.DebugC("SetFocusOnVoiceCommand !!!");
            return true;
        }

        /// <summary>
        /// Applies only to the two caller ids listed. The target is the system layer child whose id
        /// is stored under BixbySetFocusCompID.
        /// </summary>
        private bool SetFocusOnBixby()
        {
            var callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            FSLogger.DebugC("CallerAppId: %s1", callerAppId);

            if (callerAppId != "org.tizen.voice-client" &&
                callerAppId != "org.example.bixby_client_emulator")
            {
                return false;
            }
            var compID = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.BixbySetFocusCompID);
            FSLogger.DebugC("SetFocusCompID: %s1", compID);
            if (compID == null || compID == "")
            {
                return false;
            }

            var layer = handler?.GetAppListComponent(AppListManager.Type.System)?.Child(compID);

            if (layer == null)
            {
                FSLogger.DebugC("%s1 does not exist", compID);
                return false;
            }

            SetFocus(layer);
            // Clearing the stored id makes a later show return false at the empty-id check instead
            // of focusing the same child again. When the child is missing, the id is left in
            // place.
            Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.BixbySetFocusCompID, "");

            FSLogger.DebugC("SetFocusOnBixby !!!");
            return true;
        }

        /// <summary>
        /// Needs both the system and app layers. It then lets FocusComponent pick the highest
        /// bidder among all their direct children.
        /// </summary>
        private bool SetFocusOnLauncher()
        {
            if (handler?.GetAppListComponent(AppListManager.Type.System) == null
                || handler?.GetAppListComponent(AppListManager.Type.App) == null)
            {
                FSLogger.ErrorC("componentSystemLayer and compoenntAppLayer are null");
                return false;
            }
            bool ret = false;
            using (new CheckTime())
            {
                Component focusComponent = FocusComponent(null);

                if (focusComponent != null)
                {
                    SetFocus(focusComponent);
                    FSLogger.DebugC("SetFocusOnLauncher !!!");

                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Shared focus path: the component is run through the thread pool before its Node goes to
        /// the BPI focus call. The component must be non-null, because its Node and ID are read
        /// directly.
        /// </summary>
        private void SetFocus(Component component)
        {
            Singleton<ComponentThreadPool>.GetInstance().RunComponent(component);
            FSLogger.DebugC("SetFocus : %s1, ID:%s2", component.Node?.ToString(), component.ID);
            BPIFactory.GetInstance().SetFocus(component.Node);
        }

        /// <summary>
        /// Builds a CheckPriority for each component in list. When list is null, it uses each
        /// direct child of the system layer, followed by each child of the app layer. The candidate
        /// with the strictly highest priority above 0 wins, and on a tie the earlier one is kept,
        /// so system children beat app children at equal priority. Example: bids of 3, 5 and 5 pick
        /// the first 5. A willing candidate that reports 0 never wins, and the result is null when
        /// no bid exceeds 0.
        /// </summary>
        private Component FocusComponent(List<Component> list)
        {
            int priority = 0;
            Component component = null;

            List<CheckPriority> candidates = new List<CheckPriority>();

            if (list != null)
            {
                foreach (Component it in list)
                {
                    candidates.Add(new CheckPriority(it));
                }
            }
            else
            {
                foreach (Component it in handler?.GetAppListComponent(AppListManager.Type.System)?.ChildAll())
                {
                    candidates.Add(new CheckPriority(it));
                }
                foreach (Component it in handler?.GetAppListComponent(AppListManager.Type.App)?.ChildAll())
                {
                    candidates.Add(new CheckPriority(it));
                }
            }
            foreach (var cp in candidates)
            {
                if (cp.ret == true)
                {
                    FSLogger.DebugC("  min:%d1, item.priority:%d2, ID:%s1", priority, cp.priority, cp.component.ID);
                    if (priority < cp.priority)
                    {
                        component = cp.component;
                        priority = cp.priority;
                    }
                }
            }
            return component;
        }
    }
}
