// Stand-in for the OS Wi-Fi access point (Tizen.Network.WiFi.WiFiAP).
using System;

namespace Tizen.Network.WiFi
{
    public class WiFiAP : IDisposable
    {
        internal WiFiAP()
        {
        }

        public WiFiNetwork NetworkInformation { get; } = new WiFiNetwork();

        public void Dispose()
        {
        }
    }
}
