/*
 * Shows the tiles of a multi-layer page as one full-width banner carousel and keeps it in step
 * with the view model. Each tile in the view model's group/item data maps to one
 * BannerTileViewData in tileViewList and one item in the banner, both stored at the same flattened
 * index (item counts of earlier groups plus the item index). Insert, update and remove handlers
 * must therefore change both together. Banner focus changes drive tile focus, visibility and TTS
 * callbacks through LastFocusItemIndex, and Enter keys or wrapper button executes become item
 * clicks. A repeating timer, started on swap-in or on a visible-timer notification, polls until
 * the view model reports the layer shown.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using Tizen.TV.Service.CoBA.BPI.Strategy;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.UIFW.UIConfig;
using Extents = Tizen.NUI.Extents;
using FocusManager = Tizen.NUI.FocusManager;
using HorizontalAlignment = Tizen.NUI.HorizontalAlignment;
using VerticalAlignment = Tizen.NUI.VerticalAlignment;
using Key = Tizen.NUI.Key;
using Timer = Tizen.NUI.Timer;
using View = Tizen.NUI.BaseComponents.View;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    class TopFullBannerLayerView : LayerView
    {
        private FullBanner banner = null;
        private TextBox moniker = null;
        public static readonly string TYPE = "topfullbanner";
        /// <summary>
        /// Parallel to the banner's items: entry N describes banner item N, at the flattened index
        /// computed by GetBannerDataListIndex. It is cleared in DisposeItems and filled again by
        /// ResetViews and the insert handlers.
        /// </summary>
        private List<BannerTileViewData> tileViewList = new List<BannerTileViewData>();
        /// <summary>
        /// True until a tile gains focus and set back by focus loss and SwapOut. The first tile
        /// focused after entering the banner gets a TTS string with the total tile count, and later
        /// moves announce only the position.
        /// </summary>
        private bool isFirst = true;

        /// <summary>
        /// Intervals are in milliseconds for the NUI timer. The slow one applies while the current
        /// state is not focused on this page's focus type, and the fast one while it is.
        /// </summary>
        private static readonly uint invisibleOnShowInterval = 1500;
        private static readonly uint visibleOnShowInterval = 100;

        /// <summary>
        /// Shared by every tile view created here. CreateLayerView and OnRelayout overwrite its
        /// ViewHeight with the style's content height, so tiles resize when they are rebound.
        /// </summary>
        private TileViewAttribute tileViewAttribute = new TileViewAttribute(1f, 1f, 62);

        /// <summary>
        /// Created with the slow interval; SetOnShowTimerInterval retunes it on each tick. It is
        /// stopped in ResetViews (and restarted if it was running), SwapOut and SwapIn, and
        /// disposed in OnDestroy.
        /// </summary>
        private Timer onShowTimer = new Timer(invisibleOnShowInterval);

        public TopFullBannerLayerView(MultiLayerViewModel vm) : base(vm)
        {
            tag = "TopFullBannerLayerView";
            // Tick handler: returning true keeps the NUI timer repeating and returning false stops
            // it. The only stop is when vm.LayerShown() is true. Pending key events, a
            // NOTIFICATION/CONTENT focus mismatch in either direction, or a current state not
            // focused on this page's type all keep it polling. The do/while(false) is only a
            // block, and exceptions are logged while the timer keeps running.
            onShowTimer.Tick += (source, args) =>
            {
                FSLogger.DebugC(tag + ".onShowTimer");
                try
                {
                    bool keyNotArrived = true;
                    do
                    {
                        // Retuned on every tick, so a focus change between ticks switches the
                        // polling rate, e.g. to 100 ms once this page's focus type becomes
                        // focused.
                        SetOnShowTimerInterval();
                        if (CurrentState.WindowFocused)
                        {
                            // While key events have not yet arrived, the tick ends early and the
                            // timer keeps running, so the layer is checked on a later tick.
                            keyNotArrived = KeyChecker.GetInstance().CheckNotArrivedKeyEvent();
                            if (keyNotArrived)
                            {
                                return true;
                            }
                            if (FocusState.Type == FocusType.NOTIFICATION && CurrentState.IsFocused(FocusType.CONTENT))
                            {
                                return true;
                            }
                            if (FocusState.Type == FocusType.CONTENT && CurrentState.IsFocused(FocusType.NOTIFICATION))
                            {
                                return true;
                            }
                        }

                        // Reached when the window is not focused, or when no pending key or focus
                        // mismatch applied.
                        if (vm.LayerShown())
                        {
                            return false;
                        }

                        if (!CurrentState.IsFocused(FocusState.Type))
                        {
                            FSLogger.DebugC($"CurrentState.IsFocused != {FSLogger.GetEnumName(FocusState.Type)}");
                            return true;
                        }
                    } while (false);
                    return true;
                }
                catch (Exception e)
                {
                    FSLogger.Exception(new Exception($"{e}"));
                }

                return true;
            };
        }
        /// <summary>
        /// Picks the fast interval when the current state is focused on FocusState.Type and the
        /// slow one otherwise. It assigns only when the value differs, so an unchanged interval is
        /// left alone.
        /// </summary>
        private void SetOnShowTimerInterval()
        {
            if (CurrentState.IsFocused(FocusState.Type))
            {
                if (!(onShowTimer.Interval == visibleOnShowInterval))
                {
                    onShowTimer.Interval = visibleOnShowInterval;
                }
            }
            else
            {
                if (!(onShowTimer.Interval == invisibleOnShowInterval))
                {
                    onShowTimer.Interval = invisibleOnShowInterval;
                }
            }
        }
        /// <summary>
        /// The interval is set before Start so the first tick already uses the rate that matches
        /// the current focus state.
        /// </summary>
        private void OnShowTimerStart()
        {
            SetOnShowTimerInterval();
            onShowTimer.Start();
        }

        /// <summary>
        /// Factory that ignores the description and returns a new instance bound to the given view
        /// model.
        /// </summary>
        public static LayerView Alloc(MultiLayerViewModel vm, Description description)
        {
            FSLogger.DebugC("Alloc");
            return new TopFullBannerLayerView(vm);
        }

        /// <summary>
        /// Builds the hierarchy parentLayout &gt; layerBg &gt; banner, plus the optional moniker.
        /// StyleData is read after UpdateLayerStyleData, so the banner height, pagination padding
        /// and title follow the current style.
        /// </summary>
        protected override void CreateLayerView()
        {
            using (new CheckTime("Create ContentLayerBannerView"))
            {
                base.CreateLayerView();

                layerBg = new Layout(LayoutTypes.Absolute)
                {
                    Name = "layerBg"
                };

                layerBg.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                layerBg.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
                layerBg.LayoutParam.Padding.Right = 0;
                layerBg.LayoutParam.Padding.Top = 0;
                layerBg.LayoutParam.Padding.Bottom = 0;
                // Full-content layouts start at the left edge; otherwise the banner is pushed
                // right by the folded sidebar width.
                layerBg.LayoutParam.Padding.Left = StyleData.FullContent ? 0 : VPGUIConfig.SIDEBAR_FOLDED_WIDTH;
                layerBg.LayoutParam.ItemGap = 0;
                parentLayout.Add(layerBg);

                UpdateLayerStyleData();

                banner = new FullBanner(false, "P_FullBanner_01")
                {
                    Name = "BannerComponent",
                    Focusable = true
                };
                banner.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                layerBg.Add(banner);
                banner.KeyEvent += OnKeyEvent;
                banner.FocusChangedEvent += OnBannerFocusChangedEvent;
                banner.FocusGained += OnBannerFocusGained;
                banner.FocusLost += OnBannerFocusLost;
                // Arrows are shown only when the input device is not a remote key;
                // InputDeviceChanged keeps this in step later.
                banner.ArrowEnabled = !Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey();

                // The pagination area may not exist in the banner's template, so its bottom
                // padding is applied only when both the lookup and the cast succeed.
                Layout paginationArea = this.banner.GetElement("PaginationArea") as Layout;
                if (paginationArea != null)
                {
                    paginationArea.LayoutParam.Padding.Bottom = StyleData.BottomPadding;
                }

                tileViewAttribute.ViewHeight = StyleData.ContentHeight;
                banner.UnitSizeHeight = StyleData.LayerHeight;
                banner.UpdateLayout();

                CreateaMoniker(StyleData.TitleData);

                layerBg.UpdateLayout();
                parentLayout.UpdateLayout();

                // Subscribed on the singleton, so OnDestroy must unsubscribe, or the manager keeps
                // a reference to this view.
                Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged += InputDeviceChanged;
            }
        }

        /// <summary>
        /// Applies the same rule as at creation: arrows off for a remote-key device, on otherwise,
        /// then a relayout.
        /// </summary>
        protected void InputDeviceChanged()
        {
            if (Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                banner.ArrowEnabled = false;
                banner.UpdateLayout();
            }
            else
            {
                banner.ArrowEnabled = true;
                banner.UpdateLayout();
            }
        }
        /// <summary>
        /// Only the upper bound is checked, so a focus index past the end of the list (for example
        /// after tiles were removed) is skipped instead of indexing out of range.
        /// </summary>
        private void OnBannerFocusGained(object sender, EventArgs eventArgs)
        {
            if (LastFocusItemIndex < tileViewList.Count)
            {
                LayerFocusGained();
                Tile_FocusGained(tileViewList[LastFocusItemIndex]);
            }
        }

        /// <summary>
        /// isFirst is reset even when the index is out of range, so the next entry into the banner
        /// announces the tile count again.
        /// </summary>
        private void OnBannerFocusLost(object sender, EventArgs eventArgs)
        {
            if (LastFocusItemIndex < tileViewList.Count)
            {
                Tile_FocusLost(tileViewList[LastFocusItemIndex]);
            }
            isFirst = true;
        }

        /// <summary>
        /// Handles only key-down Return and KP_Enter and always returns false, so the key is not
        /// marked consumed and other handlers still receive it.
        /// </summary>
        private bool OnKeyEvent(object sender, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                FSLogger.InfoC("keyname = " + e.Key.KeyPressedName);
                switch (e.Key.KeyPressedName)
                {
                    case "Return":
                    case "KP_Enter":
                        // FocusedItemIndex is unsigned. The cast and both bounds checks guard the
                        // list lookup, and ButtonExecute applies the same guard.
                        int banerIndex = (int)banner.FocusedItemIndex;
                        if (tileViewList.Count > banerIndex && banerIndex >= 0)
                        {
                            ItemClick(tileViewList[banerIndex]);
                        }
                        else
                        {
                            FSLogger.ErrorC("Index Error. tileViewList.Count : " + tileViewList.Count + ", index : " + banerIndex + " ");
                        }
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// The tile view decides what happens. If its OnSelected returns true, the view model
        /// handles the click; otherwise the tile view has handled it. In both cases, a positive
        /// loading time on the tile's current element then raises the on-select loading event.
        /// </summary>
        private void ItemClick(BannerTileViewData data)
        {
            TileViewModel tile = vm.GetTileViewModel(data.GroupIndex, data.ItemIndex);

            // Entries whose tile view was cleared have a null view, and the click is dropped.
            if (data.TileView == null)
            {
                FSLogger.DebugC("Tile view is null, maybe out of screen!");
                return;
            }

            if (data.TileView.OnSelected(tile))
            {
                FSLogger.DebugC("Invoke OnSelected event here");
                vm.OnItemClick(data.GroupIndex, data.ItemIndex);
            }
            else
            {
                FSLogger.DebugC("Invoke OnSelected event in tileview");
            }

            // A null tile or element yields 0, so no loading event is sent.
            int responseValue = tile?.CurrentElement?.OnSelectLoadingTime ?? 0;
            if (responseValue > 0)
            {
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SHOW_ONSELECT_LOADING,
                    new ViewEventArgs(tile.Tile, responseValue));
            }
        }

        /// <summary>
        /// Moves focus and visibility from the old item to the new one in order: unfocus and hide
        /// the old index, store the new index, then focus and show it. Focus callbacks run only
        /// while the banner holds key focus, and visibility callbacks only while the layer is
        /// displayed. Scrolling an unfocused, off-screen banner therefore only records the index.
        /// </summary>
        private void OnBannerFocusChangedEvent(object sender, int focusItemIndex)
        {
            FSLogger.DebugC(" focusItemIndex = " + focusItemIndex);
            if (LastFocusItemIndex != focusItemIndex)
            {
                if (LastFocusItemIndex < tileViewList.Count)
                {
                    if (banner.HasFocus())
                    {
                        Tile_FocusLost(tileViewList[LastFocusItemIndex]);
                    }

                    if (DisplayedOnScreen)
                    {
                        TileViewModel viewModel = vm.GetTileViewModel(tileViewList[LastFocusItemIndex].GroupIndex, tileViewList[LastFocusItemIndex].ItemIndex);
                        TileVisibilityChanged(viewModel?.Tile, false);
                    }
                }

                // Group index and offset are kept; only the item index follows the banner.
                SetLastFocusIndex(LastFocusGroupIndex, focusItemIndex, LastFocusOffset);

                if (LastFocusItemIndex < tileViewList.Count)
                {
                    if (banner.HasFocus())
                    {
                        Tile_FocusGained(tileViewList[LastFocusItemIndex]);
                    }

                    if (DisplayedOnScreen)
                    {
                        TileViewModel viewModel = vm.GetTileViewModel(tileViewList[LastFocusItemIndex].GroupIndex, tileViewList[LastFocusItemIndex].ItemIndex);
                        TileVisibilityChanged(viewModel?.Tile, true);
                    }
                }
            }

        }

        private void TileVisibilityChanged(Tile tile, bool tileVisible)
        {
            if (tileVisible)
            {
                FSLogger.DebugC("Content Tile.Show: " + tile?.ID + " (" + tile?.CurrentElement?.Title + ")");
                tile?.InvokeShow();
            }
            else
            {
                FSLogger.DebugC("Content Tile.Hide: " + tile?.ID + " (" + tile?.CurrentElement?.Title + ")");
                tile?.InvokeHide();
            }
        }

        /// <summary>
        /// Each existing tile view gets the updated shared attribute and is rebound before the
        /// banner is relaid out, so the tiles pick up the new content height.
        /// </summary>
        internal override void OnRelayout()
        {
            base.OnRelayout();

            tileViewAttribute.ViewHeight = StyleData.ContentHeight;
            banner.UnitSizeHeight = StyleData.LayerHeight;
            // Banner Forced Update
            foreach (BannerTileViewData bannerData in tileViewList)
            {
                TileView tileView = bannerData.TileView;
                if (tileView != null)
                {
                    tileView.Attribute = tileViewAttribute;
                    tileView.BindData(bannerData.TileViewModel);
                }
            }
            banner.UpdateLayout();
        }

        internal TileViewModel GetTileViewModel(int groupIndex, int itemIndex)
        {
            return vm.GetTileViewModel(groupIndex, itemIndex);
        }

        /// <summary>
        /// Detaches from the view model and all event sources before disposing anything, so no
        /// callback can reach a disposed banner or timer. Tile views are removed and disposed
        /// before the banner itself.
        /// </summary>
        public override void OnDestroy()
        {
            FSLogger.DebugC("OnDestroy");
            vm.RemoveObserver(this);

            banner.KeyEvent -= OnKeyEvent;
            banner.FocusChangedEvent -= OnBannerFocusChangedEvent;
            banner.FocusGained -= OnBannerFocusGained;
            banner.FocusLost -= OnBannerFocusLost;
            Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged -= InputDeviceChanged;

            DisposeItems();

            EraseUtil.DisposeAndEraseComponent(ref banner);
            EraseUtil.DisposeAndEraseComponent(ref moniker);
            EraseUtil.DisposeAndEraseTimer(ref onShowTimer);

            base.OnDestroy();
        }

        /// <summary>
        /// Removes each view from the banner and disposes it, then empties the list so it matches
        /// the now-empty banner.
        /// </summary>
        private void DisposeItems()
        {
            foreach (BannerTileViewData bannerTileView in tileViewList)
            {
                banner.RemoveItem(bannerTileView.TileView);
                bannerTileView.TileView.DisposeItem();
            }
            tileViewList.Clear();
        }

        /// <summary>
        /// Decides by flattened position only. If an entry already exists at that index, it is
        /// updated (or re-created by UpdateBannerTile); otherwise a new one is inserted. For
        /// example, with three entries, group 0 item 3 (index 3 when group 0 comes first) creates a
        /// new tile.
        /// </summary>
        private void UpdateBannerList(int groupIndex, int itemIndex, TileViewModel tile)
        {
            BannerTileViewData dataView = GetBannerTileViewData(groupIndex, itemIndex);
            if (dataView != null)
            {
                FSLogger.DebugC("Update BannerView");
                UpdateBannerTile(groupIndex, itemIndex, tile);
            }
            else
            {
                FSLogger.DebugC("Create BannerView");
                CreateBannerTile(groupIndex, itemIndex, tile);
            }
        }

        /// <summary>
        /// After the base reset, focus returns to group 0, item 0, offset 0, and the banner scrolls
        /// back to its first item.
        /// </summary>
        internal override void ResetLayerList()
        {
            base.ResetLayerList();

            SetLastFocusIndex(0, 0, 0);
            FSLogger.DebugC(tag + ".ScrollTo");
            banner.FocusedItemIndex = 0;
        }

        /// <summary>
        /// Rebuilds or refreshes every banner tile from the view model's current data. The timer is
        /// paused during the rebuild and restarted only if it was running, so its ticks never see a
        /// half-built list.
        /// </summary>
        public override void ResetViews(bool needDefaultFocus = true, TileViewModel defaultFocus = null, bool withControlBridge = false)
        {
            FSLogger.DebugC(tag + ".ResetViews" + " data=" + TileUtils.Describe(vm.GetDataList()));
            bool onShowTimerRunningState = false;
            if (onShowTimer.IsRunning())
            {
                onShowTimerRunningState = true;
                onShowTimer.Stop();
            }
            base.ResetViews(needDefaultFocus, defaultFocus, withControlBridge);
            var dataList = vm.GetDataList();
            var groupList = vm.GetGroupList();

            // Item focus restarts at 0, while group and offset are kept.
            SetLastFocusIndex(LastFocusGroupIndex, 0, LastFocusOffset);

            // Groups and items are walked in order, so each flattened index is either an existing
            // entry or exactly the next free slot, which CreateBannerTile's insert needs. Null
            // view models are skipped.
            for (int groupIdx = 0; groupIdx < groupList.Count; groupIdx++)
            {
                for (int itemIdx = 0; itemIdx < dataList[groupIdx].Count; itemIdx++)
                {
                    TileViewModel tileViewModel = dataList[groupIdx][itemIdx];
                    if (tileViewModel != null)
                    {
                        UpdateBannerList(groupIdx, itemIdx, tileViewModel);
                    }
                }
            }

            // Set View Property
            SetLayerProperty(vm.GetRoot());
            banner.UpdateLayout();

            if (onShowTimerRunningState)
            {
                OnShowTimerStart();
            }
            FSLogger.DebugC(tag + ".ResetViews done"
                + " lastFocusGroupIndex " + LastFocusGroupIndex
                + " lastFocusItemIndex " + LastFocusItemIndex + "");
        }

        /// <summary>
        /// Tears down the entry at the flattened index. It removes the view from the banner,
        /// unhooks the button handler added in CreateBannerTile, disposes the view and removes the
        /// list entry at the same index, so banner and list stay aligned.
        /// </summary>
        private void DestroyBannerTile(int groupindex, int itemIndex)
        {
            BannerTileViewData bannerViewData = GetBannerTileViewData(groupindex, itemIndex);
            if (bannerViewData != null)
            {
                banner.RemoveItem(bannerViewData.TileView);
                if (bannerViewData.TileView is ViewPluginWrapper tileview && tileview.GetButton() != null)
                {
                    tileview.Execute -= ButtonExecute;
                }
                bannerViewData.TileView.Dispose();
                bannerViewData.TileView = null;
                int index = GetBannerDataListIndex(groupindex, itemIndex);
                tileViewList.RemoveAt(index);
            }
        }

        /// <summary>
        /// Flattens a group/item pair using the view model's current item counts. Example: with
        /// groups of 2 and 3 items, group 1 item 1 gives 2 + 1 = 3. It reads live data, so it has
        /// to be called while those counts match the list's layout.
        /// </summary>
        private int GetBannerDataListIndex(int groupindex, int itemIndex)
        {
            IReadOnlyList<TileViewModel> groupTileViewModel = vm.GetGroupList();
            IReadOnlyList<IReadOnlyList<TileViewModel>> itemTileviewModels = vm.GetDataList();

            int index = 0;
            for (int x = 0; x < groupindex; x++)
            {
                index += itemTileviewModels[x].Count;
            }
            index += itemIndex;
            return index;
        }

        /// <summary>
        /// Creates a plugin wrapper when the view plugin manager verifies the tile type, and a
        /// placeholder view otherwise. It binds the data, hooks the button if there is one, and
        /// inserts the view into the banner and the entry into tileViewList at the same flattened
        /// index.
        /// </summary>
        private void CreateBannerTile(int groupIndex, int itemIndex, TileViewModel tile)
        {
            TileView bannerView = null;
            if (Singleton<Tizen.TV.Service.ViewPlugin.ViewPluginManager>.GetInstance().Verification(tile.Type))
            {
                FSLogger.DebugC("Create View");
                bannerView = new ViewPluginWrapper(tileViewAttribute);
            }
            else
            {
                bannerView = new EmptyTileView(tileViewAttribute);
            }
            bannerView.Attribute = tileViewAttribute;
            bannerView.TileType = tile.Type; // to use in tileview binding

            bannerView.BindData(tile);
            (bannerView as ViewPluginWrapper)?.UpdateDummyResource(false);

            // Subscribed only when the wrapper has a button; DestroyBannerTile unsubscribes under
            // the same condition.
            if (bannerView is ViewPluginWrapper vpView && vpView.GetButton() != null)
            {
                vpView.Execute += ButtonExecute;
            }

            int itemIndexList = GetBannerDataListIndex(groupIndex, itemIndex);
            banner.InsertItem(itemIndexList, bannerView);

            BannerTileViewData data = new BannerTileViewData(groupIndex, itemIndex, bannerView, tile);
            tileViewList.Insert(itemIndexList, data);
            FSLogger.DebugC("CreateBannerTile" +
                            " groupIndex = " + groupIndex +
                            ", itemIndex = " + itemIndex +
                            ", tile = " + tile.Tile?.ID +
                            ", InsertIndex = " + itemIndexList);
        }
        /// <summary>
        /// Adds the title text only for a "moniker" style with a positive height; otherwise moniker
        /// stays null.
        /// </summary>
        private void CreateaMoniker(LayerViewStyleData.TitleStyleData titleData)
        {
            if (titleData.Type != "moniker" || titleData.Height <= 0)
            {
                return;
            }
            moniker = new TextBox("C_TextBoxSingleLine_01")
            {
                Name = "moniker",
                Text = titleData.Title,
                UnitSizeHeight = titleData.Height,
                PointSize = Constant.T16,
                TextWeight = "QuavilorOneUI_600",
                HorizontalAlign = HorizontalAlignment.End,
                VerticalAlign = VerticalAlignment.Bottom,
                Padding = new Extents(0, 30, 0, 0)
            };
            moniker.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            moniker.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            layerBg.Add(moniker);
        }

        /// <summary>
        /// A button press on a tile acts like Enter: it clicks the banner's currently focused item,
        /// with the same bounds guard.
        /// </summary>
        private void ButtonExecute(object sender, FLUX.Component.ExecuteEventArgs e)
        {
            int index = (int)banner.FocusedItemIndex;

            if (tileViewList.Count > index && index >= 0)
            {
                ItemClick(tileViewList[index]);
            }
            else
            {
                FSLogger.ErrorC("Index Error. tileViewList.Count : " + tileViewList.Count + ", index : " + index + " ");
            }
        }

        /// <summary>
        /// Stops polling, resets the first-focus TTS flag and detaches layerBg from its parent. The
        /// views themselves are kept for a later SwapIn.
        /// </summary>
        internal override void SwapOut()
        {
            using (new CheckTime("ContentLayerView SwapOut"))
            {

                onShowTimer.Stop();
                base.SwapOut();
                isFirst = true;
                layerBg.Unparent();
            }
        }

        /// <summary>
        /// When the base reports a change, only the focused tile is shown or hidden, to match
        /// DisplayedOnScreen.
        /// </summary>
        internal override bool NotifyVisibilityChange(Tile tile, bool visible)
        {
            bool visibilityChanged = base.NotifyVisibilityChange(tile, visible);
            if (visibilityChanged && (tileViewList.Count > LastFocusItemIndex))
            {
                TileViewModel viewModel = vm.GetTileViewModel(tileViewList[LastFocusItemIndex].GroupIndex, tileViewList[LastFocusItemIndex].ItemIndex);
                TileVisibilityChanged(viewModel?.Tile, DisplayedOnScreen);
            }
            return visibilityChanged;
        }

        /// <summary>
        /// The timer is stopped first and restarted only if the view model asks for the show
        /// interval, so a swap-in never leaves a second schedule running. Focus then returns to the
        /// remembered item if it still exists; otherwise the item index falls back to 0.
        /// </summary>
        internal override void SwapIn()
        {
            using (new CheckTime("ContentLayerView SwapIn"))
            {
                base.SwapIn();
                onShowTimer.Stop();
                if (vm.GetShowInterval)
                {
                    FSLogger.DebugC(tag + ".onShowTimer(onShowInterval) Start");
                    this.OnShowTimerStart();
                }

                if (tileViewList.Count > LastFocusItemIndex)
                {
                    banner.FocusedItemIndex = (uint)LastFocusItemIndex;
                }
                else
                {
                    SetLastFocusIndex(LastFocusGroupIndex, 0, LastFocusOffset);
                }
            }
        }

        public override ListViewModel.Position GetListPosition()
        {
            return new ListViewModel.Position(LastFocusGroupIndex, LastFocusItemIndex, LastFocusOffset);
        }

        /// <summary>
        /// The base is called with isPrecreation false, whatever was passed in, and the banner is
        /// relaid out after the insert.
        /// </summary>
        protected override void OnInsertTile(int groupIndex, int itemIndex, TileViewModel tile, bool isPrecreation = false)
        {
            FSLogger.DebugC(tag + ".OnInsertTile " + groupIndex + ", " + itemIndex);
            base.OnInsertTile(groupIndex, itemIndex, tile, false);
            CreateBannerTile(groupIndex, itemIndex, tile);
            banner.UpdateLayout();
        }

        public override void SetLayerProperty(Tile parentTile)
        {
            base.SetLayerProperty(parentTile);
        }

        /// <summary>
        /// Returns the entry at the flattened position without checking its stored group/item;
        /// UpdateBannerTile compares those itself. Null means the position is past the end of the
        /// list.
        /// </summary>
        private BannerTileViewData GetBannerTileViewData(int groupIndex, int itemIndex)
        {
            int index = GetBannerDataListIndex(groupIndex, itemIndex);
            FSLogger.DebugC("BannerIndex = " + index + ", tileViewList.Count = " + tileViewList.Count);
            if (index < tileViewList.Count)
            {
                return tileViewList[index];
            }
            return null;
        }

        /// <summary>
        /// Re-creates the view when the entry at this position belongs to another group/item, or
        /// when the tile type changed, since the view class is chosen by type. Otherwise it rebinds
        /// and relays out the existing view.
        /// </summary>
        private void UpdateBannerTile(int groupIndex, int itemIndex, TileViewModel tile)
        {
            BannerTileViewData bannerTileViewData = GetBannerTileViewData(groupIndex, itemIndex);
            if (bannerTileViewData == null)
            {
                return;
            }

            if (!(bannerTileViewData.GroupIndex == groupIndex && bannerTileViewData.ItemIndex == itemIndex)
                || bannerTileViewData.TileViewModel?.Type != tile.Type)
            {
                FSLogger.DebugC("Re-create BannerView");
                DestroyBannerTile(groupIndex, itemIndex);
                CreateBannerTile(groupIndex, itemIndex, tile);
                banner.UpdateLayout();
            }
            else
            {
                FSLogger.DebugC("Update BannerView");
                if (bannerTileViewData.TileView != null)
                {
                    bannerTileViewData.TileView.BindData(tile);
                    bannerTileViewData.TileView.UpdateLayout();
                }
            }
        }

        /// <summary>
        /// A visible-timer change starts polling only if the timer is not already running, so
        /// repeated notifications do not restart it.
        /// </summary>
        public override void OnNotify(PageViewModelEventArgs args)
        {
            FSLogger.DebugC(tag + ".OnNotify " + args.ToString());
            base.OnNotify(args);

            switch (args.Type)
            {
                case PageEventArgs.PageEventType.VisibleTimerChanged:
                    if (!onShowTimer.IsRunning())
                    {
                        this.OnShowTimerStart();
                    }
                    break;
            }
        }

        protected override void OnUpdateItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            FSLogger.DebugC(tag + ".OnUpdateItem " + groupIndex + ", " + itemIndex);

            base.OnUpdateItem(groupIndex, itemIndex, tile);

            UpdateBannerTile(groupIndex, itemIndex, tile);
        }

        /// <summary>
        /// The base runs first, then the banner entry at the flattened index of this position is
        /// removed and the banner is relaid out.
        /// </summary>
        protected override void OnRemoveItem(int groupIndex, int itemIndex)
        {
            FSLogger.DebugC(tag + ".OnRemoveItem " + groupIndex + ", " + itemIndex);
            base.OnRemoveItem(groupIndex, itemIndex);
            DestroyBannerTile(groupIndex, itemIndex);
            banner.UpdateLayout();
        }

        /// <summary>
        /// Returns false when the banner is missing or empty, and true when it already has focus.
        /// Otherwise it moves NUI focus to the banner and broadcasts that content focus can be
        /// accepted.
        /// </summary>
        internal override bool TrySetFocus(SetFocusType focusType, int preFocusPositionX = -1)
        {
            FSLogger.DebugC(" TrySetFocus");
            if (banner == null)
            {
                return false;
            }

            if (banner.HasFocus())
            {
                return true;
            }

            if (tileViewList.Count > 0)
            {
                FocusManager.Instance.SetCurrentFocusView(banner);
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.CanAcceptFocus, new FocusState(FocusType.CONTENT));
                return true;
            }

            return false;
        }

        internal override string GetLayerType()
        {
            return TYPE;
        }

        /// <summary>
        /// Always reports -1 for the focused item's X position.
        /// </summary>
        internal override int GetFocusedItemPositionX()
        {
            return -1;
        }

        public override ComponentBase BaseComponent()
        {
            return banner;
        }

        internal override bool HasFocus()
        {
            return banner?.HasFocus() ?? false;
        }

        /// <summary>
        /// Uses the remembered group/item indices, so it returns null when that position has no
        /// view model.
        /// </summary>
        public override Tile GetFocusedTile()
        {
            return vm.GetTileViewModel(LastFocusGroupIndex, LastFocusItemIndex)?.Tile;
        }

        /// <summary>
        /// Notifies the tile view first and then the tile model. Nothing happens when the view
        /// model has no tile at that position.
        /// </summary>
        private void Tile_FocusLost(BannerTileViewData data)
        {
            TileViewModel tileViewModel = vm.GetTileViewModel(data.GroupIndex, data.ItemIndex);
            if (tileViewModel != null)
            {
                FSLogger.InfoC("tile=" + tileViewModel.Tile?.ID);
                data.TileView.OnUnfocused(tileViewModel, false);
                tileViewModel.Tile?.InvokeUnfocused();
            }
        }

        /// <summary>
        /// Builds the TTS string, then notifies the tile view and then the tile model. On the first
        /// focus after entering the banner, it announces the total count when there is more than
        /// one tile (e.g. 5 tiles gives position with count 5). A single tile, or any later move,
        /// uses position-only mode.
        /// </summary>
        private void Tile_FocusGained(BannerTileViewData data)
        {
            TileViewModel tileViewModel = vm.GetTileViewModel(data.GroupIndex, data.ItemIndex);
            if (tileViewModel != null)
            {
                FSLogger.InfoC("tile=" + tileViewModel.Tile?.ID);
                if (isFirst)
                {
                    int tileCount = vm.GetTotalCount();
                    if (tileCount == 1)
                    {
                        ttsData.SetTTSData(TtsPlayer.Mode.POSITION_ONLY, null, null, null, null, null);
                        data.TileView.OnFocused(tileViewModel, MakeTTS.MakeTtsString(tileViewModel, ttsData, false));
                    }
                    else
                    {
                        TTSItemPosition position = new TTSItemPosition(false, tileCount, 0, 0, 0);
                        ttsData.SetTTSData(TtsPlayer.Mode.POSITION_WITH_TILE_COUNT, position, null, null, null, null);
                        data.TileView.OnFocused(tileViewModel, MakeTTS.MakeTtsString(tileViewModel, ttsData, false));
                    }
                    isFirst = false;
                }
                else
                {
                    ttsData.SetTTSData(TtsPlayer.Mode.POSITION_ONLY, null, null, null, null, null);
                    data.TileView.OnFocused(tileViewModel, MakeTTS.MakeTtsString(tileViewModel, ttsData, false));
                }
                tileViewModel.Tile?.InvokeFocused();
            }
        }
    }
}
