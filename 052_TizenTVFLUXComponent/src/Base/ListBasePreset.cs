using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of the lists: a root layout filling the component, a clipping area in it, and the scrollable list
    /// of the items in the clipping area.
    /// </summary>
    public class ListBasePreset : PresetBase
    {
        /// <summary>The area the list is shown in (its clipping makes the items outside it not drawn).</summary>
        internal Layout ClipRoot;

        /// <summary>The scrollable list of the items.</summary>
        internal ScrollableBase List;

        public ListBasePreset()
        {
            // UI tree
            // 1: RootLayout (Frame)
            // 1-1 : ClipRoot (Frame)
            // 1-1-1 : List (ScrollableBase)
            var rootLayout = new Layout(LayoutTypes.Frame);
            rootLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            rootLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            AddToElementTree("1", rootLayout, "RootLayout");

            ClipRoot = new Layout(LayoutTypes.Frame)
            {
                ClippingMode = ClippingModeType.ClipToBoundingBox
            };
            ClipRoot.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            ClipRoot.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            AddToElementTree("1-1", ClipRoot, "ClipRoot");

            List = new ScrollableBase();
            List.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            List.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            AddToElementTree("1-1-1", List, "List");
        }
    }
}
