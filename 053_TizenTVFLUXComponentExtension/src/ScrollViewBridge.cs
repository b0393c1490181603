using System;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// A bridge that supplies item views to the scroll view and reports, per item, how focusing it
    /// should scroll.
    /// </summary>
    public abstract class ScrollViewBridge : NListBridge
    {
        /// <summary>
        /// This event is triggered when the size of the item changes.
        /// </summary>
        public global::System.Action<ComponentBase> SizeChanged = null;

        /// <summary>
        /// Creates an item.
        /// </summary>
        /// <returns>ComponentBase for an item view.</returns>
        /// <param name="viewType">The type of a view.</param>
        /// <remarks>
        /// ScrollViewBridge expects that the item is already registered in ElementTree. (i.e. ComponentBase.Parent is not null)
        /// The item will be deleted from ElementTree when ScrollViewBridge considers it no longer needed.
        /// </remarks>
        /// <seealso cref="ElementTree.GetTreeElementIdx(ComponentBase)"/>
        public abstract ComponentBase OnCreateItem(string viewType);

        /// <summary>
        /// Binds an item with a corresponding itemView.
        /// </summary>
        /// <param name="itemView">An item.</param>
        /// <param name="groupIndex">The group index of an item to bind.</param>
        /// <param name="itemIndex">The item index of an item to bind.</param>
        public abstract void OnBindItem(ComponentBase itemView, int groupIndex, int itemIndex);

        /// <summary>
        /// Destroy an item.
        /// </summary>
        /// <param name="itemView">An item to destroy.</param>
        public abstract void OnDestroyItem(ComponentBase itemView);

        /// <summary>
        /// Is called when the item is unbinded.
        /// </summary>
        /// <param name="itemViewType">View type of the item</param>
        /// <param name="itemView">The item</param>
        public virtual void OnUnbindItem(string itemViewType, ComponentBase itemView)
        {
        }

        /// <summary>
        /// Update an item.
        /// </summary>
        /// <param name="itemView">An item</param>
        /// <param name="groupIndex">Group index of the item</param>
        /// <param name="itemIndex">Item index of the item</param>
        /// <returns>Return true if the item is updated, otherwise return false</returns>
        public virtual bool OnUpdateItem(ComponentBase itemView, int groupIndex, int itemIndex)
        {
            // Returning false by default means the item was not updated.
            return false;
        }

        /// <summary>
        /// Return the expected ScrollType to focus the item.
        /// </summary>
        /// <param name="groupIndex">Group index of the item</param>
        /// <param name="itemIndex">Item index of the item</param>
        public virtual ScrollTypes GetScrollType(int groupIndex, int itemIndex)
        {
            // None is the default, so no special scrolling is requested unless a subclass
            // overrides this.
            return ScrollTypes.None;
        }

        /// <summary>
        /// Return the expected scroll offset to focus the item.
        /// <br>return value is a unit.</br>
        /// </summary>
        /// <param name="groupIndex">Group index of the item</param>
        /// <param name="itemIndex">Item index of the item</param>
        public virtual int GetUnitOffset(int groupIndex, int itemIndex)
        {
            // Used only when GetScrollType returns Offset. The value is in units and is converted
            // to pixels by the caller.
            return 0;
        }

        internal override ComponentBase OnCreateItemComponent(string viewType)
        {
            // Counts created items minus destroyed items. It is only logged here, to show how many
            // item views are alive.
            createItemCount++;

            FluxExLogger.DebugP("[%d1]  type:%s1, count%d2", (long)ID, createItemCount, 9999999L, 9999999L, 9999999L, viewType);

            return OnCreateItem(viewType);
        }

        internal override void OnDestroyItemComponent(ComponentBase itemView)
        {
            createItemCount--;

            FluxExLogger.DebugP("[%d1] type:%s1, count%d2", (long)ID, createItemCount, 9999999L, 9999999L, 9999999L, itemView?.GetType().Name);

            OnDestroyItem(itemView);
        }

        internal override void OnBindItemComponent(ComponentBase itemView, int groupIndex, int itemIndex)
        {
            OnBindItem(itemView, groupIndex, itemIndex);
        }

        internal override void OnUnBindComponent(string itemViewType, ComponentBase itemView)
        {
            OnUnbindItem(itemViewType, itemView);
        }

        internal override bool OnUpdateItemComponent(ComponentBase itemView, int groupIndex, int itemIndex)
        {
            return OnUpdateItem(itemView, groupIndex, itemIndex);
        }

        /// <summary>
        /// [DEPRECATED] Using OnCreateItem instead.
        /// </summary>
        public override Component OnCreateItemView(string viewType)
        {
            // The older entry point returns null; creation goes through OnCreateItem instead.
            return null;
        }

        /// <summary>
        /// [DEPRECATED] Using OnBindItem instead.
        /// </summary>
        public override void OnBindItemView(Component itemView, int groupIndex, int itemIndex)
        {
        }

        /// <summary>
        /// [DEPRECATED] Using OnDestroyItem instead.
        /// </summary>
        public override void OnDestroyItemView(Component itemView)
        {
        }

        /// <inheritdoc/>
        /// <summary>
        /// [DEPRECATED] Using GetUnitOffset instead.
        /// </summary>
        [global::System.Obsolete]
        public override int GetExpectedWidth(int groupIndex, int itemIndex)
        {
            return 8;
        }
    }
}
