/*
 * Calls a native subscribe function with a managed callback and records the signal id it reports.
 * Each overload converts the callback to a function pointer and allocates a pointer-sized buffer
 * for the id. It reads the id only when the call returns 0, then frees the buffer. The overloads
 * differ only in callback type.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.System.Manager
{
    internal class SubscribeHelper
    {
        public delegate int Subscriber(IntPtr handler, IntPtr user_data, IntPtr signal_id);

        /// <summary>
        /// Starts at -1 and changes only when a subscribe call returns 0.
        /// </summary>
        private long signalId;

        public SubscribeHelper()
        {
            signalId = -1;
        }

        public unsafe void Subscribe(SubscribeHelper.Subscriber subscriber, UsbDeviceSignalIdCb handler, IntPtr user_data)
        {
            Logger.Info("Entered subscribe");
            IntPtr signalptr = Marshal.AllocHGlobal(sizeof(IntPtr));
            // Only a function pointer reaches native code, so the caller must keep the delegate
            // referenced, or the garbage collector may reclaim it while it is still registered.
            int ret = subscriber.Invoke(UsbDevice.DelegateToPtr(handler), user_data, signalptr);
            if (ret == 0)
            {
                // Only the buffer's first four bytes are read as the id.
                signalId = Marshal.ReadInt32(signalptr);
            }
            Marshal.FreeHGlobal(signalptr);
            Logger.Info("Subscribed with signal id: " + signalId);
        }

        public unsafe void Subscribe(SubscribeHelper.Subscriber subscriber, StorageMountPathChangedCb handler, IntPtr user_data)
        {
            Logger.Info("Entered subscribe");
            IntPtr signalptr = Marshal.AllocHGlobal(sizeof(IntPtr));
            int ret = subscriber.Invoke(UsbDevice.DelegateToPtr(handler), user_data, signalptr);
            if (ret == 0)
            {
                signalId = Marshal.ReadInt32(signalptr);
            }
            Marshal.FreeHGlobal(signalptr);
            Logger.Info("Subscribed with signal id: " + signalId);
        }

        public unsafe void Subscribe(SubscribeHelper.Subscriber subscriber, StorageFstypeChangedCb handler, IntPtr user_data)
        {
            Logger.Info("Entered subscribe");
            IntPtr signalptr = Marshal.AllocHGlobal(sizeof(IntPtr));
            int ret = subscriber.Invoke(UsbDevice.DelegateToPtr(handler), user_data, signalptr);
            if (ret == 0)
            {
                signalId = Marshal.ReadInt32(signalptr);
            }
            Marshal.FreeHGlobal(signalptr);
            Logger.Info("Subscribed with signal id: " + signalId);
        }
    }
}
