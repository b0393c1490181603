/*
 * Builds the element tree for a horizontally scrolling list preset: a vertical flex root holding a
 * clipped list area above a fixed-height strip for the scroll bar. The constructor fills the
 * layout fields declared by NListPresetBase, and the ScrollBar getter later creates the horizontal
 * bar on first read and places it inside that strip. Initialize must therefore run before the
 * getter, because the getter adds to ScrollBarArea. It also turns on MouseArrowEnabled when the
 * configured pointing mode matches one specific mode.
 */
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component.Extension;

namespace Tizen.TV.FLUX.Component.Extension
{
    internal class CNScrollViewH01 : NListPresetBase
    {
        /// <summary>
        /// CustomScrollView_H_01 Preset.
        /// </summary>
        public CNScrollViewH01()
        {
            Initialize();
        }

        private void Initialize()
        {
            // FlexV stacks the list and the scroll-bar strip vertically, and ItemGap 0 keeps the
            // strip directly under the list with no extra space.
            RootLayout = new Layout((LayoutTypes.FlexV));
            RootLayout.LayoutParam.ItemGap = 0;

            // Element ids follow the dotted hierarchy drawn in NListPresetBase; the nested braces
            // only mirror that nesting, and each child is registered under its own id.
            AddToElementTree("1", RootLayout, nameof(RootLayout));
            {
                // External View
                MainRoot = new ComponentBase
                {
                    LayoutParam =
                    {
                        WidthResizePolicy = ResizePolicyTypes.FillToParent,
                        HeightResizePolicy = ResizePolicyTypes.Wrap,
                    },
                };
                // MainRoot fills the parent's width but wraps its height, so the list row is only
                // as tall as its content.
                AddToElementTree("1-1", MainRoot, nameof(MainRoot));
                {
                    // Clipping to the bounding box hides list items that are scrolled outside
                    // ClipRoot.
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
                    UnitSizeHeight = 2  // 1 UnitSizeHeight for scrollbar + 1 for spacing
                };
                // A Fixed height policy makes the unit height set above the strip's real height,
                // rather than letting it wrap the bar added later.
                ScrollBarArea.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                ScrollBarArea.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                ScrollBarArea.LayoutParam.Align = Aligns.BottomCenter;
                AddToElementTree("1-2", ScrollBarArea, nameof(ScrollBarArea));
                {
                    // Added a scroll bar dynamically when necessary.
                }
            }

            // Only this pointing mode sets MouseArrowEnabled; in every other mode it keeps the
            // base default of false.
            if (Tizen.TV.UIFW.UIConfig.UIConfig.SupportPointingMode == Tizen.TV.UIFW.UIConfig.UIConfig.PointingMode.QuavilorCursor)
            {
                MouseArrowEnabled = true;
            }
        }

        /// <summary>
        /// Lazily creates the bar on first access and caches it in scrollBar, so later reads return
        /// the same instance. It is registered as "1-2-1" under ScrollBarArea ("1-2"), added as its
        /// child, and the strip is re-laid out at once so the new bar is measured. ScrollBarArea
        /// must already exist, which Initialize ensures.
        /// </summary>
        internal override ScrollBar ScrollBar {
            get {
                if(scrollBar == null)
                {
                    scrollBar = new ScrollBar("C_ScrollBarH_01")
                    {
                        EnablePropagateState = false,
                        UnitSizeHeight = 1,
                    };
                    scrollBar.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                    scrollBar.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                    AddToElementTree("1-2-1", scrollBar, nameof(ScrollBar));
                    ScrollBarArea.Add(scrollBar);
                    ScrollBarArea.UpdateLayout();
                }

                return scrollBar;
            }
        }
    }
}
