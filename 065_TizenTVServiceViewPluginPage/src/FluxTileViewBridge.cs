using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Gives a FLUX list (052's <see cref="BindableBridge"/>) its tiles: one list of <see cref="TileViewModel"/>s a group
    /// and the groups' own tiles. A tile's view type is its UIJson type; the views are made by
    /// <see cref="CreateViewForType"/>, bound with <see cref="BindData"/> (which follows their focus) and given back
    /// through <see cref="DisposeItem"/>. Update/InsertItem/Remove change the kept lists and tell the list.
    /// </summary>
    public abstract class FluxTileViewBridge : BindableBridge
    {
        private List<List<TileViewModel>> datas = new List<List<TileViewModel>>();
        private List<TileViewModel> groupList = null;

        public FluxTileViewBridge(IReadOnlyList<IReadOnlyList<TileViewModel>> objects, IReadOnlyList<TileViewModel> groups = null)
        {
            SetData(objects, groups);
        }

        private void SetData(IReadOnlyList<IReadOnlyList<TileViewModel>> objects, IReadOnlyList<TileViewModel> groups)
        {
            if (groups != null && objects.Count != groups.Count)
            {
                throw new Exception($"Number of groups (={groups.Count}) should be same as number of sublists in list of objects (={objects.Count})");
            }
            // Copies, so later changes here never touch the caller's lists.
            datas = objects.Select(list => list.ToList()).ToList();
            groupList = groups?.ToList();
        }

        /// <summary>Replaces all groups and items and tells the list to lay them out again.</summary>
        public void Reset(IReadOnlyList<IReadOnlyList<TileViewModel>> objects, IReadOnlyList<TileViewModel> groups = null)
        {
            SetData(objects, groups);
            NotifyDataReset();
        }

        public override int GetGroupCount()
        {
            return datas.Count;
        }

        public override int GetItemCount(int groupIndex)
        {
            return (groupIndex >= 0 && groupIndex < datas.Count) ? datas[groupIndex].Count : 0;
        }

        /// <summary>The tile of an item, or null (logged) for an index out of range.</summary>
        public TileViewModel GetDataItem(int groupIndex, int itemIndex)
        {
            if (!(itemIndex >= 0 && itemIndex < GetItemCount(groupIndex)))
            {
                FSLogger.ErrorC("Index (group=%d1, item=%d2) out of range", groupIndex, itemIndex);
                return null;
            }
            return datas[groupIndex][itemIndex];
        }

        /// <summary>The tile of a group, or null when there is no such group or no group tiles were given.</summary>
        public TileViewModel GetGroupItem(int groupIndex)
        {
            if (groupList == null || !(groupIndex >= 0 && groupIndex < groupList.Count))
            {
                FSLogger.ErrorC("Group index (group=%d1) out of range", groupIndex);
                return null;
            }
            return groupList[groupIndex];
        }

        public override object GetItemSourceAt(int groupIndex, int itemIndex)
        {
            return GetDataItem(groupIndex, itemIndex);
        }

        public void Update(int groupIndex, int itemIndex, TileViewModel data, bool notify = true)
        {
            CheckIndex(groupIndex, itemIndex, GetItemCount(groupIndex) - 1);
            datas[groupIndex][itemIndex] = data;
            if (notify)
            {
                NotifyDataChanged(groupIndex, itemIndex, 1);
            }
        }

        public void InsertItem(int groupIndex, int itemIndex, TileViewModel data, bool isPrecreation = false)
        {
            CheckIndex(groupIndex, itemIndex, GetItemCount(groupIndex));
            datas[groupIndex].Insert(itemIndex, data);
            NotifyDataInserted(groupIndex, itemIndex, 1);
        }

        public void Remove(int groupIndex, int itemIndex, bool notify = true, bool motionEnable = false)
        {
            CheckIndex(groupIndex, itemIndex, GetItemCount(groupIndex) - 1);
            datas[groupIndex].RemoveAt(itemIndex);
            if (notify)
            {
                NotifyDataRemoved(groupIndex, itemIndex, 1);
            }
        }

        private void CheckIndex(int groupIndex, int itemIndex, int maxItemIndex)
        {
            if (!(groupIndex >= 0 && groupIndex < GetGroupCount()) || !(itemIndex >= 0 && itemIndex <= maxItemIndex))
            {
                throw new ArgumentOutOfRangeException($"Index (group={groupIndex}, item={itemIndex}) out of range");
            }
        }

        public override string GetItemViewType(int groupIndex, int itemIndex)
        {
            return GetDataItem(groupIndex, itemIndex)?.Type ?? "";
        }

        public override Component OnCreateItemView(string viewType)
        {
            TileView view = CreateViewForType(viewType);
            view?.AttachToBridge(this);
            return view;
        }

        public override void OnBindItemView(Component itemView, int groupIndex, int itemIndex)
        {
            TileViewModel data = GetDataItem(groupIndex, itemIndex);
            if (itemView is TileView view && data != null)
            {
                BindData(view, data);
            }
        }

        public override void OnUnBindItemView(string itemViewType, Component itemView)
        {
            if (itemView is TileView view)
            {
                view.FocusGained -= Tile_FocusGained;
                view.FocusLost -= Tile_FocusLost;
                view.UnbindData();
            }
        }

        public override void OnDestroyItemView(Component itemView)
        {
            if (itemView is TileView view)
            {
                view.FocusGained -= Tile_FocusGained;
                view.FocusLost -= Tile_FocusLost;
                DisposeItem(view);
            }
        }

        /// <summary>Binds a view to its tile and follows the view's focus.</summary>
        protected virtual void BindData(TileView view, TileViewModel data)
        {
            view.FocusGained -= Tile_FocusGained;
            view.FocusLost -= Tile_FocusLost;
            view.FocusGained += Tile_FocusGained;
            view.FocusLost += Tile_FocusLost;
            view.BindData(data);
        }

        public virtual void DisposeItem(TileView view)
        {
            view.UnbindData();
            view.DisposeItem();
        }

        public virtual bool IsNeedGroupDivider(int groupIndex)
        {
            return false;
        }

        public virtual bool IsNeedItemDivider(int groupIndex, int itemIndex)
        {
            return false;
        }

        /// <summary>Fills the properties of an item's divider (none by default).</summary>
        public virtual void GetItemDividerProperty(int groupIndex, int itemIndex, Dictionary<string, object> propertyMap)
        {
        }

        protected abstract TileView CreateViewForType(string type);

        protected virtual void Tile_FocusLost(object sender, EventArgs e)
        {
        }

        protected virtual void Tile_FocusGained(object sender, EventArgs e)
        {
        }
    }
}
