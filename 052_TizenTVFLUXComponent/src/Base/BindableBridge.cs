using System;
using System.Collections;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Gives a list its data: how many groups and items it has, the view type of each item, and the views (made,
    /// bound to an item, unbound and destroyed), and the groups' titles. By default the items are the list's
    /// <c>ItemsSource</c> (one group), their views are made by its <c>ItemTemplate</c> (a template selector picks by
    /// the view type) and bound by taking the item as their binding context.
    /// </summary>
    public class BindableBridge
    {
        /// <summary>The list the bridge gives its data to.</summary>
        internal ScrollableBase Owner { get; set; }

        public virtual int GetGroupCount()
        {
            return 1;
        }

        public virtual int GetItemCount(int groupIndex)
        {
            return Owner?.ItemsSource?.Count ?? 0;
        }

        /// <summary>The data of an item (of the list's items source), or null.</summary>
        public virtual object GetItemSourceAt(int groupIndex, int itemIndex)
        {
            IList items = Owner?.ItemsSource;
            return items != null && itemIndex >= 0 && itemIndex < items.Count ? items[itemIndex] : null;
        }

        /// <summary>The type of an item's view: items of one type reuse each other's views.</summary>
        public virtual string GetItemViewType(int groupIndex, int itemIndex)
        {
            return "";
        }

        /// <summary>A new view for a view type, made by the list's item template.</summary>
        public virtual Component OnCreateItemView(string viewType)
        {
            DataTemplate template = Owner?.ItemTemplate;
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(viewType, Owner);
            }
            return template?.CreateContent() as Component;
        }

        /// <summary>Binds a view to an item: the item's data becomes its binding context.</summary>
        public virtual void OnBindItemView(Component itemView, int groupIndex, int itemIndex)
        {
            if (itemView != null)
            {
                itemView.BindingContext = GetItemSourceAt(groupIndex, itemIndex);
            }
        }

        /// <summary>Unbinds a view kept for reuse.</summary>
        public virtual void OnUnBindItemView(string itemViewType, Component itemView)
        {
            if (itemView != null)
            {
                itemView.BindingContext = null;
            }
        }

        public virtual void OnDestroyItemView(Component itemView)
        {
            itemView?.Destroy();
        }

        /// <summary>The title of a group (none by default).</summary>
        public virtual string GetTitleText(int groupIndex)
        {
            return null;
        }

        /// <summary>Fills the properties of a group's title ("Text", "UnitSizeHeight", ...).</summary>
        public virtual void GetTitleTextProperty(int groupIndex, Dictionary<string, object> titleProperty)
        {
        }

        public virtual void OnBindGroupTitle(View groupTitle, int groupIndex)
        {
        }

        /// <summary>Tells the list that items of a group changed.</summary>
        public void NotifyDataChanged(int groupIndex, int itemIndex, int itemCount)
        {
            Owner?.NotifyItemRangeChanged(groupIndex, itemIndex, itemCount);
        }

        /// <summary>The size of an item's view in a state, in units (null: the view's own).</summary>
        public virtual UnitSize GetItemSize(int groupIndex, int itemIndex, string state)
        {
            return null;
        }

        /// <summary>Told when the edit mode moved an item of a group.</summary>
        public virtual void OnItemMoved(int groupIndex, int fromIndex, int toIndex)
        {
        }

        /// <summary>Whether a divider is drawn after a group (none by default).</summary>
        public virtual bool IsNeedGroupDivider(int groupIndex)
        {
            return false;
        }

        /// <summary>Fills the properties of a group's divider ("UnitSizeHeight", colour chips).</summary>
        public virtual void GetGroupDividerProperty(int groupIndex, Dictionary<string, object> propertyMap)
        {
        }

        /// <summary>Tells the list that items were added at a group's end.</summary>
        public void NotifyDataAdded(int groupIndex, int itemCount)
        {
            Owner?.NotifyItemRangeInserted(groupIndex, GetItemCount(groupIndex) - itemCount, itemCount);
        }

        /// <summary>Tells the list that items were inserted in a group.</summary>
        public void NotifyDataInserted(int groupIndex, int itemIndex, int itemCount)
        {
            Owner?.NotifyItemRangeInserted(groupIndex, itemIndex, itemCount);
        }

        /// <summary>Tells the list that items were removed from a group.</summary>
        public void NotifyDataRemoved(int groupIndex, int itemIndex, int itemCount)
        {
            Owner?.NotifyItemRangeRemoved(groupIndex, itemIndex, itemCount);
        }

        /// <summary>Tells the list that all its data changed: it lays its items out again from the start.</summary>
        public void NotifyDataReset()
        {
            Owner?.SetBridge(this);
        }
    }
}
