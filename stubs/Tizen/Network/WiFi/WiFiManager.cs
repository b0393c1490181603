// Stand-in for the OS Wi-Fi manager (Tizen.Network.WiFi.WiFiManager): this machine has no Wi-Fi, so no access point
// is connected.
namespace Tizen.Network.WiFi
{
    public static class WiFiManager
    {
        public static WiFiConnectionState ConnectionState => WiFiConnectionState.Disconnected;

        public static WiFiAP GetConnectedAP()
        {
            return null;
        }

        public static global::System.Collections.Generic.IEnumerable<WiFiConfiguration> GetWiFiConfigurations()
        {
            return new WiFiConfiguration[0];
        }
    }
}
