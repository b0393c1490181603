/*
 * Maps top-banner enum keys to localized strings and image paths. Many setup entries branch on one
 * condition, asked afresh on every call. If the Disclaimer singleton reports the disclaimer is not
 * agreed by default and the device has no B2B support, the account-setup variant is returned;
 * otherwise the terms-and-conditions variant is. Default, wide and right-to-left images don't
 * depend on that condition, and the caller picks which key fits the layout. Keys outside the enums
 * are logged and yield an empty string.
 */
using Tizen.TV.Application.Utility;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;


namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// class for declare resources used in the top banner area.
    /// </summary>
    public class ResourceTopBanner
    {
        /// <summary>
        /// Image types in resource dictionary.
        /// </summary>
        public enum ImageType
        {
            /// <summary>
            /// Keys accepted by Image; wide variants use 21:9 artwork, RTL variants right-to-left
            /// artwork, and every member has a case there.
            /// </summary>
            TOPBANNER_DEFAULT_BG = 0,
            TOPBANNER_SETUP_BG,
            TOPBANNER_SETUP_WIDE_BG,
            TOPBANNER_DEFAULT_WIDE_BG,
            TOPBANNER_SETUP_PORTRAIT_BG,
            TOPBANNER_SETUP_BG_RTL,
            TOPBANNER_SETUP_WIDE_BG_RTL,
            TOPBANNER_SETUP_PORTRAIT_BG_RTL,
            TOPBANNER_DEFAULT_BG_FOR_BIZ_TV
        }

        /// <summary>
        /// Text types in resource dictionary.
        /// </summary>
        public enum TextType
        {
            /// <summary>
            /// Keys accepted by Text; most setup keys have two possible strings each, depending on
            /// the disclaimer and B2B state.
            /// </summary>
            TOPBANNER_DEFAULT_TITLE = 0,
            TOPBANNER_DEFAULT_SUBTITLE,
            TOPBANNER_SETUP_TITLE,
            TOPBANNER_SETUP_SUBTITLE_MAIN,
            TOPBANNER_SETUP_SUBTITLE_OTHER_SUB_1,
            TOPBANNER_SETUP_SUBTITLE_OTHER_SUB_2,
            TOPBANNER_SETUP_SUBTITLE_FUNCTION_SUB_1,
            TOPBANNER_SETUP_SUBTITLE_FUNCTION_SUB_2,
            TOPBANNER_SETUP_SUBTITLE_FUNCTION_SUB_3,
            TOPBANNER_SETUP_BUTTON,
            TOPBANNER_SETUP_SUBTITLE2
        }

        /// <summary>
        /// text for getting each type.
        /// </summary>
        public static string Text(TextType type)
        {
            // The two default keys and TOPBANNER_SETUP_SUBTITLE_MAIN map to one string ID each;
            // the remaining setup keys check the disclaimer condition case by case.
            switch (type)
            {
                //////////////////////  TEXT  //////////////////////
                case TextType.TOPBANNER_DEFAULT_TITLE:
                    return ResourceHelper.Text("TV_SID_HOME_CBNOV_EXPLORE_FAVORITE_CONTENT_QUICKLY_EASILY");
                case TextType.TOPBANNER_DEFAULT_SUBTITLE:
                    return ResourceHelper.Text("TV_SID_HOME_CBNOV_EVERYTHING_HERE_ENJOY_MSG");
                case TextType.TOPBANNER_SETUP_TITLE:
                    // Both parts must hold for the welcome title; on a B2B device, or once the
                    // disclaimer singleton reports agreement by default, the organized-for-you
                    // title is shown instead. Example: B2B support true with disclaimer not agreed
                    // makes the second test false, so the else branch runs.
                    if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault() && !FSSystemProperty.IsB2BSupport)
                    {
                        return ResourceHelper.Text("TV_SID_HOME_CDJAN_WELCOME_START_SMART_HUB");
                    }
                    else
                    {
                        return ResourceHelper.Text("TV_SID_HOME_CBNOV_EVERYTHINGS_ORGANIZED_FOR_YOU_ABBR_IMG");
                    }
                case TextType.TOPBANNER_SETUP_SUBTITLE_MAIN:
                    return ResourceHelper.Text("TV_SID_HOME_CBDEC_WITH_SMART_HUB_YOU_CAN_DO_ABBR_IMG");
                case TextType.TOPBANNER_SETUP_SUBTITLE_OTHER_SUB_1:
                    // Same condition as the title; the info-message IDs ending _1 to _5 across
                    // these five sub keys belong to the welcome state, and the other IDs belong to
                    // the other state.
                    if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault() && !FSSystemProperty.IsB2BSupport)
                    {
                        return ResourceHelper.Text("TV_SID_HOME_CDJAN_INFO_MSG_ONE_OF_SMART_FEATURE_1");
                    }
                    else
                    {
                        return ResourceHelper.Text("TV_SID_HOME_CBOCT_ENJOY_VARIOUS_CONTETN_FROM_FAVORITE_CONTETN");
                    }
                case TextType.TOPBANNER_SETUP_SUBTITLE_OTHER_SUB_2:
                    if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault() && !FSSystemProperty.IsB2BSupport)
                    {
                        return ResourceHelper.Text("TV_SID_HOME_CDJAN_INFO_MSG_ONE_OF_SMART_FEATURE_2");
                    }
                    else
                    {
                        return ResourceHelper.Text("TV_SID_HOME_CBOCT_DISCOVER_DIFF_APPS_SUCH_AS");
                    }
                case TextType.TOPBANNER_SETUP_SUBTITLE_FUNCTION_SUB_1:
                    if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault() && !FSSystemProperty.IsB2BSupport)
                    {
                        return ResourceHelper.Text("TV_SID_HOME_CDJAN_INFO_MSG_ONE_OF_SMART_FEATURE_3");
                    }
                    else
                    {
                        return ResourceHelper.Text("TV_SID_HOME_CBOCT_DOWNLOAD_VARIOUS_APP_SUCH_AS_CONTENT_ABBR_IMG");
                    }
                case TextType.TOPBANNER_SETUP_SUBTITLE_FUNCTION_SUB_2:
                    if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault() && !FSSystemProperty.IsB2BSupport)
                    {
                        return ResourceHelper.Text("TV_SID_HOME_CDJAN_INFO_MSG_ONE_OF_SMART_FEATURE_4");
                    }
                    else
                    {
                        return ResourceHelper.Text("TV_SID_HOME_CBOCT_SEARCH_CONTROL_SCREEN_EFFORTLESS_VA");
                    }
                case TextType.TOPBANNER_SETUP_SUBTITLE_FUNCTION_SUB_3:
                    if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault() && !FSSystemProperty.IsB2BSupport)
                    {
                        return ResourceHelper.Text("TV_SID_HOME_CDJAN_INFO_MSG_ONE_OF_SMART_FEATURE_5");
                    }
                    else
                    {
                        return ResourceHelper.Text("TV_SID_HOME_CBOCT_CONNECT_MULTIPLE_DEVICES_HOME_IOT_HUB");
                    }
                // The button label follows the same condition, so it stays in step with the title
                // and subtitles chosen in the same state.
                case TextType.TOPBANNER_SETUP_BUTTON:
                    if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault() && !FSSystemProperty.IsB2BSupport)
                    {
                        return ResourceHelper.Text("SID_SETUP_NOW");
                    }
                    else
                    {
                        return ResourceHelper.Text("COM_STR_SETUP");
                    }
                // The second subtitle switches its string ID under the same condition.
                case TextType.TOPBANNER_SETUP_SUBTITLE2:
                    if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault() && !FSSystemProperty.IsB2BSupport)
                    {
                        return ResourceHelper.Text("TV_SID_ACCOUNT_CDAPR_APP_AVAIL_CHANGE_DEPENDING_ON_COUNTRY_REGION_MSG");
                    }
                    else
                    {
                        return ResourceHelper.Text("COM_TV_SID_EDEN_TERMS_AND_POLISH_SETUP");
                    }
                // Only integer values cast outside the enum reach here; the name is logged and an
                // empty string returned rather than an exception.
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
            // Images that don't depend on the condition append webp on Tizen Lite and svg
            // elsewhere, e.g. TOPBANNER_DEFAULT_BG gives home_i_banner_default.svg on a non-Lite
            // device.
            switch (type)
            {
                case ImageType.TOPBANNER_DEFAULT_BG:
                    return ResourceHelper.GetPath(@"home_i_banner_default." + ((FSSystemProperty.IsTizenLite) ? "webp" : "svg"));
                case ImageType.TOPBANNER_SETUP_BG:
                    // The account banner is always webp, while the terms banner follows the Lite
                    // rule, so one key can resolve to different extensions on the same device as
                    // the state changes.
                    if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault() && !FSSystemProperty.IsB2BSupport)
                    {
                        return ResourceHelper.GetPath(@"home_i_banner_account.webp");
                    }
                    else
                    {
                        return ResourceHelper.GetPath(@"home_i_banner_tnc." + ((FSSystemProperty.IsTizenLite) ? "webp" : "svg"));
                    }
                // The _21-9 names are the wide-layout counterparts of the default and setup
                // banners.
                case ImageType.TOPBANNER_DEFAULT_WIDE_BG:
                    return ResourceHelper.GetPath(@"home_i_banner_default_21-9." + ((FSSystemProperty.IsTizenLite) ? "webp" : "svg"));
                case ImageType.TOPBANNER_SETUP_WIDE_BG:
                    if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault() && !FSSystemProperty.IsB2BSupport)
                    {
                        return ResourceHelper.GetPath(@"home_i_banner_account_21-9.webp");
                    }
                    else
                    {
                        return ResourceHelper.GetPath(@"home_i_banner_tnc_21-9." + ((FSSystemProperty.IsTizenLite) ? "webp" : "svg"));
                    }
                case ImageType.TOPBANNER_SETUP_PORTRAIT_BG:
                    // In the terms state the portrait key returns the same home_i_banner_tnc file
                    // as TOPBANNER_SETUP_BG; only the account state has a portrait-specific file.
                    if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault() && !FSSystemProperty.IsB2BSupport)
                    {
                        return ResourceHelper.GetPath(@"home_i_banner_account_portrait.webp");
                    }
                    else
                    {
                        return ResourceHelper.GetPath(@"home_i_banner_tnc." + ((FSSystemProperty.IsTizenLite) ? "webp" : "svg"));
                    }
                // The RTL keys always return account-state artwork and never check the disclaimer
                // condition; these names are fixed webp files.
                case ImageType.TOPBANNER_SETUP_BG_RTL:
                    return ResourceHelper.GetPath(@"home_i_banner_account_rtl.webp");
                case ImageType.TOPBANNER_SETUP_WIDE_BG_RTL:
                    return ResourceHelper.GetPath(@"home_i_banner_account_rtl_21-9.webp");
                case ImageType.TOPBANNER_SETUP_PORTRAIT_BG_RTL:
                    return ResourceHelper.GetPath(@"home_i_banner_account_portrait_RTL.webp");
                // The business TV banner is one fixed webp on every device.
                case ImageType.TOPBANNER_DEFAULT_BG_FOR_BIZ_TV:
                    return ResourceHelper.GetPath(@"home_i_banner_biztv.webp");
                // Values outside the enum are logged and produce an empty path.
                default:
                    FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
                    return "";
            }
        }
    }
}
