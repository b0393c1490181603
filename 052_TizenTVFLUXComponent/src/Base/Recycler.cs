using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Keeps the views of a list's items that scrolled out, to reuse for items that scroll in: an item comes
    /// back with its own view while it is still attached, else with a kept view of its type bound again, else with a
    /// new view from the bridge.</summary>
    internal class Recycler
    {
        private readonly ChildHelper childHelper;
        private readonly RecycledViewPool pool;
        private readonly List<ScrollableItem> scrap = new List<ScrollableItem>();

        internal Recycler(ScrollableBase owner, ChildHelper childHelper, RecycledViewPool pool)
        {
            Owner = owner;
            this.childHelper = childHelper;
            this.pool = pool;
        }

        internal ScrollableBase Owner { get; }

        /// <summary>The item at an index, with its view bound.</summary>
        internal ScrollableItem GetItem(int groupIndex, int itemIndex, ScrollableItem.Type itemType)
        {
            ScrollableItem item = childHelper.GetItem(groupIndex, itemIndex, itemType);
            if (item == null)
            {
                item = scrap.Find(it => it.ItemType == itemType && it.GroupIndex == groupIndex && it.ItemIndex == itemIndex && !it.PendingRemove);
                scrap.Remove(item);
            }
            BindableBridge bridge = Owner?.GetBridge();
            if (item != null && item.ItemView != null && !item.IsDirty)
            {
                return item;
            }
            if (bridge == null || itemType != ScrollableItem.Type.TYPE_ITEM_VIEW)
            {
                return item;
            }
            if (item == null)
            {
                item = new ScrollableItem(itemType, groupIndex, itemIndex);
            }
            if (item.ItemView == null)
            {
                item.ItemViewType = bridge.GetItemViewType(groupIndex, itemIndex);
                item.ItemView = pool.Get(item.ItemViewType) ?? bridge.OnCreateItemView(item.ItemViewType);
            }
            if (item.ItemView != null)
            {
                bridge.OnBindItemView(item.ItemView, groupIndex, itemIndex);
            }
            item.IsDirty = false;
            return item;
        }

        /// <summary>Takes an item's view back to keep it for another item.</summary>
        internal void RecycleItem(ScrollableItem item)
        {
            if (item?.ItemView == null)
            {
                return;
            }
            Owner?.GetBridge()?.OnUnBindItemView(item.ItemViewType, item.ItemView);
            item.ItemView.Unparent();
            pool.Put(item.ItemViewType, item.ItemView);
            item.ItemView = null;
        }

        /// <summary>Destroys an item's view.</summary>
        internal void DestroyItem(ScrollableItem item)
        {
            if (item?.ItemView == null)
            {
                return;
            }
            BindableBridge bridge = Owner?.GetBridge();
            bridge?.OnUnBindItemView(item.ItemViewType, item.ItemView);
            item.ItemView.Unparent();
            if (bridge != null)
            {
                bridge.OnDestroyItemView(item.ItemView);
            }
            else
            {
                item.ItemView.Destroy();
            }
            item.ItemView = null;
        }

        /// <summary>The items taken off the list for a layout pass and not placed again yet.</summary>
        internal List<ScrollableItem> Scrap => scrap;

        /// <summary>Keeps an item taken off the list for a layout pass.</summary>
        internal void AddScrap(ScrollableItem item)
        {
            if (item != null && !scrap.Contains(item))
            {
                scrap.Add(item);
            }
        }

        /// <summary>Forgets the items taken off the list.</summary>
        internal void Clear()
        {
            scrap.Clear();
        }
    }
}
