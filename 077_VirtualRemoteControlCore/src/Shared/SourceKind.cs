namespace VirtualRemoteControl.Core.Shared
{
    /// <summary>
    /// Input or context the pads are chosen for. ETC covers everything not listed.
    /// </summary>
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
        ETC
    }
}
