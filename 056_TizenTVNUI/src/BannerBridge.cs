using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>The data side of a BannerView: its items, their views and sizes, and the changes of the data.</summary>
    public abstract class BannerBridge
    {
        public enum DataChangeEventType
        {
            Add, AddAll, Insert, Load, Remove
        }

        public class DataChangeEventArgs : EventArgs
        {
            public DataChangeEventType ChangeType;
            public int[] param = new int[4];
            public object data;
        }

        public event EventHandler<DataChangeEventArgs> DataChangeEvent;

        /// <summary>Tells the banner view of a change of the data.</summary>
        public void NotifyDataChange(DataChangeEventType type, int param0 = 0, int param1 = 0, object data = null)
        {
            DataChangeEventArgs e = new DataChangeEventArgs { ChangeType = type, data = data };
            e.param[0] = param0;
            e.param[1] = param1;
            DataChangeEvent?.Invoke(this, e);
        }

        public abstract int GetCount();

        public abstract View GetItemView(int index);

        public abstract Size GetNormalSize(int index);

        public virtual void UpdateItem(int index, View view)
        {
        }

        public virtual void UnloadItem(int index, View view)
        {
        }

        public virtual void FocusChange(int index, View view, bool focused)
        {
        }
    }
}
