/*
 * Lays out the items of a horizontally scrolling, grouped list and keeps views only for items near
 * the visible window. AddItemToLast places each new item's rect just after the previous item in
 * its group and wires its animation-finished handlers. Load must run SetItemGroupSize,
 * AdjustItemGroupPosition and UpdateLoadedItems in that order: sizing sets the scroll area that
 * clamping reads, and clamping fixes the offset that loading reads. UpdateLoadedItems diffs the
 * items in the visible range against loadedItemSet, recycling views that leave and reusing or
 * requesting views for items that enter. When hasFixArea is set, group 0 lives directly on the
 * control, outside the scrolling itemGroup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using static Tizen.NUI.Animation;

namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        /// <summary>
        /// Appends an item to the end of a group, in item-group coordinates. groupOffsetPlus is how
        /// much the group's extent grows: the first item adds only its width, and later items add
        /// width plus spacing. For example, itemWidth 200 and spacing 20 give 220.
        /// </summary>
        private void AddItemToLast(float itemWidth, float itemHeight, int groupIndex = 0, bool isInitialAdd = true)
        {
            // An invalid group index adds nothing and reports nothing.
            if (!IsGroupIndexValid(groupIndex))
            {
                return;
            }
            Group mItemGroup = GetGroup(groupIndex);
            int itemIndex = mItemGroup.ItemCount;
            // Fix-area group 0 uses its own spacing. Every other group uses itemSpace.
            int groupOffset = (hasFixArea && groupIndex == 0) ? fixAreaItemSpace : itemSpace;
            Item newItem = new Item();
            float groupOffsetPlus = itemIndex == 0 ? itemWidth : itemWidth + groupOffset;

            if (mItemGroup.ItemCount > 0)
            {
                Item lastItem = mItemGroup.LastItem;
                if (lastItem == null)
                {
                    TNLog.I($"[Name : {Name}] Last item is null. Can not add item.");
                    return;
                }

                // The new item starts one spacing past the last item's right edge. For example,
                // last X 100, width 200 and spacing 20 give X = 320.
                newItem.rect.X = lastItem.rect.X + lastItem.rect.Width + groupOffset;
            }
            else
            {
                // The first item of a group starts at the group's left edge.
                newItem.rect.X = mItemGroup.rect.X;
            }

            newItem.rect.Y = itemTopPad;
            newItem.rect.Height = itemHeight;
            newItem.rect.Width = itemWidth;
            newItem.groupIndex = groupIndex;
            // The index equals the item count before the add, so indices run 0, 1, 2 and so on
            // without gaps.
            newItem.index = itemIndex;
            mItemGroup.AddItem(newItem);
            // The group and the growth computed above are passed on only after the item is in the
            // group.
            AdjustGroupLayout(mItemGroup, groupOffsetPlus);
            // These closures capture newItem. UnloadAllItem detaches them from the item's
            // scaleUpAni, scaleDnAni and itemPosXAni Finished events. Whenever scale-up finishes,
            // ItemFocusInEnd is sent. If this item is the pending jump target, the jump is cleared
            // first and the move state or remind timer is advanced.
            newItem.scaleUpHandler = (object source, global::System.EventArgs e) =>
            {
                TNLog.I($"[Name : {Name}] " + "newItemIndex : " + newItem.index.ToString() + " jumpToItem : " + (jumpToItem?.ToString()));
                // This is a reference comparison. Only the exact Item object that is the jump
                // target ends the jump.
                if (newItem == jumpToItem)
                {
                    jumpToItem = null;
                    if (StateMoveEnable)
                    {
                        OnMoveStateChange();
                    }
                    else
                    {
                        ResetRemindTimer();
                    }
                }

                SendListEvent(ListEventType.ItemFocusInEnd, newItem.groupIndex, newItem.index, 0, 0);
            };
            // While a jump is pending, the end of a scale-down either scrolls itemGroup by
            // itemGroupScrollOffset or, without a scroll animation, hides itemGroup, snaps it to
            // itemGroupRect.X and fades it back in. Either way, ItemFocusOutEnd is sent afterward.
            newItem.scaleDnHandler = (object source, global::System.EventArgs e) =>
            {
                TNLog.I($"[Name : {Name}] " + "newItemIndex : " + newItem.index.ToString() + " jumpToItem : " + (jumpToItem?.ToString()));
                if (jumpToItem != null)
                {
                    if (isNeedScrollAni)
                    {
                        jumpFocusAni.Duration = jumpFocusAniDuration;
                        // PositionX is animated by itemGroupScrollOffset. The next call loads
                        // items for the destination right away, with the offset subtracted under
                        // RTL, and UpdateLoadedItems also stores that X in itemGroupRect.
                        jumpFocusAni.AnimateTo(itemGroup, "PositionX", itemGroup.PositionX + itemGroupScrollOffset);
                        jumpFocusAni.Play();
                        UpdateLoadedItems(new Position(IsRTL ? this.itemGroupRect.X - this.itemGroupScrollOffset : this.itemGroupRect.X + this.itemGroupScrollOffset, this.itemGroupRect.Y, 0));
                        isNeedScrollAni = false;
                    }
                    else
                    {
                        // itemGroup is made fully transparent before items are reloaded and
                        // repositioned, so the change is only seen as the fade-in below.
                        itemGroup.Opacity = 0.0f;
                        UpdateLoadedItems(new Position(itemGroupRect.X, itemGroupRect.Y, 0));
                        // The EPSINON tolerance avoids moving the view for float noise. When it is
                        // already in place, the fade lasts 1 ms, so it appears at once.
                        if (Math.Abs(itemGroup.PositionX - itemGroupRect.X) > EPSINON)
                        {
                            itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
                            jumpFocusAni.Duration = jumpFocusAniDuration;
                        }
                        else
                        {
                            jumpFocusAni.Duration = 1;
                        }
                        jumpFocusAni.AnimateTo(itemGroup, "Opacity", 1.0f);
                        jumpFocusAni.Play();
                    }
                }

                SendListEvent(ListEventType.ItemFocusOutEnd, newItem.groupIndex, newItem.index, 0, 0);
            };
            // Once a position animation finishes, this restores the basic duration and curve, so
            // its next run uses the basic timing whatever the last run used.
            newItem.itemPosXHandler = (object source, global::System.EventArgs e) =>
            {
                if (newItem.itemPosXAni != null)
                {
                    newItem.itemPosXAni.Duration = BASIC_DURATION;
                    newItem.itemPosXAni.DefaultAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2);
                }
            };
        }

        /// <summary>
        /// Moves the rects of every group after groupIndex, and all their items, by offset. Only
        /// model rects change here. For example, groupIndex 1 and offset 50 add 50 to the X of
        /// groups 2 and later and of their items.
        /// </summary>
        private void ShiftRightGroups(int groupIndex, float offset)
        {
            if (Math.Abs(offset) < EPSINON)
            {
                return;
            }

            // Fix-area group 0 is laid out on the control itself, not inside itemGroup, so its
            // growth does not shift the scrolling groups.
            if (hasFixArea && groupIndex == 0)
            {
                return;
            }

            for (int i = groupIndex + 1; i < groupList.Count; i++)
            {
                Group group = GetGroup(i);
                group.rect.X += offset;
                foreach (var item in group.ItemList)
                {
                    item.rect.X += offset;
                }
            }
        }

        /// <summary>
        /// Creates one divider view for a group, placed at the group's right edge. It does nothing
        /// if no divider image is set, if itemBridge declines, or if the group already has a
        /// divider.
        /// </summary>
        private void AddGroupDivider(Group group)
        {
            if (groupDividerURL == null || itemBridge.IsNeedGroupDivider(group.index) == false)
            {
                return;
            }

            if (group.divider != null)
            {
                return;
            }

            // The divider is groupSpace wide, or half that for fix-area group 0 with a right-side
            // divider. Under RTL, ParentOrigin is TopRight so that X counts from the right.
            group.divider = new View()
            {
                Size = new Size((hasFixArea && group.index == 0 && IsGroupDividerRight(0)) ? groupSpace / 2 : groupSpace,
                                   group.rect.Height, 0),
                Position = new Position(group.rect.X + group.rect.Width, group.rect.Y, 0),
                ParentOrigin = IsRTL ? Tizen.NUI.ParentOrigin.TopRight : Tizen.NUI.ParentOrigin.TopLeft,
            };

            group.dividerContent = new ImageView()
            {
                PositionUsesPivotPoint = true,
                PositionY = groupDividerPosY,
                Size = groupDividerSize
            };
            // The high-contrast image is used only if it is set. Otherwise the normal image is
            // used.
            group.dividerContent.SetImage(IsHighContrast && highContrastGroupDividerURL != null ? highContrastGroupDividerURL : groupDividerURL);

            if (IsGroupDividerRight(group.index))
            {
                group.dividerContent.ParentOrigin = Tizen.NUI.ParentOrigin.TopRight;
                group.dividerContent.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
                group.dividerContent.PositionX = 0;
                if (IsRTL)
                {
                    // Under RTL, a right-side divider is turned 180 degrees about the Y axis to
                    // mirror it.
                    group.divider.Orientation = new Rotation(new Radian(new Degree(180)), new Vector3(0, 1, 0));
                }
            }
            else
            {
                group.dividerContent.ParentOrigin = Tizen.NUI.ParentOrigin.TopCenter;
                group.dividerContent.PivotPoint = Tizen.NUI.PivotPoint.TopCenter;
            }

            group.divider.Add(group.dividerContent);

            // The fix-area divider is attached to the control so that it stays put. Other dividers
            // go in itemGroup and scroll with it.
            if (hasFixArea && group.index == 0)
            {
                Add(group.divider);
            }
            else
            {
                itemGroup.Add(group.divider);
            }
            // Divider X moves use the same basic duration and curve as item moves.
            group.dividerPosXAni = new Animation(BASIC_DURATION)
            {
                DefaultAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2),
            };
        }

        /// <summary>
        /// The order matters: sizing defines scrollArea, the position clamp reads scrollArea, and
        /// loading reads the clamped itemGroupRect.X.
        /// </summary>
        private void Load()
        {
            SetItemGroupSize();
            AdjustItemGroupPosition();
            UpdateLoadedItems();
        }

        /// <summary>
        /// After the first load, dividers and titles behind the focus are pushed by the focus move
        /// offset. The focused group's divider moves, because the group index is not below the
        /// focused one, but its title does not, because the index is at most the focused one.
        /// </summary>
        private void InitLoad()
        {
            Load();
            float offset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
            foreach (Group group in groupList)
            {
                if (group != null)
                {
                    if (group.divider != null)
                    {
                        group.ResetDividerPosition(group.index < curFocusGroupIndex ? 0 : offset, false, IsRTL, false);
                    }
                    if (group.Title != null)
                    {
                        group.ResetTitlePosition(group.index <= curFocusGroupIndex ? 0 : offset, false, IsRTL);
                    }
                }
            }
        }

        /// <summary>
        /// Sizes itemGroup to the last item's right edge plus listRightPadding. For example, last X
        /// 1800, width 200 and padding 60 give 2060. groupList must not be empty, since Last()
        /// throws on an empty sequence. If the last group has no items, the method returns before
        /// anything is resized.
        /// </summary>
        private void SetItemGroupSize()
        {
            Group lastGroup = groupList.Last();
            int itemIndex = lastGroup.LastItemIndex;
            if (itemIndex < 0)
            {
                return;
            }

            Item lastItem = lastGroup.GetItem(itemIndex);
            float itemWidth = lastItem.rect.X + lastItem.rect.Width + listRightPadding;
            float height = base.SizeHeight;
            itemGroupRect.Width = itemWidth;
            itemGroupRect.Height = height;
            itemGroup.SizeWidth = itemGroupRect.Width;
            itemGroup.SizeHeight = itemGroupRect.Height;
            TNLog.I($"[Name : {Name}] {$"X = {itemGroupRect.X} , Y = {itemGroupRect.Y}, W = {itemGroupRect.Width}, H = {itemGroupRect.Height}"}");
            foreach (Group group in groupList)
            {
                // Every group takes the full control height.
                group.rect.Height = height;
            }
            // With a fix area, the scroll area starts after group 0's EndPos plus divider room.
            // For example, a width of 1920, EndPos 300 and a right divider of groupSpace 40 (half,
            // 20) give 1600. The height grows by clipOffset above and below.
            scrollArea.Size = hasFixArea ?
                new Size(SizeWidth - GetGroup(0).EndPos - (IsGroupDividerRight(0) ? groupSpace / 2 : groupSpace), base.SizeHeight + 2 * clipOffset, 0) :
                new Size(SizeWidth, base.SizeHeight + 2 * clipOffset, 0);
            scrollArea.Position = hasFixArea ? new Position(GetViewPositionX(scrollArea, GetGroup(0).EndPos + (IsGroupDividerRight(0) ? groupSpace / 2 : groupSpace)), 0, 0) :
                                               new Position(GetViewPositionX(scrollArea, 0.0f), 0, 0);
            // scrollRange is the scroll area inset by FocusRangeWidth on each side. For example,
            // width 1600 and FocusRangeWidth 100 give X = 100 and width 1400.
            scrollRange = new Rect(FocusRangeWidth, 0, scrollArea.SizeWidth - FocusRangeWidth * 2, scrollArea.SizeHeight);
            InitScrollBar();
            itemCount = GetCount();
        }

        /// <summary>
        /// Clamps itemGroupRect.X, which is zero or negative when scrolled. For example, width 2060
        /// in a 1600 area at X -600 ends at 1460, which is under 1600. In the Normal state, X
        /// becomes -460. In other states, the gap is left as it is.
        /// </summary>
        private void AdjustItemGroupPosition()
        {
            // Align left
            if (itemGroupRect.X > 0.000001f)
            {
                // A positive X would leave a gap on the left, so the content is pinned to the
                // start.
                itemGroupRect.X = 0;
            }
            // Align right
            else if ((itemGroupRect.X + itemGroupRect.Width) < scrollArea.SizeWidth)
            {
                if (itemGroupRect.Width >= scrollArea.SizeWidth)
                {
                    if (CurrentState == States.Normal)
                    {
                        itemGroupRect.X = scrollArea.SizeWidth - itemGroupRect.Width;
                    }
                }
                else
                {
                    // Content narrower than the scroll area always sits at the start.
                    itemGroupRect.X = 0;
                }
            }

            // The logical X is converted to the view's PositionX through GetViewPositionX.
            itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
            TNLog.I($"[Name : {Name}] {$"itemGroupRect.X = {itemGroupRect.X}"}");
        }

        /// <summary>
        /// Loads and unloads views for a given or current itemGroup offset. The visible window in
        /// item-group coordinates is the negated offset: X -460 gives a window starting at 460 that
        /// is as wide as the scroll area. bLoad skips unloading. bDelete destroys the leaving views
        /// instead of recycling them.
        /// </summary>
        private void UpdateLoadedItems(Position itemGroupPos = null, bool bLoad = false, bool bDelete = false)
        {
            TNLog.I($"[Name : {Name}] {$"itemGroupPos.X = {itemGroupPos?.X}"}");
            Rect visibleAreaOfItemGroup = null;
            if (itemGroupPos == null)
            {
                visibleAreaOfItemGroup = new Rect(-itemGroupRect.X, -itemGroupRect.Y, scrollArea.SizeWidth, scrollArea.SizeHeight);
            }
            else
            {
                visibleAreaOfItemGroup = new Rect(-itemGroupPos.X, -itemGroupPos.Y, scrollArea.SizeWidth, scrollArea.SizeHeight);
                // A given position is also committed to itemGroupRect.X, so later calls and clamps
                // see it.
                itemGroupRect.X = itemGroupPos.X;
            }

            TNLog.I($"[Name : {Name}] {$"X = {visibleAreaOfItemGroup.X} , Y = {visibleAreaOfItemGroup.Y}, W = {visibleAreaOfItemGroup.Width}, H = {visibleAreaOfItemGroup.Height}"}");
            List<Item> loadItem = new List<Item>();
            List<Item> unloadItem = new List<Item>();
            // When the visible area has zero width and there is no fix area, both lists stay empty
            // and nothing changes.
            GetChangedItems(visibleAreaOfItemGroup, ref loadItem, ref unloadItem);
            if (!bLoad)
            {
                foreach (Item item in unloadItem)
                {
                    // Fix-area items are never unloaded by scrolling.
                    if (hasFixArea && item.groupIndex == 0)
                    {
                        continue;
                    }
                    UnloadItem(item, bDelete);
                }
            }
            // Unloading runs first, so the views recycled from leaving items can be reused by the
            // items entering.
            foreach (Item item in loadItem)
            {
                LoadItem(item);
            }
            TNLog.I($"[Name : {Name}] UpdateLoadedItems finished.");
        }

        /// <summary>
        /// Computes the items to load and unload by set difference against loadedItemSet, which
        /// LoadItem and UnloadItem maintain. It also stores the new range in loadedItemsRange.
        /// </summary>
        private void GetChangedItems(Rect curVisibleArea, ref List<Item> loadItem, ref List<Item> unloadItem)
        {
            // With a fix area, a zero-width window still goes on, so the fix-area items still
            // load.
            if (!hasFixArea && curVisibleArea.Width <= EPSINON)
            {
                TNLog.I($"[Name : {Name}] Visible area is null");
                return;
            }

            HashSet<Item> curVisibleItemSet = new HashSet<Item>();
            loadedItemsRange = GetNextLoadedRange(curVisibleArea);
            GetItemsInRange(loadedItemsRange, ref curVisibleItemSet);
            loadItem = curVisibleItemSet.Except(loadedItemSet).ToList();
            unloadItem = loadedItemSet.Except(curVisibleItemSet).ToList();
        }

        /// <summary>
        /// Finds the first and last items touching the visible window, then widens the range by the
        /// preload counts unless bInArea is set. For example, with items 200 wide spaced 20 from X
        /// 0 and a window of 300 to 900: the start is item 1 (X 220, the last item with X below
        /// 300) and the end is item 4 (right edge 1080, the first past 900).
        /// </summary>
        private Range GetNextLoadedRange(Rect visibleAreaOfItemGroup, bool bInArea = false)
        {
            TNLog.I($"[Name : {Name}] {$"X = {visibleAreaOfItemGroup.X} , Y = {visibleAreaOfItemGroup.Y}, W = {visibleAreaOfItemGroup.Width}, H = {visibleAreaOfItemGroup.Height}"}");
            float visibleAreaStartPos = visibleAreaOfItemGroup.X;
            float visibleAreaEndPos = visibleAreaOfItemGroup.X + visibleAreaOfItemGroup.Width;
            bool found = false;
            Range range = new Range();
            // Get start loaded item
            foreach (Group group in groupList)
            {
                if (hasFixArea && group.index == 0)
                {
                    continue;
                }

                if (group.IsPosXCrossGroup(visibleAreaStartPos))
                {
                    // The scan runs backward, so the item that straddles the left edge is
                    // included. Fix-area group 0 is skipped, since it is always loaded.
                    for (int i = group.LastItemIndex; i >= 0; i--)
                    {
                        if (group.GetItem(i).rect.X < visibleAreaStartPos)
                        {
                            range.startGroupIndex = group.index;
                            range.startItemIndex = i;
                            found = true;
                            break;
                        }
                    }
                }
            }
            // If no group crosses the start, loading starts at the very first item.
            if (!found)
            {
                range.startGroupIndex = 0;
                range.startItemIndex = 0;
            }

            // Get end loaded item
            found = false;
            foreach (Group group in groupList)
            {
                if (hasFixArea && group.index == 0)
                {
                    continue;
                }

                if (group.IsPosXCrossGroup(visibleAreaEndPos))
                {
                    for (int i = 0; i < group.ItemCount; i++)
                    {
                        Item item = group.GetItem(i);
                        if (item.rect.X + item.rect.Width > visibleAreaEndPos)
                        {
                            range.endGroupIndex = group.index;
                            range.endItemIndex = i;
                            found = true;
                            break;
                        }
                    }
                }
            }
            // If no item passes the end, loading runs to the last item of the last group.
            if (!found)
            {
                range.endGroupIndex = GetGroupCount() - 1;
                range.endItemIndex = GetGroup(range.endGroupIndex).LastItemIndex;
            }

            if (!bInArea)
            {
                // Steps the start back one item at a time, moving into the previous group's last
                // item at a group boundary. It stops early at group 0, item 0. For example, two
                // steps back from (1, 0) give (0, last - 1).
                int preloadCount = PreloadFrontItemSize;
                while (preloadCount > 0)
                {
                    if (range.startItemIndex > 0)
                    {
                        range.startItemIndex -= 1;
                    }
                    else
                    {
                        if (range.startGroupIndex > 0)
                        {
                            range.startGroupIndex -= 1;
                            range.startItemIndex = GetGroup(range.startGroupIndex).LastItemIndex;
                        }
                        else
                        {
                            break;
                        }
                    }
                    --preloadCount;
                }

                // Extends the end the same way in the other direction, stopping at the last item
                // of the last group.
                int preloadCountBack = PreloadBackItemSize;
                while (preloadCountBack > 0)
                {
                    if (range.endItemIndex < GetGroup(range.endGroupIndex).LastItemIndex)
                    {
                        range.endItemIndex += 1;
                    }
                    else
                    {
                        if (range.endGroupIndex < groupList.Count - 1)
                        {
                            range.endGroupIndex += 1;
                            range.endItemIndex = 0;
                        }
                        else
                        {
                            break;
                        }
                    }
                    --preloadCountBack;
                }
            }

            return range;
        }

        /// <summary>
        /// Collects all items in the range, inclusive at both ends, into a set. Fix-area items are
        /// always added first. The set makes repeated adds harmless.
        /// </summary>
        private void GetItemsInRange(Range range, ref HashSet<Item> itemSet)
        {
            TNLog.I($"[Name : {Name}] {$"curFocusGroup : {curFocusGroupIndex} curFocusItem : {curFocusItemIndex}"}");
            if (hasFixArea)
            {
                Group fixGroup = GetGroup(0);
                foreach (Item item in fixGroup.itemList)
                {
                    itemSet.Add(item);
                }
            }

            for (int groupIdx = range.startGroupIndex; groupIdx <= range.endGroupIndex; groupIdx++)
            {
                Group group = GetGroup(groupIdx);
                int startItem = groupIdx == range.startGroupIndex ? range.startItemIndex : 0;
                int endItem = groupIdx == range.endGroupIndex ? range.endItemIndex : group.LastItemIndex;
                // Empty groups are skipped, because their LastItemIndex would not make a valid
                // bound.
                if (group.ItemCount == 0)
                {
                    TNLog.I($"[Name : {Name}] {$"there is no item in group : {groupIdx}"}");
                    continue;
                }

                for (int j = startItem; j <= endItem; j++)
                {
                    itemSet.Add(group.GetItem(j));
                }
            }
        }

        /// <summary>
        /// Takes an item's view out of the list. By default, the view and divider go to the recycle
        /// bin. With isDelete, the view goes back to itemBridge and the divider is disposed. With
        /// bDeleteAni as well, the view stays attached and is kept for the delete animation.
        /// </summary>
        private void UnloadItem(Item item,
                                bool isDelete = false,
                                bool bDeleteAni = false)
        {
            if (item == null)
            {
                TNLog.E($"[Name : {Name}] item is null");
                return;
            }
            TNLog.I($"[Name : {Name}] {$"group = {item.groupIndex}  item = {item.index} isDelete = {isDelete} bDeleteAni : {bDeleteAni}"}");

            // Animations are dealt with first, so none can keep acting on a view after it is
            // detached.
            DeleteItemAnimation(item);
            item.StopAllAni(EndActions.Cancel);
            if (item.itemView != null)
            {
                viewItemMap.Remove(item.itemView);
            }

            if (isDelete)
            {
                StopBounceAni();
                StopAppearAni();
                Group group = GetGroup(item.groupIndex);
                if (item.itemView != null)
                {
                    if (viewItemMap.ContainsKey(item.itemView))
                    {
                        viewItemMap.Remove(item.itemView);
                    }

                    // On the delete-animation path, the view is not removed here. Only
                    // deleteAniView still refers to it after this method clears the item.
                    if (!bDeleteAni)
                    {
                        // Remove view
                        if (hasFixArea && item.groupIndex == 0)
                        {
                            Remove(item.itemView);
                        }
                        else
                        {
                            itemGroup.Remove(item.itemView);
                        }
                        // Ownership of the view goes back to itemBridge only after it has left the
                        // view tree.
                        itemBridge.UnloadItem(item.groupIndex, item.index, item.itemView);
                    }
                    else
                    {
                        deleteViewType = itemBridge.GetItemType(item.groupIndex, item.index);
                        deleteAniView = item.itemView;
                    }
                }

                if (item.divider != null)
                {
                    if (item.dividerContent != null)
                    {
                        item.divider.Remove(item.dividerContent);
                        item.dividerContent.Dispose();
                        item.dividerContent = null;
                    }

                    // Remove divider
                    if (hasFixArea && item.groupIndex == 0)
                    {
                        Remove(item.divider);
                    }
                    else
                    {
                        itemGroup.Remove(item.divider);
                    }

                    item.divider.Dispose();
                    item.divider = null;
                }
            }
            else
            {
                // Recycled views are filed with their group and item index. The view is then
                // detached from whatever parent holds it.
                AddRecycleView(item.groupIndex, item.index, item.itemView);
                AddRecycleDivider(item.divider);
                if (item.itemView != null && item.itemView.GetParent() != null)
                {
                    item.itemView.GetParent().Remove(item.itemView);
                }
            }

            item.itemView = null;
            item.divider = null;
            item.dividerContent = null;
            item.IsScaled = false;
            // With the references cleared and the item out of loadedItemSet, the next diff treats
            // this item as unloaded.
            loadedItemSet.Remove(item);
        }

        /// <summary>
        /// Tears down every group and loaded item. Finished handlers are detached first, so
        /// animations stopped below cannot fire focus events for items that are being discarded.
        /// Afterward, groupList, loadedItemSet, viewItemMap and the recycle bin are all empty.
        /// </summary>
        private void UnloadAllItem()
        {
            foreach (Group group in groupList)
            {
                foreach (Item item in group.itemList)
                {
                    // A handler is nulled only when its animation exists.
                    if (item.scaleUpAni != null)
                    {
                        item.scaleUpAni.Finished -= item.scaleUpHandler;
                        item.scaleUpHandler = null;
                    }
                    if (item.scaleDnAni != null)
                    {
                        item.scaleDnAni.Finished -= item.scaleDnHandler;
                        item.scaleDnHandler = null;
                    }
                    if (item.itemPosXAni != null)
                    {
                        item.itemPosXAni.Finished -= item.itemPosXHandler;
                        item.itemPosXHandler = null;
                    }
                }
            }
            StopBounceAni();
            StopAppearAni();
            StopDeleteAni();
            this.StopAnimation(257, EndActions.Cancel);

            // Group dividers and titles are detached from the parent they were added to before
            // each group is disposed.
            foreach (Group group in groupList)
            {
                if (group != null)
                {
                    // Remove divider
                    if (group.divider != null)
                    {
                        if (hasFixArea && group.index == 0)
                        {
                            Remove(group.divider);
                        }
                        else
                        {
                            itemGroup.Remove(group.divider);
                        }
                    }
                    // Remove Title
                    if (group.Title != null)
                    {
                        if (hasFixArea && group.index == 0)
                        {
                            Remove(group.title);
                        }
                        else
                        {
                            itemGroup.Remove(group.title);
                        }
                    }
                    group.Dispose();
                }
            }
            groupList.Clear();
            // Loaded views go back to itemBridge rather than to the recycle bin, which is cleared
            // right after.
            foreach (Item item in loadedItemSet)
            {
                if (item != null)
                {
                    // Remove view
                    if (item.itemView != null)
                    {
                        if (viewItemMap.ContainsKey(item.itemView))
                        {
                            viewItemMap.Remove(item.itemView);
                        }

                        if (hasFixArea && item.groupIndex == 0)
                        {
                            Remove(item.itemView);
                        }
                        else
                        {
                            itemGroup.Remove(item.itemView);
                        }
                        itemBridge.UnloadItem(item.groupIndex, item.index, item.itemView);
                        item.itemView = null;
                    }

                    if (item.divider != null)
                    {
                        if (hasFixArea && item.groupIndex == 0)
                        {
                            Remove(item.divider);
                        }
                        else
                        {
                            itemGroup.Remove(item.divider);
                        }
                        item.divider.Dispose();
                        item.divider = null;
                    }
                }
            }
            ClearRecycleBin();
            loadedItemSet.Clear();
            viewItemMap.Clear();
        }

        /// <summary>
        /// Gives an item a view, either a recycled one rebound through itemBridge.UpdateItem or a
        /// new one from itemBridge.GetItemView. The view is then attached, given a divider and
        /// placed. The item goes into loadedItemSet before its view exists. If no view can be made,
        /// it still counts as loaded, so it is not tried again until it leaves the range.
        /// </summary>
        private void LoadItem(Item item)
        {
            if (item == null)
            {
                return;
            }
            TNLog.I($"[Name : {Name}] {$"groupIndex : {item.groupIndex} itemIndex : {item.index}"}");
            loadedItemSet.Add(item);

            Group group = GetGroup(item.groupIndex);
            CreateItemAnimation(item);
            // An item that already has a view is not relaid out.
            if (item.itemView != null)
            {
                TNLog.I($"[Name : {Name}] LoadItem item view is not null");
                return;
            }

            View itemView = GetRecycleView(item.groupIndex, item.index);
            if (itemView != null)
            {
                itemBridge.UpdateItem(item.groupIndex, item.index, itemView);
                item.itemView = itemView;
            }
            else
            {
                item.itemView = itemBridge.GetItemView(item.groupIndex, item.index);
                if (item.itemView == null)
                {
                    TNLog.I($"[Name : {Name}] Item view is null");
                    return;
                }

                // Only views just made by itemBridge get the tap detector and a map entry here.
                itemTapDetector.Attach(item.itemView);
                viewItemMap.Add(item.itemView, item);
            }
            if (viewItemMap.ContainsKey(item.itemView))
            {
                viewItemMap[item.itemView] = item;
            }
            else
            {
                viewItemMap.Add(item.itemView, item);
            }

            if (item.itemView == null)
            {
                TNLog.I($"[Name : {Name}] Item view is null");
            }
            else
            {
                Control control = item.itemView as Control;
                if (control != null)
                {
                    // For voice control, the group index is exposed as the X axis and the item
                    // index as the Y axis.
                    control.VoiceIndex.TargetControl = this;
                    control.VoiceIndex.IndexOfXAxis = item.groupIndex;
                    control.VoiceIndex.IndexOfYAxis = item.index;
                }
                else
                {
                    TNLog.I($"[Name : {Name}] Item view is not Control class");
                }
                item.itemView.PivotPoint = Tizen.NUI.PivotPoint.Center;
                float offset = GetItemPositionOffset(item);
                // After a page move, items are placed with no position offset.
                if (isPageMoved)
                {
                    offset = 0;
                }
                // Fix-area views go on the control, so they do not scroll. All others go in
                // itemGroup.
                if (hasFixArea && item.groupIndex == 0)
                {
                    Add(item.itemView);
                }
                else
                {
                    itemGroup.Add(item.itemView);
                }
                // The new view is placed beneath its siblings, so an already loaded item that is
                // focused and scaled keeps drawing over it.
                item.itemView.LowerToBottom();

                // Add divider
                if (itemBridge.IsNeedItemDivider(item.groupIndex))
                {
                    AddItemDivider(item);
                }

                // Relayout item
                item.RelayoutItemView(offset, IsRTL);

                // Fixed position of focus item
                if (CurrentState != States.Normal &&
                    item.groupIndex == curFocusGroupIndex && item.index == curFocusItemIndex &&
                    jumpToItem == null)
                {
                    // When the focused item's view is only now loaded in a focused state, with no
                    // jump pending, it is scaled again and the items to its right are shifted, so
                    // the layout matches the focus state.
                    ScaleItem(curFocusGroupIndex, curFocusItemIndex, true, false, false);
                    float moveOffset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
                    MoveRightItems(curFocusGroupIndex, curFocusItemIndex, moveOffset, false, false);
                }
                TNLog.I($"[Name : {Name}] LoadItem item end.");
            }
        }
    }
}
