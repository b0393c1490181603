/*
 * Defines the contract a LinearView uses to read its data. Subclasses must supply the group and
 * item counts, the views and the normal sizes; every other member has a default that a subclass
 * may override: same size on focus, scaling on, no dividers, one item type, and hooks that do
 * nothing. Changes are pushed to the view by NotifyDataChange, which wraps the type and up to four
 * integers in DataChangeEventArgs.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The data side of a LinearView: its groups and items, the view and sizes of each item, and the changes of
    /// the data (told to the view through DataChangeEvent).
    /// </summary>
    public abstract class LinearBridge
    {
        public enum ItemVisibleChangeType
        {
            BeforeHide,
            AfterHide,
            BeforeShow,
            AfterShow
        }

        public enum GroupDividerPosition
        {
            Left,
            Right
        }

        public enum DataChangeEventType
        {
            Add, AddToHome, Clear, Insert, InsertToHome, Load, Remove, Reset, Update
        }

        /// <summary>A change of the data: its type and its parameters (group, item, ... by type).</summary>
        public class DataChangeEventArgs : EventArgs
        {
            public DataChangeEventType ChangeType;
            /// <summary>
            /// Always four entries; parameters the caller does not pass stay 0.
            /// </summary>
            public int[] param = new int[4];
        }

        public event EventHandler<DataChangeEventArgs> DataChangeEvent;

        /// <summary>Tells the view of a change of the data.</summary>
        public void NotifyDataChange(DataChangeEventType type, int param0 = 0, int param1 = 0, int param2 = 0, int param3 = 0)
        {
            DataChangeEventArgs e = new DataChangeEventArgs { ChangeType = type };
            e.param[0] = param0;
            e.param[1] = param1;
            e.param[2] = param2;
            e.param[3] = param3;
            // With no subscribers, the change is dropped.
            DataChangeEvent?.Invoke(this, e);
        }

        public abstract int GetGroupCount();

        public abstract int GetItemCount(int groupIndex);

        public abstract View GetItemView(int groupIndex, int itemIndex);

        public abstract Size GetNormalSize(int groupIndex, int itemIndex);

        /// <summary>
        /// By default an item does not grow when focused.
        /// </summary>
        public virtual Size GetFocusedSize(int groupIndex, int itemIndex) => GetNormalSize(groupIndex, itemIndex);

        public virtual int GetTotalCount()
        {
            int count = 0;
            // Calls GetGroupCount on each pass and sums every group: groups of 3 and 5 items give
            // 8, and no groups give 0.
            for (int i = 0; i < GetGroupCount(); i++)
            {
                count += GetItemCount(i);
            }
            return count;
        }

        public virtual int GetItemType(int groupIndex, int itemIndex) => 0;

        /// <summary>
        /// Matches GetItemType's default, under which every item is type 0.
        /// </summary>
        public virtual int GetItemTypeCount() => 1;

        public virtual void UpdateItem(int groupIndex, int itemIndex, View view)
        {
        }

        public virtual void UnloadItem(int groupIndex, int itemIndex, View view)
        {
        }

        public virtual void UnloadItemByViewType(int viewType, View view)
        {
        }

        public virtual void FocusChange(int groupIndex, int itemIndex, View view, bool focused, bool fromTouch)
        {
        }

        public virtual void ItemVisibleChange(int groupIndex, int itemIndex, View view, ItemVisibleChangeType type)
        {
        }

        public virtual bool IsNeedScale(int groupIndex, int itemIndex) => true;

        public virtual bool IsNeedItemDivider(int groupIndex) => false;

        public virtual bool IsNeedGroupDivider(int groupIndex) => false;

        public virtual GroupDividerPosition GetGroupDividerPosition(int groupIndex) => GroupDividerPosition.Right;

        /// <summary>
        /// By default the item's own view is used.
        /// </summary>
        public virtual View GetRemindView(int groupIndex, int itemIndex, View itemView) => itemView;

        public virtual void GetMovingArrowState(int groupIndex, int itemIndex, out bool leftShow, out bool rightShow)
        {
            // Both arrows are hidden unless a subclass overrides this.
            leftShow = false;
            rightShow = false;
        }

        public virtual void SwapGroupData(int groupIndex, int fromItemIndex, int toItemIndex)
        {
        }
    }
}
