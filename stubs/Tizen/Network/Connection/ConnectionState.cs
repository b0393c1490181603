// Stand-in for the OS network connection's state (Tizen.Network.Connection.ConnectionState).
namespace Tizen.Network.Connection
{
    public enum ConnectionState
    {
        Deactivated,
        Disconnected,
        Connected
    }
}
