/*
 * Keeps a launcher's list of component ids, optionally persisted in a LauncherLayerCache, in step
 * with the components shown under launcherLayer. Add either adds at once, or, when the configured
 * category ID differs from categoryID or the category type is "partial", queues the request,
 * registers for BPI events and asks for the category page to load; OnBPIEvent then replays the
 * queue through AddToLauncher. Insert, Remove, Rename and Move change the cache first and then the
 * layer's listComponent and nodes. Until SetLauncherLayer supplies a layer, those methods log and
 * return after changing only the cache. Notify and SetAppList report changes to AppListManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.TV.Service.CoBA.Core
{
    public abstract class LauncherManagerBase : OnBPIListener
    {
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Null when no cachePath is given; every ?. call on it then does nothing, so IsExist
        /// returns false and GetCurrentList returns a fresh empty list.
        /// </summary>
        private LauncherLayerCache currentList = null;
        protected Component launcherLayer = null;
        /// <summary>
        /// Looked up on the first deferred Add and reused by every later one.
        /// </summary>
        private Component category = null;
        protected string categoryID = null;
        protected string cachePath = null;
        /// <summary>
        /// Holds one Add request's arguments so it can be replayed after the page load arrives.
        /// </summary>
        private class AddInfo
        {
            public string id = "";
            public bool move = false;
            public object userdata = null;

            public AddInfo(string id, bool move, object userdata)
            {
                this.id = id;
                this.move = move;
                this.userdata = userdata;
            }
        };
        /// <summary>
        /// Filled by deferred Adds and emptied on the next RESPONSE_LOAD_PAGE, so several Adds made
        /// before the response are handled together, in call order.
        /// </summary>
        private List<AddInfo> addInfos = new List<AddInfo>();

        /// <summary>
        /// The cache is loaded here only for a non-empty path; launcherLayer stays null until
        /// SetLauncherLayer is called.
        /// </summary>
        protected LauncherManagerBase(string categoryID, string cachePath = null)
        {
            FSPrivilegeUtil.PrivilegeChecker();

            if (!string.IsNullOrEmpty(cachePath))
            {
                currentList = new LauncherLayerCache(cachePath);
                currentList.LoadApps();
            }
            this.categoryID = categoryID;
        }

        ~LauncherManagerBase()
        {
        }

        public virtual bool IsExist(string id)
        {
            // Comparing with true turns the null result of a missing cache into false.
            return currentList?.Components().Contains(id) == true;
        }

        public virtual List<string> GetCurrentList()
        {
            return currentList?.Components() ?? new List<string>();
        }

        public virtual void Add(string id, bool move = true, object userdata =null)
        {
            FSLogger.DebugC(id);
            AddInfo info = new AddInfo(id, move, userdata);

            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CATEGORY_ID, out string configID);
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CURRENT_CATEGORY_TYPE, out string configCategoryType);
            FSLogger.DebugC(configID + ", " + configCategoryType);
            // Adding at once needs both conditions: configID equal to categoryID and a type other
            // than "partial". Any other combination takes the deferred path.
            if (!(configID.Equals(categoryID) && !configCategoryType.Equals("partial")))
            {
                if (category == null)
                {
                    List<Component> categories = new List<Component>();
                    // Only the first component at depth 1 is asked for; an empty result logs an
                    // exception and drops this request without queuing it.
                    AppListManager.GetInstance().GetComponents(categoryID, ref categories, max: 1, depth: 1);
                    if (categories.Count == 0)
                    {
                        FSLogger.Exception(new Exception(categoryID + " category has not created yet!!"));
                        return;
                    }
                    category = categories.FirstOrDefault();
                }
                FSLogger.DebugC("RequestLoad " + category.ID);
                // The listener is registered before the request is made, so a load event that
                // arrives at once is still caught. Every queued add is handled on the first
                // RESPONSE_LOAD_PAGE.
                BPIFactory.GetInstance().RegisterEvent(this);
                addInfos.Add(info);
                BPIFactory.GetExtInstance()?.RequestLoadPage(category.Node);
            }
            else
            {
                AddToLauncher(info);
            }
        }

        /// <summary>
        /// CheckMax returning true ends the add silently. A duplicate id is only logged. The id is
        /// put in the cache before the component is created and taken out again if creation returns
        /// null; when the layer is null, it stays in the cache.
        /// </summary>
        private void AddToLauncher(AddInfo info)
        {
            if (LauncherCommon.CheckMax(info.id))
                return;
            FSLogger.DebugC(info.id + ", " + (info.move ? "T" : "F") + ", " + (info.userdata?.ToString()));
            if (IsExist(info.id))
            {
                FSLogger.ErrorC(info.id + " already in launcher cache");
            }
            else
            {
                currentList?.Add(info.id);
                if (launcherLayer == null)
                {
                    FSLogger.ErrorC("launcher layer is null, " + info.id);
                    return;
                }
                // An exception from any step after the cache update is logged and swallowed, and
                // the id stays in the cache.
                try
                {
                    Component comp = Singleton<ComponentManager>.GetInstance().Instance(info.id, launcherLayer);
                    if (comp == null)
                    {
                        FSLogger.ErrorC("Fail to create " + info.id);
                        currentList?.Remove(info.id);
                        return;
                    }
                    if (info.move)
                    {
                        // Status and user data are applied before Run(0), and the status only for
                        // moving adds.
                        comp.SetStatus(Component.Status.WaitingForUserResponse);
                    }
                    if (info.userdata != null)
                    {
                        comp.SetUserData(info.userdata);
                    }
                    comp.Run(0);
                    launcherLayer.m_control.listComponent.Add(comp);
                    if (info.move)
                    {
                        // True only when userdata is a string equal to Globals.HOTPLUG_POSTFIX;
                        // any other object gives null from the cast and so false.
                        bool touchFocusMove = Globals.HOTPLUG_POSTFIX == info.userdata as string;
                        BPIFactory.GetInstance().RequestMove(comp.Node, touchFocusMove);
                    }
                    Singleton<VoiceManager>.GetInstance().RegisterVoiceCommand(comp.VoiceName(), VCAction.CompSelect, comp);
                    if (info.move)
                    {
                        // ChangeAppLayer is set to 1 only for adds that also requested a move.
                        Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.ChangeAppLayer, 1);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        /// <summary>
        /// The component ids another launcher's setting holds: its value lists them separated by commas, after the
        /// setting's version, which withoutVersion drops. Empty fields are skipped.
        /// </summary>
        protected List<string> GetOtherLauncherList(string value, bool withoutVersion)
        {
            // Example: "v1,a, ,b" with withoutVersion true splits to [v1, a, " ", b], drops v1 and
            // then the blank entry, giving [a, b]. A null value becomes one empty field.
            var list = new List<string>((value ?? "").Split(','));
            if (withoutVersion && list.Count > 0)
            {
                list.RemoveAt(0);
            }
            list.RemoveAll(string.IsNullOrWhiteSpace);
            return list;
        }

        /// <summary>
        /// Records the id in the cache and hands it to AppListManager.AddComponent; the layer is
        /// not touched here. A duplicate id is logged and skipped.
        /// </summary>
        protected void AddFromOtherLauncher(string id)
        {
            FSLogger.DebugC(id);
            try
            {
                if (IsExist(id))
                {
                    FSLogger.ErrorC(id + " already in launcher cache");
                    return;
                }
                currentList?.Add(id);
                AppListManager.GetInstance().AddComponent(id);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Places id after previous, but never inside the leading run described below. Example:
        /// list [A, B, C] where A and B have that contentId and previous is A: FindIndex gives 0,
        /// so index is 1; the run length is 2, so the final index is 2.
        /// </summary>
        public virtual void Insert(string previous, string id, bool move, object userdata)
        {
            if (IsExist(id))
            {
                FSLogger.ErrorC(id + " already in launcher cache");
            }
            else
            {
                List<string> list = GetCurrentList();
                int index = -1;

                if (string.IsNullOrWhiteSpace(previous))
                {
                    index = 0;
                }
                else
                {
                    // A missing previous gives FindIndex -1, so index falls back to 0 and the id
                    // goes to the front (or after the run).
                    index = list.FindIndex(item => item == previous) + 1;
                    if (index == 0)
                    {
                        FSLogger.ErrorC("Fail to Find index : " + previous);
                    }
                }

                FSLogger.DebugC("Find index: " + index);

                // This counts the leading run of entries whose contentId is QUAVILOR_SERVICE1. The
                // run stops at the first entry with another id.
                int lastQuavilorService1Index = 0;
                // The contentId is read by the instance-id part that SeperateComponentID splits
                // off each list entry.
                PreviewManager previewManager = new PreviewManager();

                foreach (var listId in list)
                {
                    string contentId = "";
                    Component.SeperateComponentID(listId, out string id_, out string instId_);
                    previewManager.Get(instId_, "contentId", ref contentId);
                    FSLogger.DebugC($"ID:{listId} / instanceID:{instId_} / contentId:{contentId}");
                    if (contentId == "QUAVILOR_SERVICE1")
                    {
                        lastQuavilorService1Index++;
                    }
                    else
                    {
                        break;
                    }
                }
                FSLogger.DebugC($"previousIndex:{index}, lastQuavilorService1Index:{lastQuavilorService1Index}");

                if (lastQuavilorService1Index > index)
                {
                    index = lastQuavilorService1Index;
                }

                Insert(index, id, move, userdata);
            }
        }

        /// <summary>
        /// The cache is updated before the layer. If listComponent holds fewer items than index,
        /// the new component is neither run nor stored; a ReloadChild is sent through
        /// FSEventManager instead. Example: count 3 and index 5 reloads, while index 3 appends
        /// after item 2.
        /// </summary>
        public virtual void Insert(int index, string id, bool move, object userdata)
        {
            currentList?.Insert(index, id);
            if (launcherLayer == null)
            {
                FSLogger.ErrorC("launcher layer is null, " + id);
                return;
            }
            Component comp = Singleton<ComponentManager>.GetInstance().Instance(id, launcherLayer);
            if (comp == null)
            {
                FSLogger.ErrorC("Fail to create " + id);
                currentList?.Remove(id);
                return;
            }
            if (launcherLayer.m_control.listComponent.Count < index)
            {
                FSLogger.DebugC("listComponent Count " + launcherLayer.m_control.listComponent.Count
                                + " idx " + index);
                FSEventManager.Send<FSEventManager.Object>(x =>
                {
                    launcherLayer.ReloadChild();
                }, new FSEventManager.Object(null));
                return;
            }
            // The component before the slot is handed to Run so the new one follows it; index 0
            // passes null for the front.
            Component prevComp = index == 0 ? null : launcherLayer.m_control.listComponent[index - 1];
            comp.Run(prevComp);
            launcherLayer.m_control.listComponent.Insert(index, comp);
        }

        /// <summary>
        /// Child may find no component for the id; the voice call uses comp?.VoiceName() so a
        /// missing component passes a null name.
        /// </summary>
        public virtual void Remove(string id)
        {
            currentList?.Remove(id);
            if (launcherLayer == null)
            {
                FSLogger.ErrorC("launcher layer is null, " + id);
                return;
            }
            Component comp = launcherLayer.Child(id);
            launcherLayer.RemoveChild(comp);
            Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommand(comp?.VoiceName(), VCAction.CompSelect, comp);
        }

        /// <summary>
        /// The layer is updated by ReloadChild rather than by renaming one component.
        /// </summary>
        public virtual void Rename(string oldname, string newname)
        {
            currentList?.Rename(oldname, newname);
            launcherLayer?.ReloadChild();
        }

        /// <summary>
        /// Returns whatever the cache's Move returns, or null without a cache or layer. Both
        /// indices must be valid for listComponent. Example: [A, B, C, D] moving 1 to 3 removes B
        /// to give [A, C, D], inserts at 3 to give [A, C, D, B], and passes D as the previous node
        /// to MoveItem.
        /// </summary>
        public virtual string Move(int from, int to)
        {
            string previous = currentList?.Move(from, to);
            if (launcherLayer == null)
            {
                FSLogger.ErrorC("launcherLayer is null");
                return null;
            }
            Component comp = launcherLayer.m_control.listComponent[from];
            launcherLayer.m_control.listComponent.RemoveAt(from);
            launcherLayer.m_control.listComponent.Insert(to, comp);
            launcherLayer.m_control.listComponent[to].UpdateAll();
            Component prevComp = to > 0 ? launcherLayer.m_control.listComponent[to - 1] : null;
            FSLogger.DebugC("from: " + from + " to: " + to + " id: " + launcherLayer.m_control.listComponent[to].ID);

            BPIFactory.GetInstance().MoveItem(launcherLayer.Node, (prevComp?.Node), comp?.Node);

            return previous;
        }

        /// <summary>
        /// Only the cache is cleared; the layer's components stay.
        /// </summary>
        public virtual void ClearLauncherList()
        {
            currentList?.Clear();
        }

        protected internal void Notify(ChangeType type, string id = null, bool move = false)
        {
            Notify(type, id, move, null);
        }

        /// <summary>
        /// Null id or newID are sent as empty strings.
        /// </summary>
        protected internal void Notify(ChangeType type, string id, bool move, string newID)
        {
            FSLogger.DebugC(FSLogger.GetEnumName(type));
            AppListManager.GetInstance().NotifyComponent(new LauncherChangedEventArgs(type, id ?? "", move, newID ?? ""));
        }

        protected void Load()
        {
            currentList?.LoadApps();
        }

        protected void Save()
        {
            currentList?.Save();
        }

        protected void SetAppList(string[] apps)
        {
            // Without a cache nothing happens, not even the layer reload or the Init notification.
            if (currentList == null)
            {
                return;
            }
            currentList.SetAppList(apps);
            launcherLayer?.ReloadChild();
            AppListManager.GetInstance().NotifyComponent(new LauncherChangedEventArgs(ChangeType.Init, "", false, ""));
        }        

        /// <summary>
        /// Same as SetAppList, then logs each id.
        /// </summary>
        internal void SetLauncherList(string[] apps)
        {
            SetAppList(apps);

            foreach (string app in apps)
            {
                FSLogger.DebugC("comp: " + app);
            }
        }

        /// OnBPIListener
        public void OnBPIEvent(BPIEvent e)
        {
            FSLogger.DebugC(FSLogger.GetEnumName(e));
            switch (e)
            {
                case BPIEvent.RESPONSE_LOAD_PAGE:
                    {
                        // Unregistering first means only one load response drains the queue; later
                        // responses are ignored until a deferred Add registers again. Other events
                        // fall through untouched.
                        BPIFactory.GetInstance().UnregisterEvent(this);

                        // An empty queue is logged and nothing else is done.
                        if (addInfos.Count == 0)
                        {
                            FSLogger.ErrorC("No registered add info");
                            return;
                        }

                        FSLogger.DebugC(addInfos.Count + "");

                        foreach (var info in addInfos)
                        {
                            AddToLauncher(info);
                        }
                        addInfos.Clear();
                    }
                    break;
            }
        }
        /// OnBPIListener

        public void SetLauncherLayer(Component appLayer)
        {
            // Replaces any earlier layer; the cache is neither reloaded nor compared with the new
            // layer's children.
            FSLogger.ErrorC("Create Instance: " + appLayer?.ID);
            launcherLayer = appLayer;
        }
    }
}
