// Stand-in for the OS connection-type change data (Tizen.Network.Connection.ConnectionTypeEventArgs).
using System;

namespace Tizen.Network.Connection
{
    public class ConnectionTypeEventArgs : EventArgs
    {
        internal ConnectionTypeEventArgs(ConnectionType type)
        {
            ConnectionType = type;
        }

        public ConnectionType ConnectionType { get; }
    }
}
