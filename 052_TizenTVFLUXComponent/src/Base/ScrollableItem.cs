using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>An item of a scrollable list: a view of an item, a group title or a group divider, at its group and
    /// item index, with its place in the list (<see cref="Rect"/>, in pixels) and the room it takes around its view
    /// (<see cref="Padding"/>, in pixels, when the focused item pushes its neighbours back).</summary>
    public class ScrollableItem
    {
        public const int NO_INDEX = -1;

        public enum Type
        {
            TYPE_ITEM_VIEW,
            TYPE_GROUP_TITLE,
            TYPE_GROUP_DIVIDER
        }

        private int oldItemIndex = NO_INDEX;
        private int preLayoutItemIndex = NO_INDEX;

        internal ScrollableItem(Type itemType, int groupIndex, int itemIndex)
        {
            ItemType = itemType;
            GroupIndex = groupIndex;
            ItemIndex = itemIndex;
        }

        internal Type ItemType { get; set; }

        internal int GroupIndex { get; set; } = NO_INDEX;

        internal int ItemIndex { get; set; } = NO_INDEX;

        /// <summary>The group the item is placed in (its own group).</summary>
        internal int LayoutGroupIndex => GroupIndex;

        /// <summary>The item's view.</summary>
        internal Component ItemView { get; set; }

        /// <summary>The view type the bridge gave for the item (views are reused by type).</summary>
        internal string ItemViewType { get; set; }

        /// <summary>The item's place in the list, in pixels.</summary>
        internal Rect Rect { get; } = new Rect();

        /// <summary>The room kept around the view inside <see cref="Rect"/>, in pixels.</summary>
        internal Padding Padding { get; } = new Padding();

        /// <summary>Whether the view must be bound again.</summary>
        internal bool IsDirty { get; set; }

        /// <summary>Whether the item's data was removed and the item waits to leave.</summary>
        internal bool PendingRemove { get; set; }

        /// <summary>Whether the item is one the user can pick (not a title or a divider).</summary>
        internal bool IsViewOrFolder => ItemType == Type.TYPE_ITEM_VIEW;

        /// <summary>The state of the item's view.</summary>
        internal string CurrentState
        {
            get => ItemView?.CurrentState;
            set => ItemView?.ChangeState(value);
        }

        /// <summary>The item index before the last layout pass.</summary>
        internal int OldItemIndex => oldItemIndex == NO_INDEX ? ItemIndex : oldItemIndex;

        /// <summary>Moves the view to its place (when positions apply) and gives it its size.</summary>
        internal void LayoutView(bool applyPosition)
        {
            if (ItemView == null)
            {
                return;
            }
            if (applyPosition)
            {
                ItemView.PositionX = Rect.X + Padding.Left;
                ItemView.PositionY = Rect.Y + Padding.Top;
            }
            if (ItemView.LayoutParam.WidthResizePolicy == ResizePolicyTypes.FillToParent)
            {
                ItemView.SizeWidth = Rect.Width - Padding.Left - Padding.Right;
            }
            if (ItemView.LayoutParam.HeightResizePolicy == ResizePolicyTypes.FillToParent)
            {
                ItemView.SizeHeight = Rect.Height - Padding.Top - Padding.Bottom;
            }
            ItemView.UpdateLayout();
        }

        internal void ClearOldItemIndex()
        {
            oldItemIndex = NO_INDEX;
            preLayoutItemIndex = NO_INDEX;
        }

        /// <summary>Moves the item's index by an offset (data inserted or removed before it).</summary>
        internal void OffsetItemIndex(int offset, bool applyToPreLayout)
        {
            if (oldItemIndex == NO_INDEX)
            {
                oldItemIndex = ItemIndex;
            }
            if (preLayoutItemIndex == NO_INDEX)
            {
                preLayoutItemIndex = ItemIndex;
            }
            if (applyToPreLayout)
            {
                preLayoutItemIndex += offset;
            }
            ItemIndex += offset;
        }

        /// <summary>Marks the item as removed, at a new index.</summary>
        internal void MarkRemovedAndOffsetItemIndex(int newItemIndex, int offset, bool applyToPreLayout)
        {
            PendingRemove = true;
            OffsetItemIndex(offset, applyToPreLayout);
            ItemIndex = newItemIndex;
        }
    }
}
