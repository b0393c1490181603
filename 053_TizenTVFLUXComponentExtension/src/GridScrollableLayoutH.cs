/*
 * Places each group's items in a horizontal grid, filling a column from top to bottom with
 * SpanCount items before starting the next column. Groups sit side by side and are mirrored for
 * right-to-left. Scrolling is clamped to the content extent, and a focused item pushes the later
 * items in its own row aside by the amount it grows. Destination start and end include that
 * growth, and the scroll target for a focused item is the smallest move that shows them.
 */
using System.Linq;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.UIFW;

namespace Tizen.TV.FLUX.Component.Extension
{
    internal class GridScrollableLayoutH : GridScrollableLayout
    {
        private bool isReadyForLayout = false;

        internal int itemDividerSize = 8;

        public GridScrollableLayoutH() : base(LayoutOrientation.Horizontal)
        {
            // Items have no dividers; groups are separated by a divider and a one-unit gap.
            RowUnitGap = 5;
            ColUnitGap = 1;
            ItemDividerEnabled = false;

            GroupUnitGap = 1;
            GroupDividerUnitSize = 11;
            GroupDividerEnabled = true;
        }

        internal override bool ShouldReverseLayout => UIDirection == UIDirection.RTL;
        internal override int ContainerSize => containerPixelWidth;

        public override void MovePage(bool nextPage)
        {
            int offset;
            // A forward page in LTR, or a backward page in RTL, scrolls by minus one container
            // width; Scroll then clamps the result.
            if ((UIDirection == UIDirection.LTR && nextPage) || (UIDirection == UIDirection.RTL && !nextPage))
            {
                offset = -containerPixelWidth;
            }
            else
            {
                offset = containerPixelWidth;
            }

            Scroll(offset, true);
        }

        public override void Scroll(int offset, bool flagAni, uint? duration = null)
        {
            if (groupList.Count == 0)
                return;

            var lastGroup = groupList[groupList.Count - 1];

            // totalSize is the end of the last group, with its offset negated in RTL. In LTR the
            // position is clamped between width minus totalSize and 0, and it is 0 when the
            // content is narrower than the container. Example: width 1920, total 5000 and a target
            // of -3500 stop at -3080. In RTL the position runs from the width up to totalSize.
            var totalSize = (UIDirection == UIDirection.LTR) ? lastGroup.Offset + lastGroup.Size : -lastGroup.Offset + lastGroup.Size;
            var pos = renderCore.scrollPosition.curr + offset;
            if (UIDirection == UIDirection.LTR)
            {
                if (pos > 0 || containerPixelWidth > totalSize)
                {
                    pos = 0;
                }
                else if (pos < containerPixelWidth - totalSize)
                {
                    pos = containerPixelWidth - totalSize;
                }
            }
            else
            {
                if (pos < containerPixelWidth || containerPixelWidth > totalSize)
                {
                    pos = containerPixelWidth;
                }
                else if (pos > -lastGroup.Offset + lastGroup.Size)
                {
                    pos = -lastGroup.Offset + lastGroup.Size;
                }
            }

            ScrollTo(pos, flagAni, duration);
        }

        protected override void RearrangeItems(int groupIndex, int itemStart, bool flagMotion)
        {
            var group = groupList.ElementAtOrDefault(groupIndex);

            if (group != null)
            {
                var index = itemStart;
                var totalCount = group.Items.Count;
                while (index < totalCount)
                {
                    // With SpanCount 3, index 7 falls in column 2, row 1. Only items from
                    // itemStart onward are repositioned.
                    var colIndex = index / SpanCount;
                    var rowIndex = index % SpanCount;

                    // LTR columns go right from the group offset. RTL columns go left from it, so
                    // a column starts one ColWidth further left.
                    var columnPos = (UIDirection == UIDirection.LTR) ? group.Offset + colIndex * (ColWidth + ColGap) : group.Offset - colIndex * (ColWidth + ColGap) - ColWidth;

                    // The first row item of each column, or the first item rearranged, sets that
                    // column's geometry. The last column may be short, so its end index is clamped
                    // to the last item.
                    if (rowIndex == 0 || index == itemStart)
                    {
                        var column = GetColumn(group, colIndex);
                        column.Position = columnPos;
                        column.Size = ColWidth;
                        column.StartItemIndex = index - rowIndex;

                        if (index - rowIndex + SpanCount - 1 < totalCount)
                        {
                            column.EndItemIndex = index - rowIndex + SpanCount - 1;
                        }
                        else
                        {
                            column.EndItemIndex = totalCount - 1;
                        }
                    }

                    // Rows stack downward with RowGap between them, below the title and TitleGap
                    // when the group has a title.
                    var yPos = rowIndex * (RowHeight + RowGap);
                    yPos += (TitleHeight > 0) ? TitleHeight + TitleGap : 0;

                    var item = group.Items[index];

                    item.GroupIndex = groupIndex;
                    item.ItemIndex = index;
                    item.ColumnIndex = colIndex;

                    item.ItemRect.SetChanges(columnPos, yPos);

                    index++;
                }

                // Drops trailing columns that hold no items; 7 items with SpanCount 3 keep columns
                // 0..2. For an empty group, (-1)/3 truncates to 0, so one column remains.
                while (group.Columns.Count - 1 > (totalCount - 1) / SpanCount)
                {
                    group.Columns.RemoveAt(group.Columns.Count - 1);
                }

                CalculateGroupSize(group);
            }
        }

        protected override void OffsetItem(Item item, int offset, bool flagMotion)
        {
            item.ItemRect.X += offset;
        }

        protected override void GetVisibleBoundary(float currentPos, out int start, out int end)
        {
            // The visible span in content coordinates; position -1000 and width 1920 give
            // 1000..2920.
            start = (int)(-currentPos);
            end = (int)(-currentPos + containerPixelWidth);
        }

        protected override void UpdateItemsPushDestination(int prevFocusGroupIndex, int prevFocusItemIndex, int currFocusGroupIndex, int currFocusItemIndex)
        {
            // Nothing is pushed when focus does not scale the item.
            if (FocusScaleFactor.Equals(1))
                return;

            var prevGroupIndexValid = IsValidItemIndex(prevFocusGroupIndex, prevFocusItemIndex);
            var currGroupIndexValid = IsValidItemIndex(currFocusGroupIndex, currFocusItemIndex);

            if (prevGroupIndexValid)
            {
                // Items the old focus pushed go back to base X along its row. When the new focus
                // is later in that same row, this stops at the new focus.
                if (currGroupIndexValid && prevFocusGroupIndex == currFocusGroupIndex && prevFocusItemIndex < currFocusItemIndex && (currFocusItemIndex - prevFocusItemIndex) % SpanCount == 0)
                {
                    UpdateItemsPosXDestination(prevFocusGroupIndex, prevFocusItemIndex, currFocusItemIndex, 0);
                }
                else
                {
                    UpdateItemsPosXDestination(prevFocusGroupIndex, prevFocusItemIndex, groupList[prevFocusGroupIndex].Items.Count - 1, 0);
                }
            }

            if (currGroupIndexValid)
            {
                var currGroup = groupList[currFocusGroupIndex];
                var currItem = currGroup.Items[currFocusItemIndex];

                // The focused item moves by half its growth and the later items in its row by the
                // whole growth, so the scaled item still starts at its base X. Example: width 300
                // and scale 1.5 give 150; the item moves 75 and the rest move 150.
                var effectSize = (int)(currItem.ItemRect.dest.Width * (FocusScaleFactor - 1));

                currItem.ItemRect.dest.X = (UIDirection == UIDirection.LTR) ? currItem.ItemRect.X + effectSize / 2 : currItem.ItemRect.X - effectSize / 2;
                UpdateItemsPosXDestination(currFocusGroupIndex, currFocusItemIndex + SpanCount, groupList[currFocusGroupIndex].Items.Count - 1, effectSize);
            }
        }

        /// <summary>
        /// Returns the smallest scroll that brings the item's destination span, including focus
        /// growth, fully on screen. Example in LTR: position -1000 and a span of 800..1100 give
        /// -800. The result is then clamped to the content, as in Scroll.
        /// </summary>
        protected override float GetItemOnScreenScrollDestination(int groupIndex, int itemIndex, float currentPos)
        {
            if (IsValidItemIndex(groupIndex, itemIndex))
            {
                var destPos = currentPos;

                var item = groupList[groupIndex].Items[itemIndex];
                var destStart = GetItemDestinationStart(item);
                var destEnd = GetItemDestinationEnd(item);
                FluxExLogger.InfoP("Item: [%d1, %d2],itemDestStart=[%d3] itemDestEnd=[%d4], currentPos=[%f1] containerPixelWidth=[%d5]", groupIndex, itemIndex, destStart, destEnd, containerPixelWidth, null, null, null, null, null, currentPos);

                if (currentPos + destStart < 0)
                {
                    destPos = -destStart;
                }
                else if (currentPos + destEnd > containerPixelWidth)
                {
                    destPos = containerPixelWidth - destEnd;
                }

                var totalSize = GetTotalSize();

                //in case of less than container
                if (UIDirection == UIDirection.LTR)
                {
                    if (destPos + totalSize < containerPixelWidth)
                    {
                        destPos = containerPixelWidth - totalSize;
                    }
                    if (destPos > 0)
                    {
                        destPos = 0;
                    }
                }
                else
                {
                    if (destPos - totalSize > 0)
                    {
                        destPos = totalSize;
                    }
                    if (destPos < containerPixelWidth)
                    {
                        destPos = containerPixelWidth;
                    }
                }

                return destPos;
            }
            else
                return currentPos;
        }

        /// <summary>
        /// The title sits TitleGap above the first item's current top. When that item is scaled,
        /// the title rises by half the extra height; height 200 at scale 1.1 adds about 10.
        /// </summary>
        protected override void GetGroupTitleCurrentPos(int groupIndex, ref Vector3 pos)
        {
            var group = groupList[groupIndex];
            var firstRowItem = group.Items[0];
            pos.X = (float)((UIDirection == UIDirection.LTR) ? group.Offset : group.Offset - group.TitleWidth);
            pos.Y = firstRowItem.ItemRect.curr.Y - TitleGap - group.TitleHeight;
            if (!firstRowItem.ItemRect.curr.Scale.Equals(1))
            {
                pos.Y -= firstRowItem.ItemRect.curr.Height * (firstRowItem.ItemRect.curr.Scale - 1) / 2;
            }
        }

        protected override void GetGroupDividerCurrentPos(int groupIndex, ref Vector3 pos)
        {
            var group = groupList[groupIndex];
            // The divider follows the group's end after GroupGap; in RTL it lies to the left of
            // the group, one divider width further.
            pos.X = (float)((UIDirection == UIDirection.LTR) ?
                group.Offset + group.Size + GroupGap :
                group.Offset - group.Size - GroupGap - DisplayMetrics.Instance.UnitToPixel(GroupDividerUnitSize));
            pos.Y = 0;
        }

        protected override int GetGroupTitleWidth(int groupIndex)
        {
            var group = groupList.ElementAtOrDefault(groupIndex);

            if (group != null)
            {
                // Title width is capped at the container width, and a missing group gives 0.
                return global::System.Math.Min(group.Size, containerPixelWidth);
            }
            return 0;
        }

        protected override void GetGroupDividerSize(int groupIndex, ref Vector3 size)
        {
            size.Width = (float)GroupDividerSize;
            size.Height = (float)(containerPixelHeight);
        }

        protected override int GetItemDestinationStart(Item item)
        {
            // With push-back on, a scaled item's start moves left by half its extra width. Width
            // 300 at X 1000 with scale 1.1 starts at 985, and GetItemDestinationEnd ends it at
            // 1315.
            var start = item.ItemRect.dest.X;
            if (PushBackEnabled && !item.ItemRect.dest.Scale.Equals(1))
            {
                start -= item.ItemRect.dest.Width * (item.ItemRect.dest.Scale - 1) / 2;
            }
            return (int)start;
        }

        protected override int GetItemDestinationEnd(Item item)
        {
            var end = item.ItemRect.dest.X + item.ItemRect.dest.Width;
            if (PushBackEnabled && !item.ItemRect.dest.Scale.Equals(1))
            {
                end += item.ItemRect.dest.Width * (item.ItemRect.dest.Scale - 1) / 2;
            }
            return (int)end;
        }

        private void UpdateItemsPosXDestination(int groupIndex, int startItemIndex, int endItemIndex, int offset)
        {
            // Walks one row by stepping SpanCount from startItemIndex, stopping past endItemIndex
            // or the group's end. Each dest.X becomes base X plus offset (minus in RTL), so an
            // offset of 0 restores the base.
            int i = startItemIndex;
            while (i < groupList[groupIndex].Items.Count)
            {
                if (i > endItemIndex)
                    break;

                var item = groupList[groupIndex].Items[i];
                item.ItemRect.dest.X = (UIDirection == UIDirection.LTR) ? item.ItemRect.X + offset : item.ItemRect.X - offset;
                i += SpanCount;
            }
        }
    }
}
