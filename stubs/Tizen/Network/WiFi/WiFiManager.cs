// Stand-in for the OS Wi-Fi manager (Tizen.Network.WiFi.WiFiManager): this machine has no Wi-Fi device.
using System;
using System.Collections.Generic;

namespace Tizen.Network.WiFi
{
    public static class WiFiManager
    {
        public static WiFiConnectionState ConnectionState => WiFiConnectionState.Disconnected;

        /// <summary>No access point is connected: InvalidOperationException.</summary>
        public static WiFiAP GetConnectedAP()
        {
            throw new InvalidOperationException("no Wi-Fi access point is connected");
        }

        /// <summary>No Wi-Fi configuration is saved here.</summary>
        public static IEnumerable<WiFiConfiguration> GetWiFiConfigurations()
        {
            return new List<WiFiConfiguration>();
        }
    }
}
