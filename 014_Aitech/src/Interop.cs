/*
 * Binds the native bridge's release routine, which the Aitech wrapper uses to free native strings
 * after copying them.
 */
using System;
using System.Runtime.InteropServices;

internal static class Interop
{
     internal static class CommonBridge
    {
        public const string CommonBridgeStr = "/usr/lib/libdotnet-native-bridge.so";

        [DllImport(CommonBridgeStr, EntryPoint = "free_native_data")]
        internal static extern void free_native_data(IntPtr data);
    }
}
