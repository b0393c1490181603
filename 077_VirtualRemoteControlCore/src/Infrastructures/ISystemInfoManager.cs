/*
 * Device queries and commands in one contract. It covers license, memory, region, contrast and
 * support flags, run mode, source, orientation, remote type and state strings. It also requests
 * hide, exit, pausing apps and launching TV-side screens. Three flags are passed in through
 * Initialize methods and have matching getters: skip-done, skip-tts and first launch. Other
 * members report state directly or trigger an action without returning a result.
 */
using VirtualRemoteControl.Core.Shared;

namespace VirtualRemoteControl.Core.Infrastructures
{
    public interface ISystemInfoManager
    {
        bool IsAndroidOnTizenSupport();
        RunModeKind GetRunModeKind();
        string GetLaunchRequest();
        int GetScreenId(string audioFocus);
        bool IsLicenseLiteTv();
        bool IsLiteMemory();
        bool IsLicenseTv();
        bool IsHighContrast();
        bool IsRegionKRUS();
        bool IsRegionEU();
        bool IsRegionBrazil();
        /// <summary>
        /// Only meaningful after InitializeIsValsalin has run.
        /// </summary>
        bool IsValsalin();
        void InitializeIsValsalin();
        void InitializeSkipDone(bool isSkipDone);
        void InitializeSkipTts(bool isSkipTts);
        bool GetSkipDone();
        bool GetSkipTts();
        bool IsPvrSupport();
        bool IsTVPlus(bool isSourceTV);
        bool IsTTXSupport();
        bool IsTVAccessOn();
        bool IsViewAgreement();
        bool IsSSOLogin();
        bool IsFirstLaunch();
        void InitializeFirstLaunchStatus(bool isFirstLaunch);
        void PauseAppsBeforeLaunch();
        SmartControlType GetSmartControlType();
        MoreKeyKind GetMoreKeyKind();
        RemoteControlType GetRemoteControlType();
        SourceKind GetCurrentSourceKind();
        ContentPageOrientation GetOrientation();
        void SetOrientation(ContentPageOrientation orientation);
        void RequestHide();
        void RequestExit();
        /// <summary>
        /// The channel number arrives as separate major and minor strings. Like every Launch method
        /// except LaunchTVKeyProviderMenu, it takes an is_sync flag that defaults to true when
        /// omitted.
        /// </summary>
        void LaunchTVViewerWithChannel(string major, string minor, bool is_sync = true);
        void LaunchCIMenu(bool is_sync = true);
        void LaunchPVRPlay(bool is_sync = true);
        void LaunchPVRStop(bool is_sync = true);
        void LaunchScheduleManagerScheduled(bool is_sync = true);
        void LaunchScheduleManagerRecorded(bool is_sync = true);
        void LaunchSignalInfo(bool is_sync = true);
        void LaunchEPGChannelFilter(bool is_sync = true);
        void LaunchEPGAntennaType(bool is_sync = true);
        void LaunchTVKeyProviderMenu();
        void LaunchTVKeyAntennaType(bool is_sync = true);
        void SetTVViewMoreKeyOptionTypeNumber();
        void SetTVViewMoreKeyOptionTypeOption();
        string GetFullScreenAppId();
        string GetMutiViewFocusAppId();
        /// <summary>
        /// Takes a ControlUIVisibleStatus, whose first member, BottomUIShow, is explicitly 0 and
        /// whose other members follow in order.
        /// </summary>
        void NotifyControlUIVisiableStatus(ControlUIVisibleStatus status);
        /// <summary>
        /// Reports success as a bool and hands the state text back through the out parameter.
        /// SetState takes a type string and also returns a bool.
        /// </summary>
        bool GetState(out string value);
        bool SetState(string type);
        bool IsTVKeyAppSupport();
        void CheckAovMode();
        void CheckCecHasActiveSource();
        bool IsIWBSupport();
        bool IsCecHasActiveSource();
        bool IsMhegRunning();
        bool IsPlayBackBtnSupport();
        bool CheckMhegOrHbbtv();
        bool IsSupportSecret();
        bool IsB2BSupport();
        bool IsRetailMode();
        void InitializeExitStatus(bool isExit);
        void SetLaunchStateReady();
        void RegisterPowerEventHandler();
        bool IsExternalDevices();
    }
}
