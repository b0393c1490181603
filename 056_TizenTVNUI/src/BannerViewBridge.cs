/*
 * Defines the contract a banner uses to read its data. Subclasses supply the group and item
 * counts, the item views and their normal sizes, and may override the item type, text and per-view
 * hooks, whose defaults do nothing. Data changes reach the banner only through NotifyDataChange,
 * which raises DataChangeEvent.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>The data side of a Banner: its groups and items, their views, sizes and texts, and the changes of the data.</summary>
    public abstract class BannerViewBridge
    {
        public enum DataChangeEventType
        {
            Add, Insert, Remove, Reset
        }

        public class DataChangeEventArgs : EventArgs
        {
            public DataChangeEventType ChangeType;
            /// <summary>
            /// Always four entries; parameters the caller does not pass stay 0.
            /// </summary>
            public int[] param = new int[4];
        }

        public event EventHandler<DataChangeEventArgs> DataChangeEvent;

        /// <summary>Tells the banner of a change of the data.</summary>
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
        /// Every item is type 0 and has no text unless a subclass overrides these.
        /// </summary>
        public virtual int GetItemType(int groupIndex, int itemIndex) => 0;

        public virtual string GetTextString(int groupIndex, int itemIndex) => null;

        public virtual void UpdateItem(int groupIndex, int itemIndex, View view)
        {
        }

        public virtual void UnloadItem(int groupIndex, int itemIndex, View view)
        {
        }

        public virtual void FocusChange(int groupIndex, int itemIndex, View view, bool focused, bool fromTouch)
        {
        }
    }
}
