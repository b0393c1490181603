/*
 * Builds and drives a horizontal tab strip layer for a multi-layer page. CreateViews nests a
 * dimmed background bar, a bottom gradient and the tab list container under layerBg, then attaches
 * an FSNList to the inherited bridge; UpdateLayout sets the values that differ between portrait
 * and landscape and runs again on each relayout. Inserting, removing or resetting tiles recomputes
 * the list width from the item count of group 0. Focus changes and pointer executes end in
 * RequestTabChange, which records the current tab tile and raises sidebar-hide and tab-changed
 * events. Two small property holder classes follow the layer.
 */
using System;
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using static Tizen.TV.FLUX.Component.Extension.NList;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class TabNListLayerView : NListBaseLayerView
    {
        /// <summary>
        /// Layer type key that GetLayerType returns.
        /// </summary>
        public static readonly string TYPE = "tablist";
        private Layout baseLayout = null;
        private Layout gradientLayout = null;
        private Layout baseBgLayout = null;
        private Layout bgLayout = null;
        private Layout baseTabListLayout = null;
        private Layout tabListLayout = null;

        /// <summary>
        /// Size of a single tab in units, shared by every instance; UpdateListUnitWidth multiplies
        /// its width by the tab count.
        /// </summary>
        private static UnitSize itemSize = new UnitSize(25, 13);

        public TabNListLayerView(MultiLayerViewModel vm) : base(vm)
        {
            // The tag includes Serial so that log lines from ResetViews and click handling
            // identify this instance.
            tag = "tablist_" + Serial;
        }

        /// <summary>
        /// Factory that creates a new layer bound to the given view model on each call.
        /// </summary>
        public static LayerView Alloc(MultiLayerViewModel vm, Description description)
        {
            FSLogger.DebugC("Alloc");
            return new TabNListLayerView(vm);
        }

        /// <summary>
        /// base.CreateViews runs first, then layerBg is added to parentLayout. Under layerBg,
        /// baseLayout holds the background pieces, and baseTabListLayout is added after it, so it
        /// comes later in the child order of the absolute layout.
        /// </summary>
        public override void CreateViews(object parent)
        {
            base.CreateViews(parent);
            layerBg = new Layout(LayoutTypes.Absolute)
            {
                Name = "layerBg",
                UnitSizeHeight = StyleData.LayerHeight,
            };
            layerBg.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            layerBg.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            parentLayout.Add(layerBg);

            baseLayout = new Layout(LayoutTypes.Absolute)
            {
                Name = "baseLayout",
            };
            baseLayout.LayoutParam.ItemGap = 0;
            baseLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            baseLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            layerBg.Add(baseLayout);

            baseBgLayout = new Layout(LayoutTypes.Linear)
            {
                Name = "baseBgLayout",
            };
            // This 22-unit top padding matches the landscape value that UpdateLayout restores.
            baseBgLayout.LayoutParam.Padding.Top = 22;
            baseBgLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            baseBgLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            baseLayout.Add(baseBgLayout);

            // bgData supplies an optional dim colour chip and gradient URL. The chip is used only
            // if ColorChipTable knows it, otherwise CC_BG1298 is used; a null or blank gradient
            // URL falls back to the config bottom gradient.
            BackgroundUtil.GetBackgroundResource(vm.GetRoot(), out BackgroundView.BackgroundExtension bgData);

            bgLayout = new Layout(LayoutTypes.Linear)
            {
                Name = "bgLayout",
                ThemeBackgroundColorChip = ColorChipTable.Instance.ExistColorChip(bgData.bg_dim_colorchip) ? bgData.bg_dim_colorchip : "CC_BG1298",
                UnitSizeHeight = 92
            };
            // OnTouchEvent returns true, so touches on the dim bar are consumed there.
            bgLayout.TouchEvent += OnTouchEvent;
            bgLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            bgLayout.LayoutParam.Align = Aligns.LeftCenter;
            // 배경에 포커스가 가지않기 위한 처리샹은 임시 방편으로 코드를 막음
            bgLayout.DispatchGestureEvents = false;
            baseBgLayout.Add(bgLayout);

            // TabList Background
            gradientLayout = new Layout(LayoutTypes.Linear)
            {
                Name = "tabGradientLayout",
                BackgroundImage = string.IsNullOrWhiteSpace(bgData.gradient_bottom_url) ? VPGUIConfig.TOPBANNER_BOTTOM_GRADIENT : bgData.gradient_bottom_url,
                UnitSizeHeight = 23
            };
            gradientLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            gradientLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            baseLayout.Add(gradientLayout);

            baseTabListLayout = new Layout(LayoutTypes.Linear)
            {
                Name = "baseTabListLayout",
            };
            baseTabListLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            baseTabListLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            baseTabListLayout.LayoutParam.Padding.Top = StyleData.ListTopPadding;
            // The left padding equals the folded sidebar width, so the first tab starts just past
            // the folded sidebar.
            baseTabListLayout.LayoutParam.Padding.Left = VPGUIConfig.SIDEBAR_FOLDED_WIDTH;
            layerBg.Add(baseTabListLayout);

            tabListLayout = new Layout(LayoutTypes.Linear)
            {
                Name = "tabListLayout",
            };
            tabListLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            tabListLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            tabListLayout.LayoutParam.Align = Aligns.LeftCenter;
            baseTabListLayout.Add(tabListLayout);

            // The list starts one tab in size; UpdateListUnitWidth widens it once items exist. The
            // bridge is built in FIXED_FOCUS loop mode, but its FixedFocus flag is then turned
            // off.
            baseList = new FSNList(bridge, LoopMode.FIXED_FOCUS)
            {
                Name = LogTag + ".tablist",
                UnitSize = new UnitSize(itemSize.Width, itemSize.Height),
                IsItemForFastScroll = true,
                GroupUnitGap = 0,
                ColumnUnitGap = StyleData.ItemGap,
            };
            bridge.ListInfo.FixedFocus = false;
            baseList.ItemFocusScaleValue = StyleData.FocusedScale;
            // Extents(0, 0, 8, 8) widens the clip by 8 units at the top and bottom only, leaving
            // vertical room for the focus scale set above.
            baseList.ExpandingClippingArea = new ClippingArea()
            {
                ExpandingType = "Fixed",
                ClippingUnitArea = new Extents(0, 0, 8, 8),
            };
            baseList.ItemClickEvent += OnItemClickEvent;
            baseList.ListEvent += OnListEvent;
            baseList.KeyEvent += OnKeyEvent;
            tabListLayout.Add(baseList);

            baseList.CreateListVisibilityTracker();

            // Applies the portrait or landscape padding and gradient visibility right after
            // creation.
            UpdateLayout();
        }

        /// <summary>
        /// Only a real Down press is intercepted. The key fed back later has Time set to 0, so when
        /// it comes through again it skips this branch and goes to the base handler instead of
        /// looping.
        /// </summary>
        protected override bool ProcessKeyEvent(object source, global::Tizen.NUI.BaseComponents.View.KeyEventArgs e)
        {
            FSLogger.InfoC("ProcessKeyEvent State [%s1] , KeyPressedName [%s2]", FSLogger.GetEnumName(e.Key.State), e.Key.KeyPressedName);
            if ((e.Key.Time != 0) && (e.Key.State == global::Tizen.NUI.Key.StateType.Down) &&
                e.Key.KeyPressedName == "Down")
            {
                baseList.GetFocusedItemIndex(out int groupIndex, out int itemIndex);
                FSLogger.InfoC("GetFocusedItemIndex %d1 , %d2", groupIndex, itemIndex);
                TileViewModel tileViewModel = vm.GetTileViewModel(groupIndex, itemIndex);
                JToken token = null;
                // res is a nullable bool and is null if the tile, element or extension is missing;
                // token is read only when res is true.
                var res = tileViewModel?.CurrentElement?.UiExtension?.TryGetValue("auto_play_tab", out token);
                if (res == true && token.ToObject<bool>())
                {
                    if (ServiceManager.GetInstance().IsServiceReady("VideoPositionChange"))
                    {
                        // After the service call, feeding the copied key is handed to
                        // FSEventManager instead of being done inline, and returning true consumes
                        // the original press.
                        ServiceManager.GetInstance().InvokeService("VideoPositionChange", null);
                        var feedKey = new global::Tizen.NUI.Key();
                        feedKey.KeyPressedName = e.Key.KeyPressedName;
                        feedKey.State = e.Key.State;
                        feedKey.Time = 0;
                        FSEventManager.Send<FSEventManager.Object>(
                            (unused) =>
                            {
                                global::Tizen.NUI.Window.Instance.FeedKey(feedKey);
                            });
                        return true;
                    }
                }
            }
            return base.ProcessKeyEvent(source, e);
        }

        // to disable click on bg
        private bool OnTouchEvent(object source, global::Tizen.NUI.BaseComponents.View.TouchEventArgs e)
        {
            return true;
        }

        protected override void OnInsertTile(int groupIndex, int itemIndex, TileViewModel tile, bool isPrecreation = false)
        {
            // isPrecreation is passed on, so the base handles a pre-created tile as such.
            base.OnInsertTile(groupIndex, itemIndex, tile, isPrecreation);
            // The tab count may have changed, so the list width is recomputed after the base has
            // inserted the tile.
            UpdateListUnitWidth();
        }

        protected override void OnRemoveItem(int groupIndex, int itemIndex)
        {
            base.OnRemoveItem(groupIndex, itemIndex);
            UpdateListUnitWidth();
        }

        /// <summary>
        /// A Click runs the item's action and then asks to move focus to the page. An Execute comes
        /// from a pointer: it marks the remote as pointer, syncs the focused and last-focus
        /// indices, then calls ListFocusChange, which also triggers RequestTabChange.
        /// </summary>
        protected override void OnItemClickEvent(object sender, ItemClickEventArgs e)
        {
            FSLogger.DebugC("[%s1].%s2 Group = %d1, item = %d2", e.GroupIndex, e.ItemIndex, tag, e.Type);
            if (e.Type == "Click")
            {
                ItemClick(e.GroupIndex, e.ItemIndex);
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, new ViewEventArgs(SetFocusToPageType.Default, true));
            }
            else if (e.Type == "Execute")
            {
                KeyChecker.GetInstance().LastInputRemoteType = RemoteType.Pointer;
                UpdateFocusedItemIndex(e.GroupIndex, e.ItemIndex);
                SetLastFocusIndex(e.GroupIndex, e.ItemIndex, LastFocusOffset);
                ListFocusChange(e.GroupIndex, e.ItemIndex);
                ModeChangeByMouseTouch();
            }
        }

        /// <summary>
        /// After the base rebuilds the list from new data, the width is refitted to the new tab
        /// count.
        /// </summary>
        public override void ResetViews(bool needDefaultFocus = true, TileViewModel defaultFocus = null, bool withControlBridge = false)
        {
            base.ResetViews(needDefaultFocus, defaultFocus, withControlBridge);
            FSLogger.InfoC("%s1.ResetViews data=%s2", tag, TileUtils.Describe(vm.GetDataList()));
            UpdateListUnitWidth();
        }

        /// <summary>
        /// Once the base list is reset, last focus is pointed back at the current tab tile if the
        /// view model still holds it; a null position keeps whatever the base set.
        /// </summary>
        internal override void ResetLayerList()
        {
            base.ResetLayerList();
            if (CurrentState.CurrentTabTile != null)
            {
                var position = vm.GetPosition(CurrentState.CurrentTabTile);
                if (position != null)
                {
                    SetLastFocusIndex(position.Group, position.Item, LastFocusOffset);
                }
            }
        }

        /// <summary>
        /// Width = tab width × count + gap × (count − 1). For 4 tabs and a gap of g this gives 25×4
        /// + 3g = 100 + 3g units. With 0 items the previous width stays, and only group 0 is
        /// counted.
        /// </summary>
        private void UpdateListUnitWidth()
        {
            var itemCount = bridge.GetItemCount(0);
            FSLogger.InfoC("tablist ItemCount : %d1", itemCount);
            if (itemCount > 0)
            {
                baseList.UnitSize = new UnitSize(itemSize.Width * itemCount + StyleData.ItemGap * (itemCount - 1), itemSize.Height);
            }

            layerBg.UpdateLayout();
        }

        /// <summary>
        /// Portrait removes the top padding and hides the gradient; landscape restores both. The
        /// StyleData height and list padding are reapplied on every call, then each affected layout
        /// is updated, with parentLayout last.
        /// </summary>
        private void UpdateLayout()
        {
            FSLogger.DebugC("");
            if (CurrentState.PortraitMode)
            {
                baseBgLayout.LayoutParam.Padding.Top = 0;
                gradientLayout.Hide();
            }
            else
            {
                baseBgLayout.LayoutParam.Padding.Top = 22;
                gradientLayout.Show();
            }
            layerBg.UnitSizeHeight = StyleData.LayerHeight;
            layerBg.UpdateLayout();
            baseTabListLayout.LayoutParam.Padding.Top = StyleData.ListTopPadding;
            baseTabListLayout.UpdateLayout();

            parentLayout.UpdateLayout();
        }

        /// <summary>
        /// Last focus is saved with offset 0 here, while click and reset paths pass
        /// LastFocusOffset. If no tile resolves, CurrentTabTile keeps its previous value.
        /// </summary>
        public void RequestTabChange(int groupIndex, int itemIndex, bool withAni = false)
        {
            // save last focused index of TabList
            SetLastFocusIndex(groupIndex, itemIndex, 0);

            var tile = vm.GetTileViewModel(groupIndex, itemIndex)?.Tile;
            if (tile != null)
            {
                CurrentState.CurrentTabTile = tile;
            }

            // The sidebar-hide event carries "3000" on low or mid performance models and "1500"
            // otherwise.
            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR,
                                                                    new ViewEventArgs("BreakEventManager",
                                                                    (VPGUIConfig.LOW_PERF_MODEL||VPGUIConfig.MID_PERF_MODEL) ? "3000" : "1500"));
            // Only itemIndex is sent with the tab change; the group index is not included.
            ScrollViewEventHandler.GetInstance().SendDataEvent(ScrollViewEvent.TabFocusChanged, new ScrollViewEventArgs(itemIndex, withAni));
        }

        internal override void ListFocusChange(int groupIndex, int itemIndex)
        {
            base.ListFocusChange(groupIndex, itemIndex);
            // Every list focus change also requests an animated tab change.
            RequestTabChange(groupIndex, itemIndex, true);
        }

        internal override string GetLayerType()
        {
            return TYPE;
        }

        internal override void OnRelayout()
        {
            FSLogger.DebugC("");
            base.OnRelayout();
            UpdateLayout();
        }

        /// <summary>
        /// Each layout field is passed by ref to EraseUtil.DisposeAndErase before base.OnDestroy
        /// runs.
        /// </summary>
        public override void OnDestroy()
        {
            EraseUtil.DisposeAndErase(ref baseLayout);
            EraseUtil.DisposeAndErase(ref baseBgLayout);
            EraseUtil.DisposeAndErase(ref bgLayout);
            EraseUtil.DisposeAndErase(ref gradientLayout);
            EraseUtil.DisposeAndErase(ref baseTabListLayout);
            EraseUtil.DisposeAndErase(ref tabListLayout);
            base.OnDestroy();
        }
    }


    /// <summary>
    /// Holds an item index with an x and y position, all set through the constructor.
    /// </summary>
    internal class FocusCheckItem
    {
        public int ItemIndex { get; set; }
        public int ItemPostionX { get; set; }

        public int ItemPostionY { get; set; }
        public FocusCheckItem(int itemIndex, int posX, int posY)
        {
            ItemIndex = itemIndex;
            ItemPostionX = posX;
            ItemPostionY = posY;
        }
    }

    /// <summary>
    /// Grid placement for a thumbnail: a row and column index with row and column spans, all
    /// writable after parameterless construction.
    /// </summary>
    internal class UIJsonDynamicThumbnailExtension
    {
        public int RowIndex { get; set; }
        public int ColumnIndex { get; set; }
        public int RowSpan { get; set; }
        public int ColumnSpan { get; set; }
        public UIJsonDynamicThumbnailExtension() { }
    }
}
