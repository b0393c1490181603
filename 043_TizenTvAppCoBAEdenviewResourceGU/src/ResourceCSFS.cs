/*
 * Turns each TextType value into localized text for the TV's current menu language. Text reads the
 * language setting, makes sure the satellite resource assembly for that culture is loaded, maps
 * the kind to a resource key and asks the text resource manager for that key in that culture.
 * LoadTextResourceByCultureInfo keeps a static list of cultures it has loaded so each assembly is
 * loaded at most once after a success. Globals supplies the resource file name and the package
 * base path, which is looked up once and then cached.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using Tizen.TV.Service.CoBA.Common;
using Vconf = Tizen.TV.System.Vconf;
using Tizen.TV.Application.Utility;
using System.Text;
using System.Globalization;
using System.Collections.Concurrent;
using System.Resources;
using Tizen.Tv.App.CoBA.Text.CSFS;
using System.Runtime.Loader;

namespace Tizen.Tv.App.CoBA.Edenview.ResourceGUI
{
    /// <summary>
    /// All members are static; the only state shared between calls is the list of loaded cultures.
    /// </summary>
    public sealed class ResourceTts
    {
        /// <summary>
        /// Holds the .NET culture names whose resource assembly loaded; a name is added only after
        /// a load succeeds, so a failed culture is tried again on the next call.
        /// </summary>
        private static List<string> dllCultures = new List<string>();

        /// <summary>
        /// Every member needs a case in Text; a member without one is logged as an error and looked
        /// up under the fallback key instead.
        /// </summary>
        public enum TextType
        {
            Disable,
            Item,
            OneItem,
            MixOf,
            MixItems,
            QuickSetting,
            EditMode,
            EnterMoveModeByAddToHome,
            EnterMoveModeByMove,
            MoveStateHead,
            MoveStateEnd,
            MoveState,
            MoveCanceled,
            MoveCompleted,
            DeviceCount,
            Season,
            Episode,
            MoveToTop,
            Button,
            OnNow,
            Sponsored,
            DownLoadingContent,
            NumberOfSeason,
            NumberOfSeasons,
            NumberOfEpisode,
            NumberOfEpisodes,
            MoreOption,
            MoreOptionWithExclamation,
            SideBar,
            Move,
            OnNowPreviewNotSupportedOnRecording,
            AvailableOn,
            RemoteKeyGuide,
            RemoteKeyGuideForSM,
            HomePreparingTryAgain,
            Status,
            Close,
            MLEDMultiHDMI,
            MLEDMultiviewMSG,
            IMDbRating,
            HDR10Plus,
            EditListPressHoldSelectButton,
            TV_UI_Media_Content_Cannot_Be_Switched,
            DST_LIST_PAGE,
            DST_LIST_PAGE_NO,
            TXT_UD_01_MENU,
            TXT_CATEGORIES_D,
            TXT_UD_090,
            TXT_POSITION_D_D,
            SETTINGS_REMOTE_KEY_GUIDE_SC,
            GUIDE_POPUP_MSG_CSFS_ASK_AND_ANSWER,
            APPS_SIDE_VIEW_TITLE,
            INCLUDED,
            FOCUS,
            LIST,
        }

        /// <summary>
        /// Returns the localized string, or null when the lookup throws or the key is not found.
        /// The language setting is read on every call, so a menu language change takes effect on
        /// the next call without any reset.
        /// </summary>
        public static string Text(TextType type)
        {
            string culturesName = Vconf.GetString("db/menu_widget/language");
            // A missing or empty setting falls back to en_US.utf8, so both locale conversions
            // always receive a Tizen locale string.
            if (string.IsNullOrEmpty(culturesName)) culturesName = "en_US.utf8";

            CultureInfo cul = LanguageUtil.ConvertTizenLocaleToCultureInfo(culturesName);

            // Loading must come before the lookup below so the assembly for this culture is
            // already in the default load context when the resource manager searches for it.
            LoadTextResourceByCultureInfo(culturesName);

            FSLogger.DebugC("ETextType : %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(type));

            string label = null;
            switch (type)
            {
                case TextType.Disable: label = "TV_SID_DISABLED"; break;
                case TextType.Item: label = "COM_ITEM"; break;
                case TextType.OneItem: label = "COM_SID_1_ITEM"; break;
                case TextType.MixOf: label = "COM_TV_SID_MIX_OF"; break;
                case TextType.MixItems: label = "COM_TV_SID_MIX_ITEMS"; break;
                case TextType.QuickSetting: label = "TV_SID_EDEN_QUICK_SETTINGS"; break;
                case TextType.EditMode: label = "TV_SID_EDIT_MODE_VG"; break;
                case TextType.EnterMoveModeByAddToHome: label = "TV_SID_HOME_MIX_CBAUG_ADDED_HOME_SCREEN_PRESS_BUTTON"; break;
                case TextType.EnterMoveModeByMove: label = "TV_SID_HOME_MIX_CBAUG_MOVE_USING_LR_BUTTON_MSG"; break;
                case TextType.MoveStateHead: label = "TV_SID_HOME_MIX_CBAUG_NOW_BEGINNING_LIST"; break;
                case TextType.MoveStateEnd: label = "TV_SID_HOME_MIX_CBAUG_NOW_AT_END_OF_LIST"; break;
                case TextType.MoveState: label = "TV_SID_EDEN_MIX_NOW_BETWEEN_MSG"; break;
                case TextType.MoveCanceled: label = "TV_SID_EDEN_MOVE_CANCELED"; break;
                case TextType.MoveCompleted: label = "TV_SID_EDEN_MOVE_COMPLETED"; break;
                case TextType.DeviceCount: label = "TV_SID_MIX_MIX_DEVICES"; break;
                case TextType.Season: label = "COM_MIX_SEASON"; break;
                case TextType.Episode: label = "COM_MIX_EPISODES"; break;
                case TextType.Button: label = "COM_TV_SID_BUTTON"; break;
                case TextType.OnNow: label = "TV_SID_EDEN_ON_NOW"; break;
                case TextType.MoveToTop: label = "TV_SID_EDEN_MOVE_TO_TOP"; break;
                case TextType.Sponsored: label = "TV_SID_AD_AGENT_SPONSORED"; break;
                case TextType.DownLoadingContent: label = "COM_DOWNLOADING_CONTENT"; break;
                case TextType.NumberOfSeason: label = "TV_SID_EDEN_MIX_CAMAR_SEASON"; break;
                case TextType.NumberOfSeasons: label = "COM_TV_SID_UB_MIX_SEASONS"; break;
                case TextType.NumberOfEpisode: label = "TV_SID_EDEN_MIX_CAMAR_EPISODE"; break;
                case TextType.NumberOfEpisodes: label = "TV_SID_EDEN_MIX_CAMAR_EPISODES"; break;
                case TextType.MoreOption: label = "TV_SID_HOME_CBSEP_PRESS_DOWN_FOR_MORE_OPTIONS"; break;
                case TextType.MoreOptionWithExclamation: label = "TV_SID_AMBIENT_CAOCT_PRESS_UP_VIEW_INFO"; break;
                case TextType.SideBar: label = "TV_SID_HOME_CBAUG_SIDE_BAR"; break;
                case TextType.Move: label = "COM_SID_MOVE"; break;
                case TextType.OnNowPreviewNotSupportedOnRecording: label = "TV_SID_HOME_CBOCT_ON_NOW_CONTENT_PREVIES_NOT_SUPPORTED"; break;
                case TextType.AvailableOn: label = "TV_SID_UB_AVAILABLE_ON"; break;
                case TextType.RemoteKeyGuide: label = "TV_SID_HOME_CCAUG_PRESS_BUTTON_LAUNCH_QUICK_SETTINGS"; break;
                case TextType.RemoteKeyGuideForSM: label = "TV_SID_GAMEHOME_CCMAR_PRESS_HOLD_CONTROLLER_QUICK_MENU_ABBR_IMG"; break;
                case TextType.HomePreparingTryAgain: label = "TV_SID_HOME_CCDEC_PREPARING_TRY_AGAIN_LATER"; break;
                case TextType.Status: label = "COM_SID_STATUS"; break;
                case TextType.Close: label = "COM_SID_CLOSE"; break;

                case TextType.MLEDMultiHDMI: label = "TV_SID_MLED_CANOV_MULTI_HDMI"; break;
                case TextType.MLEDMultiviewMSG: label = "TV_SID_MLED_CBDEC_EXTERNAL_INPUT_HDMI_MULTIVIEW_MSG"; break;

                case TextType.HDR10Plus: label = "TV_SID_SEARCH_CBJUL_HDR10_PLUS"; break;
                case TextType.IMDbRating: label = "TV_SID_HOME_CDJUL_IMDB_RATING"; break;

                case TextType.EditListPressHoldSelectButton: label = "TV_SID_HOME_CCJAN_EDIT_LIST_PRESS_HOLD_SELECT_BUTTON"; break;
                // The keys of these kinds are their names (no file gives another).
                case TextType.TV_UI_Media_Content_Cannot_Be_Switched:
                case TextType.DST_LIST_PAGE:
                case TextType.DST_LIST_PAGE_NO:
                case TextType.TXT_UD_01_MENU:
                case TextType.TXT_CATEGORIES_D:
                case TextType.TXT_UD_090:
                case TextType.TXT_POSITION_D_D:
                case TextType.SETTINGS_REMOTE_KEY_GUIDE_SC:
                case TextType.GUIDE_POPUP_MSG_CSFS_ASK_AND_ANSWER:
                case TextType.APPS_SIDE_VIEW_TITLE:
                case TextType.INCLUDED:
                case TextType.FOCUS:
                case TextType.LIST: label = type.ToString(); break;
                // Reached for values with no case, such as an integer cast to TextType outside the
                // enum's range; the lookup still runs with the fallback key.
                default:
                    FSLogger.ErrorC("Wrong type !!! : %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(type));
                    label = "SID_UNDEFINED_MALEID";
                    break;
            }

            string text = null;
            try
            {
                // If cul is null, ResourceManager.GetString uses the current UI culture instead; a
                // key missing from this culture and its fallbacks gives null rather than an
                // exception.
                text = Tizen.Tv.App.CoBA.Text.CSFS.Resources.ResourceManager.GetString(label, cul);
                FSLogger.DebugC(" %s1 - %s2 : %s3", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, (cul != null ? cul.ToString() : null), label, text);
            }
            catch (Exception e)
            {
                // Any lookup failure is logged and swallowed, so the caller sees null and must
                // handle it.
                FSLogger.Exception(e);
            }

            return text;
        }
        /// <summary>
        /// Builds the assembly path from the package base path and the .NET culture name; if the
        /// conversion yields "fr-FR", the file read is
        /// &lt;base&gt;/bin/fr-FR/TextResourceCSFS.resources.dll. Errors never reach the caller;
        /// they are logged and Text continues with the lookup.
        /// </summary>
        private static void LoadTextResourceByCultureInfo(string menuLanguage)
        {
            try
            {
                string dllCulture = LanguageUtil.ConvertTizenLocaleToDotnetLocale(menuLanguage);

                // The check compares exact culture strings, so only an identical converted name
                // counts as already loaded.
                if (dllCultures.Contains(dllCulture))
                {
                    FSLogger.DebugC("[%s1] resource already loaded", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, dllCulture);
                    return;
                }

                // If BASE_PATH is null, string concatenation treats it as empty and the path
                // becomes "/bin/<culture>/".
                string path = Globals.BASE_PATH + "/bin/" + dllCulture + "/";
                FSLogger.DebugC("Load dll path : %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, path);
                // A missing or unreadable file makes this call throw; control goes to the catch,
                // the culture is not recorded, and the next call for the same language tries
                // again.
                Assembly dll = AssemblyLoadContext.Default.LoadFromAssemblyPath(path + Globals.TEXT_RESOURCE_LOCAL_DLL);

                if (dll == null)
                {
                    FSLogger.ErrorC("Failed LoadFromAssemblyPath");
                    return;
                }

                FSLogger.ErrorC(dll.FullName);
                // Recording the culture only here keeps the list limited to assemblies that
                // actually loaded.
                dllCultures.Add(dllCulture);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }
    }
    /// <summary>
    /// Holds the package id, the resource assembly file name and the lazily resolved install path
    /// used to build resource paths.
    /// </summary>
    static class Globals
    {
        public static readonly string PACKAGE_ID = "com.quavilor.tv.csfs";
        public static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceCSFS.resources.dll";

        /// <summary>
        /// Stays null until BASE_PATH is first read.
        /// </summary>
        private static string basePath = null;

        public static string BASE_PATH
        {
            get
            {
                // The package manager is queried on the first read; if it returns null, nothing is
                // cached and the query repeats on every later read.
                if (basePath == null)
                {
                    basePath = PackageManagerAgent.GetInstance().Path(PACKAGE_ID);
                    FSLogger.DebugC("[%s1] Base Path : [%s2]", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, PACKAGE_ID, basePath);
                }

                return basePath;
            }
        }
    }
}
