/*
 * Moves focus a page at a time along the list and provides the helpers this needs. PageMove works
 * in item-group coordinates: it takes the loaded range for the visible window, picks an item one
 * in from an edge, shifts the window so that item's center lands on the opposite edge, clamps at
 * the list ends and refocuses the item at the same ordinal slot. MoveToNextPage and
 * MoveToPreviousPage instead use screen positions of the last or first fully visible item, compute
 * a scroll offset bounded by the list edges and pass it to PlayPageMoveAnimation, which shrinks
 * the old focus, stores the offset and switches the focus indices and jumpToItem. In those two
 * paths each early exit clears isPageMoved. Animation disposal and whole-list reset helpers
 * complete the file.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        /// <summary>
        /// bRight true pages toward the end of the list (right or bottom), false toward the start.
        /// </summary>
        private void PageMove(bool bRight)
        {
            if (!IsNeedPageMove()) return;
            // Negating itemGroupRect.X gives the scrolled distance, so the window is in item-group
            // coordinates; X = -300 means the window starts at 300.
            Rect visibleArea = new Rect(-itemGroupRect.X, itemGroupRect.Y, scrollArea.SizeWidth, scrollArea.SizeHeight);

            Range range = GetNextLoadedRange(visibleArea, true);

            // The anchor item is one in from the range end when paging right and one in from the
            // range start when paging left.
            Item nextItem = GetNextPageItem(bRight, range);
            if (nextItem == null)
            {
                TNLog.E($"[Name : {Name}] Get next page item failed.");
                return;
            }

            // Example: itemGroupRect.X = -300, rect.X = 900, rect.Width = 200 gives a center of 700 in
            // view coordinates.
            float nextItemCenterX = itemGroupRect.X + nextItem.rect.X + nextItem.rect.Width / 2F;

            if (bRight)//to bottom or right
            {
                // Moving the window start by the center puts the item's center on the window's
                // left edge; with the example above, 300 + 700 = 1000 = 900 + 200 / 2.
                visibleArea.X += nextItemCenterX;

                // If less than the visible width minus right padding would remain, the window is
                // clamped so the list end meets the right padding; width 3000, Size.Width 1920,
                // padding 60 give 1140.
                if (-visibleArea.X + itemGroupRect.Width < Size.Width - listRightPadding)
                {
                    visibleArea.X = itemGroupRect.Width - Size.Width + listRightPadding;
                }
            }
            else//to top or left
            {
                // The item's center is placed on the window's right edge; start 300, center 700,
                // width 1920 give -920, which the check below clamps to 0.
                visibleArea.X -= (Size.Width - nextItemCenterX);

                if (EPSINON > visibleArea.X)
                {
                    visibleArea.X = 0;
                }
            }

            // Nothing is paged when the whole list fits or the window did not move; PageToEnd
            // reports direction +1 or -1 instead.
            if (itemGroupRect.Width <= scrollArea.SizeWidth || (Math.Abs(visibleArea.X + itemGroupRect.X) <= EPSINON))
            {
                TNLog.I($"[Name : {Name}] Don't need move : visibleArea.X = {visibleArea.X} itemGroupRect.X = {itemGroupRect.X} itemGroupRect.Width : {itemGroupRect.Width}");
                SendListEvent(ListEventType.PageToEnd, curFocusGroupIndex, curFocusItemIndex, bRight ? 1 : -1, 0);
                return;
            }

            // Focus keeps its ordinal slot, so the item at the same visible position in the new
            // window is chosen.
            int preVisibleIndex = GetVisibleIndex(range, curFocusGroupIndex, curFocusItemIndex);
            Range nextRange = GetNextLoadedRange(visibleArea, true);
            GetDestItemByVisibleIndex(nextRange, preVisibleIndex, out int destGroupIndex, out int destItemIndex);

            TNLog.I($"[Name : {Name}] destGroupIndex = {destGroupIndex} destItemIndex = {destItemIndex} rangeG = {nextRange.endGroupIndex} rangeI = {nextRange.endItemIndex}");
            // A destination on the new range's last loaded item steps back one, crossing to the
            // previous group's last item at index 0, unless it is the final item of the whole
            // list.
            if (destGroupIndex == nextRange.endGroupIndex && destItemIndex == nextRange.endItemIndex
                && (destGroupIndex != GetGroupCount() - 1 || destItemIndex != GetGroup(destGroupIndex).LastItemIndex))
            {
                if (destItemIndex > 0)
                {
                    destItemIndex--;
                }
                else
                {
                    if (destGroupIndex > 0)
                    {
                        destGroupIndex--;
                        destItemIndex = GetGroup(destGroupIndex).LastItemIndex;
                    }
                }
            }

            // When the slot maps back to the current focus, focus jumps to the list's last item
            // (right) or first item (left).
            if (destGroupIndex == curFocusGroupIndex && destItemIndex == curFocusItemIndex)
            {
                if (bRight)
                {
                    destGroupIndex = GetGroupCount() - 1;
                    destItemIndex = GetGroup(destGroupIndex).LastItemIndex;
                }
                else
                {
                    destGroupIndex = 0;
                    destItemIndex = 0;
                }
            }

            // The new scroll position is passed as the negated window start.
            MoveFocusTo(destGroupIndex, destItemIndex, isAnimationEnable, -visibleArea.X);
            SendListEvent(ListEventType.PageMoveSuccess, curFocusGroupIndex, curFocusItemIndex, bRight ? 1 : -1, 0);
        }

        /// <summary>
        /// Returns the first on-screen item whose near edge lies inside the control, otherwise the
        /// item after it; -1, -1 when the first item or its view is missing. In RTL the right edge
        /// is tested, using the enlarged size when that item is focused.
        /// </summary>
        private void GetFirstCompleteItemIndex(out int groupIndex, out int itemIndex)
        {
            GetOnScreenRange(out int startGroupIndex, out int startItemIndex, out int endGroupIndex, out int endItemIndex);
            groupIndex = itemIndex = -1;

            if (GetItem(startGroupIndex, startItemIndex) == null
                || GetItem(startGroupIndex, startItemIndex).itemView == null)
            {
                return;
            }
            View firstItemView = GetItem(startGroupIndex, startItemIndex).itemView;

            if (IsRTL)
            {
                float itemSizeWidth = GetItem(startGroupIndex, startItemIndex).itemView.SizeWidth;
                if (startGroupIndex == curFocusGroupIndex && startItemIndex == curFocusItemIndex)
                {
                    itemSizeWidth = GetEnlargeSize(startGroupIndex, startItemIndex) == null ? 0 : GetEnlargeSize(startGroupIndex, startItemIndex).Width;
                }

                if (firstItemView.ScreenPosition.X + itemSizeWidth <= ScreenPosition.X + Size.Width)
                {
                    groupIndex = startGroupIndex;
                    itemIndex = startItemIndex;
                }
                else
                {
                    // At a group's last item the next candidate is item 0 of the following group.
                    if (startItemIndex == GetItemCount(startGroupIndex) - 1)
                    {
                        groupIndex = startGroupIndex + 1;
                        itemIndex = 0;
                    }
                    else
                    {
                        groupIndex = startGroupIndex;
                        itemIndex = startItemIndex + 1;
                    }
                }
            }
            else
            {
                if (firstItemView.ScreenPosition.X >= ScreenPosition.X)
                {
                    groupIndex = startGroupIndex;
                    itemIndex = startItemIndex;
                }
                else
                {
                    if (startItemIndex == GetItemCount(startGroupIndex) - 1)
                    {
                        groupIndex = startGroupIndex + 1;
                        itemIndex = 0;
                    }
                    else
                    {
                        groupIndex = startGroupIndex;
                        itemIndex = startItemIndex + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of GetFirstCompleteItemIndex: returns the last on-screen item if fully inside,
        /// otherwise the one before it, crossing to the previous group's last item at index 0.
        /// </summary>
        private void GetLastCompleteItemIndex(out int groupIndex, out int itemIndex)
        {
            GetOnScreenRange(out int startGroupIndex, out int startItemIndex, out int endGroupIndex, out int endItemIndex);
            groupIndex = itemIndex = -1;

            if (GetItem(endGroupIndex, endItemIndex) == null
                || GetItem(endGroupIndex, endItemIndex).itemView == null)
            {
                return;
            }
            View lastItemView = GetItem(endGroupIndex, endItemIndex).itemView;

            if (lastItemView != null)
            {
                if (IsRTL)
                {
                    if (lastItemView.ScreenPosition.X >= ScreenPosition.X)
                    {
                        groupIndex = endGroupIndex;
                        itemIndex = endItemIndex;
                    }
                    else
                    {
                        if (endItemIndex == 0)
                        {
                            groupIndex = endGroupIndex - 1;
                            itemIndex = GetItemCount(groupIndex) - 1;
                        }
                        else
                        {
                            groupIndex = endGroupIndex;
                            itemIndex = endItemIndex - 1;
                        }
                    }
                }
                else
                {
                    float itemSizeWidth = GetItem(endGroupIndex, endItemIndex).itemView.SizeWidth;
                    if (endGroupIndex == curFocusGroupIndex && endItemIndex == curFocusItemIndex)
                    {
                        itemSizeWidth = GetEnlargeSize(endGroupIndex, endItemIndex) == null ? 0 : GetEnlargeSize(endGroupIndex, endItemIndex).Width;
                    }
                    if (lastItemView.ScreenPosition.X + itemSizeWidth <= ScreenPosition.X + Size.Width)
                    {
                        groupIndex = endGroupIndex;
                        itemIndex = endItemIndex;
                    }
                    else
                    {
                        if (endItemIndex == 0)
                        {
                            groupIndex = endGroupIndex - 1;
                            itemIndex = GetItemCount(groupIndex) - 1;
                        }
                        else
                        {
                            groupIndex = endGroupIndex;
                            itemIndex = endItemIndex - 1;
                        }
                    }
                }
            }
        }

        private void MoveToNextPage()
        {
            if (!IsNeedPageMove())
            {
                isPageMoved = false;
                return;
            }

            GetLastCompleteItemIndex(out int lastGroupIndex, out int lastItemIndex);
            if (IsLast(lastGroupIndex, lastItemIndex))
            {
                isPageMoved = false;
                return;
            }

            // The target is the item just after the last fully visible one.
            if (lastItemIndex < GetItemCount(lastGroupIndex) - 1)
            {
                NextFocusGroupIndex = lastGroupIndex;
                NextFocusItemIndex = lastItemIndex + 1;
            }
            else
            {
                NextFocusGroupIndex = lastGroupIndex + 1;
                NextFocusItemIndex = 0;
            }

            View firstView = GetItem(NextFocusGroupIndex, NextFocusItemIndex)?.itemView;
            if (firstView == null)
            {
                isPageMoved = false;
                return;
            }

            float offset = 0;

            if (IsRTL)
            {
                Size size = itemBridge.GetFocusedSize(NextFocusGroupIndex, NextFocusItemIndex);
                float itemSizeWidth = size == null ? 0 : size.Width;

                // RTL offset places the target's focused right edge at the right padding, then is
                // capped by edgeOffset so the list start never scrolls past its edge.
                offset = ScreenPosition.X + Size.Width - listRightPadding - (firstView.ScreenPosition.X + itemSizeWidth);
                float edgeOffset = -itemGroup.PositionX + GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
                offset = offset > edgeOffset ? edgeOffset : offset;
            }
            else
            {
                // Example: ScreenPosition.X 0, padding 60, view at 1500, move offset 0 give -1440;
                // Size.Width 1920, width 3000, PositionX -300 give edgeOffset -780, and the larger
                // value, -780, stops at the list end.
                offset = ScreenPosition.X + listLeftPadding - firstView.ScreenPosition.X + GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
                float edgeOffset = Size.Width - (itemGroupRect.Width + itemGroup.PositionX) - GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
                offset = offset > edgeOffset ? offset : edgeOffset;
            }
            PlayPageMoveAnimation(offset);
        }


        private void MoveToPreviousPage()
        {
            if (!IsNeedPageMove())
            {
                isPageMoved = false;
                return;
            }

            GetFirstCompleteItemIndex(out int firstGroupIndex, out int firstItemIndex);
            if (IsFirst(firstGroupIndex, firstItemIndex))
            {
                isPageMoved = false;
                return;
            }

            // The target is the item just before the first fully visible one, crossing to the
            // previous group's last item at index 0.
            if (firstItemIndex == 0)
            {
                NextFocusGroupIndex = firstGroupIndex - 1;
                NextFocusItemIndex = GetItemCount(NextFocusGroupIndex) - 1;
            }
            else
            {
                NextFocusItemIndex = firstItemIndex - 1;
                NextFocusGroupIndex = firstGroupIndex;
            }

            View lastView = GetItem(NextFocusGroupIndex, NextFocusItemIndex)?.itemView;
            if (lastView == null)
            {
                isPageMoved = false;
                return;
            }

            float offset = 0;
            if (IsRTL)
            {
                offset = ScreenPosition.X + listLeftPadding - lastView.ScreenPosition.X + GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);

                float edgeOffset = Size.Width - (itemGroupRect.Width + itemGroup.PositionX);
                offset = offset > edgeOffset ? offset : edgeOffset;
            }
            else
            {
                Size size = itemBridge.GetFocusedSize(NextFocusGroupIndex, NextFocusItemIndex);
                float itemSizeWidth = size == null ? 0 : size.Width;
                // LTR offset puts the target's focused right edge at the right padding; it is
                // capped at -PositionX so the list start stays at the left edge.
                offset = ScreenPosition.X + Size.Width - listRightPadding - itemSizeWidth - lastView.ScreenPosition.X;

                float edgeOffset = -itemGroup.PositionX;
                offset = offset > edgeOffset ? edgeOffset : offset;
            }

            PlayPageMoveAnimation(offset);
        }

        private void PlayPageMoveAnimation(float offset)
        {
            // A zero offset means no scroll, and page-move state is cleared at once.
            if (offset == 0)
            {
                isPageMoved = false;
                return;
            }

            jumpToItem = null;

            // The scroll animation is only flagged as needed here; the offset is stored for it
            // rather than played in this method.
            isNeedScrollAni = true;
            StopRemindAni();
            StopRemindTimer();
            itemGroupScrollOffset = offset;

            // Items from the old focus onward get basic timing first, then the old focus item
            // alone is switched to focus-out timing.
            ResetRightItemDuration(curFocusGroupIndex, curFocusItemIndex);

            if (curFocusItem != null && curFocusItem.itemPosXAni != null)
            {
                curFocusItem.itemPosXAni.Duration = focusOutDuration;
                curFocusItem.itemPosXAni.DefaultAlphaFunction = focusOutAlphaFunction;
            }

            // The old focus is shrunk and the items after it are returned to zero offset before
            // the focus indices switch.
            ScaleItem(curFocusGroupIndex, curFocusItemIndex, false, true, true);
            MoveRightItems(curFocusGroupIndex, curFocusItemIndex, 0, true, false);

            SetCurFocusIndex(NextFocusGroupIndex, NextFocusItemIndex);

            jumpToItem = GetItem(NextFocusGroupIndex, NextFocusItemIndex);

            tagFocusGroupIndex = curFocusGroupIndex;
            tagFocusItemIndex = curFocusItemIndex;
        }

        /// <summary>
        /// Page moves are refused during appear, delete or to-home animations, outside the Focused
        /// state, and in the fixed area at group 0.
        /// </summary>
        private bool IsNeedPageMove()
        {
            if (isAppearAnimationPlayed)
            {
                TNLog.I($"[Name : {Name}] Ignore move focus when appearAnimation.");
                return false;
            }

            if (deleteAnimation.State == AnimationPlayer.States.Playing)
            {
                TNLog.I($"[Name : {Name}] Ignore move focus when deleteAnimation.");
                return false;
            }

            if (toHomeAnimation.State == AnimationPlayer.States.Playing)
            {
                TNLog.I($"[Name : {Name}] Ignore move focus when toHomeAnimation.");
                return false;
            }

            if (CurrentState != States.Focused)
            {
                TNLog.I($"[Name : {Name}] Currentstate : {CurrentState} Don't support Page move");
                return false;
            }

            if (hasFixArea && curFocusGroupIndex == 0)
            {
                TNLog.I($"[Name : {Name}] Don't allow page move at fix area");
                return false;
            }

            return true;
        }

        private Item GetNextPageItem(bool bRight, Range range)
        {
            int groupIndex;
            int itemIndex;

            if (bRight)
            {
                groupIndex = range.endGroupIndex;
                itemIndex = range.endItemIndex;
                // At item 0 the previous group's last item is taken; at group 0 item 0 the index
                // stays unchanged.
                if (itemIndex > 0)
                {
                    itemIndex--;
                }
                else
                {
                    if (groupIndex > 0)
                    {
                        groupIndex--;
                        itemIndex = GetItemCount(groupIndex) - 1;
                    }
                }
            }
            else
            {
                groupIndex = range.startGroupIndex;
                itemIndex = range.startItemIndex;
                // At a group's last item the next group's item 0 is taken; on the final group the
                // index stays unchanged.
                if (itemIndex != GetItemCount(groupIndex) - 1)
                {
                    itemIndex++;
                }
                else
                {
                    if (groupIndex != GetGroupCount() - 1)
                    {
                        groupIndex++;
                        itemIndex = 0;
                    }
                }
            }

            return GetItem(groupIndex, itemIndex);
        }

        /// <summary>
        /// Returns the 0-based ordinal of the item in the range, except that slot 0 is reported as
        /// 1; -1 if absent. Range (0,3) to (1,2) with 5 items in group 0: (0,3) and (0,4) both give
        /// 1, (1,0) gives 2.
        /// </summary>
        private int GetVisibleIndex(Range range, int groupIndex, int itemIndex)//Start (1)
        {
            int visibleIndex = 0;
            for (int i = range.startGroupIndex; i <= range.endGroupIndex; i++)
            {
                int startItemIndex = i == range.startGroupIndex ? range.startItemIndex : 0;
                int lastItemIndex = i == range.endGroupIndex ? range.endItemIndex : GetGroup(i).ItemCount - 1;
                for (int j = startItemIndex; j <= lastItemIndex; j++)
                {
                    if (i == groupIndex && j == itemIndex)
                    {
                        return visibleIndex == 0 ? 1 : visibleIndex;
                    }

                    visibleIndex++;
                }
            }

            return -1;
        }

        /// <summary>
        /// Walks the range in the same order as GetVisibleIndex; a negative or too-large index
        /// leaves the range's end item as the result.
        /// </summary>
        private void GetDestItemByVisibleIndex(Range range, int index, out int groupIndex, out int itemIndex)
        {
            groupIndex = range.endGroupIndex;
            itemIndex = range.endItemIndex;

            int count = 0;
            bool destItemFound = false;

            for (int i = range.startGroupIndex; i <= range.endGroupIndex; i++)
            {
                int startItemIndex = i == range.startGroupIndex ? range.startItemIndex : 0;
                int lastItemIndex = i == range.endGroupIndex ? range.endItemIndex : GetGroup(i).ItemCount - 1;
                for (int j = startItemIndex; j <= lastItemIndex; j++)
                {
                    if (count == index)
                    {
                        groupIndex = i;
                        itemIndex = j;
                        destItemFound = true;
                        break;
                    }

                    count++;
                }

                if (destItemFound)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Each overload ignores null and stops, clears and disposes; the two player overloads stop
        /// with Cancel.
        /// </summary>
        private void DisposeAnimation(Animation ani)
        {
            if (ani != null)
            {
                ani.Stop();
                ani.Clear();
                ani.Dispose();
            }
        }

        private void DisposeAnimation(AnimationPlayer ani)
        {
            if (ani != null)
            {
                ani.Stop(AnimationPlayer.EndActions.Cancel);
                ani.Clear();
                ani.Dispose();
            }
        }

        private void DisposeAnimation(PhysicsAnimation ani)
        {
            if (ani != null)
            {
                ani.Stop(PhysicsAnimation.EndActions.Cancel);
                ani.Clear();
                ani.Dispose();
            }
        }

        /// <summary>
        /// Returns the list to its empty initial state: timer stopped, items unloaded, moving
        /// disabled, focus at (0,0) and the item group at zero size.
        /// </summary>
        private void ResetLinearView()
        {
            StopRemindTimer();
            UnloadAllItem();
            isMoveEnabled = false;

            tagFocusGroupIndex = 0;
            tagFocusItemIndex = 0;
            curFocusGroupIndex = 0;
            curFocusItemIndex = 0;
            itemGroupRect = new Rect(0, 0, 0, 0);
            itemGroup.Size = new Size(0f, 0f, 0f);
            curFocusItem = null;
        }

        /// <summary>
        /// From the given item to the end of the list, X-position animations get the basic duration
        /// and curve; items without a view or animation are skipped.
        /// </summary>
        private void ResetRightItemDuration(int groupIndex = 0, int itemIndex = 0)
        {
            for (int i = groupIndex; i < groupList.Count; i++)
            {
                Group group = GetGroup(i);
                int startItemIndex = i == groupIndex ? itemIndex : 0;
                for (int j = startItemIndex; j < group.ItemCount; j++)
                {
                    Item item = group.GetItem(j);
                    if (item.itemView != null && item.itemPosXAni != null)
                    {
                        item.itemPosXAni.Duration = BASIC_DURATION;
                        item.itemPosXAni.DefaultAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2);
                    }
                }
            }
        }
    }
}
