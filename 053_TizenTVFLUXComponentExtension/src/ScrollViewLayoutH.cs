/*
 * Horizontal linear scroll layout with fixed settings: no focus scaling, push-back or dividers,
 * and a buffer of 600. Items being dragged are left to the pan gesture. Other items either
 * interpolate along the scroll curve or, when temporarily fixed, offset against the scroll still
 * remaining. Focusing an item scrolls by its FocusPolicy, mirrored for RTL, and falls back to the
 * base behaviour otherwise.
 */
using System.ComponentModel;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component.Extension
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class ScrollViewLayoutH : LinearScrollableLayoutH
    {
        public ScrollViewLayoutH() : base()
        {
            FocusScaleFactor = 1.0f;
            PushBackEnabled = false;
            ItemDividerEnabled = false;
            GroupDividerEnabled = false;
            BufferSize = 600;
        }

        /// <summary>
        /// A temporarily fixed item is placed at dest plus the remaining scroll (scroll dest minus
        /// scroll curr), so the shift shrinks to zero as the scroll arrives.
        /// </summary>
        protected override void CalculateItemCurrentPos(ScrollableLayout.Item item, float progress)
        {
            if (item.IsDragging == true)
            {
                // When item is dragging, itemPos should be updated by PanGesture. So just skip here.
                return;
            }
            else if (item.TempFixedScreenPosition == false)
            {
                item.ItemRect.curr.X = CurveFunction.CalculateCurrentFloatFixed(item.ItemRect.sour.X,
                                                                                item.ItemRect.dest.X,
                                                                                progress, pushBackMotionRatio.curveType);
            }
            else
            {
                item.ItemRect.curr.X = item.ItemRect.dest.X + renderCore.scrollPosition.dest - renderCore.scrollPosition.curr;
            }
        }

        /// <summary>
        /// An invalid index leaves the scroll position unchanged. For Offset in LTR, a FocusOffset
        /// of 100 with the item starting at 400 gives -300, which puts the item's start at 100.
        /// FitToLeft and FitToRight align the content to one edge of the container, with the RTL
        /// values mirrored.
        /// </summary>
        protected override float GetItemOnScreenScrollDestination(int groupIndex, int itemIndex, float currentPos)
        {
            if (IsValidItemIndex(groupIndex, itemIndex))
            {

                ScrollableLayout.Item item = groupList[groupIndex].Items[itemIndex];

                FluxExLogger.InfoP("FocusPolicy.Offset for [%d1,%d2],FocusPolicy=[%d3] FocusOffset=[%d4], currentPos=[%f1]",
                                                groupIndex, itemIndex, (int)item.FocusPolicy, item.FocusOffset, currentPos);

                if (item.FocusPolicy == FocusPolicy.Offset)
                {
                    if (UIDirection == Tizen.TV.FLUX.UIDirection.RTL)
                        return containerPixelWidth - item.FocusOffset - GetItemDestinationEnd(item);
                    else
                        return item.FocusOffset - GetItemDestinationStart(item);

                }
                else if (item.FocusPolicy == FocusPolicy.FitToLeft)
                {
                    if (UIDirection == Tizen.TV.FLUX.UIDirection.RTL)
                        return containerPixelWidth;
                    else
                        return 0;


                }
                else if (item.FocusPolicy == FocusPolicy.FitToRight)
                {
                    if (UIDirection == Tizen.TV.FLUX.UIDirection.RTL)
                        return GetTotalSize();
                    else
                        return containerPixelWidth - GetTotalSize();
                }

                return base.GetItemOnScreenScrollDestination(groupIndex, itemIndex, currentPos);
            }

            return currentPos;
        }
    }
}
