using System;

namespace Tizen.TV.NUI
{
    /// <summary>The data side of a Banner: it makes the item views and tells the widget of data changes.</summary>
    public abstract class BannerBridge
    {
        public enum DataChangeEventType
        {
            Add, AddAll, Insert, Load, Remove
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
