// Stand-in for the OS connection states (Tizen.Network.Connection.ConnectionState).
namespace Tizen.Network.Connection
{
    public enum ConnectionState
    {
        Deactivated,
        Disconnected,
        Connected,
    }
}
