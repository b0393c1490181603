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
            NDALIA_THEME_STYLE,
        }

        public static string GetResourcePath(Resources resource)
        {
            if (resource == Resources.None)
            {
                return null;
            }
            return Tizen.Applications.Application.Current?.DirectoryInfo.Resource + "images/" + resource + ".png";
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
            return Tizen.Applications.Application.Current.DirectoryInfo.Resource + "images/common/" + resource + ".png";
        }
    }
}
