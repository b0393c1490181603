/*
 * Keeps grouped data for a list component as a list of groups, each a list of items, and answers
 * the component's callbacks for counts, view types, view creation, binding and disposal. Items are
 * stored as untyped object lists and cast back to D when read, and optional group header items sit
 * in a parallel GroupTile list that also carries a per-group first-focus flag. Each public mutator
 * (Reset, Update, InsertItem, Remove, Move) changes the store first and then calls the matching
 * Notify method so the component can refresh. Subclasses supply view creation, type selection,
 * binding and disposal through the abstract members.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;                            //FSLogger
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <typeparam name="D">DataType</typeparam>
    /// <typeparam name="V">View(Tile)Type</typeparam>
    public abstract class NListBridge<D, V> : NListBridge where D : class where V : View
    {
        /// <summary>
        /// Outer index is the group and inner index is the item within it. This is null before the
        /// first Reset, after Clear, and after a Reset with zero groups, and GetGroupCount reports
        /// 0 in each of those cases.
        /// </summary>
        private List<List<object>> mDatas;
        public string GroupTitle;

        /// <summary>
        /// Holds one entry per group, in the same order as mDatas, when Reset receives a groups
        /// list, and is null otherwise.
        /// </summary>
        private List<GroupTile> groupList = null;
        internal bool GroupDividerEnabled { get; set; } = true;
        internal bool ItemDividerEnabled { get; set; } = false;

        /// <summary>The name of the method that reads it, for the logs.</summary>
        private static string TRACE_METHOD
        {
            // NoInlining keeps the getter as its own stack frame, so frame 1 is the method that
            // read the property and not the method one level further up.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => new global::System.Diagnostics.StackFrame(1).GetMethod()?.Name;
        }

        public NListBridge(IReadOnlyList<IReadOnlyList<D>> objects, IReadOnlyList<D> groups = null)
        {
            // Reset runs here, so a new bridge already holds converted data and has sent a reset
            // notification.
            Reset(objects, groups);
        }

        protected void ResetFirstFocusOnGroup()
        {
            // Restores every group to the GroupTile default of true. Nothing happens when no group
            // items were given.
            groupList?.ForEach((group) => group.FirstFocus = true);
        }

        protected bool GetFirstFocusOnGroup(int groupIndex)
        {
            // The range is checked against the data group count, which Reset keeps equal to
            // groupList's count whenever group items are supplied.
            int groupCount = GetGroupCount();
            if (!(groupIndex >= 0 && groupIndex < groupCount))
            {
                FSLogger.ErrorC("Group index (group=%d1 should be non-negative and less than groupCount=%d2", groupIndex, groupCount, TRACE_METHOD);
                return false;
            }
            // When the index is out of range the method logs an error and returns false instead of
            // throwing.
            return groupList[groupIndex].FirstFocus;
        }

        /// <summary>
        /// if it is true, the first item is selected on lost focus of the group and gets focus again.
        /// Re-select the item on lost focus
        /// </summary>
        protected void SetFirstFocusOnGroup(int groupIndex, bool firstFocus)
        {
            int groupCount = GetGroupCount();
            if (!(groupIndex >= 0 && groupIndex < groupCount))
            {
                FSLogger.ErrorC("Group index (group=%d1 should be non-negative and less than groupCount=%d2", groupIndex, groupCount, TRACE_METHOD);
                return;
            }
            groupList[groupIndex].FirstFocus = firstFocus;
        }

        public D GetGroupItem(int groupIndex)
        {
            int groupCount = GetGroupCount();
            if (!(groupIndex >= 0 && groupIndex < groupCount))
            {
                FSLogger.ErrorC("Group index (group=%d1 should be non-negative and less than groupCount=%d2", groupIndex, groupCount, TRACE_METHOD);
                return default(D);
            }
            // An out-of-range index returns default(D), which is null because D is a class.
            return groupList[groupIndex].Tile;
        }

        // implementation of NListBridge
        public void Clear()
        {
            // Empties the lists without sending a reset notification, then drops the store so
            // GetGroupCount returns 0.
            ClearData(false);
            mDatas = null;
        }

        private static List<List<object>> ConvertObjects(IReadOnlyList<IReadOnlyList<D>> objects)
        {
            // Builds new outer and inner lists, so later edits to mDatas do not change the
            // caller's lists, although the item references are shared.
            return objects.Select(list => list.Select(data => (object)data).ToList()).ToList();
        }
        private static IReadOnlyList<IReadOnlyList<D>> ConvertObjects(List<List<object>> objects)
        {
            // Each cast to D succeeds because items only enter mDatas as D values, through Reset,
            // Update and InsertItem.
            return objects.Select(list => list.Select(data => (D)data).ToList()).ToList();
        }

        public IReadOnlyList<IReadOnlyList<D>> GetObjects()
        {
            // Returns a fresh copy each call, and an empty list when no data is held.
            return mDatas != null ? ConvertObjects(mDatas) : new List<IReadOnlyList<D>>();
        }

        public void Reset(IReadOnlyList<IReadOnlyList<D>> objects, IReadOnlyList<D> groups = null)
        {
            // The check runs before any state changes, so a mismatched call leaves the previous
            // data and groups in place. For example, 3 sublists with 2 group items throws.
            if (groups != null && objects.Count != groups.Count)
            {
                throw new Exception($"Number of groups (={groups.Count}) should be same as number of sublists in list of objects (={objects.Count})");
            }
            groupList?.Clear();
            // Passing no groups removes any previous group items, after which the group-item
            // methods find no entries.
            groupList = groups != null ? groups.Select((group) => new GroupTile(group)).ToList() : null;

            mDatas?.Clear();
            mDatas = ConvertObjects(objects);
            // ResetBase runs before the notification, so an empty input is already reported as 0
            // groups when listeners react.
            ResetBase();
            NotifyDataReset(true);
        }

        public void Reset(int groupIndex, int itemIndex, int offset, IReadOnlyList<IReadOnlyList<D>> objects, IReadOnlyList<D> groups = null)
        {
            if (groups != null && objects.Count != groups.Count)
            {
                throw new Exception($"Number of groups (={groups.Count}) should be same as number of sublists in list of objects (={objects.Count})");
            }
            groupList?.Clear();
            groupList = groups != null ? groups.Select((group) => new GroupTile(group)).ToList() : null;

            mDatas?.Clear();
            mDatas = ConvertObjects(objects);
            ResetBase();
            NotifyDataReset(true);
        }

        private void ResetBase()
        {
            // An empty outer list is turned into a null store by Clear. Groups that exist but hold
            // no items are kept.
            if (mDatas.Count == 0)
            {
                Clear();
            }
        }

        public override Component OnCreateItemView(string viewType)
        {
            // The TileView from the subclass is handed to the component as its base Component
            // type.
            return CreateViewForType(viewType);
        }

        public override void OnDestroyItemView(Component tile)
        {
            if (tile == null)
            {
                // Bad input is logged through FSLogger.Exception and the method returns, so no
                // exception reaches the component.
                FSLogger.Exception(new Exception("itemView can't become null"), TRACE_METHOD);
                return;
            }
            if ((object)tile as V == null)
            {
                FSLogger.Exception(new Exception("itemView must be TileView"), TRACE_METHOD);
                return;
            }
            DisposeItem((object)tile as V);
        }

        public override int GetGroupCount()
        {
            // Counts data groups only, not group items.
            return mDatas != null ? mDatas.Count : 0;
        }

        public override int GetItemCount(int groupIndex)
        {
            // An invalid group gives 0 items instead of throwing.
            if (!IsValidGroupIndex(groupIndex))
            {
                return 0;
            }
            return mDatas[groupIndex].Count;
        }

        public sealed override void OnBindItemView(Component itemView, int groupIndex, int itemIndex)
        {
            FSLogger.DebugC("BindBridge.UpdateItem group=%d1 item=%d2 view=%s1", groupIndex, itemIndex, itemView?.Name, TRACE_METHOD);
            if (itemView == null)
            {
                FSLogger.ErrorC("Do not update empty view, maybe deleted!", TRACE_METHOD);
                return;
            }
            // GetDataItem returns null for out-of-range indices, which leads to the error branch
            // below.
            D data = GetDataItem(groupIndex, itemIndex);
            if (data != null)
            {
                // The background is reset to transparent before BindData, so the subclass can set
                // its own background afterwards.
                itemView.BackgroundColor = Color.Transparent;
                BindData((object)itemView as V, data);
            }
            else
            {
                FSLogger.ErrorC("Do not update empty view, maybe deleted!", TRACE_METHOD);
            }
        }

        public void Move(int groupIndex, int fromIndex, int toIndex)
        {
            // Unlike GetDataItem, Move throws ArgumentOutOfRangeException on bad indices.
            int groupCount = GetGroupCount();
            if (!(groupIndex >= 0 && groupIndex < groupCount))
            {
                throw new ArgumentOutOfRangeException($"Group index (group={groupIndex}, item={fromIndex}) should be non-negative and less than groupCount={groupCount}");
            }
            int itemCount = GetItemCount(groupIndex);
            if (!(fromIndex >= 0 && fromIndex < itemCount))
            {
                throw new ArgumentOutOfRangeException($"Item index (group={groupIndex}, item={fromIndex}) should be non-negative and less than itemCount={itemCount}");
            }
            if (!(toIndex >= 0 && toIndex < itemCount))
            {
                throw new ArgumentOutOfRangeException($"Item index (group={groupIndex}, item={fromIndex}) should be non-negative and less than itemCount={itemCount}");
            }

            // toIndex is applied after the removal. For [a,b,c] with from 0 and to 2, removing a
            // leaves [b,c], and inserting at 2 gives [b,c,a].
            object moveItem = mDatas[groupIndex][fromIndex];
            mDatas[groupIndex].RemoveAt(fromIndex);
            mDatas[groupIndex].Insert(toIndex, moveItem);
            NotifyDataMoved(groupIndex, fromIndex, toIndex);
        }

        public override void OnItemMoved(int groupIndex, int fromIndex, int toIndex)
        {
            // Performs the same remove-then-insert reorder as Move, but checks no indices and
            // sends no notification.
            object moveItem = mDatas[groupIndex][fromIndex];
            mDatas[groupIndex].RemoveAt(fromIndex);
            mDatas[groupIndex].Insert(toIndex, moveItem);
        }

        public bool FindIndexFromTileID(string TileId, out int gIndex, out int iIndex)
        {
            FSLogger.DebugC("TileId = %s1", TileId, TRACE_METHOD);
            // Both outputs start at -1, and each group's pass resets the item counter. When
            // nothing matches, the outputs are left at the last group and item visited, so only
            // the return value shows whether a match was found.
            gIndex = iIndex = -1;
            if (mDatas == null)
            {
                return false;
            }
            foreach (var itemDataList in mDatas)
            {
                gIndex++;
                iIndex = -1;
                foreach (var itemData in itemDataList)
                {
                    iIndex++;
                    // Items that are not TileViewModel are skipped. The first item whose
                    // ToString() equals TileId wins.
                    TileViewModel tIdx = itemData as TileViewModel;
                    if (tIdx != null)
                    {
                        FSLogger.DebugC("Tile Name = %s1", tIdx.ToString(), TRACE_METHOD);

                        if (tIdx.ToString() == TileId)
                        {
                            FSLogger.DebugC("gIndex = %d1, iIndex = %d2", gIndex, iIndex, TRACE_METHOD);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Update the itemData for itemIndex at groupIndex
        /// </summary>
        /// <param name="groupIndex">The index of the group</param>
        /// <param name="itemIndex">The index of the item</param>
        /// <param name="itemDataBase">The new data item</param>
        public void Update(int groupIndex, int itemIndex, D itemDataBase, bool notify = true)
        {
            int groupCount = GetGroupCount();
            FSLogger.DebugC($"groupCount = %d1", groupCount, TRACE_METHOD);
            if (!(groupIndex >= 0 && groupIndex < groupCount))
            {
                throw new ArgumentOutOfRangeException($"Group index (group={groupIndex}, item={itemIndex}) should be non-negative and less than groupCount={groupCount}");
            }
            int itemCount = GetItemCount(groupIndex);
            if (!(itemIndex >= 0 && itemIndex < itemCount))
            {
                throw new ArgumentOutOfRangeException($"Item index (group={groupIndex}, item={itemIndex}) should be non-negative and less than itemCount={itemCount}");
            }

            // The item is replaced in place, and the group's item count does not change.
            mDatas[groupIndex][itemIndex] = itemDataBase;
            // Passing notify false lets a caller change several items and refresh them later.
            if (notify)
            {
                NotifyDataChanged(groupIndex, itemIndex, 1);
            }
        }

        /// <summary>
        /// Get the data item of groupIndex-th group and itemIndex-th item.
        /// </summary>
        /// <param name="groupIndex">The index of the group</param>
        /// <param name="itemIndex">The index of the item</param>
        public D GetDataItem(int groupIndex, int itemIndex)
        {
            // Invalid indices are logged and return null instead of throwing, so callers such as
            // OnBindItemView and GetItemViewType must handle a null result.
            int groupCount = GetGroupCount();
            if (!(groupIndex >= 0 && groupIndex < groupCount))
            {
                FSLogger.ErrorC("Group index (group=%d1, item=%d2) should be non-negative and less than groupCount=%d3", groupIndex, itemIndex, groupCount, TRACE_METHOD);
                return default(D);
            }
            int itemCount = GetItemCount(groupIndex);
            if (!(itemIndex >= 0 && itemIndex < itemCount))
            {
                FSLogger.ErrorC("Item index (group=%d1, item=%d2) should be non-negative and less than itemCount=%d3", groupIndex, itemIndex, itemCount, TRACE_METHOD);
                return default(D);
            }

            // The as cast yields null for any stored object that is not a D.
            return mDatas[groupIndex][itemIndex] as D;
        }

        public void UpdateGroup(int groupIndex, D group)
        {
            // The update is silently ignored when no group items exist or groupIndex is at or past
            // their count.
            if (groupList != null && groupList.Count > groupIndex)
            {
                groupList[groupIndex].Tile = group;
                NotifyTitleChanged(groupIndex);
            }
        }

        public override string GetItemViewType(int groupIndex, int itemIndex)
        {
            // On an invalid index, GetItemType receives null.
            string type = GetItemType(GetDataItem(groupIndex, itemIndex));
            FSLogger.DebugC("GetItemViewType %s1", type, TRACE_METHOD);
            return type;
        }

        protected bool IsValidGroupIndex(int groupIndex)
        {
            if (groupIndex >= 0 && groupIndex < GetGroupCount())
            {
                return true;
            }
            return false;
        }

        protected bool IsValidItemIndex(int groupIndex, int itemIndex)
        {
            if (itemIndex >= 0 && itemIndex < GetItemCount(groupIndex))
            {
                return true;
            }
            return false;
        }

        public void InsertItem(int groupIndex, int itemIndex, D data, bool isPrecreation = false)
        {
            // groupCount is read only for the exception message.
            int groupCount = GetGroupCount();
            if (!IsValidGroupIndex(groupIndex))
            {
                throw new ArgumentOutOfRangeException($"Group index (group={groupIndex}, item={itemIndex}) should be non-negative and less than groupCount={groupCount}");
            }
            int itemCount = GetItemCount(groupIndex);
            // itemIndex may equal itemCount, which appends. For example, with 3 items, index 3
            // adds a fourth at the end. The group must already exist, so this method cannot create
            // groups.
            if (!(itemIndex >= 0 && itemIndex <= itemCount))
            {
                throw new ArgumentOutOfRangeException($"Item index (group={groupIndex}, item={itemIndex}) should be non-negative and less than itemCount={itemCount}");
            }
            mDatas[groupIndex].Insert(itemIndex, data);
            // Always reports one inserted item and passes isPrecreation through unchanged.
            NotifyDataInserted(groupIndex, itemIndex, 1, isPrecreation, false);
        }

        public void Remove(int groupIndex, int itemIndex, bool notify = true, bool motionEnable = false)
        {
            int groupCount = GetGroupCount();
            if (!(groupIndex >= 0 && groupIndex < groupCount))
            {
                throw new ArgumentOutOfRangeException($"Group index (group={groupIndex}, item={itemIndex}) should be non-negative and less than groupCount={groupCount}");
            }
            int itemCount = GetItemCount(groupIndex);
            if (!(itemIndex >= 0 && itemIndex < itemCount))
            {
                throw new ArgumentOutOfRangeException($"Item index (group={groupIndex}, item={itemIndex}) should be non-negative and less than itemCount={itemCount}");
            }
            // motionEnable only takes effect through the notification, so it does nothing when
            // notify is false.
            mDatas[groupIndex].RemoveAt(itemIndex);
            if (notify)
            {
                NotifyDataRemoved(groupIndex, itemIndex, 1, motionEnable);
            }
        }

        /// <summary>
        /// Unlike Clear, this sends a reset notification and keeps mDatas as an empty list instead
        /// of null.
        /// </summary>
        internal void ClearData()
        {
            ClearData(true);
        }

        private void ClearData(bool notify)
        {
            if (mDatas == null)
            {
                return;
            }
            for (int i = 0; i < mDatas.Count; ++i)
            {
                // Inner lists are cleared before the outer one. Copies returned by GetObjects are
                // separate lists and are not affected.
                mDatas[i].Clear();
            }
            mDatas.Clear();
            if (notify)
            {
                NotifyDataReset();
            }
        }

        /// <summary>
        /// Receives the string that GetItemType produced, as returned by GetItemViewType.
        /// </summary>
        protected abstract TileView CreateViewForType(string type);
        protected abstract string GetItemType(D data);

        /// <summary>
        /// Called only when data is non-null. The view is the bound Component cast to V.
        /// </summary>
        protected abstract void BindData(V view, D data);
        /// <summary>
        /// Destroy the item
        /// </summary>
        /// <param name="view">The view to be destroyed.</param>
        public abstract void DisposeItem(V view);

        protected abstract void Tile_FocusLost(object sender, EventArgs e);

        protected abstract void Tile_FocusGained(object sender, EventArgs e);


        /// <summary>
        /// Pairs a group's item with its first-focus flag, which starts as true.
        /// </summary>
        private class GroupTile
        {
            public D Tile { get; set; }
            public bool FirstFocus { get; set; } = true;
            public GroupTile(D tile)
            {
                Tile = tile;
            }
        }
    }
}
