/*
 * Sizes and places a clip-root view so that its bounding-box clip reaches past the root component,
 * and shifts a view-area child the opposite way so that content keeps its place while the visible
 * region grows. A caller sets ExpandingType, and for "Fixed" also ClippingUnitArea, whose pixel
 * margins are computed once in the setter. The caller then calls one of the two UpdateClippingArea
 * overloads. The four-argument overload also offsets by a view root's position and the
 * three-argument one does not. Each mode computes a position and size and hands them to
 * ExpandClippingArea, which writes them and turns clipping on.
 */
using System;
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component.Extension
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ClippingArea
    {
        /// <summary>
        /// Last Clipping Expanding Type
        /// "Fixed"                ==> Set Fixed Area
        /// "ScreenArea"           ==> ScreenArea(1920 x screen height = no more scrolling area)
        /// "UIArea"               ==> UIArea(1920 - (left/right Margin) x screen height)
        /// "ScreenAreaRightOnly"  ==> From Absolute positon X to the right(screen width - absolute positonX x screen height)
        /// </summary>
        public string ExpandingType { get; set; } = null;
        /// <summary>
        /// Fixed clipping area
        /// </summary>
        private Extents clippingUnitArea = null;
        /// <summary>
        /// Pixel copy of ClippingUnitArea; only the ClippingUnitArea setter changes it. Every mode
        /// adds its Top and Bottom to the clip height, so unless a unit area has been set those
        /// margins are zero and the height equals the root's height.
        /// </summary>
        private Extents clippingPixelArea = new Extents(0, 0, 0, 0);

        /// <summary>
        /// Fixed Clipping Area in Unit
        /// </summary>
        public Extents ClippingUnitArea
        {
            get
            {
                return clippingUnitArea;
            }
            set
            {
                clippingUnitArea = value;

                if(clippingUnitArea != null)
                {
                    // Each unit value goes through DisplayMetrics.UnitToPixel and is cast to
                    // ushort to fit the Extents fields. The values are written into the existing
                    // Extents object rather than a new one.
                    clippingPixelArea.Start = (ushort)DisplayMetrics.Instance.UnitToPixel(clippingUnitArea.Start);
                    clippingPixelArea.End = (ushort)DisplayMetrics.Instance.UnitToPixel(clippingUnitArea.End);
                    clippingPixelArea.Top = (ushort)DisplayMetrics.Instance.UnitToPixel(clippingUnitArea.Top);
                    clippingPixelArea.Bottom = (ushort)DisplayMetrics.Instance.UnitToPixel(clippingUnitArea.Bottom);
                }
                else
                {
                    // Resetting to zeros keeps a cleared area from adding stale margins to the
                    // offsets and heights computed later.
                    clippingPixelArea = new Extents(0, 0, 0, 0);
                }
            }
        }
        
        /// <summary>
        /// Chooses the mode by exact, case-sensitive string comparison. A non-empty value that
        /// matches none of the four names leaves clipRoot untouched. Null or empty only disables
        /// clipping and keeps clipRoot's current position and size.
        /// </summary>
        internal void UpdateClippingArea(ComponentBase root, ComponentBase viewRoot, ComponentBase clipRoot, ComponentBase viewArea)
        {
            if(string.IsNullOrEmpty(ExpandingType))
            {
                FluxExLogger.DebugP("ExpandingType is null -> Disabled", 9999999, 9999999, 9999999, 9999999, 9999999);
                clipRoot.ClippingMode = ClippingModeType.Disabled;
            }
            else if(ExpandingType.Equals("Fixed"))
            {
                ExpandClippingFixedArea(root, viewRoot, clipRoot, viewArea);
            }
            else if(ExpandingType.Equals("ScreenArea"))
            {
                ExpandClippingScreenArea(root, viewRoot, clipRoot, viewArea);
            }
            else if(ExpandingType.Equals("UIArea"))
            {
                ExpandClippingUIArea(root, viewRoot, clipRoot, viewArea);
            }
            else if(ExpandingType.Equals("ScreenAreaRightOnly"))
            {
                ExpandClippingScreenAreaRightOnly(root, viewRoot, clipRoot, viewArea);
            }
        }

        private void ExpandClippingFixedArea(ComponentBase root, ComponentBase viewRoot, ComponentBase clipRoot, ComponentBase viewArea)
        {
            // Without a unit area the clip is turned off and clipRoot is sized to match root; its
            // position is left as it was.
            if(ClippingUnitArea == null)
            {
                FluxExLogger.DebugP("ClippingUnitArea is null", 9999999, 9999999, 9999999, 9999999, 9999999);
                clipRoot.ClippingMode = ClippingModeType.Disabled;
                clipRoot.SizeWidth = root.SizeWidth;
                clipRoot.SizeHeight = root.SizeHeight;
            }
            else
            {
                // The horizontal offset uses the End margin when the root is RTL and the Start
                // margin otherwise. The width always adds both margins, so only the offset depends
                // on direction.
                ushort Pos = root.UIDirection == UIDirection.RTL ? clippingPixelArea.End : clippingPixelArea.Start;
                // Example: Start 20 px and viewRoot.PositionX 100 give posX = -20 - 100 = -120.
                float posX = -Pos - viewRoot?.PositionX ?? 0;
                float posY = -clippingPixelArea.Top - viewRoot?.PositionY ?? 0;
                // Example: root width 800 with Start 20 and End 30 gives a clip width of 850.
                float sizeW = root.SizeWidth + clippingPixelArea.Start + clippingPixelArea.End;
                float sizeH = root.SizeHeight + clippingPixelArea.Top + clippingPixelArea.Bottom;

                ExpandClippingArea(clipRoot, viewArea, posX, posY, sizeW, sizeH);
            }
        }

        private void ExpandClippingScreenArea(ComponentBase root, ComponentBase viewRoot, ComponentBase clipRoot, ComponentBase viewArea)
        {
            // Sums positions up the parent chain from the view root, or from root when there is
            // none. Negating that sum shifts clipRoot left by the whole accumulated offset.
            GetAbsolutePosition(viewRoot != null ? viewRoot : root, out int absX, out int absY);

            float posX = -absX;
            // Vertical placement and height follow the Fixed rules; only the horizontal extent
            // changes in this mode.
            float posY = -clippingPixelArea.Top - viewRoot?.PositionY ?? 0;

            // The width is the full PolicyManager UI area width converted to pixels, no matter how
            // wide the root is.
            float sizeW = DisplayMetrics.Instance.UnitToPixel(PolicyManager.Instance.UIAreaUnitSize.Width);
            float sizeH = root.SizeHeight + clippingPixelArea.Top + clippingPixelArea.Bottom;

            ExpandClippingArea(clipRoot, viewArea, posX, posY, sizeW, sizeH);
        }

        private void ExpandClippingUIArea(ComponentBase root, ComponentBase viewRoot, ComponentBase clipRoot, ComponentBase viewArea)
        {
            GetAbsolutePosition(viewRoot != null ? viewRoot : root, out int absX, out int absY);

            // Margin.X is added back to the offset, and the width subtracts both Margin.X and
            // Margin.Y. Example: a 1920 px area with margins of 80 and 80 gives posX = -absX + 80
            // and a width of 1760.
            float posX = -absX + PolicyManager.Instance.Margin.X;
            float posY = -clippingPixelArea.Top - viewRoot?.PositionY ?? 0;

            //  Left     Right    TotalScreen
            // __|----------|__
            //   |    UI    |
            //   |---Area---|
            //   |          |
            float sizeW = DisplayMetrics.Instance.UnitToPixel(PolicyManager.Instance.UIAreaUnitSize.Width) - (PolicyManager.Instance.Margin.X + PolicyManager.Instance.Margin.Y);
            float sizeH = root.SizeHeight + clippingPixelArea.Top + clippingPixelArea.Bottom;

            ExpandClippingArea(clipRoot, viewArea, posX, posY, sizeW, sizeH);
        }
        private void ExpandClippingScreenAreaRightOnly(ComponentBase root, ComponentBase viewRoot, ComponentBase clipRoot, ComponentBase viewArea)
        {
            // This mode measures root, not viewRoot, and only cancels viewRoot's own PositionX.
            // The width then runs from root's absolute X to the right edge; for example absX 300
            // in a 1920 px area gives 1620.
            GetAbsolutePosition(root, out int absX, out int absY);
            float posX = viewRoot != null ? -viewRoot.PositionX : 0;
            float posY = -clippingPixelArea.Top - viewRoot?.PositionY ?? 0;
            //  Left     Right    TotalScreen
            // __|----------|__
            //   |    UI    |
            //   |---Root---|
            //   |          |
            float sizeW = DisplayMetrics.Instance.UnitToPixel(PolicyManager.Instance.UIAreaUnitSize.Width) - absX;
            float sizeH = root.SizeHeight + clippingPixelArea.Top + clippingPixelArea.Bottom;

            ExpandClippingArea(clipRoot, viewArea, posX, posY, sizeW, sizeH);
        }

        /// <summary>
        /// Writes clipRoot's position and size, then reads the position back and negates it into
        /// viewArea. Example: clipRoot at (-120, -10) puts viewArea at (120, 10), so viewArea keeps
        /// its place relative to clipRoot's parent. Clipping is switched on only after the geometry
        /// is set.
        /// </summary>
        private static void ExpandClippingArea(ComponentBase clipRoot, ComponentBase viewArea, float clipRootPositionX, float clipRootPositionY, float clipRootSizeWidth, float clipRootSizeHeight)
        {
            clipRoot.PositionX = clipRootPositionX;
            clipRoot.PositionY = clipRootPositionY;
            clipRoot.SizeWidth = clipRootSizeWidth;
            clipRoot.SizeHeight = clipRootSizeHeight;

            viewArea.PositionX = -clipRoot.PositionX;
            viewArea.PositionY = -clipRoot.PositionY;
            clipRoot.ClippingMode = ClippingModeType.ClipToBoundingBox;

        }
        /// <summary>
        /// Same dispatch as the four-argument overload, but every mode ignores any view-root
        /// offset.
        /// </summary>
        internal void UpdateClippingArea(ComponentBase root, ComponentBase clipRoot, ComponentBase viewArea)
        {
            if(string.IsNullOrEmpty(ExpandingType))
            {
                FluxExLogger.DebugP("ExpandingType is null -> Disabled", 9999999, 9999999, 9999999, 9999999, 9999999);
                clipRoot.ClippingMode = ClippingModeType.Disabled;
            }
            else if(ExpandingType.Equals("Fixed"))
            {
                ExpandClippingFixedArea(root, clipRoot, viewArea);
            }
            else if(ExpandingType.Equals("ScreenArea"))
            {
                ExpandClippingScreenArea(root, clipRoot, viewArea);
            }
            else if(ExpandingType.Equals("UIArea"))
            {
                ExpandClippingUIArea(root, clipRoot, viewArea);
            }
            else if(ExpandingType.Equals("ScreenAreaRightOnly"))
            {
                ExpandClippingScreenAreaRightOnly(root, clipRoot, viewArea);
            }
        }

        /// <summary>
        /// With no view root, the offsets are just the negated pixel margins; the null case matches
        /// the four-argument version.
        /// </summary>
        private void ExpandClippingFixedArea(ComponentBase root, ComponentBase clipRoot, ComponentBase viewArea)
        {
            if(ClippingUnitArea == null)
            {
                FluxExLogger.DebugP("ClippingUnitArea is null", 9999999, 9999999, 9999999, 9999999, 9999999);
                clipRoot.ClippingMode = ClippingModeType.Disabled;
                clipRoot.SizeWidth = root.SizeWidth;
                clipRoot.SizeHeight = root.SizeHeight;
            }
            else
            {
                ushort Pos = root.UIDirection == UIDirection.RTL ? clippingPixelArea.End : clippingPixelArea.Start;
                float posX = -Pos;
                // Unary minus on a ushort yields int, which makes the call below bind to the
                // ExpandClippingArea overload that takes an int Y.
                int posY = -clippingPixelArea.Top;
                float sizeW = root.SizeWidth + clippingPixelArea.Start + clippingPixelArea.End;
                float sizeH = root.SizeHeight + clippingPixelArea.Top + clippingPixelArea.Bottom;

                ExpandClippingArea(clipRoot, viewArea, posX, posY, sizeW, sizeH);
            }
        }
        
        private void ExpandClippingScreenArea(ComponentBase root, ComponentBase clipRoot, ComponentBase viewArea)
        {
            // Only root's absolute position is used here; the rest matches the four-argument
            // ScreenArea mode.
            GetAbsolutePosition(root, out int absX, out int absY);
            float posX = -absX;
            int posY = -clippingPixelArea.Top;

            float sizeW = DisplayMetrics.Instance.UnitToPixel(PolicyManager.Instance.UIAreaUnitSize.Width);
            float sizeH = root.SizeHeight + clippingPixelArea.Top + clippingPixelArea.Bottom;

            ExpandClippingArea(clipRoot, viewArea, posX, posY, sizeW, sizeH);
        }

        private void ExpandClippingUIArea(ComponentBase root, ComponentBase clipRoot, ComponentBase viewArea)
        {
            GetAbsolutePosition(root, out int absX, out int absY);

            float posX = -absX + PolicyManager.Instance.Margin.X;
            // Same horizontal rule as the four-argument UIArea mode, with the vertical offset
            // taken only from the Top margin.
            int posY = -clippingPixelArea.Top;
            //  Left     Right    TotalScreen
            // __|----------|__
            //   |    UI    |
            //   |---Area---|
            //   |          |
            float sizeW = DisplayMetrics.Instance.UnitToPixel(PolicyManager.Instance.UIAreaUnitSize.Width) - (PolicyManager.Instance.Margin.X + PolicyManager.Instance.Margin.Y);
            float sizeH = root.SizeHeight + clippingPixelArea.Top + clippingPixelArea.Bottom;

            ExpandClippingArea(clipRoot, viewArea, posX, posY, sizeW, sizeH);
        }

        private void ExpandClippingScreenAreaRightOnly(ComponentBase root, ComponentBase clipRoot, ComponentBase viewArea)
        {
            GetAbsolutePosition(root, out int absX, out int absY);
            // Unlike the four-argument RightOnly mode, this one starts at the left margin instead
            // of at root. The width subtracts only Margin.X, so the clip spans from that margin to
            // the right edge of the UI area.
            float posX = -absX + PolicyManager.Instance.Margin.X;
            int posY = -clippingPixelArea.Top;
            //  Left     Right    TotalScreen
            // __|----------|__
            //   |    UI    |
            //   |---Root---|
            //   |          |
            float sizeW = DisplayMetrics.Instance.UnitToPixel(PolicyManager.Instance.UIAreaUnitSize.Width) - PolicyManager.Instance.Margin.X;
            float sizeH = root.SizeHeight + clippingPixelArea.Top + clippingPixelArea.Bottom;

            ExpandClippingArea(clipRoot, viewArea, posX, posY, sizeW, sizeH);
        }

        /// <summary>
        /// Same steps as the float overload; it is chosen when the Y offset is computed as an int.
        /// </summary>
        private static void ExpandClippingArea(ComponentBase clipRoot, ComponentBase viewArea, float clipRootPositionX, int clipRootPositionY, float clipRootSizeWidth, float clipRootSizeHeight)
        {
            clipRoot.PositionX = clipRootPositionX;
            clipRoot.PositionY = clipRootPositionY;
            clipRoot.SizeWidth = clipRootSizeWidth;
            clipRoot.SizeHeight = clipRootSizeHeight;

            viewArea.PositionX = -clipRoot.PositionX;
            viewArea.PositionY = -clipRoot.PositionY;
            clipRoot.ClippingMode = ClippingModeType.ClipToBoundingBox;
        }

        /// <summary>
        /// Accumulates PositionX and PositionY of the view and each ancestor. It stops at the first
        /// parent that is null or not a View.
        /// </summary>
        private void GetAbsolutePosition(FluxView view, out int absX, out int absY)
        {
            absX = absY = 0;

            View traverseView = view;
            while(traverseView != null)
            {
                // Each position is truncated to int before it is added, so 10.7 and 20.6 sum to 30
                // rather than 31.
                absX += (int)traverseView.PositionX;
                absY += (int)traverseView.PositionY;
                traverseView = traverseView.GetParent() as View;
            }
        }
    }
}
