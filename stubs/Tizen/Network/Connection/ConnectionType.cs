// Stand-in for the OS connection types (Tizen.Network.Connection.ConnectionType).
namespace Tizen.Network.Connection
{
    public enum ConnectionType
    {
        Disconnected,
        Wifi,
        Cellular,
        Ethernet,
    }
}
