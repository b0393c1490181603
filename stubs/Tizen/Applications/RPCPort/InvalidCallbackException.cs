// Stand-in for the OS RPC port error (Tizen.Applications.RPCPort.InvalidCallbackException).
using System.IO;

namespace Tizen.Applications.RPCPort
{
    public class InvalidCallbackException : IOException
    {
    }
}
