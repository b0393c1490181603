/*
 * Maps the device's current network link to a single Status value for callers that already know
 * whether the internet is reachable. CurrentNetworkStatus reads the connection type and state,
 * from the FSNetwork singleton when CACHE_NETWORK is 1. It then passes them by type to the
 * Ethernet, cellular or Wi-Fi helper, which combines that state or the Wi-Fi signal level with
 * flagOnline. FlagNetworkConnected answers a yes/no question from the same source. Its forced form
 * queries ConnectionManager and writes the result back into FSNetwork through
 * UpdateConnectionInfo.
 */
using System;
using Tizen.Network.Connection;
using Tizen.Network.WiFi;

namespace Tizen.TV.Service.CoBA.Common
{
    public sealed class FSNetworkUtil
    {
        /// <summary>
        /// Picks where connection data comes from. At 1, CurrentNetworkStatus and the unforced
        /// FlagNetworkConnected read FSNetwork. Any other value makes both query
        /// ConnectionManager.CurrentConnection directly.
        /// </summary>
        internal static readonly int CACHE_NETWORK = 1;

        /// <summary>
        /// Wi-Fi values come in connected and no-access pairs for each of five signal levels, with
        /// WifiNoSignal when no level can be read. Checking is returned only for a connection type
        /// that the switch in CurrentNetworkStatus does not list.
        /// </summary>
        public enum Status
        {
            Checking,
            WireConnected,
            WireConnectedNoAccess,
            CellularConnected,
            Disconnected,
            WifiVeryWeakConnected,
            WifiWeakConnected,
            WifiMediumConnected,
            WifiStrongConnected,
            WifiVeryStrongConnected,
            WifiNoSignal,
            WifiVeryWeakNoAccess,
            WifiWeakNoAccess,
            WifiMediumNoAccess,
            WifiStrongNoAccess,
            WifiVeryStrongNoAccess
        }

        public static Status CurrentNetworkStatus(bool flagOnline)
        {
            // Both start as Disconnected, so if reading them throws, the switch below returns
            // Status.Disconnected rather than Checking.
            var connectionType = ConnectionType.Disconnected;
            var connectionState = ConnectionState.Disconnected;
            try
            {
                if (CACHE_NETWORK == 1)
                {
                    connectionType = FSNetwork.GetInstance().Type();
                    connectionState = FSNetwork.GetInstance().State();
                }
                else
                {
                    try
                    {
                        var connectionItem = ConnectionManager.CurrentConnection;
                        connectionType = connectionItem.Type;
                        connectionState = connectionItem.State;
                    }
                    catch (Exception e)
                    {
                        e.Error();
                    }
                }
                "CnrrentNetworkStatus flagOnline:%s1, connectionType: %s2, connectionState: %s3".DebugC(flagOnline ? "T" : "F", connectionType.GetEnumName(), connectionState.GetEnumName());
            }
            catch (Exception e)
            {
                e.Exception();
            }

            // Only the Wi-Fi branch ignores connectionState; its helper asks WiFiManager for the
            // connected access point and its own connection state instead.
            switch (connectionType)
            {
                case ConnectionType.Ethernet:
                    return EthernetStatus(connectionState, flagOnline);
                case ConnectionType.Cellular:
                    return CellularStatus(connectionState, flagOnline);
                case ConnectionType.Wifi:
                    return WiFiStatus(flagOnline);
                case ConnectionType.Disconnected:
                    return Status.Disconnected;
                default:
                    return Status.Checking;
            }
        }

        public static bool FlagNetworkConnected()
        {
            return FlagNetworkConnected(false);
        }

        /// <summary>
        /// With force false and CACHE_NETWORK at 1, this only compares the state held by FSNetwork.
        /// Otherwise it reads ConnectionManager.CurrentConnection, stores that state and type into
        /// FSNetwork, and returns true only for Connected. An exception anywhere in that read gives
        /// false.
        /// </summary>
        internal static bool FlagNetworkConnected(bool force)
        {
            if (CACHE_NETWORK == 1 && !force)
            {
                return FSNetwork.GetInstance().State() == ConnectionState.Connected;
            }

            try
            {
                var connectionItem = ConnectionManager.CurrentConnection;
                "connectionState: State:%s1, Type:%s2".ErrorC(connectionItem.State.GetEnumName(), connectionItem.Type.GetEnumName());
                FSNetwork.GetInstance().UpdateConnectionInfo(connectionItem.State, connectionItem.Type);
                if (connectionItem.State == ConnectionState.Connected)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                e.Exception();
            }

            return false;
        }

        /// <summary>
        /// The link counts as wired only when the state is Connected; flagOnline then chooses
        /// between the connected and no-access results, and any other state gives Disconnected.
        /// </summary>
        private static Status EthernetStatus(ConnectionState connectionState, bool flagOnline)
        {
            if (connectionState == ConnectionState.Connected)
            {
                return flagOnline ? Status.WireConnected : Status.WireConnectedNoAccess;
            }

            return Status.Disconnected;
        }

        private static Status CellularStatus(ConnectionState connectionState, bool flagOnline)
        {
            if (connectionState == ConnectionState.Connected)
            {
                return flagOnline ? Status.CellularConnected : Status.WireConnectedNoAccess;
            }

            return Status.Disconnected;
        }

        /// <summary>
        /// A null access point, a Disconnected WiFiManager state, or any exception gives
        /// WifiNoSignal. Every other WiFiManager state is graded by the access point's RSSI level.
        /// </summary>
        private static Status WiFiStatus(bool flagOnline)
        {
            try
            {
                // The using block disposes the access point handle once the status has been read
                // from it, on every return path.
                using (var des = WiFiManager.GetConnectedAP())
                {
                    if (des == null)
                    {
                        "GetConnectedAP can be null, means Disconnected".DebugC();
                        return Status.WifiNoSignal;
                    }

                    "ConnectionState: %s1 /level: %d1".DebugC(des.NetworkInformation.Rssi, WiFiManager.ConnectionState.GetEnumName());

                    switch (WiFiManager.ConnectionState)
                    {
                        case WiFiConnectionState.Disconnected:
                            return Status.WifiNoSignal;
                        case WiFiConnectionState.Connected:
                            return WiFiLevel(des.NetworkInformation.RssiLevel, flagOnline);
                        default:
                            return WiFiLevel(des.NetworkInformation.RssiLevel, flagOnline);
                    }
                }
            }
            catch(global::System.InvalidOperationException e)
            {
                "InvalidOperationException means no signal: %s1".DebugC(e.Message);
                return Status.WifiNoSignal;
            }
            catch(global::System.NotSupportedException e)
            {
                "System Not Supported: %s1".DebugC(e.Message);
                return Status.WifiNoSignal;
            }
            catch (Exception e)
            {
                e.Exception();
                return Status.WifiNoSignal;
            }
        }

        /// <summary>
        /// Maps the five RSSI levels, from Level0 as weakest to Level4 as strongest. For example,
        /// Level2 with flagOnline false gives WifiMediumNoAccess. An unlisted level throws, and
        /// because WiFiStatus is the only caller, its general catch turns that into WifiNoSignal.
        /// </summary>
        private static Status WiFiLevel(WiFiRssiLevel rssiLevel, bool flagOnline)
        {
            "WiFiRssiLevel: %s1 ,/FlagOnline: %s2".DebugC(rssiLevel.GetEnumName(), flagOnline ? "T" : "F");
            switch (rssiLevel)
            {
                case WiFiRssiLevel.Level0:
                    return flagOnline ? Status.WifiVeryWeakConnected : Status.WifiVeryWeakNoAccess;
                case WiFiRssiLevel.Level1:
                    return flagOnline ? Status.WifiWeakConnected : Status.WifiWeakNoAccess;
                case WiFiRssiLevel.Level2:
                    return flagOnline ? Status.WifiMediumConnected : Status.WifiMediumNoAccess;
                case WiFiRssiLevel.Level3:
                    return flagOnline ? Status.WifiStrongConnected : Status.WifiStrongNoAccess;
                case WiFiRssiLevel.Level4:
                    return flagOnline ? Status.WifiVeryStrongConnected : Status.WifiVeryStrongNoAccess;
                default:
                    throw new Exception($"Invalid  RssiLevel: {rssiLevel}");
            }
        }
    }
}
