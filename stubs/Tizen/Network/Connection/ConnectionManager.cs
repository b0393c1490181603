// Stand-in for the OS connection manager (Tizen.Network.Connection.ConnectionManager): this machine's network connection.
using System;
using System.Net.NetworkInformation;

namespace Tizen.Network.Connection
{
    /// <summary>
    /// The connection is this machine's: an interface that is up (other than loopback) makes it connected, over
    /// Wi-Fi for a wireless interface, else Ethernet. A change of the machine's addresses raises ConnectionTypeChanged.
    /// </summary>
    public static class ConnectionManager
    {
        private static EventHandler<ConnectionTypeEventArgs> typeChanged;

        public static ConnectionItem CurrentConnection
        {
            get
            {
                foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    {
                        var type = nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ? ConnectionType.Wifi : ConnectionType.Ethernet;
                        return new ConnectionItem(type, ConnectionState.Connected);
                    }
                }
                return new ConnectionItem(ConnectionType.Disconnected, ConnectionState.Disconnected);
            }
        }

        public static event EventHandler<ConnectionTypeEventArgs> ConnectionTypeChanged
        {
            add
            {
                if (typeChanged == null)
                {
                    NetworkChange.NetworkAddressChanged += OnAddressChanged;
                }
                typeChanged += value;
            }
            remove
            {
                typeChanged -= value;
                if (typeChanged == null)
                {
                    NetworkChange.NetworkAddressChanged -= OnAddressChanged;
                }
            }
        }

        private static void OnAddressChanged(object sender, EventArgs e)
        {
            typeChanged?.Invoke(null, new ConnectionTypeEventArgs(CurrentConnection.Type));
        }
    }
}
