/*
 * Lays out a grouped item list as a grid in which items fill fixed-size lines along the scroll
 * axis, spanCount items per line: rows in vertical orientation, columns in horizontal.
 * EnsureAnchorReady snaps the layout anchor to a line boundary, then each LayoutChunk call takes
 * one line of items from the recycler and positions them through LayoutItemInRow or
 * LayoutItemInColumn, which also add push-back padding around the focused item. Key focus is
 * resolved in FindNextFocusableItem, which builds global line offsets in columnsStart and ranks
 * visible children with IsCandidate and IsBetterCandidate. MoveFocus snapshots the children's
 * rectangles, clears their padding, recomputes push-back through CalculateChildrenRect and hands
 * both states to ConfigureFocusMoveAnimation. The spanCount field is recomputed by GetSpanCount at
 * each anchor and chunk, and every other method reads whatever value it last received.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    internal class GridLayoutManager : LinearLayoutManager
    {
        /// <summary>
        /// In vertical orientation, switches push-back from pushing later items down the focused
        /// item's column to pushing later items right within the focused item's row. In horizontal
        /// orientation the shown code takes the same branches whichever value this holds.
        /// </summary>
        internal bool GridVPushBackHorizontally { get; set; } = false;

        /// <summary>
        /// Marks a span count not yet computed; the constructor also treats a requested span count
        /// equal to this value as a request for auto-fit.
        /// </summary>
        private static readonly int INVIALID_SPAN_COUNT = -1;

        /// <summary>
        /// Stays at INVIALID_SPAN_COUNT in auto-fit mode until GetSpanCount has run once;
        /// EnsureAnchorReady and LayoutChunk overwrite it, so it always holds the span count of the
        /// most recent anchor or chunk.
        /// </summary>
        private int spanCount = INVIALID_SPAN_COUNT;
        /// <summary>
        /// Holds, per group, the global index of that group's first line; it is non-null only while
        /// FindNextFocusableItem runs, and IsBetterCandidate reads it there.
        /// </summary>
        private List<int> columnsStart;
        /// <summary>
        /// Buffer for the items of the chunk being laid out, so that each item can be sized with
        /// the line extent, which is known only after every item of the line has been read.
        /// </summary>
        private readonly List<ScrollableItem> pendingLayoutViews = new List<ScrollableItem>();
        /// <summary>
        /// When set, GetSpanCount derives the span count from the container size and the item size
        /// instead of using a fixed value.
        /// </summary>
        private readonly bool autoFit = false;

        /// <summary>
        /// Passing -1 turns on auto-fit and leaves spanCount invalid; any other value, including
        /// zero or other negatives, is stored as given and is checked only when GetSpanCount runs.
        /// </summary>
        public GridLayoutManager(int spanCount, int orientation) : base(orientation)
        {
            if (spanCount == -1)
            {
                autoFit = true;
            }
            else
            {
                this.spanCount = spanCount;
            }
        }

        /// <summary>
        /// Ceiling division of the group's item count by the span count gives its number of lines;
        /// 7 items with span 3 give (7 + 2) / 3 = 3. Returns 0 before a positive span count exists.
        /// </summary>
        public override int GetColumnCount(int groupIndex)
        {
            if (spanCount > 0)
            {
                return (GetItemCount(groupIndex) + spanCount - 1) / spanCount;
            }

            return 0;
        }

        /// <summary>
        /// Counts the lines touched by the index range [startItemIndex, endItemIndex], both ends
        /// included.
        /// </summary>
        protected override int GetColumnCount(int groupIndex, int startItemIndex, int endItemIndex)
        {
            if (spanCount <= 0) return 0;

            // Adding spanCount keeps the numerators non-negative for indices down to -spanCount,
            // since integer division truncates toward zero. For span 3, start 2 and end 7: 9/3 -
            // 5/3 + 1 = 3 - 1 + 1 = 3 lines (items 0-2, 3-5 and 6-8).
            return (endItemIndex + spanCount) / spanCount - (startItemIndex + spanCount) / spanCount + 1;
        }

        /// <summary>
        /// Gives the item's end along the scroll axis, minus the push-back padding along that axis
        /// when push-back is on and the layout is not reversed, so the result is the end without
        /// the extra space added for the focus scale.
        /// </summary>
        internal override float GetColumnEnd(ScrollableItem item)
        {
            if (item == null) return 0;
            if (spanCount == INVIALID_SPAN_COUNT) return 0;

            float end = orientationHelper.GetItemEnd(item);

            // In reversed layout the padding is stripped from the start in GetColumnStart instead,
            // so the end is returned unchanged here.
            if (PushedBackEnabled && !shouldReverseLayout)
            {
                if (orientation == LinearLayoutManager.HORIZONTAL)
                {
                    end -= item.Padding.Left + item.Padding.Right;
                }
                else if (!GridVPushBackHorizontally)
                {
                    end -= item.Padding.Top + item.Padding.Bottom;
                }
            }

            return end;
        }

        /// <summary>
        /// Gives the furthest end along the scroll axis among the laid-out item views that share
        /// this item's group and line (ItemIndex / spanCount), starting from the item's own end.
        /// </summary>
        internal override float GetColumnMaxEnd(ScrollableItem item)
        {
            if (item == null) return 0;
            if (spanCount == INVIALID_SPAN_COUNT) return 0;

            float end = orientationHelper.GetItemEnd(item);

            int childCount = GetChildCount();

            for (int index = 0; index < childCount; index++)
            {
                ScrollableItem child = GetChildAt(index);
                // A null child stops the scan and returns the maximum found so far, so children
                // after it are not considered.
                if (child == null)
                {
                    return end;
                }
                if (child.ItemType != ScrollableItem.Type.TYPE_ITEM_VIEW) continue;

                if (child.GroupIndex == item.GroupIndex &&
                    child.ItemIndex / spanCount == item.ItemIndex / spanCount)
                {
                    float childEnd = orientationHelper.GetItemEnd(child);
                    if (childEnd > end)
                    {
                        end = childEnd;
                    }
                }
            }
            return end;
        }

        /// <summary>
        /// Mirror of GetColumnEnd: the item's start along the scroll axis, with push-back padding
        /// added back when push-back is on and the layout is reversed.
        /// </summary>
        internal override float GetColumnStart(ScrollableItem item)
        {
            if (item == null) return 0;
            if (spanCount == INVIALID_SPAN_COUNT) return 0;

            float start = orientationHelper.GetItemStart(item);

            if (PushedBackEnabled && shouldReverseLayout)
            {
                if (orientation == LinearLayoutManager.HORIZONTAL)
                {
                    start += item.Padding.Left + item.Padding.Right;
                }
                else if(!GridVPushBackHorizontally)
                {
                    start += item.Padding.Top + item.Padding.Bottom;
                }
            }

            return start;
        }

        /// <summary>
        /// Mirror of GetColumnMaxEnd: the smallest start along the scroll axis among item views in
        /// the same group and line, also stopping at the first null child.
        /// </summary>
        internal override float GetColumnMinStart(ScrollableItem item)
        {
            if (item == null) return 0;
            if (spanCount == INVIALID_SPAN_COUNT) return 0;

            float start = orientationHelper.GetItemStart(item);
            int childCount = GetChildCount();

            for (int index = 0; index < childCount; index++)
            {
                ScrollableItem child = GetChildAt(index);
                if (child == null)
                {
                    return start;
                }
                if (child.ItemType != ScrollableItem.Type.TYPE_ITEM_VIEW) continue;

                if (child.GroupIndex == item.GroupIndex &&
                    child.ItemIndex / spanCount == item.ItemIndex / spanCount)
                {
                    float childStart = orientationHelper.GetItemStart(child);
                    if (childStart < start)
                    {
                        start = childStart;
                    }
                }
            }
            return start;
        }

        /// <summary>
        /// Moves the anchor to the line boundary that the layout grows from, so each chunk starts
        /// on a whole line. As a side effect it updates spanCount for the anchor's item.
        /// </summary>
        internal override void EnsureAnchorReady(Recycler recycler, AnchorInfo anchorInfo, int itemDirection)
        {
            spanCount = GetSpanCount(anchorInfo.GroupIndex, anchorInfo.ItemIndex);

            if (spanCount == INVIALID_SPAN_COUNT) return;

            bool foward = itemDirection == LayoutState.ITEM_DIRECTION_TAIL;

            // Position of the anchor inside its line; 0 means it already sits at the head of a
            // line.
            int spanForItemIndex = anchorInfo.ItemIndex % spanCount;

            if (foward)
            {
                // Toward the tail, steps back to the first item of the line. With span 4 and
                // anchor 6: 6 (span 2) goes to 5 (span 1), then to 4 (span 0), where the loop
                // stops.
                while (spanForItemIndex > 0 &&
                      anchorInfo.ItemIndex > 0)
                {
                    --anchorInfo.ItemIndex;
                    spanForItemIndex = anchorInfo.ItemIndex % spanCount;
                }
            }
            else
            {
                // Toward the head, steps forward to the last item of the line, capped at the
                // group's last item. With span 4, anchor 5 and 10 items, the index goes 5 to 6 to
                // 7, then stops because (8 % 4) = 0 is not greater than 3; with 7 items it stops
                // at 6.
                int itemCount = GetItemCount(anchorInfo.GroupIndex) - 1;
                int newItemIndex = anchorInfo.ItemIndex;
                int spanIndex = spanForItemIndex;
                while (newItemIndex < itemCount)
                {
                    int nextSpanStart = (newItemIndex + 1) % spanCount;
                    if (nextSpanStart > spanIndex)
                    {
                        ++newItemIndex;
                        spanIndex = nextSpanStart;
                    }
                    else
                    {
                        break;
                    }
                }
                anchorInfo.ItemIndex = newItemIndex;
            }
        }

        /// <summary>
        /// Fills one line: takes up to spanCount items from the recycler, adds their views to the
        /// container, finds the line extent along the scroll axis, positions every item with that
        /// extent and advances the layout offset.
        /// </summary>
        internal override void LayoutChunk(
            Recycler recycler, LayoutState layoutState, LayoutChunkResult result)
        {
            bool forward = layoutState.ItemDirection == LayoutState.ITEM_DIRECTION_TAIL;

            // Clearing first means no item left over from an earlier chunk gets positioned with
            // this chunk's extent.
            pendingLayoutViews.Clear();

            float row_height = 0;

            // Recomputed from the current item, so in auto-fit mode the span count follows the
            // item size at this position.
            spanCount = GetSpanCount(
                layoutState.CurrentGroupIndex, layoutState.CurrentItemIndex);

            if (spanCount == INVIALID_SPAN_COUNT) return;

            int offsetGap = GetOffsetGap(layoutState);

            // Each pass takes one item; a skipped null item still uses up one pass, so such a
            // chunk may hold fewer than spanCount items.
            for (int index = 0; index < spanCount; index++)
            {
                int itemType = layoutState.CurrentItemType;

                ScrollableItem item = Next(recycler);

                if ((item == null) || (item.ItemView == null))
                {
                    // Only an item type of 1 ends the whole layout here; for any other type the
                    // missing item is skipped and the loop goes on.
                    if (itemType == 1)
                    {
                        result.Finished = true;
                        return;
                    }
                    continue;
                }
                // Toward the tail views go to the end of the child list, toward the head they are
                // inserted at index 0, which keeps the child order matching the item order.
                if (forward)
                {
                    AddView(item);
                }
                else
                {
                    AddView(item, 0);
                }

                pendingLayoutViews.Add(item);

                float itemSize;
                // The Normal-state size, when one is defined, takes precedence over the view's
                // current size; the dimension used is height for vertical and width for
                // horizontal.
                Size2D itemInitSize = GetItemSize(item.GroupIndex, item.ItemIndex, StateUtility.Normal);
                if (itemInitSize != null)
                {
                    itemSize = orientation ==
                        LinearLayoutManager.VERTICAL ? itemInitSize.Height : itemInitSize.Width;
                }
                else
                {
                    itemSize = orientation ==
                        LinearLayoutManager.VERTICAL ? item.ItemView.SizeHeight : item.ItemView.SizeWidth;
                }

                // The line extent is the largest item extent, so a line with items 200, 260 and
                // 240 high gets a height of 260.
                if (itemSize > row_height)
                {
                    row_height = itemSize;
                }

                if (item.ItemView.Focusable)
                {
                    result.Focusable = true;
                }

                // Ends the line early when the next position moves to another group, when the
                // tail-ward layout has reached the group's last item, or when
                // layoutState.CurrentItemIndex, as it stands after Next, lies on a different line
                // from the item just taken.
                if (layoutState.CurrentGroupIndex != item.GroupIndex
                    || (layoutState.ItemDirection == LayoutState.ITEM_DIRECTION_TAIL && item.ItemIndex == GetItemCount(item.GroupIndex) - 1)
                    || (layoutState.CurrentItemIndex + spanCount) / spanCount != (item.ItemIndex + spanCount) / spanCount)
                {
                    break;
                }
            }

            // Applied after the items are added and before they are positioned, with the gap value
            // read before the loop started.
            OffsetGap(offsetGap);

            for (int index = 0; index < pendingLayoutViews.Count; index++)
            {
                ScrollableItem item = pendingLayoutViews[index];
                // The same extent serves as the row height in vertical orientation and as the
                // column width in horizontal orientation.
                if (orientation == LinearLayoutManager.VERTICAL)
                {
                    LayoutItemInRow(item, row_height, info.FocusGroupIndex, info.FocusItemIndex);
                }
                else
                {
                    LayoutItemInColumn(item, row_height, info.FocusGroupIndex, info.FocusItemIndex);
                }
            }

            pendingLayoutViews.Clear();

            // The space used counts the gap as well as the line extent, while the offset below
            // advances only by the extent.
            result.Consumed = row_height + offsetGap;

            // LayoutDirection gives the sign, so laying out toward the head moves the offset
            // backward.
            layoutState.Offset += row_height * layoutState.LayoutDirection;
        }

        /// <summary>
        /// Resolves the next item to focus for a key press within the grid; returns null when
        /// nothing qualifies or when no positive span count exists.
        /// </summary>
        internal override ScrollableItem FindNextFocusableItem(
            ScrollableItem current, Key key)
        {
            if (current == null) return null;

            if (spanCount <= 0) return null;

            // A horizontal grid turns wheel steps into moves along the current item's span index,
            // with Left mapped to the head, or to the tail in right-to-left layout, and any other
            // wheel key to the opposite side. A vertical grid leaves wheel steps to the base
            // class.
            if (TVKeyExtension.IsWheelEvent(key))
            {
                if (orientation == LinearLayoutManager.HORIZONTAL)
                {
                    int iDirection = 0;
                    if (key.KeyPressedName == "Left")
                    {
                        iDirection = IsLayoutRTL() ? LayoutState.ITEM_DIRECTION_TAIL :
                            LayoutState.ITEM_DIRECTION_HEAD;
                    }
                    else
                    {
                        iDirection = IsLayoutRTL() ? LayoutState.ITEM_DIRECTION_HEAD :
                            LayoutState.ITEM_DIRECTION_TAIL;
                    }

                    return NextFocusableItemInRow(
                        current.ItemIndex % spanCount,
                        current.GroupIndex,
                        current.ItemIndex,
                        iDirection);
                }
                else
                {
                    return base.FindNextFocusableItem(current, key);
                }
            }

            View.FocusDirection direction = ScrollableUtil.GetFocusDirection(key.KeyPressedName);

            bool rtl = IsLayoutRTL();

            int spanForCurrentItemIndex = current.ItemIndex % spanCount;

            // Moves that would leave the grid across the non-scrolling edge return null at once:
            // Up from span 0 or Down from the last span in a horizontal grid, and Left or Right
            // from the outer span of a vertical grid, mirrored in right-to-left layout.
            if (orientation == LinearLayoutManager.HORIZONTAL)
            {
                if (direction == View.FocusDirection.Up &&
                    spanForCurrentItemIndex == 0) return null;
                if (direction == View.FocusDirection.Down &&
                    spanForCurrentItemIndex == (spanCount - 1)) return null;
            }
            else
            {
                if (direction == View.FocusDirection.Left &&
                    spanForCurrentItemIndex == ((!rtl) ? 0 : spanCount - 1)) return null;
                if (direction == View.FocusDirection.Right &&
                    spanForCurrentItemIndex == ((!rtl) ? (spanCount - 1) : 0)) return null;
            }

            int groupCount = GetGroupCount();

            columnsStart = new List<int>();
            columnsStart.Add(0);
            for (int index = 1; index < groupCount; index++)
            {
                columnsStart.Add(
                    columnsStart[index - 1] + GetColumnCount(index - 1));
            }

            ScrollableItem bestCandidateItem = null;

            int childCount = GetChildCount();
            // Only visible children are searched, each must be a focusable item view, and each one
            // replaces the best so far only when it ranks strictly better.
            for (int index = 0; index < childCount; index++)
            {
                ScrollableItem child = GetChildAt(index);
                if (child == null || child.ItemView == null ||
                    child.ItemType != ScrollableItem.Type.TYPE_ITEM_VIEW) continue;

                if (!child.ItemView.Focusable) continue;

                if (IsBetterCandidate(current, child, bestCandidateItem, direction))
                {
                    bestCandidateItem = child;
                }
            }

            // columnsStart is dropped at the end, so IsBetterCandidate works only while this
            // method runs.
            columnsStart.Clear();
            columnsStart = null;

            return bestCandidateItem;
        }

        /// <summary>
        /// Recomputes the push-back layout after a focus change: it records where every child is
        /// drawn now, resets them to unpadded rectangles, applies the new push-back and offsets,
        /// then animates from the old state to the new one.
        /// </summary>
        internal override void MoveFocus(ScrollableItem prevFocusItem,
            ScrollableItem focusedItem, Recycler recycler)
        {
            // Any running motion is stopped first, so the snapshot below records positions that
            // are not changing.
            StopMotion(MOTION_ALL);

            if (pushBackAni == null)
            {
                pushBackAni = new FluxAnimationPlayer(MotionTypes.Basic_01);
            }

            Dictionary<View, Rect> childInfo = new Dictionary<View, Rect>();
            int childCount = GetChildCount();
            for (int index = 0; index < childCount; index++)
            {
                ScrollableItem child = GetChildAt(index);
                if (child == null || child.ItemView == null) continue;

                // The snapshot stores the drawn position, which is the rectangle origin shifted by
                // the padding, and the padded size.
                childInfo[child.ItemView] = new Rect(
                    child.Rect.X + child.Padding.Left,
                    child.Rect.Y + child.Padding.Top,
                    child.Rect.Width, child.Rect.Height);

                // In right-to-left layout the rectangle origin had been moved left by the padding,
                // so X is moved back right before the padding is cleared.
                if (IsLayoutRTL())
                {
                    child.Rect.X += child.Padding.Left + child.Padding.Right;
                }
                child.Padding.Left = child.Padding.Right =
                                     child.Padding.Top = child.Padding.Bottom = 0;
                child.Rect.Width = child.ItemView.SizeWidth;
                child.Rect.Height = child.ItemView.SizeHeight;
            }

            // The push-back is measured from the first child's start, or its end when the layout
            // is reversed.
            if (focusedItem != null && PushedBackEnabled)
            {
                float start = !shouldReverseLayout ? orientationHelper.GetItemStart(GetChildAt(0)) :
                                                     orientationHelper.GetItemEnd(GetChildAt(0));
                CalculateChildrenRect(info.FocusGroupIndex, info.FocusItemIndex, ref start);
            }

            // The children are then shifted relative to the line edge of the last child, its
            // furthest end in normal layout or its nearest start in reversed layout.
            ScrollableItem lastVisibleChild = GetChildAt(childCount - 1);
            if (!shouldReverseLayout)
            {
                CalculateOffesetChildRectLtR(GetColumnMaxEnd(lastVisibleChild));
            }
            else
            {
                CalculateOffesetChildRectRtL(GetColumnMinStart(lastVisibleChild));
            }

            // The snapshot is passed in by value of reference and cleared only after the animation
            // has been configured from it.
            ConfigureFocusMoveAnimation(prevFocusItem, focusedItem, recycler, childInfo, childCount);

            childInfo.Clear();
        }

        /// <summary>
        /// A vertical grid that pushes back horizontally gets its own animation; every other case
        /// uses the base class. It expects childInfo to hold an entry for each child view, as
        /// MoveFocus builds it, because the dictionary indexer is used without a lookup check.
        /// </summary>
        internal override void ConfigureFocusMoveAnimation(ScrollableItem prevFocusItem,
            ScrollableItem focusedItem, Recycler recycler, Dictionary<View, Rect> childInfo, int childCount)
        {
            if (orientation == LinearLayoutManager.HORIZONTAL || !GridVPushBackHorizontally)
            {
                base.ConfigureFocusMoveAnimation(prevFocusItem, focusedItem, recycler, childInfo, childCount);
                return;
            }

            pushBackAni.Clear();
            for (int index = 0; index < childCount; index++)
            {
                ScrollableItem child = GetChildAt(index);
                if (child == null || child.ItemView == null) continue;

                // Only views whose drawn X changes are animated, and only along PositionX, since
                // this push-back moves items within a row.
                if (!childInfo[child.ItemView].X.Equals(child.Rect.X + child.Padding.Left))
                {
                    pushBackAni.AnimateTo(child.ItemView,
                        "PositionX",
                        child.Rect.X + child.Padding.Left);
                }
            }
            pushBackAni.Play();

            // When no item gains focus, the previous item is the one kept on screen; only vertical
            // scrolling is applied, and only when the required amount is non-zero.
            ScrollableItem focusingItem = focusedItem != null ? focusedItem : prevFocusItem;
            Vector2 scrollAmountY = GetChildOnScreenScrollAmount(focusingItem);
            if (!scrollAmountY.Y.Equals(0))
            {
                ScrollVerticallyBy(scrollAmountY.Y,
                   recycler, false, true);
            }
        }

        /// <summary>
        /// Plays an edge bounce on the focused item's span index when focus cannot move in the
        /// given direction; it does nothing while the focus effect is off, while scrolling, without
        /// a focused item, or while a bounce is already playing.
        /// </summary>
        internal override void PlayBounceBackMotion(View.FocusDirection direction)
        {
            FluxLogger.FatalP("direction:%s1", s1: FluxLogger.EnumToString(direction));
            if (!InputDeviceManager.Instance.FocusEffectEnabled)
            {
                FluxLogger.WarnP("FocusEffectEnabled is false, NOT support bounce back.");
                return;
            }

            if (IsScrolling())
            {
                FluxLogger.WarnP("Scrolling...BounceBack return.");
                return;
            }

            ScrollableItem focusedItem = GetFocusedItem();
            if (focusedItem == null)
            {
                FluxLogger.WarnP("FocusedItem is null...BounceBack return.");
                return;
            }

            // Delete, focus-move and swap motions are stopped, leaving other motions running.
            StopMotion(LinearLayoutManager.MOTION_DELETE);
            StopMotion(LinearLayoutManager.MOTION_FOCUSMOVE);
            StopMotion(LinearLayoutManager.MOTION_SWAPITEM);

            if (bounceBackAni == null)
            {
                bounceBackAni = new FluxAnimationPlayer(MotionTypes.Undefined);
            }
            else if (bounceBackAni.State == FluxAnimationPlayer.States.Playing)
            {
                return;
            }

            bounceBackAni.Clear();

            // Left and Up walk the children from the first to the last with a sign of 1, or from
            // last to first when the layout is reversed; Right and Down use the opposite walk with
            // a sign of -1. Any other direction plays the cleared animation with nothing added.
            if (direction == View.FocusDirection.Left || direction == View.FocusDirection.Up)
            {
                if (shouldReverseLayout)
                {
                    ConfigureBounceBack(GetChildCount() - 1, -1, focusedItem.ItemIndex % spanCount, spanCount, 1);
                }
                else
                {
                    ConfigureBounceBack(0, GetChildCount(), focusedItem.ItemIndex % spanCount, spanCount, 1);
                }
            }
            else if (direction == View.FocusDirection.Right || direction == View.FocusDirection.Down)
            {
                if (shouldReverseLayout)
                {
                    ConfigureBounceBack(0, GetChildCount(), focusedItem.ItemIndex % spanCount, spanCount, -1);
                }
                else
                {
                    ConfigureBounceBack(GetChildCount() - 1, -1, focusedItem.ItemIndex % spanCount, spanCount, -1);
                }
            }
            bounceBackAni.Play();
        }

        /// <summary>
        /// Returns false for every request without changing the layout.
        /// </summary>
        internal override bool InsertItem(int groupIndex, int itemIndex, Recycler recycler)
        {
            return false;
        }

        /// <summary>
        /// Returns false for every request without changing the layout.
        /// </summary>
        internal override bool DeleteItem(ScrollableItem deleteItem, Recycler recycler)
        {
            return false;
        }

        /// <summary>
        /// Returns every child to an unpadded rectangle the size of its view, in the same way
        /// MoveFocus does before recomputing push-back.
        /// </summary>
        internal override void ResetItems()
        {
            int childCount = GetChildCount();
            for (int index = 0; index < childCount; index++)
            {
                ScrollableItem child = GetChildAt(index);
                if (child == null || child.ItemView == null) continue;

                if (IsLayoutRTL())
                {
                    child.Rect.X += child.Padding.Left + child.Padding.Right;
                }
                child.Padding.Left = child.Padding.Right =
                                     child.Padding.Top = child.Padding.Bottom = 0;
                child.Rect.Width = child.ItemView.SizeWidth;
                child.Rect.Height = child.ItemView.SizeHeight;
            }
        }

        /// <summary>
        /// Adds push-back padding to the children that share the focused item's line of push-back:
        /// the focused item grows by half its scale growth on each side, and later items get the
        /// full growth on their leading side. The offset parameter is not read here.
        /// </summary>
        internal override void CalculateChildrenRect(
            int focusGroupIndex, int focusItemIndex, ref float offset)
        {
            // Items after the focus that come before the focused child in child order use this
            // constant factor, because the factor is read from the focused child only when the
            // loop reaches it.
            float focusScaleFactor = Constant.SCALE_IMAGE_FOCUS_IN;

            int childCount = GetChildCount();
            for (int index = 0; index < childCount; index++)
            {
                ScrollableItem child = GetChildAt(index);
                if (child == null || child.ItemView == null) continue;

                if (!ItemNeedPushBack(child, focusGroupIndex, focusItemIndex)) continue;

                if (child.ItemIndex == focusItemIndex)
                {
                    if (orientation == LinearLayoutManager.HORIZONTAL || GridVPushBackHorizontally)
                    {
                        focusScaleFactor = GetItemScaleFactorByState(child, StateUtility.Focused).X;
                        // With a 200 wide view and a focused scale of 1.5, each side gets
                        // (int)(200 * 0.5 / 2) = 50, giving a rectangle width of 300.
                        child.Padding.Left = child.Padding.Right = (int)(child.ItemView.SizeWidth * (focusScaleFactor - 1) / 2);
                        child.Rect.Width = child.ItemView.SizeWidth + child.Padding.Left + child.Padding.Right;
                    }
                    else
                    {
                        focusScaleFactor = GetItemScaleFactorByState(child, StateUtility.Focused).Y;
                        child.Padding.Top = child.Padding.Bottom = (int)(child.ItemView.SizeHeight * (focusScaleFactor - 1) / 2);
                        child.Rect.Height = child.ItemView.SizeHeight + child.Padding.Top + child.Padding.Bottom;
                    }
                }
                else if (child.ItemIndex > focusItemIndex)
                {
                    // Right for Horizontal or Down for Vertical
                    if (orientation == LinearLayoutManager.HORIZONTAL || GridVPushBackHorizontally)
                    {
                        // Later items take the whole growth on the side facing the focused item,
                        // the left in left-to-right layout and the right otherwise; with the
                        // example above that is 100, again giving width 300.
                        if (!IsLayoutRTL())
                        {
                            child.Padding.Left = (int)(child.ItemView.SizeWidth * (focusScaleFactor - 1));
                        }
                        else
                        {
                            child.Padding.Right = (int)(child.ItemView.SizeWidth * (focusScaleFactor - 1));
                        }
                        child.Rect.Width = child.ItemView.SizeWidth + child.Padding.Left + child.Padding.Right;
                    }
                    else
                    {
                        child.Padding.Top = (int)(child.ItemView.SizeHeight * (focusScaleFactor - 1));
                        child.Rect.Height = child.ItemView.SizeHeight + child.Padding.Top + child.Padding.Bottom;
                    }
                }

                // In right-to-left layout the origin moves left by the added padding, which keeps
                // the view's right edge fixed; ResetItems and MoveFocus undo this shift.
                if (IsLayoutRTL())
                {
                    child.Rect.X -= child.Padding.Left + child.Padding.Right;
                }
            }
        }

        /// <summary>
        /// Makes sure focus lands on a fully visible item after a page move or a scroll that hid
        /// the focused item, keeping the same span index where possible.
        /// </summary>
        internal override void UpdateFocusHandler()
        {
            ScrollableItem prevFocus = GetFocusedItem();

            FluxLogger.InfoP("Prev focusItem:[%d1] %d2,%d3 info.FocusItemIndex:%d4,%d5 FocusHintSide: %s1",
                prevFocus?.ItemView?.ID ?? 0, prevFocus?.GroupIndex ?? -1, prevFocus?.ItemIndex ?? -1,
                info.FocusGroupIndex, info.FocusItemIndex, info.FocusHintSide.ToString());

            if (info.PageMoving == true || !IsItemVisible(prevFocus, true, true))
            {
                ScrollableItem itemForAnchor = null;

                // The span index to keep comes from the previous focus or, when there is none,
                // from the stored focus index; the null-propagating % yields null for a missing
                // item and falls back. With span 4 and index 9 it is 1.
                int anchorSpan = prevFocus?.ItemIndex % SpanCount ?? info.FocusItemIndex % spanCount;

                int childCount = GetChildCount();

                // The scan starts from the side given by FocusHintSide, so the first match is the
                // one nearest that side.
                int start = info.FocusHintSide == ScrollableInfo.SideType.START ? 0 : (childCount - 1);
                int end = info.FocusHintSide == ScrollableInfo.SideType.START ? childCount : -1;
                int step = info.FocusHintSide == ScrollableInfo.SideType.START ? 1 : -1;
                // Every child is checked, up to the last in the scan direction; with no children none is.
                for (int i = start; i != end; i += step)
                {
                    ScrollableItem visibleItem = GetChildAt(i);
                    if (visibleItem == null || !visibleItem.IsViewOrFolder) continue;

                    if (IsItemVisible(visibleItem, true, true) &&
                        ((visibleItem.ItemIndex % SpanCount) == anchorSpan))
                    {
                        itemForAnchor = visibleItem;
                        break;
                    }
                }

                // With no visible item at that span index, the first or last fully visible item on
                // the hinted side is used instead.
                if (itemForAnchor != null)
                {
                    prevFocus = itemForAnchor;
                }
                else
                {
                    prevFocus = (info.FocusHintSide == ScrollableInfo.SideType.START) ?
                        FindFirstCompleteVisibleItem(true) : FindLastCompleteVisibleItem(true);
                }
            }

            FluxLogger.InfoP("Next focusItem:[%d1] %d2,%d3",
                prevFocus?.ItemView?.ID ?? 0, prevFocus?.GroupIndex ?? -1, prevFocus?.ItemIndex ?? -1);

            // Focus is set only when the chosen view differs from the current focus view.
            if ((prevFocus != null) && (prevFocus.ItemView != null) &&
                (prevFocus.ItemView != FocusManager.Instance.GetCurrentFocusView()))
            {
                FocusManager.Instance.SetCurrentFocusView(prevFocus.ItemView);
            }

            // The hint and the page-move flag serve a single call and are reset on each path.
            info.FocusHintSide = ScrollableInfo.SideType.NONE;
            info.PageMoving = false;
        }

        /// <summary>
        /// Gives the last computed span count, which is -1 in auto-fit mode before any layout has
        /// run.
        /// </summary>
        public override int SpanCount
        {
            get
            {
                return spanCount;
            }
        }

        /// <summary>
        /// Tells whether a new item lies in the requested direction from the focused one, judged by
        /// line index when the grid scrolls in that direction and by span index otherwise; Left and
        /// Right swap in right-to-left layout, and any other direction gives false.
        /// </summary>
        private bool IsCandidate(int focusedSpanIndex, int focusedColumnIndex, int newSpanIndex, int newColumnIndex, View.FocusDirection direction)
        {
            bool rtl = IsLayoutRTL();
            if (ScrollableUtil.IsScrollable(this, direction))
            {
                if (direction == View.FocusDirection.Up)
                {
                    return newColumnIndex < focusedColumnIndex;
                }
                else if (direction == View.FocusDirection.Down)
                {
                    return newColumnIndex > focusedColumnIndex;
                }
                else if (direction == View.FocusDirection.Left)
                {
                    return (!rtl) ? newColumnIndex < focusedColumnIndex :
                        newColumnIndex > focusedColumnIndex;
                }
                else if (direction == View.FocusDirection.Right)
                {
                    return (!rtl) ? newColumnIndex > focusedColumnIndex :
                        newColumnIndex < focusedColumnIndex;
                }
            }
            else
            {
                if (direction == View.FocusDirection.Up)
                {
                    return newSpanIndex < focusedSpanIndex;
                }
                else if (direction == View.FocusDirection.Down)
                {
                    return newSpanIndex > focusedSpanIndex;
                }
                else if (direction == View.FocusDirection.Left)
                {
                    return (!rtl) ? newSpanIndex < focusedSpanIndex :
                        newSpanIndex > focusedSpanIndex;
                }
                else if (direction == View.FocusDirection.Right)
                {
                    return (!rtl) ? newSpanIndex > focusedSpanIndex :
                        newSpanIndex < focusedSpanIndex;
                }
            }
            return false;
        }

        private bool IsBetterCandidate(ScrollableItem focusedItem, ScrollableItem newItem, ScrollableItem candidateItem, View.FocusDirection direction)
        {
            // Items whose group has no entry in columnsStart cannot be ranked and are rejected.
            if (!(focusedItem.GroupIndex >= 0 && focusedItem.GroupIndex < columnsStart.Count &&
                newItem.GroupIndex >= 0 && newItem.GroupIndex < columnsStart.Count))
            {
                return false;
            }

            int focusedSpanIndex = focusedItem.ItemIndex % spanCount;
            // A global line index is the group's first line plus the line within the group, so
            // lines of different groups compare directly.
            int focusedColumnIndex = columnsStart[focusedItem.GroupIndex] + focusedItem.ItemIndex / spanCount;
            int newSpanIndex = newItem.ItemIndex % spanCount;
            int newColumnIndex = columnsStart[newItem.GroupIndex] + newItem.ItemIndex / spanCount;

            if (!IsCandidate(focusedSpanIndex, focusedColumnIndex, newSpanIndex, newColumnIndex, direction))
            {
                return false;
            }

            // The first qualifying item becomes the candidate without further comparison.
            if (candidateItem == null)
            {
                return true;
            }

            if (!(candidateItem.GroupIndex >= 0 && candidateItem.GroupIndex < columnsStart.Count))
            {
                return false;
            }

            int candidateSpanIndex = candidateItem.ItemIndex % spanCount;
            int candidateColumnIndex = columnsStart[candidateItem.GroupIndex] + candidateItem.ItemIndex / spanCount;

            int newDirectOffset = Math.Abs(newColumnIndex - focusedColumnIndex);
            int candidateDirectOffset = Math.Abs(candidateColumnIndex - focusedColumnIndex);
            if (newDirectOffset < candidateDirectOffset)
            {
                return true;
            }
            else if (newDirectOffset == candidateDirectOffset)
            {
                return Math.Abs(newSpanIndex - focusedSpanIndex) < Math.Abs(candidateSpanIndex - focusedSpanIndex);
            }

            return false;
        }

        /// <summary>
        /// Gives the index of the last item at span index rowIndex in the group, on the last line
        /// when that line reaches rowIndex, otherwise one line earlier.
        /// </summary>
        private int LastItemIndexInRow(int groupIndex, int rowIndex)
        {
            int itemCount = GetItemCount(groupIndex);
            // Start of the last line; 7 items with span 3 give 6. Span index 0 then gives 6, and
            // span index 1 gives 7, which is not below 7, so the result is 7 - 3 = 4.
            int column_last_row = itemCount / spanCount * spanCount;

            if(column_last_row + rowIndex < itemCount)
            {
                return column_last_row + rowIndex;
            }

            return column_last_row + rowIndex - spanCount;
        }

        /// <summary>
        /// Walks along one span index, one line at a time and one call per step, to find the next
        /// focusable item: it goes through the current group, then the neighbouring groups, then
        /// wraps to the neighbouring span index. It returns null when the walk runs out in every
        /// direction.
        /// </summary>
        private ScrollableItem NextFocusableItemInRow(
            int rowIndex, int currentGroupIndex, int currentItemIndex, int itemDirection)
        {
            // Toward the head each step goes back by spanCount; a reachable item that is missing
            // or not focusable is passed over by the recursive call.
            if (itemDirection == LayoutState.ITEM_DIRECTION_HEAD)
            {
                if (currentItemIndex - spanCount >= 0)
                {
                    int nextItemIndex = currentItemIndex - spanCount;
                    ScrollableItem item = GetItem(currentGroupIndex, nextItemIndex);
                    if (item != null && item.ItemView != null && item.ItemView.Focusable)
                    {
                        return item;
                    }

                    return NextFocusableItemInRow(
                        rowIndex, currentGroupIndex, nextItemIndex, itemDirection);
                }

                int nextGroupIndex = currentGroupIndex - 1;
                if (nextGroupIndex >= 0)
                {
                    // The start is placed one line past the previous group's last item at this
                    // span index, so the next step lands exactly on that item.
                    return NextFocusableItemInRow(rowIndex, nextGroupIndex,
                        LastItemIndexInRow(nextGroupIndex, rowIndex) + spanCount, itemDirection);
                }

                // After the first group, the walk moves to the previous span index and restarts
                // beyond the end of the last group.
                int nextRowIndex = rowIndex - 1;
                if (nextRowIndex >= 0)
                {
                    return NextFocusableItemInRow(
                        nextRowIndex, GetGroupCount() - 1,
                        LastItemIndexInRow(GetGroupCount() - 1, nextRowIndex) + spanCount, itemDirection);
                }
            }
            else
            {
                // Toward the tail each step goes forward by spanCount while it stays within the
                // group's item count.
                if (currentItemIndex + spanCount < GetItemCount(currentGroupIndex))
                {
                    int nextItemIndex = currentItemIndex + spanCount;
                    ScrollableItem item = GetItem(currentGroupIndex, nextItemIndex);
                    if (item != null && item.ItemView != null && item.ItemView.Focusable)
                    {
                        return item;
                    }

                    return NextFocusableItemInRow(
                        rowIndex, currentGroupIndex, nextItemIndex, itemDirection);
                }

                int nextGroupIndex = currentGroupIndex + 1;
                if (nextGroupIndex < GetGroupCount())
                {
                    // Starting at rowIndex - spanCount makes the first step land on item rowIndex
                    // of the next group.
                    return NextFocusableItemInRow(rowIndex, nextGroupIndex,
                        rowIndex - spanCount, itemDirection);
                }

                // After the last group, the walk moves to the next span index and restarts before
                // the start of group 0; it ends once the span index reaches spanCount.
                int nextRowIndex = rowIndex + 1;
                if (nextRowIndex < spanCount)
                {
                    return NextFocusableItemInRow(nextRowIndex, 0,
                        nextRowIndex - spanCount, itemDirection);
                }
            }

            return null;
        }

        /// <summary>
        /// Positions one item of a vertical grid: equal-width cells across the row, the given row
        /// height, a Y from the layout offset, and push-back padding when the item shares the
        /// focused item's column or, with GridVPushBackHorizontally, its row.
        /// </summary>
        private void LayoutItemInRow(ScrollableItem item, float rowHeight, int focusGroupIndex, int focusItemIndex)
        {
            if (item == null || item.ItemView == null) return;

            // Padding is cleared first so a push-back from an earlier layout is not carried over.
            item.Padding.Left = item.Padding.Right =
                               item.Padding.Top = item.Padding.Bottom = 0;

            // Cell width splits the inner width minus the gaps between cells; width 1000, no
            // padding, gap 20 and span 4 give (1000 - 60) / 4 = 235.
            item.Rect.Width = (SizeWidth - PaddingLeft - PaddingRight - ColGap * (spanCount - 1)) / spanCount;
            item.Rect.Height = rowHeight;

            int spanIndex = item.ItemIndex % spanCount;

            // Laying out toward the end puts the top edge at the offset; toward the start the
            // offset is the bottom edge, so the row is placed above it.
            if (layoutState.LayoutDirection == LayoutState.LAYOUT_END)
            {
                item.Rect.Y = layoutState.Offset;
            }
            else
            {
                item.Rect.Y = layoutState.Offset - rowHeight;
            }

            // With the numbers above, span index 2 gets X = 0 + 255 * 2 = 510, and in
            // right-to-left layout span index 0 gets X = 1000 - 0 - 0 - 235 = 765.
            if (IsLayoutRTL())
            {
                item.Rect.X = SizeWidth - PaddingRight - (item.Rect.Width + ColGap) * spanIndex
                    - item.Rect.Width;
            }
            else
            {
                item.Rect.X = PaddingLeft + (item.Rect.Width + ColGap) * spanIndex;
            }

            if (PushedBackEnabled && item.ItemType == ScrollableItem.Type.TYPE_ITEM_VIEW)
            {
                if (!GridVPushBackHorizontally)
                {
                    // Vertical push-back: the focused item's height grows by half the scale growth
                    // at top and bottom; with height 300 and scale 1.5 each side gets 75, for 450.
                    // Later items in the same column get 150 on top, or on the bottom when the
                    // layout is reversed.
                    if (item.GroupIndex == focusGroupIndex &&
                       item.ItemIndex % spanCount == focusItemIndex % spanCount)
                    {
                        if (item.ItemIndex == focusItemIndex)
                        {
                            item.Padding.Bottom = item.Padding.Top =
                                (int)(rowHeight * (GetItemScaleFactorByState(item, StateUtility.Focused).Y - 1) / 2);
                            item.Rect.Height += item.Padding.Top + item.Padding.Bottom;
                        }
                        else if (item.ItemIndex > focusItemIndex)
                        {
                            if (!shouldReverseLayout)
                            {
                                item.Padding.Top = (int)(rowHeight * (GetItemScaleFactorByState(item, StateUtility.Focused).Y - 1));
                            }
                            else
                            {
                                item.Padding.Bottom = (int)(rowHeight * (GetItemScaleFactorByState(item, StateUtility.Focused).Y - 1));
                            }
                            item.Rect.Height += item.Padding.Top + item.Padding.Bottom;
                        }
                    }
                }
                else
                {
                    // Horizontal push-back within the row is sized from the view's own width, not
                    // from the cell width, and later items in the row get the whole growth on
                    // their leading side.
                    if (item.GroupIndex == focusGroupIndex &&
                       item.ItemIndex / spanCount == focusItemIndex / spanCount)
                    {
                        if (item.ItemIndex == focusItemIndex)
                        {
                            item.Padding.Left = item.Padding.Right =
                                (int)(item.ItemView.SizeWidth * (GetItemScaleFactorByState(item, StateUtility.Focused).X - 1) / 2);
                            item.Rect.Width = item.ItemView.SizeWidth + item.Padding.Left + item.Padding.Right;
                        }
                        else if (item.ItemIndex > focusItemIndex)
                        {
                            if (!IsLayoutRTL())
                            {
                                item.Padding.Left = (int)(item.ItemView.SizeWidth * (GetItemScaleFactorByState(item, StateUtility.Focused).X - 1));
                            }
                            else
                            {
                                item.Padding.Right = (int)(item.ItemView.SizeWidth * (GetItemScaleFactorByState(item, StateUtility.Focused).X - 1));
                            }
                            item.Rect.Width = item.ItemView.SizeWidth + item.Padding.Left + item.Padding.Right;
                        }

                        if (IsLayoutRTL())
                        {
                            item.Rect.X -= item.Padding.Left + item.Padding.Right;
                        }
                    }
                }
            }

            // In auto-fit mode the view fills its cell across the row, while its height stays
            // fixed.
            item.ItemView.LayoutParam.WidthResizePolicy = autoFit ?
                ResizePolicyTypes.FillToParent : ResizePolicyTypes.Fixed;
            item.ItemView.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;

            item.LayoutView(layoutState.ApplyPosition);
        }

        /// <summary>
        /// Positions one item of a horizontal grid: equal-height cells down the column below any
        /// group title, the given column width, an X from the layout offset, and push-back padding
        /// when the item shares the focused item's span index.
        /// </summary>
        private void LayoutItemInColumn(ScrollableItem item, float columnWidth, int focusGroupIndex, int focusItemIndex)
        {
            if (item == null || item.ItemView == null) return;

            item.Padding.Left = item.Padding.Right =
                               item.Padding.Top = item.Padding.Bottom = 0;

            int groupTitleHeight = GetGroupTitleHeight(item.LayoutGroupIndex);
            // A group title adds its height plus TitleGap to the top padding; a title height of 0
            // adds nothing.
            float paddingTop = PaddingTop + (groupTitleHeight == 0 ? 0 : groupTitleHeight + TitleGap);

            item.Rect.Width = columnWidth;
            // With height 1080, top padding 0, a 60 high title, TitleGap 20, bottom padding 0,
            // RowGap 20 and span 3, paddingTop is 80 and each cell is (1080 - 80 - 0 - 40) / 3 =
            // 320 high.
            item.Rect.Height = (SizeHeight - paddingTop - PaddingBottom - RowGap * (spanCount - 1)) / spanCount;

            int spanIndex = item.ItemIndex % spanCount;

            if (layoutState.LayoutDirection == LayoutState.LAYOUT_END)
            {
                item.Rect.X = layoutState.Offset;
            }
            else
            {
                item.Rect.X = layoutState.Offset - columnWidth;
            }

            // With those numbers, span index 2 gets Y = 80 + 340 * 2 = 760.
            item.Rect.Y = paddingTop + (item.Rect.Height + RowGap) * spanIndex;

            if (PushedBackEnabled && item.ItemType == ScrollableItem.Type.TYPE_ITEM_VIEW)
            {
                if (item.GroupIndex == focusGroupIndex &&
                   item.ItemIndex % spanCount == focusItemIndex % spanCount)
                {
                    // The focused item widens by half the scale growth on each side; later items
                    // in the same span index get the whole growth on the left, or on the right
                    // when the layout is reversed.
                    if (item.ItemIndex == focusItemIndex)
                    {
                        item.Padding.Left = item.Padding.Right =
                            (int)(columnWidth * (GetItemScaleFactorByState(item, StateUtility.Focused).X - 1) / 2);
                        item.Rect.Width += item.Padding.Left + item.Padding.Right;
                    }
                    else if (item.ItemIndex > focusItemIndex)
                    {
                        if (!shouldReverseLayout)
                        {
                            item.Padding.Left = (int)(columnWidth * (GetItemScaleFactorByState(item, StateUtility.Focused).X - 1));
                        }
                        else
                        {
                            item.Padding.Right = (int)(columnWidth * (GetItemScaleFactorByState(item, StateUtility.Focused).X - 1));
                        }
                        item.Rect.Width += item.Padding.Left + item.Padding.Right;
                    }

                    // In reversed layout the origin moves left by the added padding, keeping the
                    // right edge in place.
                    if (shouldReverseLayout)
                    {
                        item.Rect.X -= item.Padding.Left + item.Padding.Right;
                    }
                }
            }

            // In auto-fit mode the view fills its cell down the column, while its width stays
            // fixed.
            item.ItemView.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            item.ItemView.LayoutParam.HeightResizePolicy = autoFit ?
                ResizePolicyTypes.FillToParent : ResizePolicyTypes.Fixed;

            item.LayoutView(layoutState.ApplyPosition);
        }

        /// <summary>
        /// Tells whether an item takes part in push-back for the given focus: it must be an item
        /// view in the focused group, with push-back on.
        /// </summary>
        private bool ItemNeedPushBack(ScrollableItem item, int focusGroupIndex, int focusItemIndex)
        {
            if (!PushedBackEnabled || item.ItemType != ScrollableItem.Type.TYPE_ITEM_VIEW ||
                item.GroupIndex != focusGroupIndex)
            {
                return false;
            }

            // Horizontal grids and vertical grids pushing down match on span index, the same
            // column or row across lines; a vertical grid pushing horizontally matches on line
            // index, the same row.
            if (orientation == LinearLayoutManager.HORIZONTAL || !GridVPushBackHorizontally)
            {
                if (item.ItemIndex % spanCount != focusItemIndex % spanCount) return false;
            }
            else
            {
                if (item.ItemIndex / spanCount != focusItemIndex / spanCount) return false;
            }

            return true;
        }

        /// <summary>
        /// Gives the span count to use for the given item: the stored value, or in auto-fit mode
        /// the number of items that fit across the non-scrolling axis. A result of zero throws.
        /// </summary>
        private int GetSpanCount(int baseGroupIndex, int baseItemIndex)
        {
            int calculatedSpanCount = spanCount;
            if (autoFit)
            {
                Size2D itemSize = GetItemSize(baseGroupIndex, baseItemIndex, StateUtility.Normal);
                if (itemSize != null)
                {
                    if (orientation == LinearLayoutManager.VERTICAL)
                    {
                        // Each item takes its size plus one gap, and the container gains one extra
                        // gap for the last item; width 1000, gap 20 and item width 300 give (1020
                        // / 320) = 3.
                        calculatedSpanCount = (int)((SizeWidth + ColGap) / (itemSize.Width + ColGap));
                    }
                    else
                    {
                        calculatedSpanCount = (int)((SizeHeight + RowGap) / (itemSize.Height + RowGap));
                    }
                }
                else
                {
                    // With no item size defined, auto-fit falls back to a single item per line.
                    calculatedSpanCount = 1;
                }
            }

            if (calculatedSpanCount == 0)
            {
                throw new InvalidOperationException(
                    "Grid's span count is zero. please check SpanCount or Item & Grid's size");
            }
            return calculatedSpanCount;
        }
    }
}
