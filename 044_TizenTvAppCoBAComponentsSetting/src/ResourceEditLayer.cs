using System.Text.Json;

/**
 * @file ResourceEditLayer.cs
 * @brief ResourceEditLayer Class
 */
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /**
     * @brief 설정 Edit 레이어 자원 구조체 클래스.
     */
    public sealed class ResourceEditLayer
    {
        /**
         * @brief 설정 Edit 레이어 메뉴 자원을 Json 형태로 생성하여 반환하는 함수
         *
         * @return Json 형태의 자원
         */
        public static string Data()
        {
            // Only type and separator are set; other ResourceCommon fields keep their defaults.
            var data = new ResourceCommon();
            data.type = "Layer";
            data.item_separator = true;
            return JsonSerializer.Serialize(data);
        }
    }
}
