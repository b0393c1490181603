/*
 * Wraps a native padding object through WrapNativePolicyManager. The constructor allocates it, and
 * each property forwards to a matching native getter or setter on the stored handle. Dispose
 * releases it, after which the handle from GetPaddingPtr must not be passed on.
 */
using System;

namespace Tizen.TV.FLUX.Component {
    internal class NativePadding : IDisposable {

        private IntPtr ptr;
        internal NativePadding() {
            ptr = WrapNativePolicyManager.NewPadding();
        }

        internal IntPtr GetPaddingPtr() {
            return ptr;
        }

        public void Dispose()
        {
            WrapNativePolicyManager.DestroyPadding(ptr);
        }

        internal int? Left {
            get { return WrapNativePolicyManager.GetLeftPadding(ptr); }
            set { WrapNativePolicyManager.SetLeftPadding(ptr, (int)value); }
        }

        internal int? Right {
            get { return WrapNativePolicyManager.GetRightPadding(ptr); }
            set { WrapNativePolicyManager.SetRightPadding(ptr, (int)value); }
        }

        internal int? Top {
            get { return WrapNativePolicyManager.GetTopPadding(ptr); }
            set { WrapNativePolicyManager.SetTopPadding(ptr, (int)value); }
        }

        internal int? Bottom {
            get { return WrapNativePolicyManager.GetBottomPadding(ptr); }
            set { WrapNativePolicyManager.SetBottomPadding(ptr, (int)value); }
        }

        internal int? All {
            get { return WrapNativePolicyManager.GetAllPadding(ptr); }
            // As with the per-side setters, assigning null here fails on the int cast with
            // InvalidOperationException.
            set { WrapNativePolicyManager.SetAllPadding(ptr, (int)value); }
        }
    }
}
