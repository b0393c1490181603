using System;
using System.Runtime.InteropServices;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService
{
    /// <summary>
    /// Reads broadcast state that the native service publishes in a shared cache named "TVS",
    /// through one reader handle held for the life of the process.
    /// </summary>
    internal class IPCCacheUtil
    {
        private IntPtr m_ipcCache;

        [DllImport("libtvs-api-lite.so")]
        private static extern IntPtr IPCCache_CreateReader(string cacheName);

        [DllImport("libtvs-api-lite.so")]
        private static extern bool IPCCache_Destroy(IntPtr instance);

        [DllImport("libtvs-api-lite.so")]
        private static extern bool IPCCache_GetData(IntPtr instance, string name, uint tvsHandle, out IntPtr dataPtr, ref uint size);

        [DllImport("libtvs-api-lite.so")]
        private static extern bool TCFreeMemory(IntPtr dataPtr);

        internal IPCCacheUtil()
        {
            // If the native reader cannot be created the handle may be zero, and every later read
            // is passed that zero handle unchanged.
            m_ipcCache = IPCCache_CreateReader("TVS");
            Logger.Debug("IPCCache reader ready");
        }

        internal static IPCCacheUtil Instance()
        {
            // The nested holder class delays construction until the first call here, and the
            // runtime's type initialisation makes that construction happen once.
            return Nested.instance;
        }

        ~IPCCacheUtil()
        {
            // The guard stops a second destroy of the same native reader if the finalizer runs on
            // an instance whose handle was already cleared.
            if (m_ipcCache != IntPtr.Zero)
            {
                IPCCache_Destroy(m_ipcCache);
                m_ipcCache = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Get cached data matching tvsHandle(profile & subId) and reqId.
        /// </summary>
        /// <param name="tvsHandle">[in] TVS handle.</param>
        /// <param name="tvMode">[out] Cached data.</param>
        /// <returns>return true If success to get the cached data or false otherwise.</returns>
        internal bool GetData(TVSHandle tvsHandle, TvMode tvMode)
        {
            uint dataSize = 0;
            IntPtr dataHandle;
            bool rtn = true;

            Logger.Debug(String.Format("called, tvsHandle=[{0}:{1}], reqId={2}",
                tvsHandle.profileId, tvsHandle.subId, EIPCCacheRequestId.IPCCACHE_TV_MODE));

            // The fields are reset first so that a missing or unreadable entry leaves the sentinel
            // values, which the check after deserialising reads as failure.
            tvMode.antennaMode = AntennaMode.Undefined;
            tvMode.serviceMode = ServiceMode.Unknown;
            if (cacheGetData(tvsHandle, EIPCCacheRequestId.IPCCACHE_TV_MODE, out dataHandle, ref dataSize) == true)
            {
                // A success result alone is not enough, because a null pointer or a zero size
                // gives nothing to copy.
                if (dataHandle != IntPtr.Zero && dataSize != 0)
                {
                    byte[] data = new byte[dataSize];
                    // The native bytes are copied into a managed array before deserialising, so
                    // the formatter never reads native memory that is released further down.
                    Marshal.Copy(dataHandle, data, 0, (int)dataSize);
                    using (Tizen.TV.Broadcast.TVService.Core.Formatter formatter = new Tizen.TV.Broadcast.TVService.Core.Formatter())
                    {
                        formatter.SerOutputStream(data, 0, (int)dataSize);
                        formatter.Deserialize(tvMode);

                        Logger.Debug(String.Format("received tvMode[{0}-{1}]", tvMode.antennaMode, tvMode.serviceMode));
                    }

                    // Either field still holding its sentinel after deserialising means the
                    // payload did not fill the object, and the call reports false even though data
                    // arrived.
                    if (tvMode.antennaMode == AntennaMode.Undefined || tvMode.serviceMode == ServiceMode.Unknown)
                    {
                        Logger.Error(String.Format("request {0}, marshaling problem: tvMode[{1}-{2}]",
                            EIPCCacheRequestId.IPCCACHE_TV_MODE, tvMode.antennaMode, tvMode.serviceMode));
                        rtn = false;
                    }
                }
                else
                {
                    Logger.Error(String.Format("request {0}, data or size invalid!", EIPCCacheRequestId.IPCCACHE_TV_MODE));
                    rtn = false;
                }
            }
            else
            {
                Logger.Error(String.Format("request {0}, cache data not found!", EIPCCacheRequestId.IPCCACHE_TV_MODE));
                rtn = false;
            }

            // This runs on every path, including failures, so the native buffer is released
            // whatever the outcome. On failure it may get a null pointer.
            TCFreeMemory(dataHandle);

            return rtn;
        }

        /// <summary>
        /// Get cached data matching tvsHandle(profile & subId) and reqId.
        /// </summary>
        /// <param name="tvsHandle">[in] TVS handle.</param>
        /// <param name="reqId">[in] cache id for request.</param>
        /// <param name="data">[out] Cached data.</param>
        /// <returns>return true If success to get the cached data or false otherwise.</returns>
        internal bool GetData(TVSHandle tvsHandle, EIPCCacheRequestId reqId, ref bool data)
        {
            uint dataSize = 0;
            IntPtr dataHandle;
            bool rtn = true;

            Logger.Debug(String.Format("called, tvsHandle=[{0}:{1}], reqId={2}", tvsHandle.profileId, tvsHandle.subId, reqId));

            if (cacheGetData(tvsHandle, reqId, out dataHandle, ref dataSize) == true)
            {
                if (dataHandle != IntPtr.Zero && dataSize != 0)
                {
                    byte[] array = new byte[1];
                    // Only the first byte is read, whatever size the cache reports. Any nonzero
                    // byte becomes true.
                    Marshal.Copy(dataHandle, array, 0, 1);
                    data = BitConverter.ToBoolean(array, 0);
                    Logger.Debug(String.Format("received data={0}", data));
                }
                else
                {
                    Logger.Error(String.Format("request {0}, data or size invalid!", reqId));
                    rtn = false;
                }
            }
            else
            {
                Logger.Error(String.Format("request {0}, cache data not found!", reqId));
                rtn = false;
            }

            TCFreeMemory(dataHandle);

            return rtn;
        }

        /// <summary>
        /// Get cached data matching reqId.
        /// </summary>
        /// <param name="reqId">[in] cache id for request.</param>
        /// <param name="data">[out] Cached data.</param>
        /// <returns>return true If success to get the cached data or false otherwise.</returns>
        internal bool GetData(EIPCCacheRequestId reqId, ref bool data)
        {
            // This handle pairs Profile.Max with sub id 0xFFFF for entries that are not tied to a
            // particular profile or screen.
            TVSHandle tvsHandle = new TVSHandle(Profile.Max, 0xFFFF);

            return GetData(tvsHandle, reqId, ref data);
        }

        /// <summary>
        /// Get cached data matching tvsHandle(profile & subId) and reqId.
        /// </summary>
        /// <param name="tvsHandle">[in] TVS handle.</param>
        /// <param name="reqId">[in] cache id for request.</param>
        /// <param name="data">[out] Cached data.</param>
        /// <returns>return true If success to get the cached data or false otherwise.</returns>
        internal bool GetData(TVSHandle tvsHandle, EIPCCacheRequestId reqId, ref int data)
        {
            uint dataSize = 0;
            IntPtr dataHandle;
            bool rtn = true;

            Logger.Debug(String.Format("called, tvsHandle=[{0}:{1}], reqId={2}", tvsHandle.profileId, tvsHandle.subId, reqId));

            if (cacheGetData(tvsHandle, reqId, out dataHandle, ref dataSize) == true)
            {
                if (dataHandle != IntPtr.Zero && dataSize != 0)
                {
                    int[] array = new int[1];

                    // Four bytes are read as one native-endian int, so a payload shorter than four
                    // bytes would be read past its end.
                    Marshal.Copy(dataHandle, array, 0, 1);
                    data = array[0];
                    Logger.Debug(String.Format("received data={0}", data));
                }
                else
                {
                    Logger.Error(String.Format("request {0}, data or size invalid!", reqId));
                    rtn = false;
                }
            }
            else
            {
                Logger.Error(String.Format("request {0}, cache data not found!", reqId));
                rtn = false;
            }

            TCFreeMemory(dataHandle);

            return rtn;
        }

        /// <summary>
        /// Get cached data matching tvsHandle(profile & subId) and reqId.
        /// </summary>
        /// <param name="tvsHandle">[in] TVS handle.</param>
        /// <param name="reqId">[in] cache id for request.</param>
        /// <param name="reqData">[out] Cached data starting pointer.</param>
        /// <param name="reqDataSize">[out] Cached data size.</param>
        /// <returns>return true If success to get the cached data or false otherwise.</returns>
        private bool cacheGetData(TVSHandle tvsHandle, EIPCCacheRequestId reqId, out IntPtr reqData, ref uint reqDataSize)
        {
            Logger.Debug(String.Format("called, tvsHandle=[{0}:{1}] reqId={2}", tvsHandle.profileId, tvsHandle.subId, reqId));
            // The key is the fixed prefix plus the numeric value of the request id, for example
            // "TVSIPCCache_5" for id 5, so renumbering the enum changes the key.
            string req_name = "TVSIPCCache_" + reqId.ToString("D");
            // The instance id passed to native code is the handle's hash code, so the cached entry
            // is only found while that hash matches the one the writer side used.
            uint instID = (uint)(tvsHandle.GetHashCode());
            bool rtn = true;

            if (IPCCache_GetData(m_ipcCache, req_name, instID, out reqData, ref reqDataSize) == false)
            {
                Logger.Error(String.Format("reqId {0} IPCCache_GetData() failed!", reqId));
                rtn = false;
            }

            return rtn;
        }

        /// <summary>
        /// The static field lives in a nested class so that touching IPCCacheUtil for any other
        /// reason does not create the reader.
        /// </summary>
        private class Nested
        {
            internal static readonly IPCCacheUtil instance = new IPCCacheUtil();
        }
    }
}
