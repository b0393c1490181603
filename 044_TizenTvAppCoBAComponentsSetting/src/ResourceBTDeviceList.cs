/*
 * Builds the preview JSON for the Bluetooth device list tile. It is a deep link with a fixed
 * subtitle and icon, and it sets no title and no dim flag.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting;

public sealed class ResourceBTDeviceList
{
    public static string Data()
    {
        ResourcePreview data = new ResourcePreview();

        // select_loading_time is 20 while ResourceCommon.IsMenuOn() returns true, and 0 otherwise.
        if (ResourceCommon.IsMenuOn())
        {
            data.select_loading_time = 20;
        }
        else
        {
            data.select_loading_time = 0;
        }

        data.deeplink = true;
        data.subtitle = data.subtitle = ResourceSettingHelper.Text("COM_SID_BLUETOOTHD_CDNOV_BLUETOOTH_DEVICES_UPPER");

        data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/160_bt_connection.json");
        data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/160_bt_connection.json");
        return global::System.Text.Json.JsonSerializer.Serialize(data);
    }
}
