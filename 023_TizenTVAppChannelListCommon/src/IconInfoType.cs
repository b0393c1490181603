namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// The icons of a programme (the "icons" of the programme JSON the TV service gives, see <see cref="ProgramInfo"/>).
    /// The numbers the service sends are in no file: these are in the order the channel manager reads them.
    /// </summary>
    public enum IconInfoType
    {
        ICON_INFO_TYPE_SAP,
        ICON_INFO_TYPE_PDC,
        ICON_INFO_TYPE_SCENE_ADVICE,
        ICON_INFO_TYPE_FAA,
        ICON_INFO_TYPE_DOLBY_VISION,
        ICON_INFO_TYPE_DOLBY_ATMOS,
        ICON_INFO_TYPE_DTS_X,
        ICON_INFO_TYPE_AUDIO_LANG,
        ICON_INFO_TYPE_CC_LANG,
        ICON_INFO_TYPE_SERVICE_INFO,
        ICON_INFO_TYPE_TELETEXT,
        ICON_INFO_TYPE_3D,
        ICON_INFO_TYPE_SUPERTEXT,
        ICON_INFO_TYPE_SECAM,
        ICON_INFO_TYPE_AC4,
        ICON_INFO_TYPE_SHORT_FORM_ONLY,
        ICON_INFO_TYPE_FOLLOWING,
        ICON_INFO_TYPE_NEW_PGM,
        ICON_INFO_TYPE_LIVE,
        ICON_INFO_TYPE_HD,
        ICON_INFO_TYPE_UHD,
        ICON_INFO_TYPE_SD,
        ICON_INFO_TYPE_ADAPTIVE,
        ICON_INFO_TYPE_3D_OFF,
        ICON_INFO_TYPE_3D_ON,
        ICON_INFO_TYPE_HELIOS_BRIDGE,
        ICON_INFO_TYPE_PARTIAL,
        ICON_INFO_TYPE_60FPS,
        ICON_INFO_TYPE_24FPS,
        ICON_INFO_TYPE_HDR,
        ICON_INFO_TYPE_HDR10_PLUS,
        ICON_INFO_TYPE_HLG,
        ICON_INFO_TYPE_SIGN_LANGUAGE,
        ICON_INFO_TYPE_DOLBY_AUDIO,
    }
}
