// Stand-in for the TV's network connection library (Tizen.TV.Network.TVConnection.NetworkProfileAPIs): this headless
// TV has no default gateway.
namespace Tizen.TV.Network.TVConnection
{
    public static class NetworkProfileAPIs
    {
        public static int ConnProfileCheckDefaultGateway(ref bool gateway)
        {
            gateway = false;
            return 0;
        }
    }
}
