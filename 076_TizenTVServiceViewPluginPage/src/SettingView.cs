/*
 * SettingView shows one preview layer list for whichever tile is reported as focused, and rebuilds
 * that list when the page model notifies it or the focused tile changes. CreateViews must run
 * first: it stores the root layout, picks the menu color chip, and builds the PartialUIBackground
 * whose preview layout hosts the list. LoadPage, OnShow, OnHide and OnAngleChanged use
 * backgroundView with no null check. Start registers the view as an observer, and OnNotify and the
 * "CurrentFocusTile" state both lead into SwapSystemList, which destroys or creates the LayerView.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class SettingView : PageViewBase
    {
        protected SystemMultiLayerViewModel vm;
        protected Layout rootLayout;
        /// <summary>
        /// Each instance takes the next value of the static counter, so the first SettingView gets
        /// 0 and its log tag reads "[SettingView_0]".
        /// </summary>
        internal readonly int Serial = lastSerial++;
        private PartialUIBackground backgroundView = null;
        /// <summary>
        /// Tracks whether OnShow has run without a matching OnHide, so that repeated OnShow or
        /// OnHide calls are ignored.
        /// </summary>
        private bool onShow = false;
        /// <summary>
        /// Tile whose preview list should be displayed; it is set by the "CurrentFocusTile" state
        /// and by SwapSystemList, and while it is null UpdatePreviewList only logs an error.
        /// </summary>
        private Tile currentFocusedTile = null;

        private static int lastSerial = 0;
        protected string LogTag;
        private LayerView currentPreviewListView;
        /// <summary>
        /// Layer type used unless the tile's UI extension asks for a system list; it also selects
        /// the "partialuilist01" style.
        /// </summary>
        private readonly string defaultlayerType = "partialuilist";

        public SettingView(SystemMultiLayerViewModel vm) : base()
        {
            LogTag = $"[SettingView_{Serial}]";
            FSLogger.DebugC("%s1.ctor", LogTag);
            this.vm = vm;
        }

        public override void OnNotify(PageViewModelEventArgs args)
        {
            FSLogger.DebugC("%s1.OnNotify: %s2 %s3 %s4 %s5", LogTag, args.ToString(), FSLogger.GetEnumName(args.Type), args.Parent?.Tile?.ID, args.Tile?.Tile?.ID);

            switch (args.Type)
            {
                // All four event types reload the page; any other event type is ignored.
                case PageEventArgs.PageEventType.ClearSystemMenu:
                case PageEventArgs.PageEventType.Update:
                case PageEventArgs.PageEventType.Refresh:
                case PageEventArgs.PageEventType.NotifyChanged:
                    LoadPage();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the preview list for the current focused tile and then relayouts the
        /// background; backgroundView must already exist.
        /// </summary>
        internal void LoadPage()
        {
            UpdatePreviewList(false);
            backgroundView.UpdateLayout();
        }

        /// <summary>
        /// Consumes Up and Down key presses on the background layout by returning true; other keys
        /// and all key releases return false so they pass on.
        /// </summary>
        private bool OnKeyEvent(object sender, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                FSLogger.DebugC("Key : %s1", e.Key.KeyPressedName);
                switch (e.Key.KeyPressedName)
                {
                    case "Up":
                    case "Down":
                        return true;

                    default:
                        break;
                }
            }
            return false;
        }

        private void CheckVisibility(bool visible)
        {
            // Does nothing until a preview list has been created.
            currentPreviewListView?.NotifyVisibilityChange(vm.GetTile(SystemLayerType.preview), visible);
        }

        private void UpdatePreviewList(bool withTimer = false)
        {
            if (currentFocusedTile == null)
            {
                FSLogger.ErrorC("currentFocusedTile is null");
            }
            else
            {
                // withTimer only appears in this timing label; the using declaration ends the
                // measurement when the else block exits, so it covers SwapSystemList.
                using var log = new CheckTime($"UpdatePreviewList. withTimer = {withTimer}, focusedTile = {currentFocusedTile?.ID}");
                SwapSystemList();
            }
        }

        private void FocusedToSystem()
        {
            FSLogger.DebugC("%s1.ContentView.FocusedToSystem", LogTag);
        }

        private void SwapSystemList()
        {
            // Example: if the preview tile is A and the focused tile is B, the list built for A is
            // torn down and a new one is built for B.
            var previewTile = vm.GetTile(SystemLayerType.preview);
            if (currentFocusedTile != null && !ReferenceEquals(previewTile, currentFocusedTile))
            {
                // Resets the list, reports it hidden, and then destroys it, so the rebuild below
                // always starts from no list.
                currentPreviewListView?.ResetLayerList();
                currentPreviewListView?.NotifyVisibilityChange(previewTile, false);

                currentPreviewListView?.OnDestroy();
                currentPreviewListView = null;
            }
            else if (currentFocusedTile == null || currentPreviewListView != null)
            {
                // Reached when no tile is focused, or when the focused tile already is the preview
                // tile and its list exists; there is nothing to rebuild.
                currentFocusedTile = previewTile;
                return;
            }

            // From here on currentPreviewListView is always null, because the branch above either
            // destroyed it or only continued when it was absent.
            vm.SetPreviewTile(currentFocusedTile, false);

            if (vm.GetViewModel(SystemLayerType.preview) is MultiLayerViewModel listVM)
            {

                if (currentPreviewListView == null)
                {
                    var layerType = GetLayerType(currentFocusedTile);
                    // Create may return null; the list then stays null, the block below is
                    // skipped, and only the visibility check runs.
                    var layer = Singleton<LayerTypeManager>.GetInstance().Create(layerType, listVM);
                    if (layer != null)
                    {
                        // "partialuilist" maps to style "partialuilist01", and
                        // "partialsystemuilist" maps to "systemeditlist01".
                        layer.ForcedLayerStyle = (layerType == defaultlayerType) ? "partialuilist01" : "systemeditlist01";
                        layer.ForcedUrgent = true;
                        currentPreviewListView = layer;
                        // The views are built into the preview layout first, then row sync is
                        // enabled before ResetViews, and after that the preview layout is relaid
                        // out.
                        currentPreviewListView.CreateViews(backgroundView.GetLayout(SystemLayerType.preview));
                        currentPreviewListView.SyncRow = true;
                        currentPreviewListView.ResetViews(true, null, false);
                        backgroundView.GetLayout(SystemLayerType.preview)?.UpdateLayout();
                    }
                }

                if (currentPreviewListView != null)
                {
                    // Reparents the new list to index 0 of the preview layout and applies the
                    // focused tile's properties before SwapIn shows it.
                    currentPreviewListView.ResetLayerList();
                    currentPreviewListView.UpdateParent(backgroundView.GetLayout(SystemLayerType.preview), 0);
                    currentPreviewListView.SetLayerProperty(currentFocusedTile);

                    currentPreviewListView.SwapIn();
                }
            }
            else
            {
                // Returns before the visibility check, so no list exists for this tile.
                FSLogger.ErrorC("listVM is null");
                return;
            }

            // The list is reported visible only when the background layout is on screen within
            // rootLayout.
            CheckVisibility(backgroundView.GetBgLayout().IsOnScreen(rootLayout));
        }

        /// <summary>
        /// Example: an extension with "layer_type" set to "systemlist" or "systemeditlist" gives
        /// "partialsystemuilist". A missing extension, JSON that fails to parse, or any other value
        /// gives "partialuilist". The map is disposed whether or not parsing succeeded.
        /// </summary>
        internal string GetLayerType(Tile tile)
        {
            var layerType = defaultlayerType;
            if (tile?.CurrentElement?.UiExtensionObject != null)
            {
                JsonMap map = new JsonMap();
                if (map.Parse(tile.CurrentElement.UiExtensionObject))
                {
                    if (map.CheckValueStr(map.GetNode("layer_type"), "systemeditlist")
                        || map.CheckValueStr(map.GetNode("layer_type"), "systemlist"))
                    {
                        layerType = "partialsystemuilist";
                    }
                }

                map.Dispose();
            }
            return layerType;
        }

        /// <summary>
        /// Destroys the list and clears the view model's preview data; withCurrentPage is passed
        /// through to the view model.
        /// </summary>
        private void ClearPreviewListData(bool withCurrentPage = true)
        {
            FSLogger.InfoC("ClearPreviewList. withCurrentPage = %s1", withCurrentPage ? "T" : "F");

            currentPreviewListView?.OnDestroy();
            currentPreviewListView = null;
            vm.ClearPreviewModelData(withCurrentPage);
        }

        public override void CreateViews(object parent)
        {
            // If the parent is not a Layout, the method returns and leaves backgroundView null.
            rootLayout = parent as Layout;
            if (rootLayout == null)
            {
                FSLogger.ErrorC("parent is null!");
                return;
            }

            //get menu color chip from the root tile's UI extension data
            string menuColorChip = "";
            if (vm.GetRoot()?.CurrentElement?.UiExtensionObject != null)
            {
                JsonMap map = new JsonMap();
                if (map.Parse(vm.GetRoot().CurrentElement.UiExtensionObject))
                {
                    menuColorChip = map.GetValueStr(map.GetNode("menu_colorchip"));
                }

                map.Dispose();
            }
            // An absent extension, failed parse, missing key or blank value all fall back to
            // "CC_BG4100".
            if (!string.IsNullOrWhiteSpace(menuColorChip))
            {
                VPGUIConfig.MENU_COLORCHIP = menuColorChip;
            }
            else
            {
                VPGUIConfig.MENU_COLORCHIP = "CC_BG4100";
            }

            backgroundView = new PartialUIBackground(rootLayout);
            // Up and Down keys are swallowed at the background layout (see OnKeyEvent).
            backgroundView.GetBgLayout().KeyEvent += OnKeyEvent;
        }

        public override void OnShow(bool withAni)
        {
            FSLogger.InfoC("%s1.OnShow, withAni = %s2", LogTag, withAni ? "T" : "F");

            // A second OnShow without an OnHide in between has no effect.
            if (onShow)
            {
                return;
            }
            onShow = true;

            LoadPage();

            // If the background reports a size change, the window size is reset and everything is
            // relaid out before the list and background are shown.
            if (backgroundView.NeedToUpdateSize())
            {
                OnAngleChanged();
            }

            currentPreviewListView?.OnShow(false);

            backgroundView.OnShow();
            CheckVisibility(backgroundView.GetBgLayout().IsOnScreen(rootLayout));
            // Page loading is reported complete only after the list and background are shown and
            // visibility is updated.
            CurrentState.PageLoadingCompletedInvoke();
        }

        public override void OnHide()
        {
            FSLogger.InfoC("%s1.OnHide currMode:%s2 pauseWshow:%s3", LogTag,
                 FSLogger.GetEnumName(CurrentState.CurrentMode), CurrentState.PausedWithShow ? "T" : "F");

            // Even when the view is not shown, the list content is still reset.
            if (!onShow)
            {
                currentPreviewListView?.ResetLayerList();
                return;
            }
            onShow = false;

            currentPreviewListView?.OnHide();

            // Only in AllUnitMode is the list content also cleared on hide.
            if (CurrentState.CurrentMode == ShowMode.AllUnitMode )
            {
                currentPreviewListView?.ResetLayerList();
            }

            backgroundView.OnHide();
            CheckVisibility(false);
        }

        public override Tile GetFocusedTile()
        {
            return null;
        }

        internal void ResetView(bool withAnimation)
        {
            FSLogger.DebugC("");
            LoadPage();
        }

        /// <summary>
        /// The view detaches from its view model straight away, while the list and background
        /// teardown goes through FSEventManager.Send; backgroundView is null once that callback has
        /// run.
        /// </summary>
        public override void OnDestroy()
        {
            FSLogger.DebugC("%s1.OnDestroy", LogTag);

            vm.RemoveViewModel();
            vm.OnDestroy();
            vm.RemoveObserver(this);

            FSEventManager.Send((FSEventManager.Object o) =>
            {
                ClearPreviewListData(true);
                backgroundView.OnDestroy();
                backgroundView = null;               
            });

        }

        public override void Start()
        {
            // Registers as an observer before resetting and building the view model.
            vm.AddObserver(this);
            vm.Reset();
            vm.CreateViewModel();
        }

        public override void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            FSLogger.DebugC("oldFocus = %s1, newFocus =%s2", FSLogger.GetEnumName(oldFocus.Type), FSLogger.GetEnumName(newFocus.Type));

            currentPreviewListView?.OnFocusTransition(oldFocus, newFocus, animate);
        }

        /// <summary>
        /// Menu requests and move-mode cancels go to the preview list; both return false when no
        /// list exists.
        /// </summary>
        public override bool RequestMenu(Tile tile)
        {
            FSLogger.InfoC("layer tile : %s1", currentPreviewListView?.GetRootTile()?.ID);
            if (currentPreviewListView != null)
            {
                return currentPreviewListView.RequestMenu(tile);
            }
            return false;
        }

        public override bool CancelMoveMode()
        {
            FSLogger.InfoC("layer tile : %s1", currentPreviewListView?.GetRootTile()?.ID);
            if (currentPreviewListView != null)
            {
                return currentPreviewListView.CancelMoveMode();
            }
            return false;
        }

        public override void Stop(bool keepVM)
        {
            // Only detaches from the view model; the views stay in place.
            vm.RemoveObserver(this);
        }

        /// <summary>
        /// Handles only the preview layer, and any other layer type returns false. With a tile it
        /// focuses that tile; otherwise it uses InitFocus when defaultFocus is true and AutoFocus
        /// when it is false. Without a list the result is false.
        /// </summary>
        private bool TrySetFocus(SystemLayerType layerType, bool defaultFocus, Tile tile = null)
        {
            bool ret = false;
            SetFocusType focusType = defaultFocus ? SetFocusType.InitFocus : SetFocusType.AutoFocus;
            switch (layerType)
            {
                case SystemLayerType.preview:
                    if (tile != null)
                    {
                        ret = currentPreviewListView?.SetFocus(false, tile, false) ?? false;
                    }
                    else
                    {
                        ret = currentPreviewListView?.TrySetFocus(focusType) ?? false;
                    }
                    break;
            }

            return ret;
        }

        /// <summary>
        /// The inner focus result is not used: true is returned as soon as either group check
        /// passes. Example: if FindGroupIndex returns -1 and FindTileGroupCount returns 2 with 3
        /// groups, the tile itself is focused.
        /// </summary>
        private bool TrySetFocus(Tile focusTile)
        {
            if (focusTile == null)
            {
                FSLogger.DebugC("focusTile = null");
            }
            else 
            {
                FSLogger.DebugC("focusTile = %s1", focusTile.ID);
            }

            // Check group num tab
            int tileCount = vm.FindGroupIndex(focusTile);
            FSLogger.DebugC("tileCount = %d1", tileCount);
            if (tileCount >= 0)
            {
                FSLogger.DebugC("Tile Count %d1", tileCount);
                TrySetFocus(SystemLayerType.preview, true);
                return true;
            }

            // Check group num title
            tileCount = vm.FindTileGroupCount(focusTile);
            var groups = vm.GetGroupList();
            FSLogger.DebugC("tileCount = %d1, groups = %d2", tileCount, groups.Count);
            if (tileCount >= 0 && tileCount < groups.Count)
            {
                FSLogger.DebugC("Tile Count %d1", tileCount);
                TrySetFocus(SystemLayerType.preview, false, focusTile);
                return true;
            }

            return false;
        }

        public override bool SetFocus(bool defaultFocus, Tile curr, bool withAni)
        {
            FSLogger.DebugC("SetFocus");
            // Focus is only set while the page is shown; the custom key "vs_hide" is set to true
            // before focusing.
            if (CurrentState.Shown)
            {
                Singleton<Vdb>.GetInstance().SetCustomKey("vs_hide", true);
                if (curr != null)
                {
                    return TrySetFocus(curr);
                }
                else
                {
                    return TrySetFocus(SystemLayerType.preview, defaultFocus);
                }
            }
            return false;
        }

        /// <summary>
        /// The window size is reset before the background and list relayout, so they use the new
        /// size.
        /// </summary>
        private void OnAngleChanged()
        {
            VPGUIConfig.ResetWindowSize();
            backgroundView.OnAngleChanged();
            OnRelayout();
        }

        private void OnRelayout()
        {
            currentPreviewListView?.OnRelayout();
        }

        public override void OnStateChanged(string state, object param1, object param2 = null)
        {
            switch (state)
            {
                case "OnAngleChanged":
                    {
                        // The angle change is handled only when param1 is a UnitSize.
                        if (param1 is UnitSize unitSize)
                        {
                            FSLogger.InfoC("OnAngleChanged");
                            OnAngleChanged();
                        }
                    }
                    break;
                case "OnHighContrastChanged":
                    OnRelayout();
                    break;
                case "OnEnlargeChanged":
                    OnRelayout();
                    break;
                case "InitState":
                    currentPreviewListView?.ResetLayerList();
                    break;
                case "CurrentFocusTile":
                    // A param1 that is not a Tile clears the focused tile, so the update that
                    // follows only logs an error.
                    currentFocusedTile = param1 as Tile;
                    UpdatePreviewList(false);
                    break;
                default:
                    break;

            }
        }
    }
}
