// Stand-in for the OS bundle's native handle (Tizen.Applications.SafeBundleHandle): it points back at its bundle.
using System;
using System.Runtime.InteropServices;

namespace Tizen.Applications
{
    public sealed class SafeBundleHandle : SafeHandle
    {
        internal SafeBundleHandle(Bundle bundle) : base(IntPtr.Zero, true)
        {
            Bundle = bundle;
        }

        internal Bundle Bundle { get; }

        public override bool IsInvalid => Bundle == null;

        protected override bool ReleaseHandle() => true;
    }
}
