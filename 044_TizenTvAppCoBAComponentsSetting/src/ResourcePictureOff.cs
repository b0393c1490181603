/*
 * Builds the quick-setting Picture Off tile as a JSON string: a ResourcePreview with a localized
 * subtitle and one animation file used for both focus states, leaving every other field at its
 * defaults.
 */
using System.Text.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class ResourcePictureOff
    {
        public static string Data()
        {
            var data = new ResourcePreview();
            data.subtitle = ResourceSettingHelper.Text("COM_SID_PICTURE_OFF");
            data.focused_icon = ResourceSettingHelper.GetResourcePath("luxo_quicksetting/06_picture_off.json");
            data.unfocused_icon = ResourceSettingHelper.GetResourcePath("luxo_quicksetting/06_picture_off.json");
            return JsonSerializer.Serialize(data);
        }
    }
}
