using System.Text.Json;
using Tizen.TV.Service.CoBA.Common;

/**
 * @file PremireScreenfit.cs
 * @brief PremireScreenfit Class
 * */
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /**
     * @brief 퀵세팅 Screen Fit 자원 구조체 클래스.
     */
    public sealed class PremireScreenfit
    {
        /**
         * @brief 제품만의 Screen Fit 자원을 Json 형태로 생성하여 반환하는 함수
         *
         * @return Json 형태의 자원
         */
        public static string Data()
        {
            // Never dimmed, so the select loading time is always 20.
            var data = new ResourcePreview();
            data.deeplink = true;
            data.select_loading_time = 20;
            // The label is carried in the subtitle; no title is set.
            data.subtitle = ResourceSettingHelper.Text("COM_SID_SCREEN_FIT");
            data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/Projector_Icon_01.json");
            data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/Projector_Icon_01.json");
            return JsonSerializer.Serialize(data);
        }
    }
}
