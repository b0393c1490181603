using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using static Tizen.TV.Service.CoBA.Core.LauncherVconfManager;
using Core = Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompSourceLayer : Component, IChangeApp, IHandleService, IComponentListener, ILauncherVconfChanged
    {
        public static readonly string CLASS_ID = "s/source.layer";
        AppListManager alm = null;

        public SourceKeyEventHandler keyEventHandler = null;

        private bool activated = false;
        bool IsSupportAppTileForExternalLayer { get; set; } = true;
        bool IsSupportTVPlusTileForExternalLayer { get; set; } = false;
        bool IsSupportMSLayer { get; set; } = false;
        readonly uint mask = Core.Mask.EventType.Focused | Core.Mask.EventType.Unfocused;
        private static bool initialized = false; // only initialize once
        private static readonly string SERVICE_CMD_MENU = "change_source_menu_visibility";
        private static readonly string SERVICE_CMD_MENU_ON = "On";
        private static readonly string SERVICE_CMD_MENU_OFF = "Off";
        private static readonly string SERVICE_CMD_DOXYGEN = $"Key:[{nameof(SourceMenuCreator.MenuItemType.AddToHome)}|{nameof(SourceMenuCreator.MenuItemType.AnynetPlus)}|" +
            $"{nameof(SourceMenuCreator.MenuItemType.Edit)}|{nameof(SourceMenuCreator.MenuItemType.SetUpTV)}|{nameof(SourceMenuCreator.MenuItemType.UniversalRemote)}|" +
            $"{nameof(SourceMenuCreator.MenuItemType.ViewInformation)}], Value:[{SERVICE_CMD_MENU_ON}|{SERVICE_CMD_MENU_OFF}]";
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private TVPlusSupportedExternalLayerHandler tvplusSupportedExternalLayerHandler = null;
        private DelegateExternalLayerStateChanged delegateExternalLayerStateChanged = null;

        private SourceSoundbarManager.SoundbarStateChangedCallback delegateSoundbarStateChanged = null;
        private object serviceCommand = null;

        public CompSourceLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {

            using (CheckTime checkTime = new CheckTime("CompSourceLayer:Constructor " + ID))
            {
                // making feature flag
                UpdateSupportFeature();

                // A single element is created, and it serves as both the only element and the
                // current element.
                Elements = new Element[1];
                Elements[0] = new CompSourceLayerElement(this);
                CurrentElement = Elements[0];

                m_control = null;

                alm = new AppListManager(this);

                if (IsSupportTVPlusTileForExternalLayer)
                {
                    delegateExternalLayerStateChanged = new DelegateExternalLayerStateChanged(OnExternalLayerStateChanged);
                    tvplusSupportedExternalLayerHandler = new TVPlusSupportedExternalLayerHandler(delegateExternalLayerStateChanged);
                }

                //Soundbar 상태변경 Handler
                delegateSoundbarStateChanged = new SourceSoundbarManager.SoundbarStateChangedCallback(OnSoundbarStateChanged);
                SourceSoundbarManager.GetInstance().RegisterCallback(delegateSoundbarStateChanged);

                activated = true;

                // PriorityLoad must stay true for this component.
                PriorityLoad = true; // PriorityLoad of CompSourceLayer must be TRUE

                // initialized is static, so the service list cache is built once per process, even
                // when several layers are created.
                if (IsSupportTVPlusTileForExternalLayer && !initialized)
                {
                    initialized = true;
                    using (new CheckTime("Call TVServiceManager.InitializeServiceListCache!!!"))
                    {
                        Singleton<Core.Manager.TVServiceManager>.GetInstance().InitializeServiceListCache();
                    }
                }


                // Passing nulls clears the other-app state when the layer is built. Later launcher
                // vconf changes fill it in again through OnLauncherVconfChanged.
                CompSourceCommon.SetOtherAppList(null, null);

                // for CloudAPPList
                Singleton<VirtualService>.GetInstance();
                // parallel running 
                var thread = new global::System.Threading.Thread(() =>
                {
                    // Load the SourceData in advance, as AppList is not ready yet to display.
                    SourceData.GetInstance().Load();
                });
                thread.Start();
            }
        }

        ~CompSourceLayer()
        {
            FSLogger.DebugC();
        }

        private void UpdateSupportFeature()
        {
            IsSupportAppTileForExternalLayer = !CompSourceMultiviewCommon.HasSupportFeature(InstanceID, Globals.SUPPORT_FEATURE_NOAPP);
            IsSupportTVPlusTileForExternalLayer = CompSourceMultiviewCommon.HasSupportFeature(InstanceID, Globals.SUPPORT_FEATURE_TVPLUS);
            IsSupportMSLayer = CompSourceMultiviewCommon.HasSupportFeature(InstanceID, Globals.SUPPORT_FEATURE_MULTISCREEN_LAYER);
        }

        public override void OnExit()
        {
            base.OnExit();
            FSLogger.InfoC();

            activated = false;

            // The TV+ handler exists only when the TV+ feature flag was set in the constructor, so
            // the same flag guards its disposal here.
            if(IsSupportTVPlusTileForExternalLayer)
            {
                tvplusSupportedExternalLayerHandler?.Dispose();
                delegateExternalLayerStateChanged = null;
                tvplusSupportedExternalLayerHandler = null;
            }

            if (serviceCommand != null)
            {
                Singleton<ServiceManager>.GetInstance().UnregisterCommand(serviceCommand);
            }
            // OnExit undoes the registrations made in Run and in the constructor. activated is
            // cleared first, so callbacks that arrive late return early.
            Singleton<ComponentObserver>.GetInstance().UnsubscribeListener(this, this.mask);
            Core.Manager.SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);

            delegateSourceListChangedEvent = null;

            SourceSoundbarManager.GetInstance().UnregisterCallback(delegateSoundbarStateChanged);
            delegateSoundbarStateChanged = null;

            Singleton<LauncherVconfManager>.GetInstance().UnregisterListener(this);
            keyEventHandler = null;

            alm = null;

            m_control = null;
            CurrentElement = null;
            Elements = null;
        }

        public void OnLauncherVconfChanged(string key, string value)
        {
            CompSourceCommon.SetOtherAppList(key, value);
            UpdateSourceMenuByOtherApp();
        }

        public void OnEosCategory(string category, string value)
        {
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSourceLayer(parent, instanceId);
        }

        private void OnExternalLayerStateChanged(TVPlusSupportedExternalLayerHandler.ChangedType type, int changedValue)
        {
            FSLogger.InfoC($"{ID} ({type.GetEnumName()}: {changedValue})");

            // Callbacks may arrive after OnExit; the activated flag makes them do nothing then.
            if (!activated)
            {
                FSLogger.ErrorC($"{ID} is not activated!!!");
                return;
            }

            // RF count and TV key state both decide whether the TV tile should exist. A reload
            // happens only when the tile's presence disagrees with
            // IsTVTileAvailableForExternalLayer.
            if(type == TVPlusSupportedExternalLayerHandler.ChangedType.RFCountChanged ||
                type == TVPlusSupportedExternalLayerHandler.ChangedType.TVKeyStateChanged)
            {
                //Re-check existance of TV tile
                bool isTVTileNeeded = CompSourceCommon.IsTVTileAvailableForExternalLayer();
                Component comp_tv = Child(Component.ComponentID(Globals.CLASS_ID_TV, Globals.TV_TV));
                if (comp_tv == null)
                {
                    //If RF count CHANGES from 0 to more,load with TV component (it doesn't exist)
                    if(isTVTileNeeded)
                    {
                        FSLogger.InfoC($"No TV tile. Realod child {ID}");
                        UpdateChildItems(null);
                    }
                }
                else
                {
                    // The tile is removed only when the existing component is of type TV. A TV
                    // component of another type is left alone here.
                    if(CompSourceCommon.GetTVTypeFromComponent(comp_tv).Equals(Globals.TVType.TV))
                    {
                        if(!isTVTileNeeded)
                        {
                            FSLogger.InfoC($"Remove TV tile in {ID}");
                            UpdateChildItems(null);
                        }
                    }
                }
            }
            else if(type == TVPlusSupportedExternalLayerHandler.ChangedType.TVPlusCountChanged)
            {
                Component comp_tvplus = Child(Component.ComponentID(Globals.CLASS_ID_TV, Globals.TV_TVPLUS));
                //condition: changed 0 to N || changed N to 0
                if ((comp_tvplus == null && changedValue > 0) ||
                    ((comp_tvplus != null) && changedValue == 0))
                {
                    FSLogger.InfoC($"Reload {ID} (tvplus count: {changedValue})");
                    UpdateChildItems(null);
                }
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            FSLogger.InfoC($"[{ID}] - SourceListChanged");
            UpdateChildItems(e);
        }

        private void OnSoundbarStateChanged(Dictionary<Core.Manager.SourceType, SourceSoundbarManager.SoundbarStateChanged> changedList)
        {
            // Only entries whose flags include SoundbarVisible cause a reload. Changes that carry
            // other flags only are ignored.
            var SoundbarVisibleList = changedList.Where( item => (item.Value & SourceSoundbarManager.SoundbarStateChanged.SoundbarVisible )
                                                            == SourceSoundbarManager.SoundbarStateChanged.SoundbarVisible)?.Select(x => x.Key);
            if(SoundbarVisibleList != null && SoundbarVisibleList.Count() > 0)
            {
                foreach(Core.Manager.SourceType k in SoundbarVisibleList)
                {
                    FSLogger.InfoC($"[{ID}] {k.GetEnumName()} => SoundbarVisible");
                } 
                UpdateChildItems(null);
            }
        }
        private void UpdateChildItems(SourceListChangedEventArgs args)
        {
            if (!activated)
            {
                FSLogger.ErrorC($"{ID} is not activated!!!");
                return;
            }
            // m_control starts as null in the constructor and is set to null again in OnExit, so
            // it is created lazily on the first update after Run.
            if (m_control == null)
            {
                // since cloud list can be updated after ComponentControl is constructed, we need create it again here.
                m_control = new ComponentControl(this, new CompSourceLayerCache(this));
            }

            if (args != null)
            {
                FSLogger.InfoC(String.Format("Modified : {0}  Removed : {1}  Added : {2}  MbrChanged : {3}",
                    args.modifiedList.Count, args.removedList.Count, args.addedList.Count, args.mbrChangedList.Count));

                // Auto source change is reset for removed tiles before the reload, while those
                // tiles can still be found in the current component list.
                ProcessRemovedList(args.removedList);
            }

            // A virtual layer reloads only on a real source-list change. Calls with null args
            // (soundbar, TV+ or antenna changes, Run) reload only a non-virtual layer.
            if (args != null || !IsVirtual)
                m_control.Load();
        }

        private void ProcessRemovedList(List<string> removedList)
        {
            foreach (string id in removedList)
            {
                var comp = m_control?.listComponent?.Find(item => item.InstanceID.Equals(id));
                if (comp == null)
                {
                    FSLogger.InfoC("removed item is not exitst : " + id);
                    continue;
                }

                keyEventHandler?.ResetAutoSourceChange(comp.ID);
            }
        }

        public bool IsDuplicatedChild(string childID)
        {
            if (alm == null)
                return false;
            return alm.CheckComponent(childID);
        }

        public void GetSortedVisibleChildList(ref List<string> sortedChildList)
        {
            // If m_control is null, this foreach throws a NullReferenceException, so callers must
            // use it only after UpdateChildItems has created the control.
            foreach (Component item in (m_control?.listComponent))
            {
                if (item.Visible)
                {
                    sortedChildList.Add(item.ID);
                    FSLogger.InfoC("   sorted child list : " + item.ID);
                }
            }
        }

        public bool SetAutoSourceChange(string ID)
        {
            if (keyEventHandler != null)
                return keyEventHandler.SetAutoSourceChange(ID);
            return false;
        }

        public void ResetAutoSourceChange(string ID)
        {
            keyEventHandler?.ResetAutoSourceChange(ID);
        }

        public void OnAddApp(string id)
        {
            FSLogger.DebugC("OnAddApp called!!!");

            UpdateSourceMenu(id);
        }

        public void OnRemoveApp(string id)
        {
            FSLogger.InfoC("OnRemoveApp called!!!");

            UpdateSourceMenu(id);
        }

        public override void Run(int syncCount = 0)
        {
            FSLogger.DebugC($"[{ID} (Virtual:{(IsVirtual ? "T" : "F")})] syncCount: {syncCount}");
            base.Run(syncCount);

            // The key handler must exist before the source list handler and the first
            // UpdateChildItems, because focus and removal paths use keyEventHandler.
            if (ISSupportSourceKeyHandler)
            {
                //Direct Key event handler
                keyEventHandler = new SourceKeyEventHandler(this
                    , new DelegateGetSortedVisibleChildList(GetSortedVisibleChildList)
                    , IsSupportTVPlusTileForExternalLayer
                    );
            }
            delegateSourceListChangedEvent = new Core.Manager.SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
            Core.Manager.SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent);
            serviceCommand = Singleton<ServiceManager>.GetInstance().RegisterCommand(SERVICE_CMD_MENU, SERVICE_CMD_DOXYGEN, this);
            Singleton<ComponentObserver>.GetInstance().SubscribeListener(this, this.mask);

            //Launcher vconf event handler
            Singleton<LauncherVconfManager>.GetInstance().RegisterListener(this);

            if (IsSupportTVPlusTileForExternalLayer)
            {
                // The TV+ handler is initialized only after all listeners are registered, just
                // before the first child load.
                tvplusSupportedExternalLayerHandler?.Initialize();
            }
            //Calls UpdateChildItems() here
            UpdateChildItems(null);
        }

        public void OnMoveApp(string id)
        {
            if (!activated)
            {
                FSLogger.ErrorC($"{ID}({(IsVirtual ? "Virtual" : "Normal")}) is not activated!!!");
                return;
            }
            FSLogger.InfoC($"OnMoveApp - ID:[{id}]");

            // This runs only for the tile that was just added to home, matched by prefix.
            // AddedToHomeSourceID is cleared afterwards, so a later move of the same ID is not
            // handled again.
            if (CompSourceBase.AddedToHomeSourceID != null && id.StartsWith(CompSourceBase.AddedToHomeSourceID))
            {
                if (id == Globals.LIVETV_TV_ID)
                {
                    bool aTVisVisible = true;
                    if (IsSupportTVPlusTileForExternalLayer)
                    {
                        string tvplusComponentID = Core.Component.ComponentID(Globals.CLASS_ID_TV, Globals.TV_TVPLUS);
                        Component aTVComponent = m_control.listComponent.Find(item => item.ID == tvplusComponentID);
                        if (aTVComponent != null)
                        {
                            // If a TV+ tile already exists and is visible, no TV+ entry is
                            // inserted next to the TV tile.
                            aTVisVisible = !aTVComponent.Visible;
                        }
                    }
                    if (aTVisVisible)
                    {
                        try
                        {
                            Component tvComponent = m_control.listComponent.Find(item => item.ClassID == Globals.CLASS_ID_TV);
                            if (tvComponent == null)
                                throw new Exception("TV is not created yet!!! Cannot find TV Source on CompSourceLayer");

                            Globals.TVType tvType = CompSourceCommon.GetTVTypeFromComponent(tvComponent);
                            // The check against IsDuplicatedChild keeps a second TV+ entry from
                            // being added to the app list.
                            if (CompSourceCommon.RealTVType(tvType) == Globals.TVType.TVPlus && !IsDuplicatedChild(Globals.LIVETV_TVPLUS_ID))
                            {
                                var listID = alm.Components();

                                if (listID != null)
                                {
                                    // The TV+ entry goes right before the moved TV entry. When TV
                                    // is first in the list (index 0), prevListID is null.
                                    var index = listID.IndexOf(id) - 1;
                                    var prevListID = index >= 0 ? listID[index] : null;
                                    alm.InsertComponent(prevListID, Globals.LIVETV_TVPLUS_ID);

                                    // enable tvplus
                                    Singleton<VirtualService>.GetInstance().EnableTVPlus();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A TV component that is not found throws into this catch, so the move
                            // is only logged and the menu update below still runs.
                            FSLogger.InfoC("Exception: " + ex.Message);
                        }
                    }
                }
                else if (id == Globals.LIVETV_TVPLUS_ID)
                {
                    Singleton<VirtualService>.GetInstance().EnableTVPlus();
                }

                CompSourceBase.AddedToHomeSourceID = null;
                UpdateSourceMenu(id);
            }
        }

        public override void OnChildEvent(ChildEvent type, Component comp)
        {
            // Focus events are ignored until a key handler exists.
            if (keyEventHandler == null)
            {
            }
            else if (type == ChildEvent.OnFocused)
            {
                // Updating current focused child ID in keyEventHandler
                keyEventHandler.SetFocusedChildID(comp.ID);
            }
            else if (type == ChildEvent.OnInitUnfocusing)
            {
                // Reset focused child ID in keyEventHandler
                keyEventHandler.SetFocusedChildID(null);
            }
        }

        private void UpdateSourceMenu(string id)
        {
            // first convert it to the source ID
            string sourceID = CompSourceCommon.CompSourceIDFromExtID(id);
            if (sourceID != null)
            {
                FSLogger.InfoC($"Update Source Menu : [{id}|{sourceID}]");
                // then find the item and call the UpdateMenu
                CompSourceBase source = m_control?.listComponent.Find(item => item.ID.Equals(sourceID)) as CompSourceBase;
                source?.UpdateMenu();
            }
        }

        private void UpdateSourceMenuByOtherApp()
        {
            FSLogger.DebugC();

            if (m_control == null)
                return;

            foreach (Component component in m_control.listComponent)
            {
                CompSourceBase source = component as CompSourceBase;
                source?.UpdateMenu();
            }
        }

        public void OnCommand(string command, Dictionary<string, string> values, ServiceManager.ReplyCallback callback)
        {
            // Only the source-menu command is handled; any other command name is logged and
            // ignored. The comparison ignores case and does not depend on the current culture.
            if (String.Compare(command, SERVICE_CMD_MENU, CultureInfo.InvariantCulture, CompareOptions.IgnoreCase) != 0)
            {
                FSLogger.ErrorC($"Invalid Command:[{command}]");
                return;
            }

            if (values == null || values.Count == 0)
            {
                FSLogger.ErrorC("Wrong KVP!!!");
                return;
            }

            // The loop starts from the current global off-flags, so keys that are not named keep
            // their present state. "Off" sets a flag bit and "On" clears it; the value comparison
            // ignores case.
            var option = SourceMenuCreator.VisibleOffFlag;
            foreach (var pair in values)
            {
                try
                {
                    if (String.Compare(pair.Value, SERVICE_CMD_MENU_OFF, CultureInfo.InvariantCulture, CompareOptions.IgnoreCase) == 0)
                    {
                        // Enum.Parse throws on an unknown key name, and the catch below skips only
                        // that one pair, so the other pairs in the same command still apply.
                        option |= (SourceMenuCreator.MenuItemType)Enum.Parse(typeof(SourceMenuCreator.MenuItemType), pair.Key, true);
                        FSLogger.InfoC($"OFF Menu Flag: {option.GetEnumName()}");
                    }
                    else if (String.Compare(pair.Value, SERVICE_CMD_MENU_ON, CultureInfo.InvariantCulture, CompareOptions.IgnoreCase) == 0)
                    {
                        option &= ~(SourceMenuCreator.MenuItemType)Enum.Parse(typeof(SourceMenuCreator.MenuItemType), pair.Key, true);
                        FSLogger.InfoC($"ON Menu Flag: {option.GetEnumName()}");
                    }
                }
                catch (Exception ex)
                {
                    FSLogger.ErrorC("Exception: " + ex.Message);
                }
            }

            // Update Source Menu
            if (SourceMenuCreator.VisibleOffFlag != option)
            {
                FSLogger.InfoC($"VisibleOffFlag Changed : [{SourceMenuCreator.VisibleOffFlag.ToString()}] -> [{option.ToString()}]");

                // VisibleOffFlag is static, so the new state applies to every source menu built
                // later, not just the tiles in this layer.
                SourceMenuCreator.VisibleOffFlag = option;
                if (m_control?.listComponent != null)
                {
                    foreach (Component component in m_control.listComponent)
                    {
                        CompSourceBase source = component as CompSourceBase;
                        source?.UpdateMenu();
                        source?.UpdateItem();
                    }
                }
            }
        }

        public bool OnCompPreCondition(CompEventType eventType, object obj)
        {
            return false;
        }

        public void OnCompPostCondition(CompEventType eventType, object obj)
        {
            var element = obj as Element;
            var comp = (obj is Element ? element.Parent : null) as Component;

            // Auto source change follows focus only for tiles whose parent has the source-layer ID
            // and whose grandparent is the menu category. Focus events from other components are
            // ignored.
            if (comp != null && comp.Parent?.ID is string parentID && parentID.Equals(Globals.CLASS_ID_SOURCE_LAYER)
                && comp.Parent.Parent?.UserData()?.ToString() == Globals.MENU_CATEGORY_ID)
            {
                switch (eventType)
                {
                    case CompEventType.OnFocused:
                        FSLogger.InfoC($"OnFocused : {comp.ID}");
                        SetAutoSourceChange(comp.ID);
                        break;
                    case CompEventType.OnUnfocused:
                        FSLogger.InfoC($"OnUnfocused : {comp.ID}");
                        ResetAutoSourceChange(comp.ID);
                        break;
                }
            }
        }

        public void OnCompNotify(CompNotifyType notiType, object obj)
        {
        }

        bool ISSupportSourceKeyHandler
        {
            get
            {
                // The direct key handler is created only for the layer whose ID equals CLASS_ID
                // and whose parent is the menu category.
                return ID == CLASS_ID && Parent?.UserData()?.ToString() == Globals.MENU_CATEGORY_ID;
            }
        }
    }
}
