/*
 * Lays out grouped items as a vertical grid: each group's items fill rows of SpanCount slots, left
 * to right or right to left, and rows stack downward below an optional group title. RearrangeItems
 * places items from a given index onward, keeps one Column record per row, trims stale records and
 * then recalculates the group size. Scroll, MovePage and GetItemOnScreenScrollDestination keep the
 * scroll position between zero and containerPixelHeight minus the content height. When
 * FocusScaleFactor is not 1, UpdateItemsPushDestination shifts items in the focused row sideways
 * so the enlarged item does not overlap them.
 */
using System;
using System.Linq;
using Tizen.NUI;

using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component.Extension
{
    /// @ingroup CSAPI_TV_FRAMEWORK_COMPONENT_APIS
    /// @{
    ///
    internal class GridScrollableLayoutV : GridScrollableLayout
    {
        // property value

        private bool isReadyForLayout = false;

        /// Class Constructor
        /// @since_tizen 6
        public GridScrollableLayoutV() : base(LayoutOrientation.Vertical)
        {
            // define control scheme
            this.RowUnitGap = 5;
            this.ColUnitGap = 1;
            this.ItemDividerEnabled = false;
            this.GroupUnitGap = 1;
            this.GroupDividerUnitSize = 9;
            this.GroupDividerEnabled = true;
        }

        /// @copydoc ScrollableLayout.MovePage(bool nextPage)
        public override void MovePage(bool nextPage)
        {
            // The content moves up by one container height for the next page and down for the
            // previous one, and Scroll clamps the result.
            if (nextPage)
            {
                this.Scroll(-this.containerPixelHeight, true);
            }
            else
            {
                this.Scroll(containerPixelHeight, true);
            }
        }

        /// @copydoc ScrollableLayout.Scroll(int offset)
        public override void Scroll(int offset, bool flagAni, uint? duration = null)
        {
            // With no groups there is no content height to clamp against, so the scroll is
            // ignored.
            if(this.groupList.Count == 0)
            {
                return;
            }
            Group lastGroup = this.groupList[groupList.Count - 1];
            // The content height is taken as the end of the last group.
            int virtualTotalSize = (lastGroup.Offset + lastGroup.Size);
            float nextScrollPos = renderCore.scrollPosition.curr + offset;
            // The valid range is from containerPixelHeight - virtualTotalSize up to 0; for
            // example, with a container of 1000 and content of 2500, a current -1400 plus an
            // offset of -1000 clamps to -1500. Content shorter than the container is always pinned
            // to 0.
            if (nextScrollPos > 0 || containerPixelHeight > virtualTotalSize)
            {
                nextScrollPos = 0;
            }
            else if (nextScrollPos < containerPixelHeight - virtualTotalSize)
            {
                nextScrollPos = containerPixelHeight - virtualTotalSize;
            }

            this.ScrollTo(nextScrollPos, flagAni, duration);
        }

        /// @copydoc ScrollableLayout.RearrangeItems(int , int , bool )
        protected override void RearrangeItems(int groupIndex, int itemStart, bool flagMotion)
        {
            Group thisGroup = this.groupList.ElementAtOrDefault(groupIndex);
            if (thisGroup != null)
            {
                for (int index = itemStart; index < thisGroup.Items.Count; ++index)
                {
                    Item item = thisGroup.Items[index];
                    // columnIndex is the row number and rowIndex is the slot within the row; with
                    // SpanCount 4, index 9 lands in row 2, slot 1.
                    int columnIndex = index / this.SpanCount;
                    int rowIndex = index % this.SpanCount;

                    int positionX, positionY;

                    // calculate Column
                    positionY = columnIndex * (this.RowHeight + this.RowGap) + thisGroup.Offset
                        + ((this.TitleHeight > 0) ? (this.TitleHeight + this.TitleGap) : 0);
                    // The first item of a row, or the first item rearranged, fills in that row's
                    // record. The record is rewritten when itemStart falls partway through the row.
                    if (rowIndex == 0 || index == itemStart)
                    {
                        Column currentColumn = this.GetColumn(thisGroup, columnIndex);
                        currentColumn.Position = positionY;
                        currentColumn.Size = this.RowHeight;
                        // StartItemIndex is the first slot of the row, and EndItemIndex is capped
                        // for a partial last row; with 10 items and SpanCount 4, row 2 spans 8 to
                        // 11, capped to 9.
                        currentColumn.StartItemIndex = index - rowIndex;
                        if ((index - rowIndex + this.SpanCount - 1) < thisGroup.Items.Count)
                        {
                            currentColumn.EndItemIndex = index - rowIndex + this.SpanCount - 1;
                        }
                        else
                        {
                            currentColumn.EndItemIndex = thisGroup.Items.Count - 1;
                        }
                    }

                    // These indices are refreshed for every rearranged item, because later lookups
                    // such as Columns[itemIndex / SpanCount] rely on them matching the new order.
                    item.GroupIndex = groupIndex;
                    item.ItemIndex = index;
                    item.ColumnIndex = columnIndex;

                    // calculate Row

                    positionX = this.UIDirection == UIDirection.LTR ?
                                    rowIndex * (this.ColWidth + this.ColGap)
                                  : this.containerPixelWidth - (rowIndex + 1) * this.ColWidth - (rowIndex) * this.ColGap;


                    // Only the position is passed here. In RTL, slots mirror from the right edge:
                    // with a container of 1920, ColWidth 300 and ColGap 20, slot 1 lands at 1920 -
                    // 600 - 20 = 1300.
                    item.ItemRect.SetChanges((float)positionX
                                    , (float)positionY, null, null);
                }

                // Remove Unused Column.
                int validColumnCount = (thisGroup.Items.Count + this.SpanCount - 1) / this.SpanCount;
                // The row count is items divided by SpanCount, rounded up; 10 items with SpanCount
                // 4 need 3 rows, so leftover records from a longer item list are dropped.
                if (thisGroup.Columns.Count > validColumnCount)
                {
                    thisGroup.Columns.RemoveRange(validColumnCount, thisGroup.Columns.Count - validColumnCount);
                }

                // This runs last, after every item and row record has been updated.
                this.CalculateGroupSize(thisGroup);
            }
        }

        /// @copydoc ScrollableLayout.OffsetItem(Item item, int offset, bool flagMotion)
        protected override void OffsetItem(Item item, int offset, bool flagMotion)
        {
            // Only Y moves, because groups stack vertically.
            item.ItemRect.Y += offset;
        }

        /// @copydoc ScrollableLayout.GetVisibleBoundary(float currentPos, out int start, out int end)
        protected override void GetVisibleBoundary(float currentPos, out int start, out int end)
        {
            // Converts the non-positive scroll position into a content-space window; a position of
            // -300 with a container of 1000 gives 300 to 1300.
            start = -(int)currentPos;
            end = (int)(-currentPos + this.containerPixelHeight);
        }

        /// @copydoc ScrollableLayout.UpdateItemsPushDestination(int prevFocusGroupIndex, int prevFocusItemIndex, int currFocusGroupIndex, int currFocusItemIndex)
        protected override void UpdateItemsPushDestination(int prevFocusGroupIndex, int prevFocusItemIndex,
                                        int currFocusGroupIndex, int currFocusItemIndex)
        {
            // At scale 1 the focused item does not grow, so no neighbour needs pushing.
            if (this.FocusScaleFactor.Equals(1.0f))
            {
                return;
            }

            bool isValidPrevFocused = IsValidItemIndex(prevFocusGroupIndex, prevFocusItemIndex);
            bool isValidCurrFocused = IsValidItemIndex(currFocusGroupIndex, currFocusItemIndex);

            if (isValidPrevFocused == true)
            {
                // When focus leaves its row or becomes invalid, the old row is restored from the
                // previously focused item to the row end. When focus moves right within the same
                // row, only the items between the two are restored, and the current-focus step
                // below handles the rest.
                if (isValidCurrFocused == false || prevFocusGroupIndex != currFocusGroupIndex
                    || ((prevFocusItemIndex / this.SpanCount) != (currFocusItemIndex / this.SpanCount)))
                {
                    Column prevFocusColumn = this.groupList[prevFocusGroupIndex].Columns[prevFocusItemIndex / this.SpanCount];
                    this.UpdateItemsPosXDestination(prevFocusGroupIndex, prevFocusItemIndex, prevFocusColumn.EndItemIndex, 0);
                }
                else if (isValidCurrFocused == true && prevFocusGroupIndex == currFocusGroupIndex
                    && (prevFocusItemIndex / this.SpanCount) == (currFocusItemIndex / this.SpanCount) && prevFocusItemIndex < currFocusItemIndex)
                {
                    this.UpdateItemsPosXDestination(prevFocusGroupIndex, prevFocusItemIndex, currFocusItemIndex - 1, 0);
                }
            }


            if (isValidCurrFocused == true)
            {
                Group currFocusGroup = this.groupList[currFocusGroupIndex];
                Item currFocusItem = currFocusGroup.Items[currFocusItemIndex];

                // The extra width of the scaled item; a width of 300 at factor 1.2 gives 60, and
                // this is negated in RTL so the push goes left.
                int scaleOffset = (int)(currFocusItem.ItemRect.dest.Width * (this.FocusScaleFactor - 1));

                if(this.UIDirection == UIDirection.RTL)
                {
                    scaleOffset = -scaleOffset;
                }

                // The focused item shifts by half the extra width, 30 in that example, while later
                // items in its row shift by the full amount.
                currFocusItem.ItemRect.dest.X = currFocusItem.ItemRect.X + (scaleOffset / 2);

                // Rows are looked up by item index divided by SpanCount, matching how
                // RearrangeItems numbered them.
                Column currFocusColumn = currFocusGroup.Columns[currFocusItemIndex / this.SpanCount];
                this.UpdateItemsPosXDestination(currFocusGroupIndex
                    , (currFocusItemIndex) + 1, currFocusColumn.EndItemIndex, scaleOffset);
            }


        }

        /// @copydoc ScrollableLayout.GetTheCurrentItemOnScreenScrollDestination(int groupIndex, int itemIndex, float currentPos)
        protected override float GetItemOnScreenScrollDestination(int groupIndex, int itemIndex, float currentPos)
        {
            // For an invalid item, the current position is returned unchanged.
            if (this.IsValidItemIndex(groupIndex, itemIndex))
            {
                float newPosition = currentPos;

                Item TheItem = this.groupList[groupIndex].Items[itemIndex];
                int itemDestinationStart = this.GetItemDestinationStart(TheItem);
                int itemDestinationEnd = this.GetItemDestinationEnd(TheItem);

                FluxExLogger.InfoP("Item: [%d1, %d2],itemDestStart=[%d3] itemDestEnd=[%d4], currentPos=[%f1] containerPixelHeight=[%d5]",
                    groupIndex, itemIndex, itemDestinationStart, itemDestinationEnd, this.containerPixelHeight,
                    null, null, null, null, null,
                    currentPos, 9.999999e+06, 9.999999e+06, 9.999999e+06, 9.999999e+06, "TV.FLUX.Component");

                // An item above the window is scrolled to its top edge. The first item of a group
                // aligns to the group Offset instead, which keeps the title placed above the first
                // row in view.
                if (currentPos + itemDestinationStart < 0)
                {
                    if (itemIndex == 0)
                    {
                        newPosition = -this.groupList[groupIndex].Offset;
                    }
                    else
                    {
                        newPosition = -itemDestinationStart;
                    }

                }
                else if (currentPos + itemDestinationEnd > containerPixelHeight)
                {
                    // An item below the window is aligned to the bottom; with a container of 1000
                    // and an item ending at 1350, the position becomes -350.
                    newPosition = containerPixelHeight - itemDestinationEnd;
                }

                // This prevents empty space after the content. The later check against 0 wins when
                // the content is shorter than the container.
                int totalSize = this.GetTotalSize();
                if (newPosition + totalSize < containerPixelHeight)
                {
                    newPosition = containerPixelHeight - totalSize;
                }

                if (newPosition > 0)
                {
                    newPosition = 0;
                }

                return newPosition;
            }

            return currentPos;

        }

        /// @copydoc ScrollableLayout.GetGroupTitleCurrentPos()
        protected override void GetGroupTitleCurrentPos(int groupIndex, ref Vector3 pos)
        {
            // Requires the group to have at least one item, since the title is placed relative to
            // Items[0].
            Group group = this.groupList[groupIndex];
            Item firstItem = group.Items[0];

            pos.X = this.UIDirection == UIDirection.LTR ?
                        0 : this.containerPixelWidth - group.TitleWidth;

            pos.Y = firstItem.ItemRect.curr.Y - this.TitleGap - this.TitleHeight;

            //it means, if this item is focused
            if (firstItem.ItemRect.curr.Scale.Equals(1.0f) == false)
            {
                // A scaled first item grows upward by half its extra height; a height of 200 at
                // scale 1.1 lifts the title by 10.
                pos.Y -= (firstItem.ItemRect.curr.Height * ((firstItem.ItemRect.curr.Scale) - 1) / 2);
            }
        }

        /// @copydoc ScrollableLayout.GetGroupDividerCurrentPos()
        protected override void GetGroupDividerCurrentPos(int groupIndex, ref Vector3 pos)
        {
            Group group = this.groupList[groupIndex];

            pos.X = 0;

            // The divider sits GroupGap below the end of the group.
            pos.Y = (group.Offset + group.Size + this.GroupGap);
        }

        /// @copydoc ScrollableLayout.GetGroupDividerSize()
        protected override void GetGroupDividerSize(int groupIndex, ref Vector3 size)
        {
            size.Width = this.containerPixelWidth;
            size.Height = this.GroupDividerSize;
        }

        /// @copydoc ScrollableLayout.GetItemDestinationStart()
        protected override int GetItemDestinationStart(Item item)
        {
            // Destination values, not current ones, are used so that scroll targets reflect the
            // final layout.
            return (int)item.ItemRect.dest.Y;
        }

        /// @copydoc ScrollableLayout.GetItemDestinationEnd()
        protected override int GetItemDestinationEnd(Item item)
        {
            return (int)(item.ItemRect.dest.Y + item.ItemRect.dest.Height);
        }

        /// @copydoc ScrollableLayout.GetGroupTitleWidth()
        protected override int GetGroupTitleWidth(int groupIndex)
        {
            // Titles span the full container width.
            return this.containerPixelWidth;
        }

        /// <summary>
        /// The range is inclusive, and each X is set from the item's resting X, so an offset of 0
        /// restores the item. If the focused item is last in its row, start exceeds end and nothing
        /// changes.
        /// </summary>
        private void UpdateItemsPosXDestination(int groupIndex, int startItemIndex, int endItemIndex, int offset)
        {
            Group group = this.groupList[groupIndex];

            int index;
            for (index = startItemIndex; index <= endItemIndex; ++index)
            {
                Item item = group.Items[index];
                item.ItemRect.dest.X = item.ItemRect.X + offset;
            }
        }
        /// @}
    }
}
