/*
 * Keeps the LinearView's group list, item geometry and focus indices consistent when whole groups
 * are inserted or deleted, when an item is added or inserted and moving mode begins, and when
 * focus moves between items. Structural edits change rectangles and indices first, shifting later
 * groups with ShiftRightGroups or direct rect updates, then refresh loaded items and view
 * positions. Focus state lives in curFocusGroupIndex/curFocusItemIndex, with originalGroupIndex
 * and the tag indices kept alongside; every structural edit renumbers these so they still point at
 * the same item. Focus changes lay items out around the focused one using GetPositionMoveOffset,
 * and changes are reported through SendListEvent.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        private void InsertGroup(int groupIndex, bool bWithAni)
        {
            TNLog.I($"[Name : {Name}] {groupIndex} {bWithAni}");

            // The count is read before the new group is added, so an index at or past it means
            // appending: the new group is added at the end and layout restarts through InitLoad,
            // with no shifting, focus fixing or animation.
            int groupCount = GetGroupCount();
            if (groupIndex >= groupCount)
            {
                AddItemListGroup(groupCount);
                InitLoad();
                return;
            }

            // Groups after the new one are renumbered and moved right by groupSpace. The loop runs
            // to groupCount inclusive because the list now holds one more group; with 3 groups and
            // an insert at 1, old groups 1 and 2 become 2 and 3.
            AddItemListGroup(groupIndex);
            float moveOffset = groupSpace;

            for (int i = groupIndex + 1; i < groupCount + 1; i++)
            {
                var group = GetGroup(i);
                group.index = i;
                group.rect.X += moveOffset;

                // Items carry their own group index and rectangle, so each one is renumbered and
                // shifted along with its group.
                for (int j = 0; j <= group.LastItemIndex; j++)
                {
                    var item = group.GetItem(j);
                    item.groupIndex = i;
                    item.rect.X += moveOffset;
                }
            }
            SetItemGroupSize();

            AdjustItemGroupPosition();

            var newGroup = GetGroup(groupIndex);
            if (HasFocused())
            {
                // The new group lands left of the focus when it goes in at or before the focused
                // group. With focus in group 2 and an insert at 1 or 2, the focused group's index
                // rises to 3.
                bool isFocusToLeft = groupIndex > curFocusGroupIndex ? false : true;
                // When the content's right edge runs past the scroll area, the whole item group is
                // pulled left by the new group's width plus groupSpace, so the view scrolls along
                // with the insertion.
                if (isFocusToLeft && (itemGroupRect.X + itemGroupRect.Width > scrollArea.SizeWidth))
                {
                    itemGroupRect.X -= newGroup.rect.Width + groupSpace;
                    itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
                }

                if (isFocusToLeft)
                {
                    curFocusGroupIndex++;
                    originalGroupIndex++;
                }
            }

            UpdateLoadedItems();

            // Only the new group's views animate. They start at zero scale or zero opacity and are
            // brought back in, items scaling with timing arguments 153 and 600 and fading with 153
            // and 300, while dividers and the title only fade.
            if (bWithAni)
            {
                if (addItemAnimation == null)
                {
                    addItemAnimation = new AnimationPlayer(600, AnimatorType.PhysicsAnimator);
                }

                // The shared player is stopped and cleared first, so leftover targets from an
                // earlier insert cannot mix into this run.
                if (addItemAnimation.State == AnimationPlayer.States.Playing)
                {
                    addItemAnimation.Stop(AnimationPlayer.EndActions.StopFinal);
                }

                addItemAnimation.Clear();

                foreach (var item in newGroup.itemList)
                {
                    if (item.itemView != null)
                    {
                        item.itemView.Scale = new Vector3(0f, 0f, 1f);
                        item.itemView.Opacity = 0f;
                        addItemAnimation.AnimateTo(item.itemView, "Scale", new Vector3(1f, 1f, 1f), 153, 600, AnimationStyle.NUIAlphaFunction[AnimationCurve.AppearS]);
                        addItemAnimation.AnimateTo(item.itemView, "Opacity", 1, 153, 300, AnimationStyle.NUIAlphaFunction[AnimationCurve.Basic]);
                    }

                    if (item.divider != null)
                    {
                        item.divider.Opacity = 0f;
                        addItemAnimation.AnimateTo(item.divider, "Opacity", 1, 153, 300, AnimationStyle.NUIAlphaFunction[AnimationCurve.Basic]);
                    }
                }

                if (newGroup.divider != null)
                {
                    newGroup.divider.Opacity = 0f;
                    addItemAnimation.AnimateTo(newGroup.divider, "Opacity", 1, 153, 300, AnimationStyle.NUIAlphaFunction[AnimationCurve.Basic]);
                }

                if (newGroup.title != null)
                {
                    newGroup.title.Opacity = 0f;
                    addItemAnimation.AnimateTo(newGroup.title, "Opacity", 1, 153, 300, AnimationStyle.NUIAlphaFunction[AnimationCurve.Basic]);
                }

                addItemAnimation.Play();
            }

            // This runs last because it uses the focus indices as they stand after any renumbering
            // above.
            AdjustElementsPosition(bWithAni);
        }

        private void DeleteGroup(int groupIndex, bool bWithAni)
        {
            // The count is taken while the deleted group is still in groupList, so GetGroup(i) in
            // the loop below still sees the old order.
            int groupCount = GetGroupCount();

            var deleteGroup = GetGroup(groupIndex);
            // Every later group moves left by the deleted width plus groupSpace. For example, a
            // 500-wide group with groupSpace 40 shifts them by -540.
            ShiftRightGroups(groupIndex, -deleteGroup.rect.Width - groupSpace);

            for (int i = groupIndex + 1; i < groupCount; ++i)
            {
                LinearView.Group group = GetGroup(i);
                group.index--;

                foreach (var item in group.itemList)
                {
                    item.groupIndex = group.index;
                }
            }

            // The deleted group's items are unloaded before its divider and title are detached and
            // the group is disposed.
            foreach (var item in deleteGroup.itemList)
            {
                UnloadItem(item);
            }

            if (deleteGroup.divider != null)
            {
                // When a fix area is used, group 0's divider and title are children of the
                // LinearView itself, not of itemGroup, so they are removed from there.
                if (hasFixArea && deleteGroup.index == 0)
                {
                    Remove(deleteGroup.divider);
                }
                else
                {
                    itemGroup.Remove(deleteGroup.divider);
                }
            }

            if (deleteGroup.Title != null)
            {
                if (hasFixArea && deleteGroup.index == 0)
                {
                    Remove(deleteGroup.title);
                }
                else
                {
                    itemGroup.Remove(deleteGroup.title);
                }
            }

            deleteGroup.Dispose();
            // Later groups were renumbered earlier, so once this removal is done their list
            // positions match their index fields again.
            groupList.Remove(deleteGroup);

            // Focus in the deleted group falls back to the first item of group 0. Focus in a later
            // group follows its group down by one, and its item index resets to 0 if that group is
            // now too short for it.
            if (curFocusGroupIndex == groupIndex)
            {
                curFocusGroupIndex = 0;
                curFocusItemIndex = 0;
                originalGroupIndex = 0;
                originalItemIndex = 0;
            }
            else if (curFocusGroupIndex > groupIndex)
            {
                curFocusGroupIndex -= 1;
                originalGroupIndex -= 1;

                if (GetItemCount(curFocusGroupIndex) <= curFocusItemIndex)
                {
                    curFocusItemIndex = 0;
                }
            }
        }

        private void AddToHome(int groupIndex)
        {
            TNLog.I($"[Name : {Name}] Add item to linearView and start moving mode.");
            if (!IsGroupIndexValid(groupIndex))
            {
                TNLog.E($"[Name : {Name}] Invalid group index.");
                return;
            }

            if (CurrentState == States.Moving)
            {
                TNLog.E($"[Name : {Name}] Don't support Insert to home operation in state {CurrentState}");
                return;
            }

            StopBounceAni();

            int bridgeItemCount = itemBridge.GetItemCount(groupIndex);
            int viewItemCount = GetItemCount(groupIndex);

            // An item is appended only while the bridge reports more items than the view holds.
            // The new item gets index viewItemCount: with 3 shown items and 4 in the bridge, item
            // 3 is created.
            if (bridgeItemCount > viewItemCount)
            {
                Size normalSize = itemBridge.GetNormalSize(groupIndex, viewItemCount);
                AddItemToLast(normalSize.Width, normalSize.Height, groupIndex, false);
            }

            // viewItemCount still holds the count from before the append, so this shows the
            // divider after the former last item, which now has a neighbour.
            if (viewItemCount > 0)
            {
                var lastItem = GetGroup(groupIndex)?.GetItem(viewItemCount - 1);
                if (null != lastItem?.itemView)
                {
                    lastItem.ShowDivider();
                }
            }

            // A focused or selected item is scaled back down with select disabled, so only the
            // item about to be moved ends up enlarged.
            if (CurrentState == States.Select || CurrentState == States.Focused)
            {
                StateSelectEnable = false;
                ScaleItem(curFocusGroupIndex, curFocusItemIndex, false, true);
            }

            SetItemGroupSize();
            AdjustItemGroupPosition();
            // Moving mode targets index viewItemCount, the slot for the appended item.
            EnableToHomeMoving(groupIndex, viewItemCount);
        }

        private void InsertToHome(int groupIndex, int itemIndex)
        {
            TNLog.I($"[Name : {Name}] Insert item to linearView and start moving mode.");
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                TNLog.E($"[Name : {Name}] Invalid item index.");
                return;
            }

            if (CurrentState == States.Moving)
            {
                TNLog.E($"[Name : {Name}] Don't support Insert to home operation in state {CurrentState}");
                return;
            }

            StopBounceAni();
            // CommonInsert makes room at itemIndex and shifts the focus index when needed, so the
            // scale-down below and the moving mode both use the corrected indices.
            CommonInsert(groupIndex, itemIndex);
            if (CurrentState == States.Select || CurrentState == States.Focused)
            {
                StateSelectEnable = false;
                ScaleItem(curFocusGroupIndex, curFocusItemIndex, false, true);
            }

            SetItemGroupSize();
            AdjustItemGroupPosition();
            EnableToHomeMoving(groupIndex, itemIndex);
        }

        private void EnableToHomeMoving(int groupIndex, int itemIndex)
        {
            Position scrollPos;
            // Scroll direction is judged from the current focus toward the target slot. scrollPos
            // is an out argument, so it is set even when no scroll is needed and is still passed
            // to UpdateLoadedItems.
            bool isFocusToLeft = IsFocusToLeft(curFocusGroupIndex, curFocusItemIndex, groupIndex, itemIndex);
            if (IsNeedScroll(isFocusToLeft, groupIndex, itemIndex, out scrollPos, true))
            {
                itemGroupRect.X = scrollPos.X;
                // A running scroll is cancelled and the player cleared, so the new target position
                // replaces any earlier one.
                if (scrollAni.State == AnimationPlayer.States.Playing)
                {
                    scrollAni.Stop(AnimationPlayer.EndActions.Cancel);
                }

                scrollAni.Clear();
                scrollAni.Duration = BASIC_DURATION;
                scrollAni.AnimateTo(itemGroup, "PositionX", GetViewPositionX(itemGroup, scrollPos.X), AnimationStyle.NUIAlphaFunction[AnimationCurve.Basic]);
                scrollAni.Play();
            }

            UpdateLoadedItems(scrollPos);
            ScaleItem(groupIndex, itemIndex, true);

            // OnFocusGained is detached around the focus request, so any FocusGained that request
            // raises does not reach the handler. It is attached again right after.
            FocusGained -= OnFocusGained;
            if (isFakeFocusEnable)
            {
                StateFakeFocusEnable = true;
            }
            else
            {
                FocusManager.Instance.SetCurrentFocusView(this);
            }
            FocusGained += OnFocusGained;

            // The state field is written directly and the focus indices then move to the target,
            // which the tag indices copy.
            currentState = States.Focused;
            SetCurFocusIndex(groupIndex, itemIndex);

            tagFocusGroupIndex = curFocusGroupIndex;
            tagFocusItemIndex = curFocusItemIndex;

            var selItem = GetItem(groupIndex, itemIndex);
            if (selItem != null && selItem.itemView != null)
            {
                // The target item's view starts at zero scale, so PlayToHomeAni can grow it from
                // nothing.
                selItem.itemView.Scale = new Vector3(0f, 0f, 1f);
            }

            isMoveEnabled = true;
            // Moving mode is configured with twice TOHOME_LEAD, and the indicator is updated
            // before the to-home animation starts.
            ConfigMovingMode(TOHOME_LEAD * 2);
            UpdateMovingIndicator();

            PlayToHomeAni();
        }

        private void CommonInsert(int groupIndex, int itemIndex)
        {
            if (!IsItemIndexValid(groupIndex, itemIndex))
            {
                return;
            }

            var group = GetGroup(groupIndex);
            var normalSize = itemBridge.GetNormalSize(groupIndex, itemIndex);

            LinearView.Item newItem = new LinearView.Item();

            // The new item takes the position of the item now at itemIndex; its size comes from
            // the bridge's normal size.
            LinearView.Item image = group.GetItem(itemIndex);
            newItem.rect.X = image.rect.X;
            newItem.rect.Y = image.rect.Y;
            newItem.rect.Height = normalSize.Height;
            newItem.rect.Width = normalSize.Width;
            newItem.groupIndex = groupIndex;
            newItem.index = itemIndex;
            // The handlers close over newItem, so the group and item indices they report are read
            // when they fire and follow any later renumbering.
            newItem.scaleUpHandler = (object source, EventArgs e) =>
            {
                // A jump that ends on this item is finished here: jumpToItem is cleared, then
                // either the move-state change runs or the remind timer restarts.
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

                SendListEvent(ListEventType.ItemFocusInEnd, newItem.groupIndex, newItem.index);
            };
            newItem.scaleDnHandler = (object source, EventArgs e) =>
            {
                TNLog.I($"[Name : {Name}] " + "newItemIndex : " + newItem.index + " jumpToItem : " + jumpToItem);
                // A pending jump either scrolls itemGroup by itemGroupScrollOffset, loading items
                // for the shifted position (its sign flips for RTL), or hides itemGroup, puts it
                // at itemGroupRect.X and fades it back in. When it is already there within
                // EPSINON, the fade duration is 1.
                if (jumpToItem != null)
                {
                    if (isNeedScrollAni)
                    {
                        jumpFocusAni.Duration = jumpFocusAniDuration;
                        jumpFocusAni.AnimateTo(itemGroup, "PositionX", itemGroup.PositionX + itemGroupScrollOffset);
                        jumpFocusAni.Play();
                        UpdateLoadedItems(new Position(IsRTL ? (itemGroupRect.X - itemGroupScrollOffset) : (itemGroupRect.X + itemGroupScrollOffset), itemGroupRect.Y, 0.0f));
                        isNeedScrollAni = false;
                    }
                    else
                    {
                        itemGroup.Opacity = 0;
                        UpdateLoadedItems(new Position(itemGroupRect.X, itemGroupRect.Y, 0.0f));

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

                SendListEvent(ListEventType.ItemFocusOutEnd, newItem.groupIndex, newItem.index);
            };
            newItem.itemPosXHandler = (object source, EventArgs e) =>
            {
                // Each time this handler runs, the item's position animation is reset to
                // BASIC_DURATION with the basic curve.
                if (newItem.itemPosXAni != null)
                {
                    newItem.itemPosXAni.Duration = BASIC_DURATION;
                    newItem.itemPosXAni.DefaultAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2);
                }
            };

            // Group 0 uses fixAreaItemSpace when a fix area exists. A 300-wide item with a 20
            // space gives an offset of 320 for every later item and group.
            float moveSpace = (hasFixArea && groupIndex == 0) ? fixAreaItemSpace : itemSpace;
            float offset = normalSize.Width + moveSpace;

            // When the insert is at or before the focused item in the same group, the focus index
            // goes up by one so it still names the same item.
            if (groupIndex == curFocusGroupIndex)
            {
                if (itemIndex <= curFocusItemIndex)
                {
                    curFocusItemIndex++;
                    tagFocusItemIndex = curFocusItemIndex;
                }
            }

            // ItemCount is read before InsertItem, so this loop only moves the existing items from
            // itemIndex on. Each one gets a higher index, moves right and gets a higher voice
            // index.
            for (int i = itemIndex; i < group.ItemCount; ++i)
            {
                var item = group.GetItem(i);
                item.index++;
                item.rect.X += offset;
                if (item.itemView != null && item.itemView is Control)
                {
                    (item.itemView as Control).VoiceIndex.IndexOfYAxis += 1;
                }
            }
            group.rect.Width += offset;
            ShiftRightGroups(groupIndex, offset);

            // The item goes into the list last, after the others have been renumbered, so its own
            // index of itemIndex is not bumped.
            group.InsertItem(itemIndex, newItem);
        }

        private void AdjustElementsPosition(bool bAni)
        {
            TNLog.I($"[Name : {Name}] Adjust elements position explicitly.");
            // A single offset, computed for the focused item, is applied to everything that has to
            // make room for the enlarged focus.
            float offset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
            for (int i = 0; i < groupList.Count; i++)
            {
                LinearView.Group group = GetGroup(i);
                for (int j = 0; j <= group.LastItemIndex; j++)
                {
                    LinearView.Item item = GetItem(i, j);
                    // Only loaded items are repositioned; the rest keep their rectangles until
                    // they are loaded.
                    if (item == null || !loadedItemSet.Contains(item))
                    {
                        continue;
                    }

                    // This is the same IsFocusToLeft test that HandleFocusChange uses. Items it
                    // selects get the offset; the focused item and the others get 0.
                    if (IsFocusToLeft(i, j, curFocusGroupIndex, curFocusItemIndex))
                    {
                        item.ResetItemPosition(offset, bAni, IsRTL);
                    }
                    else if (i == curFocusGroupIndex && j == curFocusItemIndex)
                    {
                        // With a fix area, a focused item in group 0 stays in place (unless RTL)
                        // and only its divider moves by the offset.
                        if (hasFixArea && curFocusGroupIndex == 0 && !IsRTL)
                        {
                            item.ResetItemPosition(0.0f, bAni, IsRTL);
                            item.ResetDividerPosition(offset, bAni, IsRTL);
                        }
                        else
                        {
                            item.ResetFocusItemPosition(offset, bAni, IsRTL, !itemBridge.IsNeedScale(item.groupIndex, item.index));
                        }
                    }
                    else
                    {
                        item.ResetItemPosition(0.0f, bAni, IsRTL);
                    }
                }

                // Groups before the focus stay put. The focused group keeps its title but moves
                // its divider, and later groups move both.
                if (i < curFocusGroupIndex)
                {
                    group.ResetTitlePosition(0.0f, bAni, IsRTL);
                    group.ResetDividerPosition(0.0f, bAni, IsRTL);
                }
                else if (i == curFocusGroupIndex)
                {
                    group.ResetTitlePosition(0.0f, bAni, IsRTL);
                    group.ResetDividerPosition(offset, bAni, IsRTL);
                }
                else
                {
                    group.ResetTitlePosition(offset, bAni, IsRTL);
                    group.ResetDividerPosition(offset, bAni, IsRTL);
                }
            }

            // In moving mode the indicator follows the focused item's rectangle.
            if (CurrentState == States.Moving && movingIndicator != null && curFocusItem != null)
            {
                float newPos = GetViewPositionX(movingIndicator, curFocusItem.rect.X);
                itemAni.AnimateTo(movingIndicator, "PositionX", newPos);
                itemAni.Play();
            }
        }

        private void AdjustGroupLayout(LinearView.Group targetGroup, float offset)
        {
            if (targetGroup == null)
            {
                return;
            }

            targetGroup.rect.Width += offset;
            if (targetGroup.divider != null)
            {
                // The divider sits at the right edge of the group, at rect.X + rect.Width after the
                // width change.
                targetGroup.divider.PositionX = GetElementPositionX(targetGroup.divider, targetGroup.rect.X + targetGroup.rect.Width);
            }
            ShiftRightGroups(targetGroup.index, offset);
        }

        /// <summary>
        /// Applies offset from the item at itemIndex to the end of the list: the item itself, the
        /// rest of its group through ResetItemsPosition, then every later group, where -1 passes no
        /// item index.
        /// </summary>
        private void MoveRightItems(int groupIndex, int itemIndex, float offset, bool bNeedAni = true, bool bCheckOffset = false)
        {
            TNLog.I($"[Name : {Name}] groupIndex = {groupIndex} itemIndex = {itemIndex}  offset : {offset} bNeedAni : {bNeedAni}");

            var group = GetGroup(groupIndex);
            if (null != group)
            {
                LinearView.Item item = group.GetItem(itemIndex);
                // RTL or a scaled item uses the focus-item reset; otherwise the item stays at 0
                // and only its divider takes the offset.
                if (IsRTL || itemBridge.IsNeedScale(groupIndex, itemIndex))
                {
                    item?.ResetFocusItemPosition(offset, bNeedAni, IsRTL, !itemBridge.IsNeedScale(groupIndex, itemIndex));
                }
                else
                {
                    item?.ResetItemPosition(0f, bNeedAni, IsRTL, bCheckOffset);
                    item?.ResetDividerPosition(offset, bNeedAni, IsRTL);
                }
                group?.ResetItemsPosition(offset, bNeedAni, itemIndex, IsRTL, bCheckOffset);

                group?.ResetDividerPosition(offset, bNeedAni, IsRTL, bCheckOffset);
                group?.ResetTitlePosition(0f, bNeedAni, IsRTL);
            }

            for (int i = groupIndex + 1; i < groupList.Count; ++i)
            {
                LinearView.Group rightGroup = GetGroup(i);

                rightGroup?.ResetItemsPosition(offset, bNeedAni, -1, IsRTL, bCheckOffset);

                rightGroup?.ResetDividerPosition(offset, bNeedAni, IsRTL, bCheckOffset);

                rightGroup?.ResetTitlePosition(offset, bNeedAni, IsRTL);
            }
        }

        /// <summary>
        /// Repositions everything before the target with the given offset: the earlier items in its
        /// group and every earlier group, including their dividers and titles.
        /// </summary>
        private void MoveLeftItems(int groupIndex, int itemIndex, float offset, bool bNeedAni = true, bool bCheckOffset = false)
        {
            TNLog.I($"[Name : {Name}] groupIndex = {groupIndex} itemIndex = {itemIndex} offset : {offset} bNeedAni : {bNeedAni}");

            var group = GetGroup(groupIndex);
            if (null != group)
            {
                for (int i = 0; i < itemIndex; i++)
                {
                    LinearView.Item item = group.GetItem(i);
                    if (item != null)
                    {
                        item.ResetItemPosition(offset, bNeedAni, IsRTL, bCheckOffset);
                    }
                }
            }

            for (int i = 0; i < groupIndex; ++i)
            {
                LinearView.Group leftGroup = GetGroup(i);

                leftGroup?.ResetItemsPosition(offset, bNeedAni, -1, IsRTL, bCheckOffset);

                leftGroup?.ResetDividerPosition(offset, bNeedAni, IsRTL, bCheckOffset);

                leftGroup?.ResetTitlePosition(offset, bNeedAni, IsRTL);
            }
        }

        private void HandleFocusChange(int fromGroupIndex, int fromItemIndex, int toGroupIndex, int toItemIndex)
        {

            TNLog.I($"[Name : {Name}] fromGroupIndex = {fromGroupIndex} fromItemIndex = {fromItemIndex}  toGroupIndex = {toGroupIndex} toItemIndex = {toItemIndex}");

            // Any pending jump target is dropped, and the bounce animation stops before a missing
            // target item ends the call.
            jumpToItem = null;

            var group = GetGroup(toGroupIndex);
            var toItem = GetItem(toGroupIndex, toItemIndex);

            var fromItem = GetItem(fromGroupIndex, fromItemIndex);

            StopBounceAni();

            if (toItem == null)
            {
                return;
            }

            // In moving mode within one group, the carried item swaps places with its neighbour on
            // screen and in the bridge data, and ItemMoved is reported. The view step is passed
            // half the target's enlarged width plus MoveOffset, and it gets itemAni only when
            // animation is enabled.
            if (CurrentState == States.Moving && fromGroupIndex == toGroupIndex)
            {
                group.MoveItem(fromItemIndex, toItemIndex, isAnimationEnable ? itemAni : null, (float)GetEnlargeSize(toGroupIndex, toItemIndex)?.Width / 2 + MoveOffset, movingIndicator, IsRTL);
                itemBridge.SwapGroupData(fromGroupIndex, fromItemIndex, toItemIndex);
                SendListEvent(ListEventType.ItemMoved, fromGroupIndex, fromItemIndex, toItemIndex);
            }
            else
            {
                StopRemindAni();

                if (toItem.itemPosXAni != null)
                {
                    // When the move crosses the fix area, into group 0 or out of it toward a later
                    // group, the target uses the basic duration and curve instead of the focus-in
                    // timing.
                    if ((fromGroupIndex < toGroupIndex && fromGroupIndex == 0 && hasFixArea) || (toGroupIndex == 0 && hasFixArea))
                    {
                        toItem.itemPosXAni.Duration = BASIC_DURATION;
                        toItem.itemPosXAni.DefaultAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2);
                    }
                    else
                    {
                        toItem.itemPosXAni.Duration = focusInDuration;
                        toItem.itemPosXAni.DefaultAlphaFunction = focusInAlphaFunction;
                    }
                }

                if (fromItem != null && fromItem.itemPosXAni != null)
                {
                    // The item losing focus also uses the basic timing when focus moves back into
                    // group 0 with a fix area; otherwise it uses the focus-out timing.
                    if (fromGroupIndex > toGroupIndex && toGroupIndex == 0 && hasFixArea)
                    {
                        fromItem.itemPosXAni.Duration = BASIC_DURATION;
                        fromItem.itemPosXAni.DefaultAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2);
                    }
                    else
                    {
                        fromItem.itemPosXAni.Duration = focusOutDuration;
                        fromItem.itemPosXAni.DefaultAlphaFunction = focusOutAlphaFunction;
                    }
                }
            }

            float offset = GetPositionMoveOffset(toGroupIndex, toItemIndex);

            // Without a fix area, items left of the target go back to offset 0; everything from
            // the target rightward then takes the target's offset.
            if (!hasFixArea)
            {
                MoveLeftItems(toGroupIndex, toItemIndex, 0f, isAnimationEnable, true);
            }
            MoveRightItems(toGroupIndex, toItemIndex, offset, isAnimationEnable, true);

            bool isFocusToLeft = IsFocusToLeft(fromGroupIndex, fromItemIndex, toGroupIndex, toItemIndex);
            // When focus moves right, the old item is reset to 0 unless it is being carried in
            // moving mode, and the dividers and titles of the groups it passed go back to their
            // base position.
            if (!isFocusToLeft)
            {
                if (CurrentState != States.Moving)
                {
                    fromItem?.ResetItemPosition(0f, isAnimationEnable, IsRTL);
                }

                if (fromGroupIndex != toGroupIndex)
                {
                    for (int i = fromGroupIndex; i < toGroupIndex; ++i)
                    {
                        LinearView.Group inGroup = GetGroup(i);
                        inGroup?.ResetDividerPosition(0f, isAnimationEnable, IsRTL);
                        inGroup?.ResetTitlePosition(0f, isAnimationEnable, IsRTL);
                    }
                }
            }

            // The focus indices are updated before the scrollbar and scaling, since both use the
            // new focus.
            SetCurFocusIndex(toGroupIndex, toItemIndex);

            SetScrollBar();

            // Outside moving mode the target is enlarged and the old item shrunk. In moving mode
            // itemAni, which the moves above may have used, is played instead.
            if (CurrentState != States.Moving)
            {
                ScaleItem(toGroupIndex, toItemIndex, true, isAnimationEnable);
                ScaleItem(fromGroupIndex, fromItemIndex, false, isAnimationEnable);
            }
            else
            {
                itemAni.Play();
            }

            ResetRemindTimer();
            UpdateMovingIndicator();
            ShowScrollBar();
        }

        /// <summary>
        /// The four integer parameters go into slots 0 to 3 of args.param before the event is
        /// raised.
        /// </summary>
        private void SendListEvent(ListEventType type, object data, int param0 = 0, int param1 = 0, int param2 = 0, int param3 = 0)
        {
            ListEventArgs args = new ListEventArgs() { EventType = type, EventData = data };
            args.param[0] = param0;
            args.param[1] = param1;
            args.param[2] = param2;
            args.param[3] = param3;
            OnListEvent(args);
        }

        /// <summary>
        /// Calls that pass only integers bind here rather than to the object overload, so their
        /// first integer becomes param0 and the event data is null.
        /// </summary>
        private void SendListEvent(ListEventType type, int param0 = 0, int param1 = 0, int param2 = 0, int param3 = 0)
        {
            SendListEvent(type, null, param0, param1, param2, param3);
        }

        private void OnMoveStateChange()
        {
            TNLog.I($"[Name : {Name}] CurrentState = {CurrentState}, isMoveEnabled = {isMoveEnabled}");
            // With moving enabled and the list focused, the moving mode is set up and the items to
            // the right are laid out again for the focused item.
            if (isMoveEnabled)
            {
                if (CurrentState == States.Focused)
                {
                    ConfigMovingMode();
                    float offset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
                    MoveRightItems(curFocusGroupIndex, curFocusItemIndex, offset, isAnimationEnable, false);
                }
            }
            else
            {
                // When moving is disabled, the indicator is removed. In moving mode the list also
                // stops floating, returns to Focused, lays out around the focus, restarts the
                // remind timer and reports MoveModeFinished.
                RemoveMovingIndicator();
                if (CurrentState == States.Moving)
                {
                    StopFloatingAni();
                    CurrentState = States.Focused;
                    float offset = GetPositionMoveOffset(curFocusGroupIndex, curFocusItemIndex);
                    MoveRightItems(curFocusGroupIndex, curFocusItemIndex, offset, isAnimationEnable, false);
                    ResetRemindTimer();
                    SendListEvent(ListEventType.MoveModeFinished, curFocusGroupIndex, curFocusItemIndex);
                }
                else if (!isMoveEnabled)
                {
                    SendListEvent(ListEventType.MoveModeFinished, curFocusGroupIndex, curFocusItemIndex);
                }
            }
            // The indicator is refreshed in every branch, after the state has settled.
            UpdateMovingIndicator();
        }
    }
}
