/*
 * Drives an FSNList (baseList) through an FSNListBridge that CreateLayerView builds from the view
 * model's item lists and group list. Style updates push scale, size and list-info flags into the
 * bridge and the list, and call ResetViews when those flags report a change. List events from
 * baseList (focus change, focus move in or out, edit mode exit) become this layer's Focused state,
 * saved last-focus indices, an IPC focus report and view events. View-model inserts, updates and
 * removals go to the bridge, each followed by NotifyDataChanged. OnDestroy detaches the handlers,
 * then disposes the list and clears the bridge in two delegates passed to Send.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Tizen.Applications;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.TV.Application.Window;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;

using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.UIFW.UIConfig;
using static Tizen.NUI.BaseComponents.View;
using static Tizen.TV.FLUX.Component.Extension.NList;
using static Tizen.TV.Service.CoBA.Common.FSEventManager;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Base class for all NList which is base layer
    /// </summary>
    public class NListBaseLayerView : LayerView
    {
        /// <summary>
        /// Stop List motion if ListMotionEnable is false
        /// Reset ListMotionEnable to false to avoid List motion timing issue.
        /// To use List motion, set ListMotionEnable to true for instance only for MyFavLayerView
        /// </summary>
        protected virtual bool ListMotionEnable
        {
            // Subclasses override this to allow motion. OnRemoveItem passes the value to
            // bridge.Remove, so with the default false a removal runs without list motion.
            get => false;
        }

        /// <summary>
        /// Identify whether to update item image after list motion is finished
        /// Because in apps area, we need to change app icon to normal icon under list motion
        /// For app area, we set this value as true, to make app icon status normal in text mode.
        /// </summary>
        protected virtual bool UpdateItemsByRotation
        {
            get => false;
        }
        /// <summary>
        /// Use FSNList
        /// </summary>
        protected FSNListBridge bridge = null;

        /// <summary>
        /// Most members dereference this list without a null check, so it must be set before they
        /// run. OnDestroy releases it through EraseUtil.DisposeAndEraseComponent.
        /// </summary>
        protected FSNList baseList = null;

        /// <summary>
        /// Starts with zero scales and height. UpdateTileViewAttribute replaces it with the style
        /// values and hands the new object to the bridge.
        /// </summary>
        protected TileViewAttribute tileAttr = new TileViewAttribute(0, 0, 0);

        /// <summary>
        /// TrySetFocus resets this to false at the start of every call.
        /// </summary>
        protected bool LastFocusToFixedArea = false;

        protected bool Visible = false;

        /// <summary>
        /// Set only when ScrollStarted delivered "ScrollStarted" to a loaded focused item.
        /// ScrollFinished uses it so that item gets a matching "ScrollFinished", then clears it.
        /// </summary>
        private bool hasFocusBeforeScroll = false;
        /// <summary>
        /// Set after every TrySetFocus, even a failed one, and cleared on FocusMoveIn and SwapOut.
        /// If the list reports FocusMoveOut while this flag is set and the layer is not Focused,
        /// OnListEvent asks the scroll view to return focus.
        /// </summary>
        private bool dummyFocus = false;

        /// <summary>
        /// The EditModeExited branch of OnListEvent writes these three flags back into the event
        /// parameters. bMoveModeActivated also decides whether FinishMoveMode is called there.
        /// </summary>
        internal bool bNoKeepPosition_OnEditModeExited = false;
        internal bool bNoExit_OnEditModeExited = false;
        internal bool bMoveModeActivated = false;

        public NListBaseLayerView(MultiLayerViewModel vm) : base(vm)
        {
            // Serial makes the tag unique per instance; it prefixes log lines and CheckTime
            // labels.
            tag = "LayerList_" + Serial;
        }

        /// <summary>
        /// Set begin scrolling flag to SetHighlightState.
        /// It`s necessary whether it consumes the event or not.
        /// </summary>
        /// <param name="source">ItemData text</param>
        /// <param name="e">Wheel event</param>
        ///
        protected override bool layerBg_WheelEvent(object source, Tizen.NUI.BaseComponents.View.WheelEventArgs e)
        {
            // Marks the scroll globally for highlight handling and returns false, so the wheel
            // event is never consumed here.
            VPGUIConfig.BeingScrolled = true;
            return false;
        }

        internal override bool NotifyVisibilityChange(Tile tile, bool visible)
        {
            // Acts only when the base class accepts the change. The list gets DisplayedOnScreen,
            // not the visible argument, and becoming visible rebinds the bridge. Becoming hidden
            // does not unbind here.
            if (base.NotifyVisibilityChange(tile, visible) == true)
            {
                baseList.NotifyVisibilityChange(DisplayedOnScreen);
                if (visible == true)
                {
                    ControlBridge(true);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Create the list view
        /// </summary>
        protected override void CreateLayerView()
        {
            // Base setup runs first. Then the bridge is built from the current item and group
            // lists, and its menu and move events are subscribed. The style pass runs last because
            // UpdateTileViewAttribute calls the bridge without a null check.
            base.CreateLayerView();
            IReadOnlyList<IReadOnlyList<TileViewModel>> tileViewModels = vm.GetDataList();
            IReadOnlyList<TileViewModel> tileGroupViewModels = vm.GetGroupList();
            bridge = new FSNListBridge(this, tileViewModels, tileGroupViewModels);
            bridge.ShowFocusedItemMenu += BridgeShowFocusedItemMenu;
            bridge.ItemMovedEvent += OnItemMovedEvent;
            UpdateLayerStyleData();
        }

        /// <summary>
        /// Hook for subclasses, invoked through the bridge's ItemMovedEvent with the group and the
        /// old and new item indices. The default does nothing.
        /// </summary>
        internal virtual void OnItemMovedEvent(int groupIndex, int fromIndex, int toIndex) { }

        /// <summary>
        /// Adapts the bridge's parameterless event to ShowFocusedItemMenu with isMovableMenu false.
        /// </summary>
        private void BridgeShowFocusedItemMenu()
        {
            ShowFocusedItemMenu(false);
        }

        /// <summary>
        /// Update layer style data
        /// </summary>
        protected override void UpdateLayerStyleData()
        {
            // Base data comes first, because StyleData supplies the scales, sizes and title type
            // used below.
            base.UpdateLayerStyleData();
            FSLogger.InfoC($"[{GetRootTile()?.ID}].UpdateLayerStyleData");
            UpdateTileViewAttribute(StyleData.FocusedScale, StyleData.SelectedScale, StyleData.ContentHeight);
            bridge?.UpdateExpectedSize(StyleData.ExpectedWidth, StyleData.ContentHeight);
            // Group-type titles are skipped here; any other title type notifies every group index.
            if (StyleData.TitleData.Type != "group")
            {
                UpdateTitle();
            }
            // List info is only recomputed while the list is bound to the bridge. A change in the
            // flags needs a full ResetViews, not just a data notification.
            if (baseList?.BindingBridge ?? false)
            {
                bool infoUpdated = UpdateListInfo();
                if (infoUpdated)
                {
                    FSLogger.InfoC($"[{GetRootTile()?.ID}].ResetViews");
                    ResetViews();
                }
            }
        }

        /// <summary>
        /// Calls NotifyTitleChanged for indices 0 to count-1 of the group list; an empty group list
        /// notifies nothing.
        /// </summary>
        private void UpdateTitle()
        {
            IReadOnlyList<TileViewModel> tileGroupViewModels = vm.GetGroupList();
            for (int i = 0; i < tileGroupViewModels.Count; ++i)
            {
                bridge.NotifyTitleChanged(i);
            }
        }

        /// <summary>
        /// Relayout rebuilds the views with the default arguments, so a default focus is requested.
        /// </summary>
        internal override void OnRelayout()
        {
            base.OnRelayout();
            ResetViews();
        }

        /// <summary>
        /// List event handler such as, vKey event or move request from motion
        /// </summary>
        /// <param name="sender">ListBase</param>
        /// param name="e">list event including event type and data</param>
        protected virtual void OnListEvent(object sender, ListEventArgs e)
        {
            // For focus events param holds from-group, from-item, to-group and to-item.
            // EditModeExited reuses param[0..2] with different meanings.
            FSLogger.DebugC($"{tag}.OnLinearEvent EventType = {e.EventType}");
            Component component = e.data[1] as Component;
            int fromGroupIndex = e.param[0];
            int fromItemIndex = e.param[1];
            int toGroupIndex = e.param[2];
            int toItemIndex = e.param[3];
            switch (e.EventType)
            {
                case ListEventType.FocusChange: //Changed
                    // A -1 in either target index means there is no target item, which the else
                    // branch treats as focus lost.
                    if (toGroupIndex != -1 && toItemIndex != -1)
                    {
                        // Maps the current input device class to a label that is only used in the
                        // log line below.
                        var currentInputDevice =
                            Singleton<FSInputDeviceManager>.GetInstance().CurrentInputDevice == CursorMgrUtilExtension.DevClass.Key
                                ? "keyboard" : Singleton<FSInputDeviceManager>.GetInstance().CurrentInputDevice == CursorMgrUtilExtension.DevClass.Mouse
                                    ? "mouse" : Singleton<FSInputDeviceManager>.GetInstance().CurrentInputDevice == CursorMgrUtilExtension.DevClass.Touch
                                        ? "touch" : "none";
                        FSLogger.InfoC($"DEVICE: {currentInputDevice}");
                        // Only remote-key input on a focused layer saves the position. Mouse and
                        // touch focus changes leave the last-focus indices and IPC report
                        // untouched.
                        if (Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey() == true && this.Focused == true)
                        {
                            FSLogger.InfoC($"{tag}.from: {fromGroupIndex}, {fromItemIndex} -> to: {toGroupIndex}, {toItemIndex}");

                            // Save last focused position.
                            UpdateFocusedItemIndex(toGroupIndex, toItemIndex);
                            // The IPC report goes out first, then the indices are stored.
                            // ListFocusChange then reads the stored indices and clears
                            // isInitState, and PositionChange carries the updated FocusState.
                            SetLastFocusIndex(toGroupIndex, toItemIndex, LastFocusOffset);
                            if (baseList.EditModeEnabled == false)
                                FSLogger.InfoC("baseList.EditModeEnabled: " + (baseList.EditModeEnabled ? "T" : "F"));
                            ListFocusChange(LastFocusGroupIndex, LastFocusItemIndex);
                            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.PositionChange, this.FocusState);
                            if (baseList.EditModeEnabled == false)
                                FSLogger.InfoC("baseList.EditModeEnabled: " + (baseList.EditModeEnabled ? "T" : "F"));
                        }
                    }
                    else
                    {
                        if (this.Focused == true)
                            ListFocusLost(); // Case of no data, focus lost
                    }
                    break;
                case ListEventType.FocusMoveOut: //Lost
                    // A focused layer simply loses focus. A layer that only holds dummy focus from
                    // TrySetFocus, never confirmed by FocusMoveIn, asks the scroll view to give
                    // focus back.
                    if (this.Focused == true)
                    {
                        ListFocusLost();
                    }
                    else if (dummyFocus == true)
                    {
                        FSLogger.InfoC($"Return Focus[{tag}]");
                        ScrollViewEventHandler.GetInstance().SendDataEvent(ScrollViewEvent.ReturnFocus, new ScrollViewEventArgs(GetRootTile()));
                    }
                    // Every move-out re-arms first-focus handling, so the next entry into a group
                    // is treated as a first focus.
                    ResetFirstFocusOnGroup();
                    break;
                case ListEventType.FocusMoveIn://GainedFocus, happens before FocusedItemChanged
                    // Cleared first so a later move-out does not send ReturnFocus. ListFocusGained
                    // runs only on a real transition, so LayerFocusGained is not repeated.
                    dummyFocus = false;
                    if (this.Focused == false)
                    {
                        ListFocusGained();
                    }
                    break;
                case ListEventType.ModeChangedByMouseTouch:
                    ModeChangeByMouseTouch();
                    break;
                case ListEventType.EditModeExited:
                    {
                        FSLogger.InfoC("EditModeExited");
                        // Incoming values per the log: param[0] 0 means the exit came from Flux,
                        // param[1] 1 means keep position, param[2] 0 means exit.
                        bool whoExit = e.param[0] == 0;
                        bool bKeepPosition = e.param[1] == 1;
                        bool bExit = e.param[2] == 0;
                        FSLogger.InfoC($"(Init) who exit?: {(whoExit ? "Flux" : "HomeApp")}, Keep Postion?: {(bKeepPosition ? "T" : "F")}, Exit?: {(bExit ? "T" : "F")}");
                        // The incoming keep and exit values are only logged. Both are overwritten
                        // from this layer's flags, e.g. with bNoExit set param[2] becomes 1
                        // whatever the list sent.
                        if (bNoKeepPosition_OnEditModeExited == true)
                        {
                            FSLogger.InfoC("Do not keep position");
                            e.param[1] = 0;
                        }
                        else
                        {
                            FSLogger.InfoC("Allow to keep position");
                            e.param[1] = 1;
                        }
                        if (bNoExit_OnEditModeExited == true)
                        {
                            FSLogger.InfoC("Do not exit edit mode");
                            e.param[2] = 1;
                        }
                        else
                        {
                            FSLogger.InfoC("Allow to exit edit mode");
                            e.param[2] = 0;
                        }
                        // Move mode is finished only when the exit is actually allowed.
                        if (bNoExit_OnEditModeExited == false && bMoveModeActivated == true)
                        {
                            FinishMoveMode();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Default hook returns false; subclasses with a move mode override it.
        /// </summary>
        internal virtual bool FinishMoveMode() { return false; }
        /// <summary>
        /// Update FocusedItemIndex
        /// </summary>
        /// <param name="group">group of item</param>
        /// <param name="item">Index of item</param>
        protected void UpdateFocusedItemIndex(int group, int item)
        {
            // Without a view model nothing is reported to IPC.
            if (vm == null)
                return;
            int itemIndex = item;

            // Turns (group, item) into a flat index by adding the item counts of groups 0 to
            // group-1. With counts [3,5,4], group 2 and item 1: i=0 adds 3, i=1 adds 5 and breaks,
            // giving 9. If group is beyond the group count, every group's count is added.
            if (group > 0)
            {
                IReadOnlyList<IReadOnlyList<TileViewModel>> tileViewModels = vm.GetDataList();
                IReadOnlyList<TileViewModel> tileGroupViewModels = vm.GetGroupList();
                for (int i = 0; i < (tileGroupViewModels?.Count ?? 0); i++)
                {
                    itemIndex += tileViewModels[i].Count;
                    if (i == group - 1)
                        break;
                }
            }

            FSLogger.InfoC($"item count = {vm.GetTotalCount()}, itemIndex={itemIndex}");
            // Packs index and total count into one number. Index 9 with total 12 gives 9*10000+12
            // = 90012, so the count sits in the low four digits while it is below 10000.
            itemIndex = itemIndex * 10000 + vm.GetTotalCount();
            // Save last focused position
            Singleton<IPCManager>.GetInstance().FocusedItemIndex(itemIndex);
        }

        internal override void UpdateDummyResource(bool useNulledResoure)
        {
            base.UpdateDummyResource(useNulledResoure);
            // The list only gets the flag when it exists.
            baseList?.UpdateDummyResource(useNulledResoure);
        }

        public virtual void ListEditModeExit() { }

        public override void OnHide()
        {
            base.OnHide();
            if (this.Focused == true)
            {
                // byHide is passed as true so overrides can tell a hide from a normal focus loss.
                ListFocusLost(true);
            }
        }

        public override void ControlBridge(bool bind)
        {
            base.ControlBridge(bind);
            if (bind == true)
            {
                FSLogger.InfoC($"[{GetRootTile()?.ID}].ControlBridge");
                // List info is set before binding so the bind sees the new flags. ResetViews runs
                // only when the info changed and baseList.ControlBridge(true) returned false.
                bool updated = UpdateListInfo();

                bool updateBaseList = baseList.ControlBridge(true);

                if (updated == true && updateBaseList == false)
                {
                    FSLogger.InfoC($"[{GetRootTile()?.ID}].ResetViews");
                    ResetViews();
                }
            }
            else
            {
                baseList.ControlBridge(false);
            }
        }

        public override bool AddLastItemBindRequestedCallback(Action<NList> onLastVisibleItemBindRequested)
        {
            FSLogger.InfoC("[DPI06] Register AddLastItemBindRequestedCallback");

            // Forwards the callback to the list and always reports success.
            baseList.AddLastItemBindRequestedCallback(onLastVisibleItemBindRequested);
            return true;
        }

        protected bool UpdateListInfo()
        {
            FSLogger.InfoC($"[{GetRootTile()?.ID}]");
            // The need-update flag is cleared first, so the value returned at the end reflects
            // only the setter calls made in between.
            baseList.ListInfoNeedUpdate(false);
            // AppEdit and PartialUI list subclasses always enable push-back; other layers follow
            // StyleData.PushBackEnabled.
            baseList.ListInfoPushBackEnabled(this is AppEditNListLayerView || this is PartialUINListLayerView ? true : StyleData.PushBackEnabled);
            // A root on the Now layer never uses a local recycler; other layers use one only when
            // rows are not synced.
            if (bridge.IsOnNowLayer(vm.GetRoot()))
            {
                baseList.ListInfoLocalRecycler(false);
            }
            else
            {
                baseList.ListInfoLocalRecycler(!SyncRow);
            }
            baseList.ListInfoFixedFocus(StyleData.FixedFocus);
            return baseList.GetListInfoNeedUpdate();
        }

        public override void ScrollStarted()
        {
            // Only a focused layer notifies, and only if the item at the last-focus indices is a
            // loaded ViewPluginWrapper. If it is not loaded the flag keeps its value, which
            // ScrollFinished normally leaves false.
            if (this.Focused == true)
            {
                ViewPluginWrapper view = baseList.GetLoadedItemView(LastFocusGroupIndex, LastFocusItemIndex) as ViewPluginWrapper;
                if (view != null)
                {
                    view.ScrollEvent("ScrollStarted");
                    hasFocusBeforeScroll = true;
                }
            }
            else
            {
                hasFocusBeforeScroll = false;
            }
        }

        public override void ScrollFinished()
        {
            // The end event is sent only when the start event reached an item and the layer is
            // still focused; the flag is cleared in every case.
            if (this.Focused == true && hasFocusBeforeScroll == true)
            {
                ViewPluginWrapper view = baseList.GetLoadedItemView(LastFocusGroupIndex, LastFocusItemIndex) as ViewPluginWrapper;
                if (view != null)
                {
                    view.ScrollEvent("ScrollFinished");
                }
            }
            hasFocusBeforeScroll = false;
        }

        internal virtual void ListFocusLost(bool byHide = false)
        {
            FSLogger.InfoC();
            // Focus is mirrored into the list, and the playback key grab is released because this
            // layer no longer handles those keys.
            this.Focused = false;
            baseList.Focused = Focused;
            PlayBackKeyManager.GetInstance().UnGrabPlaybackKeyList();
        }

        internal virtual void ListFocusGained()
        {
            FSLogger.InfoC();
            // The list mirrors this layer's focus before LayerFocusGained runs.
            this.Focused = true;
            baseList.Focused = Focused;
            LayerFocusGained();
        }

        internal override void ListFocusChange(int groupIndex, int itemIndex)
        {
            // The first real focus change ends the initial state. After that, TrySetFocus with
            // InitFocus calls InitListPosition.
            isInitState = false;
            base.ListFocusChange(groupIndex, itemIndex);
        }

        protected virtual void ResetFirstFocusOnGroup()
        {
            // Without a bridge nothing happens; otherwise the next focus into a group counts as a
            // first focus.
            if (bridge != null)
            {
                bridge.FirstFocus = true;
            }
        }

        internal override void ResetLayerList()
        {
            // Takes the initial focus position from the view model, stores it and makes it the
            // list's initial focus.
            ListViewModel.Position focusedPos = vm.GetFocusPosition(SetFocusType.InitFocus);
            SetLastFocusIndex(focusedPos.Group, focusedPos.Item, LastFocusOffset);
            baseList.SetInitFocus(LastFocusGroupIndex, LastFocusItemIndex);
            // Only a bound list that is not focused is moved back to its initial position; a
            // focused list keeps where it is.
            if (baseList.BindingBridge && !this.Focused)
            {
                baseList.InitListPosition();
            }

            base.ResetLayerList();
            ResetFirstFocusOnGroup();
            // Passes true here, where other data paths pass DisplayedOnScreen.
            baseList.NotifyDataChanged(true);
            if (this is SettingNListLayerView setting && vm.GetRoot()?.ID == "s/source")
            {
                PrintSourceChild();
            }
        }

        private void PrintSourceChild()
        {
            IReadOnlyList<TileViewModel> tileGroupViewModels = vm.GetGroupList();
            // Logs at error level only when there are more than five groups, with the bridge's
            // group count and each child's tile ID.
            if ((tileGroupViewModels?.Count ?? 0) > 5)
            {
                FSLogger.ErrorC($"vm.groupCount[{tileGroupViewModels.Count}] bridge.Count[{bridge?.GetGroupCount() ?? 0}]");
                for (int i = 0; i < tileGroupViewModels.Count; i++)
                {
                    FSLogger.ErrorC($"child[{i}] {tileGroupViewModels[i].Tile?.ID}");
                }
            }
        }

        /// <summary>
        /// List item callback
        /// </summary>
        /// <param name="sender">ListBase</param>
        /// <param name="e">ItemClick event args</param>
        protected virtual void OnItemClickEvent(object sender, ItemClickEventArgs e)
        {
            // "Click" selects the item. "Execute" also marks the last input as touch and applies
            // the mouse/touch mode change. Any other type is only logged.
            FSLogger.DebugC($"[{tag}].{e.Type} Group = {e.GroupIndex}, item = {e.ItemIndex}");

            if (e.Type == "Click")
            {
                ItemClick(e.GroupIndex, e.ItemIndex);
            }
            else if (e.Type == "Execute")
            {
                KeyChecker.GetInstance().LastInputRemoteType = RemoteType.Touch;
                ItemClick(e.GroupIndex, e.ItemIndex);
                ModeChangeByMouseTouch();
            }
        }

        protected void ModeChangeByMouseTouch()
        {
            FSLogger.DebugC($"ModeChangeByMouseTouch");
            // SideBar focus in RevisitToPreviewMode sends ChangingToSideBarMode. Content_NowOn
            // focus in full or transit-to-preview mode sends ModeChangeByMouseOrTouch, and in any
            // other mode hides the side bar. Other focus types send nothing.
            if (this.FocusState.Type == FocusType.SideBar)
            {
                if (CurrentState.CurrentMode == ShowMode.RevisitToPreviewMode)
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.ChangingToSideBarMode, false);
                }
            }
            else if (this.FocusState.Type == FocusType.Content_NowOn)
            {
                if (CurrentState.CurrentMode == ShowMode.FullMode ||
                CurrentState.CurrentMode == ShowMode.TransitToPreviewMode)
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.ModeChangeByMouseOrTouch, false);
                }
                else
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, new ViewEventArgs("HideSideBar"));
                }
            }
        }

        public override void OnItemClick(Tile tile)
        {
            base.OnItemClick(tile);
            // Walks every group and item the bridge knows, but only loaded ViewPluginWrapper views
            // are checked. The match is on the same Tile object, and a tile with a null ID matches
            // nothing.
            for (int i = 0; i < (bridge?.GetGroupCount() ?? 0); i++)
            {
                for (int j = 0; j < (bridge?.GetItemCount(i) ?? 0); j++)
                {
                    ViewPluginWrapper view = baseList?.GetLoadedItemView(i, j) as ViewPluginWrapper;
                    if (view != null)
                    {
                        if (tile != null && tile.ID != null && tile == view.tvm?.Tile)
                        {
                            FSLogger.InfoC($"OnItemClick[{tile.ID}]");
                            view.OnSelected(view.tvm);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// KeyEvent pressed process.
        /// Subclass must override, if subclass overrides, it should return true to avoid key event flux
        /// </summary>
        ///
        protected virtual bool ProcessKeyEvent(object source, KeyEventArgs e) { return false; }

        /// <summary>
        /// KeyEvent callback
        /// </summary>
        /// <param name="source">ItemData text</param>
        /// <param name="e">Key event</param>
        ///
        protected bool OnKeyEvent(object source, KeyEventArgs e)
        {
            // Only key-down is handled. Keys with Time 0 leave the remote type unchanged, and
            // device names starting with "Smart" mark a smart remote.
            if (e.Key.State == Tizen.NUI.Key.StateType.Down)
            {
                if (e.Key.Time != 0)
                {
                    if (e.Key.DeviceName.StartsWith("Smart"))
                    {
                        KeyChecker.GetInstance().LastInputRemoteType = RemoteType.Smart;
                    }
                    else
                    {
                        KeyChecker.GetInstance().LastInputRemoteType = RemoteType.ArbitraryRemote;
                    }
                }
                // A subclass returning true consumes the key, which skips the playback check and
                // the log.
                if (ProcessKeyEvent(source, e) == true)
                {
                    return true;
                }

                // Playback keys are not consumed. Instead an "unavailable" alert popup is
                // requested asynchronously, and any exception from the launch is logged rather
                // than thrown.
                if (PlayBackKeyManager.GetInstance().IsPlayBackKey(e.Key.KeyPressedName))
                {
                    try
                    {
                        AppControl app = new AppControl();
                        app.ApplicationId = "org.tizen.alert-syspopup";
                        app.ExtraData.Add("type", "unavailable");
                        AppControl.SendLaunchRequestAsync(app, null);
                    }
                    catch (Exception ex)
                    {
                        FSLogger.ErrorC($"{ex.Message}");
                    }
                }
                FSLogger.DebugC($"Remote type for {e.Key.DeviceName} is " +
                    $"{FSLogger.GetEnumName(KeyChecker.GetInstance().LastInputRemoteType)}. " +
                    $"Key: {e.Key.KeyPressedName} , Time : {e.Key.Time}");
            }
            // Every key not consumed by ProcessKeyEvent returns false, so the event keeps
            // propagating.
            return false;
        }

        internal TileViewModel GetTileViewModelByComponent(Tizen.TV.FLUX.Component.Component component)
        {
            // The lookup uses the stored last-focus indices, not the live list focus.
            return vm.GetTileViewModel(LastFocusGroupIndex, LastFocusItemIndex);
        }

        internal TileViewModel GetTileViewModel(int groupIndex, int itemIndex)
        {
            return vm.GetTileViewModel(groupIndex, itemIndex);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // The two delegates are passed to Send in this order: the first unbinds the list and
            // detaches its handlers, the second disposes the list and clears the bridge.
            Stop(false);
            Send<FSEventManager.Object>(delegate
            {
                if (baseList != null)
                {
                    baseList.ControlBridge(false);
                    baseList.DestroyListVisibilityTracker();
                    baseList.KeyEvent -= OnKeyEvent;
                    baseList.ListEvent -= OnListEvent;
                    baseList.ItemClickEvent -= OnItemClickEvent;
                }
            });
            Send<FSEventManager.Object>(delegate
            {
                FSLogger.DebugC("Destroy List");
                EraseUtil.DisposeAndEraseComponent<FSNList>(ref baseList);
                if (bridge != null)
                {
                    bridge.ShowFocusedItemMenu -= BridgeShowFocusedItemMenu;
                    bridge.ItemMovedEvent -= OnItemMovedEvent;
                    bridge.Clear();
                    bridge = null;
                }
            });
        }

        internal void UpdateTileViewAttribute(float focusedScale, float selectedScale, int itemHeight)
        {
            // A new attribute object is built on each call and pushed to the bridge, so the bridge
            // must already exist.
            tileAttr = new TileViewAttribute(focusedScale, selectedScale, itemHeight);
            bridge.SetTileViewAttribute(tileAttr);
        }

        internal override void ReloadView()
        {
            // Notifies with DisplayedOnScreen, so the list can tell whether the layer is actually
            // on screen.
            baseList.NotifyDataChanged(DisplayedOnScreen);
        }

        public override void ResetViews(bool needDefaultFocus = true, TileViewModel defaultFocus = null, bool withControlBridge = false)
        {
            FSLogger.DebugC($"{tag}.ResetViews data={TileUtils.Describe(vm.GetDataList())}");
            base.ResetViews(needDefaultFocus, defaultFocus, withControlBridge);
            IReadOnlyList<IReadOnlyList<TileViewModel>> tileViewModels = vm.GetDataList();
            IReadOnlyList<TileViewModel> tileGroupViewModels = vm.GetGroupList();
            // The focused item's model is captured before the bridge is reset, because the reset
            // may move it to other indices.
            bool hasFocus = HasFocus();
            TileViewModel model = null;

            if (hasFocus)
            {
                baseList.GetFocusedItemIndex(out var group, out var index);

                if (group != -1 && index != -1)
                {
                    model = bridge.GetDataItem(group, index);
                }
                else
                {
                    hasFocus = false;
                }
            }

            // With last focus at (0,0) the bridge resets from the start; otherwise it resets
            // around the saved indices and offset.
            if (LastFocusGroupIndex == 0 && LastFocusItemIndex == 0)
            {
                bridge.Reset(tileViewModels, tileGroupViewModels);
            }
            else
            {
                bridge.Reset(LastFocusGroupIndex, LastFocusItemIndex, LastFocusOffset, tileViewModels, tileGroupViewModels);
            }


            if (withControlBridge == true)
                ControlBridge(true);

            if (hasFocus)
            {
                // Finds where the captured tile now lives and stores that position. If the tile is
                // gone the old indices are kept. A tile moved from (1,3) to (1,4) by an insert
                // gets focus at (1,4).
                var position = vm.FindChildPosition(model?.Tile);
                SetLastFocusIndex(position?.Group ?? LastFocusGroupIndex, position?.Item ?? LastFocusItemIndex, LastFocusOffset);
                if (TrySetFocus(SetFocusType.AutoFocus))
                {
                    ScrollViewEventHandler.GetInstance().SendDataEvent(ScrollViewEvent.UpdateFocus, new ScrollViewEventArgs(GetRootTile()));
                }
            }
            // After notifying, the need-update flag is cleared so a later UpdateListInfo starts
            // clean.
            baseList.NotifyDataChanged(DisplayedOnScreen);
            baseList.ListInfoNeedUpdate(false);
            FSLogger.InfoC($"{GetRootTile()?.ID}.ResetViews done hasFocus: {(hasFocus ? "T" : "F")}, lastFocusGroupIndex {LastFocusGroupIndex} lastFocusItemIndex {LastFocusItemIndex}");
        }

        public override void NeedUpdateLayout(bool enable)
        {
            FSLogger.DebugC($"UpdateLayoutPropagatable = {(enable ? "T" : "F")}");
            base.NeedUpdateLayout(enable);
            // The flag is stored on this layer and on the list.
            baseList.NeedUpdateLayout = enable;
        }

        internal override void SwapOut()
        {
            using (CheckTime time = new CheckTime(tag + ".LayerView SwapOut"))
            {
                base.SwapOut();
                // Both focus flags are cleared and mirrored to the list before the background view
                // is detached; CheckTime measures the whole swap.
                this.Focused = false;
                dummyFocus = false;
                baseList.Focused = Focused;
                layerBg.Unparent();
            }
        }

        internal override void SwapIn()
        {
            using (CheckTime time = new CheckTime(tag + ".LayerView SwapIn"))
            {
                base.SwapIn();
                // An unfocused list has its focus index moved back to the saved indices; a focused
                // one is left as is.
                if (!this.Focused)
                {
                    baseList.SetFocusTo(LastFocusGroupIndex, LastFocusItemIndex);
                }
            }
        }

        public override ListViewModel.Position GetListPosition()
        {
            // Returns the saved last-focus values, which can differ from the live list focus.
            return new ListViewModel.Position(LastFocusGroupIndex, LastFocusItemIndex, LastFocusOffset);
        }

        public ListViewModel.Position GetFocusedComponetIndex()
        {
            // Falls back to (0,0,0) without a list; otherwise the live list indices are returned
            // with offset 0.
            if (baseList == null)
            {
                return new ListViewModel.Position(0, 0, 0);
            }
            baseList.GetFocusedItemIndex(out int groupIndex, out int itemIndex);
            return new ListViewModel.Position(groupIndex, itemIndex, 0);
        }

        protected override void ItemClick(int groupIndex, int itemIndex)
        {
            // An item without a loaded TileView stops here, so selection, focus handling,
            // base.ItemClick and the loading view are all skipped.
            TileView tileView = baseList.GetLoadedItemView(groupIndex, itemIndex) as TileView;
            TileViewModel tileViewModel = GetTileViewModel(groupIndex, itemIndex);
            if (tileView == null)
            {
                FSLogger.DebugC($"{tag}.Tile view is null, maybe out of screen!");
                return;
            }
            // If the tile view does not handle the selection, the view model does, provided a
            // model exists at those indices.
            if (!tileView.OnSelected(tileViewModel))
            {
                FSLogger.DebugC($"{tag}.Invoke OnSelected event here {groupIndex} {itemIndex}");
                if(tileViewModel!=null)
                {
                    vm.OnItemClick(groupIndex, itemIndex);
                }
            }
            else
            {
                FSLogger.DebugC($"{tag}.Invoke OnSelected event in tileview");
            }

            // Only non-remote input on a fixed-position item asks the scroll view for direct
            // focus.
            if (!Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                if (FixedPosition(groupIndex, itemIndex))
                {
                    ScrollViewEventHandler.GetInstance().SendDataEvent(ScrollViewEvent.TrySetFocusDirect, new ScrollViewEventArgs(GetRootTile()));
                }
            }

            base.ItemClick(groupIndex, itemIndex);

            // A positive OnSelectLoadingTime on the current element shows the loading view for
            // that time; a missing model or element gives 0.
            int sleepLoadingTime = tileViewModel?.CurrentElement?.OnSelectLoadingTime ?? 0;

            if (sleepLoadingTime > 0)
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.UpdateLoadingView, new ViewEventArgs(tileViewModel.Tile, sleepLoadingTime));
        }

        /// <summary>
        ///if focus is in left mini widget(fixedPosition), it should not change. return true
        /// </summary>
        /// <param name="iGroupIndex"></param>
        /// <param name="iItemindex"></param>
        protected bool FixedPosition(int iGroupIndex = -1, int iItemindex = -1)
        {
            int groupIndex = -1;
            int itemIndex = -1;
            // Only when both arguments are -1 is the live focused index used; otherwise the
            // arguments are taken as given. A missing model or element counts as not fixed.
            if (iGroupIndex == -1 && iItemindex == -1)
            {
                baseList.GetFocusedItemIndex(out groupIndex, out itemIndex);
            }
            else
            {
                groupIndex = iGroupIndex;
                itemIndex = iItemindex;
            }
            FSLogger.InfoC($"groupIndex: {groupIndex}, itemIndex: {itemIndex}");
            TileViewModel TVM = bridge.GetDataItem(groupIndex, itemIndex);
            return TVM?.CurrentElement?.FixedPosition ?? false;
        }

        public override void OnShow(bool withAni = false)
        {
            base.OnShow(withAni);
            // Showing always notifies with true, whatever DisplayedOnScreen says.
            baseList.NotifyDataChanged(true);
        }
        protected override void OnInsertTile(int groupIndex, int itemIndex, TileViewModel tile, bool isPrecreation = false)
        {
            base.OnInsertTile(groupIndex, itemIndex, tile, isPrecreation);
            FSLogger.DebugC("OnInsertTile tile =" + tile?.Tile?.ID + " isPrecreation = " + (isPrecreation ? "true" : " false"));
            // An insert at (0,0) is always treated as precreation, whatever the caller passed.
            if (groupIndex == 0 && itemIndex == 0)
                isPrecreation = true;
            bridge.InsertItem(groupIndex, itemIndex, tile, isPrecreation);
            baseList.NotifyDataChanged(DisplayedOnScreen);
        }

        /// <summary>
        /// Group inserts and removals are not forwarded to the bridge here.
        /// </summary>
        protected override void OnInsertGroup(int groupIndex, TileViewModel tile) { }

        protected override void OnRemoveGroup(int groupIndex) { }

        protected override void OnUpdateGroup(int groupIndex, TileViewModel tile)
        {
            FSLogger.DebugC($"UpdateGroup = index({groupIndex}):{tile?.CurrentElement?.Title}");
            // Does nothing before the bridge exists or after destroy.
            bridge?.UpdateGroup(groupIndex, tile);

        }

        protected override void OnUpdateItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            base.OnUpdateItem(groupIndex, itemIndex, tile);
            FSLogger.DebugC($"{tag}.Update item groupIndex={groupIndex} itemIndex={itemIndex}");
            // The bridge is updated before the edit-mode check, so in edit mode the data changes
            // but the refocus, morph check and list notification below are skipped.
            bridge?.Update(groupIndex, itemIndex, tile);
            // update should be done before focusing item
            if (baseList.EditModeEnabled == true)
                return;
            // Refocus runs only when this item holds real focus. If AutoFocus fails, the scroll
            // view is asked to return focus.
            if (HasFocus() && LastFocusGroupIndex == groupIndex && LastFocusItemIndex == itemIndex)
            {
                FSLogger.DebugC($"SetFocus to lastPosition");
                if (!TrySetFocus(SetFocusType.AutoFocus))
                {
                    ScrollViewEventHandler.GetInstance().SendDataEvent(ScrollViewEvent.ReturnFocus, new ScrollViewEventArgs(GetRootTile()));
                }
            }
            CheckMorphingCase(tile?.Tile);
            baseList.NotifyDataChanged(DisplayedOnScreen);
            FSLogger.DebugC($"{tag}.Update item done");
        }

        private void CheckMorphingCase(Tile tile)
        {
            Tile sourceTile = tile;
            // The UI extension JSON must hold a compId equal to this tile's ID and the control
            // "setMedia" to trigger morphing width.
            if(sourceTile == null) return;
            var jn = new JsonMap();
            if (tile != null && tile.CurrentElement?.UiExtensionObject != null && jn.Parse(tile.CurrentElement.UiExtensionObject))
            {
                string compId = jn.GetValueStr(jn.GetNode("compId"));
                string control = jn.GetValueStr(jn.GetNode("control"));
                if (string.IsNullOrEmpty(compId) || string.IsNullOrEmpty(control))
                    return;
                if (compId == tile.ID && control == "setMedia")
                {
                    SetMorphingWidth();
                }
            }
            jn.Dispose();
        }

        protected override void OnRemoveItem(int groupIndex, int itemIndex)
        {
            base.OnRemoveItem(groupIndex, itemIndex);
            // Only used in the log line below.
            bool focused = groupIndex == LastFocusGroupIndex && itemIndex == LastFocusItemIndex;
            FSLogger.DebugC($"groupIndex={groupIndex}, itemIndex={itemIndex}, pregroup={LastFocusGroupIndex}, preitem={LastFocusItemIndex}, focused={(focused ? "T" : "F")}");
            // ListMotionEnable decides whether the removal uses list motion.
            bridge.Remove(groupIndex, itemIndex, true, ListMotionEnable);
            baseList.NotifyDataChanged(DisplayedOnScreen);
        }

        internal override bool TrySetFocus(SetFocusType focusType, int preFocusPositionX = -1)
        {
            LastFocusToFixedArea = false;

            // InitFocus after the initial state has ended resets the list position before
            // focusing.
            if (!isInitState && focusType == SetFocusType.InitFocus)
            {
                baseList.InitListPosition();
            }

            base.TrySetFocus(focusType, preFocusPositionX);

            // With no items nothing is focused and dummyFocus is left unchanged.
            if (vm.GetTotalCount() <= 0)
            {
                FSLogger.ErrorC($"No Items, GetTotalCount == 0");
                return false;
            }
            FSLogger.InfoC($"{tag}.Group : {LastFocusGroupIndex} Index : {LastFocusItemIndex} withInitFocus : {FSLogger.GetEnumName(focusType)}");
            // AutoFocus keeps the stored indices; every other focus type takes its position from
            // the view model.
            if (focusType != SetFocusType.AutoFocus)
            {
                ListViewModel.Position lastPosition = vm.GetFocusPosition(focusType);
                SetLastFocusIndex(lastPosition.Group, lastPosition.Item, LastFocusOffset);
            }
            // The closest-item search is used only when the style asks for "closest" and the
            // request is not AutoFocus.
            bool isFocusSetted = baseList.TrySetFocus(LastFocusGroupIndex, LastFocusItemIndex, preFocusPositionX, (StyleData.FocusType == "closest") && (focusType != SetFocusType.AutoFocus));

            if (isFocusSetted)
            {
                ScrollViewEventHandler.GetInstance().SendDataEvent(ScrollViewEvent.UpdateFocus, new ScrollViewEventArgs(GetRootTile()));
            }
            // Set whether or not the focus succeeded, so a move-out before FocusMoveIn triggers
            // ReturnFocus.
            dummyFocus = true;

            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.PositionChange, this.FocusState);
            // The list may settle on other indices than requested, so the stored last focus is
            // read back from it.
            baseList.GetCurrentLastFocusIndex(out var lastFocusGroupIndex, out var lastFocusItemIndex);
            SetLastFocusIndex(lastFocusGroupIndex, lastFocusItemIndex, LastFocusOffset);
            return isFocusSetted;
        }

        internal override int GetFocusedItemPositionX()
        {
            // The X position is that of the item at the saved last-focus indices.
            return baseList.GetFocusedItemPositionX(LastFocusGroupIndex, LastFocusItemIndex);
        }

        internal override bool HasFocus()
        {
            // Needs Focused, shown and window-focused, plus one of three: Content_NowOn for
            // non-"system" layers, SideBar for "system" layers, or EditMode for "partial" layers.
            // A null layer type counts as neither.
            return (this.Focused && CurrentState.Shown && CurrentState.WindowFocused &&
                (
                    CurrentState.IsFocused(FocusType.Content_NowOn) && !(GetLayerType()?.StartsWith("system") ?? false) ||
                    CurrentState.IsFocused(FocusType.SideBar) && (GetLayerType()?.StartsWith("system") ?? false) ||
                    CurrentState.IsFocused(FocusType.EditMode) && (GetLayerType()?.StartsWith("partial") ?? false)
                ));
        }

        public override ComponentBase BaseComponent()
        {
            return baseList;
        }

        public override void SetMorphingWidth()
        {
            baseList.SetMorphingWidth();
        }

        public override Tile GetFocusedTile()
        {
            if (Focused)
            {
                // Uses the live list focus; returns null when not focused or when no model exists
                // at those indices.
                baseList.GetFocusedItemIndex(out var groupIndex, out var itemIndex);
                return vm.GetTileViewModel(groupIndex, itemIndex)?.Tile;
            }
            return null;
        }

        public virtual bool ShowFocusedItemMenu(bool isMovableMenu)
        {
            // Default reports no menu shown; the bridge's menu event calls this with isMovableMenu
            // false.
            return false;
        }
    }
}
