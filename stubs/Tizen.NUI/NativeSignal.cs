// Stand-in for the OS UI toolkit (Tizen.NUI): a native signal of a native object, holding the callbacks connected to it.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Tizen.NUI
{
    internal static class NativeSignal
    {
        private static readonly Dictionary<(IntPtr, string), IntPtr> signals = new Dictionary<(IntPtr, string), IntPtr>();
        private static readonly Dictionary<IntPtr, List<Delegate>> callbacks = new Dictionary<IntPtr, List<Delegate>>();
        private static long last;

        /// <summary>The signal of the given name of the native object (made on first use).</summary>
        public static IntPtr Of(HandleRef owner, string name)
        {
            lock (signals)
            {
                if (!signals.TryGetValue((owner.Handle, name), out IntPtr signal))
                {
                    signal = new IntPtr(--last);
                    signals[(owner.Handle, name)] = signal;
                    callbacks[signal] = new List<Delegate>();
                }
                return signal;
            }
        }

        public static List<Delegate> Callbacks(IntPtr signal)
        {
            lock (signals)
            {
                return callbacks.TryGetValue(signal, out List<Delegate> list) ? list : new List<Delegate>();
            }
        }
    }
}
