/*
 * Provides the caption tile's strings and preview JSON. Text maps its single TextType to the
 * accessibility shortcuts label. Data builds a ResourcePreview with the caption title, the dim
 * flag and an On or Off subtitle and icon, then serializes it to JSON.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting;

public sealed class ResourceCaption
{
    public enum TextType
    {
        CaptionOption,
    };

    public enum UIType
    {
        OFF,
        ON,
    };

    /// <summary>
    /// Any value other than CaptionOption matches no case and falls out of the switch to the log,
    /// then returns an empty string.
    /// </summary>
    public static string Text(TextType type)
    {
        switch (type)
        {
            case TextType.CaptionOption:
                return ResourceSettingHelper.Text("UID_ACCESSIBILITY_SHORTCUTS");
        }

        FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
        return "";
    }

    /// <summary>
    /// OFF and ON each put their own icon file in both icon slots. A value outside these two logs
    /// and returns an empty string instead of JSON.
    /// </summary>
    public static string Data(UIType type, bool flagDim)
    {
        ResourcePreview data = new ResourcePreview();
        data.title = ResourceSettingHelper.Text("SID_CAPTION");

        data.extension.dim = flagDim;
        switch (type)
        {
            case UIType.OFF:
                data.subtitle = ResourceSettingHelper.Text("COM_SID_SECURITY_OFF");
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/49_caption_Off.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/49_caption_Off.json");
                break;
            case UIType.ON:
                data.subtitle = ResourceSettingHelper.Text("COM_SID_SECURITY_ON");
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/48_caption_On.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/48_caption_On.json");
                break;
            default:
                FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
                return "";
        }

        return global::System.Text.Json.JsonSerializer.Serialize(data);
    }
}
