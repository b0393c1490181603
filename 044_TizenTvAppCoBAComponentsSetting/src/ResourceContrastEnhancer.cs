using System.Text.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// The contrast enhancer tile. No file gives its SIDs or icons: the title "SID_CONTRAST_ENHANCER", a state's subtitle "SID_CONTRAST_ENHANCER_" and the state's
    /// name, its icon "Eden QuickSetting/contrast_enhancer_" and the state's name (lower case) ".json".
    /// </summary>
    public sealed class ResourceContrastEnhancer
    {
        public enum UIType
        {
            OFF,
            LOW,
            HIGH,
        };

        public static string Data(UIType type, bool flagDim)
        {
            ResourcePreview data = new ResourcePreview();
            data.title = ResourceSettingHelper.Text("SID_CONTRAST_ENHANCER");
            data.subtitle = ResourceSettingHelper.Text("SID_CONTRAST_ENHANCER_" + type);
            data.extension.dim = flagDim;
            data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/contrast_enhancer_" + type.ToString().ToLowerInvariant() + ".json");
            data.unfocused_icon = data.focused_icon;
            FSLogger.DebugC("%s1", FSLogger.GetEnumName(type));
            return JsonSerializer.Serialize(data);
        }
    }
}
