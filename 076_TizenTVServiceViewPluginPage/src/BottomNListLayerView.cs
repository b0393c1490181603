/*
 * Shows a single-row list pinned to the bottom-left of the layer, with a fixed height of
 * StyleData.LayerHeight. The list's unit width is recomputed from the item count in group 0
 * whenever tiles are inserted or removed or the views are reset. When the layer is dimmed, the dim
 * layout is stretched to the window unit height.
 */
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Service.ViewPlugin.Page
{        
    internal class BottomNListLayerView : NListBaseLayerView
    {
        public static readonly string TYPE = "bottomlist";
        /// <summary>
        /// Extra width added to every computed list width. The initial width is therefore 9 + 12 =
        /// 21 units.
        /// </summary>
        private readonly int defaultListWidth = 12;
        private static UnitSize itemSize = new UnitSize(9, 9);

        public BottomNListLayerView(MultiLayerViewModel vm) : base(vm)
        {
            tag = "BottomNList_" + Serial;
        }

        public static LayerView Alloc(MultiLayerViewModel vm, Description description)
        {
            FSLogger.DebugC("Alloc");
            return new BottomNListLayerView(vm);
        }

        public override void CreateViews(object parent)
        {
            base.CreateViews(parent);

            layerBg = new Layout(Tizen.TV.FLUX.Component.LayoutTypes.Absolute)
            {
                Name = "layerBg",
            };
            layerBg.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            layerBg.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            layerBg.UnitSizeHeight = StyleData.LayerHeight;
            layerBg.LayoutParam.Align = Aligns.BottomLeft;

            // Indents the list 10 units from the left edge of the layer.
            layerBg.LayoutParam.Padding.Left = 10;

            baseList = new FSNList(bridge)
            {
                Name = LogTag + ".bottomlist",
                UnitSize = new UnitSize(itemSize.Width + defaultListWidth, itemSize.Height),
                IsItemForFastScroll = true,
                GroupUnitGap = 0,
                ColumnUnitGap = StyleData.ItemGap,
            };
            // The focus is not fixed, so it moves across the items instead of the list scrolling
            // under a fixed focus position.
            bridge.ListInfo.FixedFocus = false;
            baseList.ItemFocusScaleValue = StyleData.FocusedScale;
            baseList.ExpandingClippingArea = new Tizen.TV.FLUX.Component.Extension.ClippingArea()
            {
                ExpandingType = "Fixed",
                ClippingUnitArea = new Tizen.NUI.Extents(0, 0, (ushort)16 / 2, (ushort)16 / 2),
            };
            baseList.ItemClickEvent += OnItemClickEvent;
            baseList.ListEvent += OnListEvent;
            baseList.KeyEvent += OnKeyEvent;
            
            
            layerBg.UpdateLayout();

            layerBg.Add(baseList);
            parentLayout.Add(layerBg);

            baseList.CreateListVisibilityTracker(); 
        }

        protected override void OnInsertTile(int groupIndex, int itemIndex, TileViewModel tile, bool isPrecreation = false)
        {
            base.OnInsertTile(groupIndex, itemIndex, tile);
            UpdateListUnitWidht();
        }

        protected override void OnRemoveItem(int groupIndex, int itemIndex)
        {
            base.OnRemoveItem(groupIndex, itemIndex);
            UpdateListUnitWidht();
        }

        public override void ResetViews(bool needDefaultFocus = true, TileViewModel defaultFocus = null, bool withControlBridge = false)
        {
            base.ResetViews(needDefaultFocus, defaultFocus, withControlBridge);
            UpdateListUnitWidht();
        }

        /// <summary>
        /// Width is item width times count, plus one gap between each pair of items, plus
        /// defaultListWidth. With 3 items and a gap of 1, that gives 9 × 3 + 1 × 2 + 12 = 41 units.
        /// With 0 items the width is left unchanged, but the layer is still laid out again.
        /// </summary>
        private void UpdateListUnitWidht()
        {
            // Only group 0 is counted, so any other groups do not affect the width.
            int count = bridge.GetItemCount(0);
            FSLogger.InfoC("BottomLayer ItemCount : %d1", count);
            if (count > 0)
            {
                int listWidth = itemSize.Width * count + StyleData.ItemGap * (count - 1);

                
                baseList.UnitSize = new UnitSize(listWidth + defaultListWidth, itemSize.Height);
            }
            layerBg.UpdateLayout();
        }

        internal override string GetLayerType()
        {
            return TYPE;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        internal override void SetDim(bool isDim)
        {
            base.SetDim(isDim);

            if (isDim == true && dimLayout != null)
            {
                // Only when dimming, and only if the base class created dimLayout, is its height
                // set to the full window unit height.
                dimLayout.UnitSizeHeight = VPGUIConfig.WINDOW_UNIT_HEIGHT;
                dimLayout.UpdateLayout();
            }
        }
    }
} // Tizen.TV.Service.ViewPlugin.Page
