using System.Text.Json;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// The input device tile (opens the device manager). No file gives its SID or icon: "SID_SETTING_INPUT_DEVICE", "Eden QuickSetting/input device.json".
    /// </summary>
    public sealed class ResourceInputDevice
    {
        public static string Data()
        {
            ResourcePreview uiData = new ResourcePreview();
            uiData.deeplink = true;
            uiData.select_loading_time = 20;
            uiData.subtitle = ResourceSettingHelper.Text("SID_SETTING_INPUT_DEVICE");
            uiData.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/input device.json");
            uiData.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/input device.json");
            return JsonSerializer.Serialize(uiData);
        }
    }
}
