// Stand-in for the OS Wi-Fi signal levels (Tizen.Network.WiFi.WiFiRssiLevel).
namespace Tizen.Network.WiFi
{
    public enum WiFiRssiLevel
    {
        Level0,
        Level1,
        Level2,
        Level3,
        Level4,
    }
}
