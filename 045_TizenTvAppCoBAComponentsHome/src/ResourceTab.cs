/*
 * Maps tab-area enum keys to localized strings and image paths on demand, resolving nothing ahead
 * of time. Text turns each TextType into a string ID passed to ResourceHelper.Text. Image turns
 * each ImageType into a file name and resolves it through ResourceHelper.GetPath, or, for
 * remote-key guide art, through ResourceUtility.GetResourcePath against the quick-settings
 * package. Most image names take a webp extension on Tizen Lite and svg elsewhere, and a private
 * property picks the closed-sidebar background by resolution. Unknown keys are logged and yield an
 * empty string.
 */
using Tizen.TV.Application.Utility;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// class for declare resources used in tabs area.
    /// </summary>
    public class ResourceTab
    {
        private static readonly string FMS_PHYSICAL_RESOLUTION_WIDTH = "com.quavilor/featureconf/graphics.physical_resolution_width";

        private static int? resolutionWidth = null;

        /// <summary>
        /// Backing value for Is720P, checked alongside the system resolution when the
        /// closed-sidebar background is picked; it starts false.
        /// </summary>
        private static bool is720p = false;

        /// <summary>
        /// Package ID handed to ResourceUtility.GetResourcePath, so the remote-key guide images
        /// resolve against that package rather than through ResourceHelper.
        /// </summary>
        private static readonly string QUICKSETTING_PACKAGE_ID = "com.quavilor.tv.coba.setting";

        /// <summary>
        /// Image types in resource dictionary.
        /// </summary>
        public enum ImageType
        {
            /// <summary>
            /// Keys accepted by Image; every member has its own case there, so only values outside
            /// the enum reach the logging default.
            /// </summary>
            SIDEBAR_MEDIA_ICON = 0,
            SIDEBAR_MEDIA_SELECTED_ICON,
            MEDIA_COLOR_TABLE,
            MEDIA_LIGHTING_PORTRAIT,
            MEDIA_LIGHTING,
            LOADING_ICON,
            SIDEBAR_MENU_ICON,
            BG_ARROW_ICON,
            SETTINGS_PAD_GUIDE_BG,
            SETTINGS_PAD_GUIDE_REMOTE,
            SETTINGS_REMOTE_KEY_GUIDE_BG,
            SETTINGS_REMOTE_KEY_GUIDE_ICON_BLACK,
            SETTINGS_REMOTE_KEY_GUIDE_ICON_BLACK_ENTRY,
            SETTINGS_REMOTE_KEY_GUIDE_ICON_METAL,
            SETTINGS_REMOTE_KEY_GUIDE_ICON_WHITE,
            SETTINGS_REMOTE_KEY_GUIDE_ICON_WHITE_COMPACT,
            DUMBTV_BG,
            BG_SIDEBAR_CLOSED,
            UNFOCUSED_BG_ICON,
            TAB_ICON,
            TIZEN_LOGO
        }

        /// <summary>
        /// Text types in resource dictionary.
        /// </summary>
        public enum TextType
        {
            /// <summary>
            /// Keys accepted by Text, each mapped to exactly one string ID.
            /// </summary>
            HOME = 0,
            DISCOVER,
            LIVE,
            MENU,
            SETTINGS_PAD,SETTINGS_PAD_GUIDE,SETTINGS_REMOTE_KEY_GUIDE,SETTINGS_REMOTE_KEY_GUIDE_SC
        }

        /// <summary>
        /// text for getting each type.
        /// </summary>
        public static string Text(TextType type)
        {
            // Each case hands one fixed string ID to ResourceHelper.Text and returns its result;
            // nothing is cached, so every call looks the string up again.
            switch (type)
            {
                //////////////////////  TEXT  //////////////////////
                case TextType.HOME:
                    return ResourceHelper.Text("COM_SID_HOME_M_MAIN");
                case TextType.DISCOVER:
                    return ResourceHelper.Text("TV_SID_HOME_CDNOV_DISCOVER");
                case TextType.LIVE:
                    return ResourceHelper.Text("TV_SID_TVPLUS_CDFEB_LIVE");
                case TextType.MENU:
                    return ResourceHelper.Text("COM_SID_ACCESSIBILITY_CAFEB_MENU");
                case TextType.SETTINGS_PAD:
                    return ResourceHelper.Text("TV_SID_CONTROL_CBNOV_SETTINGS_PAD");
                case TextType.SETTINGS_PAD_GUIDE:
                    return ResourceHelper.Text("TV_SID_FREESTYLE_MIX_CCJUN_PRESS_HOLD_BUTTON_ACTIVE_MENU_DIRECTLY");
                case TextType.SETTINGS_REMOTE_KEY_GUIDE:
                    return ResourceHelper.Text("TV_SID_HOME_CCAUG_PRESS_BUTTON_LAUNCH_QUICK_SETTINGS"); //Updated as per 2023 remote conditions
                case TextType.SETTINGS_REMOTE_KEY_GUIDE_SC:
                    return ResourceHelper.Text("TV_SID_GAMEHOME_CCMAR_PRESS_HOLD_CONTROLLER_QUICK_MENU");
                // Reached only by values cast from integers outside the enum, for example
                // (TextType)99; it logs the name and returns an empty string instead of throwing,
                // so callers should treat empty as no text.
                default:
                    FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
                    return "";
            }
        }

        /// <summary>
        /// path of resource for getting each type.
        /// </summary>
        public static string Image(ImageType type)
        {
            // Most cases build the file name by appending webp on Tizen Lite and svg otherwise,
            // e.g. SIDEBAR_MENU_ICON yields home_i_icon_system_menu.webp on Lite and
            // home_i_icon_system_menu.svg elsewhere, before resolving it with
            // ResourceHelper.GetPath.
            switch (type)
            {
                case ImageType.SIDEBAR_MEDIA_ICON:
                    return ResourceHelper.GetPath(@"home_i_icon_mode_home_normal." + ((FSSystemProperty.IsTizenLite) ? "webp" : "svg"));
                case ImageType.SIDEBAR_MEDIA_SELECTED_ICON:
                    return ResourceHelper.GetPath(@"home_i_icon_mode_home_selected." + ((FSSystemProperty.IsTizenLite) ? "webp" : "svg"));
                // The color table is a JSON file, and projector devices get their own variant
                // instead of the standard table.
                case ImageType.MEDIA_COLOR_TABLE:
                    return ResourceHelper.GetPath(FSSystemProperty.IsProjector
                                                  ? @"HomeCustom_ColorTable_Freestyle.json"
                                                  : @"HomeCustom_ColorTable.json");
                case ImageType.MEDIA_LIGHTING_PORTRAIT:
                    return ResourceHelper.GetPath(@"home_i_modelighting_media_vertical.svg");
                case ImageType.MEDIA_LIGHTING:
                    return ResourceHelper.GetPath(@"home_i_modelighting_media.svg");
                // LOADING_ICON likewise resolves to a JSON file rather than an image, and does not
                // vary by device.
                case ImageType.LOADING_ICON:
                    return ResourceHelper.GetPath(@"loading_media.json");
                case ImageType.SIDEBAR_MENU_ICON:
                    return ResourceHelper.GetPath(@"home_i_icon_system_menu." + ((FSSystemProperty.IsTizenLite) ? "webp" : "svg"));
                case ImageType.BG_ARROW_ICON:
                    return ResourceHelper.GetPath(@"home_i_icon_system_bg_arrow." + ((FSSystemProperty.IsTizenLite) ? "webp" : "svg"));
                case ImageType.SETTINGS_PAD_GUIDE_BG:
                    return ResourceHelper.GetPath(@"i_keyguide_bg."+((FSSystemProperty.IsTizenLite) ? "webp" : "svg"));
                case ImageType.SETTINGS_PAD_GUIDE_REMOTE:
                    return ResourceHelper.GetPath(@"i_remote_freestyle."+((FSSystemProperty.IsTizenLite) ? "webp" : "svg"));
                // The remote-key guide entries resolve through ResourceUtility.GetResourcePath
                // with the quick-settings package ID and a path under /remotekey/, still applying
                // the Lite webp/svg rule.
                case ImageType.SETTINGS_REMOTE_KEY_GUIDE_BG:
                    return ResourceUtility.GetResourcePath(QUICKSETTING_PACKAGE_ID,@"/remotekey/i_keyguide_bg."+ ((FSSystemProperty.IsTizenLite) ? "webp":"svg"));
                case ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_BLACK:
                    return ResourceUtility.GetResourcePath(QUICKSETTING_PACKAGE_ID,@"/remotekey/i_keyguide_remote_2023_black."+ ((FSSystemProperty.IsTizenLite) ? "webp":"svg"));
                case ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_BLACK_ENTRY:
                    return ResourceUtility.GetResourcePath(QUICKSETTING_PACKAGE_ID,@"/remotekey/i_keyguide_remote_2023_black_low."+ ((FSSystemProperty.IsTizenLite) ? "webp":"svg"));
                case ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_METAL:
                    return ResourceUtility.GetResourcePath(QUICKSETTING_PACKAGE_ID,@"/remotekey/i_keyguide_remote_2023_metal."+ ((FSSystemProperty.IsTizenLite) ? "webp":"svg"));
                case ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_WHITE:
                    return ResourceUtility.GetResourcePath(QUICKSETTING_PACKAGE_ID,@"/remotekey/i_keyguide_remote_2023_white."+ ((FSSystemProperty.IsTizenLite) ? "webp":"svg"));
                case ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_WHITE_COMPACT:
                    return ResourceUtility.GetResourcePath(QUICKSETTING_PACKAGE_ID,@"/remotekey/i_keyguide_remote_2022_freestyle_monitor."+ ((FSSystemProperty.IsTizenLite) ? "webp":"svg"));
                // This entry and the other fixed-name webp entries below use the same file on
                // every device, ignoring the Tizen Lite rule.
                case ImageType.DUMBTV_BG:
                    return ResourceHelper.GetPath(@"home_i_bg_dumbtv_pattern.webp");
                // The file name depends on resolution, so it is read from
                // BG_SIDEBAR_CLOSED_RESOURCE_NAME at each call.
                case ImageType.BG_SIDEBAR_CLOSED:
                    return ResourceHelper.GetPath(BG_SIDEBAR_CLOSED_RESOURCE_NAME);
                case ImageType.UNFOCUSED_BG_ICON:
                    return ResourceHelper.GetPath(@"home_i_bg_tab_selected.webp");
                case ImageType.TAB_ICON:
                    return ResourceHelper.GetPath(@"home_i_icon_tab_live.svg");
                case ImageType.TIZEN_LOGO:
                    return ResourceHelper.GetPath(@"i_icon_logo_tizen.webp");
                // Only values outside the enum land here; the name is logged and an empty path
                // returned.
                default:
                    FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
                    return "";
            }
        }

        /// <summary>
        /// Picks the 720p file when the system reports Image720P or Is720P is true; any other
        /// resolution gets the _2k file. For example, a non-720p system with is720p still false
        /// returns home_i_bg_sidebar_home_closed_2k.webp.
        /// </summary>
        private static string BG_SIDEBAR_CLOSED_RESOURCE_NAME
        {
            get
            {
                if (FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image720P || Is720P)
                {
                    return "home_i_bg_sidebar_home_closed.webp";
                }
                else
                {
                    return "home_i_bg_sidebar_home_closed_2k.webp";
                }
            }
        }

        /// <summary>
        /// Read-only; exposes is720p, which feeds the closed-sidebar background choice.
        /// </summary>
        public static bool Is720P {
            get {
                return is720p;
            }
        }
    }
}
