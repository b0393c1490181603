/*
 * Defines named integer codes for input sources in ranges: external inputs count up from zero,
 * app-based sources from 100, and two special values sit at 200 and 201.
 */
namespace Tizen.TV.System.Source
{
    namespace EPSystemAPIEnum
    {
        public enum EPSourceType
        {
            TV,
            PC,
            HDMI1,
            HDMI2,
            DP,
            DVI,
            MAGICINFO,
            OPS,
            HDBT,
            AV,
            COMP,
            HDMI3,
            HDMI4,
            DVI2,
            AV2,
            AV3,
            COMP2,
            COMP3,
            S_VIDEO1,
            S_VIDEO2,
            S_VIDEO3,
            PC2,
            PC3,
            SCART1,
            SCART2,
            SCART3,
            DVI3,
            DUAL_VIEW_DTV,
            DUAL_VIEW_HDMI,
            DUAL_VIEW_AV,
            DUAL_VIEW_SCART,
            DUAL_VIEW_COMP,
            DUAL_VIEW_PC,
            PLAYBACK,
            ANALYSIS,
            HYBRID_TV,
            PLAYBACK_AV,
            MULTISCREEN,
            SDI1,
            SDI2,
            SDI3,
            SDI4,
            /// <summary>
            /// Equals SDI4 rather than adding a value, so HDMI5 follows as SDI4 plus one. Counting
            /// from TV at 0, SDI4 is 41, which makes HDMI5 through HDMI8 42 to 45.
            /// </summary>
            EP_LAST_EXTERNAL_SOURCE = SDI4,
            HDMI5,
            HDMI6,
            HDMI7,
            HDMI8,
            /// <summary>
            /// The explicit 100 restarts numbering, so INTERNAL_USB is 101 and SMARTVIEW_PLUS is
            /// 111.
            /// </summary>
            MAGICINFOS = 100,
            INTERNAL_USB,
            URL_LAUNCHER,
            SCREEN_MIRRORING,
            WEB_BROWSER,
            IWB,
            BT_MUSICPLAYER,
            PTP,
            URL_LAUNCHER_HTV,
            REMOTE_ACCESS,
            MULTIVIEW,
            SMARTVIEW_PLUS,
            EP_LAST_APP = SMARTVIEW_PLUS,
            ALL = 200,
            INVALID = 201
        }
    }
}
