using System.Text.Json;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// The edit tile of the setting layer. No file gives its SID or icon: "SID_SETTING_EDIT", "Eden QuickSetting/edit.json".
    /// </summary>
    public sealed class ResourceEdit
    {
        public static string Data()
        {
            ResourcePreview uiData = new ResourcePreview();
            uiData.deeplink = true;
            uiData.select_loading_time = 20;
            uiData.subtitle = ResourceSettingHelper.Text("SID_SETTING_EDIT");
            uiData.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/edit.json");
            uiData.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/edit.json");
            return JsonSerializer.Serialize(uiData);
        }
    }
}
