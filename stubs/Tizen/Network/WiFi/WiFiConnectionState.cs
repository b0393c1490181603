// Stand-in for the OS Wi-Fi connection states (Tizen.Network.WiFi.WiFiConnectionState).
namespace Tizen.Network.WiFi
{
    public enum WiFiConnectionState
    {
        Disconnected,
        Connected,
    }
}
