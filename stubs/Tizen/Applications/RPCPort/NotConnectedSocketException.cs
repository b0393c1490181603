// Stand-in for the OS RPC port error (Tizen.Applications.RPCPort.NotConnectedSocketException).
using System.IO;

namespace Tizen.Applications.RPCPort
{
    public class NotConnectedSocketException : IOException
    {
    }
}
