/*
 * Wraps a native margin object through WrapNativePolicyManager. The constructor allocates the
 * object, and the four side properties read and write it through the stored handle. Dispose frees
 * it, so the handle from GetMarginPtr can be passed to other native calls only until then.
 */
using System;

namespace Tizen.TV.FLUX.Component
{
    internal class NativeMargin : IDisposable
    {
        private IntPtr ptr;

        internal NativeMargin()
        {
            ptr = WrapNativePolicyManager.NewMargin();
        }

        internal IntPtr GetMarginPtr()
        {
            return ptr;
        }

        public void Dispose()
        {
            WrapNativePolicyManager.DestroyMargin(ptr);
        }

        internal int? LeftMargin {
            get { return WrapNativePolicyManager.GetLeftMargin(ptr); }
            // The setter casts to int, so assigning null throws InvalidOperationException, and the
            // same holds for every side.
            set { WrapNativePolicyManager.SetLeftMargin(ptr, (int)value); }
        }

        internal int? RightMargin {
            get { return WrapNativePolicyManager.GetRightMargin(ptr); }
            set { WrapNativePolicyManager.SetRightMargin(ptr, (int)value); }
        }

        internal int? TopMargin {
            get { return WrapNativePolicyManager.GetTopMargin(ptr); }
            set { WrapNativePolicyManager.SetTopMargin(ptr, (int)value); }
        }

        internal int? BottomMargin {
            get { return WrapNativePolicyManager.GetBottomMargin(ptr); }
            set { WrapNativePolicyManager.SetBottomMargin(ptr, (int)value); }
        }
    }
}
