/*
 * Builds the element tree for a vertically scrolling list preset: a horizontal flex root with the
 * clipped list area on the left and a fixed-width strip for the scroll bar beside it. The
 * constructor fills the layout fields of NListPresetBase, and the ScrollBar getter later creates
 * the vertical bar on first read and adds it to that strip. Initialize must therefore run before
 * the getter. Unlike the horizontal preset, it never sets MouseArrowEnabled, so that field stays
 * false.
 */
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component.Extension;

namespace Tizen.TV.FLUX.Component.Extension
{
    internal class CNScrollViewV01 : NListPresetBase
    {
        /// <summary>
        /// CustomScrollView_V_01 Preset.
        /// </summary>
        public CNScrollViewV01()
        {
            Initialize();
        }

        private void Initialize()
        {
            // FlexH places the list and the bar strip side by side with no gap. This preset also
            // uses the ShownOnly rearrange rule, which the horizontal preset does not set.
            RootLayout = new Layout((LayoutTypes.FlexH));
            RootLayout.LayoutParam.Rearrange = RearrangeRules.ShownOnly;
            RootLayout.LayoutParam.ItemGap = 0;

            AddToElementTree("1", RootLayout, nameof(RootLayout));
            {
                // External View
                MainRoot = new ComponentBase
                {
                    LayoutParam =
                    {
                        WidthResizePolicy = ResizePolicyTypes.Wrap,
                        HeightResizePolicy = ResizePolicyTypes.FillToParent,
                    },
                };
                // MainRoot wraps its width and fills the parent's height, so the list column is
                // only as wide as its content.
                AddToElementTree("1-1", MainRoot, nameof(MainRoot));
                {
                    // Clipping to the bounding box hides items scrolled outside ClipRoot.
                    ClipRoot = new ComponentBase()
                    {
                        ClippingMode = ClippingModeType.ClipToBoundingBox
                    };
                    AddToElementTree("1-1-1", ClipRoot, nameof(ClipRoot));
                    {
                        ListArea = new ComponentBase();
                        AddToElementTree("1-1-1-1", ListArea, nameof(ListArea));
                    }
                }

                ScrollBarArea = new Layout((LayoutTypes.Linear))
                {
                    UnitSizeWidth = 3   // 1 UnitSizeWidth for scrollbar + 2 for spacing
                };
                // A Fixed width policy makes the unit width set above the strip's real width.
                // Top-center alignment keeps the bar at the top of the strip's height.
                ScrollBarArea.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
                ScrollBarArea.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                ScrollBarArea.LayoutParam.Align = Aligns.TopCenter;
                AddToElementTree("1-2", ScrollBarArea, nameof(ScrollBarArea));
                {
                    // Added a scroll bar dynamically when necessary.
                }
            }
        }

        /// <summary>
        /// Creates the vertical bar once and caches it in scrollBar. It fills the strip's height
        /// and is one unit wide. It is registered as "1-2-1", added to ScrollBarArea, and the strip
        /// is re-laid out immediately so the bar gets its size.
        /// </summary>
        internal override ScrollBar ScrollBar {
            get {
                if(scrollBar == null)
                {
                    scrollBar = new ScrollBar("C_ScrollBarV_01")
                    {
                        EnablePropagateState = false,
                        UnitSizeWidth = 1,
                    };
                    scrollBar.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
                    scrollBar.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                    AddToElementTree("1-2-1", scrollBar, nameof(ScrollBar));
                    ScrollBarArea.Add(scrollBar);
                    ScrollBarArea.UpdateLayout();
                }

                return scrollBar;
            }
        }
    }
}
