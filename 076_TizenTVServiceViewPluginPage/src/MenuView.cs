/*
 * Builds and drives a menu page made of a top menu list and a preview list, both placed in layouts
 * owned by a PartialBackground. Start registers the view as an observer of the view model and has
 * it build its models. CreateViews then creates the background and hooks the Up/Down key handling.
 * OnNotify, OnShow and ResetView all go through LoadPage: it builds or rebinds the top menu list,
 * except in launcher mode, and swaps in the preview list for the tile last received through the
 * "CurrentFocusTile" state. Preview list views are cached per view model and reused. focusedLayer
 * records which list last took focus.
 */
using System;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.ViewPlugin.Common;
using System.Collections.Generic;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    class MenuView : PageViewBase
    {
        protected SystemMultiLayerViewModel vm;
        protected Layout rootLayout;
        private static int lastSerial = 0;
        protected string LogTag;

        /// <summary>
        /// Each instance takes the current counter value and then bumps it, so the first MenuView
        /// gets 0 and the next gets 1. The serial is used only to build LogTag.
        /// </summary>
        internal readonly int Serial = lastSerial++;
        /// <summary>
        /// The preview list now swapped in, taken from previewListViewDic. It is null until the
        /// first swap and after a full clear.
        /// </summary>
        LayerView currentPreviewListView = null;
        LayerView topMenuListView = null;
        /// <summary>
        /// Cache of preview list views keyed by their view model. Entries are added in
        /// SwapSystemList and are removed and destroyed only in ClearPreviewListData.
        /// </summary>
        private Dictionary<MultiLayerViewModel, LayerView> previewListViewDic
            = new Dictionary<MultiLayerViewModel, LayerView>();
        PartialBackground backgroundView = null;
        /// <summary>
        /// Stays none until a TrySetFocus call succeeds, and InitState sets it back to none.
        /// SetFocus treats none as a first focus and sends it to the preview list.
        /// </summary>
        private SystemLayerType focusedLayer = SystemLayerType.none;
        /// <summary>
        /// True only when SetFocus was called with no tile while no layer was focused. It is passed
        /// on to vm.SetPreviewTile.
        /// </summary>
        private bool usingShowInterval = false;
        /// <summary>
        /// Set from the "CurrentFocusTile" state. While it is null, UpdatePreviewList does nothing.
        /// </summary>
        private Tile currentFocusedTile = null;
        /// <summary>
        /// The fallback result of GetLayerType. Only layers of this type get the forced style
        /// "systemlist01".
        /// </summary>
        private readonly string defaultlayerType = "systemlist";

        /// <summary>
        /// Makes repeated OnShow calls no-ops until OnHide runs, and lets OnHide skip the hide
        /// steps when the page is not shown.
        /// </summary>
        bool onShow = false;

        //-------------------------------------------------------------
        // construct
        //-------------------------------------------------------------
        public MenuView(SystemMultiLayerViewModel vm)
        {
            LogTag = $"[Menuview_{Serial}]";
            FSLogger.DebugC("{0}.ctor", LogTag);
            this.vm = vm;
        }

        //-------------------------------------------------------------
        // IPageView Interface
        //-------------------------------------------------------------

        public override void OnNotify(PageViewModelEventArgs args)
        {
            FSLogger.DebugC("{0}.OnNotify: {1} {2} {3} {4}", LogTag, args.ToString(), FSLogger.GetEnumName(args.Type), args.Parent?.Tile?.ID, args.Tile?.Tile?.ID);
            // Only list updates, list closing and page ready reload the page. Every other event
            // type is logged and ignored.
            switch (args.Type)
            {
                case PageEventArgs.PageEventType.CtxEvent_UpdateList:
                case PageEventArgs.PageEventType.ViewEvent_ListClosed:
                case PageEventArgs.PageEventType.ViewEvent_PageReady:
                    LoadPage();
                    break;
                default:
                    break;
            }
        }

        internal void LoadPage()
        {
            if (!IsSystemLauncherMode()) {
                CreateTopMenuList();
            }

            UpdatePreviewList();
            // backgroundView is used here without a null check, so LoadPage relies on CreateViews
            // having run first.
            backgroundView.UpdateLayout();
        }

        private bool OnKeyEvent(object sender, View.KeyEventArgs e)
        {
            // Only key-down Up and Down are handled. Key-up events and all other keys return
            // false.
            if (e.Key.State == Tizen.NUI.Key.StateType.Down)
            {
                FSLogger.DebugC("Key : {0}", e.Key.KeyPressedName);
                switch (e.Key.KeyPressedName)
                {
                    case "Up":
                    case "Down":
                        return KeyProcessing(e.Key.KeyPressedName);
                }
            }
            return false;
        }

        private bool KeyProcessing(string key)
        {
            // In launcher mode Up and Down are consumed without moving focus.
            if (IsSystemLauncherMode()) {
                return true;
            }

            // Up moves focus from the preview list to the top menu, and Down moves it back. Any
            // other pairing, including focusedLayer none, still returns true, so the key is
            // consumed.
            switch (focusedLayer) {
                case SystemLayerType.preview:
                    if (key == "Up") {
                        TrySetFocus(SystemLayerType.topmenu, false);
                    }
                    break;
                case SystemLayerType.topmenu:
                    if (key == "Down") {
                        TrySetFocus(SystemLayerType.preview, false);
                    }
                    break;
            }

            return true;
        }

        private void CreateTopMenuList()
        {
            // The previous top menu tile is read before SetTopMenuTile so that a change of tile
            // can be detected in the else branch.
            var prevTile = vm.GetTile(SystemLayerType.topmenu);
            vm.SetTopMenuTile();

            // The first call creates the list view. Later calls rebind it only when the top menu
            // tile changed, so an unchanged tile leaves the view untouched.
            if (topMenuListView == null)
            {
                if (vm.GetViewModel(SystemLayerType.topmenu) is MultiLayerViewModel xVm)
                {
                    topMenuListView = Singleton<LayerTypeManager>.GetInstance().Create("systemcommonlist", xVm);
                    if (topMenuListView != null)
                    {
                        // The style is forced first. The view is then created in the background's
                        // top menu layout, attached at index 0, bound to the top menu root and
                        // reset.
                        topMenuListView.ForcedLayerStyle = "systemtopmenu";
                        topMenuListView.CreateViews(backgroundView.GetLayout(SystemLayerType.topmenu));
                        topMenuListView.UpdateParent(backgroundView.GetLayout(SystemLayerType.topmenu), 0);
                        topMenuListView.SetLayerProperty(vm.GetViewModel(SystemLayerType.topmenu).GetRoot());
                        topMenuListView.ResetViews(true);
                    }

                    
                }
            }
            else if (prevTile != vm.GetTile(SystemLayerType.topmenu))
            {
                // For a new tile the existing view is attached again at index 0, bound to the new
                // root and swapped in, without being recreated.
                topMenuListView.UpdateParent(backgroundView.GetLayout(SystemLayerType.topmenu), 0);
                topMenuListView.SetLayerProperty(vm.GetViewModel(SystemLayerType.topmenu)?.GetRoot());
                topMenuListView.SwapIn();
            }
        }

        private void CheckVisibility(bool visible)
        {   
            // Both lists are told about the tile they currently show, so one call updates the
            // visibility of both layers.
            currentPreviewListView?.NotifyVisibilityChange(vm.GetTile(SystemLayerType.preview), visible);
            topMenuListView?.NotifyVisibilityChange(vm.GetTile(SystemLayerType.topmenu), visible);
        }

        private void LauncherItemClicked(int groupIndex, int itemIndex) {
            TrySetFocus(SystemLayerType.preview, true);
        }

        private void UpdatePreviewList(bool withTimer = false)
        {
            // Nothing to show until a focus tile has arrived through OnStateChanged.
            if (currentFocusedTile == null)
            {
                return;
            }

            // The background show and the list swap run inside a CheckTime scope whose label
            // carries the current tile and flags.
            using (var timer = new CheckTime(
                $"UpdatePreviewList. withTimer = {withTimer}, focusedTile = {currentFocusedTile?.ID}, showInterval= {usingShowInterval}"))
            {
                backgroundView?.OnShow();

                SwapSystemList();
            }

            // For the tile whose ID is "s/exit", the background is hidden again right after the
            // swap.
            if (currentFocusedTile.ID == "s/exit")
            {
                backgroundView?.OnHide();
            }
        }

        private void FocusedToSystem()
        {
            FSLogger.DebugC("{0}.ContentView.FocusedToSystem", LogTag);
        }

        private void SwapSystemList()
        {
            // Three cases follow. If the focused tile differs from the preview tile, the old list
            // is reset, marked invisible, swapped out and dropped before rebuilding. If the tiles
            // match but no list is shown, it falls through to build one. Otherwise the preview
            // tile is copied into currentFocusedTile and nothing changes.
            var prevTile = vm.GetTile(SystemLayerType.preview);
            if (currentFocusedTile != null && prevTile != currentFocusedTile)
            {
                currentPreviewListView?.ResetLayerList();
                currentPreviewListView?.NotifyVisibilityChange(prevTile, false);
                currentPreviewListView?.SwapOut();
                currentPreviewListView = null;
            }
            else if (currentFocusedTile != null && currentPreviewListView == null) {
                // go through
            }
            else {
                // Not Found. 여기 올일이 없는데 오면 무시한다.
                currentFocusedTile = prevTile;
                return;
            }

            // The preview tile is set before the preview view model is read, and that model is
            // then used as the cache key.
            vm.SetPreviewTile(currentFocusedTile, usingShowInterval);

            if (vm.GetViewModel(SystemLayerType.preview) is MultiLayerViewModel listVM)
            {
                // A view already built for this view model is reused instead of created again.
                currentPreviewListView = previewListViewDic.GetOrDefault(listVM);
                if (currentPreviewListView == null)
                {
                    // Create
                    FSLogger.DebugC("Create View");
                    // The layer type comes from the tile's extension JSON, and "systemlist" is
                    // used when nothing matches.
                    string layerType = GetLayerType(currentFocusedTile);
                    var layerView = Singleton<LayerTypeManager>.GetInstance().Create(layerType, listVM);
                    if (layerView != null)
                    {
                        layerView.ForcedLayerStyle = (layerType == defaultlayerType) ? "systemlist01" : string.Empty;
                        layerView.ForcedUrgent = true;

                        // The new view is cached before its views are created, so later swaps to
                        // the same model find it.
                        previewListViewDic.Add(listVM, layerView);

                        currentPreviewListView = layerView;
                        currentPreviewListView.CreateViews(backgroundView.GetLayout(SystemLayerType.preview));
                        currentPreviewListView.SyncRow = true;
                        currentPreviewListView.ResetViews(true);
                        backgroundView.GetLayout(SystemLayerType.preview)?.UpdateLayout();
                    }
                }

                // New or cached, the view is reset, attached at index 0 of the preview layout,
                // bound to the focused tile and swapped in.
                if (currentPreviewListView != null)
                {
                    currentPreviewListView.ResetLayerList();
                    currentPreviewListView.UpdateParent(backgroundView.GetLayout(SystemLayerType.preview), 0);
                    currentPreviewListView.SetLayerProperty(currentFocusedTile);
                    currentPreviewListView.SwapIn();
                }
            }
            else
            {
                // If the preview view model is not a MultiLayerViewModel, the method returns
                // before the visibility check. In that case currentPreviewListView may already be
                // null from the swap-out above.
                FSLogger.ErrorC("listVM is null");
                return;
            }

            // Visibility follows whether the background layout is currently on screen under
            // rootLayout.
            CheckVisibility(backgroundView.GetBgLayout().IsOnScreen(rootLayout));
        }

        /// <summary>
        /// The tile's layer_type is used only when CheckValueStr accepts it against
        /// "systemeditlist". Otherwise, including when there is no extension object or parsing
        /// fails, "systemlist" is returned. The JsonMap is disposed whether or not parsing
        /// succeeded.
        /// </summary>
        internal string GetLayerType(Tile tile)
        {
            string layerType = defaultlayerType;
            if (tile?.CurrentElement?.UiExtensionObject != null)
            {
                var json = new JsonMap();

                if (json.Parse(tile.CurrentElement.UiExtensionObject))
                {
                    if (json.CheckValueStr(json.GetNode("layer_type"), "systemeditlist"))
                    {
                        layerType = json.GetValueStr(json.GetNode("layer_type"));
                    }
                }
                json.Dispose();
            }
            return layerType;
        }

        // Tile view data 의 초기화를 진행 
        private void ClearPreviewListData(bool withCurrentPage = true)
        {
            FSLogger.InfoC("ClearPreviewList. withCurrentPage = {0}", withCurrentPage ? "T" : "F");
            // A partial clear (withCurrentPage false) happens only when a current view and tile
            // both exist. It keeps the shown list and destroys all the others. Keys are gathered
            // first because the dictionary cannot be changed while it is being enumerated.
            if (!withCurrentPage && currentPreviewListView != null && currentFocusedTile != null)
            {
                List<MultiLayerViewModel> removeList = new List<MultiLayerViewModel>();
                foreach (var dic in previewListViewDic)
                {
                    // 현재 보여주고 있는 리스트는 지우지 말것.
                    if (dic.Value == currentPreviewListView)
                    {
                        continue;
                    }

                    removeList.Add(dic.Key);
                    dic.Key.Clear();
                    dic.Value.OnDestroy();
                }
                foreach (var item in removeList) {
                    previewListViewDic.Remove(item);
                }
                removeList.Clear();

                vm.ClearPreviewModelData(withCurrentPage);
            }
            else
            { 
                // Full clear: every cached view is destroyed, its model is cleared and the cache
                // is emptied. A partial request with no current view or tile also ends up here.
                currentPreviewListView = null;
                foreach (var dic in previewListViewDic)
                {
                    dic.Key.Clear();
                    dic.Value.OnDestroy();
                }
                previewListViewDic.Clear();
                vm.ClearPreviewModelData(true);
            }
        }

        override public void CreateViews(Object parent)
        {
            // A parent that is not a Layout is logged, and the method returns without creating the
            // background.
            rootLayout = parent as Layout;
            if (rootLayout == null)
            {
                FSLogger.ErrorC("parent is null!");
                return;
            }

            {
                // The root tile's "menu_colorchip" value is written to the static
                // VPGUIConfig.MENU_COLORCHIP. A missing, unparsable or blank value sets
                // "CC_BG4100" instead.
                string colorchip = "";
                if (vm.GetRoot()?.CurrentElement?.UiExtensionObject != null)
                {
                    var json = new JsonMap();
                    if (json.Parse(vm.GetRoot().CurrentElement.UiExtensionObject))
                    {
                        colorchip = json.GetValueStr(json.GetNode("menu_colorchip"));
                    }
                    json.Dispose();
                }
                if (!string.IsNullOrWhiteSpace(colorchip))
                {
                    VPGUIConfig.MENU_COLORCHIP = colorchip;
                }
                else
                {
                    // 미설정시 기본값으로 처리
                    VPGUIConfig.MENU_COLORCHIP = "CC_BG4100";
                }
            }

            // create
            backgroundView = new PartialBackground(rootLayout);
            // Up/Down handling is attached to the background layout's key events.
            backgroundView.GetBgLayout().KeyEvent += OnKeyEvent;
        }

        override public void OnShow(bool withAni)
        {
            FSLogger.InfoC("{0}.OnShow, withAni = {1}", LogTag, withAni ? "T" : "F");
            if (onShow)
            {
                return;
            }
            onShow = true;

            LoadPage();
            // When the background reports a size change, the full angle relayout runs before the
            // lists are shown.
            if (backgroundView.NeedToUpdateSize())
            {
                OnAngleChanged();
            }
            // In launcher mode the top menu is hidden and only the preview list is shown.
            if (!IsSystemLauncherMode()) {
                topMenuListView?.OnShow(false);
            }
            else {
                topMenuListView?.OnHide();
            }
            currentPreviewListView?.OnShow(false);
            backgroundView.OnShow();
            CheckVisibility(backgroundView.GetBgLayout().IsOnScreen(rootLayout));
            // Page-loading-completed is signalled only after the lists, the background and the
            // visibility update are done.
            CurrentState.PageLoadingCompletedInvoke();
        }

        override public void OnHide()
        {
            FSLogger.InfoC("{0}.OnHide currMode:{1} pauseWshow:{2}", LogTag, FSLogger.GetEnumName(CurrentState.CurrentMode),  CurrentState.PausedWithShow ? "T" : "F");
            // Even when the page is not shown, OnHide still runs DestroyPreviewList.
            if (onShow == false)
            {
                DestroyPreviewList();
                return;
            }

            onShow = false;
            currentPreviewListView?.OnHide();
            topMenuListView?.OnHide();
            backgroundView.OnHide();
            CheckVisibility(false);
            DestroyPreviewList();
        }

        private void InitState()
        {
            focusedLayer = SystemLayerType.none;

            topMenuListView?.ResetLayerList();
            foreach (var dic in previewListViewDic)
            {
                dic.Value.ResetLayerList();
            }
        }

        private void DestroyPreviewList()
        {
            // State is reset only in ShowMenuMode. In other modes the focus layer and list
            // positions survive a hide.
            switch (CurrentState.CurrentMode)
            {
                case ShowMode.ShowMenuMode:
                    InitState();
                    break;
            }
        }

        override public Tile GetFocusedTile()
        {
            return null;
        }

        /// <summary>
        /// withAnimation is not used. The view just reloads the page.
        /// </summary>
        internal void ResetView(bool withAnimation)
        {
            FSLogger.DebugC("");
            LoadPage();
        }

        override public void OnDestroy()
        {
            FSLogger.DebugC("{0}.OnDestroy", LogTag);
            // The view model is torn down and detached here. The views are destroyed inside the
            // callback passed to FSEventManager.Send.
            vm.RemoveViewModel();
            vm.OnDestroy();
            vm.RemoveObserver(this);

            FSEventManager.Send<FSEventManager.Object>(o =>
            {
                // With the default argument this destroys every cached preview view and clears all
                // preview model data.
                ClearPreviewListData();

                topMenuListView?.OnDestroy();
                topMenuListView = null;

                backgroundView.OnDestroy();
                backgroundView = null;
            });
        }

        public override void Start()
        {
            // The observer is registered before Reset and CreateViewModel, so any notifications
            // they raise can reach OnNotify.
            vm.AddObserver(this);
            // start
            vm.Reset();
            vm.CreateViewModel();
        }
        
        public override void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            FSLogger.DebugC("oldFocus = {0}, newFocus ={1}", FSLogger.GetEnumName(oldFocus.Type), FSLogger.GetEnumName(newFocus.Type));
            // Focus transitions are forwarded only to the preview list.
            currentPreviewListView?.OnFocusTransition(oldFocus, newFocus, animate);
        }

        public override bool RequestMenu(Tile tile) {
            FSLogger.InfoC("layer tile : {0}", currentPreviewListView?.GetRootTile()?.ID);
            // Returns false when no preview list is shown.
            return currentPreviewListView?.RequestMenu(tile) ?? false;
        }

        public override bool CancelMoveMode()
        {
            FSLogger.InfoC("layer tile : {0}", currentPreviewListView?.GetRootTile()?.ID);
            return currentPreviewListView?.CancelMoveMode() ?? false;
        }

        public override void Stop(bool keepVM)
        {
            // Only detaches the observer. Views and the view model stay alive.
            vm.RemoveObserver(this);
        }

        /// <summary>
        /// defaultFocus selects InitFocus, otherwise AutoFocus. A given tile is focused directly on
        /// the preview list. focusedLayer changes only on success, and layer none always gives
        /// false.
        /// </summary>
        private bool TrySetFocus(SystemLayerType layerType, bool defaultFocus, Tile tile = null)
        {
            var isFocused = false;
            var type = defaultFocus ? SetFocusType.InitFocus : SetFocusType.AutoFocus;

            switch (layerType) {
                case SystemLayerType.preview:
                    if (tile != null) {
                        isFocused = currentPreviewListView?.SetFocus(false, tile, false) ?? false;
                    }
                    else {
                        isFocused = currentPreviewListView?.TrySetFocus(type) ?? false;
                    }
                    break;
                case SystemLayerType.topmenu:
                    isFocused = topMenuListView?.TrySetFocus(type) ?? false;
                    break;
            }

            if (isFocused) {
                focusedLayer = layerType;
            }

            return isFocused;
        }

        private bool TrySetFocus(Tile focusTile)
        {
            if (focusTile == null)
            {
                FSLogger.DebugC("focusTile = null");
            }
            else
            {
                FSLogger.DebugC("focusTile = {0}", focusTile.ID);
            }
            // A tile found by FindGroupIndex gives the preview list its default focus. The tile
            // itself is not passed on.
            int tileCount = vm.FindGroupIndex(focusTile);
            FSLogger.DebugC("tileCount = {0}", tileCount);
            if (tileCount >= 0)
            {
                FSLogger.DebugC("Tile Count {0}", tileCount);
                TrySetFocus(SystemLayerType.preview, true);
                return true;
            }
            else
            {
                // Otherwise the tile is focused directly if FindTileGroupCount lies in [0,
                // groups.Count). With 3 groups, 2 passes and 3 returns false. True is returned
                // even if the inner focus call fails.
                tileCount = vm.FindTileGroupCount(focusTile);
                var groups = vm.GetGroupList();
                FSLogger.DebugC("tileCount = {0}, groups = {1}", tileCount, groups.Count);
                if (tileCount >= 0 && tileCount < groups.Count)
                {
                    TrySetFocus(SystemLayerType.preview, false, focusTile);
                    return true;
                }
            }
            return false;
        }

        public override bool SetFocus(bool defaultFocus, Tile curr, bool withAni)
        {
            FSLogger.DebugC("SetFocus");
            // Focus is accepted only while the window is focused and the page is shown. Otherwise
            // false is returned.
            if (CurrentState.WindowFocused && CurrentState.Shown)
            {
                Singleton<Vdb>.GetInstance().SetCustomKey("vs_hide", true);

                // Example: the first SetFocus with no tile sets this to true. Once a layer is
                // focused, or when a tile is given, it becomes false.
                usingShowInterval = curr == null && focusedLayer == SystemLayerType.none;

                if (curr != null)
                {
                    return TrySetFocus(curr);
                }
                else
                {
                    // The first focus goes to the preview list. Later calls return to whichever
                    // layer was last focused.
                    if (focusedLayer == SystemLayerType.none)
                    {
                        return TrySetFocus(SystemLayerType.preview, defaultFocus);
                    }
                    else
                    {
                        return TrySetFocus(focusedLayer, defaultFocus);
                    }
                }
            }
            return false;
        }

        private void OnAngleChanged()
        {
            // Window size is reset first. The background is then updated both before and after the
            // lists relayout.
            VPGUIConfig.ResetWindowSize();

            // Background
            backgroundView.OnAngleChanged();

            // Top Menu and Preview List
            OnRelayout();

            // Background
            backgroundView.OnAngleChanged();
        }

        /// <summary>
        /// All cached preview lists are relaid out, not just the shown one, so lists swapped in
        /// later match the new layout.
        /// </summary>
        private void OnRelayout()
        {
            // Top Menu
            topMenuListView?.OnRelayout();

            // Preview Lists
            foreach (var dic in previewListViewDic)
            {
                dic.Value.OnRelayout();
            }
        }

        override public void OnStateChanged(string state, object param1, object param2 = null)
        {
            switch (state)
            {
                case "OnAngleChanged":
                    // Acts only when param1 is a UnitSize. Its value is not used beyond that
                    // check.
                    var unitSize = param1 as UnitSize;
                    if (unitSize != null)
                    {
                        FSLogger.InfoC("OnAngleChanged");
                        OnAngleChanged();
                    }
                    break;
                case "OnHighContrastChanged":
                case "OnEnlargeChanged":
                    OnRelayout();
                    break;
                case "OnPartialChanged":
                    bool isPartial;

                    // A param1 that is not a bool is ignored.
                    if (param1 is bool)
                    {
                        isPartial = (bool)param1;
                        // isPartial 에 따른 사용 가능성이 적으나, 차후 변경사항을 위해 남겨둔다
                        backgroundView.SetTransparent(isPartial);
                    }

                    break;
                case "InitState":
                    // Resets only the top menu list. Unlike InitState(), it leaves focusedLayer
                    // and the preview lists as they are.
                    topMenuListView?.ResetLayerList();
                    break;
                case "CurrentFocusTile":
                    // A param1 that is not a Tile becomes null, so UpdatePreviewList returns
                    // without changes.
                    currentFocusedTile = param1 as Tile;
                    UpdatePreviewList();
                    break;
                case "ShowToastPopupState":
                    // The toast is shown only when the current preview list is a
                    // SystemEditNListLayerView.
                    if (currentPreviewListView is SystemEditNListLayerView editLayerView)
                    {
                        editLayerView.ShowToastPopup();
                    }
                    break;
            }
        }

        private bool IsSystemLauncherMode()
        {
            return CurrentState.CurrentMode == ShowMode.ShowLauncherMode;
        }
    }
}
