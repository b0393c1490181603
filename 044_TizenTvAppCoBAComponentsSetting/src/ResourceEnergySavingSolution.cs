using System.Text.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// The energy saving solution tile. No file gives its SIDs or icons: the title "SID_ENERGY_SAVING_SOLUTION", a state's subtitle "SID_ENERGY_SAVING_SOLUTION_" and the state's
    /// name, its icon "Eden QuickSetting/energy_saving_solution_" and the state's name (lower case) ".json".
    /// </summary>
    public sealed class ResourceEnergySavingSolution
    {
        public enum UIType
        {
            OFF,
            ON,
        };

        public static string Data(UIType type, bool flagDim)
        {
            ResourcePreview data = new ResourcePreview();
            data.title = ResourceSettingHelper.Text("SID_ENERGY_SAVING_SOLUTION");
            data.subtitle = ResourceSettingHelper.Text("SID_ENERGY_SAVING_SOLUTION_" + type);
            data.extension.dim = flagDim;
            data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/energy_saving_solution_" + type.ToString().ToLowerInvariant() + ".json");
            data.unfocused_icon = data.focused_icon;
            FSLogger.DebugC("%s1", FSLogger.GetEnumName(type));
            return JsonSerializer.Serialize(data);
        }
    }
}
