// Stand-in for the OS RPC stub base (Tizen.Applications.RPCPort.StubBase): a service port that clients of this process,
// and of other processes of this machine through its local socket (LocalPorts), connect to.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;

namespace Tizen.Applications.RPCPort
{
    /// <summary>
    /// Listening registers the port name in this process and listens on its local socket. A client of another
    /// process connects there: its parcels are handed to the stub as they come, and what the stub sends on the
    /// client's ports goes back to it.
    /// </summary>
    public abstract class StubBase : IDisposable
    {
        private static readonly Dictionary<string, StubBase> listening = new Dictionary<string, StubBase>();
        private readonly Dictionary<string, Port> ports = new Dictionary<string, Port>();
        private Socket server;
        private string appId;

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
            appId = ApplicationManager.CurrentId ?? PackageStore.CurrentAppId;
            server = LocalPorts.Listen(PortName, appId, Serve);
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

        /// <summary>The stub listening on a port name in this process; null when none.</summary>
        internal static StubBase Find(string portName)
        {
            lock (listening)
            {
                return portName != null && listening.TryGetValue(portName, out StubBase s) ? s : null;
            }
        }

        internal Port PortOf(Port.Type t, string instance) => GetPort(t, instance);

        // A client of another process: it names itself ("H": app id and instance), then sends parcels ("M"), each
        // answered by the replies the stub queued on its port ("R"); events go as "C". The
        // connection, each parcel and the disconnection are handled on this process's main loop, as the OS does.
        private void Serve(NetworkStream stream)
        {
            if (!LocalPorts.Read(stream, out _, out byte[] hello))
            {
                return;
            }
            string[] names = Encoding.UTF8.GetString(hello).Split('\n');
            string sender = names[0], instance = names[1];
            Port main = GetPort(Port.Type.Main, instance);
            Port callback = GetPort(Port.Type.Callback, instance);
            main.Arrived = () => Forward(main, stream, (byte)'R');
            callback.Arrived = () => Forward(callback, stream, (byte)'C');
            MainLoop.Invoke(() => OnConnectedEvent(sender, instance));
            try
            {
                while (LocalPorts.Read(stream, out _, out byte[] parcel))
                {
                    lock (main.Parcels)
                    {
                        main.Parcels.Enqueue(parcel);
                    }
                    MainLoop.Invoke(() => OnReceivedEvent(sender, instance, main));
                }
            }
            finally
            {
                main.Arrived = null;
                callback.Arrived = null;
                MainLoop.Invoke(() => OnDisconnectedEvent(sender, instance));
            }
        }

        private static void Forward(Port port, NetworkStream stream, byte kind)
        {
            lock (port.Parcels)
            {
                while (port.Parcels.Count > 0)
                {
                    try
                    {
                        LocalPorts.Write(stream, kind, port.Parcels.Dequeue());
                    }
                    catch (Exception e) when (e is global::System.IO.IOException || e is ObjectDisposedException)
                    {
                    }
                }
            }
        }

        internal void Connect(string sender, string instance) => OnConnectedEvent(sender, instance);

        internal void Disconnect(string sender, string instance) => OnDisconnectedEvent(sender, instance);

        internal bool Receive(string sender, string instance, Port port) => OnReceivedEvent(sender, instance, port);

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
                if (server != null)
                {
                    LocalPorts.Close(server, PortName, appId);
                    server = null;
                }
            }
        }
    }
}
