/*
 * Supplies fixed names and icon paths for the TV Plus service. The launcher icon properties pick
 * an image set by display resolution each time they are read, so no value is cached.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static class CommonResourceService
    {
        public const string SERVICETAG_TVPLUS = "TVPlus";

        public const string TVPLUS_SOURCE_ICON = "/icons/Source/source_icon_device_quavilortvplus.png";
        /// <summary>
        /// Returns the 4K focused image when FSSystemProperty.Resolution is Image4K, and the 2K
        /// image for any other resolution.
        /// </summary>
        public static string TVPLUS_LAUNCHER_FOCUSED_ICON
        {
            get
            {
                if (FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image4K)
                {
                    return "/icons/Eden/eden_i_icon_tvplus_f_4K.png";
                }
                else
                {
                    return "/icons/Eden/eden_i_icon_tvplus_f_2K.png";
                }
            }
        }

        public static string TVPLUS_LAUNCHER_UNFOCUSED_ICON
        {
            get
            {
                if (FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image4K)
                {
                    return "/icons/Eden/eden_i_icon_tvplus_n_4K.png";
                }
                else
                {
                    return "/icons/Eden/eden_i_icon_tvplus_n_2K.png";
                }
            }
        }
    }
}
