// Stand-in for the OS Wi-Fi connection state (Tizen.Network.WiFi.WiFiConnectionState).
namespace Tizen.Network.WiFi
{
    public enum WiFiConnectionState
    {
        Failure = -1,
        Disconnected = 0,
        Association,
        Configuration,
        Connected
    }
}
