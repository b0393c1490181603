/*
 * Keeps the launcher's row of app tiles in step with its AppLayerCache. Each add, insert, remove,
 * rename and move is applied to m_control.listComponent, to layerApp and to the BPI node tree
 * through BPIFactory. Run registers this object for ONETOUCH_CONTEXTAWARE config changes and
 * disclaimer events and starts app sync; OnExit drops only the config registration. A timer
 * started in the constructor with a 15 second delay asks MakeYourSmarthub for data, but only when
 * the default disclaimer is agreed, the network is up and the wizard is off. OnComplete compares
 * the returned QUAVILOR_SERVICE1 entries with the existing tiles and posts removals and placements
 * to cbCheckSS1App through FSEventManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using static Tizen.TV.Service.CoBA.Common.FSLogger;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class ComponentAppLayer : ComponentAppLayerBase, IConfigStrListener, MakeYourSmarthub.ISmartHubListener,
        Tizen.TV.Service.CoBA.BPI.Library.ITimer, IDisclaimerChangedListener
    {
        /// <summary>
        /// Backing cache for the layer's tiles; every list change below is mirrored into it so the
        /// cache and listComponent stay aligned.
        /// </summary>
        private AppLayerCache layerApp = null;

        // TIMER
        static readonly uint TIMER_DELAY = 15 * 1000; // 15sec
        /// <summary>
        /// Timer whose OnTimer callback starts the QUAVILOR_SERVICE1 tile check.
        /// </summary>
        private CSTimer timer = null;
        private Semaphore semCheckSS1 = new Semaphore(0, 50);
        /// <summary>
        /// Source of the remote tile data; OnComplete reads its cache after RequestMakeYourSmartHub
        /// reports back to this listener.
        /// </summary>
        private MakeYourSmarthub mysh = new MakeYourSmarthub();

        public ComponentAppLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // layerApp must exist before the control is built, because CompAppLayerCache wraps it.
            layerApp = new AppLayerCache(this);
            m_control = new CompAppLayerControl(this, new CompAppLayerCache(layerApp));

            // TIMER for Make Your SmartHub 
            timer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
            // The handler is set before Start, so the first expiry already reaches OnTimer.
            timer.SetHandler(this);
            timer.Start(".ctor");
        }

        /// <summary>
        /// Factory entry that returns a new layer for the given parent and instance ID.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new ComponentAppLayer(parent, instanceId);
        }

        public override void OnExit()
        {
            base.OnExit();
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.ONETOUCH_CONTEXTAWARE,
                this);
        }

        public override void Run(int syncCount = 0)
        {
            // The base run comes first, then config and disclaimer registration, then app sync;
            // the config registration is undone in OnExit.
            base.Run(syncCount);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.ONETOUCH_CONTEXTAWARE, this);
            Singleton<Disclaimer>.GetInstance().RegisterEventHandler(this);
            Singleton<AppSyncManager>.GetInstance().SyncStart();
        }

        public override void OnMove(int from, int to)
        {
            FSLogger.DebugC($"OnMove from:{from} , to;{to}", PARAM10);
            var applicationManager = new AppListManager(null);
            var launcherType = 0;
            var appID = "";
            var index = 0;
            // The tile is read at its old index before base.OnMove changes positions. Its status
            // goes back to Normal, which ends the WaitingForUserResponse state that a move-mode
            // AddComponent sets.
            var component = m_control.listComponent[from];
            component.SetStatus(Component.Status.Normal);
            
            // PositionIndex fills the three ref values, but only launcherType is used afterwards,
            // for the KPI report.
            component.PositionIndex(ref launcherType, ref appID, ref index);
            
            base.OnMove(from, to);
            // AppListManager receives the same from/to pair after the base class has handled it.
            applicationManager.MoveComponent(from, to);
            
            KPIManager.SendMoveLauncher(component, launcherType);
        }

        public override void OnRemove(Entity entity)
        {
        }

        

        public override int LauncherTileCount()
        {
            // The count is the length of listComponent, so it includes tiles still waiting for a
            // move response.
            return m_control.listComponent.Count;
        }

        public override bool AddComponent(string id, bool move, object userdata)
        {
            // When LauncherCommon.CheckMax reports true, nothing is created and false is returned.
            if (LauncherCommon.CheckMax(id))
                return false;

            try
            {
                FSLogger.DebugC($"AddComponent ID:{id}", PARAM10);
                var component = Singleton<ComponentManager>.GetInstance().Instance(id, this);
                if (component == null)
                {
                    FSLogger.ErrorC($"ComponentMangaer doesn't component such as {id}", PARAM10);
                    return false;
                }

                // In move mode the tile stays in WaitingForUserResponse until OnMove resets it to
                // Normal.
                if (move)
                    component.SetStatus(Component.Status.WaitingForUserResponse);

                if (userdata != null)
                    component.SetUserData(userdata);

                component.Run(0);
                m_control.listComponent.Add(component);
                layerApp.AddComponent(id);

                LauncherCommon.AttachMenu(component);

                if (move)
                {
                    // userdata counts as the hotplug marker only when it is a string equal to
                    // Globals.HOTPLUG_POSTFIX. Any other type casts to null and compares false, so
                    // the move then uses the non-root node.
                    var useRootNode = Globals.HOTPLUG_POSTFIX == userdata as string;
                    BPIFactory.GetInstance().RequestMove(component.Node, useRootNode);
                }
                else
                {
                    // Without a move, the tile's elements and item are drawn right away.
                    component.UpdateElements();
                    component.UpdateItem();
                }
            
                Singleton<VoiceManager>.GetInstance().RegisterVoiceCommand(component.VoiceName(), VCAction.CompSelect,
                    component);
            }
            catch (Exception e)
            {
                // Any failure is logged and reported as false instead of reaching the caller.
                FSLogger.Exception(e);
                return false;
            }

            return true;
        }

        public override Component InsertComponent(string previous, string id, bool move, object userdata)
        {
            // Returns the new component, or null when the limit check fails or any step throws.
            if (LauncherCommon.CheckMax(id))
                return null;

            Component comp = null;
            try
            {
                FSLogger.DebugC($"InsertComponent // PreviousID:{previous}, ID:{id}", PARAM10);

                // get previous index in layer control 
                int previousIndex = 0;
                // With no previous ID the base index stays 0. A previous ID that is not in
                // listComponent throws, and the catch below turns that into a null result.
                if (!string.IsNullOrEmpty(previous))
                {
                    previousIndex = m_control.listComponent.FindIndex(_comp => _comp.ID == previous);
                    FSLogger.DebugC($"previousIndex:{previousIndex}", PARAM10);
                    if (previousIndex == -1)
                        throw new Exception("previousIndex should not -1");
                }

                // search existing SS1 & get the index 
                int lastQuavilorService1Index = 0;
                string lastSSID = "";
                var foundSS1 = false;
                var pm = new PreviewManager();
                foreach (var _comp in m_control.listComponent)
                {
                    string contentId = "";
                    // contentId comes from PreviewManager first and falls back to the downloadable
                    // app info looked up by InstanceID.
                    pm.Get(_comp.InstanceID, "contentId", ref contentId);
                    FSLogger.DebugC(
                        $" ID:{_comp.ID} / instanceID:{_comp.InstanceID} / contentId:{contentId}", PARAM10);
                    if (string.IsNullOrEmpty(contentId))
                    {
                        var app = FSWebApp.GetAppInfoByStoreIdOrAppId(_comp.InstanceID);
                        if (app != null)
                        {
                            contentId = app.ContentID;
                        }
                        else
                        {
                            FSLogger.ErrorC(
                                $"downloadableApp info is null. {_comp.InstanceID}", PARAM10);
                        }
                    }

                    if (contentId == "QUAVILOR_SERVICE1")
                    {
                        lastQuavilorService1Index++;
                        lastSSID = _comp.ID;
                        foundSS1 = true;
                    }
                }

                // calculate insert position
                var insertIndex = 0;
                FSLogger.DebugC($"previousIndex:{previousIndex}, lastQuavilorService1Index:{lastQuavilorService1Index}",
                    PARAM10);
                // Example: two matching tiles and previousIndex 0 give insertIndex 2, with
                // previous replaced by the last matching ID. With previousIndex 3 instead,
                // insertIndex is 4, or Count if the list is shorter. With no previous ID and no
                // matches, it is 1.
                if (foundSS1 && lastQuavilorService1Index > previousIndex)
                {
                    insertIndex = lastQuavilorService1Index;
                    previous = lastSSID;
                }
                else
                {
                    insertIndex = previousIndex + 1;
                    var appCount = m_control.listComponent.Count;
                    // The cap keeps Insert inside its valid range of 0 to Count.
                    if (appCount < insertIndex)
                    {
                        FSLogger.DebugC($"Insert Index [{insertIndex}] is greater than total count [{appCount}]",
                            PARAM10);
                        insertIndex = appCount;
                    }
                }

                // insert app to layer 
                FSLogger.DebugC($"Coordinated Insert Index:{insertIndex}, Previous ID:{previous}", PARAM10);
                // Child(previous) resolves the parent passed to Run; previous may already have
                // been replaced by the last matching ID above.
                var parent = Child(previous);
                comp = Singleton<ComponentManager>.GetInstance().Instance(id, this);
                if (comp == null)
                    throw new Exception(id + " component is not exist in ComponentManager");

                if (userdata != null)
                    comp.SetUserData(userdata);

                comp.Run(parent);
                m_control.listComponent.Insert(insertIndex, comp);
                // The cache receives the previous ID rather than the index, so it places the tile
                // next to its neighbour.
                layerApp.InsertComponent(previous, id);

                LauncherCommon.AttachMenu(comp);

                // Unlike AddComponent, a move here always uses the non-root node and never sets
                // WaitingForUserResponse.
                if (move)
                    BPIFactory.GetInstance().RequestMove(comp.Node, false);
                else
                {
                    comp.UpdateElements();
                    comp.UpdateItem();
                }

                Singleton<VoiceManager>.GetInstance().RegisterVoiceCommand(comp.VoiceName(), VCAction.CompSelect,
                    comp);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return null;
            }

            return comp;
        }

        public override void RemoveComponent(string id)
        {
            using (new CheckTime("RemoveComponent id: " + id))
            {
                // Every later use of the component goes through ?., so a null from Child does not
                // throw. The cache removal by id runs either way.
                var component = Child(id);

                Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommand(component?.VoiceName(), VCAction.CompSelect,
                    component);

                layerApp.RemoveComponent(id);

                // The tile is detached from its parent before its BPI node is removed.
                component?.Parent.RemoveChild(component);
                BPIFactory.GetInstance().RemoveItem(component?.Node);
            }
        }

        public override void RenameComponent(string oldname, string newname)
        {
            try
            {
                FSLogger.DebugC($"RenameComponent From:{oldname}, To:{newname}", PARAM10);
                Component child = m_control.listComponent.Find(it => it.ID == oldname);

                if (child != null)
                {
                    // Only the last segment of newname becomes the tile's ID, while the cache
                    // receives the full newname.
                    Component.SeperateComponentID(newname, out string _, out string lastID);
                    child.SetID(lastID);
                    layerApp.RenameComponent(oldname, newname);

                    child.UpdateElements();
                    child.UpdateItem();
                }
                else
                {
                    // When oldname is not found, the current IDs are logged and nothing changes.
                    foreach (var it in m_control.listComponent)
                        FSLogger.DebugC($"ID:{it.ID}", PARAM10);
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        public override void MoveComponent(int from, int to)
        {
            // Example: tiles A B C D with from 1 and to 3 become A C D B. The index to is applied
            // after the removal has shifted the later tiles down.
            Component component = m_control.listComponent[from];
            
            m_control.listComponent.RemoveAt(from);
            m_control.listComponent.Insert(to, component);
            // Only the moved tile is refreshed.
            m_control.listComponent[to].UpdateAll();

            layerApp.MoveComponent(from, to);
        }

        public override void ReloadSmartHub(bool force = false)
        {
            layerApp.ReloadSmartHub(force);
        }

        //
        // IConfigStrListener Implementation ( apply only Eden Profile )
        // 
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            // Run registers only ONETOUCH_CONTEXTAWARE, so any other key throws here.
            switch (key)
            {
                case FSConfigAdapter.StrKey.ONETOUCH_CONTEXTAWARE:
                    OnMakeYourSmartHub(key, changedValue);
                    break;

                default:
                    throw new Exception($"Unknown key:{key}");
            }
        }

        private void OnMakeYourSmartHub(FSConfigAdapter.StrKey key, string changedValue)
        {
            // Outside the Eden profile the change is ignored.
            if (!FSSystemProperty.IsEdenProfile)
            {
                FSLogger.DebugC("It is not Eden profile, ignore it", PARAM10);
                return;
            }

            FSLogger.DebugC($"OnMakeYourSmartHub : {changedValue}", PARAM10);
            // The current config value is read back instead of using changedValue, and only "done"
            // triggers the rebuild.
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.ONETOUCH_CONTEXTAWARE,
                out var curChangedValue);
            if (curChangedValue == "done")
            {
                // Inside one bulk operation, the steps run in this order: voice commands for all
                // children are dropped while the children still exist, the cache reloads, the
                // layer node and its children are removed, and LoadApp(-1) loads the app list
                // again.
                using (new CheckTime("OnMakeYourSmartHub done"))
                using (BPIFactory.GetInstance().NewBulkOperation())
                {
                    Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommandList(ChildAll(),
                        VCAction.CompSelect);
                    ReloadSmartHub();
                    BPIFactory.GetInstance().RemoveItem(this.Node);
                    RemoveChildAll();

                    var componentList = new AppListManager(null);
                    componentList.LoadApp(-1);
                }
            }
        }

        //
        // Implement (new)SmartHubListener
        //
        private void m_CheckSS1()
        {
            string wizardMode;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.WIZARD_MODE, out wizardMode);
            FSLogger.DebugC($"wizardMode:{wizardMode}", PARAM10);

            // All three conditions must hold: default disclaimer agreement, a connected network
            // and WIZARD_MODE equal to OFF. Otherwise no request is made, and nothing here leads
            // to OnComplete.
            if (Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault() &&
                FSNetworkUtil.FlagNetworkConnected() &&
                wizardMode == "OFF")
            {
                FSLogger.DebugC("m_CheckSS1", PARAM10);
                mysh.RequestMakeYourSmartHub(this);
            }
        }

        /// <summary>
        /// Runs when the MakeYourSmarthub request finishes; a failed request or an empty cache
        /// leaves the tiles unchanged.
        /// </summary>
        public void OnComplete(bool success)
        {
            
            if (!success)
            {
                FSLogger.ErrorC("Failed to get mysh data",PARAM10);
                return;
            }

            var data = mysh.GetMakeYourSmartHubCache();
            if(data == null || data.Count == 0)
            {
                FSLogger.ErrorC("list is null or empty",PARAM10);
                return;
            }

            var ss1AppList = new List<MakeYourSmarthub.Data>();
            foreach (var item in data)
            {
                // An entry qualifies when its contentId is QUAVILOR_SERVICE1 or its
                // launcherAppType is SS1. Each kept entry gets contentId set to QUAVILOR_SERVICE1,
                // so later lookups match on that one value.
                if (!string.Equals(item.contentId, "QUAVILOR_SERVICE1") && !string.Equals(item.launcherAppType, "SS1"))
                    continue;

                FSLogger.DebugC($"QUAVILOR_SERVICE1 app is found! appId[{item.appId}] title[{item.title}]", PARAM10);
                item.contentId = "QUAVILOR_SERVICE1";
                ss1AppList.Add(item);
            }

            var pm = new PreviewManager();
            var am = new AppListManager(null);
            var removeList = new List<Component>();

            // delete fake SS1
            foreach (var component in m_control.listComponent)
            {
                // Only web app tiles already tagged QUAVILOR_SERVICE1 in PreviewManager are
                // checked. Those whose InstanceID has no matching appId in the fresh list are
                // queued for removal.
                if (component.ClassID != CompWebApp.CLASS_ID)
                    continue;

                string contentId = "";
                pm.Get(component.InstanceID, "contentId", ref contentId);
                if (!string.Equals(contentId, "QUAVILOR_SERVICE1"))
                    continue;

                var localHasApp = ss1AppList.Where(item => item.appId == component.InstanceID).FirstOrDefault();
                if (localHasApp != null)
                    continue;

                FSLogger.DebugC($"{component.ID} SS1 -> Launcher App", PARAM10);
                removeList.Add(component);
            }

            // With nothing to remove and nothing to place, no event is posted.
            if (removeList.Count == 0 && ss1AppList.Count == 0)
                return;

            // sort the items
            if (ss1AppList.Count != 0)
                ss1AppList.Sort((data1, data2) => data1.order.CompareTo(data2.order));

            // The two lists travel as object[] { removeList, ss1AppList }, and cbCheckSS1App casts
            // them back in that same order.
            FSEventManager.Send(cbCheckSS1App, new FSEventManager.Object(null, new object[] { removeList, ss1AppList }),
                FSEventManager.Priority.Mid);
        }

        /// <summary>
        /// Applies the removals and placements that OnComplete posted through FSEventManager.
        /// </summary>
        private void cbCheckSS1App(FSEventManager.Object o)
        {
            List<Component> removeList = (List<Component>)((object[])o.param)[0];
            List<MakeYourSmarthub.Data> ss1AppList = (List<MakeYourSmarthub.Data>)((object[])o.param)[1];
            FSLogger.DebugC($"removeList: {removeList.Count}, ss1AppList: {ss1AppList.Count}", PARAM10);
            AppListManager am = new AppListManager(null);
            var pm = new PreviewManager();
            foreach (var component in removeList)
            {
                FSLogger.DebugC($"Remove Component: {component.ID}", PARAM10);
                // contentId and fixed_position are cleared before removal, so the preview data no
                // longer tags the tile as QUAVILOR_SERVICE1.
                pm.Set(component.InstanceID, "contentId", "");
                pm.Set(component.InstanceID, "fixed_position", "false", true);
                am.RemoveComponent(component.ID);
            }

            var compNameList = new AppListManager(null).Components();
            for (int index = 0; index < ss1AppList.Count; ++index)
            {
                FSLogger.DebugC($"SS1 App {ss1AppList[index].appId}, {ss1AppList[index].title}, {ss1AppList[index].order}",
                    PARAM10);

                string storeId = ss1AppList[index].appId;
                string componentId = Component.ComponentID(CompWebApp.CLASS_ID, storeId);

                // Preview values are written under the store ID before the tile is looked up or
                // inserted.
                pm.Set(storeId, "focused_icon", ss1AppList[index].focusedIcon);
                pm.Set(storeId, "unfocused_icon", ss1AppList[index].normalIcon);
                pm.Set(storeId, "title", ss1AppList[index].title);
                pm.Set(storeId, "stored_id", ss1AppList[index].appId);
                pm.Set(storeId, "contentId", ss1AppList[index].contentId);
                pm.Set(storeId, "type", "WebAppLauncher", true);
                pm.Set(storeId, "fixed_position", "true", true); 

                // A tile counts as present only when Components() has a name containing storeId
                // and listComponent holds the exact componentId.
                bool hasComponent = (compNameList != null) && (compNameList.Where(id => id.Contains(storeId)).FirstOrDefault() != null)
                    && m_control.listComponent.Any(c => c.ID == componentId);

                if (hasComponent)
                {
                    // First, not FirstOrDefault: presence above also requires a tile with the
                    // exact componentId, so one is always found here.
                    Component targetComp = m_control.listComponent.Where(id => id.ID == componentId).First();
                    var pos = Position(targetComp);
                    // position move request
                    if ( pos != index)
                    {
                        var current = m_control.listComponent[pos].Node;
                        object prev =
                            index == 0
                                ? null
                                : (index < pos)
                                    ? m_control.listComponent[index - 1].Node
                                    : m_control.listComponent[index].Node;
                        BPIFactory.GetInstance().MoveItem(null, prev, current);
                    }
                    pm.Save();
                    LauncherCommon.AttachMenu(targetComp);
                    targetComp.UpdateElements();
                    targetComp.UpdateItem();
                
                }
                else
                {
                    // Missing tiles are inserted with a null previous ID, unless AppListManager
                    // already knows the componentId.
                    if (!am.CheckComponent(componentId))
                    {
                        FSLogger.DebugC($"InsertComponent: {componentId}", PARAM10);
                        am.InsertComponent(null, componentId);
                    }
                }
            }
        }

        //
        // IDisclaimerChangedListener impl for agree default value changed
        //
        public void OnDisclaimerChanged(object arg)
        {
            // Acts only when the default disclaimer is agreed and ONETOUCH_CONTEXTAWARE reads
            // NotAgree; it then forces a SmartHub reload through the cache.
            bool isDefaultDisclaimerAgree =
                Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault();
            if (!isDefaultDisclaimerAgree)
                return;

            using (new CheckTime($"DefaultDisclaimerAgree: {isDefaultDisclaimerAgree}"))
            {
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.ONETOUCH_CONTEXTAWARE,
                    out var changedValue);
                if (changedValue == "NotAgree")
                {
                    layerApp.ReloadSmartHub(true);
                }
            }
        }

        //
        // ITimer Impl for checking SS1 orininal App
        // 
        public bool OnTimer()
        {
            // The check runs through FSParallelThread.Task, and exceptions are caught and logged
            // inside the task. DemoChecker's singleton is fetched afterwards, and only that fetch
            // is timed under AddUsbCB.
            FSParallelThread.Task((o) =>
            {
                try
                {
                    using (var ct = new CheckTime("m_CheckSS1"))
                        m_CheckSS1();

                    using (var ct = new CheckTime("AddUsbCB"))
                        Singleton<DemoChecker>.GetInstance();
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }

                return null;
            }, null, false, 5000);

            return false;
        }
    }
}
