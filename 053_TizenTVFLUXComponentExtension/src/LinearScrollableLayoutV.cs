/*
 * Lays out each group's items as a single vertical stack and drives scrolling, focus push-back,
 * dividers, titles and drag reordering for that stack. RearrangeItems gives every uncollapsed item
 * its own Column entry holding its Y position and height, and it sets each group's Size from the
 * last of them; Scroll and GetItemOnScreenScrollDestination clamp against the end of the last
 * group. Each item rect keeps a layout Y plus sour, dest and curr copies. Focus changes write dest
 * Y through UpdateItemsDestination, and CalculateItemCurrentPos moves curr from sour toward dest
 * as progress advances. Dragging runs from CheckDragToSide to MoveDraggingItem, FindToIndex and
 * DoMove, then sends an RQ_MOVE event.
 */
using System;
using System.Linq;
using Tizen.NUI;
using Tizen.TV.FLUX;

using System.Runtime.CompilerServices;

namespace Tizen.TV.FLUX.Component.Extension
{
    internal class LinearScrollableLayoutV : LinearScrollableLayout
    {
        /// <summary>
        /// Sets the vertical defaults: items have no row gap, a one-unit divider is drawn between
        /// items, push-back is off, and group dividers are off.
        /// </summary>
        public LinearScrollableLayoutV() : base(LayoutOrientation.Vertical)
        {
            RowUnitGap = 0;
            PushBackEnabled = false;
            ItemDividerEnabled = true;
            ItemDividerUnitSize = 1;
            GroupUnitGap = 1;
            GroupDividerUnitSize = 7;
            GroupDividerEnabled = false;
        }

        /// <summary>
        /// The scroll position is zero at the top and grows more negative as content moves up, so
        /// the next page scrolls by minus the container height.
        /// </summary>
        public override void MovePage(bool nextPage)
        {
            if (nextPage)
            {
                Scroll(-containerPixelHeight, true);
            }
            else
            {
                Scroll(containerPixelHeight, true);
            }
        }

        /// <summary>
        /// Adds offset to the current scroll position and clamps it to the range from
        /// containerPixelHeight - totalSize up to 0. Example: container 1000, content 3000, current
        /// -1500 and offset -1000 give -2500, which clamps to -2000. Content shorter than the
        /// container always pins to 0.
        /// </summary>
        public override void Scroll(int offset, bool flagAni, uint? duration = null)
        {
            if (groupList.Count == 0)
            {
                return;
            }

            ScrollableLayout.Group lastGroup = groupList[groupList.Count - 1];
            int totalSize = lastGroup.Offset + lastGroup.Size;

            float newScrollPosition = (float)(renderCore.scrollPosition.curr + offset);

            if (newScrollPosition > 0f || containerPixelHeight > totalSize)
            {
                newScrollPosition = 0f;
            }
            else if (newScrollPosition < (float)(containerPixelHeight - totalSize))
            {
                newScrollPosition = (float)(containerPixelHeight - totalSize);
            }

            ScrollTo(newScrollPosition, flagAni, duration);
        }

        /// <summary>
        /// Repositions the items of one group from itemStart onward. It continues from the nearest
        /// earlier uncollapsed item, so the items before itemStart keep their columns. Each column
        /// is placed below the previous one, and the group's Size is then recomputed from the last
        /// placed column.
        /// </summary>
        protected override void RearrangeItems(int groupIndex, int itemStart, bool flagMotion)
        {
            ScrollableLayout.Group group = groupList.ElementAtOrDefault(groupIndex);
            if (group == null)
            {
                return;
            }

            int index = itemStart;
            int itemCount = group.Items.Count;
            int columnIndex = 0;
            ScrollableLayout.Column prevColumn = null;
            ScrollableLayout.Column currentColumn;

            // If every earlier item is collapsed or itemStart is 0, layout starts at column 0
            // directly under the group title.
            ScrollableLayout.Item prevItem = FindPreviousUncollapsedItem(group, index);
            if (prevItem != null)
            {
                prevColumn = GetColumn(group, prevItem.ColumnIndex);
                columnIndex = prevItem.ColumnIndex + 1;
            }

            while (index < itemCount)
            {
                ScrollableLayout.Item item = group.Items[index];
                if (item.IsCollapsed)
                {
                    // A collapsed item takes no column and no space; ColumnIndex -1 marks it as
                    // off the layout.
                    item.ColumnIndex = -1;
                    index++;
                    continue;
                }

                int width = DisplayMetrics.Instance.UnitToPixel(item.UnitWidth);
                int height = DisplayMetrics.Instance.UnitToPixel(item.UnitHeight);
                currentColumn = GetColumn(group, columnIndex);

                if (prevColumn != null)
                {
                    // Example: previous column at 100 with height 80, RowGap 0 and a divider of 1
                    // gives 181, because the divider and one more RowGap sit between the two
                    // items.
                    currentColumn.Position = prevColumn.Position + prevColumn.Size + RowGap;

                    if (ItemDividerEnabled)
                        currentColumn.Position += ItemDividerSize + RowGap;
                }
                else
                {
                    // The first column starts at the group offset, pushed below the title and the
                    // background's top padding when a title is shown.
                    currentColumn.Position = group.Offset;

                    if (TitleHeight > 0)
                    {
                        int paddingTop = GroupBackgroundEnabled ? GroupBackgroundPaddingTop : 0;

                        currentColumn.Position += TitleHeight + TitleGap + paddingTop;
                    }
                }
                currentColumn.Size = height;
                currentColumn.StartItemIndex = index;
                currentColumn.EndItemIndex = index;

                item.GroupIndex = groupIndex;
                item.ItemIndex = index;
                item.ColumnIndex = columnIndex;

                int paddingStart = GroupBackgroundEnabled ? GroupBackgroundPaddingStart : 0;

                // In right-to-left layouts the item is aligned to the right edge, but only when
                // both widths are known; otherwise it falls back to the start padding.
                int x = (UIDirection != UIDirection.LTR && width > 0 && containerPixelWidth > 0) ? (containerPixelWidth - paddingStart - width) : paddingStart;

                // With motion, the layout Y and the destination are set to the new spot and the
                // animation source is taken from the current position, so the item slides there
                // from where it is shown now.
                if (flagMotion)
                {
                    item.ItemRect.X = x;
                    item.ItemRect.Y = currentColumn.Position;
                    item.ItemRect.dest.Y = currentColumn.Position;
                    item.ItemRect.sour.Y = item.ItemRect.curr.Y;
                }
                else
                {
                    item.ItemRect.SetChanges(x, currentColumn.Position);
                }

                prevColumn = currentColumn;
                index++;
                columnIndex++;
            }


            // Columns left over from items that are now gone or collapsed are dropped, so that
            // Columns.Count matches the number of placed items.
            if (group.Columns.Count > columnIndex)
                group.Columns.RemoveRange(columnIndex, group.Columns.Count - columnIndex);
            var last = prevColumn;

            int paddingBottom = GroupBackgroundEnabled ? GroupBackgroundPaddingBottom : 0;

            // Size is measured from the group's own offset and includes the bottom background
            // padding; a group with no placed item has size 0.
            group.Size = last == null ? 0 : last.Position + last.Size + paddingBottom - group.Offset;
        }

        /// <summary>
        /// The rect is placed at 0,0 and gets its real position in RearrangeItems. Its width fills
        /// the container minus any background side paddings.
        /// </summary>
        protected override void InitItemRect(ScrollableLayout.Item item)
        {
            item.ItemRect.Set(0, 0, GroupBackgroundEnabled ? containerPixelWidth - GroupBackgroundPaddingStart - GroupBackgroundPaddingEnd : containerPixelWidth,
                                    DisplayMetrics.Instance.UnitToPixel(item.UnitHeight));
        }

        /// <summary>
        /// Shifts only the vertical position. With motion the new Y becomes the destination and the
        /// shown position becomes the source, so the shift animates.
        /// </summary>
        protected override void OffsetItem(ScrollableLayout.Item item, int offset, bool flagMotion)
        {
            if (!flagMotion)
            {
                item.ItemRect.SetChanges(null, item.ItemRect.Y + offset);
            }
            else
            {
                item.ItemRect.Y += offset;
                item.ItemRect.dest.Y = item.ItemRect.Y;
                item.ItemRect.sour.Y = item.ItemRect.curr.Y;
            }
        }

        /// <summary>
        /// Resets the push-back destinations left by the previous focus, then pushes the items
        /// after the new focus by the focused item's extra height.
        /// </summary>
        protected override void UpdateItemsPushDestination(int prevFocusGroupIndex, int prevFocusItemIndex, int currFocusGroupIndex, int currFocusItemIndex)
        {
            bool isValid = IsValidItemIndex(currFocusGroupIndex, currFocusItemIndex);

            if (currFocusGroupIndex != prevFocusGroupIndex || currFocusItemIndex != prevFocusItemIndex)
            {
                if (IsValidItemIndex(prevFocusGroupIndex, prevFocusItemIndex))
                {
                    if (isValid)
                    {
                        // This flag is true when focus moved to a later group, or to a later item
                        // in the same group. Items from the old focus up to just before the new
                        // one then go back to their layout Y (offset 0). When focus moves to an
                        // earlier item, no reset is done because the final call below rewrites
                        // every item after the new focus.
                        bool backwardFocusChange = (prevFocusGroupIndex < currFocusGroupIndex);
                        if (!backwardFocusChange && prevFocusGroupIndex == currFocusGroupIndex && prevFocusItemIndex < currFocusItemIndex)
                        {
                            backwardFocusChange = true;
                        }

                        if (backwardFocusChange)
                        {
                            UpdateItemsDestination(prevFocusGroupIndex, prevFocusItemIndex, currFocusGroupIndex, currFocusItemIndex - 1, 0);
                        }
                    }
                    else
                    {
                        // When the new focus is not valid, every item from the old focus to the
                        // end of the last group goes back to its layout Y.
                        UpdateItemsDestination(prevFocusGroupIndex, prevFocusItemIndex, groupList.Count - 1, groupList[groupList.Count - 1].Items.Count - 1, 0);
                    }
                }
            }

            if (isValid)
            {
                ScrollableLayout.Group group = groupList[currFocusGroupIndex];
                ScrollableLayout.Item item = group.Items[currFocusItemIndex];
                int offset = 0;

                if (IsEditMode)
                {
                    // In edit mode the growth includes the scale and an edit gap on both sides.
                    // Example: height 100, scale 1.2 and gap 10 give 40. The focused item moves
                    // down by half that (20) so it grows evenly about its center, and the later
                    // items move by the full 40.
                    offset = (int)(item.ItemRect.dest.Height * FocusScaleFactor - item.ItemRect.Height) + editItemGap * 2;
                    item.ItemRect.dest.Y = item.ItemRect.Y + offset / 2;
                }
                else if (!PushBackEnabled || !isFocused)
                {
                    // Without push-back, or while the layout is unfocused, only the difference
                    // between the destination height and the layout height pushes the later items,
                    // and the focused item keeps its Y.
                    offset = (int)(item.ItemRect.dest.Height - item.ItemRect.Height);
                    item.ItemRect.dest.Y = item.ItemRect.Y;
                }
                else
                {
                    offset = (int)(item.ItemRect.dest.Height * FocusScaleFactor - item.ItemRect.Height);
                    item.ItemRect.dest.Y = item.ItemRect.Y + offset / 2;
                }

                UpdateItemsDestination(currFocusGroupIndex, currFocusItemIndex + 1, groupList.Count - 1, groupList[groupList.Count - 1].Items.Count - 1, offset);
            }
        }

        /// <summary>
        /// Returns the scroll position that brings the item fully on screen, moving as little as
        /// possible, then clamps it to the content bounds. An invalid index leaves the position
        /// unchanged, truncated to an integer.
        /// </summary>
        protected override float GetItemOnScreenScrollDestination(int groupIndex, int itemIndex, float currentPos)
        {
            if (!IsValidItemIndex(groupIndex, itemIndex))
            {
                return (int)currentPos;
            }

            float result = currentPos;

            var group = groupList[groupIndex];
            ScrollableLayout.Item item = group.Items[itemIndex];

            int itemDestStart = GetItemDestinationStart(item);
            int itemDestEnd = GetItemDestinationEnd(item);

            // The focused item in edit mode is padded by the edit gap on both ends, so that its
            // margin also stays visible.
            if (item.GroupIndex == FocusedGroupIndex && item.ItemIndex == FocusedItemIndex && IsEditMode)
            {
                itemDestStart -= editItemGap;
                itemDestEnd += editItemGap;
            }

            FluxExLogger.Info(() => $"Item: [{groupIndex}, {itemIndex}],itemDestStart=[{itemDestStart}] itemDestEnd=[{itemDestEnd}], currentPos=[{currentPos}] containerPixelHeight=[{containerPixelHeight}]");


            // If the item's top is above the viewport, its top is aligned to the top edge. The
            // first item in a group aligns the group offset instead, which keeps the title
            // visible.
            if (currentPos + itemDestStart < 0)
            {
                if (itemIndex == 0)
                {
                    result = -group.Offset;
                }
                else
                {
                    result = -itemDestStart;
                }
            }
            else if (currentPos + itemDestEnd > containerPixelHeight)
            {
                // If the item's bottom is below the viewport, its bottom is aligned to the bottom
                // edge. Example: container 1000, item ending at 1300 and position -100 give 1200 >
                // 1000, so the result is -300.
                result = containerPixelHeight - itemDestEnd;
            }

            int totalSize = GetTotalSize();

            // The result may not scroll past the end of the content or above the top; when content
            // is shorter than the container, the second check wins and the result is 0.
            if (result + totalSize < containerPixelHeight)
            {
                result = containerPixelHeight - totalSize;
            }

            if (result > 0)
            {
                result = 0;
            }
            return result;

        }

        /// <summary>
        /// Converts the scroll position to the visible range in content coordinates. Example:
        /// position -300 and height 1000 give 300 to 1300.
        /// </summary>
        protected override void GetVisibleBoundary(float currentPos, out int start, out int end)
        {
            start = (int)(-currentPos);
            end = (int)(-currentPos + containerPixelHeight);
        }

        /// <summary>
        /// A dragged item follows the pointer rather than the animation, and a collapsed item is
        /// not animated.
        /// </summary>
        protected override void CalculateItemCurrentPos(ScrollableLayout.Item item, float progress)
        {
            if (item.IsDragging || item.IsCollapsed)
                return;

            item.ItemRect.curr.Y = CurveFunction.CalculateCurrentFloatFixed(item.ItemRect.sour.Y, item.ItemRect.dest.Y, progress, pushBackMotionRatio.curveType);
        }

        /// <summary>
        /// The divider sits one RowGap below the item's shown bottom; a dragged item uses the drag
        /// position instead of its rect.
        /// </summary>
        protected override void GetItemDividerCurrentPos(ScrollableLayout.Item item, ref Vector3 pos)
        {
            pos.X = item.ItemRect.X;

            if (item.IsDragging)
            {
                pos.Y = DragItemInfo.CurrentItemEnd + RowGap;
            }
            else
            {
                pos.Y = item.ItemRect.curr.Y + item.ItemRect.curr.Height + RowGap;
            }

            // Scaling grows the item about its center, so the bottom edge moves down by half the
            // extra height.
            if (!item.ItemRect.curr.Scale.Equals(1f))
            {
                pos.Y = (pos.Y) + ((item.ItemRect.curr.Height * (item.ItemRect.curr.Scale - 1)) / 2);
            }
        }

        protected override void GetGroupTitleCurrentPos(int groupIndex, ref Vector3 pos)
        {
            ScrollableLayout.Group group = groupList[groupIndex];
            ScrollableLayout.Item firstItem = group.Items[0];
            // With push-back on, the titles of groups after the focused group follow their first
            // item's animated Y, so they move together with the pushed items; otherwise the title
            // stays at the group offset.
            if (PushBackEnabled && IsValidGroupIndex(FocusedGroupIndex) && groupIndex > FocusedGroupIndex)
            {
                pos.Y = firstItem.ItemRect.curr.Y - TitleGap - TitleHeight;
            }
            else
            {
                pos.Y = group.Offset;
            }

            pos.X = UIDirection == UIDirection.LTR ? 0 : containerPixelWidth - group.TitleWidth;
        }

        /// <summary>
        /// The background spans the group from just below the title to the group's end and covers
        /// the full container width.
        /// </summary>
        protected override void GetGroupBackgroundCurrentProperty(int groupIndex, ref Vector3 pos, ref Vector3 size)
        {
            ScrollableLayout.Group group = groupList[groupIndex];

            size.Width = containerPixelWidth;
            size.Height = group.Size - TitleGap - TitleHeight;
            pos.Y = group.Offset + TitleHeight + TitleGap;
            pos.X = 0;
        }

        /// <summary>
        /// By default the group divider is placed below the last item's layout bottom, plus the
        /// bottom padding and GroupGap.
        /// </summary>
        protected override void GetGroupDividerCurrentPos(int groupIndex, ref Vector3 pos)
        {
            ScrollableLayout.Item lastItem = groupList[groupIndex].Items.OptimizedLast<Item>();
            int paddingBottom = GroupBackgroundEnabled ? GroupBackgroundPaddingBottom : 0;
            pos.Y = lastItem.ItemRect.Bottom() + paddingBottom + GroupGap;

            if (PushBackEnabled)
            {
                // While the last item is scaled and there is a next group, the divider is placed
                // just above the next group's first item. It uses that item's visual top (current
                // Y minus half its extra scaled height), minus GroupGap, the divider height and
                // any title.
                if (!lastItem.ItemRect.curr.Scale.Equals(1f) && groupList.ElementAtOrDefault(groupIndex + 1) is ScrollableLayout.Group nextGroup)
                {
                    ScrollableLayout.Item nextFirstItem = nextGroup.Items.OptimizedFirst<Item>();
                    pos.Y = nextFirstItem.ItemRect.curr.Y - nextFirstItem.ItemRect.curr.Height * (nextFirstItem.ItemRect.curr.Scale - 1) / 2 - GroupGap - GroupDividerSize;
                    if (TitleHeight > 0)
                    {
                        pos.Y -= TitleGap + TitleHeight;
                    }
                }
                else
                {
                    // Otherwise, with push-back on, the divider follows the last item's animated
                    // position.
                    pos.Y = lastItem.ItemRect.curr.Y + lastItem.ItemRect.curr.Height + paddingBottom + GroupGap;
                }
            }

            pos.X = 0;
        }

        protected override int GetGroupTitleWidth(int groupIndex)
        {
            return containerPixelWidth;
        }

        protected override void GetItemDividerSize(ScrollableLayout.Item item, ref Vector3 size)
        {
            size.Width = item.ItemRect.Width;
            size.Height = ItemDividerSize;
        }

        protected override void GetGroupDividerSize(int groupIndex, ref Vector3 size)
        {
            size.Width = containerPixelWidth;
            size.Height = GroupDividerSize;
        }

        protected override int GetItemDestinationStart(ScrollableLayout.Item item)
        {
            return (int)item.ItemRect.dest.Y;
        }

        /// <summary>
        /// The end includes the scale, so a focused, enlarged item counts with its full visual
        /// height when the scroll destination is computed.
        /// </summary>
        protected override int GetItemDestinationEnd(ScrollableLayout.Item item)
        {
            return (int)(item.ItemRect.dest.Y + item.ItemRect.dest.Height * item.ItemRect.dest.Scale);
        }

        protected override int GetItemCurrentStart(ScrollableLayout.Item item)
        {
            return (int)item.ItemRect.curr.Y;
        }

        protected override int GetItemCurrentEnd(ScrollableLayout.Item item)
        {
            return (int)(item.ItemRect.curr.Y + item.ItemRect.curr.Height * item.ItemRect.curr.Scale);
        }

        /// <summary>
        /// Adds the room used by focus growth to the base content size. Example: with push-back on,
        /// a focused item with destination height 100 and scale 1.2 adds 20. Edit mode also adds
        /// the edit gap at both ends.
        /// </summary>
        protected override int GetTotalSize()
        {
            int result = base.GetTotalSize();

            if (isFocused && PushBackEnabled)
            {
                ScrollableLayout.Item item = GetItem(FocusedGroupIndex, FocusedItemIndex);
                if (item != null)
                {
                    result += (int)(item.ItemRect.dest.Height * (item.ItemRect.dest.Scale - 1.0f));
                }
            }
            if (IsEditMode)
            {
                result += editItemGap * 2;
            }

            return result;
        }

        /// <summary>
        /// Sizes are in units and are converted to pixels. A width of zero or less, or an unchanged
        /// width, is ignored. In right-to-left layouts the X is recomputed so the right edge stays
        /// aligned.
        /// </summary>
        protected override bool UpdateItemSize(ScrollableLayout.Item item, int newSizeWidth, int newSizeHeight, out int diff)
        {
            FluxExLogger.Info(() => $"[{ID}] [RENDER] UpdateItemSize is called  UnitWidth:[{item.UnitWidth}]=>[{newSizeWidth}] UnitHeight:[{item.UnitHeight}]=>[{newSizeHeight}] UID[{item.UID}]");

            if (newSizeWidth > 0 && newSizeWidth != item.UnitWidth)
            {
                item.UnitWidth = newSizeWidth;
                item.ItemRect.SetChanges(w: DisplayMetrics.Instance.UnitToPixel(newSizeWidth));
                if (UIDirection == UIDirection.RTL)
                {
                    int paddingStart = GroupBackgroundEnabled ? GroupBackgroundPaddingStart : 0;
                    item.ItemRect.SetChanges(x: containerPixelWidth - paddingStart - item.ItemRect.Width);
                }
            }

            // The return value reports only a height change. diff is the unit change converted to
            // pixels, for the caller to shift the items that follow.
            if (newSizeHeight <= 0 || newSizeHeight == item.UnitHeight)
            {
                diff = 0;
                return false;
            }

            diff = DisplayMetrics.Instance.UnitToPixel(newSizeHeight - item.UnitHeight);

            item.UnitHeight = newSizeHeight;
            item.ItemRect.SetChanges(h: DisplayMetrics.Instance.UnitToPixel(newSizeHeight));

            return true;
        }

        /// <summary>
        /// Recomputes the X and width of every item. An item with UnitWidth zero or less fills the
        /// width between the background paddings. The component size is then marked for update.
        /// </summary>
        internal override void OnContainerWidthChanged()
        {
            int containerWidth = GroupBackgroundEnabled ? containerPixelWidth - GroupBackgroundPaddingStart - GroupBackgroundPaddingEnd : containerPixelWidth;

            for (int i = 0; i < groupList.Count; i++)
            {
                ScrollableLayout.Group group = groupList[i];
                for (int j = 0; j < group.Items.Count; j++)
                {
                    ScrollableLayout.Item item = group.Items[j];
                    int width = item.UnitWidth <= 0 ? containerWidth : DisplayMetrics.Instance.UnitToPixel(item.UnitWidth);
                    int paddingStart = GroupBackgroundEnabled ? GroupBackgroundPaddingStart : 0;
                    int x = UIDirection == UIDirection.LTR ? paddingStart : containerPixelWidth - paddingStart - width;
                    item.ItemRect.SetChanges(x: x, w: width);
                }
            }

            needUpdateComponentSize = true;
        }

        /// <summary>
        /// Commits any pending reorder first, then starts the dropped item's shown Y from where it
        /// was released so it can animate into its slot.
        /// </summary>
        protected override void DoDragEnd(RenderEvent req)
        {
            MoveDraggingItem();

            DragItemInfo.Item.ItemRect.curr.Y = DragItemInfo.CurrentItemStart;
            DragItemInfo.Item.IsDragging = false;
            DragItemInfo.Clear();

            IsDraggingMode = false;
            needUpdate = true;
        }

        protected override void GetItemCurrPos(ScrollableLayout.Item item, out float x, out float y)
        {
            if (item.IsDragging)
            {
                x = item.ItemRect.curr.X;
                y = DragItemInfo.CurrentItemStart;
                return;
            }

            base.GetItemCurrPos(item, out x, out y);
        }

        /// <summary>
        /// Keeps the dragged item's center inside the container. Example: height 100, drag start 20
        /// and offset -100 give -80 &lt;= -50, so the side is START and the distance is clamped to
        /// -70. With container 1000, start 900 and offset 60, 1010 &gt;= 1000 gives END and a
        /// distance of 50.
        /// </summary>
        protected override bool CheckDragToSide(float offset)
        {
            float itemHeight = DragItemInfo.Item.ItemRect.Height;

            if (DragItemInfo.DragStartPosition + offset <= -itemHeight / 2f)
            {
                DragToSideType = ScrollableLayout.SideType.START;
                DragItemInfo.DraggedDistance = (-itemHeight / 2f) - DragItemInfo.DragStartPosition;
                return true;
            }
            else if (DragItemInfo.DragStartPosition + offset + itemHeight / 2f >= containerPixelHeight)
            {
                DragToSideType = ScrollableLayout.SideType.END;
                DragItemInfo.DraggedDistance = containerPixelHeight - (itemHeight / 2f) - DragItemInfo.DragStartPosition;
                return true;
            }

            DragToSideType = ScrollableLayout.SideType.NONE;
            DragItemInfo.DraggedDistance = offset;
            return false;
        }

        protected override void MoveDraggingItem()
        {
            if (DragItemInfo.Item == null)
            {
                return;
            }

            int groupIndex = DragItemInfo.Item.GroupIndex;
            int fromIndex = DragItemInfo.Item.ItemIndex;
            int toIndex = -1;
            // A positive value means the item was dragged below its slot, so later items are
            // searched; zero or a negative value searches earlier items.
            float direction = DragItemInfo.CurrentItemStart - DragItemInfo.Item.ItemRect.dest.Y;

            if (direction > 0)
            {
                toIndex = FindToIndex(false, groupIndex, fromIndex);
            }
            else
            {
                toIndex = FindToIndex(true, groupIndex, fromIndex);
            }

            // The move is applied locally first and then reported with immediate priority,
            // carrying the old and new indexes within the group.
            if (toIndex != -1 && toIndex != fromIndex)
            {
                DoMove(groupIndex, fromIndex, toIndex);
                MainEvent mainEvent = new MainEvent(0, MainEvent.EType.RQ_MOVE, 0, false);
                mainEvent.move.from = fromIndex;
                mainEvent.move.to = toIndex;
                mainEvent.groupIndex = groupIndex;
                SendMainEvent(mainEvent, EventManager.Priority.Immediate);
            }
        }

        /// <summary>
        /// Gives the item's on-screen Y by adding the scroll position to its shown content Y.
        /// </summary>
        internal override float GetItemPostion(int groupIndex, int itemIndex)
        {
            if (GetItem(groupIndex, itemIndex) is ScrollableLayout.Item item)
            {
                return item.ItemRect.curr.Y + renderCore.scrollPosition.curr;
            }
            else
            {
                return base.GetItemPostion(groupIndex, itemIndex);
            }
        }

        /// <summary>
        /// Scans backward from itemIndex - 1 and returns null when all earlier items are collapsed.
        /// </summary>
        private ScrollableLayout.Item FindPreviousUncollapsedItem(ScrollableLayout.Group group, int itemIndex)
        {
            for (int i = itemIndex - 1; i >= 0; i--)
            {
                var prevItem = group.Items.ElementAtOrDefault(i);
                if (prevItem == null)
                {
                    continue;
                }

                if (!prevItem.IsCollapsed)
                {
                    return prevItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the furthest index whose midpoint the dragged item has crossed, or fromIndex if
        /// none. Example: if the dragged bottom is at 260 and the next items have midpoints at 250
        /// and 350, the result is fromIndex + 1.
        /// </summary>
        int FindToIndex(bool toPrev, int groupIndex, int fromIndex)
        {
            int to = fromIndex;


            if (!toPrev)
            {
                // Searching forward stops at editModeEndIndex; searching backward stops at index
                // 0. Each search stops at the first item not crossed.
                for (int i = fromIndex + 1; i <= editModeEndIndex; i++)
                {
                    ScrollableLayout.Item item = groupList[groupIndex].Items[i];
                    if (DragItemInfo.CurrentItemEnd >= item.ItemRect.dest.Y + item.ItemRect.Height / 2f)
                    {
                        to = i;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                for (int i = fromIndex - 1; i >= 0; i--)
                {
                    ScrollableLayout.Item item = groupList[groupIndex].Items[i];
                    if (DragItemInfo.CurrentItemStart <= item.ItemRect.dest.Y + item.ItemRect.Height / 2f)
                    {
                        to = i;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            return to;
        }

        /// <summary>
        /// Both ranges are inclusive and may span groups. Each item's destination becomes its
        /// layout Y plus offset, so an offset of 0 undoes any earlier push.
        /// </summary>
        void UpdateItemsDestination(int startGroupIndex, int startItemIndex, int endGroupIndex, int endItemIndex, float offset)
        {
            for (int groupIndex = startGroupIndex; groupIndex <= endGroupIndex; groupIndex++)
            {
                ScrollableLayout.Group group = groupList[groupIndex];
                int start = (groupIndex == startGroupIndex) ? startItemIndex : 0;
                int end = (groupIndex == endGroupIndex) ? endItemIndex : group.Items.Count - 1;

                for (int j = start; j <= end; j++)
                {
                    ScrollableLayout.Item item = group.Items[j];
                    item.ItemRect.dest.Y = item.ItemRect.Y + offset;
                }
            }
        }
    }
}
