/*
 * Provides the messages and preview JSON for the Auracast setting tile. Text turns a TextType into
 * a localized message through ResourceSettingHelper.Text. Data builds a ResourcePreview whose
 * subtitle shows the enable or disable state and whose icon is an animated file, then serializes
 * it to JSON.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting;

public sealed class ResourceAuraCast
{
    public enum TextType
    {
        ChangeSoundOutputToEnable,
        BTConnectionEstablished,
        FunctionUnavailable,
        // No file gives these two SIDs (the warning title and the Miracast notice).
        POPUP_TITLE_WARNING,
        NOTIFY_MIRACAST_CONNECTED,
    };

    public enum UIType
    {
        Disable,
        Enable,
    };

    /// <summary>
    /// The switch has no default branch. A matched member returns from inside it, and any other
    /// value falls through to the log and empty string below; only an int cast outside the five
    /// members can do that.
    /// </summary>
    public static string Text(TextType type)
    {
        switch (type)
        {
            case TextType.ChangeSoundOutputToEnable:
                return ResourceSettingHelper.Text("COM_SID_AURACAST_CDJUL_PLEASE_CHANGE_THE_SOUND_OUTPUT_TO_THE_TV_SPEAKER_AND_ENABLE_IT");
            case TextType.BTConnectionEstablished:
                return ResourceSettingHelper.Text("COM_SID_AURACAST_CDNOV_BLUETOOTH_CONNECTION_HAS_ALREADY_BEEN_ESTABLISHED");
            case TextType.FunctionUnavailable:
                return ResourceSettingHelper.Text("TV_SID_GUIDE_CURRENTLY_UNAVAILABLE");
            case TextType.POPUP_TITLE_WARNING:
                return ResourceSettingHelper.Text("SID_AURACAST_POPUP_TITLE_WARNING");
            case TextType.NOTIFY_MIRACAST_CONNECTED:
                return ResourceSettingHelper.Text("SID_AURACAST_NOTIFY_MIRACAST_CONNECTED");
        }
        FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
        return "";
    }

    /// <summary>
    /// Both states use the same icon file, so only the subtitle tells Enable from Disable.
    /// </summary>
    public static string Data(UIType type, bool flagDim)
    {
        ResourcePreview data = new ResourcePreview();
        data.title = ResourceSettingHelper.Text("COM_SID_AURACAST_CDMAR_FORMAT_NAME");

        data.extension.dim = flagDim;
        switch (type)
        {
            case UIType.Disable:
                data.subtitle = ResourceSettingHelper.Text("COM_SID_AURACAST_CDMAR_DISABLE_KR_DISABLE");
                break;
            case UIType.Enable:
                data.subtitle = ResourceSettingHelper.Text("COM_SID_AURACAST_CDMAR_ENABLE_KR_ENABLE");
                break;
            // Returning here skips the animation and icon setup below. An unknown type therefore
            // yields an empty string, never a partly filled preview.
            default:
                FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
                return "";
        }
        // Logs the chosen localized subtitle before the rest of the preview is filled in.
        FSLogger.DebugC(data.subtitle);

        // Animation is switched off when FSSystemProperty.IsTizenLite is true. The frame count of
        // 60 matches the range from 1 to 60 (60 - 1 + 1), so the three numbers must change
        // together.
        data.extension.animation_support = !FSSystemProperty.IsTizenLite;
        data.extension.focused_icon_animation_count = 60;
        data.extension.focused_icon_animation_start_index = 1;
        data.extension.focused_icon_animation_end_index = 60;
        data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/189_soundmode_auracast.json");
        data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/189_soundmode_auracast.json");
        return global::System.Text.Json.JsonSerializer.Serialize(data);
    }
}
