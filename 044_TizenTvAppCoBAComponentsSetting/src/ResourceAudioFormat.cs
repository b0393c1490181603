/*
 * Builds the JSON preview for the digital output audio format tile. Data fills a ResourcePreview
 * with a fixed title and the dim flag, picks an icon path and subtitle by UIType, and serializes
 * the result with System.Text.Json. Each case puts the same animation file in both the focused and
 * unfocused icon slot, so focus never swaps the picture.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting;

public sealed class ResourceAudioFormat
{
    public enum UIType
    {
        Pcm,
        Auto,
        PassThrough,
    }

    /// <summary>
    /// flagDim is copied into extension.dim before the switch, so every successful result carries
    /// it. The switch only changes the icon and subtitle.
    /// </summary>
    public static string Data(UIType type, bool flagDim)
    {
        ResourcePreview data = new ResourcePreview();
        data.title = ResourceSettingHelper.Text("TV_SID_SOUND_DIGITAL_OUTPUT_AUDIO_FORMAT");
        data.extension.dim = flagDim;
        switch (type)
        {
            case UIType.Pcm:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/65_digital output_pcm.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/65_digital output_pcm.json");
                data.subtitle = ResourceSettingHelper.Text("SID_PCM");
                break;
            case UIType.Auto:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/124_digital output_auto.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/124_digital output_auto.json");
                data.subtitle = ResourceSettingHelper.Text("COM_SID_AUTO_MALEID");
                break;
            case UIType.PassThrough:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/125_digital output_pass-through.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/125_digital output_pass-through.json");
                data.subtitle = ResourceSettingHelper.Text("TV_SID_SOUND_PASS_THROUGH");
                break;
            // Only an int cast into UIType outside Pcm, Auto and PassThrough gets here. The caller
            // then receives an empty string instead of JSON and must check for it.
            default:
                FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
                return "";
        }

        return global::System.Text.Json.JsonSerializer.Serialize(data);
    }
}
