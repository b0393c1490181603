/*
 * Keeps the loaded children of a scrollable list in step with changes to its data: item inserts,
 * removals and content changes, full resets, group adds and removals, and group title changes.
 * Most handlers follow the same path. They stop layout motion, shift the group and item indices
 * stored on the loaded children, lay the children out again through the layout manager with the
 * shared recycler, and then clean up leftover scraps. Insert and remove hand a single visible item
 * to the layout's animated InsertItem or DeleteItem first, and return early when that succeeds.
 * The focusedItem field is shared across all handlers and is used to restore or move focus
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Runtime.CompilerServices;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Applications;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component.ScrollableBaseInternal
{
    /// <summary>
    /// ItemManager class for ScrollableBase.
    /// </summary>
    internal class ItemManager : IDisposable
    {
        /// <summary>
        /// Passed to the layout manager and to ChildHelper scrap cleanup, so both sides work on the
        /// same set of reusable views.
        /// </summary>
        private readonly Recycler recycler;
        /// <summary>
        /// Only used when OnItemReset runs without recycling, where the pool is emptied so every
        /// view is created anew.
        /// </summary>
        private readonly RecycledViewPool recyclerPool;
        private readonly ChildHelper childHelper;
        /// <summary>
        /// Last item known to hold focus. It is nulled by Dispose, OnItemReset and
        /// FindFocusItemAfterRemove, and reassigned when removal moves focus.
        /// </summary>
        private ScrollableItem focusedItem = null;
        /// <summary>
        /// Only stored and exposed here; nothing in this class reads it.
        /// </summary>
        private bool editModeEnabled = false;

        internal bool EditModeEnabled { get { return editModeEnabled; } set { editModeEnabled = value; } }
        internal ScrollableItem FocusedItem { get { return focusedItem; } set { focusedItem = value; } }


        /// <summary>
        /// Constructor of ItemManager.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        internal ItemManager(ChildHelper childHelper, Recycler recycler, RecycledViewPool recyclerPool)
        {
            this.childHelper = childHelper;
            this.recycler = recycler;
            this.recyclerPool = recyclerPool;
        }

        /// <summary>
        /// Dispose of ItemManager.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public void Dispose()
        {
            // Only drops the focus reference; the recycler, pool and child helper are left
            // untouched.
            focusedItem = null;
        }

        /// <summary>
        /// Returns false only for an invalid range, such as itemStart -1 or itemCount 0, and in
        /// that case nothing is stopped or changed. Every other path returns true.
        /// </summary>
        internal bool OnItemRangeInserted(ScrollableBase list, ScrollableLayoutManager layout, int groupStart, int itemStart, int itemCount, bool motionEnabled)
        {
            FluxLogger.InfoP("[%d1] groupStart:%d2 itemStart:%d3 itemCount:%d4 motionEnabled: %d5", list?.ID ?? 0, groupStart, itemStart, itemCount, Convert.ToInt32(motionEnabled));
            if (itemStart < 0 || itemCount < 1)
            {
                return false;
            }

            // Motion is stopped before indices shift, so no running animation keeps working from
            // pre-insert positions.
            layout.StopMotion("All");

            // Motion
            if (motionEnabled && itemCount == 1 && focusedItem?.ItemView?.HasFocus() == true && (list?.LoopEnabled == false) && FeatureManager.IsSupportFluxAnimation)
            {
                // Reached only for one inserted item while the focused view has focus, looping is
                // off and the animation feature is on. If InsertItem returns false, control falls
                // through to the plain offset and relayout path.
                if (layout.InsertItem(groupStart, itemStart, recycler))
                {
                    return true;
                }
            }

            // Normal Case
            OffsetPositionForInsert(groupStart, itemStart, itemCount);

            // The focused item's index may have just been shifted, so it is written back into the
            // scroll info. Example: focus on item 5 of group 0 with 2 items inserted at 3 gives
            // focusedItem (0,7), and the info is set to (0,7).
            if (focusedItem != null)
            {
                ScrollableInfo info = list?.GetScrollableInfo();
                FluxLogger.InfoP("Update focus info from: %d1, %d2 to %d3, %d4", info?.FocusGroupIndex ?? -1, info?.FocusItemIndex ?? -1, focusedItem.GroupIndex, focusedItem.ItemIndex);
                info?.SetFocusedIndex(focusedItem.GroupIndex, focusedItem.ItemIndex);
            }

            // Old indices are cleared before relayout. Leftover scraps are then recycled rather
            // than destroyed, because an insert does not make any existing view invalid.
            ClearOldPositions();
            layout.OnLayoutChildren(recycler);
            childHelper.RemoveAndRecycleScraps(recycler);

            FluxLogger.InfoP("[%d1] Send ItemInserted event. ", list?.ID ?? 0);
            // Listeners get ItemInserted only when motion is enabled. The params are groupStart,
            // itemStart, itemCount, -1.
            if (motionEnabled)
            {
                ScrollableBase.ListEventArgs e = new()
                {
                    EventType = ScrollableBase.ListEventType.ItemInserted,
                    param = new[] { groupStart, itemStart, itemCount, -1 }
                };

                list?.NotifyListEvent(e);
            }
            FluxLogger.InfoP("[%d1] --------------- End ---------------  ", list?.ID ?? 0);
            return true;
        }

        /// <summary>
        /// Returns false when itemCount is below 1 or when the first removed item is not loaded;
        /// otherwise it returns true.
        /// </summary>
        internal bool OnItemRangeRemoved(ScrollableBase list, ScrollableLayoutManager layout, ScrollableInfo info, int groupStart, int itemStart, int itemCount, bool motionEnabled)
        {
            FluxLogger.InfoP("[%d1] groupStart:%d2 itemStart:%d3 itemCount:%d4", list?.ID ?? 0, groupStart, itemStart, itemCount);
            if (itemCount < 1)
            {
                return false;
            }

            layout.StopMotion(ScrollableLayoutManager.MOTION_ALL);

            ScrollableItem existItem = null;
            int existPosition = -1;
            int count = childHelper.GetChildCount();
            // Only the child holding the first removed item (groupStart, itemStart) is searched
            // for. Its child position j is the anchor for the focus search below.
            for (int j = 0; j < count; j++)
            {
                ScrollableItem item = childHelper.GetChildAt(j);
                if (item == null)
                {
                    continue;
                }
                else if (item.ItemType == ScrollableItem.Type.TYPE_ITEM_VIEW && item.GroupIndex == groupStart && item.ItemIndex == itemStart)
                {
                    /* Mark as removed. The item exists. */
                    existItem = item;
                    existPosition = j;
                    break;
                }
            }

            // When that item is not loaded, only the stored indices shift, with applyToPreLayout
            // true. No relayout runs and no ItemDeleted event is sent.
            if (existItem == null)
            {
                /* unloaded delete case */
                FluxLogger.InfoP("[%d1] Delete unload datas", list?.ID ?? 0);
                OffsetPositionForRemove(groupStart, itemStart, itemCount, true);
                return false;
            }

            // Motion is considered only for a single removed item, on a non-looping list with
            // animation support and motion enabled, and only if the layout reports the item
            // visible.
            bool bMotion = false;
            if (itemCount == 1 && list != null && !list.LoopEnabled && FeatureManager.IsSupportFluxAnimation && motionEnabled)
            {
                bMotion = layout.IsItemVisible(existItem, true, true);
            }

            // A successful animated delete returns here, skipping index offsets, relayout, focus
            // handling and the ItemDeleted event in this method.
            if (bMotion && layout.DeleteItem(existItem, recycler))
            {
                /* Do delete motion */
                FluxLogger.InfoP("[%d1] Do deletion motion, motionEnabled:%d2, FeatureManager.IsSupportFluxAnimation:%d3", list?.ID ?? 0,
                    Convert.ToInt32(motionEnabled), Convert.ToInt32(FeatureManager.IsSupportFluxAnimation));
                return true;
            }

            /* Focus checking */
            FluxLogger.InfoP("[%d1] Skip deletion motion, motionEnabled:%d2, FeatureManager.IsSupportFluxAnimation:%d3", list?.ID ?? 0,
                Convert.ToInt32(motionEnabled), Convert.ToInt32(FeatureManager.IsSupportFluxAnimation));

            // Focus moves only if the focused item lies in the removed range [itemStart,
            // itemStart+itemCount) of groupStart. Example: itemStart 4 and itemCount 2 include a
            // focused item 5; a focused item 6 keeps focus and later shifts to 4.
            var hasFocus = (focusedItem?.ItemView != null) && focusedItem.ItemView.HasFocus();
            ScrollableItem nextFocus = null;
            if (hasFocus && groupStart == focusedItem.GroupIndex && focusedItem.ItemIndex >= itemStart && focusedItem.ItemIndex < itemStart + itemCount)
            {
                // The search runs before indices are offset, so it compares pre-removal indices.
                // It also nulls focusedItem, which skips the write-back branch below when no
                // replacement is found.
                nextFocus = FindFocusItemAfterRemove(groupStart, itemStart, itemCount, existPosition, count);
                FluxLogger.InfoP("[%d1] nextFocus:%d2, %d3", list?.ID ?? 0, nextFocus?.GroupIndex ?? -1, nextFocus?.ItemIndex ?? -1);
            }

            OffsetPositionForRemove(groupStart, itemStart, itemCount, false);
            // remove focused index for changed existing item view
            if (nextFocus != null)
            {
                // nextFocus's index has already been shifted by OffsetPositionForRemove, so the
                // pending focus uses the post-removal index. Example: removing items 4 and 5 turns
                // a next item 6 into 4.
                info?.SetPendingFocusIndex(nextFocus.GroupIndex, nextFocus.ItemIndex);
            }
            else if (focusedItem != null)
            {
                FluxLogger.InfoP("Update focus info from: %d1, %d2 to %d3, %d4", info?.FocusGroupIndex ?? -1, info?.FocusItemIndex ?? -1, focusedItem.GroupIndex, focusedItem.ItemIndex);
                // Focus did not move, so the still-focused item's shifted index is written back
                // into the scroll info.
                info?.SetFocusedIndex(focusedItem.GroupIndex, focusedItem.ItemIndex);
            }

            ClearOldPositions();
            layout.OnLayoutChildren(recycler);
            // Unlike insertion, leftover scraps are destroyed, since they include the items that
            // were marked removed.
            childHelper.RemoveAndDestroyScraps(recycler);
            // Motion is stopped again after relayout, so the removal ends with no motion running
            // in the layout.
            layout.StopMotion(ScrollableLayoutManager.MOTION_ALL);

            // Real focus is given only after relayout has placed the children. focusedItem then
            // follows the newly focused item.
            if (nextFocus != null)
            {
                if (nextFocus.ItemView == null)
                {
                    FluxLogger.ErrorP("[%d1] Here is issue", list?.ID ?? 0);
                }
                else
                {
                    FluxLogger.ErrorP("[%d1] Set focus to %d2", list?.ID ?? 0, nextFocus.ItemView.ID);
                    focusedItem = nextFocus;
                    FocusManager.Instance.SetCurrentFocusView(nextFocus.ItemView);
                }
            }
            else if (hasFocus)
            {
                FluxLogger.ErrorP("[%d1] Focused item is deleted, but find next focus item failed!!!", list?.ID ?? 0);
            }

            FluxLogger.InfoP("[%d1] Send ItemDeleted event. ", list?.ID ?? 0);
            ScrollableBase.ListEventArgs e = new ScrollableBase.ListEventArgs
            {
                EventType = ScrollableBase.ListEventType.ItemDeleted,
                param = new[] { groupStart, itemStart, itemCount, -1 }
            };

            // ItemDeleted is sent whatever the value of motionEnabled, unlike ItemInserted on
            // insertion.
            list?.NotifyListEvent(e);
            FluxLogger.InfoP("[%d1]  --------------- End ---------------  ", list?.ID ?? 0);
            return true;
        }

        /// <summary>
        /// Searches the loaded children by child position. It scans forward from just past the
        /// removed block, then backward from just before it. Example: deleteItemIndex 3, itemCount
        /// 2 and childCount 10 scan k = 5..9 first, then 2..0.
        /// </summary>
        private ScrollableItem FindFocusItemAfterRemove(int groupStart, int itemStart, int itemCount, int deleteItemIndex, int childCount)
        {
            /*
            * Find focusable item in the positive direction.
            * WARN : Don't use focusedItem variable directly.
            */
            ScrollableItem nextFocus = null;
            // Cleared here so the caller knows focus is no longer on a valid item until a
            // replacement is set.
            focusedItem = null;

            // A forward candidate must be focusable and lie in a later group or past the removed
            // range. This skips removed items that still sit at the scanned positions.
            for (int k = deleteItemIndex + itemCount; k < childCount; k++)
            {
                ScrollableItem item = childHelper.GetChildAt(k);
                if (item.ItemView.Focusable && (item.GroupIndex > groupStart || item.ItemIndex >= itemStart + itemCount))
                {
                    nextFocus = item;
                    FluxLogger.ErrorP("Positive index :%d1, childCount:%d2, nextFocus.ItemView:%s1 Name : %s2, item.PendingRemove:%d3", k, childCount, Convert.ToInt32(item.PendingRemove), 9999999L, 9999999L, nextFocus.ItemView?.GetTypeName(), nextFocus.ItemView?.Name);
                    break;
                }
            }

            if (nextFocus == null)
            {
                // The backward fallback takes the nearest focusable child before the removed
                // block, with no index check.
                for (int l = deleteItemIndex - 1; l >= 0; l--)
                {
                    ScrollableItem item = childHelper.GetChildAt(l);
                    if (item.ItemView.Focusable)
                    {
                        nextFocus = item;
                        FluxLogger.ErrorP("Negative index:%d1, childCount:%d2, nextFocus.ItemView:%s1 Name : %s2, item.PendingRemove:%d3", l, childCount, Convert.ToInt32(item.PendingRemove), 9999999L, 9999999L, nextFocus.ItemView?.GetTypeName(), nextFocus.ItemView?.Name);
                        break;
                    }
                }
            }

            // The candidate is put in the Focused state now; real focus is given by the caller
            // after relayout.
            if (nextFocus != null)
            {
                /*
                 * System re-focuses the current focus item before updating UI tree after deletion of UI items.
                 * Hence, scrollable-lib intercepts DownFocus event and then changes focus properly instead of the system.
                 */
                nextFocus.CurrentState = StateUtility.Focused;
            }

            return nextFocus;
        }

        /// <summary>
        /// Marks loaded item views in the range dirty and relays them out; no indices shift.
        /// Returns false only when itemCount is below 1.
        /// </summary>
        internal bool OnItemRangeChanged(ScrollableBase list, int groupStart, int itemStart, int itemCount)
        {
            FluxLogger.FatalP("[%d1] groupStart:%d2 itemStart:%d3 itemCount:%d4", list?.ID ?? 0, groupStart, itemStart, itemCount);
            FluxLogger.FatalP("focusedItem: %d1 , %d2", focusedItem?.GroupIndex ?? -1, focusedItem?.ItemIndex ?? -1);
            if (itemCount < 1)
            {
                return false;
            }

            var focusedGroup = -1;
            var focusedIndex = -1;
            // Focus is captured by index before UpdateLayout and reapplied by index afterwards, so
            // it stays on the same data position.
            if (focusedItem?.ItemView?.HasFocus() == true)
            {
                focusedGroup = focusedItem.GroupIndex;
                focusedIndex = focusedItem.ItemIndex;
            }

            var needUpdate = false;
            var count = childHelper.GetChildCount();
            for (var i = 0; i < count; i++)
            {
                var item = childHelper.GetChildAt(i);
                if (item.ItemType != ScrollableItem.Type.TYPE_ITEM_VIEW)
                {
                    continue;
                }

                // Example: groupStart 1, itemStart 2 and itemCount 3 mark items 2, 3 and 4 of
                // group 1.
                if (item.GroupIndex != groupStart || item.ItemIndex < itemStart || item.ItemIndex >= itemStart + itemCount)
                {
                    continue;
                }

                item.IsDirty = true;
                needUpdate = true;
            }

            FluxLogger.InfoP("[%d1] needUpdate:%d2, focused Index:%d3, %d4", list?.ID ?? 0, Convert.ToInt32(needUpdate), focusedGroup, focusedIndex);

            // If no loaded item matched, no layout update or focus call happens, but the method
            // still returns true.
            if (needUpdate)
            {
                list?.UpdateLayout();

                if (focusedGroup != -1 && focusedIndex != -1)
                {
                    list?.SetFocusTo(focusedGroup, focusedIndex);
                }
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the children from scratch and scrolls to (groupIndex, itemIndex) with the given
        /// offset. Returns false only when layout is null.
        /// </summary>
        internal bool OnItemReset(ScrollableBase list, ScrollableLayoutManager layout, int groupIndex, int itemIndex, int dividerIndex, int offset, bool bRecycle)
        {
            FluxLogger.FatalP("[%d1] groupIndex:%d2 itemIndex:%d3 offset:%d4 bRecycle:%d5 ", list?.ID ?? 0, groupIndex, itemIndex, offset, Convert.ToInt32(bRecycle));

            if (layout == null)
            {
                return false;
            }

            layout.StopMotion(ScrollableLayoutManager.MOTION_ALL);
            // The cached group title heights are dropped; OnTitleChanged refills them through
            // UpdateGroupTitleHeight.
            layout.GroupTitleHeightList.Clear();

            bool hasFocus = false;
            // Focus is cleared before the views are removed and given back after scrolling, to the
            // view now loaded at the target position.
            if (focusedItem?.ItemView?.HasFocus() == true)
            {
                hasFocus = true;
                FocusManager.Instance.ClearFocus();
            }
            focusedItem = null;

            // With bRecycle the current views go to the recycler for reuse. Otherwise the
            // recycler, child list and pool are all emptied.
            if (bRecycle)
            {
                childHelper?.RemoveAndRecycleItems(recycler);
            }
            else
            {
                recycler?.Clear();
                childHelper?.Clear();
                recyclerPool?.Clear();
            }

            list?.AttachedTitle?.Reset();

            layout.ScrollToPositionWithOffset(groupIndex, itemIndex, offset);

            FluxLogger.FatalP("[%d1] hasFocus:%d2", list?.ID ?? 0, Convert.ToInt32(hasFocus));

            if (hasFocus)
            {
                // dividerIndex fills GetLoadedItemView's itemCount argument, so an itemIndex equal
                // to it resolves to the group divider and -1 resolves to the title.
                var view = GetLoadedItemView(groupIndex, itemIndex, dividerIndex);
                FluxLogger.FatalP("[%d1] view:[%d2] %s1", list?.ID ?? 0, view?.ID ?? 0, 9999999L, 9999999L, 9999999L, view?.Name);
                if (view != null)
                {
                    FocusManager.Instance.SetCurrentFocusView(view);
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false when there is no layout manager or count is negative. Relayout runs only
        /// when no child is loaded or the last loaded child is visible, that is, when the new group
        /// could land on screen.
        /// </summary>
        internal bool OnGroupAdded(ScrollableBase list, int count)
        {
            var manager = list?.GetLayoutManager();
            if (manager == null || count < 0)
            {
                FluxLogger.WarnP("!!!!! Add group for %s1 count:%d1", count, 9999999L, 9999999L, 9999999L, 9999999L, list?.GetTypeName());
                return false;
            }

            FluxLogger.InfoP("[%d1] count:%d2", list?.ID ?? 0, count);

            var childData = manager.GetChildAt(manager.GetChildCount() - 1);
            if (childData == null || manager.IsItemVisible(childData))
            {
                manager.OnLayoutChildren(recycler);
                childHelper.RemoveAndDestroyScraps(recycler);
            }

            return true;
        }

        /// <summary>
        /// Acts only when the removed group lies between the first and last visible groups.
        /// Otherwise it returns false and changes nothing.
        /// </summary>
        internal bool OnGroupRemoved(ScrollableBase list, ScrollableLayoutManager layout, int groupIndex, int count)
        {
            if (layout == null)
            {
                return false;
            }

            var firstVisible = layout.FindFirstVisibleItem(true);
            if (firstVisible == null || groupIndex < firstVisible.GroupIndex)
            {
                return false;
            }

            var lastVisibleDataIndex = layout.FindLastVisibleItem(true);
            if (lastVisibleDataIndex == null || groupIndex > lastVisibleDataIndex.GroupIndex)
            {
                return false;
            }

            layout.StopMotion(ScrollableLayoutManager.MOTION_ALL);

            bool hasFocus = false;
            if (focusedItem?.ItemView?.HasFocus() == true)
            {
                hasFocus = true;
            }

            // All loaded children are recycled, and the scroll below rebuilds the layout.
            childHelper?.RemoveAndRecycleItems(recycler);

            // Update position
            var offset = 0;
            var itemIndex = 0;
            // When the removed group is at or past the last visible group, the offset becomes the
            // layout's height, or its width if it scrolls horizontally. Otherwise it stays 0.
            if (groupIndex >= lastVisibleDataIndex.GroupIndex)
            {
                offset = !layout.CanScrollHorizontally() ? (int)layout.SizeHeight : (int)layout.SizeWidth;
            }

            // Clamps to the last item of the new last group. Example: with 3 groups left,
            // groupIndex 3 becomes group 2, and if that group has 5 items, item 4.
            if (groupIndex >= layout.GetGroupCount())
            {
                groupIndex = layout.GetGroupCount() - 1;
                itemIndex = layout.GetItemCount(groupIndex) - 1;
            }

            layout.ScrollToPositionWithOffset(groupIndex, itemIndex, offset);

            FluxLogger.FatalP("[%d1] hasFocus:%d2", list?.ID ?? 0, Convert.ToInt32(hasFocus));

            if (hasFocus)
            {
                // Focus goes back to whatever view is now loaded at the scroll target, if any.
                var view = GetLoadedItemView(groupIndex, itemIndex, layout.GetItemCount(groupIndex));
                FluxLogger.FatalP("[%d1] view:[%d2] %s1", list?.ID ?? 0, view?.ID ?? 0, 9999999L, 9999999L, 9999999L, view?.Name);
                if (view != null)
                {
                    FocusManager.Instance.SetCurrentFocusView(view);
                }
            }

            layout.StopMotion(ScrollableLayoutManager.MOTION_ALL);
            return true;
        }

        /// <summary>
        /// Returns false only when the list has no bridge. It updates the attached title, then the
        /// cached title height, then the loaded title view.
        /// </summary>
        internal bool OnTitleChanged(ScrollableBase list, int groupIndex)
        {
            var bridge = list?.GetBridge();
            if (bridge == null)
            {
                return false;
            }

            if (list.AttachedTitle != null)
            {
                if (groupIndex == list.AttachedTitle.GroupIndex)
                {
                    list.AttachedTitle.UpdateTitleText(groupIndex, bridge);
                }
            }

            var titleProperty = new Dictionary<string, object>();
            bridge.GetTitleTextProperty(groupIndex, titleProperty);
            // The height is applied only when the stored value is a boxed int; any other type is
            // ignored.
            if (titleProperty.TryGetValue("UnitSizeHeight", out var heightObj))
            {
                if (heightObj is int height)
                {
                    var groupTitleHeight = height;
                    list.GetLayoutManager()?.UpdateGroupTitleHeight(groupIndex, groupTitleHeight);
                }
            }

            // When the group's title view is not loaded, only the attached title and height were
            // updated.
            var group = GetItem(groupIndex, ScrollableItem.NO_INDEX, ScrollableItem.Type.TYPE_GROUP_TITLE);
            if (group == null)
            {
                return true;
            }

            // The loaded title is refreshed by the first source that applies: the whole property
            // set if it has "Text", then a non-empty GetTitleText, then OnBindGroupTitle.
            if (titleProperty.TryGetValue("Text", out var textObj))
            {
                if (group?.ItemView is TextBox textBox)
                {
                    textBox.SetProperty(titleProperty);
                }
                return true;
            }

            var title = bridge.GetTitleText(groupIndex);
            if (!string.IsNullOrEmpty(title))
            {
                if (group?.ItemView is TextBox item)
                {
                    item.Text = title;
                }
                return true;
            }

            if (group != null)
            {
                list.GetBridge().OnBindGroupTitle(group.ItemView, groupIndex);
            }
            return true;
        }

        /// <summary>
        /// Maps itemIndex -1 to the group title and itemIndex equal to itemCount to the group
        /// divider; any other value is a plain item. Returns null when no matching view is loaded.
        /// </summary>
        internal Component GetLoadedItemView(int groupIndex, int itemIndex, int itemCount)
        {
            ScrollableItem data = null;
            if (itemIndex == -1)
            {
                data = GetItem(groupIndex, ScrollableItem.NO_INDEX, ScrollableItem.Type.TYPE_GROUP_TITLE);
            }
            else if (itemIndex == itemCount)
            {
                data = GetItem(groupIndex, ScrollableItem.NO_INDEX, ScrollableItem.Type.TYPE_GROUP_DIVIDER);
            }
            else
            {
                data = GetItem(groupIndex, itemIndex, ScrollableItem.Type.TYPE_ITEM_VIEW);
            }

            var retView = data?.ItemView;
            if (retView != null)
            {
                return retView;
            }
            FluxLogger.ErrorP("Failed!! Get item groupIndex:%d1, itemIndex:%d2 returns %s1, itemCount: %d3", groupIndex, itemIndex, itemCount, 9999999L, 9999999L, data?.ItemViewType);

            return null;
        }

        internal ScrollableItem GetItem(int groupIndex, int itemIndex, ScrollableItem.Type itemType)
        {
            return childHelper?.GetItem(groupIndex, itemIndex, itemType);
        }

        /// <summary>
        /// Returns the loaded item's start along the scroll axis, or 0 when it is not loaded. In
        /// horizontal RTL the offset is measured from the right edge. Example: width 1920, X 100
        /// and Width 300 give 1520.
        /// </summary>
        internal int GetItemOffset(int groupIndex, int itemIndex, bool horizontal, UIDirection uiDirection, int width)
        {
            var offset = 0;
            var leafData = GetItem(groupIndex, itemIndex, ScrollableItem.Type.TYPE_ITEM_VIEW);
            if (leafData == null)
            {
                return offset;
            }
            if (horizontal)
            {
                if (uiDirection == UIDirection.RTL)
                {
                    offset = (int)(width - leafData.Rect.X - leafData.Rect.Width);
                }
                else
                {
                    offset = (int)leafData.Rect.X;
                }
                return offset;
            }
            offset = (int)leafData.Rect.Y;
            return offset;
        }

        /// <summary>
        /// Clears each child's recorded old index; the handlers call it right before relayout.
        /// Every child is assumed non-null here.
        /// </summary>
        internal void ClearOldPositions()
        {
            int cnt = childHelper.GetChildCount();
            for (int i = 0; i < cnt; i++)
            {
                var item = childHelper.GetChildAt(i);
                item.ClearOldItemIndex();
            }
        }

        /// <summary>
        /// Every child in groupStart with an index at or above itemStart shifts up by itemCount.
        /// Example: inserting 2 at 3 moves 3 to 5 and 7 to 9, while 2 stays.
        /// </summary>
        private void OffsetPositionForInsert(int groupStart, int itemStart, int itemCount)
        {
            int cnt = childHelper.GetChildCount();
            for (int i = 0; i < cnt; i++)
            {
                var viewHolder = childHelper.GetChildAt(i);
                if (viewHolder == null || viewHolder.GroupIndex != groupStart || viewHolder.ItemIndex < itemStart)
                {
                    continue;
                }
                viewHolder.OffsetItemIndex(itemCount, false);
            }
        }

        /// <summary>
        /// Indices at or past the removed range shift down. Indices inside the range are marked
        /// removed and made dirty, and indices below the range stay.
        /// </summary>
        private void OffsetPositionForRemove(int groupStart, int itemStart, int itemCount, bool applyToPreLayout)
        {
            int removeEnd = itemStart + itemCount;

            int cnt = childHelper.GetChildCount();
            for (int i = 0; i < cnt; i++)
            {
                var viewHolder = childHelper.GetChildAt(i);
                if (viewHolder == null || viewHolder.GroupIndex != groupStart)
                {
                    continue;
                }

                if (viewHolder.ItemIndex >= removeEnd)
                {
                    viewHolder.OffsetItemIndex(-itemCount, applyToPreLayout);
                }
                else if (viewHolder.ItemIndex >= itemStart)
                {
                    // Example: itemStart 4 and itemCount 2 move item 6 to 4, mark items 4 and 5
                    // removed with 3 passed as the reference index, and leave item 3 unchanged.
                    viewHolder.MarkRemovedAndOffsetItemIndex(itemStart - 1, -itemCount, applyToPreLayout);
                    viewHolder.IsDirty = true;
                }
            }
        }
    }
}
