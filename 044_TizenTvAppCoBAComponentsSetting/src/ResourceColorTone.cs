/*
 * Builds the color tone tile's preview JSON. Data sets the title and dim flag, chooses an icon
 * path and subtitle from the UIType, and serializes the ResourcePreview with System.Text.Json.
 * Several states share icon files, so the subtitle, not the icon, is what tells them apart. An
 * out-of-range value is logged and yields an empty string.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting;

public sealed class ResourceColorTone
{
    /// <summary>
    /// Members take implicit values 0 to 7 in declaration order, so Off is 0 and VisualOnly is 7.
    /// Reordering them would change the number any caller stores or casts for a state.
    /// </summary>
    public enum UIType
    {
        Off,
        Cool,
        Standard,
        Warm1,
        Warm2,
        Natural,
        Auto,
        /// <summary>The AI custom picture mode's tile, which only shows the tone (no file gives its icon: Standard's).</summary>
        VisualOnly,
    };

    /// <summary>
    /// Warm1 and Warm2 both use the warm file, Auto and VisualOnly both use the Standard file, and
    /// Natural uses the Natural picture mode file. In every case both icon slots hold the same
    /// path.
    /// </summary>
    public static string Data(UIType type, bool flagDim)
    {
        ResourcePreview data = new ResourcePreview();
        data.title = ResourceSettingHelper.Text("SID_COLOR_TONE_KR_KR");

        data.extension.dim = flagDim;
        switch (type)
        {
            case UIType.Off:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/94_color tone_off.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/94_color tone_off.json");
                data.subtitle = ResourceSettingHelper.Text("COM_SID_SECURITY_OFF");
                break;
            case UIType.Cool:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/62_color tone_cool.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/62_color tone_cool.json");
                data.subtitle = ResourceSettingHelper.Text("SID_COOL");
                break;
            case UIType.Standard:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/63_color tone_standard.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/63_color tone_standard.json");
                data.subtitle = ResourceSettingHelper.Text("SID_STANDARD_MALEID");
                break;
            case UIType.Warm1:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/64_color tone_warm.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/64_color tone_warm.json");
                data.subtitle = ResourceSettingHelper.Text("SID_WARM1");
                break;
            case UIType.Warm2:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/64_color tone_warm.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/64_color tone_warm.json");
                data.subtitle = ResourceSettingHelper.Text("SID_WARM2");
                break;
            case UIType.Natural:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/10_picturemode_Natural.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/10_picturemode_Natural.json");
                data.subtitle = ResourceSettingHelper.Text("COM_SID_PLAYER_SRG_NATURAL");
                break;
            // Auto shows the same icon as Standard, so only its subtitle tells the two apart on
            // screen.
            case UIType.Auto:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/63_color tone_standard.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/63_color tone_standard.json");
                data.subtitle = ResourceSettingHelper.Text("COM_SID_AUTO");
                break;
            // VisualOnly assigns no subtitle, so the serialized subtitle is whatever
            // ResourcePreview holds by default. Code that reads this JSON has to cope with that
            // value.
            case UIType.VisualOnly:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/63_color tone_standard.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/63_color tone_standard.json");
                break;
            // Only an int cast outside the eight members reaches this branch. It logs the value
            // and returns an empty string instead of JSON.
            default:
                FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
                return "";
        }
        return global::System.Text.Json.JsonSerializer.Serialize(data);
    }
}
