/*
 * Builds the JSON preview for the store-demo quick-settings entry: deeplink on,
 * select_loading_time 20, a localized subtitle, and the same JSON resource file for the focused
 * and unfocused icons. It takes no input, so its output depends only on the resource lookups.
 */
using System.Text.Json;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// 퀵설정 스토어 데모 UI String을 가지고 있는 Class
    /// </summary>
    public sealed class ResourceStoreDemo
    {
        public static string Data()
        {
            ResourcePreview uiData = new ResourcePreview();

            uiData.deeplink = true; //SVT 지원 문구 재추가
            uiData.select_loading_time = 20;

            uiData.subtitle = ResourceSettingHelper.Text("TV_SID_OOBE_RETAIL_MODE");
            uiData.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/61_store demo.json");
            uiData.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/61_store demo.json");

            return JsonSerializer.Serialize(uiData);
        }
    }
}
