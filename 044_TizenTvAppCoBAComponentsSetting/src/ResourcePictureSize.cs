/*
 * Supplies the picture size texts and tile JSON. Data starts every tile with the Picture Size
 * title and the dim flag, then the UIType picks a subtitle SID and one animation file shared by
 * both focus states; the Custom subtitle's SID is chosen from the menu language by GetCustomSID.
 * Text and Data log and return an empty string for a value outside their enum, so callers get no
 * JSON in that case.
 */
using System.Text.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ResourcePictureSize
    {
        public enum TextType
        {
            GotoPictureSetup
        }

        /// <summary>
        /// Members take implicit values in declared order, Ratio4x3 is 0 through Ratio32x9 is 4, so
        /// Custom is 2 and reordering changes what any integer cast to UIType means.
        /// </summary>
        public enum UIType
        {
            Ratio4x3,
            Ratio16x9,
            Custom,
            Ratio21x9,
            Ratio32x9
        }

        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.GotoPictureSetup:
                    return ResourceSettingHelper.Text("TV_SID_GO_TO_PICTURE_SETUP");
                default:
                    // Reached only by a value cast from an integer outside the enum; the empty
                    // result means no text.
                    FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
                    return string.Empty;
            }
        }

        public static string Data(UIType type, bool flagDim)
        {
            var data = new ResourcePreview();
            data.title = ResourceSettingHelper.Text("COM_SID_PICTURE_SIZE");
            data.extension.dim = flagDim;

            switch (type)
            {
                case UIType.Ratio4x3:
                    data.subtitle = ResourceSettingHelper.Text("SID_4_COLON_3");
                    data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/70_picture size_4;3.json");
                    data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/70_picture size_4;3.json");
                    break;
                case UIType.Ratio16x9:
                    data.subtitle = ResourceSettingHelper.Text("TV_SID_16_9_STANDARD");
                    data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/71_picture size_16;9.json");
                    data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/71_picture size_16;9.json");
                    break;
                case UIType.Custom:
                    // The SID depends on the menu language read at call time, so the same Custom
                    // tile can differ between calls after a language change.
                    data.subtitle = ResourceSettingHelper.Text(GetCustomSID());
                    data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/74_picture size_custome.json");
                    data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/74_picture size_custome.json");
                    break;
                case UIType.Ratio21x9:
                    data.subtitle = ResourceSettingHelper.Text("TV_SID_21_9_STANDARD");
                    data.focused_icon =
                        ResourceSettingHelper.GetResourcePath("Eden QuickSetting/72_picture size_21;9.json");
                    data.unfocused_icon =
                        ResourceSettingHelper.GetResourcePath("Eden QuickSetting/72_picture size_21;9.json");
                    break;
                case UIType.Ratio32x9:
                    data.subtitle = ResourceSettingHelper.Text("COM_MTR_SID_CAFEB_TT_COLON_N");
                    data.focused_icon =
                        ResourceSettingHelper.GetResourcePath("Eden QuickSetting/73_picture size_32;9.json");
                    data.unfocused_icon =
                        ResourceSettingHelper.GetResourcePath("Eden QuickSetting/73_picture size_32;9.json");

                    break;
                default:
                    // Returns before serializing, so an out-of-range type yields an empty string
                    // rather than partly filled JSON.
                    FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
                    return string.Empty;
            }
            return JsonSerializer.Serialize(data);
        }

        private static string GetCustomSID()
        {
            // Contains is a substring test: a menu language of sk_SK, or any longer string
            // containing it, selects the first SID; every other language gets the second.
            var lang = Singleton<MenuLanguageUtil>.GetInstance().MenuLanguage();
            if (lang.Contains("sk_SK"))
            {
                return "SID_CUSTOM_FEMALEID";
            }
            else
            {
                return "COM_SID_CUSTOM_KR_D";
            }
        }
    }
}
