/*
 * Applies data-change notifications from the list bridge and handles events the render side queues
 * for the main side of a grouped list. OnItemEvent unpacks each bridge event's integer parameters
 * and passes them to the matching Notified* handler. Per-group item counts and their total are
 * kept in GroupItemCount and totalItemCount, which ConvertLinearIndex and ConvertMultigroupIndex
 * use to map between a (group, item) pair and a flat index. ProcessEvent drains queueR2M into
 * listM2M and cancels bind/unbind pairs for the same UID. It then handles the remaining events in
 * order within a 300 ms budget and finally runs any leftover unbinds. Group titles are bound on
 * demand and go back to titleTextRecycler when unbound, while group dividers are disposed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Tizen.TV.UIFW.UIConfig;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component.Extension;

namespace Tizen.TV.FLUX.Component.Extension
{
    public partial class NList : Component, IGraphicZoomGeometryUpdater
    {
        /// <summary>
        /// Rebinds the title of a group that already has a bound title through the bridge. A
        /// UPDATE_GROUPNAME render event with the title's component ID and new size is queued only
        /// when the rebind changed its size. Groups with no entry or no bound title are ignored.
        /// </summary>
        private void NotifiedTitleChange(int groupIndex)
        {
            FluxExLogger.InfoP("[%d5] is called. groupIndex[%d1]", groupIndex, 9999999L, 9999999L, 9999999L, ID);
            if (MAIN.GroupItems.TryGetValue(groupIndex, out NListGroupItem item))
            {
                if (item.groupTitle != null)
                {
                    // The size is read before OnBindGroupTitle runs, so any change caused by the
                    // rebind can be detected afterwards.
                    var origWidth = item.groupTitle.UnitSize.Width;
                    var origHeight = item.groupTitle.UnitSize.Height;

                    ownBridge.OnBindGroupTitle(item.groupTitle, groupIndex);

                    if (origWidth != item.groupTitle.UnitSizeWidth || origHeight != item.groupTitle.UnitSizeHeight)
                    {
                        RenderEvent message = new RenderEvent
                        {
                            requestType = RenderEvent.EType.UPDATE_GROUPNAME,
                            indexGroup = groupIndex
                        };
                        message.update.compId = item.groupTitle.ID;
                        message.update.width = item.groupTitle.UnitSizeWidth;
                        message.update.height = item.groupTitle.UnitSizeHeight;
                        scrollableView.PutRenderEvent(message);
                    }
                }
            }
        }

        /// <summary>
        /// The meaning of e.param depends on EventType. Insert uses group, start, count and an
        /// align flag; Remove uses group and start; Move uses from-group, to-group and a move
        /// value; Change uses start and count; Reset uses a recycle flag; ResetTo uses group and
        /// count; TitleChange uses the group.
        /// </summary>
        private void OnItemEvent(object sender, NListBridge.ItemEventArgs e)
        {
            FluxExLogger.InfoP("[%d1], EventType[%s1] MotionEnabled[%f2] - {%d2}, {%d3}, {%d4}, {%d5}",
                ID, e.param[0], e.param[1], e.param[2], e.param[3], e.EventType.ToString(), null, null, null, null,
                9.999999e+06, e.MotionEnabled ? 1 : 0);

            switch (e.EventType)
            {
                case NListBridge.ItemEventTypes.Insert:
                    {
                        int groupIndex = e.param[0];
                        int start = e.param[1];
                        int count = e.param[2];

                        // Only the exact value 1 selects align-as-first; 0, 2 or any other value
                        // gives false.
                        bool alignAsFirst = (e.param[3] == 1) ? true : false;
                        NotifiedInsertData(groupIndex, start, count, alignAsFirst, e.MotionEnabled);
                    }
                    break;

                case NListBridge.ItemEventTypes.Remove:
                    {
                        int groupIndex = e.param[0];
                        int start = e.param[1];
                        NotifiedRemoveData(groupIndex, start, e.MotionEnabled);
                    }
                    break;

                case NListBridge.ItemEventTypes.Move:
                    {
                        int groupIndexFrom = e.param[0];
                        int groupIndexTo = e.param[1];
                        int moveEvent = e.param[2];

                        NotifiedMoveData(groupIndexFrom, groupIndexTo, moveEvent);
                    }
                    break;

                case NListBridge.ItemEventTypes.Change:
                    {
                        int start = e.param[0];
                        int count = e.param[1];

                        NotifiedUpdateData(start, count);
                    }
                    break;

                case NListBridge.ItemEventTypes.Reset:
                    FluxExLogger.InfoP("[%s1][%d1] Reset RecycleItem:%d2", ID, e.param[0], 9999999L, 9999999L, 9999999L, Name);
                    // Convert.ToBoolean on an int is true for any nonzero value. So 1 takes the
                    // reset path that does not unbind, and 0 takes the full reset.
                    bool recycleItem = Convert.ToBoolean(e.param[0]);
                    if (recycleItem)
                    {
                        NotifiedResetDataWithoutUnbind();
                    }
                    else
                    {
                        NotifiedResetData();
                    }
                    break;

                case NListBridge.ItemEventTypes.ResetTo:
                    {
                        int groupIndex = e.param[0];
                        int count = e.param[1];
                        NotifiedResetData(groupIndex, count);
                    }
                    break;
                case NListBridge.ItemEventTypes.TitleChange:
                    {
                        int groupIndex = e.param[0];

                        NotifiedTitleChange(groupIndex);
                    }
                    break;
                case NListBridge.ItemEventTypes.InsertGroup:
                    break;
                case NListBridge.ItemEventTypes.RemoveGroup:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Applies a count delta to one group and to the total. A group with no entry is created
        /// only for a positive diff. A known group accepts the diff only if its count stays at or
        /// above zero. For example, with 5 items, diff -7 gives -2 and is rejected with false,
        /// while diff -5 gives 0 and is accepted. The mouse arrow is refreshed whether or not the
        /// delta was applied.
        /// </summary>
        bool UpdateItemsCount(int groupIndex, int diff)
        {
            bool ret = false;
            if (GroupItemCount.TryGetValue(groupIndex, out int r)  == false)
            {
                if (diff > 0)
                {
                    totalItemCount += diff;
                    GroupItemCount[groupIndex] = diff;
                    ret = true;
                }
            }
            else
            {
                if (r + diff >= 0)
                {
                    totalItemCount += diff;
                    GroupItemCount[groupIndex] += diff;
                    ret = true;
                }
            }

            UpdateMouseArrow();

            FluxExLogger.InfoP("[%d1] groupIndex:%d2, diff:%d3, count:{%d4}, totalItemCount:%d5",
                ID, groupIndex, diff, r, totalItemCount);
            return ret;
        }

        /// <summary>
        /// Rebuilds all counts from the bridge, storing each group's count and the sum. The sum is
        /// written to both scrollableView.TotalItemCount and totalItemCount. Without a bridge it
        /// returns 0 and leaves the stored counts unchanged.
        /// </summary>
        int UpdateItemsCount()
        {
            if (ownBridge == null)
            {
                return 0;
            }

            int ret = 0;

            groupCount = ownBridge.GetGroupCount();
            if (GroupItemCount == null)
            {
                GroupItemCount = new Dictionary<int, int>();
            }

            // Clearing on a changed group count drops keys at or above the new count. When the
            // count is unchanged, every key 0..groupCount-1 is simply overwritten by the loop
            // below.
            if (GroupItemCount.Count != groupCount)
            {
                GroupItemCount.Clear();
            }

            for (int i = 0; i < groupCount; i++)
            {
                int count = ownBridge.GetItemCount(i);
                GroupItemCount[i] = count;
                FluxExLogger.InfoP("UpdateItemCount group[%d1] = %d2", i, GroupItemCount[i]);
                ret = ret + count;
            }

            scrollableView.TotalItemCount = ret;
            return totalItemCount = ret;
        }

        /// <summary>
        /// Converts a (group, item) pair to a flat index by adding the counts of all earlier
        /// groups. An item index past the end of its group is clamped to that group's last item.
        /// With counts [10, 20, 20], group 1 item 3 gives 13, and group 1 item 25 is clamped to 19
        /// and gives 29.
        /// </summary>
        bool ConvertLinearIndex(out int index, int groupIndex, int itemIndex)
        {
            // The bound check against GroupItemCount.Count relies on the keys being the contiguous
            // range 0..Count-1, as the full recount fills them.
            if (ownBridge == null || groupIndex < 0 || itemIndex < 0 || groupIndex >= GroupItemCount.Count)
            {
                index = -1;
                return false;
            }


            if (itemIndex >= GroupItemCount[groupIndex])
            {
                index = GroupItemCount[groupIndex] - 1;
            }
            else
            {
                index = itemIndex;
            }

            for (int i = 0; i < groupIndex; i++)
                index += GroupItemCount[i];

            return true;
        }

        /// <summary>
        /// Maps a flat index back to a group and an item within it. It subtracts each group's count
        /// from linearIndex + 1 until the remainder reaches zero or below. With counts [10, 20, 20]
        /// and linear index 9, diff is 10 and becomes 0 after group 0, giving group 0 and item 0 +
        /// 10 - 1 = 9.
        /// </summary>
        bool ConvertMultigroupIndex(int linearIndex, out int groupIndex, out int itemIndex)
        {
            groupIndex = -1;
            itemIndex = -1;
            // A negative index, an index at or past totalItemCount, no groups, or no bridge leave
            // both outputs at -1.
            if (groupCount <= 0 || ownBridge == null || linearIndex < 0 || totalItemCount <= linearIndex)
            {
                return false;
            }


            // cumulative sum Group in group count
            // |       0      |       1      |   2     |
            // |   10   |   20    | 20 |     5      |..|
            // 9        30        50  55            total - 1
            // Assume that linearIndex was 30, result is: itemIndex(0), groupIndex(2)
            int group = 0;
            // Starting one past the index means the remainder hits exactly zero on the last item
            // of a group, so diff + count - 1 gives that item's position.
            int diff = linearIndex + 1;
            while (group < groupCount)
            {
                // Groups with no stored count are skipped without changing the remainder.
                if (GroupItemCount.TryGetValue(group, out int count))
                {
                    diff -= count;
                    if (diff <= 0)
                    {
                        groupIndex = group;
                        itemIndex = diff + count - 1;
                        break;
                    }
                }
                group++;
            }

            return true;
        }

        /// <summary>
        /// Creates an empty entry on first access, so callers always receive a non-null group item
        /// that they can fill in.
        /// </summary>
        NListGroupItem GetGroupItem(int groupIndex)
        {
            if (!MAIN.GroupItems.ContainsKey(groupIndex))
            {
                MAIN.GroupItems[groupIndex] = new NListGroupItem
                {
                    groupTitleType = null,
                    groupTitle = null,
                    divider = null
                };
            }
            return MAIN.GroupItems[groupIndex];
        }

        void BindGroupTitle(int groupIndex)
        {
            FluxExLogger.DebugP("Bind GroupTitle GroupIndex:(%d1)", groupIndex);
            CreateGroupTitle(groupIndex);
        }

        /// <summary>
        /// Focus is killed before unparenting so that it does not stay on a detached component. The
        /// title is pushed to the recycler under its type, and both fields are then cleared;
        /// BIND_GROUPNAME treats a null groupTitle as not yet bound. With remove set, the divider
        /// is unbound and the group entry itself is deleted.
        /// </summary>
        void UnbindGroupTitle(int groupIndex, bool remove = false)
        {
            if (!MAIN.GroupItems.TryGetValue(groupIndex, out var groupItem))
            {
                return;
            }

            Component groupTitle = groupItem.groupTitle;
            if (groupTitle == null)
            {
                return;
            }

            FluxExLogger.DebugP("Unbind GroupTitle ID:%d1 GroupIndex:(%d2)", groupTitle.ID, groupIndex);
            if (groupTitle.Focused)
            {
                groupTitle.KillFocus();
            }

            groupTitle.Unparent();
            titleTextRecycler.Push(groupItem.groupTitleType, groupTitle);
            groupItem.groupTitle = null;
            groupItem.groupTitleType = null;

            if (remove)
            {
                UnbindGroupDivider(groupIndex);
                MAIN.GroupItems.Remove(groupIndex);
            }
        }

        /// <summary>
        /// Dividers are not recycled the way titles are: each one is unparented, disposed and
        /// cleared from its group entry.
        /// </summary>
        void UnbindGroupDivider(int groupIndex)
        {
            if (!MAIN.GroupItems.TryGetValue(groupIndex, out var groupItem))
            {
                return;
            }

            View divider = groupItem.divider;
            if (divider == null)
            {
                return;
            }

            FluxExLogger.DebugP("Unbind GroupDivider ID:%d1 GroupIndex:(%d2)", divider.ID, groupIndex);
            divider.Unparent();
            divider.Dispose();
            groupItem.divider = null;
        }

        /// <summary>
        /// A click always uses the scrollable view's current focus index, so the focused item is
        /// the one reported. Events whose sender is not an NList are ignored.
        /// </summary>
        void OnTileExecute(object sender, ExecuteEventArgs e)
        {
            NList thiz = sender as NList;
            if (thiz != null)
            {
                DispatchItemClicked("Execute", scrollableView.CurrentFocusIndex);
            }
        }

        void OnTileLongPressExecute(object sender, Component.LongPressExecuteEventArgs e)
        {
            NList thiz = sender as NList;
            if (thiz != null)
            {
                DispatchItemClicked("LongPressExecute", scrollableView.CurrentFocusIndex);
            }
        }

        /// <summary>
        /// The conversion result is not checked. A flat index outside the list therefore reaches
        /// handlers as group -1 and item -1, and ItemView is always null.
        /// </summary>
        void DispatchItemClicked(string clickEventType, int linearIndex)
        {
            ConvertMultigroupIndex(linearIndex, out int groupIndex, out int itemIndex);

            FluxExLogger.DebugP("[ClickEvent] is called. clickType %s1 group [%d1] itemIndex [%d2]",
                groupIndex, itemIndex, 9999999L, 9999999L, 9999999L, clickEventType);

            ItemClickEventArgs eventArgs = new ItemClickEventArgs
            {
                Type = clickEventType,
                GroupIndex = groupIndex,
                ItemIndex = itemIndex,
                ItemView = null
            };
            clickEventHandlers?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Moves events from the render queue into listM2M and handles them in queue order. Events
        /// left over after the time budget stay in listM2M and are handled first on the next call,
        /// because new events are appended after them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ProcessEvent()
        {
            if (this == null || listM2M == null || MAIN == null)
            {
                FluxExLogger.ErrorP("[NLIST-PROCESS] ProcessEvent Failed");
                return;
            }

            MainEvent ev;
            // Start time for the 300 ms processing budget checked after each event.
            ulong enter = SteadyClock.GetNanoseconds();

            // move all events from Render to Main
            while (queueR2M.TryDequeue(out ev))
            {
                listM2M.Add(ev);
            }

            if (listM2M.Count == 0)
            {
                FluxExLogger.DebugP("[NLIST-PROCESS] >>>>>>>>>>>>> listM2M count is 0 return");
                return;
            }

            FluxExLogger.DebugP("[NLIST-PROCESS] >>>>>>>>>>>>> Process Event is called listM2M.Count: %d1", listM2M.Count);

            // filter by UID, remove pair bind-unbind
            for (int i = listM2M.Count - 1; i >= 0; i--)
            {
                // The list is scanned from the back; for each event, only later events with the
                // same UID are compared. A bind and unbind of the same UID cancel each other, in
                // either list order, when the bind has the smaller inc. For example, [bind uid 7
                // inc 1, other, unbind uid 7 inc 3] leaves only the other event.
                MainEvent event_front = listM2M[i];

                for (int itr = i + 1; itr < listM2M.Count; itr++)
                {
                    MainEvent event_rear = listM2M[itr];

                    if (event_rear.uid != event_front.uid)
                        continue;

                    if (event_front.type == MainEvent.EType.BIND_COMPONENT && event_rear.type == MainEvent.EType.UNBIND_COMPONENT
                        && event_front.inc < event_rear.inc)
                    {
                        FluxExLogger.DebugP("[NLIST-PROCESS] Bind/ Unbind  UID:%d1", event_rear.uid);

                        // The later position is removed first, because removing i first would
                        // shift the element at itr down by one. After both removals, i - 1 still
                        // points at an unvisited event.
                        listM2M.RemoveAt(itr);
                        listM2M.RemoveAt(i);
                        break;
                    }

                    if (event_front.type == MainEvent.EType.UNBIND_COMPONENT && event_rear.type == MainEvent.EType.BIND_COMPONENT
                        && event_front.inc > event_rear.inc)
                    {
                        FluxExLogger.DebugP("[NLIST-PROCESS] Bind/ Unbind  UID:%d1", event_rear.uid);

                        listM2M.RemoveAt(itr);
                        listM2M.RemoveAt(i);
                        break;
                    }
                }
            }

            while (true)
            {
                if (listM2M.Count == 0)
                {
                    FluxExLogger.DebugP("[NLIST-PROCESS] >>>>>>>>>>>>> listM2M count is 0 return 222");
                    break;
                }

                // Events are taken from the front, so they are handled in the order they were
                // queued.
                MainEvent front = listM2M[0];
                listM2M.RemoveAt(0);

                // Each event carries the renderUID current when it was queued, and it is dropped
                // unless that matches MAIN.renderUID.
                if (front.renderUID != MAIN.renderUID)
                {
                    // already cleared Renderer.
                    continue;
                }

                switch (front.type)
                {
                    case MainEvent.EType.BIND_COMPONENT:
                        {
                            FluxExLogger.DebugP("[NLIST-PROCESS] >>>>>>>>>>>>> BindComponentUID is called");
                            // Any pending bind request recorded for this UID is removed before the
                            // bind or unbind is applied, so no entry for it remains after the
                            // event.
                            RemoveIfPendingBindRequest(front);

                            BindComponentUID(front);
                        }
                        break;

                    case MainEvent.EType.UNBIND_COMPONENT:
                        {
                            RemoveIfPendingBindRequest(front);

                            UnbindComponentUID(front.uid, front.isRemove);
                            // When the unbind also removes the item, the view is flagged for a
                            // focus change and marked dirty so it re-evaluates focus and layout.
                            if (front.isRemove)
                            {
                                FluxExLogger.DebugP("isDirty = true");
                                scrollableView.FocusChanged = true;
                                scrollableView.isDirty = true;
                            }
                        }
                        break;

                    case MainEvent.EType.BIND_GROUPNAME:
                        {
                            // A group title is bound only for groups that already have an entry,
                            // and it is skipped if a title is already bound, so the same group
                            // never gets two titles.
                            if (!MAIN.GroupItems.TryGetValue(front.groupIndex, out NListGroupItem item))
                            {
                                break;
                            }

                            if (item.groupTitle != null)
                            {
                                FluxExLogger.DebugP("Bind GroupTitle GroupIndex:(%d1) Failed. already binded", front.groupIndex);
                            }
                            else
                            {
                                BindGroupTitle(front.groupIndex);
                            }
                        }
                        break;

                    case MainEvent.EType.UNBIND_GROUPNAME:
                        {
                            UnbindGroupTitle(front.groupIndex);
                        }
                        break;

                    case MainEvent.EType.BIND_GROUPDIVIDER:
                        {
                            if (scrollableView.groupGapPixel == 0)
                            {
                                // divider does not export.
                                break;
                            }

                            // The UID is mapped to the item's current flat position; a negative
                            // result means the item is no longer in NItems.
                            int linearIndex = FindIndexByUID(front.uid);
                            if (linearIndex < 0)
                            {
                                FluxExLogger.ErrorP("[%s1][%d1][%d2] [BindGroupDivider] UID is Invalid. UID:%d3, groupIndex:%d4",
                                                            ID, scrollableView.ID, front.uid, front.groupIndex, 9999999L, Name);
                                break;
                            }

                            FluxExLogger.InfoP("[%s1][%d1][%d2] [BindGroupDivider] UID:%d3, groupIndex:%d4", ID, scrollableView.ID, front.uid, front.groupIndex, 9999999L, Name);
                            BindGroupDivider(front.uid, front.groupIndex, MAIN.NItems.ElementAtOrDefault(linearIndex));
                            UpdateRendering(1000);
                        }
                        break;

                    case MainEvent.EType.LANDING_FINISH:
                        {
                            // The drag idle timer starts only when the landing ended a drag while
                            // edit mode is on. The landing callback fires in every case.
                            if (front.scroll.isDraggingMode && EditModeEnabled)
                            {
                                dragIdleCheckTimer?.Start();
                            }
                            landingFinished?.Invoke(front.groupIndex, front.itemIndex);
                        }
                        break;

                    case MainEvent.EType.PAGE_SIZE_CHANGED:
                        {
                            if (EnableMouseArrow)
                            {
                                UpdateMouseArrow();
                            }
                        }
                        break;

                    case MainEvent.EType.RQ_MOVE:
                        {
                            ProcessMoveEventFromRender(front);
                        }
                        break;
                    case MainEvent.EType.VISIBILITY_CHANGED:
                        {
                            UpdateMouseArrow();
                            break;
                        }
                    case MainEvent.EType.EDIT_MODE_ITEM_MOVED:
                        {
                            if (editModeEnabled)
                            {
                                // Edit-mode moves are reported as ItemMoved with params group,
                                // from item and to item, plus -1 as the fourth value.
                                ListEvent?.Invoke(this, new ListEventArgs
                                {
                                    EventType = ListEventType.ItemMoved,
                                    param = new int[]
                                    {
                                        front.editModeGroupIndex,
                                        front.editModeFromItemIndex,
                                        front.editModeToItemIndex,
                                        -1,
                                    },
                                    data = new object[] { null, null }
                                });
                            }

                            break;
                        }

                    case MainEvent.EType.SCROLL:
                        {
                            OnScrollRequested(front);
                        }
                        break;
                }

                ulong curr = SteadyClock.GetNanoseconds();
                // 300 * 1000000 ns is 300 ms. The check runs after each event, so at least one
                // event is handled per call, and whatever remains stays in listM2M.
                if (curr - enter > 300 * 1000000)
                {
                    FluxExLogger.DebugP("[NLIST-PROCESS] >>>>>>>>>>>>> CCLogger.GetTimeMS() - begin is over 300 ms return !");
                    break;
                }
            }

            // Leftover unbinds are applied even after the budget is exceeded, while all other
            // event types wait for the next call. Walking backwards lets RemoveAt run without
            // shifting entries not yet visited.
            for (int i = listM2M.Count - 1; i >= 0; i--)
            {
                MainEvent queuedEvent = listM2M[i];
                if (queuedEvent.type == MainEvent.EType.UNBIND_COMPONENT)
                {
                    // possible to unbind during internal processing for next page scrolling
                    FluxExLogger.DebugP("[NLIST-PROCESS] >>>>>>>>>>>>> UnbindComponentUID is called!");
                    UnbindComponentUID(queuedEvent.uid, queuedEvent.isRemove);
                    if (queuedEvent.isRemove)
                    {
                        scrollableView.FocusChanged = true;
                        scrollableView.isDirty = true;
                    }

                    listM2M.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// A move is accepted only in edit mode, and only when the item at the source position
        /// still carries the event's UID. A mismatch means the render side's view of the list is
        /// out of date. Both flat positions are converted to group and item, the move is applied
        /// and reported to the bridge, focus goes to the destination, and the edit arrows are
        /// refreshed.
        /// </summary>
        private void ProcessMoveEventFromRender(MainEvent ev)
        {
            if (!EditModeEnabled)
            {
                FluxExLogger.ErrorP("RQ_MOVE rejected!! EditMode is not enabled");
                return;
            }

            int fromIndex = ev.move.from;
            int toIndex = ev.move.to;

            NListItem item = MAIN.NItems.ElementAtOrDefault(fromIndex);
            if (item == null || item.uid != ev.uid)
            {
                FluxExLogger.ErrorP("RQ_MOVE rejected!! UID is not equal");
                return;
            }


            ConvertMultigroupIndex(toIndex, out int toGroupIndex, out int toItemIndex);
            ConvertMultigroupIndex(fromIndex, out int fromGroupIndex, out int fromItemIndex);
            if (toIndex != -1 && fromIndex != -1)
            {
                NotifiedMoveData(fromGroupIndex, fromItemIndex, toItemIndex);
                ownBridge.OnItemMoved(toGroupIndex, fromItemIndex, toItemIndex);

                UpdateFocus(toIndex, false, false, false, false);

                if (editModeArrowController != null)
                {
                    EditModeArrowController.UpdateVisiblity(toIndex);
                }
            }
        }

        /// <summary>
        /// A request is dropped if the item count has changed since the render side built it, or if
        /// the view cannot scroll by the requested amount. A requestedFocusIndex of -1 scrolls by
        /// line without moving focus. Otherwise setFocusFirst decides whether focus moves before or
        /// after the scroll. The negated motion flag is passed as Scroll's third argument.
        /// </summary>
        private void OnScrollRequested(MainEvent ev)
        {
            int scrollAmount = ev.scroll.scrollAmountX;
            int requestedFocusIndex = ev.scroll.requestedFocusIndex;

            FluxExLogger.InfoP("%s1][%d1] OnScrollRequested scrollAmount:%d2 requestedFocusIndex:%d3",
                                    ID, scrollAmount, requestedFocusIndex, 9999999L, 9999999L, Name);

            if (totalItemCount != ev.scroll.currentItemCount)
            {
                FluxExLogger.ErrorP("[%s1][%d1] Failed to scroll. request is invalid for the current state. num of Items not equal(%d2->%d3)",
                                        ID, ev.scroll.currentItemCount, totalItemCount, 9999999L, 9999999L, Name);
                return;
            }

            if (!scrollableView.CanScroll(scrollAmount))
            {
                FluxExLogger.ErrorP("[%s1][%d1] Cannot scroll more", ID, 9999999L, 9999999L, 9999999L, 9999999L, Name);
                return;
            }

            if (requestedFocusIndex != -1)
            {
                // process Page

                if (ev.scroll.setFocusFirst)
                {
                    // set focus first and scroll
                    UpdateFocus(requestedFocusIndex, false, scrollableView.FlagFocus == true, false, true);
                }

                scrollableView.Scroll(scrollAmount, 0, !ev.scroll.motionEnabled);

                if (!ev.scroll.setFocusFirst)
                {
                    // scroll and then set focus
                    UpdateFocus(requestedFocusIndex, false, scrollableView.FlagFocus == true, false, true);
                }
            }
            else
            {
                // process Line
                scrollableView.Scroll(scrollAmount, 0, !ev.scroll.motionEnabled);
            }
        }

        /// <summary>
        /// Removes the UID's pending bind request if one exists; when nothing is pending, the count
        /// check skips the lookup.
        /// </summary>
        private void RemoveIfPendingBindRequest(MainEvent ev)
        {
            if (pendingBindRequest.Count > 0 && pendingBindRequest.ContainsKey(ev.uid))
            {
                pendingBindRequest.Remove(ev.uid);
            }
        }
    }
}
