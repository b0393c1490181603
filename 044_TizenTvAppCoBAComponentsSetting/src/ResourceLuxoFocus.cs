using System.Text.Json;
using Tizen.TV.Service.CoBA.Common;

/**
 * @file ResourceLuxoQuickSetting.cs
 * @brief ResourceLuxoQuickSetting Class
 * */
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /**
     * @brief 퀵세팅 포커스 자원 구조체 클래스.
     */
    public sealed class ResourceLuxoFocus
    {
        /**
         * @brief 제품만의 포커스 자원을 Json 형태로 생성하여 반환하는 함수
         *
         * @return Json 형태의 자원
         */
        public static string Data(bool flagDim)
        {
            // Focus tile has no title; the label is carried in the subtitle.
            var data = new ResourcePreview();
            data.extension.dim = flagDim;
            data.deeplink = true;
            // A dimmed tile gets no loading time on select; otherwise 20 is sent.
            data.select_loading_time = flagDim ? 0 : 20;
            data.subtitle = ResourceSettingHelper.Text("PJT_SID_CAMAR_FOCUS");
            data.focused_icon = ResourceSettingHelper.GetResourcePath("luxo_quicksetting/04_focus_manual.json");
            data.unfocused_icon = ResourceSettingHelper.GetResourcePath("luxo_quicksetting/04_focus_manual.json");
            return JsonSerializer.Serialize(data);
        }
    }
}
