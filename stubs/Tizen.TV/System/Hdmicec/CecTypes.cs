// Stand-in for the HDMI-CEC library's signal types, callback and second-depth and plug states
// (Tizen.TV.System.Hdmicec); no file gives their numbers: the signals count from 0 in the order named, the detected
// second depth is 1 (the stand-in's 0 is "not available"), a disconnected plug 0.
namespace Tizen.TV.System.Hdmicec
{
    public delegate void cec_signal_handler_cb(global::System.IntPtr signalMessage, global::System.IntPtr userData);

    public enum CecSignalType
    {
        DEVICE_STATUS_CHANGED,
        ARC_STATUS_CHANGED,
    }

    public enum CecSecondDepthPicture
    {
        CECSECONDDEPTH_TYPE_DETECTED = 1,
    }

    public enum PlugStatus
    {
        DISCONNECTED = 0,
    }
}
