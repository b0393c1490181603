// Stand-in for the OS RPC port error (Tizen.Applications.RPCPort.InvalidProtocolException).
using System.IO;

namespace Tizen.Applications.RPCPort
{
    public class InvalidProtocolException : IOException
    {
    }
}
