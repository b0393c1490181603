// Stand-in for the TV's network connection library (Tizen.TV.Network.TVConnection.WifiAPIs): the Wi-Fi on/off state,
// kept (off, 0, until set).
namespace Tizen.TV.Network.TVConnection
{
    public static class WifiAPIs
    {
        private static int state;

        public static int GetWifiState(ref int wifiState)
        {
            wifiState = state;
            return 0;
        }

        public static int SetWifiState(bool on)
        {
            state = on ? 1 : 0;
            return 0;
        }
    }
}
