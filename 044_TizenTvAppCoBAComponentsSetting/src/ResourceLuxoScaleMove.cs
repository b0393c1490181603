using System.Text.Json;
using Tizen.TV.Service.CoBA.Common;

/**
 * @file ResourceLuxoScaleMove.cs
 * @brief ResourceLuxoScaleMove Class
 * */
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /**
     * @brief 퀵세팅 Scale/Move 자원 구조체 클래스.
     */
    public sealed class ResourceLuxoScaleMove
    {
        /**
         * @brief 제품만의 Scale/Move 자원을 Json 형태로 생성하여 반환하는 함수
         *
         * @return Json 형태의 자원
         */
        public static string Data()
        {
            // Never dimmed, so the select loading time is always 20.
            var data = new ResourcePreview();
            // Deep link is always set, unlike the picture off tile.
            data.deeplink = true;
            data.select_loading_time = 20;
            data.subtitle = ResourceSettingHelper.Text("PJT_SID_CBMAY_SCAME_MOVE_SCREEN");
            data.focused_icon = ResourceSettingHelper.GetResourcePath("luxo_quicksetting/05_scale_move.json");
            data.unfocused_icon = ResourceSettingHelper.GetResourcePath("luxo_quicksetting/05_scale_move.json");
            return JsonSerializer.Serialize(data);
        }
    }
}
