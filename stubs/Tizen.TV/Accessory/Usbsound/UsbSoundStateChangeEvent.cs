// Stand-in for the TV's USB sound service (Tizen.TV.Accessory.Usbsound.UsbSoundStateChangeEvent): a USB sound device's state changed (no member read).
namespace Tizen.TV.Accessory.Usbsound
{
    public class UsbSoundStateChangeEvent : global::System.EventArgs
    {
    }
}
