using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The list's focus events, its loaded items, and its scroll and page moves.</summary>
    public partial class ListBase
    {
        /// <summary>What happened to the focus in the list.</summary>
        public enum ListEventType
        {
            /// <summary>The focus came into the list, to an item.</summary>
            ItemFocusGained,
            /// <summary>The focus left the list.</summary>
            ItemFocusCleared,
            /// <summary>The focus moved from one item of the list to another.</summary>
            ItemFocused,
            /// <summary>The list's edit mode ended (param[3]: the item).</summary>
            EditModeEnded,
            /// <summary>An item was moved in edit mode (param[2]: 0 up, 1 down; param[3]: the item).</summary>
            ItemMoved,
            /// <summary>The focus left the list at its end.</summary>
            FocusMoveOut,
            /// <summary>The list moved by itself (not by a key or a touch).</summary>
            NotControlledByUserInput,
            /// <summary>A key or a touch reached the list.</summary>
            OnUserInputv2,
            /// <summary>An item moved in the edit mode and the list was laid out again.</summary>
            AutoEditMoveAndUpdated
        }

        public class ListEventArgs : EventArgs
        {
            public ListEventType EventType { get; set; }

            /// <summary>The group and item index the focus came from, then the group and item index it went to (-1: none).</summary>
            public int[] param { get; set; }

            /// <summary>The item view the focus came from and the one it went to (null: none).</summary>
            public object[] data { get; set; }
        }

        /// <summary>An item of the list that has its view loaded.</summary>
        public class Item
        {
            public int GroupIndex { get; set; }

            public int ItemIndex { get; set; }

            public Component ItemView { get; set; }
        }

        private EventHandler<ListEventArgs> listEvent;

        /// <summary>Raised when the focus comes into the list, moves between its items or leaves it.</summary>
        public event EventHandler<ListEventArgs> ListEvent
        {
            add
            {
                if (listEvent == null)
                {
                    FocusManager.Instance.FocusChanged += OnListFocusChanged;
                }
                listEvent += value;
            }
            remove
            {
                listEvent -= value;
                if (listEvent == null)
                {
                    FocusManager.Instance.FocusChanged -= OnListFocusChanged;
                }
            }
        }

        /// <summary>Whether items can be dragged to another place in the edit mode.</summary>
        public bool EditModeDnDEnabled { get; set; } = true;

        /// <summary>The items whose views are loaded, in the order they were laid out.</summary>
        public List<Item> GetLoadedItems()
        {
            List<Item> items = new List<Item>();
            ChildHelper children = listBasePreset?.List?.GetChildHelper();
            for (int i = 0; children != null && i < children.GetChildCount(); i++)
            {
                ScrollableItem child = children.GetChildAt(i);
                if (child.ItemType == ScrollableItem.Type.TYPE_ITEM_VIEW && child.ItemView != null)
                {
                    items.Add(new Item { GroupIndex = child.GroupIndex, ItemIndex = child.ItemIndex, ItemView = child.ItemView });
                }
            }
            return items;
        }

        /// <summary>Scrolls the list so that an item is the first shown, the items before it filling the room its last one leaves (the focus stays).</summary>
        public void ScrollTo(int groupIndex, int itemIndex)
        {
            listBasePreset?.List?.GetLayoutManager()?.ScrollToPositionWithOffset(groupIndex, itemIndex, 0);
        }

        /// <summary>Moves the focus a page (the count of fully shown items) on; false when the list has no item that far.</summary>
        public bool MoveNextPage()
        {
            return MovePage(1);
        }

        /// <summary>Moves the focus a page (the count of fully shown items) back; false when the list has no item that far.</summary>
        public bool MovePreviousPage()
        {
            return MovePage(-1);
        }

        private bool MovePage(int direction)
        {
            ScrollableBase list = listBasePreset?.List;
            ScrollableLayoutManager manager = list?.GetLayoutManager();
            if (manager == null)
            {
                return false;
            }
            GetFocusedItemIndex(out int groupIndex, out int itemIndex);
            int page = 0;
            foreach (Item item in GetLoadedItems())
            {
                if (manager.IsItemVisible(list.GetChildHelper().GetItem(item.GroupIndex, item.ItemIndex, ScrollableItem.Type.TYPE_ITEM_VIEW), true))
                {
                    page++;
                }
            }
            int target = itemIndex + direction * page;
            if (page == 0 || groupIndex < 0 || target < 0 || target >= manager.GetItemCount(groupIndex))
            {
                return false;
            }
            SetFocusTo(groupIndex, target);
            return true;
        }

        private void OnListFocusChanged(object sender, FocusManager.FocusChangedEventArgs e)
        {
            ScrollableItem from = FindLoadedItem(e.CurrentView);
            ScrollableItem to = FindLoadedItem(e.NextView);
            if (from == null && to == null)
            {
                return;
            }
            listEvent?.Invoke(this, new ListEventArgs
            {
                EventType = from == null ? ListEventType.ItemFocusGained : to == null ? ListEventType.ItemFocusCleared : ListEventType.ItemFocused,
                param = new int[] { from?.GroupIndex ?? ScrollableItem.NO_INDEX, from?.ItemIndex ?? ScrollableItem.NO_INDEX,
                    to?.GroupIndex ?? ScrollableItem.NO_INDEX, to?.ItemIndex ?? ScrollableItem.NO_INDEX },
                data = new object[] { from?.ItemView, to?.ItemView }
            });
        }

        /// <summary>Tells the listeners that the focused item is moved a place up (0) or down (1) in the edit mode.</summary>
        internal void NotifyItemMoved(int groupIndex, int itemIndex, int direction)
        {
            listEvent?.Invoke(this, new ListEventArgs
            {
                EventType = ListEventType.ItemMoved,
                param = new int[] { groupIndex, itemIndex, direction, itemIndex },
                data = new object[] { null, null }
            });
        }

        /// <summary>Tells the listeners that OK ended the edit mode at the item.</summary>
        internal void NotifyEditModeEnded(int groupIndex, int itemIndex)
        {
            listEvent?.Invoke(this, new ListEventArgs
            {
                EventType = ListEventType.EditModeEnded,
                param = new int[] { groupIndex, itemIndex, 0, itemIndex },
                data = new object[] { null, null }
            });
        }

        private ScrollableItem FindLoadedItem(View view)
        {
            ChildHelper children = listBasePreset?.List?.GetChildHelper();
            for (int i = 0; view != null && children != null && i < children.GetChildCount(); i++)
            {
                ScrollableItem child = children.GetChildAt(i);
                if (child.ItemType == ScrollableItem.Type.TYPE_ITEM_VIEW && child.ItemView == view)
                {
                    return child;
                }
            }
            return null;
        }
    }
}
