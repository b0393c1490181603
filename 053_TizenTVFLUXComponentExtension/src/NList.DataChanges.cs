/*
 * Applies data-change notifications (full reset, insert, remove, update, move and group-title
 * refresh) to the list's linear item store MAIN.NItems and its per-group counts in GroupItemCount,
 * then posts a RenderEvent to scrollableView describing each change. Callers pass a group index
 * and an item index within that group, which are converted to one flat linear index before NItems
 * is touched. NotifiedResetDataWithoutUnbind compares the old group counts with the bridge and
 * replays the differences through NotifiedRemoveData and NotifiedInsertData. Insert and remove
 * also move the focus index so the same item stays focused, and they raise ListEvent.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;

namespace Tizen.TV.FLUX.Component.Extension
{
    public partial class NList : Component, IGraphicZoomGeometryUpdater
    {
				/// <summary>
				/// 데이터 인덱스가 변경되어 전체 리로딩해야할때 필요
				/// </summary>
        private void NotifiedResetData(int groupIndex, int itemIndex)
        {
            FluxExLogger.InfoP("[%d1] NotifiedResetData, total:[%d2], CurrentFocusIndex:[%d3] FocusToIndex:[%d4][%d5]", ID, totalItemCount, scrollableView.CurrentFocusIndex, groupIndex, itemIndex);

            // ConvertIndexToLinear reports -1 when the group/item pair is out of range. In that
            // case the parameterless reset runs instead, so the list is still rebuilt, only
            // without a target to focus.
            ConvertIndexToLinear(out int linearIndex, groupIndex, itemIndex);
            if (linearIndex == -1)
            {
                FluxExLogger.ErrorP("[%d1] NotifiedResetData - Index is out of range, NotifiedResetData without parameters will be called", ID);
                NotifiedResetData();
                return;
            }
            // Idle events queued under this list's ID are dropped before the items are cleared and
            // recounted.
            EventManager.ClearIdleEvents(ID);
            ClearItems();
            UpdateItemsCount();

            InitializeItem();
            FluxExLogger.InfoP("[%d1] NotifiedResetData - LinearIndex:[%d2]", ID, linearIndex);
            // BIND_BRIDGE with moveFocus makes the view rebind from the bridge and focus
            // linearIndex. The last-visible-item check is requested only when a
            // LastItemBindRequestedCallback is registered.
            var resetEvent = new RenderEvent
            {
                requestType = RenderEvent.EType.BIND_BRIDGE,
                linearIndex = linearIndex,
                moveFocus = true,
                needCheckLastVisibleItemBindRequest = LastItemBindRequestedCallback != null
            };
            // Each event posted in this file, except MOVE, is tagged with MAIN.renderUID.
            resetEvent.bridge.renderUID = MAIN.renderUID;
            scrollableView.PutRenderEvent(resetEvent);
        }

        /// <summary>
        /// 기존의 모든 아이템 뷰를 Recycler에 물리지 않고 이벤트 발생시킴. (그래서 기능이 이름의 From Idx부터 To Idx까지 삭제후 다시 생성 같은 효과가 됨.
        /// </summary>
        private void NotifiedResetDataWithoutUnbind()
        {
            FluxExLogger.InfoP("[%d1] is called", ID);

            EventManager.ClearIdleEvents(ID);

            // List info is reloaded from the bridge first, so the GetGroupCount and GetItemCount
            // calls below return the new data while GroupItemCount still holds the old counts.
            RestoreListInfo(ownBridge);
            int newGroupCount = ownBridge.GetGroupCount();

            // With no old counts, no group is deleted and every group from the bridge is handled
            // as new.
            if (GroupItemCount == null)
            {
                GroupItemCount = new Dictionary<int, int>();
            }

            // These are the old group keys outside 0..newGroupCount-1. For example, old keys 0, 1
            // and 5 with 3 new groups leave only group 5 to delete.
            foreach (int deletedGroup in FluxExtensionLINQ.OptimizedExcept(GroupItemCount.Keys, Enumerable.Range(0, newGroupCount) /*oldGroup.Keys(e.g. 0,1,5)-Range*/))
            {
                int count = GroupItemCount[deletedGroup];
                FluxExLogger.InfoP("[%s1][%d1] [RESET] Delete GROUP(%d2) ItemCount:%d3", ID, deletedGroup, count, 9999999L, 9999999L, Name);
                // Removing the highest index first means each removal leaves the lower item
                // indices of the group unchanged, so the index i passed to NotifiedRemoveData
                // still points at an existing item.
                for (int i = count - 1; i >= 0; --i) // 오른쪽 index 부터 삭제
                    NotifiedRemoveData(deletedGroup, i, false);
                UnbindGroupTitle(deletedGroup, true);
                // Group 0 has no group before it, so there is no preceding divider to unbind. For
                // any other group, the divider of the previous group is unbound.
                if (deletedGroup != 0)
                {
                    // 처음 보이는 group 이거나 데이터 삭제 후 처음 보이는 group일 경우 예외처리
                    UnbindGroupDivider(deletedGroup - 1);
                }

                if (MAIN.GroupItems.ContainsKey(deletedGroup))
                {
                    MAIN.GroupItems.Remove(deletedGroup);
                }
            }


            // view를 구하지 않음.
            foreach (int newGroup in FluxExtensionLINQ.OptimizedExcept(Enumerable.Range(0, newGroupCount), GroupItemCount))
            {
                // A group that is new to GroupItemCount gets all of its items inserted from index
                // 0, without preloading components or motion.
                int insertedItemCount = ownBridge.GetItemCount(newGroup);
                FluxExLogger.InfoP("[%s1][%d1] [RESET] New GROUP(%d2) ItemCount:%d3", ID, newGroup, insertedItemCount, 9999999L, 9999999L, Name);
                NotifiedInsertData(newGroup, 0, insertedItemCount, false, false);
            }

            // baseLinearIndex is the linear index of item 0 of group i. It grows by each group's
            // new item count as the loop advances.
            int baseLinearIndex = 0;
            for (int i = 0; i < newGroupCount; i++)
            {
                int newItemCount = ownBridge.GetItemCount(i);
                // A group with no recorded count is treated as having had 0 items, and it is given
                // an entry so later lookups succeed.
                if (!GroupItemCount.TryGetValue(i, out int oldItemCount))
                {
                    GroupItemCount[i] = 0;
                    oldItemCount = 0;
                }

                FluxExLogger.InfoP("[%s1][%d1] [RESET] Itee Diff of Group(%d2) old:(%d3) new:(%d4)", ID, i, oldItemCount, newItemCount, 9999999L, Name);

                // A group that shrank loses its trailing items, from the end backwards. With old 5
                // and new 3, items 4 and then 3 are removed.
                if (oldItemCount > newItemCount)
                {
                    FluxExLogger.InfoP("[%s1][%d1] [RESET] Delete decreased items Index Range:(%d2~%d3)", ID, newItemCount, oldItemCount - 1, 9999999L, 9999999L, Name);
                    for (int remove = oldItemCount - 1; remove >= newItemCount; remove--)
                    {
                        NotifiedRemoveData(i, remove, false);
                    }
                }
                else if (oldItemCount < newItemCount)
                {
                    // A group that grew gets the extra items appended after its old last item.
                    // With old 3 and new 5, 2 items are inserted at index 3.
                    int gap = newItemCount - oldItemCount;
                    FluxExLogger.InfoP("[%s1][%d1] [RESET] Insert increased items. NumOfIncreased:%d2", ID, gap, 9999999L, 9999999L, 9999999L, Name);
                    NotifiedInsertData(i, oldItemCount, gap, false, false);
                }

                // Items that remain have their components rebound by UID rather than being unbound
                // and recreated. This is what makes this reset keep the existing views.
                for (int j = 0; j < newItemCount; ++j)
                {
                    // ElementAtOrDefault returns null past the end of NItems, and such positions
                    // are skipped.
                    NListItem item = MAIN.NItems.ElementAtOrDefault(baseLinearIndex + j);
                    if (item == null)
                    {
                        //it's error
                        continue;
                    }

                    FluxExLogger.InfoP("[%s1][%d1] [RESET] Update current item UID:%d2 LI:%d3(%d4_%d5) ", ID, item.uid, baseLinearIndex + j, i, j, Name);
                    UpdateComponentUID(item.uid);

                }

                // Only non-empty groups that already show a title get their title refreshed here.
                if (newItemCount > 0 && GetGroupItem(i).groupTitle != null)
                {
                    ResetGroupTitle(i);
                }

                // With group sizes 3 and 2, group 0 covers linear indices 0 to 2, and group 1
                // starts at 3 and covers 3 to 4.
                baseLinearIndex += newItemCount;
            }

            UpdateItemsCount();

            // Once all structural changes are queued, REFRESH_ITEMS is posted and the view is
            // marked dirty and in need of an update before rendering is requested.
            var resetEvent = new RenderEvent { requestType = RenderEvent.EType.REFRESH_ITEMS };
            resetEvent.bridge.renderUID = MAIN.renderUID;
            scrollableView.PutRenderEvent(resetEvent);
            scrollableView.NeedUpdate = true;
            scrollableView.isDirty = true;
            UpdateRendering(1000);
        }

        /// <summary>
        /// Refreshes one group's title against the bridge. If the title type changed, the old
        /// component is unbound and a new one is created. If the type is the same, the existing
        /// component is bound again with the new data. If there is no title yet, one is created.
        /// </summary>
        private void ResetGroupTitle(int groupIndex)
        {
            NListGroupItem groupItem = GetGroupItem(groupIndex);
            string oldType = groupItem.groupTitleType;
            string newType = ownBridge.GetGroupTitleType(groupIndex);
            FluxExLogger.ErrorP("[%d1] ResetGroupTitle groupIndex:%d2 oldType:%s1 newType:%s2", ID, groupIndex, 9999999L, 9999999L, 9999999L, groupItem.groupTitleType, newType);

            if (groupItem.groupTitle != null)
            {
                if (oldType != newType)
                {
                    uint oldCompID = groupItem.groupTitle.ID;
                    FluxExLogger.ErrorP("[%d1]  -- Destroy (%d2) and Create  groupIndex:%d3", ID, oldCompID, groupIndex);
                    //Unbind original groupTitle
                    UnbindGroupTitle(groupIndex, false);
                    CreateGroupTitle(groupIndex);

                    // If the re-created title is still null, UPDATE_GROUPNAME is posted with the
                    // old component ID and removeGroup set, so the view drops the old title.
                    if (groupItem.groupTitle == null)
                    {
                        FluxExLogger.ErrorP("[%d1]  --- New GroupTitle is null. groupIndex:%d3", ID, oldCompID, groupIndex);
                        var updateEvent = new RenderEvent { requestType = RenderEvent.EType.UPDATE_GROUPNAME };
                        updateEvent.bridge.renderUID = MAIN.renderUID;
                        updateEvent.connectComponent.componentId = oldCompID;
                        updateEvent.indexGroup = groupIndex;
                        updateEvent.remove.removeGroup = true;
                        scrollableView.PutRenderEvent(updateEvent);
                    }
                }
                else
                {
                    FluxExLogger.ErrorP("[%d1]  -- UPDATE groupIndex:%d2 compID:%d3", ID, groupIndex, groupItem.groupTitle.ID);
                    ownBridge.OnBindGroupTitle(groupItem.groupTitle, groupIndex);
                }
            }
            else
            {
                FluxExLogger.ErrorP("[%d1] New GroupTitle groupIndex:%d2", ID, groupIndex, 9999999L, 9999999L, 9999999L, groupItem.groupTitleType, newType);
                CreateGroupTitle(groupIndex);
            }
        }

        /// <summary>
        /// Builds and attaches the title for a group. It reuses a component of the same type from
        /// titleTextRecycler if one is available, and otherwise asks the bridge to create one.
        /// </summary>
        private void CreateGroupTitle(int groupIndex)
        {
            string newType = ownBridge.GetGroupTitleType(groupIndex);
            ComponentBase newItem = null;
            bool isRecycled = titleTextRecycler.LocalPop(newType, ref newItem);
            if (!isRecycled)
                newItem = ownBridge.OnCreateGroupTitleComponent(newType);
            // A group with no items gets no title attached, and the component obtained above is
            // left unused.
            if (ownBridge.GetItemCount(groupIndex) == 0)
            {
                FluxExLogger.ErrorP("[%d1] CreateGroupTitle Failed. itemCount is 0 groupIndex:%d2", ID, groupIndex);
            }
            else
            {
                FluxExLogger.InfoP("[%d1] CreateGroupTitle groupIndex:%d2 Recycled:%d3 compID:%d4 type:%s1", ID, groupIndex
                    , Convert.ToInt32(isRecycled), newItem != null? newItem.ID : 0, 9999999L, newType);
                // Only a Component can be stored as a group title, so any other ComponentBase
                // result is not attached.
                Component cmp = newItem as Component;
                if (cmp != null)
                {
                    var item = GetGroupItem(groupIndex);
                    item.groupTitle = cmp;
                    item.groupTitleType = newType;
                    ownBridge.OnBindGroupTitle(item.groupTitle, groupIndex);

                    titleArea.Add(item.groupTitle);
                    // The title is moved to the bottom of titleArea's drawing order.
                    item.groupTitle.LowerToBottom();
                    // The title takes focus only when the currently focused linear index falls in
                    // this group and the list either has focus or has a pending focus move.
                    if (ConvertMultigroupIndex(scrollableView.CurrentFocusIndex, out int focusedGroup, out int _) &&
                        groupIndex == focusedGroup &&
                        (needToMoveInFocus || HasFocus()))
                    {
                        UpdateGroupTitleFocus(groupIndex, true, false);
                    }

                    // COMPLETE_BIND_GROUP_NAME gives the view the title's component ID and unit
                    // size so it can lay out the title.
                    var completedEvent = new RenderEvent { requestType = RenderEvent.EType.COMPLETE_BIND_GROUP_NAME };
                    completedEvent.bridge.renderUID = MAIN.renderUID;
                    completedEvent.indexGroup = groupIndex;
                    completedEvent.connectComponent.componentId = item.groupTitle.ID;
                    completedEvent.connectComponent.width = item.groupTitle.UnitSizeWidth;
                    completedEvent.connectComponent.height = item.groupTitle.UnitSizeHeight;
                    scrollableView.PutRenderEvent(completedEvent);
                }
            }
        }

        /// <summary>
        /// Inserts count new entries at a group/item position. Each entry gets a fresh UID and an
        /// expected size, and an INSERT event carrying parallel UID, width and height arrays is
        /// posted.
        /// </summary>
        private void NotifiedInsertData(int groupIndex, int itemIndex, int count, bool preLoadingComp = false, bool enableMotion = false)
        {
            // A count of zero is only logged. The arrays below then have length 0 and an empty
            // INSERT is still posted.
            if (count == 0)
            {
                FluxExLogger.ErrorP("[%d1] ItemCount is zero. ", ID);
            }

            // The group count is increased before the position is converted to a linear index.
            UpdateItemsCount(groupIndex, count);

            if (!ConvertLinearIndex(out int linearIndex, groupIndex, itemIndex))
            {
                FluxExLogger.ErrorP("Exception !! Index invalid groupIndex:[%d1] , itemIndex:[%d2]", groupIndex, itemIndex);
            }
            else
            {
                int[] insertedUIDs = new int[count];
                int[] insertedWidths = new int[count];
                int[] insertedHeights = new int[count];
                for (int i = 0; i < count; ++i)
                {
                    var item = new NListItem { uid = GetUID() };
                    insertedUIDs[i] = item.uid;
                    // The size comes from the bridge's expected unit size. If there is none, the
                    // expected pixel width is converted to units and the height is sent as 0.
                    var unitSize = ownBridge.ExpectedItemUnitSize(groupIndex, itemIndex + i);
                    if (unitSize != null)
                    {
                        insertedWidths[i] = unitSize.Width;
                        insertedHeights[i] = unitSize.Height;
                    }
                    else
                    {
                        insertedWidths[i] = DisplayMetrics.Instance.PixelToUnit(ownBridge.GetExpectedWidth(groupIndex, itemIndex + i));
                        insertedHeights[i] = 0;
                    }
                    // InsertEvent에 의해 upateSpans 단에서 NItems에 bounding Info.
                    MAIN.NItems.Insert(linearIndex + i, item);

                    // With preLoadingComp, each item gets its view type and a component right away
                    // instead of waiting for binding.
                    if (preLoadingComp)
                    {
                        var type = ownBridge.GetItemViewType(groupIndex, itemIndex + i);
                        item.type = type;
                        item.comp = GetComponent(type);
                    }
                }

                FluxExLogger.InfoP("[%d4] is called. groupIndex[%d1] , itemIndex[%d2] , count[%d3] preLoadingComp:[%f1] enableMotion:[%f2]",
                    groupIndex, itemIndex, count, ID, 9999999L, null, null, null, null, null, preLoadingComp?1:0, enableMotion?1:0);

                var insertEvent = new RenderEvent
                {
                    requestType = RenderEvent.EType.INSERT,
                    indexGroup = groupIndex,
                    indexItem = itemIndex,
                    linearIndex = linearIndex,
                    enableMotion = enableMotion
                };
                insertEvent.insert.uid = insertedUIDs;
                insertEvent.insert.count = count;
                insertEvent.insert.width = insertedWidths;
                insertEvent.insert.height = insertedHeights;
                scrollableView.PutRenderEvent(insertEvent);

                // The event arguments come from a reusable instance, so handlers should not keep a
                // reference to args after they return.
                var args = ListEventArgs.GetReusableInstance();
                args.EventType = ListEventType.ItemInserted;
                args.SetParam(groupIndex, itemIndex, count, -1);
                ListEvent?.Invoke(this, args);

                //현재 보이는 뷰의 Index가 이 함수의 Index보다 아래라면 CurrentFocusIndex를 고정시킴.
                if (linearIndex <= scrollableView.CurrentFocusIndex)
                {
                    // An insert at or before the focused index moves the focus by count, so the
                    // same item stays focused. For example, focus 5 with 2 items inserted at
                    // linear index 3 gives focus 7.
                    UpdateFocus(scrollableView.CurrentFocusIndex + count, false, false, false, false);
                }
                UpdateRendering(4000);
            }
        }

        /// <summary>
        /// Returns true only when the group is known and itemIndex is below its recorded item
        /// count.
        /// </summary>
        private bool CheckToRemove(int groupIndex, int itemIndex)
        {
            if (GroupItemCount.TryGetValue(groupIndex, out int itemCount) && itemCount > itemIndex)
                return true;
            return false;
        }

        /// <summary>
        /// Removes one item. It works out where focus goes first, then unbinds the item's
        /// component, removes the item from NItems and decrements the group count, then posts
        /// REMOVE and raises ItemDeleted.
        /// </summary>
        private void NotifiedRemoveData(int groupIndex, int itemIndex, bool enableMotion = false)
        {
            if (!CheckToRemove(groupIndex, itemIndex))
            {
                FluxExLogger.ErrorP("Exception !! Group Item number is not enough!! groupIndex:[%d1] , itemIndex:[%d2]", groupIndex, itemIndex);
                return;
            }

            if (!ConvertLinearIndex(out int linearIndex, groupIndex, itemIndex))
            {
                FluxExLogger.ErrorP("Exception !! Index invalid groupIndex:[%d1] , itemIndex:[%d2]", groupIndex, itemIndex);
            }
            else
            {
                bool willFocusChange = false;

                int newFocusIndex = scrollableView.CurrentFocusIndex;
                int desiredFocusIndex = scrollableView.CurrentFocusIndex;
                FluxExLogger.InfoP("[%d5] is called. groupIndex[%d1] , itemIndex[%d2] , LinearIndex:%d3, curFocusIndex:%d4",
                    groupIndex, itemIndex, linearIndex, newFocusIndex, ID);
                // Focus moves back by one when the removed item is before the focused one, or when
                // it is the last item. If the focused item itself is removed and it is not the
                // last, the focus index stays the same, and the next item slides into it. With 10
                // items and focus at 4, removing 2 gives 3 and removing 4 gives 4. With focus at
                // 9, removing 9 gives 8.
                if (linearIndex <= newFocusIndex)
                {
                    if (linearIndex == totalItemCount - 1 || linearIndex < newFocusIndex)
                    {
                        desiredFocusIndex = newFocusIndex - 1;
                    }
                    willFocusChange = true;

                    if (newFocusIndex == linearIndex)
                    {
                        // When the focused item is the one being removed and its component has
                        // focus, that focus is killed and needFocus is cleared so the component
                        // does not regain it.
                        NListItem item = MAIN.NItems.ElementAtOrDefault(newFocusIndex);

                        if (item != null && (item.comp?.Focused ?? false) && item.comp != null)
                        {
                            FluxExLogger.DebugP("[KILLFOCUS] KillFocus is called Comp ID [%d1]", item.comp.ID);
                            item.comp?.KillFocus();
                            item.needFocus = false;
                        }
                    }
                }

                // A group holding one item or fewer before this removal becomes empty afterwards,
                // so the REMOVE event asks the view to remove the group as well.
                bool isGroupEmptyLater = false;
                if (GroupItemCount.ContainsKey(groupIndex))
                    isGroupEmptyLater = GroupItemCount[groupIndex] <= 1;

                // The UID is read before RemoveAt, while linearIndex still refers to the item
                // being removed.
                int uidToBalance = UIDFromIndex(linearIndex);
                UnbindComponentUID(uidToBalance, true);
                MAIN.NItems.RemoveAt(linearIndex);
                UpdateItemsCount(groupIndex, -1);
                var removeEvent = new RenderEvent
                {
                    requestType = RenderEvent.EType.REMOVE,
                    indexGroup = groupIndex,
                    indexItem = itemIndex,
                    linearIndex = linearIndex,
                    uid = uidToBalance,
                    enableMotion = enableMotion
                };
                removeEvent.remove.removeGroup = isGroupEmptyLater;

                scrollableView.PutRenderEvent(removeEvent);

                var args = ListEventArgs.GetReusableInstance();
                args.EventType = ListEventType.ItemDeleted;
                args.SetParam(groupIndex, itemIndex, 1, -1);
                ListEvent?.Invoke(this, args);

                if (willFocusChange)
                {
                    // Focus is applied only after NItems and the counts reflect the removal, so
                    // desiredFocusIndex refers to the shortened list.
                    UpdateFocus(desiredFocusIndex, false, false, false, true);
                }

                UpdateRendering(4000);
            }
        }

        /// <summary>
        /// Rebinds the component of one item in place through its UID. NItems, the counts and the
        /// focus are left unchanged.
        /// </summary>
        private void NotifiedUpdateData(int groupIndex, int itemIndex)
        {
            if (!ConvertLinearIndex(out int linearIndex, groupIndex, itemIndex))
            {
                FluxExLogger.ErrorP("Exception !! Index invalid groupIndex:[%d1] , itemIndex:[%d2]", groupIndex, itemIndex);
            }
            else
            {
                FluxExLogger.InfoP("[%d4] is called. groupIndex[%d1] , itemIndex[%d2] , LinearIndex:%d3", groupIndex, itemIndex, linearIndex, ID);

                int uidToBalance = UIDFromIndex(linearIndex);

                UpdateComponentUID(uidToBalance);
            }
        }

        /// <summary>
        /// Moves one item within a group by rotating the NItems range between the two linear
        /// positions. Moving from 2 to 5 shifts the old items 3, 4 and 5 down by one and places the
        /// old item 2 at position 5.
        /// </summary>
        private void NotifiedMoveData(int groupIndex, int from, int to)
        {
            if (!ConvertLinearIndex(out int linearIndexFrom, groupIndex, from))
            {
                FluxExLogger.ErrorP("Exception !! Index invalid groupIndex:[%d1] , from:[%d2]", groupIndex, from);
            }
            else if (!ConvertLinearIndex(out int linearIndexTo, groupIndex, to))
            {
                FluxExLogger.ErrorP("Exception !! Index invalid groupIndex:[%d1] , to:[%d2]", groupIndex, to);
            }
            else
            {
                FluxExLogger.InfoP("is called. group index %d1, prevIndex:%d2, next:%d3 // (%d4)->(%d5)", groupIndex, from, to, linearIndexFrom, linearIndexTo);
                int uidFrom = UIDFromIndex(from);
                int uidTo = UIDFromIndex(to);

                // Moving forward shifts the range left, and moving backward shifts it right. In
                // both cases the moved item is saved in temp and written to the destination last.
                if (linearIndexFrom < linearIndexTo)
                {
                    NListItem temp = MAIN.NItems[linearIndexFrom];
                    for (int i = linearIndexFrom; i < linearIndexTo; ++i)
                    {
                        MAIN.NItems[i] = MAIN.NItems[i + 1];
                    }
                    MAIN.NItems[linearIndexTo] = temp;
                }
                else
                {
                    NListItem temp = MAIN.NItems[linearIndexFrom];
                    for (int i = linearIndexFrom; i > linearIndexTo; --i)
                    {
                        MAIN.NItems[i] = MAIN.NItems[i - 1];
                    }
                    MAIN.NItems[linearIndexTo] = temp;
                }

                if (editModeEnabled && editModeArrowController != null)
                {
                    EditModeArrowController.UpdateVisiblity(linearIndexTo);
                }

                var moveEvent = new RenderEvent { requestType = RenderEvent.EType.MOVE };
                moveEvent.move.from = linearIndexFrom;
                moveEvent.move.to = linearIndexTo;
                scrollableView.PutRenderEvent(moveEvent);

                // In edit mode, focus follows the moved item to its new linear index, and its zoom
                // geometry is refreshed there.
                if (editModeEnabled)
                {
                    UpdateFocus(linearIndexTo, false, false, false, false);
                    UpdateGraphicZoomGeometryInfo(linearIndexTo, false, true);
                }
            }
        }
    }
}
