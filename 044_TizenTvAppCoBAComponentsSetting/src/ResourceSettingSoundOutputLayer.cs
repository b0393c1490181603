/*
 * Serializes a ResourceCommon marked as type Layer, with an item separator and a localized sound
 * output title, to JSON; Data builds a fresh object on each call and keeps no state.
 */
using System.Text.Json;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// @brief ResourceSettingSoundOutputLayer Class
    /// @description ResourceSettingSoundOutputLayer Sub class
    /// </summary>
    public sealed class ResourceSettingSoundOutputLayer
    {
        public static string Data()
        {
            var dataCss = new ResourceCommon();
            dataCss.type = "Layer";
            dataCss.item_separator = true;
            dataCss.title = ResourceSettingHelper.Text("COM_BDP_SID_SOUND_MODE_TEXT"); // Sound Output

            return JsonSerializer.Serialize(dataCss);
        }
    }
}
