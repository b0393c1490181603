using System.Text.Json;
using Tizen.TV.Service.CoBA.Common;

/**
 * @file ResourceLuxoKeystone.cs
 * @brief ResourceLuxoKeystone Class
 * */
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /**
     * @brief 퀵세팅 Keystone 자원 구조체 클래스.
     */
    public sealed class ResourceLuxoKeystone
    {
        /**
         * @brief 제품만의 Keystone 자원을 Json 형태로 생성하여 반환하는 함수
         *
         * @return Json 형태의 자원
         */
        public static string Data(bool flagDim)
        {
            // Keystone tile has no title; the label is carried in the subtitle.
            var data = new ResourcePreview();
            data.extension.dim = flagDim;
            data.deeplink = true;
            // Select loading time is 0 when dimmed and 20 otherwise, matching the focus tile.
            data.select_loading_time = flagDim ? 0 : 20;
            data.subtitle = ResourceSettingHelper.Text("TV_SID_KEYSTONE");
            data.focused_icon = ResourceSettingHelper.GetResourcePath("luxo_quicksetting/02_keystone_manual.json");
            data.unfocused_icon = ResourceSettingHelper.GetResourcePath("luxo_quicksetting/02_keystone_manual.json");
            return JsonSerializer.Serialize(data);
        }
    }
}
