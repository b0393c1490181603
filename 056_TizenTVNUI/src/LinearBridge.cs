using System;

namespace Tizen.TV.NUI
{
    /// <summary>The data side of a Linear: it makes the item views and tells the widget of data changes.</summary>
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
            Right
        }

        public enum DataChangeEventType
        {
            Add, AddToHome, Clear, Insert, InsertToHome, Load, Remove, Reset, Update
        }

        public class DataChangeEventArgs : EventArgs
        {
            public DataChangeEventType EventType;
        }

        public event EventHandler<DataChangeEventArgs> DataChangeEvent;

        protected void NotifyDataChange(DataChangeEventArgs e)
        {
            DataChangeEvent?.Invoke(this, e);
        }
    }
}
