/*
 * Client-side bridge for tuner queries. Each call packs a return slot, the object's profile and
 * sub id, and its own arguments into a MarshalHelperProxy. It runs the helper against the named
 * remote interface with a numeric function code and returns the status, forcing -1 when the run
 * fails.
 */
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    class TunerControl : TVSDisposable, ITunerControl
    {
        /// <summary>
        /// Codes are the members' positions counted from zero, so GetAntennaConnectionStatus sends
        /// 13; inserting or reordering members changes the code of every later member.
        /// </summary>
        internal enum FunctionCode
        {
            GetSignalStrength,
            GetSignalQuality,
            GetSNR,
            ResetMFT,
            TuneForMFT,
            SaveForMFT,
            GetTunerOffsetForMFT,
            GetBER,
            GetSignalKind,
            GetTunerIndex,
            GetTuneSignalState,
            CheckTunerSignalState,
            GetTunerAntennaStatus,
            GetAntennaConnectionStatus
        }

        /// <summary>
        /// Static, so all instances share the connection passed to the most recent constructor.
        /// </summary>
        private static TVServiceAPIConnection tvsConnection;
        private readonly string interfaceName = "com.quavilor.ITunerControl";
        private TVSHandle tvsHandle = new TVSHandle();

        internal TunerControl(TVServiceAPIConnection pTVSConnection, Profile profileId, ushort subId)
        {
            tvsHandle.profileId = profileId;
            tvsHandle.subId = subId;
            tvsConnection = pTVSConnection;
            tvsConnection.WaitForCreateInterface(interfaceName);
            Logger.Debug("VideoControl -> interface ready");
        }

        /// <summary>
        /// Pushes the profile, then the sub id widened to int; it is called after the return slot
        /// and before the method's own arguments.
        /// </summary>
        private void _AddInterfaceProfiling(MarshalHelperProxy helper)
        {
            helper.PushIn(tvsHandle.profileId);
            helper.PushIn((int)tvsHandle.subId);
        }

        public unsafe int GetAntennaConnectionStatus(ref HashSet<AntennaConnectionStatus> connectionStatus)
        {
            int ret = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            int* rtn = &ret;
            helper.PushOut(new ValueWrapper(rtn, ret.GetType()));
            _AddInterfaceProfiling(helper);

            // The caller's set object is passed as the out argument itself, so anything Run writes
            // goes into that object; the ref variable itself is not reassigned here.
            helper.PushOut(connectionStatus);

            if (false == helper.Run(tvsConnection, interfaceName, "GetAntennaConnectionStatus", (int)FunctionCode.GetAntennaConnectionStatus))
            {
                Logger.Error("Fail: Run() rtn=" + ret);
                ret = -1;
            }
            else
            {
                Logger.Info("Run(): connectionStatus=" + connectionStatus + " returned: rtn=" + ret);
            }

            helper.Destroy();

            return ret;
        }
    }
}
