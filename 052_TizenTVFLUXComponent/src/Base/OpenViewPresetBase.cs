/*
 * Builds a scrolling view's element tree when constructed: a frame root, a clipping view area that
 * fills it, one horizontal and one vertical scroll bar, and four edge shadows that start hidden.
 * The shadows are shown or hidden only as a group, through ShowScrollShadow and HideScrollShadow.
 * MotionType and IsScrollBarAlwaysDisplayed are settings this class stores but never reads.
 * Destroy runs the base teardown and then clears every element reference.
 */
using System;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of an OpenView: a root ("1") holding the view area the content scrolls in ("1-1"), the horizontal
    /// and vertical scroll bars ("1-2", "1-3") and the scroll shadows at the four edges ("1-4" to "1-7").
    /// </summary>
    public class OpenViewPresetBase : PresetBase
    {
        internal Layout RootLayout = null;
        internal Layout viewArea = null;
        internal ScrollBar scrollBarH = null;
        internal ScrollBar scrollBarV = null;
        internal ImageBox scrollShadowTop = null;
        internal ImageBox scrollShadowBottom = null;
        internal ImageBox scrollShadowLeft = null;
        internal ImageBox scrollShadowRight = null;

        /// <summary>The motion of a scroll (none given: Undefined) and whether the scroll bars stay shown.</summary>
        internal MotionTypes MotionType = MotionTypes.Undefined;
        internal bool IsScrollBarAlwaysDisplayed = false;

        public OpenViewPresetBase() : base()
        {
            RootLayout = new Layout(LayoutTypes.Frame) { Name = "RootLayout" };
            AddToElementTree("1", RootLayout, "RootLayout");

            viewArea = new Layout(LayoutTypes.Frame) { Name = "ViewArea" };
            viewArea.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            viewArea.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            // Clipping the view area cuts off any content scrolled beyond its bounds.
            viewArea.ClippingMode = ClippingModeType.ClipToBoundingBox;
            AddToElementTree("1-1", viewArea, "ViewArea");

            scrollBarH = new ScrollBar() { Name = "ScrollBarH" };
            AddToElementTree("1-2", scrollBarH, "ScrollBarH");
            scrollBarV = new ScrollBar() { Name = "ScrollBarV" };
            AddToElementTree("1-3", scrollBarV, "ScrollBarV");

            scrollShadowTop = CreateScrollShadow("ScrollShadowTop", "1-4");
            scrollShadowBottom = CreateScrollShadow("ScrollShadowBottom", "1-5");
            scrollShadowLeft = CreateScrollShadow("ScrollShadowLeft", "1-6");
            scrollShadowRight = CreateScrollShadow("ScrollShadowRight", "1-7");
        }

        /// <summary>
        /// Makes one shadow image and hides it before it joins the tree. It is registered under the
        /// given id, and the name is reused as the element name. A shadow therefore stays hidden
        /// until ShowScrollShadow runs.
        /// </summary>
        private ImageBox CreateScrollShadow(string name, string id)
        {
            var shadow = new ImageBox() { Name = name };
            shadow.Hide();
            AddToElementTree(id, shadow, name);
            return shadow;
        }

        /// <summary>Shows or hides the four scroll shadows.</summary>
        internal void ShowScrollShadow()
        {
            scrollShadowTop?.Show();
            scrollShadowBottom?.Show();
            scrollShadowLeft?.Show();
            scrollShadowRight?.Show();
        }

        /// <summary>
        /// Each call here and in ShowScrollShadow is null-conditional, so once Destroy has cleared
        /// the fields both methods do nothing.
        /// </summary>
        internal void HideScrollShadow()
        {
            scrollShadowTop?.Hide();
            scrollShadowBottom?.Hide();
            scrollShadowLeft?.Hide();
            scrollShadowRight?.Hide();
        }

        internal override void Destroy()
        {
            base.Destroy();
            RootLayout = null;
            viewArea = null;
            scrollBarH = null;
            scrollBarV = null;
            scrollShadowTop = null;
            scrollShadowBottom = null;
            scrollShadowLeft = null;
            scrollShadowRight = null;
        }
    }
}
