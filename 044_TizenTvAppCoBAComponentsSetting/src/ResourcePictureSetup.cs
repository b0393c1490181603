/*
 * Builds the picture setup quick-setting tile as JSON; the title comes from the brightness and dim
 * flags, the Auto subtitle from isAuto, and the icon is the same in every case.
 */
using System.Text.Json;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ResourcePictureSetup
    {
        public static string Data(bool flagDim, bool brightnessEnable, bool isAuto)
        {
            var data = new ResourcePreview();
            data.extension.dim = flagDim;
            data.deeplink = true;

            // A dimmed tile is always titled Brightness, even when brightnessEnable is false.
            if (brightnessEnable || flagDim)
            {
                data.title = ResourceSettingHelper.Text("TV_SID_PICTURE_BRIGHTNESS");
            }
            else
            {
                data.title = ResourceSettingHelper.Text("TV_SID_PICTURE_SETUP");
            }
            // When isAuto is false the subtitle is the empty literal; passing an empty SID to
            // ResourceSettingHelper.Text would throw instead.
            data.subtitle = isAuto ? ResourceSettingHelper.Text("COM_SID_AUTO") : "";
            
            data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/202_picturemode_Brightness.json");
            data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/202_picturemode_Brightness.json");
            
            return JsonSerializer.Serialize(data);
        }
    }
}
