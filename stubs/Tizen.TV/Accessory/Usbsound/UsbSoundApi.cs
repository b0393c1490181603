// Stand-in for the TV's USB sound service (Tizen.TV.Accessory.Usbsound.UsbSoundApi): no USB sound device is attached here, so the device list is empty and no state change is raised.
namespace Tizen.TV.Accessory.Usbsound
{
    public static class UsbSoundApi
    {
        public struct UsbSoundDeviceListInfo
        {
            public string Product;
        }

        public static event global::System.EventHandler<UsbSoundStateChangeEvent> UsbSoundStateChanged;

        public static UsbSoundDeviceListInfo[] UsbSoundServiceGetDeviceListInfo(out int count)
        {
            count = 0;
            return new UsbSoundDeviceListInfo[0];
        }
    }
}
