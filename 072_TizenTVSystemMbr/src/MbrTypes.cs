using System;

namespace Tizen.TV.System.Mbr
{
    // The numbers of these enums are the MBR service's own. Only a few are given by a file of the project (noted at
    // the member); the others follow in the order the callers name them, and the README lists them as not known.

    /// <summary>
    /// An activity's slot in MBR. -2 is the invalid index (060 compares its SourceMbrActivityIndex with it by number).
    /// </summary>
    public enum MbrActivityIndex
    {
        InvalidActivityIndex = -2,
        // Not given by any file: placed past the known indexes (-2, -1 current, 0-7 slots).
        SOURCE_MBR = 8,
    }

    /// <summary>
    /// The mode of an activity. 0 and 2 are given by 060, which reads this number as its SourceMbrActivityMode
    /// (STB = 0, BD, HTSOut, HTSIn, STBHTS, BDHTS, OTT, OTTHTS, GAME, GAMEHTS = 9).
    /// </summary>
    public enum MbrActivityMode
    {
        STB = 0,
        HTSOut = 2,
        // Not given by any file: placed past the known modes (0-9).
        ACTIVITYMODE_FIRST = 10,
        DIRECT_SETTING,
        DVD,
        AUDIO_SYSTEM,
        EXTERNAL_SPEAKER_1,
        FULLSCREEN_IN,
        FULLSCREENIN_BUT_LIMITED_NORMAL,
        PIP,
        ANYNET_POPUP,
        NORMAL_SCREENPOP,
        ALWAYS_NORMAL_SCREENPOP,
        MULTIVIEW,
        APPLET,
        IP,
        INTERNET,
        TVKEYAPP,
        TVLAUNCHER,
        AIRPLAY,
        CHROMECAST,
        EMPTY,
        ActivityModeTV,
        ActivityModeOneSTB,
        ActivityModeCustomRf_DP,
        ActivityModeOneSTBG,
        ActivityModeTvStb,
        ActivityModeStbOut,
        ActivityModeCustomIr_PD,
        ActivityModeCustomRf_PD,
    }

    /// <summary>
    /// The kind of a device in an activity (not given by any file).
    /// </summary>
    public enum MbrDeviceType
    {
        TV,
        AudioSystem,
        InvalidDeviceType,
    }

    /// <summary>
    /// A key of the MBR key table; callers pass the number they got from MBR (no member is named).
    /// </summary>
    public enum MbrKeyIndex
    {
    }

    /// <summary>
    /// How a device of an activity was set up; passed to <see cref="Mbr.SetActivity"/> (no member is named).
    /// </summary>
    public enum MBRSettingType
    {
    }

    /// <summary>
    /// Which events <see cref="Mbr.RegisterEventCallback"/> delivers (not given by any file; 060 passes 1).
    /// </summary>
    public enum ReceiveType
    {
        SystemEvents,
        ExceptAppEvents,
        AllEvents,
    }

    /// <summary>
    /// The "ModifyType" of an activity-changed event (not given by any file; in the order of 060's MbrStateEvent).
    /// </summary>
    public enum ActivityModifyType
    {
        MODIFY_ADD,
        MODIFY_DELETE,
        MODIFY_MODIFY,
        MODIFY_OPTICAL_ADD,
        MODIFY_OPTICAL_DELETE,
        MODIFY_UPDATED_CODESET,
    }

    /// <summary>
    /// The "EventType" of an MBR event (not given by any file).
    /// </summary>
    public enum MbrEventMessage
    {
        MBR_EVENT_ACTIVITY_CHANGED,
        MBR_EVENT_OPTICAL_ADD,
        MBR_EVENT_OPTICAL_DELETE,
        MBR_EVENT_LASTSTB_STATE_CHANGED,
        MBR_EVENT_CURRENTSTB_STATE_CHANGED,
    }

    /// <summary>
    /// Called by MBR with the user data given at registration and the event as JSON
    /// ("EventType", "ModifyType", "SourceType", "OldSourceType").
    /// </summary>
    public delegate void MBREventCallBack(IntPtr userData, string eventData);
}
