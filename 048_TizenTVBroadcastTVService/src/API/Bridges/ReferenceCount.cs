using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Types;
using System.Diagnostics;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    /// <summary>
    /// Implementation of the IReferenceCount interface.
    /// </summary>
    /// <since_tizen> 5.0 </since_tizen>
    internal class ReferenceCount : TVSDisposable, IReferenceCount
    {
        /// <summary>
        /// Captured in the constructor; the process handle is disposed right after reading Id.
        /// </summary>
        private int processId;
        private TVServiceAPIConnection tvsConnection = null;
        private string interfaceName = "com.quavilor.IReferenceCount";
        private TVSHandle tvsHandle = new TVSHandle();

        /// <summary>
        /// Functions code enumeration.
        /// Not to be changed @ Native Code!
        /// </summary>
        /// <since_tizen> 5.0 </since_tizen>
        internal enum FunctionCode : int
        {
            /// <summary>
            /// Codes skip from 9 to 16; values must stay equal to the native codes, not be
            /// renumbered.
            /// </summary>
            IncreaseCount = 0,
            DecreaseCount = 1,
            ClearReferenceCount = 2,
            AddReferenceCount = 3,
            ReleaseReferenceCount = 4,
            AddReferenceCountReady = 5,
            ReleaseReferenceCountReady = 6,
            GetReferenceCount = 7,
            GetReferenceCountReady = 8,
            GetReferenceCountHelp = 9,
            AddReferenceCountReady2 = 16,
            ReleaseReferenceCountReady2 = 17,
        }

        /// <summary>
        /// Constructs an instance of the ReferenceCount.
        /// </summary>
        /// <since_tizen> 5.0 </since_tizen>
        internal ReferenceCount(TVServiceAPIConnection pTVSConnection, Profile profileId, ushort subId)
        {
            tvsHandle.profileId = profileId;
            tvsHandle.subId = subId;
            tvsConnection = pTVSConnection;

            tvsConnection.WaitForCreateInterface(interfaceName);
            Logger.Debug("ReferenceCount -> interface ready");

            using (Process myProcess = Process.GetCurrentProcess())
            {
                processId = myProcess.Id;
            }
        }

        private void _AddInterfaceProfiling(MarshalHelperProxy helper)
        {
            helper.PushIn(tvsHandle.profileId);
            helper.PushIn((int)tvsHandle.subId);
        }

        /// <summary>
        /// Retrieves the count indicating how many applications are watching TV.
        /// </summary>
        /// <since_tizen> 5.0 </since_tizen>
        public unsafe int GetReferenceCount(ref int value)
        {
            /* check ipc cache */
            bool val = false;
            // The cache holds only a bool, so only a false entry (no watchers) is answered from
            // it; a true entry goes to the service for the real count.
            if (IPCCacheUtil.Instance().GetData(tvsHandle, EIPCCacheRequestId.IPCCACHE_REFERENCE_COUNT, ref val) == true && val == false)
            {
                value = val ? 1 : 0;
                Logger.Info("IPCCacheUtil returned: value=" + value);
                // A cache hit returns 1 as the result code without IPC, while the service path
                // returns whatever the service gave, so callers see different codes by path.
                return 1;
            }

            int rtn = -1;

            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));

            _AddInterfaceProfiling(helper);
            int _value = 0;
            helper.PushOut(new ValueWrapper(&_value, _value.GetType()));
            // The IPC path runs on a cache miss or a true entry and reports the full count from the service.
            if (helper.Run(tvsConnection, interfaceName, nameof(FunctionCode.GetReferenceCount), (int)FunctionCode.GetReferenceCount, false) == false)
            {
                Logger.Error("Fail: Run() rtn=" + rtn);
                rtn = -1;
            }
            else
            {
                value = _value;
                Logger.Info("Run() returned: value=" + value + ", rtn=" + rtn);
            }
            helper.Destroy();

            return rtn;
        }
    } /* ReferenceCount */
} /* Tizen.TV.Broadcast.TVService.API.Bridges */
