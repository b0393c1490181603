/*
 * Provides the list layer view for the "topbanner" layer type, and the static Alloc builds one
 * from the view model. CreateLayerView extends the base setup with a full-width background layout
 * holding a bouncing FSNList whose height is StyleData.LayerHeight. It wires the list's click,
 * list and key events to the inherited handlers and adds the background to parentLayout.
 * SetLayerProperty resyncs that height when the style changes. The remaining overrides forward to
 * NListBaseLayerView, with OnInsertTile passing false for precreation.
 */
using Tizen.NUI;
using Tizen.TV.FLUX.Component;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component.Extension;
using Tizen.TV.Service.CoBA.Common;
using Newtonsoft.Json.Linq;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class TopNBannerLayerView : NListBaseLayerView
    {
        /// <summary>
        /// Value returned by GetLayerType.
        /// </summary>
        public static readonly string TYPE = "topbanner";

        protected override bool UpdateItemsByRotation
        {
            get => true;
        }

        public TopNBannerLayerView(MultiLayerViewModel vm) : base(vm)
        {
            // The tag combines the view name with Serial.
            tag = "TopNBannerLayerView_" + Serial.ToString();
        }

        public new static LayerView Alloc(MultiLayerViewModel vm, Description description)
        {
            FSLogger.DebugC("Alloc");
            return new TopNBannerLayerView(vm);
        }

        protected override void CreateLayerView()
        {
            using (new CheckTime("Create TopBannerLayerView"))
            {
                // parentLayout and bridge, used below, are inherited members, so the base setup
                // runs first.
                base.CreateLayerView();

                layerBg = new Layout(LayoutTypes.Linear)
                {
                    Name = "layerBg"
                };
                layerBg.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                layerBg.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;

                // Full-content layers start at x 0; other layers are indented by
                // SIDEBAR_FOLDED_WIDTH.
                layerBg.LayoutParam.Padding.Left = StyleData.FullContent ? 0 : VPGUIConfig.SIDEBAR_FOLDED_WIDTH;
                layerBg.LayoutParam.Padding.Right = 0;

                //No padding, No align.. only layout for content position.
                layerBg.LayoutParam.Padding.Top = 0;
                layerBg.LayoutParam.Padding.Bottom = 0;
                layerBg.LayoutParam.ItemGap = 0;

                // Bounce loop mode; its height comes from LayerHeight, and SetLayerProperty keeps
                // it in sync later.
                baseList = new FSNList(bridge, NList.LoopMode.Bounce)
                {
                    Name = LogTag + ".bannerlist",
                    UnitSizeHeight = StyleData.LayerHeight,
                };
                baseList.ExpandingClippingArea.ExpandingType = "Fixed"; // for perfromance : reduce target to ClippingProcessor
                baseList.ExpandingClippingArea.ClippingUnitArea = new Extents(0, 0, 0, 100);// for performance remove after clipping value.
                // add eventHandler
                baseList.ItemClickEvent += OnItemClickEvent;
                baseList.ListEvent += OnListEvent;
                baseList.KeyEvent += OnKeyEvent;
                // List Item Gap
                baseList.GroupUnitGap = 0;
                baseList.ColumnUnitGap = 0;
                baseList.TitleUnitGap = 0;
                baseList.IsItemForFastScroll = true;
                // A scale of 1.0 keeps the focused banner at its normal size.
                baseList.ItemFocusScaleValue = 1.0f;
                baseList.EnableMouseArrow = false;
                baseList.Padding = new Extents(0, 0, 0, 0);

                baseList.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                // Layout runs inner to outer (list, then layerBg, then parentLayout), so each
                // wrapping parent measures children that are already sized.
                baseList.UpdateLayout();

                layerBg.Add(baseList);
                parentLayout.Add(layerBg);

                layerBg.UpdateLayout();

                // The visibility tracker is created once the list is in the view hierarchy.
                baseList.CreateListVisibilityTracker();

                parentLayout.UpdateLayout();
            }
        }

        public override void SetLayerProperty(Tile parentTile)
        {
            base.SetLayerProperty(parentTile);

            // Relayout happens only on a real height change; the list is laid out before layerBg
            // so the background measures the new list height.
            if (baseList.UnitSizeHeight != StyleData.LayerHeight)
            {
                baseList.UnitSizeHeight = StyleData.LayerHeight;
                layerBg.UnitSizeHeight = StyleData.LayerHeight;
                baseList.UpdateLayout();
                layerBg.UpdateLayout();
            }
        }

        internal override string GetLayerType()
        {
            return TYPE;
        }

        public override void ResetViews(bool needDefaultFocus = true, TileViewModel defaultFocus = null, bool withControlBridge = false)
        {
            base.ResetViews(needDefaultFocus, defaultFocus, withControlBridge);
        }

        protected override void OnInsertTile(int groupIndex, int itemIndex, TileViewModel tile, bool isPrecreation = false)
        {
            // The incoming isPrecreation value is ignored, and the base always receives false.
            base.OnInsertTile(groupIndex, itemIndex, tile, false);
        }

        protected override void OnRemoveItem(int groupIndex, int itemIndex)
        {
            base.OnRemoveItem(groupIndex, itemIndex);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        internal override void ListFocusChange(int groupIndex, int itemIndex)
        {
            base.ListFocusChange(groupIndex, itemIndex);
        }
    }
}
