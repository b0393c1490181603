/*
 * Keeps one background layout per layer view model inside the shared background scroll view,
 * growing or shrinking that list to match the layer count; the view models themselves are only
 * counted, not read. An optional dim layout fills the window height left below the stacked layers.
 * UpdateLayerBackground creates the indexes that UpdateBackgroundScrollType later fills in. Each
 * layer's height and scroll type, set there, feed both the dim sizing and the "fit" rule for the
 * next layer. Destroy disposes the dim layout and every layer layout.
 */
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using static Tizen.TV.FLUX.Component.ScrollView;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class OffsetScrollBackground : BaseBackground
    {
        /// <summary>
        /// The background layer which is provided from the home app, not the system app's. The layers in the list below are at the top.
        /// </summary>
        private List<ContentLayerBackgroundLayout> layerBackgroundList = new List<ContentLayerBackgroundLayout>();

        /// <summary>
        /// Only present while dimming is on and the layers leave room; SetDim builds it when it is
        /// null and reuses it otherwise.
        /// </summary>
        protected Layout dimLayout = null;

        public OffsetScrollBackground(BaseScrollView scrollView) : base(scrollView)
        {
        }

        public override void OnHighContrastChanged()
        {
        }

        private void SetBottomLayerBgColor()
        {
        }

        public void SetLayerBGColor(bool focused , int index)
        {
        }


        /// <summary>
        /// Negative indexes and indexes at or past the count both return null, so callers must
        /// handle a missing layer.
        /// </summary>
        public override Layout GetBackgroundLayer(int index)
        {
            if (layerBackgroundList.Count > index && index >= 0)
            {
                return layerBackgroundList[index];
            }
            return null;
        }

        public override void Destroy()
        {
            // The list is cleared after disposal, so later index lookups return null and GetCount
            // returns -1.
            EraseUtil.DisposeAndErase(ref dimLayout);
            foreach (ContentLayerBackgroundLayout layerLayout in layerBackgroundList)
            {
                layerLayout.Dispose();
            }
            layerBackgroundList.Clear();
        }

        public override void UpdateLayerBackground(IReadOnlyList<TileViewModel> layerList, bool isDim = false)
        {
            // A null or empty list returns before any change, so it neither removes layers nor
            // clears the dim layout.
            if ((layerList?.Count ?? 0) == 0)
            {
                return;
            }

            // The dim layout is dropped first so that SetDim at the end rebuilds it against the
            // new layer count.
            EraseUtil.DisposeAndErase(ref dimLayout);

            if (layerList.Count > layerBackgroundList.Count)
            {
                // Only missing indexes are created, for example 2 existing and 4 requested builds
                // indexes 2 and 3, leaving existing layouts and their scroll settings as they are.
                for (int i = layerBackgroundList.Count; i < layerList.Count; i++)
                {
                    ContentLayerBackgroundLayout newLayerBGLayout = new ContentLayerBackgroundLayout();
                    layerBackgroundList.Insert(i, newLayerBGLayout);
                    bgScrollView.GetScrollView().Add(newLayerBGLayout);
                    SetLayerBGColor(true,i);

                    // Each new layout goes beneath the scroll view's existing children, which
                    // keeps it behind the content drawn there.
                    newLayerBGLayout.LowerToBottom();
                }
            }
            else if(layerList.Count < layerBackgroundList.Count)
            {
                // Walking from the end keeps RemoveAt from shifting indexes still to be visited,
                // for example 5 existing and 3 requested removes index 4 and then 3.
                for (int i = layerBackgroundList.Count - 1; i >= layerList.Count; i--)
                {
                    ContentLayerBackgroundLayout layerBGLayout = layerBackgroundList[i];
                    bgScrollView.GetScrollView().Remove(layerBGLayout);

                    EraseUtil.DisposeAndErase(ref layerBGLayout);

                     layerBackgroundList.RemoveAt(i);
                }
            }

            SetDim(isDim);
            FSLogger.InfoC("LayerCount : %d1", layerBackgroundList.Count);
        }

        /// <summary>
        /// Adds LayerHeight in list order and stops at WINDOW_UNIT_HEIGHT once the sum reaches it,
        /// so the result never exceeds the window; layers whose height was never set count as 0.
        /// </summary>
        private int LayersUnitHeight()
        {
            int unitHeight = 0;
            for (int i = 0; i < layerBackgroundList.Count; i++)
            {
                unitHeight += layerBackgroundList[i].LayerHeight;

                if (unitHeight >= VPGUIConfig.WINDOW_UNIT_HEIGHT)
                {
                    return VPGUIConfig.WINDOW_UNIT_HEIGHT;
                }
            }
            return unitHeight;
        }
        public override void SetDim(bool isDim)
        {
            if (isDim)
            {
                // When the layers already cover the window there is no space left to dim, so any
                // dim layout is removed.
                if (LayersUnitHeight() >= VPGUIConfig.WINDOW_UNIT_HEIGHT)
                {
                    EraseUtil.DisposeAndErase(ref dimLayout);
                    return;
                }

                if (dimLayout == null)
                {
                    dimLayout = new Layout(LayoutTypes.Frame)
                    {
                        ThemeBackgroundColorChip = "CC_Dim50",
                    };
                    dimLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                    dimLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;

                    bgScrollView.GetScrollView().Add(dimLayout);
                }

                // Set on every call, including reuse, so the dim layout never takes touch or
                // gesture input from views above it.
                dimLayout.DispatchTouchEvents = false;
                dimLayout.DispatchGestureEvents = false;

                // The dim layout covers the height the layers leave, for example heights 300 and
                // 200 give WINDOW_UNIT_HEIGHT minus 500 units.
                dimLayout.UnitSizeHeight = VPGUIConfig.WINDOW_UNIT_HEIGHT - LayersUnitHeight();
                dimLayout.LowerToBottom();
                dimLayout.UpdateLayout();
            }
            else
            {
                EraseUtil.DisposeAndErase(ref dimLayout);
            }
        }

        /// <summary>
        /// Updates the background scroll type. This function allows us to set a different scroll type and offset for each of the backgrounds.
        /// </summary>
        /// <param name="bgIndex">Index of the layer background.</param>
        /// <param name="layerHeight">Height of the layer in unit.</param>
        /// <param name="scrollType">Type of the scroll.</param>
        /// <param name="scrollOffset">The scroll offset.</param>
        public override void UpdateBackgroundScrollType(int bgIndex, int layerHeight, string scrollType, float scrollOffset)
        {
            // Indexes past the end are ignored here, and negative indexes are filtered out by the
            // null check below.
            if(layerBackgroundList.Count <= bgIndex)
            {
                return;
            }

            var bgView = (bgIndex >= 0) ? layerBackgroundList[bgIndex] : null;
            if (bgView != null)
            {
                // The height is stored before the switch, so unknown scroll type strings still
                // update the height used by SetDim and by a following "fit" layer.
                bgView.LayerHeight = layerHeight;
				FSLogger.DebugC("layerHeight = %d1, layerScrollType = %s1", layerHeight, scrollType);
                switch (scrollType)
                {
                    case "offset":
                        SetScrollType(bgView, ScrollItemLayout.ScrollTypes.Offset, scrollOffset);
                        break;
                    case "top":
                        SetScrollType(bgView, ScrollItemLayout.ScrollTypes.Top, 0);
                        break;
                    case "bottom":
                        SetScrollType(bgView, ScrollItemLayout.ScrollTypes.Bottom, 0);
                        break;
                    case "fit":
                        // Fit only inherits from the previous layer when the index is above 0.
                        // Otherwise the layer keeps whatever scroll type and offset it already
                        // has.
                        if (bgIndex > 0)
                        {
                            var prevBGView = layerBackgroundList[bgIndex - 1];
                            if (prevBGView != null)
                            {
                                // This reads the previous layer's current settings, so layers must
                                // be updated in ascending index order for "fit" to chain
                                // correctly.
                                switch (prevBGView.ScrollType)
                                {
                                    case ScrollItemLayout.ScrollTypes.Top:
                                        SetScrollType(bgView, ScrollItemLayout.ScrollTypes.Top, 0);
                                        break;
                                    case ScrollItemLayout.ScrollTypes.Bottom:
                                        SetScrollType(bgView, ScrollItemLayout.ScrollTypes.Bottom, 0);
                                        break;
                                    case ScrollItemLayout.ScrollTypes.Offset:
                                        // The new offset starts where the previous layer ends, for
                                        // example offset 32 plus height 400 gives 432.
                                        var offset = (prevBGView.UnitOffset?.Height ?? 0) + prevBGView.LayerHeight;
                                        // A layer that would reach past the window bottom is
                                        // pinned to the bottom instead of being offset.
                                        if (offset + layerHeight >= VPGUIConfig.WINDOW_UNIT_HEIGHT)
                                        {
                                            SetScrollType(bgView, ScrollItemLayout.ScrollTypes.Bottom, 0);
                                        }
                                        else
                                        {
                                            SetScrollType(bgView, ScrollItemLayout.ScrollTypes.Offset, offset);
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Changes the layout only when the type or offset differs, and re-lays it out once for
        /// either change; a missing UnitOffset counts as offset 0.
        /// </summary>
        private void SetScrollType(ContentLayerBackgroundLayout bgView, ScrollItemLayout.ScrollTypes scrollType, float offset)
        {
            if (bgView == null)
            {
                return;
            }

            bool changed = false;
            if (bgView.ScrollType != scrollType)
            {
                bgView.ScrollType = scrollType;
                changed = true;
            }
			FSLogger.DebugC("bgView.ScrollType = %s1 UnitOffset.Height  = %f1", FSLogger.GetEnumName(bgView.ScrollType), bgView.UnitOffset?.Height ?? 0);
            // Compares floats exactly, so any different offset value, however small the
            // difference, triggers an update.
            if ((bgView.UnitOffset?.Height ?? 0) != offset)
            {
                bgView.UnitOffset = new Vector2(0, offset);
                changed = true;
            }
            if (changed)
            {
                bgView.UpdateLayout();
            }
        }

        /// <summary>
        /// Returns the layout's index in the layer list, or -1 for views of another type or layouts
        /// this background does not own.
        /// </summary>
        public override int GetCount(View view)
        {
            if (view is ContentLayerBackgroundLayout contentLayerBackgroundLayout)
            {
                if (layerBackgroundList.Contains(contentLayerBackgroundLayout))
                {
                    return layerBackgroundList.IndexOf(contentLayerBackgroundLayout);
                }
            }

            return -1;
        }

    }
    /// <summary>
        /// The content layer background frame.
        /// </summary>
        public class ContentLayerBackgroundLayout : ScrollItemLayout
        {
            /// <summary>
            /// Gets or sets the child layout.
            /// </summary>
            /// <value>
            /// The child layout.
            /// </value>
            public Layout ChildLayout { get; set; } = null;

            /// <summary>
            /// Gets or sets the height of the layer.
            /// </summary>
            /// <value>
            /// The height of the layer.
            /// </value>
            public int LayerHeight { get; set; } = 0;
            /// <summary>
            /// Initializes a new instance of the <see cref="ContentLayerBackgroundLayout"/> class.
            /// </summary>
            public ContentLayerBackgroundLayout() : base(LayoutTypes.Frame)
            {
                // New layers start as Offset at 32 units with the default unit height, while
                // LayerHeight stays 0 until UpdateBackgroundScrollType sets it.
                LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                ScrollType = ScrollTypes.Offset;
                UnitOffset = new Vector2(0, 32);
                Name = "contentLayerBackgroundFrame";
                UnitSizeHeight = VPGUIConfig.DEFAULT_LAYER_HEIGHT;
                ThemeBackgroundColorChip = "CC_BG200";
            }
        

            /// <summary>
            /// Part of the Dispose pattern.
            /// </summary>
            /// <param name="type"><see cref="DisposeTypes"/>.</param>
            protected override void Dispose(DisposeTypes type)
            {
                // Repeated dispose calls return here, so the base dispose runs at most once.
                if (Disposed)
                {
                    return;
                }

                if (type == DisposeTypes.Explicit)
                {
                    // Explicit disposal only drops the reference to the child layout and leaves
                    // disposing the child itself to whoever owns it.
                    ChildLayout = null;
                }

                base.Dispose(type);
            }
        }
}
