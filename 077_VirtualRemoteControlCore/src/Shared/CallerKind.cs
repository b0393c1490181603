/*
 * Caller kinds, with None at 0, passed to INavigation.SwitchTo and saved through IUserStorage with
 * category, layout and item.
 */
namespace VirtualRemoteControl.Core.Shared
{
    public enum CallerKind
    {
        None,
        Test,
        CTX_EPG,
        CTX_PVR,
        CTX_CH,
        CTX_WEB,
        CTX_FULL,
        TVVIEWER,
        MBR,
        HDMI_CEC,
        App,
    };
}
