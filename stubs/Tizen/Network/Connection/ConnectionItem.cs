// Stand-in for the OS current connection (Tizen.Network.Connection.ConnectionItem): its type and state.
namespace Tizen.Network.Connection
{
    public class ConnectionItem
    {
        internal ConnectionItem(ConnectionType type, ConnectionState state)
        {
            Type = type;
            State = state;
        }

        public ConnectionType Type { get; }

        public ConnectionState State { get; }
    }
}
