// Stand-in for the TV's HDMI-CEC library (Tizen.TV.System.Hdmicec.CecSignalType): the CEC signals subscribed to; no file gives their native numbers: declared order.
namespace Tizen.TV.System.Hdmicec
{
    public enum CecSignalType
    {
        DEVICE_STATUS_CHANGED,
        ARC_STATUS_CHANGED,
    }
}
