/*
 * Static helpers that query the TV service layer and system configuration for the main-profile
 * viewer. They cover the current source and source state, AV status, resolution, lock and rating
 * states, ATSC 3.0 certificate validity, CI status and a few config flags. Each query creates a
 * short-lived control object from TVServiceAPI.Instance() inside a using block, so nothing is held
 * between calls, and many failures are logged and turned into a default value instead of being
 * thrown. The service-info and PIN queries run through FSTimeoutCall.Run with a 5000 limit and
 * write their results into captured locals that are read after the call returns. Two feature flags
 * from system_info are cached in nullable static fields after their first successful read.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.Hybridcast.TVPlus;
using Tizen.TV.Broadcast.TVService.API;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV;
using Tizen.TV.System;
using Tizen.TV.System.Config;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Broadcast.TVService;

namespace Tizen.TV.Service.ViewPlugin
{
    public static class HomeVideoUtil
    {
        /// <summary>
        /// Config keys read through FSConfigAdapter: the first two by CheckCIValid, the third by
        /// GetNoSignalWithLoadingFlag.
        /// </summary>
        public static readonly string VCONF_CI_STATUS_VALID = "db/commoninterface/ci_status_valid";
        public static readonly string VCONF_NAGSAM_STATUS_VALID = "memory/nagsam_status_valid";
        public static readonly string VCONF_NOSIGNAL_WITH_LOADING = "db/tv-viewer/replace_nosignal_with_loading";
        public static readonly UInt32 STB_AUTO_PLAY_DELAY_TIME = 2000;
        public static readonly UInt32 NO_SIGNAL_DISPLAY_DELAY_TIME = 1000;
        public const string MyContentsAppID = "com.quavilor.tv.mycontents";
        /// <summary>
        /// App IDs matched by IsUSBRelatedApp using List.Contains, so matching is exact and
        /// case-sensitive.
        /// </summary>
        static List<string> usbRelatedAppList = new List<string>{MyContentsAppID, "org.tizen.mycontent-photo-player-tv", "org.tizen.mycontent-video-player-tv"};

        /// <summary>
        /// Falls back to Source.Undefined on a non-success result or an exception, so callers cannot
        /// tell "no source" from "query failed".
        /// </summary>
        public static Source GetCurrentSource(ushort subid = 0)
        {
            try {
                // The control object is disposed before the method returns, whether or not the
                // query succeeds.
                using (new CheckDeadlock("GetCurrentSourceInfo")) {
                    using (ISourceControl sourceObj = TVServiceAPI.Instance().CreateSourceControl(Profile.Main, subid)) {
                        Source source = Source.Undefined;
                        int ret = sourceObj.GetCurrentSourceInfo(ref source);
                        FSLogger.ErrorC("GetCurrentSourceInfo(Profile Main, subID:%d1) ret: %d2, curSource: %s1", subid, ret, s1: FSLogger.GetEnumName(source));
                        if (ret == (int)Tv_Result.TV_SUCCESS) {
                            return source;
                        }
                    }
                }
            }
            catch (Exception e) {
                FSLogger.Error(e);
            }
            return Source.Undefined;
        }

        /// <summary>
        /// The feature flag is checked first, so the service query is skipped on models without
        /// insecure-channel support. The flag reads as true when its system_info lookup throws, so
        /// the query still runs in that case.
        /// </summary>
        public static bool CheckIsATSC3InsecureChannel()
        {
            if (IsInsecureChannelSupport == false) {
                return false;
            }

            if (IsATSC3CertificateInvalid()) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the current service reports the ATSC 3.0 flag and a
        /// certificate-valid value of 0. A timeout, a failed query, a missing tag or any exception
        /// all give false.
        /// </summary>
        public static bool IsATSC3CertificateInvalid()
        {
            bool result = false;

            try {
                using (ServiceData data = new ServiceData()) {
                    int ret = 0;
                    // The lambda fills ret and data, which are captured from the enclosing scope.
                    // A false return from Run is treated as a timeout, and the method returns
                    // before data is read.
                    bool isTimeout = FSTimeoutCall.Run<object>(o => {
                        using (IServiceNavigation service = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0)) {
                            CriteriaHelper criteria = new CriteriaHelper();
                            criteria.Fetch((int)ServiceDataTag.FLAG_ATSC3);
                            criteria.Fetch((int)ServiceDataTag.ATSC30_CERT_VALID);
                            ret = service.GetCurrentServiceInfo(criteria, data);
                        }
                    }, null, 5000);

                    if (!isTimeout) {
                        FSLogger.ErrorC("GetCurrentServiceData Timeout");
                        return false;
                    }

                    if (ret != (int)Tv_Result.TV_SUCCESS) {
                        FSLogger.ErrorC("Failed GetCurrentServiceInfo. ret[%d1]", ret);
                        return false;
                    }

                    if (data == null) {
                        FSLogger.ErrorC("GetCurrentServiceInfo ServiceData is null");
                        return false;
                    }

                    // Get returns a boxed object, so a tag the service did not fill comes back as
                    // null and is rejected below.
                    object flagATSC30 = data.Get(ServiceDataTag.FLAG_ATSC3);
                    object ATSC30CertValid = data.Get(ServiceDataTag.ATSC30_CERT_VALID);

                    if (flagATSC30 == null || ATSC30CertValid == null) {
                        FSLogger.ErrorC("Failed to get data");
                        return false;
                    }

                    FSLogger.DebugC("FlagATSC3_0: %s1, ATSC30CertValid: %s2", s1: flagATSC30.ToString(), s2: ATSC30CertValid.ToString());

                    // Both values are unboxed as int, and a cast exception is caught below,
                    // leaving result false. For example, flag TRUE with cert 0 gives true, while
                    // flag TRUE with cert 1 gives false.
                    bool flag30 = ((int)flagATSC30 == (int)FlagATSC3_0.TRUE);
                    bool certInvalid = ((int)ATSC30CertValid == 0);

                    result = flag30 && certInvalid;
                }
            }
            catch (Exception e) {
                FSLogger.Exception(e);
            }

            return result;
        }

        /// <summary>
        /// Uses the same timed fetch pattern as IsATSC3CertificateInvalid but requests only the
        /// LOCK tag. A timeout, failure or exception gives false.
        /// </summary>
        public static bool IsCurrentChannelLocked()
        {
            bool result = false;
            try {
                using (ServiceData data = new ServiceData()) {
                    int ret = 0;
                    bool isTimeout = FSTimeoutCall.Run<object>(o => {
                        using (IServiceNavigation service = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0)) {
                            CriteriaHelper criteria = new CriteriaHelper();
                            criteria.Fetch((int)ServiceDataTag.LOCK);
                            ret = service.GetCurrentServiceInfo(criteria, data);
                        }
                    }, null, 5000);

                    if (!isTimeout) {
                        FSLogger.ErrorC("GetCurrentServiceData Timeout");
                        return false;
                    }

                    if (ret != (int)Tv_Result.TV_SUCCESS) {
                        FSLogger.ErrorC("Failed GetCurrentServiceInfo. ret[%d1]", ret);
                        return false;
                    }

                    if (data == null) {
                        FSLogger.ErrorC("GetCurrentServiceInfo ServiceData is null");
                        return false;
                    }

                    object locked = (data != null ? data.GetLockedMode() : LockedMode.OPEN);
                    if (locked == null) {
                        FSLogger.ErrorC("Failed to get data");
                        return false;
                    }

                    // Only STREAM_LOCK counts as locked. OPEN and every other locked mode give
                    // false.
                    result = ((int)locked == (int)LockedMode.STREAM_LOCK);
                }
            }
            catch (Exception e) {
                FSLogger.Exception(e);
            }

            return result;
        }

        /// <summary>
        /// Returns the inverse of the "watching with invalid certificate" flag, and true when the
        /// query result is below TV_SUCCESS. For example, a successful read of true gives false.
        /// There is no try block, so exceptions from the control object reach the caller.
        /// </summary>
        public static bool CheckATSC3ServiceCertWatchStatus()
        {
            bool watchInvalidCert = false;
            using (IAVControl avControl = TVServiceAPI.Instance().CreateAVControl(Profile.Main, 0)) {
                if (avControl.GetATSC3ServiceCertWatchStatus(ref watchInvalidCert) < (int)Tv_Result.TV_SUCCESS) {
                    FSLogger.ErrorC("can't get the status that user watch ATSC 3.0 service with invalid certificates");
                    return true;
                }
                
                FSLogger.DebugC("watchInvalidCert: %s1", s1: watchInvalidCert ? "T" : "F");
            }
            return !watchInvalidCert;
        }

        /// <summary>
        /// Devices with no CI slots pass immediately. This includes the 0 that GetNumberOfCI
        /// returns when its read throws.
        /// </summary>
        public static bool CheckCIValid()
        {
            if (GetNumberOfCI <= 0) {
                return true;
            }

            AVStatus avStatus = GetAVStatus();

            // The GetConfigBool return values are ignored, so each flag is whatever the out
            // parameter holds.
            FSConfigAdapter.GetInstance().GetConfigBool(VCONF_CI_STATUS_VALID, out bool ciValid);
            FSConfigAdapter.GetInstance().GetConfigBool(VCONF_NAGSAM_STATUS_VALID, out bool nagsamValid);

            FSLogger.InfoC("avStatus: %s1, ciValid: %s2, nagsamValid: %s3", s1: FSLogger.GetEnumName(avStatus), s2: ciValid ? "T" : "F", s3: nagsamValid ? "T" : "F");

            // Fails only when the stream is scrambled and at least one of the two flags is false.
            // For example, SCRAMBLED with ciValid true and nagsamValid false gives false, and any
            // non-scrambled status gives true regardless of the flags.
            if (avStatus == AVStatus.SCRAMBLED && (!ciValid || !nagsamValid)) {
                FSLogger.DebugC("ci status is false and avStatus is scrambled");
                return false;
            }

            return true;
        }

        public static bool GetNoSignalWithLoadingFlag()
        {
            // Combines the read's success result with the stored value, so the method is true only
            // when the read succeeds and the value is true.
            return FSConfigAdapter.GetInstance().GetConfigBool(VCONF_NOSIGNAL_WITH_LOADING, out bool nosignalWithLoading) & nosignalWithLoading;
        }

        /// <summary>
        /// The result stays SourceState.LAST if the query does not overwrite it, because ret is
        /// only logged. With withSource set, it also reads the current source.
        /// </summary>
        public static SourceState GetSourceState(bool withSource = false)
        {
            SourceState sourceState = SourceState.LAST;
            using (new CheckTime("GetSourceState")) {
                using (ISourceControl sourceObj = TVServiceAPI.Instance().CreateSourceControl(Profile.Main, 0)) {
                    int ret = sourceObj.GetSourceState(ref sourceState);
                    FSLogger.DebugC("sourceState: %s1, ret: %d1", ret, s1: FSLogger.GetEnumName(sourceState));

                    if (withSource) {
                        Source source = Source.Undefined;
                        ret = sourceObj.GetCurrentSourceInfo(ref source);
                        FSLogger.ErrorC("ret: %d1, curSource: %s1", ret, s1: FSLogger.GetEnumName(source));
                        // TVServiceController.CurrentSource is updated only when the source query
                        // succeeds and the state was actually read as something other than LAST,
                        // so a failed read never overwrites the stored source.
                        if (ret == (int)Tv_Result.TV_SUCCESS && sourceState != SourceState.LAST) {
                            Singleton<TVServiceController>.GetInstance().CurrentSource = source;
                        }
                    }
                }
            }

            return sourceState;
        }

        /// <summary>
        /// Defaults to Resolution.NONE, and ret is only logged. The ResolutionInformation argument
        /// is created per call and discarded.
        /// </summary>
        public static Resolution GetResolutionState()
        {
            Resolution resolutionState = Resolution.NONE;
            using (new CheckTime("GetResolution")) {
                using (IAVControl avControl = TVServiceAPI.Instance().CreateAVControl(Profile.Main, 0)) {
                    int ret = avControl.GetResolution(ref resolutionState, new ResolutionInformation());
                    FSLogger.DebugC("resolution: %s1, ret: %d1", ret, s1: FSLogger.GetEnumName(resolutionState));
                }
            }
            return resolutionState;
        }

        /// <summary>
        /// Defaults to AV_UNAVAILABLE when the query leaves the value unchanged, and ret is only
        /// logged. CheckCIValid relies on this value to detect scrambling.
        /// </summary>
        public static AVStatus GetAVStatus()
        {
            AVStatus avStatus = AVStatus.AV_UNAVAILABLE;
            using (new CheckTime("GetAVStatus")) {
                using (IAVControl avControl = TVServiceAPI.Instance().CreateAVControl(Profile.Main, 0)) {
                    int ret = avControl.GetAVStatus(ref avStatus);
                    FSLogger.DebugC("avStatus: %s1, ret: %d1", ret, s1: FSLogger.GetEnumName(avStatus));
                }
            }
            return avStatus;
        }

        public static bool GetCurrentTVRatingLockedState()
        {
            bool ratingLocked = false;

            try {
                using (new CheckTime("GetRatingLockState")) {
                    using (IAVControl avControl = TVServiceAPI.Instance().CreateAVControl(Profile.Main, 0)) {
                        int ret = avControl.GetRatingLockState(ref ratingLocked);
                        FSLogger.InfoC("GetRatingLockState. ret: %d1, ratingLocked: %s1", ret, s1: ratingLocked ? "T" : "F");

                        // Resets to false on a non-success result, so a value written by a failed
                        // call is never reported as locked.
                        if (ret != (int)Tv_Result.TV_SUCCESS) {
                            FSLogger.ErrorC("GetRatingLockState failed. ret: %d1", ret);
                            ratingLocked = false;
                        }
                    }
                }

                FSLogger.DebugC("Rating Lock: %s1", s1: ratingLocked ? "locked" : "unlocked");
            }
            catch (Exception e) {
                FSLogger.Error(e);
            }

            return ratingLocked;
        }

        /// <summary>
        /// Asks the TVPlus API from HybridcastAPIFactory. A missing API or an exception reports
        /// unlocked (false).
        /// </summary>
        public static bool GetCurrentTVPlusRatingLockedState()
        {
            bool ratingLocked = false;

            try {
                using (new CheckTime("CheckTVPlusRatingLock")) {
                    ITVPlus tvPlus = HybridcastAPIFactory.GetTVPlusAPI();
                    if (tvPlus == null) {
                        FSLogger.ErrorC("Can't get TVPlus API.");
                        return false;
                    }

                    ratingLocked = tvPlus.CheckTVPlusRatingLock();
                    FSLogger.DebugC("Rating Lock: %s1", s1: ratingLocked ? "locked" : "unlocked");
                }
            }
            catch (Exception e) {
                FSLogger.Error(e);
            }

            return ratingLocked;
        }

        /// <summary>
        /// Reports whether the child-lock temporary unblock flag is set. A false return from Run is
        /// treated as a timeout and gives false, and the call's own ret is only logged.
        /// </summary>
        public static bool ChannelIsUnlockedByPIN()
        {
            bool unlocked = false;

            bool isTimeout = FSTimeoutCall.Run<object>(o => {
                using (IRatingUtil ratingUtil = TVServiceAPI.Instance().CreateRatingUtil(Profile.Main, 0)) {
                    int ret = ratingUtil.FlagTempUnblockedValsalinChildLock(ref unlocked);
                    FSLogger.InfoC("ret: %d1, unlocked: %s1", ret, s1: unlocked ? "O" : "X");
                }
            }, null, 5000);

            if (!isTimeout) {
                FSLogger.ErrorC("Timeout - FlagTempUnblockedValsalinChildLock");
                return false;
            }

            return unlocked;
        }

        /// <summary>
        /// Low- and mid-performance models get longer delays: Quick 500 vs 300, Default 1500 vs
        /// 1200, and Normal or any other value 1200 vs 1000. For example, a mid-performance model
        /// with Default returns 1500.
        /// </summary>
        public static UInt32 GetAutoPlayTimerForTV()
        {
            switch (CurrentState.AutoPlayTimeForTV) {
                case CurrentState.AutoPlayType.Quick:
                    return (UInt32)(VPGUIDef.LOW_PERF_MODEL || VPGUIDef.MID_PERF_MODEL ? 500 : 300);
                case CurrentState.AutoPlayType.Default:
                    return (UInt32)(VPGUIDef.LOW_PERF_MODEL || VPGUIDef.MID_PERF_MODEL ? 1500 : 1200);
                case CurrentState.AutoPlayType.Normal:
                default:
                    return (UInt32)(VPGUIDef.LOW_PERF_MODEL || VPGUIDef.MID_PERF_MODEL ? 1200 : 1000);
            }
        }

        /// <summary>
        /// Compares the managed ID of the calling thread with CurrentState.MainThreadId.
        /// </summary>
        public static bool IsMainThread()
        {
            return CurrentState.MainThreadId == Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// The GetConfigBool result is ignored, and the returned value is whatever the out
        /// parameter holds. The same holds for IsParentalLockEnabled.
        /// </summary>
        public static bool IsChannelLockEnabled()
        {
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.PARENTAL_CH_ENABLED, out bool chLockEnabled);
            return chLockEnabled;
        }

        public static bool IsParentalLockEnabled()
        {
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.PARENTAL_PM_ENABLED, out bool pmLockEnabled);
            return pmLockEnabled;
        }

        /// <summary>
        /// Full screen means the selected UUID is non-empty and matches the full-screen UUID by
        /// ordinal comparison. For example, both values empty gives false.
        /// </summary>
        public static bool IsCurrentFullScreen()
        {
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.TVP_CURRENT_SELECT_UUID, out string curFullUuid);
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.TVP_FULLSCREEN, out string fullScreenUuid);

            return (!string.IsNullOrEmpty(curFullUuid) && string.Equals(curFullUuid, fullScreenUuid));
        }

        /// <summary>
        /// Lazily reads the CI slot count and caches it in numOfCI. An exception returns 0 without
        /// caching, so the next access tries the read again.
        /// </summary>
        public static int GetNumberOfCI
        {
            get {
                if (!numOfCI.HasValue) {
                    try {
                        int retNOfCI = system_info.GetCustomInt("com.quavilor/featureconf/product.num_of_ci");
                        FSLogger.DebugC("[num_of_ci|%d1]", retNOfCI);
                        numOfCI = retNOfCI;
                    }
                    catch (Exception e) {
                        FSLogger.ErrorC("Exception:[NumberOfHdmi] - %s1", s1: e.Message);
                        return 0;
                    }
                }
                return numOfCI.Value;
            }
        }
        static int? numOfCI = null;

        /// <summary>
        /// Cached like GetNumberOfCI, but an exception returns true without caching, so support is
        /// assumed until a read succeeds.
        /// </summary>
        public static bool IsInsecureChannelSupport {
            get {
                if (!isInsecureChannelSupport.HasValue) {
                    try {
                        bool retInsecureChannelSupport = system_info.GetCustomBoolean("com.quavilor/featureconf/tvviewer.insecure_channel_support");
                        FSLogger.DebugC("[insecure_channel_support|%s1]", s1: retInsecureChannelSupport ? "T" : "F");
                        isInsecureChannelSupport = retInsecureChannelSupport;
                    }
                    catch (Exception e) {
                        FSLogger.ErrorC("Exception:[IsInsecureChannelSupport] - %s1", s1: e.Message);
                        return true;
                    }
                }
                return isInsecureChannelSupport.Value;
            }
        }
        static bool? isInsecureChannelSupport = null;

        /// <summary>
        /// Only a stored value of 1 means muted. Any other value or an exception gives false.
        /// </summary>
        public static bool IsMuteAutoPlaySound()
        {
            try {
                Vconf.GetInt("db/home/mute_autoplay_sound", out int ret);
                return (ret == 1);
            }
            catch (Exception e) {
                FSLogger.ErrorC(e.Message);
                return false;
            }
        }

        public static string GetRecentAppID()
        {
            return Vconf.GetString("memory/eden/recent_app_id");
        }

        /// <summary>
        /// A null or unknown ID gives false, since the list holds only the three fixed IDs.
        /// </summary>
        public static bool IsUSBRelatedApp(string appId)
        {
            return usbRelatedAppList.Contains(appId);
        }

        /// <summary>
        /// Builds a bundle with the fixed type "SelectKPI" and the three given values, then sends
        /// it through IPCManager with bpID as the target argument. The keys are fixed and distinct,
        /// so the dictionary initializer cannot hit a duplicate key.
        /// </summary>
        public static void SendSelectKPI(string bpID, string id, string clickType, string focusTime)
        {
            Dictionary<string, string> bundle = new Dictionary<string, string> {
                {"type", "SelectKPI" },
                {"compID", id },
                {"clickType", clickType },
                {"focusTime", focusTime }
            };
            FSLogger.DebugC("compID: %s1", s1: id);
            FSLogger.DebugC("clickType: %s1", s1: clickType);
            FSLogger.DebugC("focusTime: %s1", s1: focusTime);
            Singleton<IPCManager>.GetInstance().SendCommonEvent(bundle, bpID);
        }
    }
}
