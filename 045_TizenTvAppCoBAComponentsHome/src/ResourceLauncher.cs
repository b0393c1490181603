/*
 * Maps launcher TextType and ImageType values to localized strings and to image paths in the home
 * package, both through ResourceHelper. Values outside the enums are logged and yield an empty
 * string.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class ResourceLauncher
    {
        public enum TextType
        {
            EDIT_TOOLTIP,
            EDIT_GUIDE_MSG,
            LOGIN_TITLE,
            AppAvailMsg
        }

        public enum ImageType
        {
            LAUNCHER_EDIT_ICON,
            LOGIN,
            LOGIN_RTL
        }

        /// <summary>
        /// Each case forwards a fixed string ID to ResourceHelper.Text, and a null return from a
        /// failed lookup passes through unchanged.
        /// </summary>
        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.EDIT_TOOLTIP:
                    return ResourceHelper.Text("TV_SID_HOME_CBAUG_LIST_EIDT");
                case TextType.EDIT_GUIDE_MSG:
                    return ResourceHelper.Text("TV_SID_HOME_CEFEB_CHOOSE_AN_ITEM_TO_EDIT");
                case TextType.LOGIN_TITLE:
                    return ResourceHelper.Text("TV_SID_HOME_CDMAR_SIGN_IN_FIND_FAVORITE_APPS");
                case TextType.AppAvailMsg:
                    return ResourceHelper.Text("TV_SID_ACCOUNT_CDAPR_APP_AVAIL_CHANGE_DEPENDING_ON_COUNTRY_REGION_MSG");
                default:
                    FSLogger.DebugC("Wrong type !!! : %s", FSLogger.GetEnumName(type));
                    return "";
            }
        }

        public static string Image(ImageType type)
        {
            switch (type)
            {
                case ImageType.LAUNCHER_EDIT_ICON:
                    // Only the edit icon varies by platform: webp on Tizen Lite and svg elsewhere.
                    return ResourceHelper.GetPath("home_i_icon_app_edit." + (FSSystemProperty.IsTizenLite ? "webp" : "svg"));
                // The login tiles are webp on every platform. LOGIN_RTL selects a separate file,
                // and this method does not check the layout direction.
                case ImageType.LOGIN:
                    return ResourceHelper.GetPath("home_i_icon_dumbtv_tile.webp");
                case ImageType.LOGIN_RTL:
                    return ResourceHelper.GetPath("home_i_icon_dumbtv_tile_RTL.webp");
                default:
                    FSLogger.DebugC("Wrong type !!! : %s", FSLogger.GetEnumName(type));
                    return "";
            }
        }
    }
}
