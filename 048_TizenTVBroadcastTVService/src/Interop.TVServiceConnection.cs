/*
 * Wraps a native IPC connection handle from libtvs-api-lite.so: the constructor creates it, match
 * rules and synchronous or asynchronous calls pass it along with message buffer handles, and
 * Destroy releases it. Callback registration stores each delegate in a per-instance map keyed by
 * message type before handing it to native code, and removal drops it from the map before
 * unsetting it natively. Destroy and the callback methods serialize on one static lock. Match
 * rules and calls take no lock.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Types;
using System.Collections.Generic;

namespace Tizen.TV.Broadcast.TVService
{
    internal class TVServiceAPIConnection
    {
        /// <summary>
        /// Native connection handle; zero after Destroy. Among the other methods, only
        /// WaitForCreateInterface checks it before use.
        /// </summary>
        private IntPtr handle;
        private string interfaceName;
        private string objectName;
        private bool setupWithMainLoop;

        [DllImport("libtvs-api-lite.so")]
        private static extern IntPtr TCIPCConnection_Create( string signalInterfaceName, string signalObjectName, bool setupWithMainLoop );

        [DllImport("libtvs-api-lite.so")]
        private static extern void TCIPCConnection_Destroy( IntPtr handle );

        [DllImport("libtvs-api-lite.so")]
        private static extern bool TCIPCConnection_AddMatchRule( IntPtr handle, EIPCMessageType type, int messageId, Profile profileId, ushort screenId );

        [DllImport("libtvs-api-lite.so")]
        private static extern bool TCIPCConnection_RemoveMatchRule( IntPtr handle, EIPCMessageType type, int messageId, Profile profileId, ushort screenId );

        [DllImport("libtvs-api-lite.so")]
        private static extern bool TCIPCConnection_Call( IntPtr handle, string interfaceName, short functionCode, IntPtr inputDataHandle, IntPtr outputDataHandle );

        [DllImport("libtvs-api-lite.so")]
        private static extern bool TCIPCConnection_CallAsync( IntPtr handle, string interfaceName, short functionCode, IntPtr inputDataHandle );

        [DllImport("libtvs-api-lite.so")]
        private static extern bool TCIPCConnection_WaitForCreateInterface(IntPtr handle, string interfaceName );

        [DllImport("libtvs-api-lite.so")]
        private static extern void TCPIConnection_SetCallbackFunction( IntPtr handle, EIPCMessageType type, IPCCallbackFunction functionCB );

        [DllImport("libtvs-api-lite.so")]
        private static extern void TCPIConnection_UnsetCallbackFunction( IntPtr handle, EIPCMessageType type, IPCCallbackFunction functionCB );


        public TVServiceAPIConnection( String interfaceName, String objectName, bool setupWithMainLoop )
        {
            this.interfaceName = interfaceName;
            this.objectName = objectName;
            this.setupWithMainLoop = setupWithMainLoop;
            // The returned handle belongs to this instance until Destroy releases it; its value is
            // not checked here.
            handle = TCIPCConnection_Create( interfaceName, objectName, setupWithMainLoop );
        }

        public void Destroy()
        {
            // A zero handle makes Destroy return at once, so a second call does nothing.
            if (handle == IntPtr.Zero)
                return;

            // This lock is also taken by SetCallbackFunction and UnsetCallbackFunction, so
            // destroying never interleaves with a callback change on any connection.
            lock (locker)
            {
                TCIPCConnection_Destroy(handle);
                handle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// The handle's profileId and subId are passed as the native profile and screen ids;
        /// RemoveMatchRule takes the same values to undo the rule.
        /// </summary>
        public bool AddMatchRule( EIPCMessageType type, int messageId, TVSHandle tvsHandle)
        {
            return TCIPCConnection_AddMatchRule( handle, type, messageId, tvsHandle.profileId, tvsHandle.subId );
        }

        public bool RemoveMatchRule(EIPCMessageType type, int messageId, TVSHandle tvsHandle)
        {
            return TCIPCConnection_RemoveMatchRule( handle, type, messageId, tvsHandle.profileId, tvsHandle.subId );
        }

        public bool Call( String interfaceName, short functionCode, MessageBuffer inputData, MessageBuffer outputData )
        {
            // Blocks in native code, which fills outputData's buffer; the returned flag is the
            // native success result.
            return TCIPCConnection_Call( handle, interfaceName, functionCode, inputData.Handle, outputData.Handle );
        }

        public bool CallAsync( String interfaceName, short functionCode, MessageBuffer inputData )
        {
            // Sends without an output buffer, so the only result is the native flag for the send.
            return TCIPCConnection_CallAsync( handle, interfaceName, functionCode, inputData.Handle );
        }

        public bool WaitForCreateInterface( String interfaceName )
        {
            if (handle == IntPtr.Zero)
            {
                // Throws here instead of passing a zero handle to the native wait.
                throw new Exception("TVServiceConnection's handle can not be null.");
            }

            return TCIPCConnection_WaitForCreateInterface( handle, interfaceName );
        }

        //This function Only can set EIPCMessageType.IPCTYPE_HIDDEN_SIGNAL and EIPCMessageType.IPCTYPE_TV_SIGNAL
        public void SetCallbackFunction( EIPCMessageType type, IPCCallbackFunction functionCB )
        {
            lock (locker)
            {
                // The delegate is held in this connection's map because native code keeps only a function
                // pointer. Without a managed reference the collector could reclaim the delegate
                // while native code can still call it.
                registeredCallbacks[type] = functionCB;
                TCPIConnection_SetCallbackFunction( handle, type, functionCB );
            }
        }

        //This function Only can unset EIPCMessageType.IPCTYPE_HIDDEN_SIGNAL and EIPCMessageType.IPCTYPE_TV_SIGNAL
        public void UnsetCallbackFunction( EIPCMessageType type, IPCCallbackFunction functionCB )
        {
            lock (locker)
            {
                // Dictionary.Remove on a missing key does nothing, so unsetting a type that was
                // never set leaves the map unchanged. The functionCB argument stays referenced for
                // the duration of the native call below.
                registeredCallbacks.Remove(type);
                TCPIConnection_UnsetCallbackFunction( handle, type, functionCB );
            }
        }

        /// <summary>
        /// Static, so one lock is shared by every connection instance rather than one per instance.
        /// </summary>
        private static readonly object locker = new object();
        /// <summary>
        /// The map is keyed by message type and owned by each connection, so registering a
        /// type on one connection leaves the entries of other connections in place.
        /// </summary>
        private Dictionary<EIPCMessageType, IPCCallbackFunction> registeredCallbacks = new Dictionary<EIPCMessageType, IPCCallbackFunction>();
    }
}
