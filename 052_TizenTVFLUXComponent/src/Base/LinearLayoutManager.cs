using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Places the items of a list in a row or column: from an anchor item, each next item goes after the
    /// last one with <see cref="ItemGap"/> between them until the shown area is full, and the list scrolls to keep
    /// the focused item shown. A horizontal list runs from the right in a right-to-left UI.</summary>
    internal class LinearLayoutManager : ScrollableLayoutManager
    {
        internal const int HORIZONTAL = 0;

        internal const int VERTICAL = 1;

        internal const string MOTION_DELETE = "Delete";

        internal const string MOTION_FOCUSMOVE = "FocusMove";

        internal const string MOTION_SWAPITEM = "SwapItem";

        internal const string MOTION_BOUNCEBACK = "BounceBack";

        /// <summary>The units an item moves in the bounce-back motion.</summary>
        private const int BounceBackUnit = 3;

        protected readonly int orientation;
        protected readonly OrientationHelper orientationHelper;
        protected bool shouldReverseLayout;
        protected FluxAnimationPlayer pushBackAni;
        protected FluxAnimationPlayer bounceBackAni;
        private AnchorInfo pendingAnchor;

        public LinearLayoutManager(int orientation)
        {
            this.orientation = orientation;
            orientationHelper = new OrientationHelper(orientation);
        }

        /// <summary>Whether the focused item pushes the items after it back by its focus growth.</summary>
        internal bool PushedBackEnabled { get; set; }

        /// <summary>The gap between two items along the list, in pixels.</summary>
        internal float ItemGap { get; set; }

        /// <summary>The gap between two columns of a grid, in pixels.</summary>
        internal float ColGap { get; set; }

        /// <summary>The gap between two rows of a grid, in pixels.</summary>
        internal float RowGap { get; set; }

        /// <summary>The gap between two groups, in pixels.</summary>
        internal float GroupGap { get; set; }

        /// <summary>The gap under a group's title, in pixels.</summary>
        internal float TitleGap { get; set; }

        /// <summary>The items a row holds across the scrolling (one in a linear list).</summary>
        public virtual int SpanCount
        {
            get => 1;
            set
            {
            }
        }

        private float AxisSize => orientation == VERTICAL ? SizeHeight : SizeWidth;

        private float AxisPaddingStart => orientation == VERTICAL ? PaddingTop : (IsLayoutRTL() ? PaddingRight : PaddingLeft);

        private float AxisPaddingEnd => orientation == VERTICAL ? PaddingBottom : (IsLayoutRTL() ? PaddingLeft : PaddingRight);

        internal override bool CanScrollHorizontally()
        {
            return orientation == HORIZONTAL;
        }

        internal override bool CanScrollVertically()
        {
            return orientation == VERTICAL;
        }

        public virtual int GetColumnCount(int groupIndex)
        {
            return 1;
        }

        protected virtual int GetColumnCount(int groupIndex, int startItemIndex, int endItemIndex)
        {
            return 1;
        }

        internal virtual float GetColumnStart(ScrollableItem item)
        {
            return 0;
        }

        internal virtual float GetColumnEnd(ScrollableItem item)
        {
            return 0;
        }

        internal virtual float GetColumnMinStart(ScrollableItem item)
        {
            return 0;
        }

        internal virtual float GetColumnMaxEnd(ScrollableItem item)
        {
            return 0;
        }

        internal override bool InsertItem(int groupIndex, int itemIndex, Recycler recycler)
        {
            return false;
        }

        internal override bool DeleteItem(ScrollableItem deleteItem, Recycler recycler)
        {
            return false;
        }

        /// <summary>Takes the push-back room off every item.</summary>
        internal virtual void ResetItems()
        {
            int childCount = GetChildCount();
            for (int index = 0; index < childCount; index++)
            {
                ScrollableItem child = GetChildAt(index);
                if (child?.ItemView == null)
                {
                    continue;
                }
                child.Padding.Left = child.Padding.Right = child.Padding.Top = child.Padding.Bottom = 0;
                child.Rect.Width = child.ItemView.SizeWidth;
                child.Rect.Height = child.ItemView.SizeHeight;
            }
        }

        /// <summary>Gives the focus to the focused item, or to the first (or last) wholly shown one when it is gone.</summary>
        internal virtual void UpdateFocusHandler()
        {
            ScrollableItem focus = GetFocusedItem();
            if (focus == null || !IsItemVisible(focus, true, true))
            {
                focus = info.FocusHintSide == ScrollableInfo.SideType.END ? FindLastCompleteVisibleItem(true) : FindFirstCompleteVisibleItem(true);
            }
            if (focus?.ItemView != null && focus.ItemView != FocusManager.Instance.GetCurrentFocusView())
            {
                FocusManager.Instance.SetCurrentFocusView(focus.ItemView);
            }
            info.FocusHintSide = ScrollableInfo.SideType.NONE;
            info.PageMoving = false;
        }

        /// <summary>The items shake toward the edge the focus hit and come back.</summary>
        internal virtual void PlayBounceBackMotion(View.FocusDirection direction)
        {
            if (IsScrolling() || GetFocusedItem() == null)
            {
                return;
            }
            if (bounceBackAni == null)
            {
                bounceBackAni = new FluxAnimationPlayer(MotionTypes.Undefined);
                motions[MOTION_BOUNCEBACK] = bounceBackAni;
            }
            else if (bounceBackAni.State == FluxAnimationPlayer.States.Playing)
            {
                return;
            }
            bounceBackAni.Clear();
            bool towardStart = direction == View.FocusDirection.Left || direction == View.FocusDirection.Up;
            if (towardStart != shouldReverseLayout)
            {
                ConfigureBounceBack(0, GetChildCount(), 0, 1, 1);
            }
            else
            {
                ConfigureBounceBack(GetChildCount() - 1, -1, 0, 1, -1);
            }
            bounceBackAni.Play();
        }

        /// <summary>Adds the bounce of the children from start (up to, not with, end) in one span lane: each moves
        /// a few units the given way and back, 33 ms after the one before (at most five steps).</summary>
        internal void ConfigureBounceBack(int start, int end, int span, int spanCount, int direction)
        {
            if (bounceBackAni == null || spanCount <= 0)
            {
                return;
            }
            string property = orientation == VERTICAL ? "PositionY" : "PositionX";
            int step = start <= end ? 1 : -1;
            int bounceIndex = 0;
            for (int index = start; index != end; index += step)
            {
                ScrollableItem child = GetChildAt(index);
                if (child?.ItemView == null || (child.IsViewOrFolder && child.ItemIndex % spanCount != span))
                {
                    continue;
                }
                float position = orientation == VERTICAL ? child.ItemView.PositionY : child.ItemView.PositionX;
                int startTime = 33 * bounceIndex;
                bounceBackAni.AnimateTo(child.ItemView, property, position + direction * Px(BounceBackUnit), startTime, startTime + 200);
                bounceBackAni.AnimateTo(child.ItemView, property, position, startTime + 200, startTime + 700);
                if (child.IsViewOrFolder && bounceIndex < 5)
                {
                    bounceIndex++;
                }
            }
        }

        /// <summary>Makes the anchor the first item of its line (a linear list's lines hold one item).</summary>
        internal virtual void EnsureAnchorReady(Recycler recycler, AnchorInfo anchorInfo, int itemDirection)
        {
        }

        /// <summary>Places the next item after the last one.</summary>
        internal virtual void LayoutChunk(Recycler recycler, LayoutState layoutState, LayoutChunkResult result)
        {
            int offsetGap = GetOffsetGap(layoutState);
            ScrollableItem item = Next(recycler);
            if (item?.ItemView == null)
            {
                result.Finished = true;
                return;
            }
            AddView(item, layoutState.ItemDirection == LayoutState.ITEM_DIRECTION_TAIL ? -1 : 0);
            OffsetGap(offsetGap);
            item.Padding.Left = item.Padding.Right = item.Padding.Top = item.Padding.Bottom = 0;
            // An item that fills its parent takes the list's breadth across the list (LayoutView sizes it to its rect).
            bool fillsAcross = orientation == VERTICAL ? item.ItemView.LayoutParam.WidthResizePolicy == ResizePolicyTypes.FillToParent
                : item.ItemView.LayoutParam.HeightResizePolicy == ResizePolicyTypes.FillToParent;
            item.Rect.Width = fillsAcross && orientation == VERTICAL ? SizeWidth - PaddingLeft - PaddingRight : item.ItemView.SizeWidth;
            item.Rect.Height = fillsAcross && orientation != VERTICAL ? SizeHeight - PaddingTop - PaddingBottom : item.ItemView.SizeHeight;
            float size = orientation == VERTICAL ? item.Rect.Height : item.Rect.Width;
            float along = layoutState.LayoutDirection == LayoutState.LAYOUT_END ? layoutState.Offset : layoutState.Offset - size;
            if (orientation == VERTICAL)
            {
                item.Rect.Y = along;
                item.Rect.X = IsLayoutRTL() ? SizeWidth - PaddingRight - item.Rect.Width : PaddingLeft;
            }
            else
            {
                item.Rect.X = along;
                item.Rect.Y = PaddingTop;
            }
            item.LayoutView(layoutState.ApplyPosition);
            result.Focusable = item.ItemView.Focusable;
            result.Consumed = size + offsetGap;
            layoutState.Offset += size * layoutState.LayoutDirection;
        }

        /// <summary>Sets the push-back room of the items around the focused one (a linear list has none).</summary>
        internal virtual void CalculateChildrenRect(int groupIndex, int itemIndex, ref float start)
        {
        }

        /// <summary>The next item by an arrow key: the item before or after the focused one along the list (placed
        /// first when it is not yet), or null when the key goes across the list or past its end.</summary>
        internal virtual ScrollableItem FindNextFocusableItem(ScrollableItem focusedItem, Key key)
        {
            if (focusedItem == null || key == null)
            {
                return null;
            }
            View.FocusDirection direction = ScrollableUtil.GetFocusDirection(key.KeyPressedName);
            if (!ScrollableUtil.IsScrollable(this, direction))
            {
                return null;
            }
            bool forward = direction == View.FocusDirection.Down || direction == View.FocusDirection.Right;
            if (orientation == HORIZONTAL && IsLayoutRTL())
            {
                forward = !forward;
            }
            int childCount = GetChildCount();
            int position = -1;
            for (int index = 0; index < childCount; index++)
            {
                if (GetChildAt(index) == focusedItem)
                {
                    position = index;
                    break;
                }
            }
            if (position < 0)
            {
                return null;
            }
            for (int index = position + (forward ? 1 : -1); index >= 0 && index < childCount; index += forward ? 1 : -1)
            {
                ScrollableItem child = GetChildAt(index);
                if (child?.ItemView != null && child.IsViewOrFolder && child.ItemView.Focusable)
                {
                    return child;
                }
            }
            if (recycler == null || !Step(focusedItem.GroupIndex, focusedItem.ItemIndex, forward ? LayoutState.ITEM_DIRECTION_TAIL : LayoutState.ITEM_DIRECTION_HEAD, out int groupIndex, out int itemIndex))
            {
                return null;
            }
            ScrollToPositionWithOffset(groupIndex, itemIndex, 0);
            ScrollableItem next = GetItem(groupIndex, itemIndex);
            return next?.ItemView != null && next.ItemView.Focusable ? next : null;
        }

        /// <summary>Moves the focus from one item to another: the push-back room follows and the list scrolls to
        /// show the new item.</summary>
        internal virtual void MoveFocus(ScrollableItem prevFocusItem, ScrollableItem nextFocusItem, Recycler recycler)
        {
            StopMotion(MOTION_ALL);
            Dictionary<View, Rect> childInfo = new Dictionary<View, Rect>();
            int childCount = GetChildCount();
            for (int index = 0; index < childCount; index++)
            {
                ScrollableItem child = GetChildAt(index);
                if (child?.ItemView == null)
                {
                    continue;
                }
                childInfo[child.ItemView] = new Rect(child.Rect.X + child.Padding.Left, child.Rect.Y + child.Padding.Top, child.Rect.Width, child.Rect.Height);
            }
            if (nextFocusItem != null)
            {
                info.SetFocusedIndex(nextFocusItem.GroupIndex, nextFocusItem.ItemIndex);
            }
            ConfigureFocusMoveAnimation(prevFocusItem, nextFocusItem, recycler, childInfo, childCount);
        }

        /// <summary>Moves the items to their places and scrolls the list to show the item that takes the focus.</summary>
        internal virtual void ConfigureFocusMoveAnimation(ScrollableItem prevFocusItem, ScrollableItem nextFocusItem,
            Recycler recycler, Dictionary<View, Rect> childInfo, int childCount)
        {
            for (int index = 0; index < childCount; index++)
            {
                GetChildAt(index)?.LayoutView(true);
            }
            ScrollableItem focusingItem = nextFocusItem ?? prevFocusItem;
            Vector2 amount = GetChildOnScreenScrollAmount(focusingItem);
            float along = orientation == VERTICAL ? amount.Y : amount.X;
            if (along != 0)
            {
                ScrollBy(along, recycler);
            }
        }

        /// <summary>What the list scrolls by to show an item wholly, in pixels (0 when it is shown).</summary>
        internal Vector2 GetChildOnScreenScrollAmount(ScrollableItem item)
        {
            if (item == null)
            {
                return new Vector2(0, 0);
            }
            float start = orientationHelper.GetItemStart(item);
            float end = orientationHelper.GetItemEnd(item);
            float areaStart = orientation == VERTICAL ? PaddingTop : PaddingLeft;
            float areaEnd = AxisSize - (orientation == VERTICAL ? PaddingBottom : PaddingRight);
            float amount = start < areaStart ? start - areaStart : end > areaEnd ? Math.Min(end - areaEnd, start - areaStart) : 0;
            return orientation == VERTICAL ? new Vector2(0, amount) : new Vector2(amount, 0);
        }

        /// <summary>Scrolls a vertical list by an amount, in pixels.</summary>
        internal void ScrollVerticallyBy(float amount, Recycler recycler, bool updateFocus, bool applyPosition)
        {
            if (orientation == VERTICAL)
            {
                ScrollBy(amount, recycler);
            }
        }

        /// <summary>Scrolls a horizontal list by an amount, in pixels.</summary>
        internal void ScrollHorizontallyBy(float amount, Recycler recycler, bool updateFocus, bool applyPosition)
        {
            if (orientation == HORIZONTAL)
            {
                ScrollBy(amount, recycler);
            }
        }

        /// <summary>Moves the items back by an amount, then fills the area again from the first shown one.</summary>
        private void ScrollBy(float amount, Recycler recycler)
        {
            int childCount = GetChildCount();
            for (int index = 0; index < childCount; index++)
            {
                ScrollableItem child = GetChildAt(index);
                if (child != null)
                {
                    orientationHelper.Offset(child, -amount);
                    child.LayoutView(true);
                }
            }
            ScrollableItem first = FindFirstVisibleItem(false) ?? GetChildAt(0);
            recycler = recycler ?? this.recycler;
            if (first != null && recycler != null)
            {
                pendingAnchor = new AnchorInfo { GroupIndex = first.GroupIndex, ItemIndex = first.ItemIndex, Coordinate = orientationHelper.GetItemStart(first) };
                OnLayoutChildren(recycler);
                childHelper.RemoveAndRecycleScraps(recycler);
            }
        }

        internal override void ScrollToPositionWithOffset(int groupIndex, int itemIndex, int offset)
        {
            pendingAnchor = new AnchorInfo { GroupIndex = Math.Max(0, groupIndex), ItemIndex = Math.Max(0, itemIndex), Coordinate = AxisPaddingStart + offset };
            if (recycler != null)
            {
                OnLayoutChildren(recycler);
                childHelper.RemoveAndRecycleScraps(recycler);
            }
        }

        internal override bool IsItemVisible(ScrollableItem item, bool complete = false, bool checkPadding = false)
        {
            if (item == null)
            {
                return false;
            }
            float start = orientationHelper.GetItemStart(item);
            float end = orientationHelper.GetItemEnd(item);
            float areaStart = checkPadding ? (orientation == VERTICAL ? PaddingTop : PaddingLeft) : 0;
            float areaEnd = AxisSize - (checkPadding ? (orientation == VERTICAL ? PaddingBottom : PaddingRight) : 0);
            return complete ? start >= areaStart && end <= areaEnd : end > areaStart && start < areaEnd;
        }

        /// <summary>Lays the items out from the anchor (the item asked for, else the first shown one (the item after it
        /// where that one was removed), else the focused one): toward the tail to the end of the area, then toward the head to its start
        /// and, where the last item left room at the end, over it, the items then moved toward the end.</summary>
        internal override void OnLayoutChildren(Recycler recycler)
        {
            if (childHelper == null || recycler == null)
            {
                return;
            }
            shouldReverseLayout = orientation == HORIZONTAL && IsLayoutRTL();
            AnchorInfo anchor = pendingAnchor;
            pendingAnchor = null;
            if (anchor == null)
            {
                ScrollableItem first = GetChildAt(0);
                anchor = first != null
                    ? new AnchorInfo { GroupIndex = first.GroupIndex, ItemIndex = first.PendingRemove ? first.ItemIndex + 1 : first.ItemIndex, Coordinate = LogicalStart(first) }
                    : new AnchorInfo { GroupIndex = Math.Max(0, info.FocusGroupIndex), ItemIndex = Math.Max(0, info.FocusItemIndex), Coordinate = AxisPaddingStart };
                if (first == null && (info.FocusGroupIndex > 0 || info.FocusItemIndex > 0))
                {
                    anchor.GroupIndex = 0;
                    anchor.ItemIndex = 0;
                }
            }
            childHelper.ScrapAll(recycler);
            if (GetGroupCount() <= anchor.GroupIndex || GetItemCount(anchor.GroupIndex) <= anchor.ItemIndex)
            {
                return;
            }
            EnsureAnchorReady(recycler, anchor, LayoutState.ITEM_DIRECTION_TAIL);

            // Toward the tail.
            layoutState.ItemDirection = LayoutState.ITEM_DIRECTION_TAIL;
            layoutState.LayoutDirection = shouldReverseLayout ? LayoutState.LAYOUT_START : LayoutState.LAYOUT_END;
            layoutState.Offset = shouldReverseLayout ? AxisSize - anchor.Coordinate : anchor.Coordinate;
            layoutState.CurrentGroupIndex = anchor.GroupIndex;
            layoutState.CurrentItemIndex = anchor.ItemIndex;
            layoutState.Available = AxisSize - AxisPaddingEnd - anchor.Coordinate;
            Fill(recycler);
            float room = Math.Max(0, layoutState.Available);

            // Toward the head, into the room left after the last item too (none before the first item: the items
            // are still moved toward the end).
            bool before = Step(anchor.GroupIndex, anchor.ItemIndex, LayoutState.ITEM_DIRECTION_HEAD, out int groupIndex, out int itemIndex);
            layoutState.ItemDirection = LayoutState.ITEM_DIRECTION_HEAD;
            layoutState.LayoutDirection = shouldReverseLayout ? LayoutState.LAYOUT_END : LayoutState.LAYOUT_START;
            layoutState.Offset = shouldReverseLayout ? AxisSize - anchor.Coordinate : anchor.Coordinate;
            layoutState.CurrentGroupIndex = before ? groupIndex : ScrollableItem.NO_INDEX;
            layoutState.CurrentItemIndex = itemIndex;
            layoutState.Available = anchor.Coordinate - AxisPaddingStart + room;
            Fill(recycler);
            ScrollableItem last = GetChildAt(GetChildCount() - 1);
            if (room > 0 && last != null)
            {
                if (shouldReverseLayout)
                {
                    CalculateOffesetChildRectRtL(orientationHelper.GetItemStart(last));
                }
                else
                {
                    CalculateOffesetChildRectLtR(orientationHelper.GetItemEnd(last));
                }
                for (int index = 0; index < GetChildCount(); index++)
                {
                    GetChildAt(index)?.LayoutView(layoutState.ApplyPosition);
                }
            }
        }

        /// <summary>Places items while there is room, and one more beyond the edge so the focus can move to it.</summary>
        private void Fill(Recycler recycler)
        {
            LayoutChunkResult result = new LayoutChunkResult();
            int extra = ExtraLayoutItems;
            while (layoutState.CurrentGroupIndex >= 0 && layoutState.CurrentGroupIndex < GetGroupCount())
            {
                if (layoutState.Available <= 0 && extra-- <= 0)
                {
                    break;
                }
                result.Reset();
                LayoutChunk(recycler, layoutState, result);
                if (result.Finished)
                {
                    break;
                }
                layoutState.Available -= result.Consumed;
            }
        }

        /// <summary>The items placed beyond each edge of the shown area.</summary>
        private const int ExtraLayoutItems = 1;

        /// <summary>Where an item starts, counted from the start of the list's axis (the right in a reversed list).</summary>
        private float LogicalStart(ScrollableItem item)
        {
            return shouldReverseLayout ? AxisSize - orientationHelper.GetItemEnd(item) : orientationHelper.GetItemStart(item);
        }

        /// <summary>The gap before the next item: none before the first one, the group gap too where a group ends.</summary>
        internal int GetOffsetGap(LayoutState layoutState)
        {
            if (GetChildCount() == 0)
            {
                return 0;
            }
            ScrollableItem last = layoutState.ItemDirection == LayoutState.ITEM_DIRECTION_TAIL ? GetChildAt(GetChildCount() - 1) : GetChildAt(0);
            bool newGroup = last != null && last.GroupIndex != layoutState.CurrentGroupIndex;
            return (int)(ItemGap + (newGroup ? GroupGap : 0));
        }

        /// <summary>Moves the place of the next item by a gap, the way the layout goes.</summary>
        internal void OffsetGap(int gap)
        {
            layoutState.Offset += gap * layoutState.LayoutDirection;
        }

        /// <summary>Adds a placed item to the list's children (at the end, or at a place).</summary>
        internal void AddView(ScrollableItem item, int index = -1)
        {
            childHelper?.AddView(item, index);
        }

        /// <summary>The item at the layout state's index, with its view, and moves the index on.</summary>
        internal ScrollableItem Next(Recycler recycler)
        {
            int groupIndex = layoutState.CurrentGroupIndex;
            int itemIndex = layoutState.CurrentItemIndex;
            if (groupIndex < 0 || groupIndex >= GetGroupCount() || itemIndex < 0 || itemIndex >= GetItemCount(groupIndex))
            {
                return null;
            }
            ScrollableItem item = recycler.GetItem(groupIndex, itemIndex, ScrollableItem.Type.TYPE_ITEM_VIEW);
            if (Step(groupIndex, itemIndex, layoutState.ItemDirection, out int nextGroup, out int nextItem))
            {
                layoutState.CurrentGroupIndex = nextGroup;
                layoutState.CurrentItemIndex = nextItem;
            }
            else
            {
                layoutState.CurrentGroupIndex = ScrollableItem.NO_INDEX;
                layoutState.CurrentItemIndex = ScrollableItem.NO_INDEX;
            }
            layoutState.CurrentItemType = (int)ScrollableItem.Type.TYPE_ITEM_VIEW;
            return item;
        }

        /// <summary>The index after (or before) an item, across groups; false past the list's ends.</summary>
        private bool Step(int groupIndex, int itemIndex, int itemDirection, out int nextGroup, out int nextItem)
        {
            nextGroup = groupIndex;
            nextItem = itemIndex + itemDirection;
            while (nextItem < 0 || nextItem >= GetItemCount(nextGroup))
            {
                nextGroup += itemDirection;
                if (nextGroup < 0 || nextGroup >= GetGroupCount())
                {
                    return false;
                }
                nextItem = itemDirection > 0 ? 0 : GetItemCount(nextGroup) - 1;
            }
            return true;
        }

        /// <summary>The scale of an item's view in a state (the focus-in scale when focused, else none).</summary>
        internal Vector2 GetItemScaleFactorByState(ScrollableItem item, string state)
        {
            float scale = state == StateUtility.Focused ? MotionSpec.ImageTileFocusInScaleValue : 1.0f;
            return new Vector2(scale, scale);
        }

        /// <summary>The size of a loaded item's view in pixels, or null when it is not loaded.</summary>
        internal Size2D GetItemSize(int groupIndex, int itemIndex, string state)
        {
            ScrollableItem item = GetItem(groupIndex, itemIndex);
            if (item?.ItemView == null)
            {
                return null;
            }
            return new Size2D((int)item.ItemView.SizeWidth, (int)item.ItemView.SizeHeight);
        }

        /// <summary>When the last line ends before the end of the area, the items move toward the end (never
        /// leaving room at the start).</summary>
        internal void CalculateOffesetChildRectLtR(float maxEnd)
        {
            ScrollableItem first = GetChildAt(0);
            float room = AxisSize - AxisPaddingEnd - maxEnd;
            float overStart = orientationHelper.GetItemStart(first) - AxisPaddingStart;
            if (first == null || room <= 0 || overStart >= 0)
            {
                return;
            }
            OffsetChildren(Math.Min(room, -overStart));
        }

        /// <summary>The same for a reversed layout: the last line starts after the start of the area.</summary>
        internal void CalculateOffesetChildRectRtL(float minStart)
        {
            ScrollableItem first = GetChildAt(0);
            float room = minStart - AxisPaddingEnd;
            float overEnd = orientationHelper.GetItemEnd(first) - (AxisSize - AxisPaddingStart);
            if (first == null || room <= 0 || overEnd <= 0)
            {
                return;
            }
            OffsetChildren(-Math.Min(room, overEnd));
        }

        private void OffsetChildren(float amount)
        {
            int childCount = GetChildCount();
            for (int index = 0; index < childCount; index++)
            {
                ScrollableItem child = GetChildAt(index);
                if (child != null)
                {
                    orientationHelper.Offset(child, amount);
                }
            }
        }
    }
}
