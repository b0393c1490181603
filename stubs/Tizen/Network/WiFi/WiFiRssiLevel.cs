// Stand-in for the OS Wi-Fi signal level (Tizen.Network.WiFi.WiFiRssiLevel), 0 to 4.
namespace Tizen.Network.WiFi
{
    public enum WiFiRssiLevel
    {
        Level0 = 0,
        Level1,
        Level2,
        Level3,
        Level4
    }
}
