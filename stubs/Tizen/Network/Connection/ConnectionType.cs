// Stand-in for the OS network connection's type (Tizen.Network.Connection.ConnectionType).
namespace Tizen.Network.Connection
{
    public enum ConnectionType
    {
        Disconnected = 0,
        Wifi = 1,
        Cellular = 2,
        Ethernet = 3,
        Bluetooth = 4,
        Net_Proxy = 5,
        None = Disconnected
    }
}
