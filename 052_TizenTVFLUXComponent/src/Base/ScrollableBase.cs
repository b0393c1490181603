using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX.Component.ScrollableBaseInternal;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The base of the scrollable lists: items given by a bridge, placed by a layout manager, their views
    /// reused as they scroll in and out, and scrolled to keep the focused one shown as the arrow keys move the focus.</summary>
    public class ScrollableBase : Component
    {
        public enum ListEventType
        {
            ItemInserted,
            ItemDeleted
        }

        public class ListEventArgs : EventArgs
        {
            public ListEventType EventType { get; set; }

            /// <summary>The group, the item, the count of items and a spare value of the event.</summary>
            public int[] param { get; set; }
        }

        private readonly ChildHelper childHelper;
        private readonly RecycledViewPool recyclerPool = new RecycledViewPool();
        private readonly Recycler recycler;
        private readonly ScrollableInfo info = new ScrollableInfo();
        private readonly ItemManager itemManager;
        private ScrollableLayoutManager layoutManager;
        private BindableBridge bridge;

        public ScrollableBase()
        {
            childHelper = new ChildHelper(this);
            recycler = new Recycler(this, childHelper, recyclerPool);
            itemManager = new ItemManager(childHelper, recycler, recyclerPool);
        }

        /// <summary>A list made from the preset registered under a key.</summary>
        public ScrollableBase(string preset) : base(preset)
        {
            childHelper = new ChildHelper(this);
            recycler = new Recycler(this, childHelper, recyclerPool);
            itemManager = new ItemManager(childHelper, recycler, recyclerPool);
        }

        /// <summary>Raised for the list's events (items inserted, deleted).</summary>
        public event EventHandler<ListEventArgs> ListEvent;

        /// <summary>Raised when the OK key is pressed on an item.</summary>
        internal event EventHandler<ScrollableItem> ItemExecuted;

        /// <summary>Whether the focus goes round from the last item to the first.</summary>
        public bool LoopEnabled { get; set; }

        /// <summary>The title of the shown group kept at the top of the list (none unless set).</summary>
        internal AttachedGroupTitle AttachedTitle { get; set; }

        /// <summary>The motion type of the sub titles.</summary>
        public string SubtitleMotionType { get; set; }

        /// <summary>Whether items have a selected state besides focused.</summary>
        public bool StateSelectEnabled { get; set; }

        /// <summary>Whether the focused item can be moved in the list.</summary>
        public bool EditModeEnabled
        {
            get => itemManager.EditModeEnabled;
            set => itemManager.EditModeEnabled = value;
        }

        /// <summary>Whether pressing an item starts the edit mode.</summary>
        public bool AutoEditModeEnabled { get; set; }

        /// <summary>Whether a touch outside the list ends the edit mode.</summary>
        public bool AutoTouchEditModeExit { get; set; }

        /// <summary>The gap between the item being moved and the others, in units.</summary>
        public int EditItemGap { get; set; }

        /// <summary>The gap between the edit indicators, in units.</summary>
        public int EditIndicatorGap { get; set; }

        /// <summary>The properties of the first (up or left) edit arrow.</summary>
        public Dictionary<string, object> EditArrow1PropertyMap { get; set; }

        /// <summary>The properties of the second (down or right) edit arrow.</summary>
        public Dictionary<string, object> EditArrow2PropertyMap { get; set; }

        /// <summary>The first and last item of the range of a group that can be edited (-1: from the first, to the last).</summary>
        internal int EditableGroupIndex { get; private set; } = ScrollableItem.NO_INDEX;

        internal int EditableFirstItemIndex { get; private set; } = ScrollableItem.NO_INDEX;

        internal int EditableLastItemIndex { get; private set; } = ScrollableItem.NO_INDEX;

        internal Component EditArrowUp { get; private set; }

        internal Component EditArrowDown { get; private set; }

        /// <summary>The items of the list (with no bridge set, a plain <see cref="BindableBridge"/> shows them); a
        /// collection that tells its changes has its inserted and removed items shown as they change.</summary>
        internal IList ItemsSource
        {
            get => itemsSource;
            set
            {
                if (itemsSource is INotifyCollectionChanged oldCollection)
                {
                    oldCollection.CollectionChanged -= OnItemsSourceChanged;
                }
                itemsSource = value;
                if (itemsSource is INotifyCollectionChanged newCollection)
                {
                    newCollection.CollectionChanged += OnItemsSourceChanged;
                }
                if (bridge == null)
                {
                    SetBridge(new BindableBridge());
                }
                else
                {
                    itemManager.OnItemReset(this, layoutManager, 0, 0, 0, 0, false);
                }
            }
        }

        /// <summary>Makes the items' views (a template selector picks by the view type).</summary>
        internal DataTemplate ItemTemplate { get; set; }

        private IList itemsSource;

        private void OnItemsSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    NotifyItemRangeInserted(0, e.NewStartingIndex, e.NewItems?.Count ?? 0);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    NotifyItemRangeRemoved(0, e.OldStartingIndex, e.OldItems?.Count ?? 0);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    NotifyItemRangeChanged(0, e.NewStartingIndex, e.NewItems?.Count ?? 0);
                    break;
                case NotifyCollectionChangedAction.Move:
                    // The items are laid out again, and the focus on the moved item goes with it.
                    bool focusMoved = itemManager.FocusedItem?.ItemView?.HasFocus() == true && itemManager.FocusedItem.ItemIndex == e.OldStartingIndex;
                    itemManager.OnItemReset(this, layoutManager, 0, 0, 0, 0, false);
                    if (focusMoved)
                    {
                        SetFocusTo(0, e.NewStartingIndex);
                    }
                    break;
                default:
                    itemManager.OnItemReset(this, layoutManager, 0, 0, 0, 0, false);
                    break;
            }
        }

        /// <summary>Gives the list its data and lays it out.</summary>
        public void SetBridge(BindableBridge bridge)
        {
            if (this.bridge != null)
            {
                this.bridge.Owner = null;
            }
            this.bridge = bridge;
            if (bridge != null)
            {
                bridge.Owner = this;
            }
            itemManager.OnItemReset(this, layoutManager, 0, 0, 0, 0, false);
        }

        internal BindableBridge GetBridge()
        {
            return bridge;
        }

        internal void SetLayoutManager(ScrollableLayoutManager manager)
        {
            layoutManager = manager;
            layoutManager?.Attach(this, childHelper, recycler, info);
            UpdateLayout();
        }

        internal ScrollableLayoutManager GetLayoutManager()
        {
            return layoutManager;
        }

        internal ScrollableInfo GetScrollableInfo()
        {
            return info;
        }

        internal ChildHelper GetChildHelper()
        {
            return childHelper;
        }

        internal void NotifyListEvent(ListEventArgs e)
        {
            ListEvent?.Invoke(this, e);
        }

        /// <summary>Items of a group were inserted in the data.</summary>
        internal bool NotifyItemRangeInserted(int groupIndex, int itemIndex, int itemCount)
        {
            return itemManager.OnItemRangeInserted(this, layoutManager, groupIndex, itemIndex, itemCount, true);
        }

        /// <summary>Items of a group were removed from the data.</summary>
        internal bool NotifyItemRangeRemoved(int groupIndex, int itemIndex, int itemCount)
        {
            return itemManager.OnItemRangeRemoved(this, layoutManager, info, groupIndex, itemIndex, itemCount, true);
        }

        /// <summary>Items of a group changed in the data: their views are bound again.</summary>
        internal bool NotifyItemRangeChanged(int groupIndex, int itemIndex, int itemCount)
        {
            return itemManager.OnItemRangeChanged(this, groupIndex, itemIndex, itemCount);
        }

        /// <summary>Gives the focus to an item, scrolling the list to it when it is not loaded.</summary>
        internal void SetFocusTo(int groupIndex, int itemIndex)
        {
            info.SetFocusedIndex(groupIndex, itemIndex);
            Component view = itemManager.GetLoadedItemView(groupIndex, itemIndex, layoutManager?.GetItemCount(groupIndex) ?? 0);
            if (view == null && layoutManager != null)
            {
                layoutManager.ScrollToPositionWithOffset(groupIndex, itemIndex, 0);
                view = itemManager.GetLoadedItemView(groupIndex, itemIndex, layoutManager.GetItemCount(groupIndex));
            }
            if (view != null)
            {
                itemManager.FocusedItem = itemManager.GetItem(groupIndex, itemIndex, ScrollableItem.Type.TYPE_ITEM_VIEW);
                FocusManager.Instance.SetCurrentFocusView(view);
            }
        }

        /// <summary>Sets the range of a group's items that can be edited (a negative first index: from the first; -1
        /// as the last: to the last).</summary>
        public void SetEditableRange(int groupIndex, int itemIndex1, int itemIndex2)
        {
            EditableGroupIndex = groupIndex;
            EditableFirstItemIndex = itemIndex1 < 0 ? 0 : itemIndex1;
            EditableLastItemIndex = itemIndex2;
        }

        /// <summary>Sets the arrows shown beside the item being moved.</summary>
        public void SetEditArrow(Component editArrowUp, Component editArrowDown)
        {
            EditArrowUp = editArrowUp;
            EditArrowDown = editArrowDown;
        }

        /// <summary>Ends the edit mode; the items are laid out again from the data.</summary>
        public void EditModeExit(bool submit)
        {
            if (!EditModeEnabled)
            {
                return;
            }
            EditModeEnabled = false;
            EditArrowUp?.Hide();
            EditArrowDown?.Hide();
            UpdateLayout();
        }

        public override void UpdateLayout()
        {
            base.UpdateLayout();
            if (layoutManager == null)
            {
                return;
            }
            layoutManager.OnLayoutChildren(recycler);
            childHelper.RemoveAndRecycleScraps(recycler);
        }

        /// <summary>The list whose items this is (null when it stands alone).</summary>
        private ListBase OwnerList()
        {
            View owner = GetParent() as View;
            while (owner != null && !(owner is ListBase))
            {
                owner = owner.GetParent() as View;
            }
            return owner as ListBase;
        }

        /// <summary>An arrow key moves the focus to the item the layout manager finds that way, scrolling it into
        /// view; at the list's end the items bounce back. The OK key ends the edit mode (EditModeEnded), else picks the
        /// focused item unless the owner list's app handlers, which go before the list's own, consume it (its release
        /// then goes on to them).</summary>
        internal override bool OnKeyEvent(object sender, View.KeyEventArgs e)
        {
            LinearLayoutManager manager = layoutManager as LinearLayoutManager;
            if (manager == null || e?.Key == null || e.Key.State != Key.StateType.Down)
            {
                return base.OnKeyEvent(sender, e);
            }
            string name = e.Key.KeyPressedName;
            if (name == "Return")
            {
                ScrollableItem executed = manager.GetFocusedItem();
                if (executed?.ItemView == null || !executed.ItemView.HasFocus())
                {
                    return false;
                }
                if (EditModeEnabled)
                {
                    // In the edit mode OK ends the edit at the focused item, and the list's handlers hear the key.
                    OwnerList()?.NotifyEditModeEnded(executed.GroupIndex, executed.ItemIndex);
                    return false;
                }
                if (OwnerList()?.RaiseAppKeyEvent(e) == true)
                {
                    executed.ItemView.returnPressed = false;
                    return true;
                }
                ItemExecuted?.Invoke(this, executed);
                return true;
            }
            if (name != "Left" && name != "Right" && name != "Up" && name != "Down")
            {
                return base.OnKeyEvent(sender, e);
            }
            ScrollableItem focused = manager.GetFocusedItem();
            if (focused == null)
            {
                return false;
            }
            if (EditModeEnabled && ScrollableUtil.IsScrollable(manager, ScrollableUtil.GetFocusDirection(name)))
            {
                // In the edit mode an arrow along the list (Up/Down, Left/Right on a horizontal one) moves the focused
                // item a place within the editable range: the owner's listeners (ItemMoved) or the bridge
                // (OnItemMoved) move its data, the two places show it, and the focus goes with it.
                bool forward = name == "Down" || name == "Right";
                int to = focused.ItemIndex + (forward ? 1 : -1);
                if (to >= EditableFirstItemIndex && (EditableLastItemIndex < 0 || to <= EditableLastItemIndex) && to < (bridge?.GetItemCount(focused.GroupIndex) ?? 0))
                {
                    OwnerList()?.NotifyItemMoved(focused.GroupIndex, focused.ItemIndex, forward ? 1 : 0);
                    bridge?.OnItemMoved(focused.GroupIndex, focused.ItemIndex, to);
                    NotifyItemRangeChanged(focused.GroupIndex, Math.Min(focused.ItemIndex, to), 2);
                    SetFocusTo(focused.GroupIndex, to);
                }
                return true;
            }
            ScrollableItem next = manager.FindNextFocusableItem(focused, e.Key);
            if (next == null)
            {
                // At the end of the list the items bounce back (and the focus moves on when the list's owner lets it);
                // across the list the focus may leave it.
                View.FocusDirection direction = ScrollableUtil.GetFocusDirection(name);
                if (!ScrollableUtil.IsScrollable(manager, direction))
                {
                    return false;
                }
                manager.PlayBounceBackMotion(direction);
                if (OwnerList()?.BounceBackWithFocusMovementEnabled ?? false)
                {
                    return false;
                }
                // Else the list's app handlers still hear the key it cannot use (e.g. to focus a button below it).
                OwnerList()?.RaiseAppKeyEvent(e);
                return true;
            }
            manager.MoveFocus(focused, next, recycler);
            itemManager.FocusedItem = next;
            info.SetFocusedIndex(next.GroupIndex, next.ItemIndex);
            if (next.ItemView != null)
            {
                FocusManager.Instance.SetCurrentFocusView(next.ItemView);
            }
            return true;
        }
    }
}
