using System.Text.Json;

/**
 * @file ResourceSettingLauncherData.cs
 * @brief ResourceSettingLauncher Class
 * */
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /**
     * @brief 설정 런처 메뉴 자원 구조체 클래스.
     */
    public sealed class ResourceSettingLauncher
    {
        /// <summary>
        /// Returns the SID itself, not the translated text.
        /// </summary>
        public static string VoiceName()
        {
            return "COM_TV_SID_SETTINGS_DAN_FS";
        }

        /**
         * @brief 설정 런처 메뉴 자원을 Json 형태로 생성하여 반환하는 함수
         *
         * @return Json 형태의 자원
         */
        public static string Data()
        {
            // Launcher tile for the settings app; title is localized and both icons use the same
            // SVG.
            var data = new ResourceCommon();
            data.type = "SystemTileView";
            data.title = ResourceSettingHelper.Text("COM_TV_SID_SETTINGS_DAN_FS");
            data.focused_icon = ResourceSettingHelper.GetResourcePath("home_i_icon_system_settings.svg");
            data.unfocused_icon = ResourceSettingHelper.GetResourcePath("home_i_icon_system_settings.svg");

            return JsonSerializer.Serialize(data);
        }
    }
}
