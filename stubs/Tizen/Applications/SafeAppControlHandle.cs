// Stand-in for the OS app control's native handle (Tizen.Applications.SafeAppControlHandle): a C string of the app id.
using System;
using System.Runtime.InteropServices;

namespace Tizen.Applications
{
    public sealed class SafeAppControlHandle : SafeHandle
    {
        public SafeAppControlHandle() : base(IntPtr.Zero, true)
        {
        }

        public override bool IsInvalid => handle == IntPtr.Zero;

        /// <summary>The app control the handle belongs to (its operation and extra data).</summary>
        internal AppControl Control { get; set; }

        internal void SetText(string text)
        {
            ReleaseHandle();
            SetHandle(text == null ? IntPtr.Zero : Marshal.StringToHGlobalAnsi(text));
        }

        protected override bool ReleaseHandle()
        {
            if (handle != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(handle);
            }
            handle = IntPtr.Zero;
            return true;
        }
    }
}
