// Stand-in for the OS Wi-Fi access point's network information (Tizen.Network.WiFi.WiFiNetwork).
namespace Tizen.Network.WiFi
{
    public class WiFiNetwork
    {
        public int Rssi { get; internal set; }

        public WiFiRssiLevel RssiLevel { get; internal set; }
    }
}
