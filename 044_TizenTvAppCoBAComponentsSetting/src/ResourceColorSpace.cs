/*
 * Supplies the color space tile's strings and preview JSON. Text returns the localized settings
 * label for its single TextType. Data sets the title and dim flag, chooses an icon and subtitle by
 * Auto, Native or Custom, and serializes the ResourcePreview with System.Text.Json.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting;

public sealed class ResourceColorSpace
{
    public enum TextType
    {
        ColorSpaceSetting,
    };

    public enum UIType
    {
        Auto,
        Native,
        Custom,
    };

    /// <summary>
    /// Any other value leaves the switch unmatched and reaches the log and the empty-string return.
    /// </summary>
    public static string Text(TextType type)
    {
        switch (type)
        {
            case TextType.ColorSpaceSetting:
                return ResourceSettingHelper.Text("TV_SID_PICTURE_COLOR_SPACE_SETTINGS");
        }
        FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
        return "";
    }

    /// <summary>
    /// flagDim goes into extension.dim before the switch, so it is applied to every state. Each
    /// state's single animation file fills both the focused and the unfocused icon.
    /// </summary>
    public static string Data(UIType type, bool flagDim)
    {
        ResourcePreview data = new ResourcePreview();
        data.title = ResourceSettingHelper.Text("SID_COLOR_SPACE");
        data.extension.dim = flagDim;
        switch (type)
        {
            case UIType.Auto:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/76_color space_auto.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/76_color space_auto.json");
                data.subtitle = ResourceSettingHelper.Text("SID_AUTO_MALEID");
                break;
            case UIType.Native:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/78_color space_native.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/78_color space_native.json");
                data.subtitle = ResourceSettingHelper.Text("SID_NATIVE");
                break;
            case UIType.Custom:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/77_color space_custome.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/77_color space_custome.json");
                data.subtitle = ResourceSettingHelper.Text("SID_CUSTOM");
                break;
            // Reached only by an int cast outside the three members. The empty string signals that
            // no preview was built.
            default:
                FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
                return "";
        }

        return global::System.Text.Json.JsonSerializer.Serialize(data);
    }
}
