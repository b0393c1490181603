/*
 * Applies item-level changes to a horizontal LinearView: tapping an item, placing and reusing the
 * dividers between items, pooling item views per view type, and reacting to data-change events
 * from the item bridge. OnDataChange is the entry point for bridge events; it decodes a four-int
 * param array per change type and calls AddItem, DeleteItem, InsertItem and related methods, which
 * shift item rects, group widths and focus indices before items are reloaded and repositioned.
 * Recycled item views sit in recycledViews, one list per view type allocated by SetViewTypeCount,
 * and spare dividers sit in recycledDividers; both pools hand out their last entry first.
 * ClearRecycleBin empties both pools.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        /// <summary>
        /// Resolves the tapped view to its Item through viewItemMap, then moves touch focus to that
        /// item, shows the scroll arrows and raises ItemClicked with the item's group and item
        /// index. Taps on views that are not in the map are ignored.
        /// </summary>
        private void OnItemTapGestureDetected(object source, TapGestureDetector.DetectedEventArgs e)
        {
            if (e == null || e.View == null)
            {
                TNLog.E($"[Name : {Name}] param is null.");
                return;
            }

            // The ContainsKey test keeps the indexer below from throwing for views that are not
            // registered as items.
            if (viewItemMap != null && viewItemMap.ContainsKey(e.View))
            {
                Item item = viewItemMap[e.View];
                if (item != null)
                {
                    TouchFocusManager.Instance.SetFocus(this, item.groupIndex, item.index);
                    ShowArrow();
                    SendListEvent(ListEventType.ItemClicked, item.groupIndex, item.index);
                }
            }
        }

        /// <summary>
        /// If item needs the divider, return true, else return false
        /// </summary>
        /// <param name="groupIndex"> group index </param>
        /// <param name="itemIndex"> item index </param>
        private bool IsNeedItemDivider(int groupIndex, int itemIndex)
        {
            // Without an item gap there is no room for a divider. Every item other than a group's
            // last one gets a divider. A group's last item gets one only when
            // isLastItemdividerEnable is set and the group is the final group. For example, with
            // two groups the last item of the first group returns false.
            if (itemSpace == 0)
            {
                return false;
            }

            Group group = GetGroup(groupIndex);
            if (group == null)
            {
                return false;
            }

            if (itemIndex == group.LastItemIndex)
            {
                if (!isLastItemdividerEnable)
                {
                    return false;
                }

                // This is a reference comparison, so only the final group object in groupList
                // passes.
                if (groupList.Last() != group)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Add item divider for a item
        /// This divider stays in the middle of two items
        /// </summary>
        /// <param name="item"> item </param>
        private void AddItemDivider(Item item)
        {
            // With no divider image URL, no divider is built and item.divider is left as it was.
            if (itemDividerURL == null)
            {
                return;
            }

            // A pooled divider is reused when one exists. Otherwise the branch below builds a new
            // container plus image.
            item.divider = GetRecycleDivider();
            float offset = GetItemPositionOffset(item);

            if (item.divider == null)
            {
                // The container is as wide as the gap between items, using the fix-area gap for
                // group 0 when hasFixArea is set, and as tall as the item, so it fills the space
                // up to the next item.
                item.divider = new View()
                {
                    Size = new Size((hasFixArea && item.groupIndex == 0) ? fixAreaItemSpace : itemSpace, item.rect.Height, 0),
                };

                // The image is centred horizontally at the top of the container, lowered by
                // itemDividerPosY.
                item.dividerContent = new ImageView()
                {
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.TopCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    Position = new Position(0, itemDividerPosY, 0),
                    Size = new Size(itemDividerSize.Width, itemDividerSize.Height, 0)
                };
                // The high-contrast image is used only when high contrast is on and that URL is
                // set; otherwise the normal divider image is used.
                item.dividerContent.SetImage(IsHighContrast && highContrastItemDividerURL != null ? highContrastItemDividerURL : itemDividerURL);
                item.divider.Add(item.dividerContent);
            }
            else
            {
                // A recycled divider's first child is taken as its image. If it has no children,
                // item.dividerContent keeps whatever it already held, and a non-ImageView child
                // gives null, so no image is set.
                if (item.divider.GetChildCount() != 0)
                {
                    item.dividerContent = item.divider.GetChildAt(0) as ImageView;
                }

                if (item.dividerContent != null)
                {
                    item.dividerContent.SetImage(IsHighContrast && highContrastItemDividerURL != null ? highContrastItemDividerURL : itemDividerURL);
                }
            }

            // The x passed in is the logical position just past the item's right edge plus the
            // offset. For example, rect X 100, width 200 and offset 0 give 300.
            // GetElementPositionX converts it, and in RTL the divider is anchored to the right
            // edge instead.
            item.divider.ParentOrigin = (IsRTL) ? ParentOrigin.TopRight : ParentOrigin.TopLeft;
            item.divider.Position = new Position(
                GetElementPositionX(item.divider, item.rect.X + item.rect.Width + offset), item.rect.Y, 0);

            // Group 0 dividers in a fix area are added to the LinearView itself; all other
            // dividers go into itemGroup with the items.
            if (hasFixArea && item.groupIndex == 0)
            {
                this.Add(item.divider);
            }
            else
            {
                itemGroup.Add(item.divider);
            }

            // A fresh x-position animation is attached to the item on every call, using
            // BASIC_DURATION and the basic curve.
            item.dividerPosXAni = new Animation(BASIC_DURATION)
            {
                DefaultAlphaFunction = new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2),
            };

            // Visibility is decided after placement, so a divider can exist but stay hidden, as on
            // a non-final group's last item.
            if (IsNeedItemDivider(item.groupIndex, item.index))
            {
                item.ShowDivider();
            }
            else
            {
                item.HideDivider();
            }

            TNLog.I($@"[Name : {Name}] item.rect.X = {item.rect.X} item.rect.Width = {item.rect.Width}");
        }

        /// <summary>
        /// Counts below 1 are rejected and leave the current count and pools unchanged.
        /// </summary>
        private void SetViewTypeCount(int typeCount)
        {
            TNLog.I($"[Name : {Name}] typeCount = {typeCount}");
            if (typeCount < 1)
            {
                TNLog.I($"[Name : {Name}] SetViewTypeCount type count less than 1.");
                return;
            }

            // The pool array is rebuilt with one empty list per view type, and GetItemType results
            // index into it.
            viewTypeCount = typeCount;
            recycledViews = new List<View>[viewTypeCount];
            for (int i = 0; i < viewTypeCount; i++)
            {
                recycledViews[i] = new List<View>();
            }
        }

        /// <summary>
        /// Remove the view from linearview and add to recycler.
        /// </summary>
        /// <param name="groupIndex"> group index of item. </param>
        /// <param name="itemIndex"> item index of item. </param>
        /// <param name="view"> view of item. </param>
        private void AddRecycleView(int groupIndex, int itemIndex, View view)
        {
            // Parks a view that is leaving the list. The bridge is notified before and after the
            // view is hidden, and the view is then pooled under its item type.
            TNLog.I($"[Name : {Name}] delete item and add it to recycle bin");
            if (itemBridge == null)
            {
                TNLog.E($"[Name : {Name}] itemBridge is null.");
                return;
            }

            // Types at or above viewTypeCount have no pool list, so such views are not recycled.
            int viewType = itemBridge.GetItemType(groupIndex, itemIndex);
            if (viewType >= viewTypeCount)
            {
                TNLog.I($"[Name : {Name}] AddRecycleView viewType larger than viewTypeCount");
                return;
            }

            if (view != null)
            {
                itemBridge.ItemVisibleChange(groupIndex, itemIndex, view,
                    LinearBridge.ItemVisibleChangeType.BeforeHide);
                view.Hide();
                itemBridge.ItemVisibleChange(groupIndex, itemIndex, view,
                    LinearBridge.ItemVisibleChangeType.AfterHide);
                // The scale is reset to 1 so that a reused view does not carry over a scale left
                // by focus effects or animation.
                view.Scale = new Vector3(1.0f, 1.0f, 1.0f);
                recycledViews[viewType].Add(view);
            }
        }

        /// <summary>
        /// Get the view from recycler.
        /// </summary>
        /// <param name="groupIndex"> group index of newView. </param>
        /// <param name="itemIndex"> item index of newView. </param>
        private View GetRecycleView(int groupIndex, int itemIndex)
        {
            // Takes the most recently pooled view of the item's type and removes it from the pool.
            // The bridge is notified before and after it is shown. Null means nothing was pooled
            // for that type, and the caller must create a view.
            if (itemBridge == null)
            {
                TNLog.E($"[Name : {Name}] itemBridge is null");
                return null;
            }

            int viewType = itemBridge.GetItemType(groupIndex, itemIndex);
            if (viewType >= viewTypeCount)
            {
                TNLog.I($"[Name : {Name}] AddRecycleView viewType larger than viewTypeCount");
                return null;
            }

            View recycle = null;
            int viewCount = recycledViews[viewType].Count;

            if (viewCount != 0)
            {
                recycle = recycledViews[viewType][viewCount - 1];
                recycledViews[viewType].Remove(recycle);
            }

            if (recycle != null)
            {
                itemBridge.ItemVisibleChange(groupIndex, itemIndex, recycle,
                    LinearBridge.ItemVisibleChangeType.BeforeShow);
                recycle.Show();
                itemBridge.ItemVisibleChange(groupIndex, itemIndex, recycle,
                    LinearBridge.ItemVisibleChangeType.AfterShow);
            }

            return recycle;
        }

        /// <summary>
        /// Pooled item views are handed back to the bridge per type through UnloadRecycledView
        /// before each list is cleared. Pooled dividers are disposed directly, since only this
        /// class created them.
        /// </summary>
        private void ClearRecycleBin()
        {
            for (int i = 0; i < viewTypeCount; i++)
            {
                for (int j = 0; j < recycledViews[i].Count; j++)
                {
                    UnloadRecycledView(i, recycledViews[i][j]);
                }
                recycledViews[i].Clear();
            }

            foreach (View view in recycledDividers)
            {
                if (view != null)
                {
                    view.Dispose();
                }
            }

            recycledDividers.Clear();
        }

        /// <summary>
        /// Unload the view from parent and expose unwanted events.
        /// </summary>
        /// <param name="viewType"> view type of item. </param>
        /// <param name="view"> unload the view. </param>
        private void UnloadRecycledView(int viewType, View view)
        {
            // Unlike the other recycle methods, this does not check itemBridge for null.
            itemBridge.UnloadItemByViewType(viewType, view);
        }

        /// <summary>
        /// Dividers are hidden while pooled; GetRecycleDivider shows them again when reused.
        /// </summary>
        private void AddRecycleDivider(View divider)
        {
            if (divider == null)
            {
                return;
            }

            if (recycledDividers != null)
            {
                divider.Hide();
                recycledDividers.Add(divider);
            }
        }

        private View GetRecycleDivider()
        {
            View recycle = null;
            if (recycledDividers != null && recycledDividers.Count != 0)
            {
                // This works last-in, first-out, like the item view pools.
                recycle = recycledDividers.ElementAt(recycledDividers.Count - 1);
                recycle.Show();
                recycledDividers.Remove(recycle);
            }

            return recycle;
        }

        /// <summary>
        /// Adds or removes the divider of the very last item in the last group. Showing does
        /// nothing if a divider already exists. Hiding does nothing if there is none.
        /// </summary>
        private void ToggleLastItemDivider(bool isShow)
        {
            Group group = groupList.LastOrDefault();
            if (group == null || groupList.Count <= 0)
            {
                TNLog.I($"[Name : {Name}] Error! Last group is null.");
                return;
            }

            Item item = group.LastItem;
            if (item == null || group.ItemCount <= 0)
            {
                TNLog.I($"[Name : {Name}] Error! Last item is null.");
                return;
            }

            if (isShow)
            {
                if (item.divider != null)
                {
                    TNLog.I($"[Name : {Name} There is already divider in item.");
                    return;
                }

                AddItemDivider(item);
            }
            else
            {
                if (item.divider == null)
                {
                    TNLog.I($"[Name : {Name}] There is no divider in item.");
                    return;
                }

                // On hide, the divider is detached from itemGroup and dropped instead of being
                // returned to recycledDividers.
                itemGroup.Remove(item.divider);
                item.divider = null;
            }
        }

        /// <summary>
        /// Only hides the divider and keeps it attached. DeleteItem calls this so that the item
        /// which becomes last does not keep showing a divider.
        /// </summary>
        private void HideLastItemDivider(Group targetGroup)
        {
            if (targetGroup?.LastItem != null)
            {
                targetGroup.LastItem.HideDivider();
            }
        }

        private void OnListRelayout(object source, EventArgs e)
        {
            TNLog.I($"[Name : {Name}] View OnRelayout EVENT callback....");
            // The scroll range leaves a margin of FocusRangeWidth on each side. For example, width
            // 1920 with FocusRangeWidth 100 gives X 100 and width 1720.
            scrollRange = new Rect(FocusRangeWidth, 0, SizeWidth - (FocusRangeWidth * 2), SizeHeight);

            foreach (Group group in groupList)
            {
                group.rect.Height = SizeHeight;
                // The test relies on the NUI handle's conversion to bool, so groups without a
                // divider view are skipped. Group dividers stretch to the new view height.
                if (group.divider)
                {
                    group.divider.Size = new Size(group.divider.SizeWidth, SizeHeight, 0);
                }
            }

            TNLog.I($"[Name : {Name}] width = {SizeWidth} height = {SizeHeight}");
            // After a size change, items are laid out again only when the bridge has groups. A
            // focused list then runs OnFocusGained again to restore its focus visuals.
            if (itemBridge != null && itemBridge.GetGroupCount() != 0)
            {
                InitLoad();
                if (HasFocus())
                {
                    OnFocusGained(this, null);
                }
            }
        }

        /// <summary>
        /// Datachange callback
        /// </summary>
        /// <param name="o"> object of this Datachange </param>
        /// <param name="e"> parameter of this Datachange </param>
        private void OnDataChange(Object o, LinearBridge.DataChangeEventArgs e)
        {
            // The log line reads param[0] to param[3], so every event must carry at least four
            // values.
            TNLog.I($"[Name : {Name}] OnDataChange - {e.ChangeType.ToString()} para[0] : {e.param[0]} para[1] : {e.param[1]} para[2] : {e.param[2]} para[3] : {e.param[3]}");
            // Any running delete animation is stopped before the layout is changed by the event.
            StopDeleteAni();

            switch (e.ChangeType)
            {
                case LinearBridge.DataChangeEventType.Add:
                    {
                        AddItem(e.param[0]);
                        break;
                    }

                case LinearBridge.DataChangeEventType.Remove:
                    {
                        // param[1] of -1 means a whole group is removed, and param[3] equal to 1
                        // becomes DeleteGroup's flag. Otherwise param[0..3] are the group, first
                        // item, item count and the animation flag for DeleteItem.
                        if (e.param[1] != -1)  //delete item in group
                        {
                            DeleteItem(e.param[0], e.param[1], e.param[2], e.param[3]);
                        }
                        else                   //delete group
                        {
                            DeleteGroup(e.param[0], (e.param[3] == 1) ? true : false);
                        }

                        break;
                    }

                case LinearBridge.DataChangeEventType.Insert:
                    {
                        // param[2] of 0 means an item insert at group param[0], index param[1].
                        // Any other value inserts a group at param[0], with param[1] equal to 1 as
                        // its flag.
                        if (e.param[2] == 0)
                        {
                            InsertItem(e.param[0], e.param[1]);
                        }
                        else
                        {
                            InsertGroup(e.param[0], (e.param[1] == 1) ? true : false);
                        }

                        break;
                    }

                case LinearBridge.DataChangeEventType.Clear:
                    {
                        ResetLinearView();
                        break;
                    }

                case LinearBridge.DataChangeEventType.Load:
                    {
                        // Nothing is loaded when the bridge reports no data at all.
                        if (itemBridge.GetTotalCount() == 0)
                        {
                            break;
                        }

                        Load();
                        // A non-zero param[3] is passed to AdjustElementsPosition as true.
                        bool hiddenVisibility = (e.param[3] == 0) ? false : true;
                        AdjustElementsPosition(hiddenVisibility);

                        // When param[1] is not -1, items from that index to the end of group
                        // param[0] are refreshed through the bridge. Only items that exist in the
                        // view and have a loaded view are updated.
                        if (e.param[1] != -1)
                        {
                            Group g = GetGroup(e.param[0]);
                            for (int i = e.param[1]; i < itemBridge.GetItemCount(e.param[0]); i++)
                            {
                                if (i < g.ItemCount)
                                {
                                    Item item = g.GetItem(i);
                                    if (item != null && item.itemView != null)
                                    {
                                        itemBridge.UpdateItem(e.param[0], i, item.itemView);
                                    }
                                }
                            }
                        }

                        if (CurrentState == States.Focused)
                        {
                            // The state is dropped to Normal before OnFocusGained runs, so focus
                            // is applied again over the reloaded items.
                            CurrentState = States.Normal;
                            OnFocusGained(this, null);
                        }

                        break;
                    }

                case LinearBridge.DataChangeEventType.Reset:
                    {
                        // A reset may change the number of view types, so the pools are rebuilt
                        // before InitLoad. The Moving state is also reset here, unlike in Load.
                        RequestLayout();
                        SetViewTypeCount(itemBridge.GetItemTypeCount());
                        InitLoad();

                        if (CurrentState == States.Focused || CurrentState == States.Moving)
                        {
                            CurrentState = States.Normal;
                            OnFocusGained(this, null);
                        }

                        break;
                    }

                case LinearBridge.DataChangeEventType.Update:
                    {
                        int groupIndex = e.param[0];
                        int itemIndex = e.param[1];

                        // param[2] selects the update: 0 refreshes the item's content, 1 unloads
                        // the item, and 2 applies a new width from the bridge.
                        switch (e.param[2])
                        {
                            case 0:
                                UpdateItem(groupIndex, itemIndex);
                                break;

                            case 1:
                                UnloadItem(GetItem(groupIndex, itemIndex), true, false);
                                break;

                            case 2:
                                Item item = GetItem(groupIndex, itemIndex);
                                Size size = itemBridge.GetNormalSize(groupIndex, itemIndex);
                                // diff is the old width minus the new width, and everything to the
                                // right moves left by it. For example, 300 becoming 250 gives a
                                // diff of 50, so later items and groups move 50 left and the
                                // widths of the group and itemGroup shrink by 50. When the item is
                                // not found, diff is minus the new width, so everything moves
                                // right by that width instead.
                                float diff = -size.Width;
                                if (item != null)
                                {
                                    diff = item.rect.Width - size.Width;
                                    item.rect.Width = size.Width;
                                }

                                Group currentGroup = GetGroup(groupIndex);
                                for (int i = itemIndex + 1; i < currentGroup.ItemCount; i++)
                                {
                                    Item tmpItem = currentGroup.GetItem(i);
                                    tmpItem.rect.X -= diff;
                                }

                                currentGroup.rect.Width -= diff;
                                for (int i = groupIndex + 1; i < groupList.Count; i++)
                                {
                                    Group tmpGroup = GetGroup(i);
                                    tmpGroup.rect.X -= diff;
                                    foreach (Item item1 in tmpGroup.ItemList)
                                    {
                                        item1.rect.X -= diff;
                                    }
                                }

                                itemGroupRect.Width -= diff;
                                itemGroup.SizeWidth -= diff;

                                LoadItem(item);
                                // In RTL the container's physical x depends on its width, so it is
                                // recomputed after the width change.
                                if (IsRTL)
                                {
                                    itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
                                }

                                AdjustElementsPosition(false);
                                break;

                            default:
                                break;
                        }

                        break;
                    }

                case LinearBridge.DataChangeEventType.AddToHome:
                    {
                        // param[1] equal to 1 uses AddToHome; otherwise this is a plain append to
                        // group param[0].
                        if (e.param[1] == 1)
                        {
                            AddToHome(e.param[0]);
                        }
                        else
                        {
                            AddItem(e.param[0]);
                        }

                        break;
                    }

                case LinearBridge.DataChangeEventType.InsertToHome:
                    {
                        // param[2] equal to 1 uses InsertToHome; otherwise this is a normal insert
                        // with animation requested.
                        if (e.param[2] == 1)
                        {
                            InsertToHome(e.param[0], e.param[1]);
                        }
                        else
                        {
                            InsertItem(e.param[0], e.param[1], true);
                        }

                        break;
                    }

                default:
                    break;
            }
        }

        /// <summary>
        /// Appends at most one item per call. The bridge count is compared with the view count, and
        /// if data has more, the item at the old count is added at its normal size. For example,
        /// data 5 against view 4 adds index 4.
        /// </summary>
        private void AddItem(int groupIndex = 0)
        {
            int dataItemCount = itemBridge.GetItemCount(groupIndex);
            int lastItemCount = GetItemCount(groupIndex);

            if (dataItemCount > lastItemCount)  //Add
            {
                Size size = itemBridge.GetNormalSize(groupIndex, lastItemCount);
                AddItemToLast(size.Width, size.Height, groupIndex);
            }

            // lastItemCount is the count before appending, so this is the previous last item. It
            // is now followed by another item, so its divider is shown if its view is loaded.
            if (lastItemCount > 0)
            {
                Group tmpGroup = GetGroup(groupIndex);
                Item item = tmpGroup?.GetItem(lastItemCount - 1);
                if (null != item?.itemView)
                {
                    item.ShowDivider();
                }
            }

            Load();
            AdjustElementsPosition(true);

            // In a fix-area group 0, the scroll position is recomputed for the current focus and
            // applied to itemGroup at once.
            if (hasFixArea && groupIndex == 0)  //action for fix area
            {
                Position pos;
                if (IsNeedScroll(false, curFocusGroupIndex, curFocusItemIndex, out pos, true))
                {
                    itemGroupRect.X = pos.X;
                    itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
                }
            }
        }

        /// <summary>
        /// Runs after the items are removed, so LastItemIndex counts only what remains. Focus
        /// before the deleted range is left alone.
        /// </summary>
        private void AdjustFocusItemIndex(int groupIndex, int deleteItemIndex, int deleteItemNum, int toItemIndex)
        {
            // Focus was on a deleted item. If items remain at or after the range start, focus goes
            // to the item that slid into deleteItemIndex. Otherwise it moves to the next group's
            // first item, or in the last group to the item before the range. If that group is now
            // empty, it moves to the previous group's last item, except in group 0.
            if (curFocusItemIndex >= deleteItemIndex && curFocusItemIndex < toItemIndex)    //Scenario 1
            {
                if (GetGroup(groupIndex).LastItemIndex >= deleteItemIndex)
                {
                    curFocusItemIndex = deleteItemIndex;
                }
                else
                {
                    if (groupIndex != groupList.Count - 1)
                    {
                        curFocusGroupIndex++;
                        curFocusItemIndex = 0;
                    }
                    else
                    {
                        if (GetGroup(groupIndex).ItemCount > 0)
                        {
                            curFocusItemIndex = deleteItemIndex - 1;
                        }
                        else
                        {
                            if (groupIndex != 0)
                            {
                                curFocusGroupIndex--;
                                curFocusItemIndex = GetGroup(curFocusGroupIndex).LastItemIndex;
                            }
                        }
                    }
                }
            }
            else if (curFocusItemIndex >= toItemIndex)                                     //Scenario 2
            {
                // Focus after the range shifts down by the number removed. For example, deleting 2
                // items at index 3 moves focus from 6 to 4.
                curFocusItemIndex -= deleteItemNum;
            }
        }

        /// <summary>
        /// toItemIndex is exclusive. For example, index 3 with a count of 2 removes items 3 and 4,
        /// and the group must hold at least 5 items.
        /// </summary>
        private void DeleteItem(int groupIndex, int deleteItemIndex, int deleteItemNum, int withAni)
        {
            TNLog.I($"[Name : {Name}] groupIndex = {groupIndex} fromItemIndex = {deleteItemIndex} deleteItemNum = {deleteItemNum}");
            if (!IsItemIndexValid(groupIndex, deleteItemIndex))
            {
                return;
            }

            Group group = GetGroup(groupIndex);
            Item item = null;
            int toItemIndex = deleteItemIndex + deleteItemNum;
            if (toItemIndex > group.ItemCount)
            {
                TNLog.I($"[Name : {Name}] Error!!! Delete Index is Bigger than item count in list.");
                return;
            }

            float oriDistance = 0;
            // The focused item's x before deletion is recorded so that the view can be shifted to
            // keep that item in place afterwards.
            Item oriFocusItem = GetItem(curFocusGroupIndex, curFocusItemIndex);
            if (oriFocusItem != null)
            {
                oriDistance = oriFocusItem.rect.X;
            }

            bool bSlideOut = false;
            float deleteWidth = 0;
            int itemInterval = (hasFixArea && groupIndex == 0) ? fixAreaItemSpace : itemSpace;
            for (int i = deleteItemIndex; i < toItemIndex; i++) //Remove items from list
            {
                TNLog.I($"[Name : {Name}] DeleteItem delete item = {i}");
                // The removed width is the sum of each item's normal width from the bridge plus
                // the gap. For example, two 200-wide items with a gap of 20 give 440.
                deleteWidth += itemBridge.GetNormalSize(groupIndex, i).Width + itemInterval;
                // The item is always read at deleteItemIndex, because each RemoveItem shifts the
                // next item down into that slot.
                item = group.GetItem(deleteItemIndex);

                if (loadedItemSet.Contains(item))
                {
                    // The slide-out animation is used only for a single-item delete with withAni
                    // equal to 1 that is not the last item. The deleteNext indices record which
                    // item follows, or -1 when none does.
                    if (withAni == 1 && deleteItemNum == 1 && !IsLast(groupIndex, deleteItemIndex))
                    {
                        UnloadItem(item, true, true);
                        bSlideOut = true;

                        if (group.LastItemIndex >= deleteItemIndex)
                        {
                            deleteNextGroupIndex = groupIndex;
                            deleteNextItemIndex = deleteItemIndex;
                        }
                        else
                        {
                            if (groupIndex != groupList.Count - 1)
                            {
                                deleteNextGroupIndex++;
                                deleteNextItemIndex = 0;
                            }
                            else
                            {
                                deleteNextGroupIndex = -1;
                                deleteNextItemIndex = -1;
                            }
                        }
                    }
                    else
                    {
                        UnloadItem(item, true, false);
                    }
                }

                group.RemoveItem(item);
                // A tracked original item at or after a removed position moves down one index for
                // each removal.
                if (groupIndex == originalGroupIndex && i <= originalItemIndex)
                {
                    originalItemIndex--;
                }
            }

            HideLastItemDivider(group);

            // The remaining items after the range take new indices and move left by the removed
            // width. Their voice index is renumbered the same way.
            for (int i = deleteItemIndex; i < group.ItemCount; i++) //Adjust index and wide
            {
                item = group.GetItem(i);
                item.index -= deleteItemNum;
                item.rect.X -= deleteWidth;

                if (item.itemView != null && item.itemView is Control child)
                {
                    child.VoiceIndex.IndexOfYAxis -= deleteItemNum;
                }
            }

            if (curFocusGroupIndex == groupIndex)
            {
                AdjustFocusItemIndex(groupIndex, deleteItemIndex, deleteItemNum, toItemIndex);
            }

            // Focus indices are copied to the tag focus after any adjustment.
            tagFocusGroupIndex = curFocusGroupIndex;
            tagFocusItemIndex = curFocusItemIndex;

            group.rect.Width -= deleteWidth;
            // Groups to the right shift by the removed width.
            ShiftRightGroups(groupIndex, -deleteWidth);

            float newDistance = 0;
            Item newFocusItem = GetItem(curFocusGroupIndex, curFocusItemIndex);
            if (newFocusItem != null)
            {
                newDistance = newFocusItem.rect.X;
            }

            // Moving itemGroupRect by the focus item's displacement keeps the focused item at the
            // same place on screen. For example, 900 becoming 460 moves itemGroupRect.X right by
            // 440.
            float distance = newDistance - oriDistance;
            if (Math.Abs(distance) >= EPSINON)
            {
                itemGroupRect.X = itemGroupRect.X - distance;
            }

            if (bSlideOut)
            {
                PlayDeleteAnimation();
            }
        }

        private void InsertItem(int groupIndex, int itemIndex, bool bAni = false)
        {
            TNLog.I($"[Name : {Name}] groupIndex = {groupIndex} itemIndex = {itemIndex}");
            // Inserting at the end takes the append path in AddItem.
            if (itemIndex == GetItemCount(groupIndex))
            {
                AddItem(groupIndex);
            }
            else
            {
                if (!IsItemIndexValid(groupIndex, itemIndex))
                {
                    return;
                }

                // The focus index is saved so that the code can detect whether CommonInsert moved
                // it.
                int tmpCurFocusItemIndex = curFocusItemIndex;
                Size size = itemBridge.GetNormalSize(groupIndex, itemIndex);
                CommonInsert(groupIndex, itemIndex);
                Load();

                // Focus is considered moved when the insert is in a group before the focused one,
                // or when CommonInsert changed the focus index. Animation is then suppressed, and
                // bAni applies only when focus stayed put.
                bool needFocusMove = !(groupIndex >= curFocusGroupIndex && tmpCurFocusItemIndex == curFocusItemIndex);
                if (needFocusMove)
                {
                    AdjustElementsPosition(false);
                }
                else
                {
                    AdjustElementsPosition(bAni);
                }

                if (hasFixArea && groupIndex == 0)
                {
                    Position pos;
                    if (IsNeedScroll(false, curFocusGroupIndex, curFocusItemIndex, out pos, true))
                    {
                        itemGroupRect.X = pos.X;
                        itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
                    }
                }
                else
                {
                    if (needFocusMove)
                    {
                        // If the content now runs past the scroll area, the view shifts left by
                        // the inserted width plus the gap. For example, X 0, width 2000, area 1920
                        // and an inserted width of 300 with a gap of 20 give X -320.
                        if (itemGroupRect.X + itemGroupRect.Width > scrollArea.SizeWidth)
                        {
                            itemGroupRect.X = itemGroupRect.X - size.Width - itemSpace;
                            itemGroup.PositionX = GetViewPositionX(itemGroup, itemGroupRect.X);
                        }
                    }
                }

                // A tracked original item at or after the insert point moves up one index.
                if (groupIndex == originalGroupIndex && itemIndex <= originalItemIndex)
                {
                    originalItemIndex++;
                }
            }
        }
    }
}
