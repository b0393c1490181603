/*
 * Holds a native table layout's column and row counts behind a WrapNativePolicyManager handle. The
 * constructor creates it, the properties pass values straight to native getters and setters, and
 * Dispose destroys it, ending the handle's use.
 */
using System;

namespace Tizen.TV.FLUX.Component {
    internal class NativeTableLayoutInfo : IDisposable {

        private IntPtr ptr;

        internal NativeTableLayoutInfo() {
            ptr = WrapNativePolicyManager.NewTableLayoutInfo();
        }

        internal IntPtr GetPtr() {
            return ptr;
        }

        public void Dispose()
        {
            WrapNativePolicyManager.DestroyTableLayoutInfo(ptr);
        }

        internal int ColumnCount
        {
            get { return WrapNativePolicyManager.GetColumnCount(ptr); }
            set { WrapNativePolicyManager.SetColumnCount(ptr, value); }
        }
        internal int RowCount
        {
            get { return WrapNativePolicyManager.GetRowCount(ptr); }
            set { WrapNativePolicyManager.SetRowCount(ptr, value); }
        }
    }
}
