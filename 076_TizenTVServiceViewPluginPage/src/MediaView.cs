/*
 * Presents a page of layered media tiles: a background view hosts a scroll view, and a bridge
 * feeds it the grouped tile data from the shared MultiViewModel. The page lifecycle drives the
 * class in order. CreateViews builds the background, scroll view and bridge. Start registers
 * observers and loads data, OnShow and OnHide toggle visibility, Stop unregisters, and OnDestroy
 * tears everything down on queued events. View-model notifications become bridge updates, and
 * scroll-view events and named state strings become focus, tab, morphing, move and menu requests.
 * The flags onShow, vmStart, keepVM and isDPI06Finished carry state between these calls, so each
 * step depends on what the earlier ones set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;


namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Implements IScrollViewEventListener so that ScrollViewEventHandler can route scroll events
    /// to OnScrollViewEvent, but only while it is registered between Start and Stop.
    /// </summary>
    public class MediaView : PageViewBase, IScrollViewEventListener
    {
        /// <summary>
        /// Shared view model that supplies layer data, focus positions and tab mode; subclasses can
        /// read it.
        /// </summary>
        protected MultiViewModel vm;
        protected Layout rootLayout;
        protected FSScrollView scrollView;
        protected BackgroundView backgroundView = null;
        /// <summary>
        /// Turns view-model data into group and item indexes for the scroll view. CreateScrollView
        /// creates it, and OnDestroy releases it on a queued event.
        /// </summary>
        private FSScrollViewBridge bridge = null;
        /// <summary>
        /// Created only when the root element's UI extension JSON enables show_knox_logo; otherwise
        /// it stays null and the logo handlers do nothing.
        /// </summary>
        private BottomKnoxLogoView bottomKnoxLogoView = null;

        /// <summary>
        /// True between Start and Stop. Start uses it to register observers and input handlers
        /// once, and Stop and OnDestroy use it to decide whether to unregister them.
        /// </summary>
        private bool vmStart = false;
        /// <summary>
        /// Recorded by Stop and read by OnDestroy. When true, the view model is kept and the
        /// TabDataReset subscription stays in place.
        /// </summary>
        private bool keepVM = false;
        /// <summary>
        /// Orientation last applied by OnAngleChanged. OnShow compares it with
        /// CurrentState.PortraitMode to catch a rotation that happened while the page was hidden.
        /// </summary>
        private bool currentPortraitMode = false;

        protected string LogTag;
        /// <summary>
        /// Shared across all instances so each new view takes the next serial, starting at 0.
        /// </summary>
        private static int lastSerial;
        /// <summary>
        /// Gives each instance a distinct number for its log tag, e.g. the third view created gets
        /// Serial 2 and the tag "[ContentView_2]".
        /// </summary>
        internal readonly int Serial = lastSerial++;

        //Initialize state value
        private bool onShow = false;
        /// <summary>
        /// Set once, either by ResetScrollView when the bridge is empty or by the DPI06Finished
        /// scroll event. After that, every ResetScrollView signals page loading completion at once.
        /// </summary>
        private bool isDPI06Finished = false;

        /// <summary>
        /// Subscribes to TabDataReset here; OnDestroy removes the subscription only when Stop was
        /// not told to keep the view model.
        /// </summary>
        public MediaView(MultiViewModel vm)
        {
            LogTag = $"[ContentView_{Serial}]";
            FSLogger.DebugC("%s1.ctor", LogTag);
            this.vm = vm;

            // OnTabDataReset null-checks scrollView because this subscription is live before
            // CreateViews builds the scroll view.
            vm.TabDataReset += OnTabDataReset;
        }

        public MultiLayerViewModel GetLayerViewModel(Tile tile)
        {
            return vm.GetLayerViewModel(tile);
        }

        public int GetSyncRange()
        {
            return vm.GetSyncRange();
        }

        /// <summary>
        /// Reacts only when the remote-key device becomes the current input and the page is shown,
        /// then asks the scroll view to bring its children on screen.
        /// </summary>
        private void InputDeviceChanged()
        {
            if (Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                if (onShow)
                {
                    RequestChildOnScreen(true);
                }
            }
        }

        private void ShowKnoxLogo()
        {
            bottomKnoxLogoView?.Show();
        }

        private void HideKnoxLogo()
        {
            bottomKnoxLogoView?.Hide();
        }

        /// <summary>
        /// Needs backgroundView to exist already, because the scroll view is built inside the
        /// background frame; CreateViews calls CreateBackground first for this reason.
        /// </summary>
        protected virtual void CreateScrollView()
        {
            Layout bgFrame = backgroundView.GetBGFrame();
            scrollView = new FSScrollView(bgFrame, vm.UsingTab);
            // The background dims while scrolling and recovers when scrolling stops, through
            // ScrollTypeChagned.
            scrollView.ScrollTypeChanged += ScrollTypeChagned;
            bridge = new FSScrollViewBridge(vm);
            //FSScrollViewBridge?.OnFinishedBindData can be called in this function
            bridge.OnFinishedBindData += OnFinishedBridgeBindData;
            scrollView.SetBridge(bridge);
            ScrollViewUpdateLayout();
            bgFrame.UpdateLayout();

            //You must create bottomknoxlogo after scrollview.UpdateLayout. is to make 
            JsonMap jmap = new JsonMap();
            // The extension object is parsed only when it is non-null; a parse failure skips the
            // logo entirely.
            if (vm.GetRoot()?.CurrentElement?.UiExtensionObject != null && jmap.Parse(vm.GetRoot().CurrentElement.UiExtensionObject))
            {
                if (jmap.CheckValueBool(jmap.GetNode("show_knox_logo"), true) == true)
                {
                    // An existing logo view is reused, so calling this again does not create a
                    // second one.
                    if (bottomKnoxLogoView == null)
                    {
                        bottomKnoxLogoView = new BottomKnoxLogoView(bgFrame);
                    }
                    // Once subscribed, the scroll view decides when the logo shows or hides.
                    scrollView.ShowKnoxLogo += ShowKnoxLogo;
                    scrollView.HideKnoxLogo += HideKnoxLogo;
                }
            }
            // Disposed on every path, whether the JSON parsed or not.
            jmap.Dispose();
        }

        private void OnFinishedBridgeBindData()
        {
            if (scrollView != null)
            {
                //This method must be invoked before updateLayerOrder 
                //updateLayerOrder is called in layerDataCreatedEvent + a few micro-sec(in else part)
                //because the process of RequestOnScreen(SetInitState) and BindData is asynchronous.
                //so Sometimes updatelayerOrder is called before setting shown = onShow = true

                scrollView.ControlAllLayer(Command.CheckVisibility, new CommandArgs(onShow));
                scrollView.UpdateLayerOrder();
            }
        }

        /// <summary>
        /// Any exception from the scroll view is logged and swallowed, so input-device changes and
        /// rotation handling carry on.
        /// </summary>
        private void RequestChildOnScreen(bool withAnimation, bool initState = false)
        {
            try
            {
                scrollView.RquestChildOnScreen();
            }
            catch (Exception e)
            {
                FSLogger.Error(e, "RequestChildOnScreen");
            }
        }

        ///PageViewModel observer event
        public override void OnNotify(PageViewModelEventArgs args)
        {
            FSLogger.DebugC("%s1:[%s2][%s3][%s4][%s5][%d1x%d2]", LogTag, args.ToString(), args.Type.GetEnumName(), args.Parent?.Tile?.ID, args.Tile?.Tile?.ID, args.GroupIndex, args.ItemIndex);

            // Every branch, including the no-op ones, falls through to the UpdateLayerOrder call
            // after the switch.
            switch (args.Type)
            {
                case PageEventArgs.PageEventType.ViewModelUpdateItem:
                    OnUpdateItem(args.GroupIndex, args.ItemIndex, args.Tile);
                    break;
                case PageEventArgs.PageEventType.ViewModelInsertItem:
                    OnInsertItem(args.GroupIndex, args.ItemIndex, args.Tile);
                    break;
                case PageEventArgs.PageEventType.ViewModelRemoveItem:
                    OnRemoveItem(args.GroupIndex, args.ItemIndex, args.Tile);
                    // Logs the focus state after the removal so the focus decision below can be
                    // traced.
                    FSLogger.InfoC("scrollView focused [%s1] ,current focus group index[%d1] , item index[%d2]",
                        scrollView.Focused ? "T" : "F",
                        scrollView.CurrentFocusData.GroupIndex,
                        scrollView.CurrentFocusData.ItemIndex);
                    // Focus moves only when the removed item was the focused one; removing any
                    // other item leaves focus alone.
                    if (scrollView.Focused &&
                        scrollView.CurrentFocusData.GroupIndex == args.GroupIndex &&
                        scrollView.CurrentFocusData.ItemIndex == args.ItemIndex)
                    {
                        int groupIndex = args.GroupIndex;
                        // Focus steps back one item, e.g. removing item 3 focuses item 2. Removing
                        // item 0 keeps index 0, which now refers to the item that followed it.
                        int itemIndex = ((args.ItemIndex > 0) ? (args.ItemIndex - 1) : args.ItemIndex);

                        // Clamps into the remaining data. For example, if group 2 was removed and
                        // only 2 groups remain, groupIndex becomes 1; if the group is now empty,
                        // itemIndex becomes -1.
                        if (groupIndex >= bridge.GetGroupCount()) groupIndex = bridge.GetGroupCount() - 1;
                        if (itemIndex >= bridge.GetItemCount(groupIndex)) itemIndex = bridge.GetItemCount(groupIndex) - 1;
                        FSLogger.InfoC("focus to group index[%d1] , item index[%d2]", groupIndex, itemIndex);
                        // A -1 index means nothing is left to focus, so no focus or scroll is
                        // requested.
                        if (-1 != groupIndex && -1 != itemIndex)
                        {
                            scrollView.TrySetFocus(new FocusData(false, SetFocusType.AutoFocus, groupIndex, itemIndex));
                            scrollView.ScrollTo(groupIndex, itemIndex);
                        }
                    }
                    break;
                // These notifications need no view work here beyond the layer-order refresh after
                // the switch.
                case PageEventArgs.PageEventType.SetReturnFocusToRemovedItem:
                    break;
                case PageEventArgs.PageEventType.DataInitialized:
                    //currently no need call
                    break;
                case PageEventArgs.PageEventType.ViewModelReset:
                    ResetView();
                    break;
            }

            //refresh order for new data
            scrollView.UpdateLayerOrder();
        }

        /// <summary>
        /// Reads the focused position before bridge.Reset so the same group and item indexes can be
        /// refocused afterwards. When the scroll view is not focused, it only resets the data.
        /// </summary>
        private void ResetView()
        {
            global::System.Collections.Generic.IReadOnlyList<global::System.Collections.Generic.IReadOnlyList<TileViewModel>> data = vm.GetDataList();
            if (scrollView.Focused)
            {
                FocusData recentFocus = scrollView.CurrentFocusData;

                bridge.Reset(data);
                scrollView.TrySetFocus(new FocusData(false, SetFocusType.AutoFocus, recentFocus.GroupIndex, recentFocus.ItemIndex));
            }
            else
            {
                bridge.Reset(data);
            }
        }

        /// <summary>
        /// The final true is passed through to the bridge unchanged with the update.
        /// </summary>
        private void OnUpdateItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            bridge.Update(groupIndex, itemIndex, tile, true);
        }

        /// <summary>
        /// Re-checks visibility with the current onShow so a newly inserted layer is visible only
        /// if the page is shown.
        /// </summary>
        private void OnInsertItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            bridge.InsertItem(groupIndex, itemIndex, tile);
            scrollView.ControlAllLayer(Command.CheckVisibility, new CommandArgs(onShow));
        }

        private void OnRemoveItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            bridge.Remove(groupIndex, itemIndex);
        }

        private void ScrollViewUpdateLayout()
        {
            scrollView.UpdateLayout();
        }

        /// <summary>
        /// A null view model counts as not focusable.
        /// </summary>
        internal bool IsFocusable()
        {
            return vm?.HasVisibleLayer() == true;
        }

        ///use only when moving data or showing from hide state
        internal void ResetScrollView(bool withAnimation)
        {
            FSLogger.DebugC("%s1.Reset", LogTag);

            // Restores full background opacity in case scrolling had dimmed it to 0.4.
            backgroundView?.SetBGOpacity(1f);
            //need reset first because to move need refresh childview
            scrollView.ControlAllLayer(Command.Reset, null);

            // Returns the scroll view to the view model's default focus position before relaying
            // out.
            scrollView.InitState(vm.GetDefaultFocusIndex());
            scrollView.UpdateLayout();
            // because DPI06 should be called after log data loaded
            if (isDPI06Finished)
            {
                CurrentState.PageLoadingCompletedInvoke();
            }
            else
            {
                // With zero items, completion is signaled here at once instead of waiting for the
                // DPI06Finished scroll event, and the flag stops it from being signaled twice.
                if (bridge.GetTotalCount() == 0)
                {
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, "DPI06Finished");
                    isDPI06Finished = true;
                    CurrentState.PageLoadingCompletedInvoke();
                }
            }

        }

        ///PageViewBase Interface
        public override void CreateViews(object parent)
        {
            FSLogger.InfoC("CreateViews");
            // If parent is not a Layout, rootLayout becomes null and the background is built with
            // a null parent.
            rootLayout = parent as Layout;

            // Order matters: the scroll view is created inside the frame that the background
            // provides.
            CreateBackground();
            CreateScrollView();
        }
        private void CreateBackground()
        {
            // Reads the background resource for the root tile through the out parameter and builds
            // the view under rootLayout.
            BackgroundUtil.GetBackgroundResource(vm.GetRoot(), out var BGEx);
            backgroundView = new BackgroundView(rootLayout, BGEx);
        }
        public void UpdateBackGround()
        {
            // Tolerates a null view model or background view, so rotation handling can call it at
            // any point.
            BackgroundUtil.GetBackgroundResource(vm?.GetRoot(), out var BGEx);
            backgroundView?.UpdateBackgroundColor(BGEx);
        }

        public override void OnShow(bool withAni)
        {
            using (new CheckTime($"{LogTag}.ContentView.OnShow, withAni = {withAni}"))
            {
                // A second OnShow without an OnHide in between returns here, so layer commands are
                // not repeated.
                if (onShow) return;  //prevnet OnShow and OnShow 

                scrollView.UpdateCurrentScrollView(true);

                onShow = true;

                // If the orientation changed while hidden, the page relays out first and then
                // checks visibility right away.
                if (currentPortraitMode != CurrentState.PortraitMode)
                {
                    OnAngleChanged();
                    scrollView.ControlAllLayer(Command.OnShow, null);
                    scrollView.ControlAllLayer(Command.CheckVisibility, new CommandArgs(true));
                }
                else
                {

                    scrollView.ControlAllLayer(Command.OnShow, null);
                    // When the orientation is unchanged, the visibility check is queued through
                    // FSEventManager.Send instead of running right away.
                    FSEventManager.Send<FSEventManager.Object>(o =>
                    {
                        scrollView.ControlAllLayer(Command.CheckVisibility, new CommandArgs(true));
                    });
                }
                scrollView.Opacity = 1f;
                scrollView.Show();
                backgroundView.Show();
            }
        }

        public override void OnHide()
        {
            using (new CheckTime($"{LogTag}.ContentView.OnHide"))
            {
                // Mirrors the OnShow guard: hiding an already hidden page does nothing.
                if (!onShow) return;

                // for reduce memory consumption before changing to Menu Page.
                if (VPGUIConfig.LITE_MEMORY_SUPPORT)
                {
                    // In lite-memory mode, the scroll state is reset to the default focus before
                    // hiding.
                    scrollView.InitState(vm.GetDefaultFocusIndex());
                }
                scrollView.UpdateCurrentScrollView(false);

                onShow = false;

                //onHide must be called first 
                //then when call CheckVisibility passing onShow=false in CheckVisibilty, call onRelease in layer. 
                scrollView.ControlAllLayer(Command.OnHide, null);
                scrollView.ControlAllLayer(Command.CheckVisibility, new CommandArgs(false));

                //Must be invoked after the sequential flow and when visible is false.
                //This procedure must be invoked outside task. Because the next page loaded. and call onDataAttach length of posters
                scrollView.Opacity = 0f;
                scrollView.Hide();

                // Passes true only when the view model has a root and that root is not the
                // currently selected page tile.
                backgroundView.Hide(vm?.GetRoot() != null && vm.GetRoot() != CurrentStateManager.SelectedPageTile);
            }
        }

        /// <summary>
        /// Teardown runs in two stages. Subscriptions are removed right away, and destruction of
        /// the bridge and then of the view model, scroll view and background runs on two queued
        /// events, in that order.
        /// </summary>
        public override void OnDestroy()
        {
            using (new CheckTime($"{LogTag}.ContentView.OnDestroy"))
            {
                // Clears the shared recycler instance as a whole, not just this page's items.
                Tizen.TV.FLUX.Component.Extension.Recycler.Instance.ClearAll();
                if (!keepVM)
                {
                    vm.RemoveViewModel();
                    vm.TabDataReset -= OnTabDataReset;
                }

                // A view destroyed without Stop is still registered, so it is unregistered here.
                if (vmStart)
                {
                    vm.RemoveObserver(this);
                    ScrollViewEventHandler.GetInstance().UnregisterEvent(this);
                    Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged -= InputDeviceChanged;
                }
                // The bind-data handler is detached right away, so a queued bind cannot call back
                // into a view being destroyed.
                if (bridge != null)
                {
                    bridge.OnFinishedBindData -= OnFinishedBridgeBindData;
                }

                // Queued first, so the bridge is released before the second event destroys the
                // scroll view that uses it.
                FSEventManager.Send<FSEventManager.Object>(o =>
                {
                    if (bridge != null)
                    {
                        bridge.Destroy();
                        bridge.Clear();
                        bridge = null;
                    }
                });
                // need to delay Destroy sequencially to this two instances 
                FSEventManager.Send<FSEventManager.Object>(o =>
                {
                    vm.Destroy();
                    // The scroll-view handlers are detached before disposal; the logo view is
                    // destroyed last and may be null.
                    scrollView.ShowKnoxLogo -= ShowKnoxLogo;
                    scrollView.HideKnoxLogo -= HideKnoxLogo;
                    scrollView.ScrollTypeChanged -= ScrollTypeChagned;
                    scrollView.DestroyScrollView();
                    scrollView.Dispose();
                    scrollView = null;

                    backgroundView.Destroy();
                    backgroundView = null;
                    bottomKnoxLogoView?.Destroy();
                    bottomKnoxLogoView = null;
                });
            }
        }

        /// <summary>
        /// Requires CreateViews to have built the scroll view. Registration happens only on the
        /// first Start after construction or after Stop, while model creation, reset and scroll
        /// reset run on every call.
        /// </summary>
        public override void Start()
        {
            using (new CheckTime($"{LogTag}.ContentView.start"))
            {
                if (!vmStart)
                {
                    vm.AddObserver(this);
                    vm.Start();
                    scrollView.ControlAllLayer(Command.Start, null);

                    ScrollViewEventHandler.GetInstance().RegisterEvent(this);
                    Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged += InputDeviceChanged;
                }
                // Set after the guarded block, so a repeated Start skips registration.
                vmStart = true;

                // The view model is created and reset before ResetScrollView so the scroll view
                // reinitializes against fresh data.
                vm.CreateViewModel();
                vm.Reset();
                ResetScrollView(false);
            }
        }

        public override void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            // Forwards the focus change to every layer unchanged.
            scrollView.ControlAllLayer(Command.OnFocusTransition, new CommandArgs(oldFocus, newFocus, animate));
        }

        /// <summary>
        /// keepVM is recorded even when the view was never started, because OnDestroy reads it
        /// later.
        /// </summary>
        public override void Stop(bool keepVM)
        {
            using (new CheckTime($"{LogTag}.ContentView.Stop"))
            {
                this.keepVM = keepVM;
                if (vmStart)
                {
                    scrollView.ControlAllLayer(Command.Stop, null);

                    ScrollViewEventHandler.GetInstance().UnregisterEvent(this);
                    Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged -= InputDeviceChanged;

                    vm.Stop();
                    vm.RemoveObserver(this);
                }
                vmStart = false;
            }
        }

        /// <summary>
        /// A null tile requests default focus and always succeeds. Otherwise the tile's position
        /// decides both the tab and the focus target, and false means the tile was not found.
        /// </summary>
        public override bool SetFocus(bool defaultFocus, Tile curr, bool withAni)
        {
            // Default focus uses InitFocus; every other request uses AutoFocus.
            SetFocusType focusType = (defaultFocus) ? SetFocusType.InitFocus : SetFocusType.AutoFocus;
            if (curr == null)
            {
                scrollView.TrySetFocus(new FocusData(true, focusType));
                return true;
            }

            ListViewModel.Position focusIndex = vm.FindLayerCount(curr, out bool isTabFocus);
            FSLogger.DebugC("FocusIndex[%d1][%d2]", focusIndex.Group, focusIndex.Item);

            // In tab mode, group 0 is not a tab and group N maps to tab N-1, e.g. group 3 selects
            // tab 2.
            if (focusIndex.Group > 0 && vm.UsingTab)
            {
                //scrollView tabIndex can be connected with group index directly
                scrollView.ControlAllLayer(Command.RequestTabChange, new CommandArgs(0, focusIndex.Group - 1, false));
            }
            // The tab change above has already been requested even when the item lookup fails.
            if (focusIndex.Item < 0)
            {
                return false;
            }

            // For a tab focus, only indexes are passed; for an item, the tile goes too so the
            // layer can target it.
            if (isTabFocus)
            {
                scrollView.TrySetFocus(new FocusData(false, focusType, focusIndex.Group, focusIndex.Item));
            }
            else
            {
                scrollView.TrySetFocus(new FocusData(false, focusType, focusIndex.Group, focusIndex.Item, curr));
            }
            return true;
        }

        /// <summary>
        /// Records the new orientation first, so a later OnShow does not apply the same rotation
        /// again.
        /// </summary>
        private void OnAngleChanged()
        {
            currentPortraitMode = CurrentState.PortraitMode;
            VPGUIConfig.ResetWindowSize();
            backgroundView.OnAngleChanged(onShow);
            UpdateBackGround();
            scrollView.ControlAllLayer(Command.OnRelayout, null);
            bottomKnoxLogoView?.ResetbgLayoutSize();
            // While hidden, the scroll view copies the background frame's unit size and relays out
            // immediately.
            if (!onShow)
            {
                scrollView.UnitSize = backgroundView.GetBGFrame().UnitSize;
                ScrollViewUpdateLayout();
            }
            RequestChildOnScreen(true);
        }

        /// <summary>
        /// Dispatches on the state name; unknown names are ignored.
        /// </summary>
        public override void OnStateChanged(string state, object param1, object param2 = null)
        {
            FSLogger.DebugC("OnStateChanged %s1", state);

            switch (state)
            {
                case "OnAngleChanged":
                    // param1 only has to be a UnitSize; its value is not used, because
                    // OnAngleChanged reads the size from CurrentState and the background.
                    if (param1 is UnitSize)
                    {
                        FSLogger.InfoC("%s1.OnAngleChanged", LogTag);
                        OnAngleChanged();
                    }
                    break;
                case "OnHighContrastChanged":
                    scrollView.ControlAllLayer(Command.OnHighContrastChanged, null);
                    break;
                case "OnEnlargeChanged":
                    scrollView.ControlAllLayer(Command.OnEnlargeChanged, null);
                    ScrollViewUpdateLayout();
                    break;
                case "OnPartialChanged":
                    // The transparency change applies only when param1 is a bool.
                    if (param1 is bool value)
                    {
                        backgroundView.SetTransparent(value);
                    }
                    break;
                case "OnMoveModeChanged":
                    break;
                case "OnDimStateChanged":
                    // param1 must be a bool here; it is cast directly.
                    scrollView.ControlAllLayer(Command.SetDim, new CommandArgs((bool)param1));
                    break;
                case "InitState":
                    scrollView.InitState(vm.GetDefaultFocusIndex());
                    break;
                case "InitTabIndex":
                    // Selects tab index 0 without animation.
                    scrollView.ControlAllLayer(Command.RequestTabChange, new CommandArgs(0, 0, false));
                    break;
                case "OnItemClick":
                    if (param1 is Tile tile)
                    {
                        ListViewModel.Position position = vm.FindLayerCount(tile, out var isTabFocus);
                        // The returned wrapper is null when the item's view is not loaded, and
                        // then the click is dropped.
                        LayerViewWrapper wrapper = scrollView.GetLoadedItemView<LayerViewWrapper>(position.Group, position.Item);
                        wrapper?.OnItemClick(tile);
                    }
                    break;
                case "ShowLauncherToastPopup":
                    if (param1 is PopupToast toastPopup)
                    {
                        // The toast goes to the layer currently in select mode, if there is one.
                        LayerViewWrapper wrapper = scrollView.GetSelectModeLayer();
                        wrapper?.ShowToastPopupOnBaseComponent(toastPopup);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns true only when the tile is found, its layer view is loaded and that layer
        /// accepts move mode. A found but unloaded item returns false after any tab change has
        /// already been requested.
        /// </summary>
        public override bool RequestMove(Tile tile, bool timeout = false)
        {
            ListViewModel.Position position = vm.FindLayerCount(tile, out var isTabFocus);
            if (-1 != position.Item)
            {
                if (position.Group > 0 && vm.UsingTab)
                {
                    scrollView.ControlAllLayer(Command.RequestTabChange, new CommandArgs(0, position.Group - 1, false));
                }
                LayerViewWrapper wrapper = scrollView.GetLoadedItemView<LayerViewWrapper>(position.Group, position.Item);
                if (wrapper != null)
                {
                    if (wrapper.IsReadyMoveMode(tile))
                    {
                        scrollView.PrepareForRequest(new RequestModeData(tile, position.Group, position.Item, RequestMode.MoveMode, timeout));
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike RequestMove, this needs no loaded item view; finding the tile is enough to enter
        /// menu mode.
        /// </summary>
        public override bool RequestMenu(Tile tile)
        {
            ListViewModel.Position position = vm.FindLayerCount(tile, out var isTabFocus);
            if (-1 != position.Item)
            {
                if (position.Group > 0 && vm.UsingTab)
                {
                    scrollView.ControlAllLayer(Command.RequestTabChange, new CommandArgs(0, position.Group - 1, false));
                }
                scrollView.PrepareForRequest(new RequestModeData(tile, position.Group, position.Item, RequestMode.MenuMode));
                return true;
            }
            else return false;
        }

        public override bool CancelMoveMode()
        {
            // Always reports success once the cancel is sent to all layers.
            scrollView.ControlAllLayer(Command.CancelMoveMode, null);
            return true;
        }

        private void ScrollTypeChagned(ScrollTypes status)
        {
            FSLogger.DebugC("ScrollType - %s1", status.GetEnumName());

            // None means scrolling has stopped and restores full opacity; every other scroll type
            // dims the background to 0.4.
            switch (status)
            {
                case ScrollTypes.None:
                    backgroundView.SetBGOpacity(1f);
                    break;
                default:
                    backgroundView.SetBGOpacity(0.4f);
                    break;
            }
        }

        /// <summary>
        /// Scans every bridge item linearly and compares tiles by reference, with both indexes left
        /// at -1 if nothing matches. Break exits only the inner loop, so a tile present in several
        /// groups gives the last group's match.
        /// </summary>
        private void GetLayerIndex(Tile tile, out int groupIndex, out int itemIndex)
        {
            groupIndex = -1;
            itemIndex = -1;
            for (int i = 0; i < bridge.GetGroupCount(); ++i)
            {
                for (int j = 0; j < bridge.GetItemCount(i); ++j)
                {
                    if (tile == bridge.GetDataItem(i, j)?.Tile)
                    {
                        groupIndex = i;
                        itemIndex = j;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when focus is already held for ReturnFocus or UpdateFocus, or when tab
        /// mode handles TabFocusChanged; every other case returns false.
        /// </summary>
        public bool OnScrollViewEvent(ScrollViewEvent e, ScrollViewEventArgs param)
        {
            switch (e)
            {
                case ScrollViewEvent.ReturnFocus:
                    // Focus is not moved when the scroll view already holds it.
                    if (scrollView.Focused) //already focused
                    {
                        return true;
                    }
                    FSLogger.DebugC("[%s1].ReturnFocus", LogTag);
                    // Events without a Tile in param1 are ignored, as are tiles missing from the
                    // bridge.
                    Tile returnTile = param?.param1 as Tile;
                    if (returnTile != null)
                    {
                        GetLayerIndex(returnTile, out int groupIndex, out int itemIndex);
                        if (-1 != groupIndex && -1 != itemIndex)
                        {
                            scrollView.ReturnFocus(groupIndex, itemIndex);
                        }
                    }
                    break;
                case ScrollViewEvent.UpdateLayout:
                    // A null param or param1 gives false; otherwise param1 is cast to bool. For
                    // example, a null param relays out, and param1 true skips the relayout.
                    bool unmorphToSelect = (param?.param1 ?? false) switch { var b => (bool)b };
                    if (!unmorphToSelect)
                    {
                        scrollView.UpdateLayout();
                    }
                    break;
                case ScrollViewEvent.UpdateFocus:
                    if (scrollView.Focused) //already focused
                    {
                        return true;
                    }
                    FSLogger.DebugC("[%s1].UpdateFocus", LogTag);
                    Tile updateTile = param?.param1 as Tile;
                    if (updateTile != null)
                    {
                        GetLayerIndex(updateTile, out int groupIndex, out int itemIndex);
                        if (-1 != groupIndex && -1 != itemIndex)
                        {
                            scrollView.TrySetFocus(new FocusData(false, SetFocusType.AutoFocus, groupIndex, itemIndex));
                        }
                    }
                    break;
                case ScrollViewEvent.TabFocusChanged:
                    FSLogger.DebugC("[%s1].TabFocusChanged, TabMode:[%s2]", LogTag, vm.UsingTab ? "T" : "F");
                    // Outside tab mode the event is not handled and false is returned. In tab
                    // mode, param1 must hold an int tab index and param2 a bool.
                    if (vm.UsingTab)
                    {
                        scrollView.TabFocusChanged((int)param.param1, (bool)param.param2);
                        return true;
                    }
                    return false;
                case ScrollViewEvent.SetToTabFocus:
                    FSLogger.DebugC("[%s1].SetToTabFocus", LogTag);
                    // Unmorphs the focused item before focus moves to group 0, item 1.
                    scrollView.UnMorphFocusedItem();
                    scrollView.TrySetFocus(new FocusData(false, SetFocusType.AutoFocus, 0, 1));
                    break;
                case ScrollViewEvent.DPI06Finished:
                    FSLogger.DebugC("[%s1].ScrollViewOpacity", LogTag);
                    // Only the first DPI06Finished event signals completion; later ones just log.
                    if (!isDPI06Finished)
                    {
                        FSLogger.DebugC("[DPI06] Send DPI06Finished");
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, "DPI06Finished");
                        isDPI06Finished = true;
                        CurrentState.PageLoadingCompletedInvoke();
                    }
                    break;
                case ScrollViewEvent.PlayMorphing:
                    FSLogger.DebugC("[%s1].PlayMorphing", LogTag);
                    Tile morphTile = param?.param1 as Tile;
                    if (morphTile != null)
                    {
                        GetLayerIndex(morphTile, out int groupIndex, out int itemIndex);
                        FSLogger.DebugC("[%s1] groupIndex : %d1, itemIndex : %d2", LogTag, groupIndex, itemIndex);
                        if (-1 != groupIndex && -1 != itemIndex)
                        {
                            // Focuses the tile's position first, then starts morphing at the same
                            // indexes.
                            scrollView.TrySetFocus(new FocusData(false, SetFocusType.AutoFocus, groupIndex, itemIndex));
                            scrollView.TryPlayFocusedItemMorphing(groupIndex, itemIndex);
                        }
                    }
                    break;
                case ScrollViewEvent.PlayUnMorphing:
                    FSLogger.DebugC("[%s1].PlayUnMorphing", LogTag);
                    scrollView.UnMorphFocusedItem();
                    break;
                case ScrollViewEvent.RequestMenu:
                    FSLogger.DebugC("[%s1].RequestMenu", LogTag);
                    Tile eventTile = param?.param1 as Tile;
                    if (eventTile != null)
                    {
                        GetLayerIndex(eventTile, out int groupIndex, out int itemIndex);
                        FSLogger.InfoC("groupIndex: %d1, itemIndex: %d2", groupIndex, itemIndex);
                        // Focus goes to param1's tile, and the menu is then opened for param2's
                        // tile, which RequestMenu looks up through the view model.
                        scrollView.TrySetFocus(new FocusData(false, SetFocusType.AutoFocus, groupIndex, itemIndex));

                        Tile menuRequestTile = param?.param2 as Tile;
                        if (menuRequestTile != null)
                        {
                            RequestMenu(menuRequestTile);
                        }
                    }
                    break;
                case ScrollViewEvent.TrySetFocusDirect:
                    FSLogger.DebugC("[%s1].TrySetFocusDirect", LogTag);
                    Tile initFocusTile = param?.param1 as Tile;
                    if (initFocusTile != null)
                    {
                        // Focuses the tile found in the bridge without checking the page's focus
                        // state first.
                        GetLayerIndex(initFocusTile, out int groupIndex, out int itemIndex);
                        FSLogger.InfoC("groupIndex: %d1, itemIndex: %d2", groupIndex, itemIndex);
                        scrollView.TrySetFocus(new FocusData(false, SetFocusType.AutoFocus, groupIndex, itemIndex));
                    }
                    break;
            }
            return false;
        }

        private void OnTabDataReset()
        {
            FSLogger.DebugC("");
            // The scroll view may not exist yet or may already be destroyed, so the reset is
            // skipped when it is null.
            scrollView?.InitStateIndex(vm.GetDefaultFocusIndex());
        }

        /// <summary>
        /// Always returns null, so callers get no focused tile from this view.
        /// </summary>
        public override Tile GetFocusedTile()
        {
            return null;
        }

    }
}
