// Stand-in for the OS RPC port (Tizen.Applications.RPCPort.Port): one side of a connection, holding the parcels sent to it.
using System;
using System.Collections.Generic;

namespace Tizen.Applications.RPCPort
{
    public class Port
    {
        public enum Type
        {
            Main,
            Callback,
        }

        internal Port(Type type, string instance)
        {
            PortType = type;
            Instance = instance;
        }

        internal Type PortType { get; }

        internal string Instance { get; }

        /// <summary>The parcels sent to this port, first in first out.</summary>
        internal Queue<byte[]> Parcels { get; } = new Queue<byte[]>();

        /// <summary>Called after a parcel is queued: the proxy reading this port hears of it.</summary>
        internal Action Arrived { get; set; }

        /// <summary>Waits for a parcel sent to this port from another process (null: the port of this process).</summary>
        internal Action Await { get; set; }
    }
}
