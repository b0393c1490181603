/*
 * Maps projector text kinds to localized strings through ResourceSettingHelper.Text and builds no
 * tile JSON. Focus uses the same SID as the Luxo focus tile's subtitle, so both show identical
 * wording. An out-of-range value is logged and yields an empty string.
 */
using System.Text.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ResourceProjector
    {
        public enum TextType
        {
            ProjectorSettings,
            ScreenAdjustment,
            Focus,
            FunctionUnavailable
        }

        /// <summary>
        /// Each call re-reads the menu language through the helper, so the result follows the
        /// current language.
        /// </summary>
        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.ProjectorSettings:
                    return ResourceSettingHelper.Text("PJT_SID_CAAPR_PJT_SETTINGS");
                case TextType.ScreenAdjustment:
                    return ResourceSettingHelper.Text("COM_SID_SCREEN_ADJUSTMENT");
                case TextType.Focus:
                    return ResourceSettingHelper.Text("PJT_SID_CAMAR_FOCUS");
                case TextType.FunctionUnavailable:
                    return ResourceSettingHelper.Text("TV_SID_GUIDE_FUNCTION_NOT_AVAILABLE_CURRENT_SETTING");
                default:
                    FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
                    return string.Empty;
            }
        }
    }
}
