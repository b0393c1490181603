using Tizen.Applications;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// The channel list's images, each a PNG named after its Resources value in the app's
    /// resource folder (file names no file gives)
    /// </summary>
    public static class CLResourceUtility
    {
        public enum Resources
        {
            None,
            ChannelDefaultIcon,
            ChannelDefaultTVPlusIcon,
            IconCheck,
            IconDropdownArrow,
            IconDropdownArrowRTL,
            IconDynamicAdded,
            IconDynamicDeleted,
            IconFavorite,
            IconInsecureChannel,
            IconLock,
            IconRecording,
            IconScrambled,
            IconTimeShift,
            // The channel manager's (003) pictures:
            ArrowGreenIcon,
            BlankLock,
            ComponentResourcesDirectory,
            DEFAULT_LOCK,
            IMAGE_CH_BOTTOM_POP_TV_2X_PNG,
            IMG_PROGRAM_3D,
            IMG_PROGRAM_3D_OFF,
            IMG_PROGRAM_3D_ON,
            IMG_PROGRAM_AC4,
            IMG_PROGRAM_ADAPTIVE,
            IMG_PROGRAM_ADVISORY,
            IMG_PROGRAM_AUDIO_DESCRIPTION,
            IMG_PROGRAM_AUDIO_LANGUAGE,
            IMG_PROGRAM_CLOSED_CAPTION,
            IMG_PROGRAM_DOLBY_ATMOS,
            IMG_PROGRAM_DOLBY_AUDIO,
            IMG_PROGRAM_DOLBY_VISION,
            IMG_PROGRAM_DTS_X,
            IMG_PROGRAM_FOLLOWING,
            IMG_PROGRAM_FPS24,
            IMG_PROGRAM_FPS60,
            IMG_PROGRAM_HD,
            IMG_PROGRAM_HDR,
            IMG_PROGRAM_HDR10_PLUS,
            IMG_PROGRAM_HELIOS_BRIDGE,
            IMG_PROGRAM_HLG,
            IMG_PROGRAM_LIVE,
            IMG_PROGRAM_NEW,
            IMG_PROGRAM_NEXTGEN_TV,
            IMG_PROGRAM_PARTIAL,
            IMG_PROGRAM_PDC,
            IMG_PROGRAM_SAP,
            IMG_PROGRAM_SD,
            IMG_PROGRAM_SECAM,
            IMG_PROGRAM_SHORT_FORM,
            IMG_PROGRAM_SIGN_LANGUAGE,
            IMG_PROGRAM_SUPERTEXT,
            IMG_PROGRAM_TELETEXT,
            IMG_PROGRAM_UHD,
            IMG_PROGRAM_VIRTUAL,
            NUM49_CHANNEL_ICON_ANTENNA,
            NUM50_CHANNEL_ICON_WEB,
            TickMarkOutline,
            Unique_cm_message_4_line_bg,
            Unique_cm_message_4_line_bg_dim,
            ic_arrow_down,
            ic_arrow_up,
            icon_plus_small,
            NDALIA_THEME_STYLE,
        }

        /// <summary>
        /// The app's resource folder: the running app's, else (before the app object exists, as in Main) res/ beside
        /// the program's bin/ folder, where the package keeps it.
        /// </summary>
        private static string ResourceFolder =>
            Tizen.Applications.Application.Current?.DirectoryInfo.Resource
            ?? global::System.IO.Path.GetFullPath(global::System.IO.Path.Combine(global::System.AppContext.BaseDirectory, "..", "res")) + "/";

        public static string GetResourcePath(Resources resource)
        {
            if (resource == Resources.None)
            {
                return null;
            }
            return ResourceFolder + "images/" + resource + ".png";
        }

        /// <summary>
        /// An icon shared by the channel list apps, in the common folder of the resources
        /// </summary>
        public static string GetCommonIcons(Resources resource)
        {
            if (resource == Resources.None)
            {
                return null;
            }
            return ResourceFolder + "images/common/" + resource + ".png";
        }
    }
}
