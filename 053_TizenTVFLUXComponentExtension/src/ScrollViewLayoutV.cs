/*
 * Vertical linear scroll layout with fixed settings: no focus scaling, push-back, dividers or row
 * gap, and a buffer of 600. Collapsed items keep their position. Other items either interpolate
 * their Y along the scroll curve or, when temporarily fixed, offset against the scroll still
 * remaining. Focusing an item applies its FocusPolicy; without one, the view scrolls only as far
 * as needed to bring the item fully on screen. Each scroll takes 1000, with a curve that depends
 * on whether a key is long-pressed.
 */
using System.ComponentModel;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component.Extension
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class ScrollViewLayoutV : LinearScrollableLayoutV
    {
        public ScrollViewLayoutV() : base()
        {
            // RowUnitGap default value should be 0
            RowUnitGap = 0;
            FocusScaleFactor = 1.0f;
            PushBackEnabled = false;
            ItemDividerEnabled = false;
            GroupDividerEnabled = false;
            BufferSize = 600;
        }


        protected override void CalculateItemCurrentPos(ScrollableLayout.Item item, float progress)
        {
            if (item.IsCollapsed == true)
            {
                // When item is collapsed, just skip here.
                return;
            }
            else if (item.TempFixedScreenPosition == false)
            {
                item.ItemRect.curr.Y = CurveFunction.CalculateCurrentFloatFixed(item.ItemRect.sour.Y,
                                                                                item.ItemRect.dest.Y,
                                                                                progress, pushBackMotionRatio.curveType);
            }
            else
            {
                item.ItemRect.curr.Y = item.ItemRect.dest.Y + renderCore.scrollPosition.dest - renderCore.scrollPosition.curr;
            }
        }

        /// <summary>
        /// An item above the viewport is aligned to the top. For item 0, the group's Offset is used
        /// so the group's start is shown. An item below the viewport is aligned to the bottom, and
        /// an item already visible leaves currentPos unchanged. With a container 1000 high and
        /// currentPos 0, an item spanning 900 to 1100 gives 1000-1100 = -100. With currentPos -200
        /// and an item starting at 100, -100 &lt; 0, so the result is -100.
        /// </summary>
        protected override float GetItemOnScreenScrollDestination(int groupIndex, int itemIndex, float currentPos)
        {
            if (IsValidItemIndex(groupIndex, itemIndex))
            {

                ScrollableLayout.Item item = groupList[groupIndex].Items[itemIndex];
                var focusItemDestStart = GetItemDestinationStart(item);

                FluxExLogger.InfoP("FocusPolicy.Offset for [%d1,%d2],FocusPolicy=[%d3] FocusOffset=[%d4], focusItemDestStart=[%d5], currentPos=[%f1]",
                                                groupIndex, itemIndex, (int)item.FocusPolicy, item.FocusOffset, focusItemDestStart, currentPos);

                if (item.FocusPolicy == FocusPolicy.Offset)
                {

                    return item.FocusOffset - focusItemDestStart;

                }
                else if (item.FocusPolicy == FocusPolicy.FitToTop)
                {
                    return 0;

                }
                else if (item.FocusPolicy == FocusPolicy.FitToBottom)
                {
                    return containerPixelHeight - GetTotalSize();

                }
                else if ((currentPos + focusItemDestStart) < 0)
                {
                    if (itemIndex == 0)
                    {
                        return -groupList[groupIndex].Offset;
                    }
                    else
                    {
                        return -focusItemDestStart;
                    }

                }

                var focusItemDestEnd = GetItemDestinationEnd(item);
                if (currentPos + focusItemDestEnd > containerPixelHeight)
                {
                    return containerPixelHeight - focusItemDestEnd;
                }

            }

            return currentPos;
        }

        /// <summary>
        /// Long-pressed keys pick the LongPress curve, while the duration of 1000 stays the same.
        /// </summary>
        protected override void UpdateRenderCoreDestination(float currentPos, float destPos)
        {
            if (RepeatKeyManager.Instance.LongPressed == false)
            {
                renderCore.UpdateDestination(currentPos, destPos, 1000, CurveType.ShortPress);
            }
            else
            {
                renderCore.UpdateDestination(currentPos, destPos, 1000, CurveType.LongPress);
            }
        }
    }
}
