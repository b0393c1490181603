// Stand-in for the OS RPC stub base (Tizen.Applications.RPCPort.StubBase): a service port that clients of this process connect to.
using System;
using System.Collections.Generic;

namespace Tizen.Applications.RPCPort
{
    /// <summary>
    /// Listening registers the port name in this process. No proxy here connects to it, so the connection events
    /// come only from a client of this process that calls them.
    /// </summary>
    public abstract class StubBase : IDisposable
    {
        private static readonly Dictionary<string, StubBase> listening = new Dictionary<string, StubBase>();
        private readonly Dictionary<string, Port> ports = new Dictionary<string, Port>();

        public StubBase(string portName)
        {
            if (string.IsNullOrEmpty(portName))
            {
                throw new InvalidIOException();
            }
            PortName = portName;
        }

        public string PortName { get; }

        protected void Listen()
        {
            lock (listening)
            {
                if (listening.ContainsKey(PortName))
                {
                    throw new InvalidIOException();
                }
                listening[PortName] = this;
            }
            Log.Info("RPCPort", "listening on " + PortName);
        }

        /// <summary>The port of a connected instance (made when first asked).</summary>
        protected Port GetPort(Port.Type t, string instance)
        {
            lock (ports)
            {
                string key = t + "/" + instance;
                if (!ports.TryGetValue(key, out Port port))
                {
                    ports[key] = port = new Port(t, instance);
                }
                return port;
            }
        }

        protected abstract void OnConnectedEvent(string sender, string instance);

        protected abstract void OnDisconnectedEvent(string sender, string instance);

        protected abstract bool OnReceivedEvent(string sender, string instance, Port port);

        protected abstract void OnTerminatedEvent();

        public void Dispose()
        {
            lock (listening)
            {
                if (listening.TryGetValue(PortName, out StubBase s) && s == this)
                {
                    listening.Remove(PortName);
                }
            }
        }
    }
}
