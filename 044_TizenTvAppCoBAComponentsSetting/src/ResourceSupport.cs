using System.Text.Json;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// 퀵설정 지원 UI String을 가지고 있는 Class
    /// </summary>
    public sealed class ResourceSupport
    {
        public static string Data()
        {
            // Store demo and support set the same deeplink flag and loading time of 20. The
            // focused and unfocused icons are the same JSON file.
            ResourcePreview uiData = new ResourcePreview();
            uiData.deeplink = true; //SVT 지원 문구 재추가
            uiData.select_loading_time = 20;

            uiData.subtitle = ResourceSettingHelper.Text("COM_SID_SUPPORT_ABBR_15"); //지원 COM_SID_SUPPORT_ABBR_15
            uiData.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/149_support.json");
            uiData.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/149_support.json");

            return JsonSerializer.Serialize(uiData);
        }
    }
}
