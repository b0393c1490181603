/*
 * Adapts groups of typed items to the FLUX scroll view bridge, storing them as lists of object and
 * casting back to D on read. The scroll view asks for counts and view types, then calls
 * OnCreateItem, OnBindItem and OnDestroyItem, while subclasses supply the view type per item, the
 * view factory, binding and disposal. Callers edit the data with Reset, InsertItem, Update, Move,
 * Remove and ClearData; the index-taking ones throw ArgumentOutOfRangeException on bad indices,
 * and each edit raises the matching Notify call, optional for Update and Remove. A reset to zero
 * groups nulls the store, which the readers treat as zero groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using Tizen.TV.Service.CoBA.Common;
namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// D must be a reference type so lookups can return null for a missing item; V is the type item
    /// views are cast to for binding and disposal.
    /// </summary>
    public abstract class ScrollViewBridge<D, V> : global::Tizen.TV.FLUX.Component.Extension.ScrollViewBridge where D : class where V : View
    {
        /// <summary>
        /// Outer index is the group, inner index the item. It is null after Clear or after a Reset
        /// with no groups, and GetGroupCount then reports 0.
        /// </summary>
        private List<List<object>> mDatas;

        internal bool GroupDividerEnabled { get; set; } = true;
        internal bool ItemDividerEnabled { get; set; } = false;

        /// <summary>
        /// Runs Reset, so a reset notification is raised during construction; a null outer list
        /// throws ArgumentNullException from the LINQ Select.
        /// </summary>
        public ScrollViewBridge(IReadOnlyList<IReadOnlyList<D>> objects)
        {
            Reset(objects);
        }

        /// <summary>
        /// Drops all data without notifying the view: groups are emptied, the outer list is
        /// cleared, then the field is nulled.
        /// </summary>
        public void Clear()
        {
            ClearData(notify: false);
            mDatas = null;
        }

        /// <summary>
        /// Builds new lists around the same items, so later edits to the bridge do not alter the
        /// caller's lists.
        /// </summary>
        private static List<List<object>> ConvertObjects(IReadOnlyList<IReadOnlyList<D>> objects)
        {
            return objects.Select(list => list.Select(data => (object)data).ToList()).ToList();
        }

        private static IReadOnlyList<IReadOnlyList<D>> ConvertObjects(List<List<object>> objects)
        {
            return objects.Select(list => list.Select(data => (D)data).ToList()).ToList();
        }

        /// <summary>
        /// Returns freshly built lists on each call, so editing the result does not change the
        /// bridge.
        /// </summary>
        public IReadOnlyList<IReadOnlyList<D>> GetObjects()
        {
            return mDatas != null ? ConvertObjects(mDatas) : new List<IReadOnlyList<D>>();
        }

        public void Reset(IReadOnlyList<IReadOnlyList<D>> objects)
        {
            mDatas?.Clear();
            mDatas = ConvertObjects(objects);

            // With zero groups ResetBase nulls the store first; NotifyDataReset follows in every
            // case, so the view re-reads counts from the final state.
            ResetBase();

            NotifyDataReset();
        }

        private void ResetBase()
        {
            // Example: an empty outer list has Count 0, so Clear nulls mDatas; a list holding one
            // empty group has Count 1 and is kept as is.
            if (mDatas.Count == 0) Clear();
        }

        public override ComponentBase OnCreateItem(string viewType)
        {
            return CreateViewForType(viewType);
        }

        protected abstract LayerViewWrapper CreateViewForType(string type);

        public override void OnBindItem(ComponentBase itemView, int groupIndex, int itemIndex)
        {
            FSLogger.DebugC("BindBridge.UpdateItem group=%d1 item=%d2 view=%s1", groupIndex, itemIndex, 9999999L, 9999999L, 9999999L, itemView?.Name);
            if (itemView == null)
            {
                FSLogger.ErrorC("Do not update empty view, maybe deleted!");
                return;
            }
            // GetDataItem returns null for out-of-range indices, which is logged like a null view,
            // and BindData is then not called.
            D data = GetDataItem(groupIndex, itemIndex);
            if (data != null)
                BindData(itemView as V, data, groupIndex, itemIndex);
            else
                FSLogger.ErrorC("Do not update empty view, maybe deleted!");
        }

        protected abstract string GetItemType(D data);

        protected abstract void BindData(V view, D data, int groupIndex, int itemIndex);

        public override void OnDestroyItem(ComponentBase itemView)
        {
            if (itemView == null)
            {
                FSLogger.Exception(new Exception("itemView can't become null"));
                return;
            }

            // Views that are null or not V are reported through FSLogger.Exception instead of
            // being thrown, so DisposeItem only receives a non-null V.
            if ((itemView as V) == null)
            {
                FSLogger.Exception(new Exception("itemView must be TileView"));
                return;
            }

            DisposeItem(itemView as V);
        }

        public abstract void DisposeItem(V view);

        public override int GetGroupCount()
        {
            return mDatas != null ? mDatas.Count : 0;
        }

        public override int GetItemCount(int groupIndex)
        {
            // An out-of-range group, or any group while the store is null, counts as 0 items
            // instead of throwing.
            if (!IsValidGroupIndex(groupIndex)) return 0;

            return mDatas[groupIndex].Count;
        }

        public void Move(int groupIndex, int fromIndex, int toIndex)
        {
            int groupCount = GetGroupCount();
            if (groupIndex < 0 || groupIndex >= groupCount)
            {
                throw new ArgumentOutOfRangeException($"Group index (group={groupIndex}, item={fromIndex}) should be non-negative and less than groupCount={groupCount}");
            }

            int itemCount = GetItemCount(groupIndex);
            if (fromIndex < 0 || fromIndex >= itemCount)
            {
                throw new ArgumentOutOfRangeException($"Item index (group={groupIndex}, item={fromIndex}) should be non-negative and less than itemCount={itemCount}");
            }
            if (toIndex < 0 || toIndex >= itemCount)
            {
                throw new ArgumentOutOfRangeException($"Item index (group={groupIndex}, item={toIndex}) should be non-negative and less than itemCount={itemCount}");
            }

            // toIndex is applied after removal. Example: [A,B,C,D] with from 0, to 2 becomes
            // [B,C,D] then [B,C,A,D]; to 3 puts A last.
            object item = mDatas[groupIndex][fromIndex];
            mDatas[groupIndex].RemoveAt(fromIndex);
            mDatas[groupIndex].Insert(toIndex, item);
            NotifyDataMoved(groupIndex, fromIndex, toIndex);
        }

        public void Update(int groupIndex, int itemIndex, D itemDataBase, bool notify = true)
        {
            int groupCount = GetGroupCount();
            FSLogger.DebugC("groupCount = %d1", groupCount);
            if (groupIndex < 0 || groupIndex >= groupCount)
            {
                throw new ArgumentOutOfRangeException($"Group index (group={groupIndex}, item={itemIndex}) should be non-negative and less than groupCount={groupCount}");
            }

            int itemCount = GetItemCount(groupIndex);
            if (itemIndex < 0 || itemIndex >= itemCount)
            {
                throw new ArgumentOutOfRangeException($"Item index (group={groupIndex}, item={itemIndex}) should be non-negative and less than itemCount={itemCount}");
            }

            // Replaces the item in place; with notify false the view is not told of the change.
            mDatas[groupIndex][itemIndex] = itemDataBase;
           
            if (notify)
            {
                NotifyDataChanged(groupIndex, itemIndex, 1);
            }
        }

        public D GetDataItem(int groupIndex, int itemIndex)
        {
            int groupCount = GetGroupCount();
            if (groupIndex < 0 || groupIndex >= groupCount)
            {
                FSLogger.ErrorC("Group index (group=%d1, item=%d2) should be non-negative and less than groupCount=%d3", groupIndex, itemIndex, groupCount);
                return default(D);
            }

            int itemCount = GetItemCount(groupIndex);
            if (itemIndex < 0 || itemIndex >= itemCount)
            {
                FSLogger.ErrorC("Item index (group=%d1, item=%d2) should be non-negative and less than itemCount=%d3", groupIndex, itemIndex, itemCount);
                return default(D);
            }

            // The as cast yields null instead of throwing if the stored value is not D.
            return mDatas[groupIndex][itemIndex] as D;
        }

        public override string GetItemViewType(int groupIndex, int itemIndex)
        {
            // For invalid indices GetDataItem logs and returns null, and GetItemType is then
            // called with null.
            string viewType = GetItemType(GetDataItem(groupIndex, itemIndex));
            FSLogger.DebugC("GetItemViewType %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, viewType);
            return viewType;
        }

        protected bool IsValidGroupIndex(int groupIndex)
        {
            if (groupIndex >= 0 && groupIndex < GetGroupCount()) return true;
            else return false;
        }

        protected bool IsValidItemIndex(int groupIndex, int itemIndex)
        {
            // When the group is invalid GetItemCount returns 0, so every item index is rejected.
            if (itemIndex >= 0 && itemIndex < GetItemCount(groupIndex)) return true;
            else return false;
        }

        /// <summary>
        /// Focus handlers with the standard EventHandler signature, left to subclasses.
        /// </summary>
        protected abstract void Tile_FocusLost(object sender, EventArgs e);

        protected abstract void Tile_FocusGained(object sender, EventArgs e);

        public void InsertItem(int groupIndex, int itemIndex, D data, bool isPrecreation = false)
        {
            int groupCount = GetGroupCount();
            if (groupIndex < 0 || groupIndex >= groupCount)
            {
                throw new ArgumentOutOfRangeException($"Group index (group={groupIndex}, item={itemIndex}) should be non-negative and less than groupCount={groupCount}");
            }

            int itemCount = GetItemCount(groupIndex);
            // Unlike the other editors, itemIndex may equal itemCount, which appends to the end of
            // the group. While the store is null groupCount is 0 and every insert throws, so a
            // Reset with at least one group must come first.
            if (itemIndex < 0 || itemIndex > itemCount)
            {
                throw new ArgumentOutOfRangeException($"Item index (group={groupIndex}, item={itemIndex}) should be non-negative and less than itemCount={itemCount}");
            }

            mDatas[groupIndex].Insert(itemIndex, data);
            NotifyDataInserted(groupIndex, itemIndex, count: 1, isPrecreation: isPrecreation);
        }

        public void Remove(int groupIndex, int itemIndex, bool notify = true, bool motionEnable = false)
        {
            int groupCount = GetGroupCount();
            if (groupIndex < 0 || groupIndex >= groupCount)
            {
                throw new ArgumentOutOfRangeException($"Group index (group={groupIndex}, item={itemIndex}) should be non-negative and less than groupCount={groupCount}");
            }

            int itemCount = GetItemCount(groupIndex);
            if (itemIndex < 0 || itemIndex >= itemCount)
            {
                throw new ArgumentOutOfRangeException($"Item index (group={groupIndex}, item={itemIndex}) should be non-negative and less than itemCount={itemCount}");
            }

            mDatas[groupIndex].RemoveAt(itemIndex);
            if (notify)
            {
                // motionEnable is only forwarded to the removal notification; the data itself is
                // removed the same way either way.
                NotifyDataRemoved(groupIndex, itemIndex, count: 1, motionEnabled: motionEnable);
            }
        }

        internal void ClearData()
        {
            // After this reset notification the view sees the same number of groups, each holding
            // zero items.
            ClearData(notify: true);
        }

        private void ClearData(bool notify)
        {
            // Once Clear has nulled the store there is nothing to empty and no notification is
            // raised.
            if (mDatas == null) return;

            // Each group is emptied. The outer list is cleared only on the silent path used by Clear().
            for (int i = 0; i < mDatas.Count; i++)
            {
                mDatas[i].Clear();
            }
            if (!notify)
            {
                mDatas.Clear();
            }

            if (notify)
            {
                NotifyDataReset();
            }
        }
    }
}
