/*
 * Bridges rating and child-lock requests to a native service over the connection given to the
 * constructor. A call creates a MarshalHelperProxy, registers the int result slot, and adds the
 * profile and sub id. It then pushes its arguments, runs by FunctionCode name and number, and
 * destroys the helper. Outputs reach the caller only when Run succeeds.
 */
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    /// <summary>
    /// Implementation of the IRatingUtil interface.
    /// </summary>
    /// <since_tizen> 5.0 </since_tizen>
    internal class RatingUtil : TVSDisposable, IRatingUtil
    {
        private TVServiceAPIConnection tvsConnection = null;
        private string interfaceName = "com.quavilor.IRatingUtil";
        private TVSHandle tvsHandle = new TVSHandle();

        /// <summary>
        /// Functions code enumeration.
        /// Not to be changed @ Native Code!
        /// </summary>
        /// <since_tizen> 5.0 </since_tizen>
        internal enum FunctionCode : int
        {
            /// <summary>
            /// Each member's name and number are both sent by Run, so the explicit values here
            /// select the remote function.
            /// </summary>
            SetUnlockedInfo = 0,
            GetTempRatingBlockedFlag = 1,
            SetTempRatingBlockedFlag = 2,
            SetTempUnblockedLevel = 3,
            GetTempUnblockedLevel = 4,
            SetUnblockedFlag18 = 5,
            SetRespondToCam = 6,
            FlagRespondToCam = 7,
            SetServiceLocked = 8,
            FlagServiceLocked = 9,
            SetTempUnblockedValsalinChildLock = 10,
            FlagTempUnblockedValsalinChildLock = 11,
            SetTempRatingBlockedByCamFlag = 12,
            GetTempRatingBlockedByCamFlag = 13,
            SetUnlockedInfoWhenFactoryMode = 14,
            SendRatingChangedFromGuide = 15,
        }

        /// <summary>
        /// Constructs an instance of the RatingUtil.
        /// </summary>
        /// <since_tizen> 5.0 </since_tizen>
        internal RatingUtil(TVServiceAPIConnection pTVSConnection, Profile profileId, ushort subId)
        {
            tvsConnection = pTVSConnection;

            tvsHandle.profileId = profileId;
            tvsHandle.subId = subId;

            tvsConnection.WaitForCreateInterface(interfaceName);

            Logger.Debug("RatingUtil -> interface ready");
        }

        /// <summary>
        /// Sends the profile id, then the sub id widened from ushort to int, right after the result
        /// slot and before any argument.
        /// </summary>
        private void _AddInterfaceProfiling(MarshalHelperProxy helper)
        {
            helper.PushIn(tvsHandle.profileId);
            helper.PushIn((int)tvsHandle.subId);
        }

        /// <summary>
        /// Checks the Valsalin temporal skipping of the child lock.
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        public unsafe int FlagTempUnblockedValsalinChildLock(ref bool childLocked)
        {
            int rtn = -1;

            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));

            _AddInterfaceProfiling(helper);
            // The caller's current childLocked is sent as an input, and the reply is read into a
            // separate bool. On success that reply replaces childLocked, so the ref parameter
            // serves as both argument and result; for example, sending true and receiving false
            // leaves it false.
            bool _childLocked = childLocked;
            bool _isRespondToCam = false;
            helper.PushIn(_childLocked);
            helper.PushOut(new ValueWrapper(&_isRespondToCam, _isRespondToCam.GetType()));
            if (helper.Run(tvsConnection, interfaceName, nameof(FunctionCode.FlagTempUnblockedValsalinChildLock), (int)FunctionCode.FlagTempUnblockedValsalinChildLock, false) == false)
            {
                Logger.Error("Fail: Run() rtn=" + rtn);
                // On failure the method returns -1, and childLocked keeps the value the caller
                // passed in.
                rtn = -1;
            }
            else
            {
                childLocked = _isRespondToCam;
                Logger.Info("Run() returned: childLocked=" + childLocked + ", rtn=" + rtn);
            }
            helper.Destroy();

            return rtn;
        }

    } /* RatingUtil */
} /* Tizen.TV.Broadcast.TVService.API.Bridges */
