/*
 * Declares cdecl entry points in the native logger library: an asynchronous event-log write that
 * reports an error code through a NativeCallback along with caller-supplied user data, and removal
 * of a registered callback.
 */
using System;
using System.Runtime.InteropServices;

internal static partial class Interop
{
    internal delegate void NativeCallback(Int32 errorCode, IntPtr userData);

    internal static partial class Logger
    {
        [DllImport(Libraries.Logger, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void AddEventLogAsync(string serviceName, string eventName, string category, string description,
                                             NativeCallback userCallback, IntPtr userData);

        [DllImport(Libraries.Logger, CallingConvention = CallingConvention.Cdecl)]
        public static extern void UnregisterClientCallback(NativeCallback userCallback);
    }
}
