// Stand-in for the OS saved Wi-Fi configuration (Tizen.Network.WiFi.WiFiConfiguration).
namespace Tizen.Network.WiFi
{
    public class WiFiConfiguration
    {
        internal WiFiConfiguration()
        {
        }
    }
}
