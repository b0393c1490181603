/*
 * Declares types shared with the native IPC layer: callback delegates, the IPC message kinds, the
 * cache request ids and the native handle struct.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService
{
    internal delegate void IPCCallbackFunction(int messageid, IntPtr data);

    public delegate int SignalCallbackObject(SignalType type, Profile profile, ushort screenid, SignalData signaldata, Object userdata);

    internal enum EIPCMessageType
    {
        /// <summary>
        /// The values run from 0 to 13, and IPC_MESSAGE_MAX is 14, the count of message kinds.
        /// </summary>
        IPC_MESSAGE_SIGNAL = 0,
        IPC_MESSAGE_PIPELINE_EVENT,
        IPC_MESSAGE_DATA,
        IPC_MESSAGE_PROGRAM,
        IPC_MESSAGE_SECTION,
        IPC_MESSAGE_TEXTDATA,
        IPC_MESSAGE_DSM,
        IPC_MESSAGE_COPY_PROTECTION,
        IPC_MESSAGE_PESDATA,
        IPC_MESSAGE_EXPESDATA,
        IPC_MESSAGE_HT,
        IPC_MESSAGE_ATSC3SIGNALLING,
        IPC_MESSAGE_ATSC3MPD,
        IPC_MESSAGE_ATSC3LINKAGE,
        IPC_MESSAGE_MAX
    };

    internal enum EIPCCacheRequestId
    {
        /// <summary>
        /// Cache request ids start at 100. ICCPACHE_MAX is 104, one past
        /// IPCCACHE_CURRENT_APP_SOURCE_INFO at 103.
        /// </summary>
        IPCCACHE_TV_MODE = 100,
        IPCCACHE_ATSC3_SERVICE_CERT_WATCH_STATUS = 101,
        IPCCACHE_REFERENCE_COUNT,
        IPCCACHE_CURRENT_APP_SOURCE_INFO,
        ICCPACHE_MAX = 104
    };

    /// <summary>
    /// As a struct with no layout attribute, it marshals its fields in declaration order: a 4-byte
    /// profile id, then a 2-byte sub id.
    /// </summary>
    public struct TVSHandleNative
    {
        public uint profileId;
        public ushort subId;
    }
}
