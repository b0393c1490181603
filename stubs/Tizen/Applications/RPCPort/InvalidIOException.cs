// Stand-in for the OS RPC port I/O failure (Tizen.Applications.RPCPort.InvalidIOException).
using System.IO;

namespace Tizen.Applications.RPCPort
{
    public class InvalidIOException : IOException
    {
    }
}
