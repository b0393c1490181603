// Stand-in for the TV's HDMI-CEC library (Tizen.TV.System.Hdmicec.HdmiCec): no CEC device is attached here, so no
// receiver is connected (0) and no second depth is available (0).
namespace Tizen.TV.System.Hdmicec
{
    public static class HdmiCec
    {
        public static int CecIsOnlyReceiverConnected(int hdmiPort) => 0;

        public static int CecCheckIsSecondDepthAvailable() => 0;
    }
}
