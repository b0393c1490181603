/*
 * Supplies the settings label and preview JSON for the picture clarity tile. Text returns one
 * localized string for its single TextType. Data sets the title and dim flag, picks an icon and
 * subtitle for Off, Auto or Custom, and serializes the ResourcePreview with System.Text.Json.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting;

public sealed class ResourceAutoMotion
{
    public enum TextType
    {
        AutoMotionSetting,
    };

    public enum UIType
    {
        Off,
        Auto,
        Custom,
    };

    /// <summary>
    /// A value other than AutoMotionSetting matches no case and falls through to the log and the
    /// empty string.
    /// </summary>
    public static string Text(TextType type)
    {
        switch (type)
        {
            case TextType.AutoMotionSetting:
                return ResourceSettingHelper.Text("TV_SID_PICTURE_PICTURE_CLARITY_SETTINGS");
        }
        FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
        return "";
    }

    /// <summary>
    /// Each state has its own animation file, used for both the focused and the unfocused icon, so
    /// focus does not change the picture. flagDim is set before the switch and so applies to every
    /// state.
    /// </summary>
    public static string Data(UIType type, bool flagDim)
    {
        ResourcePreview data = new ResourcePreview();
        data.title = ResourceSettingHelper.Text("TV_SID_PICTURE_PICTUER_CLARITY");
        data.extension.dim = flagDim;
        switch (type)
        {
            case UIType.Off:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/68_auto motion plus_off.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/68_auto motion plus_off.json");
                data.subtitle = ResourceSettingHelper.Text("COM_SID_SECURITY_OFF_FEMALEID");
                break;
            case UIType.Auto:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/67_auto motion plus_on(auto).json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/67_auto motion plus_on(auto).json");
                data.subtitle = ResourceSettingHelper.Text("SID_AUTO_FEMALEID");
                break;
            case UIType.Custom:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/69_auto motion plus_custom.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/69_auto motion plus_custom.json");
                data.subtitle = ResourceSettingHelper.Text("SID_CUSTOM_FEMALEID");
                break;
            // Only an int cast into UIType outside the three members lands here. Callers get an
            // empty string instead of JSON and must handle it.
            default:
                FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
                return "";
        }

        return global::System.Text.Json.JsonSerializer.Serialize(data);
    }
}
