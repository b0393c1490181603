using System.Text.Json;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// The quick settings' More tile (opens all settings). No file gives its SID or icon: "SID_SETTING_MORE", "Eden QuickSetting/more.json".
    /// </summary>
    public sealed class ResourceMore
    {
        public static string Data()
        {
            ResourcePreview uiData = new ResourcePreview();
            uiData.deeplink = true;
            uiData.select_loading_time = 20;
            uiData.subtitle = ResourceSettingHelper.Text("SID_SETTING_MORE");
            uiData.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/more.json");
            uiData.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/more.json");
            return JsonSerializer.Serialize(uiData);
        }
    }
}
