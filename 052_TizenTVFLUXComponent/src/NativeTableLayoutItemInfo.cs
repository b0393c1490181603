/*
 * Holds one cell placement for a native table layout behind a WrapNativePolicyManager handle. The
 * constructor creates it, the index and span properties forward unchanged to native getters and
 * setters, and Dispose destroys it. Nothing here checks ranges, so any int, including negative or
 * zero spans, reaches native code as given.
 */
using System;

namespace Tizen.TV.FLUX.Component {
    internal class NativeTableLayoutItemInfo : IDisposable {
        private IntPtr ptr;

        internal NativeTableLayoutItemInfo() {
            ptr = WrapNativePolicyManager.NewTableLayoutItemInfo();
        }

        internal IntPtr GetPtr() {
            return ptr;
        }

        public void Dispose()
        {
            WrapNativePolicyManager.DestroyTableLayoutItemInfo(ptr);
        }

        internal int ColumnIndex
        {
            get { return WrapNativePolicyManager.GetColumnIndex(ptr); }
            set { WrapNativePolicyManager.SetColumnIndex(ptr, value); }
        }
        internal int RowIndex
        {
            get { return WrapNativePolicyManager.GetRowIndex(ptr); }
            set { WrapNativePolicyManager.SetRowIndex(ptr, value); }
        }
        internal int ColumnSpan
        {
            get { return WrapNativePolicyManager.GetColumnSpan(ptr); }
            set { WrapNativePolicyManager.SetColumnSpan(ptr, value); }
        }
        internal int RowSpan
        {
            get { return WrapNativePolicyManager.GetRowSpan(ptr); }
            set { WrapNativePolicyManager.SetRowSpan(ptr, value); }
        }
    }
}
