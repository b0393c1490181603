/*
 * Builds a list's element tree when constructed: a frame root that clips its children to its own
 * bounds, with a scrollable list inside it that fills it, so list content scrolled past the
 * frame's edges is cut off. Destroy runs the base teardown first and then drops both references.
 */
using System;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of a list: a root ("1") that clips ("ClipRoot") holding the scrolling list ("1-1", named "List").
    /// </summary>
    public class ListBasePresetBase : PresetBase
    {
        internal Layout ClipRoot = null;
        internal ScrollableBase List = null;

        public ListBasePresetBase() : base()
        {
            ClipRoot = new Layout(LayoutTypes.Frame) { Name = "ClipRoot" };
            ClipRoot.ClippingMode = ClippingModeType.ClipToBoundingBox;
            AddToElementTree("1", ClipRoot, "ClipRoot");

            List = new ScrollableBase() { Name = "List" };
            List.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            List.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            AddToElementTree("1-1", List, "List");
        }

        internal override void Destroy()
        {
            base.Destroy();
            ClipRoot = null;
            List = null;
        }
    }
}
