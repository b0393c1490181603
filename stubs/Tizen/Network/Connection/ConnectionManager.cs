// Stand-in for the OS connection manager (Tizen.Network.Connection.ConnectionManager): the machine's network as the
// TV sees it, an Ethernet link that is up while this machine has a network interface up other than loopback.
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace Tizen.Network.Connection
{
    public static class ConnectionManager
    {
        public static event EventHandler<ConnectionTypeEventArgs> ConnectionTypeChanged;

        public static ConnectionItem CurrentConnection
        {
            get
            {
                bool up = NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                    n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
                return up ? new ConnectionItem(ConnectionType.Ethernet, ConnectionState.Connected)
                          : new ConnectionItem(ConnectionType.Disconnected, ConnectionState.Disconnected);
            }
        }

        internal static void RaiseConnectionTypeChanged(ConnectionType type)
        {
            ConnectionTypeChanged?.Invoke(null, new ConnectionTypeEventArgs(type));
        }
    }
}
