using System.Text.Json;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// The energy saving tile (opens the settings' energy saving menu). No file gives its SID or icon:
    /// "SID_SETTING_ENERGY_SAVING", "Eden QuickSetting/energy saving.json".
    /// </summary>
    public sealed class ResourceEnergySaving
    {
        public static string Data()
        {
            ResourcePreview uiData = new ResourcePreview();
            uiData.deeplink = true;
            uiData.select_loading_time = 20;
            uiData.subtitle = ResourceSettingHelper.Text("SID_SETTING_ENERGY_SAVING");
            uiData.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/energy saving.json");
            uiData.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/energy saving.json");
            return JsonSerializer.Serialize(uiData);
        }
    }
}
