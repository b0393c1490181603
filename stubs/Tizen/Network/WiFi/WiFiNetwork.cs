// Stand-in for the OS Wi-Fi network information (Tizen.Network.WiFi.WiFiNetwork).
namespace Tizen.Network.WiFi
{
    public class WiFiNetwork
    {
        internal WiFiNetwork()
        {
        }

        public int Rssi { get; }

        public WiFiRssiLevel RssiLevel { get; }
    }
}
