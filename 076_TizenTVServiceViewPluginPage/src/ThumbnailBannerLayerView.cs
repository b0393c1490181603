/*
 * Shows a banner layer made of a title and two side-by-side tile grids. Group 0 fills the left
 * grid and every later group fills the right grid, and each tile sits at a fixed row and column
 * span chosen by its group's layout type. ResetViews and the insert, update and remove callbacks
 * keep tileViewList in step with the view model's data. tileViewList is one flat list ordered
 * group by group, and GetBannerListCount maps a (group, item) pair to a position in it. Only the
 * root layout takes framework focus: arrow keys are resolved here by hit-testing tile positions,
 * and touch, tap and Return/Enter feed the same focus and click helpers. CreateLayerView must run
 * before the other methods, because they all use the layouts it builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.NUI.Components;
using Tizen.NUI.PropertyNotifications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Layer view that draws tiles itself instead of using a scrolling list. LastFocusItemIndex
    /// holds a flat index into tileViewList, not a per-group item index, and every focus helper
    /// reads it that way.
    /// </summary>
    internal class ThumbnailBannerLayerView : LayerView
    {
        /// <summary>
        /// Layer kind string returned by GetLayerType.
        /// </summary>
        public static readonly string TYPE = "thumbnailbanner";
        #region Fields
        /// <summary>
        /// The one focusable element of the layer. Key, focus-gained and focus-lost handlers hang
        /// on it, HasFocus and TrySetFocus check it, and BaseComponent returns it.
        /// </summary>
        private Layout bannerRootLayout = null;

        private Layout layout1_1 = null;
        private Layout layout1_1_1 = null;

        /// <summary>
        /// Title line. Its Text is also passed to the TTS data as the spoken group title on the
        /// first focus after entering the layer.
        /// </summary>
        private TextBox bannerNameText = null;
        private Layout rightLayout = null;
        /// <summary>
        /// Group Type strings recorded by ResetViews, one per group and in group order.
        /// OnUpdateItem reads them only for logging.
        /// </summary>
        private List<string> groupLayoutTypes = new List<string>();
        /// <summary>
        /// All created tiles in flat order: the items of group 0, then those of group 1, and so on.
        /// Positions in this list are what LastFocusItemIndex, DestroyBannerTile and
        /// GetBannerTileViewData refer to.
        /// </summary>
        private List<BannerTileViewData> tileViewList = new List<BannerTileViewData>();
        /// <summary>
        /// Grid for group 0 tiles. The right grid holds every other group.
        /// </summary>
        private Layout leftLayout;
        /// <summary>
        /// One detector shared by all plugin tiles. It is created when the first plugin tile is
        /// built and disposed, with its handler removed, in DisposeItems.
        /// </summary>
        private TapGestureDetector tapGestureDetector;

        /// <summary>
        /// When true, the next Tile_FocusGained reads the full announcement with the title and
        /// total count, then clears the flag. It is set again on root focus loss, on SwapOut, and
        /// by ResetLayerList while the root is focused.
        /// </summary>
        private bool isFirst = true;

        /// <summary>
        /// Single attribute instance handed to every tile this layer creates.
        /// </summary>
        TileViewAttribute tileViewAttribute = new TileViewAttribute(1.08f, 1.08f, 120);
        #endregion

        /// <summary>
        /// The tag is used as a prefix in this class's log messages.
        /// </summary>
        public ThumbnailBannerLayerView(MultiLayerViewModel vm) : base(vm)
        {
            this.tag = "ThumbnailBannerLayerView";
        }

        /// <summary>
        /// Factory that returns a new layer bound to vm.
        /// </summary>
        public static LayerView Alloc(MultiLayerViewModel vm, Description description)
        {
            FSLogger.DebugC(nameof(Alloc));
            return new ThumbnailBannerLayerView(vm);
        }

        /// <summary>
        /// Builds the tree parentLayout &gt; layerBg &gt; bannerRootLayout &gt; (bannerNameText,
        /// layout1_1_1 &gt; (leftLayout, rightLayout)). It then refreshes style and title and
        /// applies StyleData.LayerHeight to both layerBg and the root. The layout updates run from
        /// the inner layout outward so each parent measures children that are already sized.
        /// </summary>
        protected override void CreateLayerView()
        {
            using (new CheckTime("Create ContentLayerBannerView", nameof(CreateLayerView)))
            {
                base.CreateLayerView();

                // Layer Background
                if (layerBg == null)
                {
                    // layerBg is created only when it is still null, but it is added to
                    // parentLayout on every call. Its height policy is Fixed, so its height comes
                    // only from the explicit UnitSizeHeight set below and in OnRelayout.
                    layerBg = new Layout(LayoutTypes.Absolute) { Name = "layerBg" };
                    layerBg.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                    layerBg.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                    // With full-content style the background starts at the left edge; otherwise it
                    // is inset by the folded sidebar width.
                    layerBg.LayoutParam.Padding.Left = StyleData.FullContent ? 0 : VPGUIConfig.SIDEBAR_FOLDED_WIDTH;
                    layerBg.LayoutParam.Padding.Right = 0;
                    layerBg.LayoutParam.Padding.Top = 0;
                    layerBg.LayoutParam.Padding.Bottom = 0;
                    layerBg.LayoutParam.ItemGap = 0;
                }
                parentLayout.Add(layerBg);

                // Focusable so the focus manager can land on the layer as a whole. Movement
                // between the tiles inside it is done by OnBannerKeyEvent, not by the focus
                // manager.
                bannerRootLayout = new Layout(LayoutTypes.Absolute) { Name = "BannerComponent", Focusable = true };
                bannerRootLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                bannerRootLayout.LayoutParam.ItemGap = 0;
                bannerRootLayout.LayoutParam.Padding.Top = 5;
                bannerRootLayout.LayoutParam.Padding.Left = 11;
                bannerRootLayout.LayoutParam.Padding.Right = 7;

                // Single-line title, 102 units wide and 6 high, the same width as each grid below.
                bannerNameText = new TextBox("C_TextBoxSingleLine_01") { Name = "bannerNameText", UnitSize = new UnitSize(102, 6), HorizontalAlign = HorizontalAlignment.Begin, VerticalAlign = VerticalAlignment.Center, TextWeight = "QuavilorOneUI_500", PointSize = Constant.T28, OverflowOption = 3 };
                bannerRootLayout.Add(bannerNameText);
                
                // Linear container that places the left and right grids next to each other with a
                // 4-unit gap; its height wraps to theirs.
                layout1_1_1 = new Layout(LayoutTypes.Linear){ Name = "layout1_1_1" }; 
                layout1_1_1.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                layout1_1_1.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
                layout1_1_1.LayoutParam.ItemGap = 4;
                layout1_1_1.LayoutParam.Padding.Top = 3;
                bannerRootLayout.Add(layout1_1_1);

                // 102 by 104 units split into 52 rows by 51 columns. CreateBannerTile sizes tiles
                // at 2 units per cell, so a full-width span of 51 columns gives 102 units and a
                // full-height span of 52 rows gives 104, matching this size exactly.
                leftLayout = new Layout(LayoutTypes.FlexH) { Name = "leftLayout", UnitSize = new UnitSize(102, 104) };
                leftLayout.LayoutParam.ItemGap = 0;
                layout1_1_1.Add(leftLayout);
                leftLayout.LayoutParam.TableLayoutInfo.RowCount = 52;
                leftLayout.LayoutParam.TableLayoutInfo.ColumnCount = 51;

                // Same grid as leftLayout, used for every group after group 0.
                rightLayout = new Layout(LayoutTypes.FlexH) { Name = "rightLayout", UnitSize = new UnitSize(102, 104) };
                rightLayout.LayoutParam.ItemGap = 0;
                layout1_1_1.Add(rightLayout);
                rightLayout.LayoutParam.TableLayoutInfo.RowCount = 52;
                rightLayout.LayoutParam.TableLayoutInfo.ColumnCount = 51;

                layerBg.Add(bannerRootLayout);
                // Focus and key events come only from the root layout; the tiles never receive
                // framework focus themselves.
                bannerRootLayout.FocusGained += OnBannerFocusGained;
                bannerRootLayout.FocusLost += OnBannerFocusLost;
                bannerRootLayout.KeyEvent += OnBannerKeyEvent;

                // Style data is refreshed first because the title and the layer height read below
                // come from StyleData.
                UpdateLayerStyleData();
                UpdateTitle();

                FSLogger.DebugC(" StyleData.LayerHeight  : %d1 bannerNameText.Text : $s1", StyleData.LayerHeight, bannerNameText.Text);
                // The same height goes to the background and the root so the root fills the
                // Fixed-height background.
                var height = StyleData.LayerHeight;
                layerBg.UnitSizeHeight = height;
                bannerRootLayout.UnitSizeHeight = height;

                bannerRootLayout.UpdateLayout();
                layerBg.UpdateLayout();
                parentLayout.UpdateLayout();
            }
        }

        /// <summary>
        /// Handles taps only when the tapped view is a plugin wrapper and the tap came from a touch
        /// source; other taps do nothing. The tile's entry is found by view reference and clicked
        /// through ItemClick, as Return/Enter does.
        /// </summary>
        private void TapGestureDetectorDetected(object source, TapGestureDetector.DetectedEventArgs e)
        {
            View touchedView = e.View;
            if (touchedView is ViewPluginWrapper view && e.TapGesture?.Source == Gesture.SourceType.Touch)
            {
                BannerTileViewData focusedData = tileViewList.Find(x => x.TileView == view);
                if (focusedData != null)
                {
                    ItemClick(focusedData);
                }
            }
        }

        /// <summary>
        /// Returns the flat index of the tile to move to in the given direction, or -1 if there is
        /// none. It requires LastFocusItemIndex to be a valid tileViewList index. A probe point is
        /// placed just outside the focused tile's edge. If no tile contains it, the method falls
        /// back to tiles that share an edge with the focused tile and steps one place in sorted
        /// order. Positions are relative to parentLayout, so probes from the left grid can reach
        /// tiles in the right grid.
        /// </summary>
        private int GetNextFocusIndex(string direction)
        {
            UnitPosition rPos = tileViewList[LastFocusItemIndex].TileView.GetRelativePosition(parentLayout);
            UnitSize size = tileViewList[LastFocusItemIndex].TileView.UnitSize;
            // Starts at the centre of the focused tile. For example, a tile at (0,0) of size 68x68
            // has its centre at (34,34).
            int getX = rPos.X + (size.Width / 2);
            int getY = rPos.Y + (size.Height / 2);

            switch (direction)
            {
                case "Right":
                    // Moves half the tile size plus 5 units past the centre, which is 5 units
                    // beyond the edge. From the centre (34,34) of a 68-wide tile, Right gives x =
                    // 34 + 34 + 5 = 73.
                    getX += (size.Width / 2) + 5;
                    break;
                case "Left":
                    getX -= (size.Width / 2) + 5;
                    break;
                case "Up":
                    getY -= (size.Height / 2) + 5;
                    break;
                case "Down":
                    getY += (size.Height / 2) + 5;
                    break;
                default:
                    break;
            }

            FSLogger.DebugC("Direction :[%s1] >> CheckPoint X :%d1, Y :%d2", getX, getY, direction);

            // Holds candidates for the fallback search in every direction, despite its name. The
            // focused tile is added first so its place in the sorted order can be found.
            List<FocusCheckItem> upDownItemList = new List<FocusCheckItem>();
            upDownItemList.Add(new FocusCheckItem(LastFocusItemIndex, rPos.X, rPos.Y));

            for (int i = 0; i < tileViewList.Count; i++)
            {
                if (i == LastFocusItemIndex) 
                    continue;

                UnitPosition postion = tileViewList[i].TileView.GetRelativePosition(parentLayout);
                UnitSize unitSize = tileViewList[i].TileView.UnitSize;

                FSLogger.DebugC("Item[%d1], UnitPosition X: %d2  Y: %d3  W: %d4 H: %d5",i, postion.X, postion.Y, unitSize.Width, unitSize.Height);

                // Strict containment: a probe lying exactly on a tile's border is not a hit. With
                // the probe at x = 73, TypeA_A item 1 (column 36, 15 wide, so x from 72 to 102 in
                // grid units) contains it and is returned at once.
                if (getX > postion.X && getX < (postion.X + unitSize.Width) &&
                   getY > postion.Y && getY < (postion.Y + unitSize.Height))
                {
                    upDownItemList.Clear();
                    return i;
                }
                else if ((direction == "Down" || direction == "Up") && (rPos.X == postion.X || (rPos.X + size.Width) == (postion.X + unitSize.Width)))
                {
                    FSLogger.DebugC("Item[%d1]  Up/Down condition!", i);
                    upDownItemList.Add(new FocusCheckItem(i, postion.X, postion.Y));
                }
                else if ((direction == "Left" || direction == "Right") && (rPos.Y == postion.Y || (rPos.Y + size.Height) == (postion.Y + unitSize.Height)))
                {
                    FSLogger.DebugC("Item[%d1]  Left/Right condition!", i);
                    upDownItemList.Add(new FocusCheckItem(i, postion.X, postion.Y));
                }
            }

            int preFocusIndex = -1;

            // Sorts the aligned tiles by Y and takes the neighbour before or after the focused
            // tile. Stepping off either end leaves -1.
            if (direction == "Down" || direction == "Up")
            {
                upDownItemList.Sort(delegate (FocusCheckItem data1, FocusCheckItem data2) { return data1.ItemPostionY.CompareTo(data2.ItemPostionY); });
                int index = upDownItemList.FindIndex(o => o.ItemIndex == LastFocusItemIndex);
                index += (direction == "Down") ? 1 : -1;
                if ((index >= 0) && (index < upDownItemList.Count))
                {
                    preFocusIndex = upDownItemList[index].ItemIndex;
                }
            }

            // Same stepping as above, but along X for horizontal moves.
            if (direction == "Left" || direction == "Right")
            {
                upDownItemList.Sort(delegate (FocusCheckItem data1, FocusCheckItem data2) { return data1.ItemPostionX.CompareTo(data2.ItemPostionX); });
                int index = upDownItemList.FindIndex(o => o.ItemIndex == LastFocusItemIndex);
                index += (direction == "Right") ? 1 : -1;
                if ((index >= 0) && (index < upDownItemList.Count))
                {
                    preFocusIndex = upDownItemList[index].ItemIndex;
                }
            }

            upDownItemList.Clear();
            return preFocusIndex;
        }

        /// <summary>
        /// Acts only on key-down. Arrow keys return true, consuming the key, only when
        /// GetNextFocusIndex finds a target. When it returns -1 the key is left unconsumed, so
        /// navigation can go on outside this layer. Return and KP_Enter click the focused tile, and
        /// the method still returns false for them.
        /// </summary>
        private bool OnBannerKeyEvent(object sender, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                FSLogger.InfoC("keyname = %s1", e.Key.KeyPressedName);

                switch (e.Key.KeyPressedName)
                {
                    case "Right":
                    case "Left":
                    case "Up":
                    case "Down":
                        int nextFocusIndex = GetNextFocusIndex(e.Key.KeyPressedName);
                        if (nextFocusIndex == -1) { return false; }
                        // The old tile is unfocused before SetLastFocusIndex changes the index,
                        // because Tile_FocusLost and Tile_FocusGained both reach their tiles
                        // through LastFocusItemIndex.
                        Tile_FocusLost(tileViewList[LastFocusItemIndex]);
                        SetLastFocusIndex(LastFocusGroupIndex, nextFocusIndex, LastFocusOffset);
                        Tile_FocusGained(tileViewList[LastFocusItemIndex]);
                        return true;
                    case "Return":
                    case "KP_Enter":
                        ItemClick(tileViewList[LastFocusItemIndex]);
                        break;
                    default:
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Shows the focus state on the remembered tile when the root gains focus. The bounds check
        /// makes this a no-op when the list is empty or the index is stale.
        /// </summary>
        private void OnBannerFocusGained(object sender, EventArgs eventArgs)
        {
            FSLogger.ErrorC("ThumbnailBannerLayerView  OnFocusGained");
            if (LastFocusItemIndex < tileViewList.Count)
            {
                Tile_FocusGained(tileViewList[LastFocusItemIndex]);
            }
        }

        /// <summary>
        /// Removes the tile's focus state and sets isFirst again, so coming back into the layer
        /// reads the full announcement.
        /// </summary>
        private void OnBannerFocusLost(object sender, EventArgs eventArgs)
        {
            FSLogger.ErrorC("ThumbnailBannerLayerView  OnFocusLost");
            if (LastFocusItemIndex < tileViewList.Count)
            {
                Tile_FocusLost(tileViewList[LastFocusItemIndex]);
            }

            isFirst = true;
        }

        /// <summary>
        /// Applies the current StyleData.LayerHeight again after a relayout. This relies on
        /// CreateLayerView having created layerBg and bannerRootLayout.
        /// </summary>
        internal override void OnRelayout()
        {
            base.OnRelayout();

            FSLogger.DebugC("++ StyleData.LayerHeight  : %d1", StyleData.LayerHeight);

            layerBg.UnitSizeHeight = StyleData.LayerHeight;
            bannerRootLayout.UnitSizeHeight = StyleData.LayerHeight;

            parentLayout.UpdateLayout();

            FSLogger.DebugC("++ parentLayout Height  : %d1", parentLayout.UnitSizeHeight);
        }

        /// <summary>
        /// Teardown order: detach from the view model, unhook the root's handlers, dispose the
        /// tiles and the tap detector, then dispose the layouts from the innermost outward, ending
        /// with the root, before calling the base.
        /// </summary>
        public override void OnDestroy()
        {
            FSLogger.DebugC(nameof(OnDestroy));

            vm.RemoveObserver(this);

            bannerRootLayout.FocusGained -= OnBannerFocusGained;
            bannerRootLayout.FocusLost -= OnBannerFocusLost;
            bannerRootLayout.KeyEvent -= OnBannerKeyEvent;

            DisposeItems();

            EraseUtil.DisposeAndEraseComponent(ref this.bannerNameText);
            EraseUtil.DisposeAndEraseLayout(ref this.rightLayout);
            EraseUtil.DisposeAndEraseLayout(ref this.leftLayout);
            EraseUtil.DisposeAndEraseLayout(ref this.layout1_1_1);
            EraseUtil.DisposeAndEraseLayout(ref this.layout1_1);
            EraseUtil.DisposeAndEraseLayout(ref this.bannerRootLayout);
            base.OnDestroy();
        }

        /// <summary>
        /// Disposes every tile view after removing this layer's touch handler, skipping null
        /// entries and entries without a view, then empties the list. The shared tap detector is
        /// released last. The focus index is not changed here.
        /// </summary>
        private void DisposeItems()
        {
            if (tileViewList != null && tileViewList.Count > 0)
            {
                foreach (var item in tileViewList)
                {
                    if ((item == null) || (item?.TileView == null))
                        continue;
                    item.TileView.TouchEvent -= ItemTouchEvent;
                    item.TileView.DisposeItem();
                }

                tileViewList.Clear();
            }

            if (tapGestureDetector != null)
            {
                tapGestureDetector.Detected -= TapGestureDetectorDetected;
                tapGestureDetector.Dispose();
                tapGestureDetector = null;
            }
        }

        /// <summary>
        /// Reuses the entry at the pair's flat slot if one exists; UpdateBannerTile may still
        /// recreate it. Otherwise a new tile is created and appended. Because ResetViews calls this
        /// in group and item order, appending keeps tileViewList in flat order.
        /// </summary>
        private void UpdateBannerList(int groupIndex, int itemIndex, TileViewModel tile)
        {
            FSLogger.DebugC("UpdateBannerList groupIndex = %d1, itemIndex = %d2 tile Type : %s1", groupIndex, itemIndex, tile.Type);

            BannerTileViewData data = GetBannerTileViewData(groupIndex, itemIndex);

            if (data != null)
            {
                FSLogger.DebugC("Update BannerView");
                UpdateBannerTile(groupIndex, itemIndex, tile);
            }
            else
            {
                FSLogger.DebugC("Create BannerView");
                CreateBannerTile(groupIndex, itemIndex, tile);
            }

            bannerRootLayout.UpdateLayout();
            layerBg.UpdateLayout();
            parentLayout.UpdateLayout();
        }

        /// <summary>
        /// Moves focus back to the first tile: the old tile is unfocused, the focus position
        /// becomes (0,0,0), and tile 0 is refocused with a full announcement only when the root
        /// holds focus and tiles exist.
        /// </summary>
        internal override void ResetLayerList()
        {
            base.ResetLayerList();

            if (LastFocusItemIndex < tileViewList.Count)
            {
                Tile_FocusLost(tileViewList[LastFocusItemIndex]);
            }

            SetLastFocusIndex(0, 0, 0);            

            if (bannerRootLayout.HasFocus() && tileViewList.Count > 0)
            {
                isFirst = true;
                Tile_FocusGained(tileViewList[LastFocusItemIndex]);
            }
            FSLogger.DebugC("%s1.ResetLayerList >>>> ScrollTo", tag);

        }

        /// <summary>
        /// Rebuilds the tiles from the view model's current groups and data. When either list is
        /// empty, all tiles are disposed. Otherwise existing entries are reused or updated by flat
        /// slot and missing ones created. The focused item resets to 0 while the group and offset
        /// are kept.
        /// </summary>
        public override void ResetViews(bool needDefaultFocus = true, TileViewModel defaultFocus = null, bool withControlBridge = false)
        {
            FSLogger.DebugC("%s1.ResetViews data = %s2", tag, TileUtils.Describe(vm.GetDataList()));

            base.ResetViews(needDefaultFocus, defaultFocus, withControlBridge);

            IReadOnlyList<IReadOnlyList<TileViewModel>> dataList = vm.GetDataList();
            IReadOnlyList<TileViewModel> groupList = vm.GetGroupList();

            //prepare for re-create
            this.groupLayoutTypes.Clear();

            // An empty group list or data list means nothing is shown, so any earlier tiles are
            // disposed.
            if (groupList.Count == 0 || dataList.Count == 0)
            {
                FSLogger.ErrorC("%s1.ResetViews Reset PRE ITEMS", tag);

                //remove previous
                DisposeItems();
            }

            SetLastFocusIndex(LastFocusGroupIndex, 0, LastFocusOffset);

            for (int groupIndex = 0; groupIndex < groupList.Count; groupIndex++)
            {
                this.groupLayoutTypes.Add(groupList[groupIndex].Type);

                // Expects dataList to have one entry for each group in groupList. Null tiles are
                // skipped and get no view.
                for (int itemIndex = 0; itemIndex < dataList[groupIndex].Count; itemIndex++)
                {
                    var tile = dataList[groupIndex][itemIndex];
                    if (tile != null)
                    {
                        UpdateBannerList(groupIndex, itemIndex, tile);
                    }
                }
            }

            // This class's SetLayerProperty override also refreshes the title text.
            SetLayerProperty(vm.GetRoot());

            bannerRootLayout.UpdateLayout();

            FSLogger.DebugC("%s1.ResetViews done lastFocusGroupIndex %d1 lastFocusItemIndex %d2", tag, LastFocusGroupIndex, LastFocusItemIndex);
        }

        /// <summary>
        /// Disposes the view at the pair's flat slot and removes its entry. It returns that flat
        /// index so the caller can insert a replacement at the same place, or -1 when no entry
        /// exists at that slot.
        /// </summary>
        private int DestroyBannerTile(int groupindex, int itemIndex)
        {
            BannerTileViewData data = GetBannerTileViewData(groupindex, itemIndex);
            if (data != null)
            {
                data.TileView.Dispose();
                data.TileView = null;
                int index = GetBannerListCount(groupindex, itemIndex);
                FSLogger.DebugC("%s1.DestroyBannerTile  Remove AT : %d1", tag, index);
                tileViewList.RemoveAt(index);

                return index;
            }

            return -1;
        }

        /// <summary>
        /// Flat index of a (group, item) pair: the item counts of all earlier groups from the
        /// model's data, plus itemIndex. For example, with group sizes [4, 3], the pair (1, 2)
        /// gives 4 + 2 = 6. The break fires only when groupindex reaches or passes groupList.Count,
        /// in which case the last group's count is left out of the sum.
        /// </summary>
        private int GetBannerListCount(int groupindex, int itemIndex)
        {
            IReadOnlyList<TileViewModel> groupList = vm.GetGroupList();
            IReadOnlyList<IReadOnlyList<TileViewModel>> dataList = vm.GetDataList();

            int index = 0;
            for (int i = 0; i < groupindex; i++)
            {
                if (i >= groupList.Count - 1)
                    break;
                index += dataList[i].Count;
            }
            index += itemIndex;

            return index;
        }

        /// <summary>
        /// Cell placement for the four TypeA_A tiles in the 52x51 grid: a 34x34 square at the top
        /// left, a 34x15 tile to its right, and two 16-row tiles below. The two-cell gaps (columns
        /// 34–35 and rows 34–35) become 4-unit spaces between tiles. Item indexes above 3 return
        /// false and leave the refs unchanged.
        /// </summary>
        private bool GetLayoutA_A_Params(int itemIndex, ref int rowIndex, ref int columnIndex, ref int rowSpan, ref int columnSpan)
        {
            bool result = true;
            switch (itemIndex)
            {
                case 0:
                    rowIndex = 0;
                    columnIndex = 0;
                    rowSpan = 34;
                    columnSpan = 34;
                    break;
                case 1:
                    rowIndex = 0;
                    columnIndex = 36;
                    rowSpan = 34;
                    columnSpan = 15;
                    break;
                case 2:
                    rowIndex = 36;
                    columnIndex = 0;
                    rowSpan = 16;
                    columnSpan = 16;
                    break;
                case 3:
                    rowIndex = 36;
                    columnIndex = 18;
                    rowSpan = 16;
                    columnSpan = 33;
                    break;
                default:
                    result = false;
                    break;
            }

            return result;
        }

        /// <summary>
        /// TypeA_B places three tiles: a full-height 52x33 tile on the left, with a 16x16 tile at
        /// the top right and a 34x16 tile below it starting at row 18.
        /// </summary>
        private bool GetLayoutA_B_Params(int itemIndex, ref int rowIndex, ref int columnIndex, ref int rowSpan, ref int columnSpan)
        {
            bool result = true;
            switch (itemIndex)
            {
                case 0:
                    rowIndex = 0;
                    columnIndex = 0;
                    rowSpan = 52;
                    columnSpan = 33;
                    break;
                case 1:
                    rowIndex = 0;
                    columnIndex = 35;
                    rowSpan = 16;
                    columnSpan = 16;
                    break;
                case 2:
                    rowIndex = 18;
                    columnIndex = 35;
                    rowSpan = 34;
                    columnSpan = 16;
                    break;
                default:
                    result = false;
                    break;
            }

            return result;
        }

        /// <summary>
        /// TypeB_A places four tiles: a full-height 52x33 tile on the left, with three 16x16 tiles
        /// stacked on the right at rows 0, 18 and 36.
        /// </summary>
        private bool GetLayoutB_A_Params(int itemIndex, ref int rowIndex, ref int columnIndex, ref int rowSpan, ref int columnSpan)
        {
            bool result = true;
            switch (itemIndex)
            {
                case 0:
                    rowIndex = 0;
                    columnIndex = 0;
                    rowSpan = 52;
                    columnSpan = 33;
                    break;
                case 1:
                    rowIndex = 0;
                    columnIndex = 35;
                    rowSpan = 16;
                    columnSpan = 16;
                    break;
                case 2:
                    rowIndex = 18;
                    columnIndex = 35;
                    rowSpan = 16;
                    columnSpan = 16;
                    break;
                case 3:
                    rowIndex = 36;
                    columnIndex = 35;
                    rowSpan = 16;
                    columnSpan = 16;
                    break;
                default:
                    result = false;
                    break;
            }

            return result;
        }

        /// <summary>
        /// TypeB_B places three tiles: a full-width 34x51 tile on top, then a 16x33 tile and a
        /// 16x16 tile side by side from row 36.
        /// </summary>
        private bool GetLayoutB_B_Params(int itemIndex, ref int rowIndex, ref int columnIndex, ref int rowSpan, ref int columnSpan)
        {
            bool result = true;
            switch (itemIndex)
            {
                case 0:
                    rowIndex = 0;
                    columnIndex = 0;
                    rowSpan = 34;
                    columnSpan = 51;
                    break;
                case 1:
                    rowIndex = 36;
                    columnIndex = 0;
                    rowSpan = 16;
                    columnSpan = 33;
                    break;
                case 2:
                    rowIndex = 36;
                    columnIndex = 35;
                    rowSpan = 16;
                    columnSpan = 16;
                    break;
                default:
                    result = false;
                    break;
            }

            return result;
        }

        /// <summary>
        /// TypeC_A uses the same three cells as TypeB_B.
        /// </summary>
        private bool GetLayoutC_A_Params(int itemIndex, ref int rowIndex, ref int columnIndex, ref int rowSpan, ref int columnSpan)
        {
            bool result = true;
            switch (itemIndex)
            {
                case 0:
                    rowIndex = 0;
                    columnIndex = 0;
                    rowSpan = 34;
                    columnSpan = 51;
                    break;
                case 1:
                    rowIndex = 36;
                    columnIndex = 0;
                    rowSpan = 16;
                    columnSpan = 33;
                    break;
                case 2:
                    rowIndex = 36;
                    columnIndex = 35;
                    rowSpan = 16;
                    columnSpan = 16;
                    break;
                default:
                    result = false;
                    break;
            }

            return result;
        }

        /// <summary>
        /// TypeC_B places three tiles: two 16-row tiles (16 and 33 columns wide) on top, then a
        /// full-width 34x51 tile from row 18.
        /// </summary>
        private bool GetLayoutC_B_Params(int itemIndex, ref int rowIndex, ref int columnIndex, ref int rowSpan, ref int columnSpan)
        {
            bool result = true;
            switch (itemIndex)
            {
                case 0:
                    rowIndex = 0;
                    columnIndex = 0;
                    rowSpan = 16;
                    columnSpan = 16;
                    break;
                case 1:
                    rowIndex = 0;
                    columnIndex = 18;
                    rowSpan = 16;
                    columnSpan = 33;
                    break;
                case 2:
                    rowIndex = 18;
                    columnIndex = 0;
                    rowSpan = 34;
                    columnSpan = 51;
                    break;
                default:
                    result = false;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Chooses the placement table from the group's Type in the view model. An unknown type, or
        /// an item index the table does not cover, returns false, and CreateBannerTile then drops
        /// the tile. The initial out values are only what a false return leaves behind. groupIndex
        /// must be a valid index into the group list.
        /// </summary>
        private bool GetTableLayoutParams(int groupIndex, int itemIndex, out int rowIndex, out int columnIndex, out int rowSpan, out int columnSpan)
        {
            rowIndex = 0;
            columnIndex = itemIndex;
            rowSpan = 1;
            columnSpan = 1;

            bool restult = true;
            IReadOnlyList<TileViewModel> groupList = vm.GetGroupList();

            switch (groupList[groupIndex].Type)
            {
                case "TypeA_A":
                    restult = GetLayoutA_A_Params(itemIndex, ref rowIndex, ref columnIndex, ref rowSpan, ref columnSpan);
                    break;
                case "TypeA_B":
                    restult = GetLayoutA_B_Params(itemIndex, ref rowIndex, ref columnIndex, ref rowSpan, ref columnSpan);
                    break;
                case "TypeB_A":
                    restult = GetLayoutB_A_Params(itemIndex, ref rowIndex, ref columnIndex, ref rowSpan, ref columnSpan);
                    break;
                case "TypeB_B":
                    restult = GetLayoutB_B_Params(itemIndex, ref rowIndex, ref columnIndex, ref rowSpan, ref columnSpan);
                    break;
                case "TypeC_A":
                    restult = GetLayoutC_A_Params(itemIndex, ref rowIndex, ref columnIndex, ref rowSpan, ref columnSpan);
                    break;
                case "TypeC_B":
                    restult = GetLayoutC_B_Params(itemIndex, ref rowIndex, ref columnIndex, ref rowSpan, ref columnSpan);
                    break;
                default:
                    restult = false;
                    break;
            }
            return restult;
        }

        /// <summary>
        /// Creates one tile, places it in the correct grid cell, sizes it from its spans and
        /// inserts its entry into tileViewList. Groups after group 0 take only items 0 to 2. Group
        /// 0 is limited by its layout table, which holds four cells for TypeA_A and TypeB_A and
        /// three for the others.
        /// </summary>
        private void CreateBannerTile(int groupIndex, int itemIndex, TileViewModel tile, int insertIndex = -1)
        {
            FSLogger.DebugC("CreateBannerTile groupIndex = %d1, itemIndex = %d2 tile %s1", groupIndex, itemIndex, tile.Tile?.ID);
            if (groupIndex > 0 && itemIndex > 2)
            {
                return;
            }

            bool result = GetTableLayoutParams(groupIndex, itemIndex, out int rowIndex, out int columnIndex, out int rowSpan, out int columnSpan);

            if (!result)
            {
                FSLogger.ErrorC("CreateBannerTile groupIndex = %d1, itemIndex = %d2 DATA NOT MATCHED!", groupIndex, itemIndex);
                return;
            }

            TileView tileView = null;

            // Types that ViewPluginManager accepts get a plugin wrapper that responds to taps and
            // touches. Any other type gets an EmptyTileView with no touch handling, so it can be
            // reached only by keys.
            if (Singleton<ViewPluginManager>.GetInstance().Verification(tile.Type))
            {
                FSLogger.DebugC("Create ViewType  %s1", tile.Type);
                tileView = new ViewPluginWrapper(tileViewAttribute);
                // The detector is created with the first plugin tile and attached to each later
                // one.
                if (tapGestureDetector == null)
                {
                    tapGestureDetector = new TapGestureDetector();
                    tapGestureDetector.Detected += TapGestureDetectorDetected;
                }

                tapGestureDetector?.Attach(tileView);

                tileView.TouchEvent += ItemTouchEvent;
            }
            else
            {
                FSLogger.DebugC("Create ViewType  EMPTY");
                tileView = new EmptyTileView(tileViewAttribute);
            }

            tileView.Attribute = tileViewAttribute;
            tileView.TileType = tile.Type;
            tileView.BindData(tile);
            (tileView as ViewPluginWrapper)?.UpdateDummyResource(false);
            tileView.LayoutParam.TableLayoutItemInfo.RowIndex = rowIndex;
            tileView.LayoutParam.TableLayoutItemInfo.ColumnIndex = columnIndex;
            tileView.LayoutParam.TableLayoutItemInfo.RowSpan = rowSpan;
            tileView.LayoutParam.TableLayoutItemInfo.ColumnSpan = columnSpan;

            // Group 0 goes to the left grid; every other group goes to the right grid.
            if (groupIndex == 0)
                leftLayout.Add(tileView);
            else
                rightLayout.Add(tileView);

            // Two units per cell. For example, TypeA_A item 1 spans 34 rows and 15 columns, so its
            // size is UnitSize(30, 68).
            UnitSize unitSize = new UnitSize(2 * columnSpan, 2 * rowSpan);
            // Only the first child that is an ImageTileBase or a Layout gets the size, and the
            // loop stops after that match.
            foreach (View child in tileView.Children)
            {
                if (child is ImageTileBase imageTile)
                {
                    imageTile.UnitSize = unitSize;
                    imageTile.UpdateLayout();

                    break;
                }
                if (child is Layout layout)
                {
                    layout.UnitSize = unitSize;
                    layout.UpdateLayout();

                    break;
                }
            }
            tileView.UnitSize = unitSize;


            BannerTileViewData data = new BannerTileViewData(groupIndex, itemIndex, tileView, tile);

            // An insertIndex of -1 means append. Any other value is used directly as the list
            // position.
            if (insertIndex != -1)
            {
                FSLogger.DebugC("%s1.CreateBannerTile G: %d1 I: %d2 Add AT : %d3", tag, groupIndex, itemIndex, insertIndex);
                tileViewList.Insert(insertIndex, data);
            }
            else
            {
                FSLogger.DebugC("%s1.CreateBannerTile G: %d1 I: %d2 Add AT : %d3", tag, groupIndex, itemIndex, tileViewList.Count);
                tileViewList.Insert(tileViewList.Count, data);
            }
        }

        /// <summary>
        /// On a primary-button press, moves focus to the touched plugin tile: the previous tile is
        /// unfocused, the flat index is stored and the touched tile is focused. It returns false,
        /// so the touch is not consumed; the click itself comes from the tap detector.
        /// </summary>
        private bool ItemTouchEvent(object source, View.TouchEventArgs e)
        {
            FSLogger.InfoC(nameof(ItemTouchEvent));
            if (e.Touch.GetMouseButton(0) == MouseButton.Primary)
            {
                if (e.Touch.GetState(0) == PointStateType.Down)
                {
                    if (source is ViewPluginWrapper view)
                    {
                        BannerTileViewData data = tileViewList.Find(x => x.TileView == view);
                        if (data != null)
                        {
                            int index = tileViewList.IndexOf(data);
                            Tile_FocusLost(tileViewList[LastFocusItemIndex]);
                            SetLastFocusIndex(LastFocusGroupIndex, index, LastFocusOffset);
                            Tile_FocusGained(data);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Leaves isFirst set so the next focus after swapping back in reads the full announcement,
        /// and detaches the background, and with it the whole tile tree, from its parent.
        /// </summary>
        internal override void SwapOut()
        {
            using (new CheckTime("ContentLayerView SwapOut", nameof(SwapOut)))
            {
                base.SwapOut();
                isFirst = true;

                layerBg.Unparent();
            }
        }

        /// <summary>
        /// Sets the focused item back to 0 when the list has shrunk below the remembered index.
        /// </summary>
        internal override void SwapIn()
        {
            using (new CheckTime("ContentLayerView SwapIn", nameof(SwapIn)))
            {
                base.SwapIn();

                if (tileViewList.Count <= LastFocusItemIndex)
                {
                    SetLastFocusIndex(LastFocusGroupIndex, 0, LastFocusOffset);
                }
            }
        }

        /// <summary>
        /// The item part of this position is the flat tileViewList index, not a per-group item
        /// index.
        /// </summary>
        public override ListViewModel.Position GetListPosition()
        {
            return new ListViewModel.Position(LastFocusGroupIndex, LastFocusItemIndex, LastFocusOffset);
        }

        /// <summary>
        /// Always passes false for isPrecreation to the base. The insert position is clamped to the
        /// list length, so a computed slot past the end appends. For example, slot 5 with 3 entries
        /// inserts at 3.
        /// </summary>
        protected override void OnInsertTile(int groupIndex, int itemIndex, TileViewModel tile, bool isPrecreation = false)
        {
            FSLogger.DebugC("%s1.OnInsertTile %d1, %d2", tag, groupIndex, itemIndex);
            base.OnInsertTile(groupIndex, itemIndex, tile, false);

            CreateBannerTile(groupIndex, itemIndex, tile, Math.Min(GetBannerListCount(groupIndex, itemIndex), tileViewList.Count));
            bannerRootLayout.UpdateLayout();
        }

        /// <summary>
        /// Runs the base handling, then refreshes the title from the updated style data.
        /// </summary>
        public override void SetLayerProperty(Tile parentTile)
        {
            base.SetLayerProperty(parentTile);

            UpdateTitle();
        }

        /// <summary>
        /// Uses "Recommended Content" when the style title is null, empty or whitespace, and
        /// assigns the text only when it differs from what is already shown.
        /// </summary>
        private void UpdateTitle()
        {
            if (bannerNameText != null)
            {
                if (bannerNameText.Text != (string.IsNullOrWhiteSpace(StyleData.TitleData.Title) ? "Recommended Content" : StyleData.TitleData.Title))
                {
                    bannerNameText.Text = string.IsNullOrWhiteSpace(StyleData.TitleData.Title) ? "Recommended Content" : StyleData.TitleData.Title;
                }
            }
        }

        /// <summary>
        /// Returns the entry at the pair's flat slot, or null when that slot is past the end of the
        /// list. It does not check that the entry's stored group and item match the pair;
        /// UpdateBannerTile does that check.
        /// </summary>
        private BannerTileViewData GetBannerTileViewData(int groupIndex, int itemIndex)
        {
            int index = GetBannerListCount(groupIndex, itemIndex);

            FSLogger.DebugC("BannerCount = %d1, tileViewList.Count = %d2", index, tileViewList.Count);

            if (index < tileViewList.Count)
            {
                return tileViewList[index];
            }

            return null;
        }

        /// <summary>
        /// Recreates the tile in place when the entry at the slot belongs to another (group, item)
        /// pair or its type has changed. Otherwise it rebinds the new data to the existing view. In
        /// the recreate path, DestroyBannerTile returns the slot's index, so the new tile goes back
        /// in the same position.
        /// </summary>
        private void UpdateBannerTile(int groupIndex, int itemIndex, TileViewModel tile)
        {
            BannerTileViewData data = GetBannerTileViewData(groupIndex, itemIndex);

            if (data == null)
            {
                return;
            }

            if ((data.GroupIndex != groupIndex || data.ItemIndex != itemIndex) || data.TileViewModel?.Type != tile.Type)
            {
                FSLogger.DebugC("Re-create BannerView  PreType : %s1  CurType : %s2", data.TileViewModel?.Type, tile.Type);
                int insertIndex = DestroyBannerTile(groupIndex, itemIndex);
                CreateBannerTile(groupIndex, itemIndex, tile, insertIndex);
                bannerRootLayout.UpdateLayout();
                return;
            }

            FSLogger.DebugC("Update BannerView");
            TileView view = data.TileView;

            if (view != null)
            {
                // The size is read before BindData and written back to the first ImageTileBase
                // child and to the tile afterwards, keeping the size derived from the grid cell.
                UnitSize unitSize = view.UnitSize;
                view.BindData(tile);

                foreach (View child in view.Children)
                {
                    if (child is ImageTileBase imageTile)
                    {
                        imageTile.UnitSize = unitSize;
                        imageTile.UpdateLayout();

                        break;
                    }
                }
                view.UnitSize = unitSize;
                view.UpdateLayout();
            }
        }

        /// <summary>
        /// Updates the tile at the pair's slot. If the root has focus, it applies focus again to
        /// the tile at the flat focus index, which expects that index to be within the list.
        /// </summary>
        protected override void OnUpdateItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            FSLogger.DebugC("%s1.OnUpdateItem %d1, %d2", tag, groupIndex, itemIndex);
            base.OnUpdateItem(groupIndex, itemIndex, tile);

            IReadOnlyList<TileViewModel> groupList = vm.GetGroupList();
            FSLogger.DebugC("%s1.OnUpdateItem GroupType %s2 / %s3", tag, groupList[groupIndex].Type, groupLayoutTypes[groupIndex]);


            UpdateBannerTile(groupIndex, itemIndex, tile);

            if (bannerRootLayout.HasFocus())
            {
                Tile_FocusGained(tileViewList[LastFocusItemIndex]);
            }
        }

        /// <summary>
        /// Removes the tile at the pair's flat slot. The focus index is not changed here.
        /// </summary>
        protected override void OnRemoveItem(int groupIndex, int itemIndex)
        {
            FSLogger.DebugC("%s1.OnRemoveItem %d1, %d2", tag, groupIndex, itemIndex);
            base.OnRemoveItem(groupIndex, itemIndex);


            DestroyBannerTile(groupIndex, itemIndex);
            bannerRootLayout.UpdateLayout();
        }

        /// <summary>
        /// Returns false when the layer is not built or has no tiles, and true when it already has
        /// focus. Otherwise it gives framework focus to the root and sends a LayerFocusIn state
        /// event; OnBannerFocusGained then focuses the remembered tile.
        /// </summary>
        internal override bool TrySetFocus(SetFocusType focusType, int preFocusPositionX = -1)
        {
            FSLogger.DebugC(" TrySetFocus");
            if (bannerRootLayout == null)
            {
                return false;
            }

            if (bannerRootLayout.HasFocus())
            {
                return true;
            }

            if (tileViewList.Count > 0)
            {
                FocusManager.Instance.SetCurrentFocusView(bannerRootLayout);
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.ChangeFocusState, new FocusState(FocusType.LayerFocusIn));
                return true;
            }

            return false;
        }
        internal override string GetLayerType()
        {
            return TYPE;
        }

        /// <summary>
        /// Returns -1 in every case.
        /// </summary>
        internal override int GetFocusedItemPositionX()
        {
            return -1;
        }

        public override ComponentBase BaseComponent()
        {
            return bannerRootLayout;
        }

        /// <summary>
        /// Reports no focus when the root layout has not been created.
        /// </summary>
        internal override bool HasFocus()
        {
            return bannerRootLayout?.HasFocus() ?? false;
        }

        /// <summary>
        /// With a valid flat index, looks up the model through the entry's stored group and item.
        /// Otherwise it falls back to treating the stored group and item indexes as model
        /// coordinates.
        /// </summary>
        public override Tile GetFocusedTile()
        {
            TileViewModel result = LastFocusItemIndex < tileViewList.Count
                ? vm.GetTileViewModel(tileViewList[LastFocusItemIndex].GroupIndex, tileViewList[LastFocusItemIndex].ItemIndex)
                : vm.GetTileViewModel(LastFocusGroupIndex, LastFocusItemIndex);
            return result?.Tile;
        }

        /// <summary>
        /// Notifies both the view and the model tile of focus loss. It does nothing when the view
        /// model has no tile model for the entry's coordinates.
        /// </summary>
        private void Tile_FocusLost(BannerTileViewData data)
        {
            TileViewModel tileViewModel = vm.GetTileViewModel(data.GroupIndex, data.ItemIndex);
            if (tileViewModel != null)
            {
                FSLogger.InfoC("tile=%s1", tileViewModel.Tile?.ID);
                data.TileView.OnUnfocused(tileViewModel, false);
                tileViewModel.Tile?.InvokeUnfocused();
            }
        }

        /// <summary>
        /// Focuses the tile view with TTS text built from the model. On the first focus after
        /// entering the layer, the text is the full form with the total item count and the title;
        /// after that, it is the simple form. The grid that holds the tile is raised to the top so
        /// it draws above the other grid, and the model tile gets the focus event last.
        /// </summary>
        private void Tile_FocusGained(BannerTileViewData data)
        {
            TileViewModel tileViewModel = vm.GetTileViewModel(data.GroupIndex, data.ItemIndex);
            if (tileViewModel != null)
            {
                FSLogger.InfoC("tile=%s1", tileViewModel.Tile?.ID);

                if(isFirst)
                {
                    int count = vm.GetTotalCount();

                    var pos = new TTSItemPosition(false, count, 0, 0, 0);
                    ttsData.SetTTSData(TtsPlayer.Mode.Full, pos, bannerNameText?.Text, null, null, null);
                    data.TileView.OnFocused(tileViewModel, MakeTTS.MakeTtsString(tileViewModel, ttsData, false));
                    isFirst = false;
                }
                else
                {
                    ttsData.SetTTSData(TtsPlayer.Mode.Simple, null, null, null, null, null);
                    data.TileView.OnFocused(tileViewModel, MakeTTS.MakeTtsString(tileViewModel, ttsData, false));
                }

                if (data.GroupIndex == 0)
                {
                    leftLayout?.RaiseToTop();
                }
                else
                {
                    rightLayout?.RaiseToTop();
                }

                tileViewModel.Tile?.InvokeFocused();
            }
        }

        /// <summary>
        /// Lets the tile view handle selection first. When OnSelected returns true, the click goes
        /// to the view model; otherwise the tile view has handled it. In both cases, a positive
        /// OnSelectLoadingTime on the current element sends a show-loading event with that time.
        /// </summary>
        private void ItemClick(BannerTileViewData data)
        {
            TileViewModel tileViewModel = vm.GetTileViewModel(data.GroupIndex, data.ItemIndex);
            if (tileViewModel == null || data.TileView == null)
            {
                FSLogger.DebugC("Tile view is null, maybe out of screen!");
                return;
            }

            if (data.TileView.OnSelected(tileViewModel))
            {
                FSLogger.DebugC("Invoke OnSelected event here");
                vm.OnItemClick(data.GroupIndex, data.ItemIndex);
            }
            else
            {
                FSLogger.DebugC("Invoke OnSelected event in tileview");
            }

            // A null model element or a missing loading time counts as 0, so no loading event is
            // sent.
            int tileLoadingTime = tileViewModel?.CurrentElement?.OnSelectLoadingTime ?? 0;

            if (tileLoadingTime > 0)
            {
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SHOW_ONSELECT_LOADING, new ViewEventArgs(tileViewModel.Tile, tileLoadingTime));
            }
        }
    }
}
