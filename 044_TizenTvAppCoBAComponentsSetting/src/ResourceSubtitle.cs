/*
 * Produces localized text and JSON preview payloads for a quick-settings subtitle option. Each
 * Data overload accepts one UIType: the two-argument form handles only Off, and the three-argument
 * form handles only MultiLanguage by delegating to MultiLanguageData. MultiLanguageData adds a
 * hearing-impaired suffix and icon when subtitleHohMode is set. Any other combination logs the
 * enum name and returns an empty string instead of JSON.
 */
using System.Text.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// 퀵설정 자막 UI String을 가지고 있는 Class
    /// </summary>
    public sealed class ResourceSubtitle
    {
        /// <summary>
        /// Text 종류
        /// </summary>
        public enum TextType
        {
            SubtitleSetup = 0,		// 자막 설정
        }

        /// <summary>
        /// UI Type
        /// </summary>
        public enum UIType
        {
            Off = 0,                // OFF
            MultiLanguage,          // 다국어 자막
        }

        /// <summary>
        /// Input for the MultiLanguage preview. subtitleName becomes the subtitle, and
        /// subtitleHohMode switches both the icon and the subtitle suffix.
        /// </summary>
        public class InputData
        {
            public string? subtitleName { get; set; }
            public bool subtitleHohMode { get; set; }
        }

        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.SubtitleSetup: // 자막 설정
                    // The subtitle-setup text is looked up from an accessibility shortcut id, not
                    // from a subtitle-specific one.
                    return ResourceSettingHelper.Text("UID_ACCESSIBILITY_SHORTCUTS");

                default:
                    FSLogger.DebugC("Wrong type !!! : %s1", 9999999, 9999999, 9999999, 9999999, 9999999, FSLogger.GetEnumName(type), null, null, null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06);
                    return "";
            }
        }

        /// <summary>
        /// Handles only Off. Passing MultiLanguage here reaches the default branch and yields an
        /// empty string, so that type must go through the overload that takes InputData.
        /// </summary>
        public static string Data(UIType type, bool flagDim)
        {
            ResourcePreview uiData = new();

            uiData.title = ResourceSettingHelper.Text("COM_SID_SUBTITLE");
            uiData.extension.dim = flagDim;
            switch (type)
            {
                case UIType.Off:
                    uiData.subtitle = ResourceSettingHelper.Text("TV_SID_EDEN_STATUS_OFF"); // Off
                    uiData.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/49_caption_Off.json");
                    uiData.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/49_caption_Off.json");
                    break;

                default:
                    FSLogger.DebugC("Wrong type !!! : %s1", 9999999, 9999999, 9999999, 9999999, 9999999, FSLogger.GetEnumName(type), null, null, null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06);
                    return "";
            }

            return JsonSerializer.Serialize(uiData);
        }

        /// <summary>
        /// Handles only MultiLanguage. Passing Off here returns an empty string, so Off must use
        /// the two-argument overload.
        /// </summary>
        public static string Data(UIType type, InputData inputData, bool flagDim)
        {
            switch (type)
            {
                case UIType.MultiLanguage:
                    return MultiLanguageData(inputData, flagDim);

                default:
                    FSLogger.DebugC("Wrong type !!! : %s1", 9999999, 9999999, 9999999, 9999999, 9999999, FSLogger.GetEnumName(type), null, null, null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06);
                    return "";
            }
        }

        private static string MultiLanguageData(InputData inputData, bool flagDim)
        {
            ResourcePreview uiData = new();

            uiData.title = ResourceSettingHelper.Text("COM_SID_SUBTITLE");
            // subtitleName may be null. When subtitleHohMode is set, += treats the null as empty,
            // so a null name becomes just the parenthesised suffix. For example, "English" becomes
            // "English(" plus the hearing-impaired text plus ")", with no space before the
            // parenthesis.
            uiData.subtitle = inputData.subtitleName;
            uiData.extension.dim = flagDim;

            if (inputData.subtitleHohMode == true) // 청각장애인용
            {
                uiData.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/01_subtitle_Hearing Impaired.json");
                uiData.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/01_subtitle_Hearing Impaired.json");
                uiData.subtitle += "(" + ResourceSettingHelper.Text("COM_SID_HEARING_IMPAIRED") + ")";
            }
            else
            {
                uiData.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/48_caption_On.json");
                uiData.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/48_caption_On.json");
            }

            return JsonSerializer.Serialize(uiData);
        }
    }
}
