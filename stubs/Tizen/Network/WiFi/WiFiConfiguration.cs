// Stand-in for the OS Wi-Fi manager (Tizen.Network.WiFi.WiFiConfiguration): a saved Wi-Fi network (none here).
namespace Tizen.Network.WiFi
{
    public class WiFiConfiguration
    {
    }
}
