/*
 * Sources, numbered in order from TVPlus at 0. ISystemInfoManager.GetCurrentSourceKind returns one
 * and GetTvViewerOptionLayout takes one. HDMI4 sits at 31, before HDMI1 at 34, so numeric order is
 * not port order, and inserting a member shifts every later value.
 */
namespace VirtualRemoteControl.Core.Shared
{
    public enum SourceKind
    {
        TVPlus,
        RF,
        TVKey,
        RVU,
        STB,
        BD,
        HTS,
        HTS_STB,
        HTS_BD,
        OTT,
        HTS_OTT,
        HDMI_CEC,
        Webapp,
        PC,
        MultiView,
        Home,
        Epg,
        ChannelManager,
        PvrPlayer,
        ETC,

        /// <summary>
        /// Read by 078 under these names; no member above means the same.
        /// </summary>
        NoSignal,
        External,
        Background,
        USB,
        MBR_IP,
        MBR_INTERNET,
        MBR_TVKEY,
        MBR_TVLAUNCHER,
        MBR_ARIPLAY,
        MBR_CHROMECAST,
        MBR_EMPTY,
        HDMI4,
        HDMIARC,
        HDMIeARC,
        HDMI1,
        HDMI2,
        HDMI3,
        HDMI1_PC,
        HDMI2_PC,
        HDMI3_PC,
        HDMI4_PC,
        DTVTA,
        DTVTV,
        DTVPIP
    }
}
