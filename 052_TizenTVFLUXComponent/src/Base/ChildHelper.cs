using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The child views of a scrollable list, as its items, in their order along the list.</summary>
    internal class ChildHelper
    {
        private readonly List<ScrollableItem> children = new List<ScrollableItem>();

        internal ChildHelper(View container)
        {
            Container = container;
        }

        /// <summary>The view the items' views are added to.</summary>
        internal View Container { get; }

        internal int GetChildCount()
        {
            return children.Count;
        }

        /// <summary>The child at a place, or null out of range.</summary>
        internal ScrollableItem GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        /// <summary>The attached item at an index (titles and dividers by group alone), or null.</summary>
        internal ScrollableItem GetItem(int groupIndex, int itemIndex, ScrollableItem.Type itemType)
        {
            foreach (ScrollableItem item in children)
            {
                if (item.ItemType == itemType && item.GroupIndex == groupIndex &&
                    (itemType != ScrollableItem.Type.TYPE_ITEM_VIEW || item.ItemIndex == itemIndex))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>Adds an item at a place (the end when the place is negative) and its view to the container.</summary>
        internal void AddView(ScrollableItem item, int index = -1)
        {
            if (item == null)
            {
                return;
            }
            children.Remove(item);
            if (index < 0 || index > children.Count)
            {
                children.Add(item);
            }
            else
            {
                children.Insert(index, item);
            }
            if (item.ItemView != null && item.ItemView.GetParent() != Container)
            {
                item.ItemView.Unparent();
                Container?.Add(item.ItemView);
            }
        }

        /// <summary>Takes every child off the list into the recycler's scrap (their views stay until recycled).</summary>
        internal void ScrapAll(Recycler recycler)
        {
            foreach (ScrollableItem item in children)
            {
                recycler.AddScrap(item);
            }
            children.Clear();
        }

        /// <summary>Gives the views of the items left in the scrap back to the recycler.</summary>
        internal void RemoveAndRecycleScraps(Recycler recycler)
        {
            foreach (ScrollableItem item in recycler.Scrap)
            {
                if (!children.Contains(item))
                {
                    recycler.RecycleItem(item);
                }
            }
            recycler.Clear();
        }

        /// <summary>Destroys the views of the items left in the scrap.</summary>
        internal void RemoveAndDestroyScraps(Recycler recycler)
        {
            foreach (ScrollableItem item in recycler.Scrap)
            {
                if (!children.Contains(item))
                {
                    recycler.DestroyItem(item);
                }
            }
            recycler.Clear();
        }

        /// <summary>Takes every child off and gives its view back to the recycler.</summary>
        internal void RemoveAndRecycleItems(Recycler recycler)
        {
            foreach (ScrollableItem item in children)
            {
                recycler.RecycleItem(item);
            }
            children.Clear();
        }

        /// <summary>Takes one child off and gives its view back to the recycler.</summary>
        internal void RemoveAndRecycleItem(ScrollableItem item, Recycler recycler)
        {
            if (children.Remove(item))
            {
                recycler.RecycleItem(item);
            }
        }

        /// <summary>Takes every child off and destroys its view.</summary>
        internal void Clear()
        {
            foreach (ScrollableItem item in children)
            {
                item.ItemView?.Unparent();
                item.ItemView?.Destroy();
                item.ItemView = null;
            }
            children.Clear();
        }
    }
}
