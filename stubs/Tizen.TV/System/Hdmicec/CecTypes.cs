// Stand-in for the HDMI-CEC library's second-depth and plug states (Tizen.TV.System.Hdmicec); no file gives their
// numbers: the detected second depth is 1 (the stand-in's 0 is "not available"), a disconnected plug 0.
namespace Tizen.TV.System.Hdmicec
{
    public enum CecSecondDepthPicture
    {
        CECSECONDDEPTH_TYPE_DETECTED = 1,
    }

    public enum PlugStatus
    {
        DISCONNECTED = 0,
    }
}
