using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Gives a list its data: how many groups and items it has, the view type of each item, and the views (made,
    /// bound to an item, unbound and destroyed), and the groups' titles.
    /// </summary>
    public abstract class BindableBridge
    {
        /// <summary>The list the bridge gives its data to.</summary>
        internal ScrollableBase Owner { get; set; }

        public virtual int GetGroupCount()
        {
            return 1;
        }

        public virtual int GetItemCount(int groupIndex)
        {
            return 0;
        }

        /// <summary>The type of an item's view: items of one type reuse each other's views.</summary>
        public virtual string GetItemViewType(int groupIndex, int itemIndex)
        {
            return "";
        }

        public abstract Component OnCreateItemView(string viewType);

        public abstract void OnBindItemView(Component itemView, int groupIndex, int itemIndex);

        public virtual void OnUnBindItemView(string itemViewType, Component itemView)
        {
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
    }
}
