// Stand-in for the OS RPC proxy base (Tizen.Applications.RPCPort.ProxyBase): a client of a stub listening in this
// process, else in another process of this machine (through the stub's local socket, LocalPorts).
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tizen.Applications.RPCPort
{
    /// <summary>
    /// Connecting finds the stub listening on the port name (the app id is the stub's app, which runs here); the
    /// stub hears the connection with this client's app id and instance. A parcel sent on Port is handed to the
    /// stub at once, and the replies it sends meanwhile wait on the same port; parcels the stub sends on CallbackPort raise
    /// OnReceivedEvent. With no such stub here, the stub of that app (or the only one) listening on the port name in
    /// another process is connected to: a parcel sent goes at once (the stub handles them in order on its main loop), a
    /// reply is read from Port once it has come, and its events are raised in order on a thread of their own. With no such stub, the connection is
    /// rejected.
    /// </summary>
    public abstract class ProxyBase : IDisposable
    {
        private StubBase stub;
        private NetworkStream remote;
        private readonly string instance = Guid.NewGuid().ToString();
        [ThreadStatic]
        private static bool delivering;

        protected Port Port { get; private set; }

        protected Port CallbackPort { get; private set; }

        protected void Connect(string appid, string port)
        {
            StubBase target = StubBase.Find(port);
            if (target == null)
            {
                ConnectElsewhere(appid, port);
                return;
            }
            stub = target;
            string sender = ApplicationManager.CurrentId ?? PackageStore.CurrentAppId;
            Port = target.PortOf(Port.Type.Main, instance);
            CallbackPort = target.PortOf(Port.Type.Callback, instance);
            Port.Arrived = () =>
            {
                // The stub's reply is queued on the same port while it handles the parcel: that is not handed back.
                if (delivering)
                {
                    return;
                }
                delivering = true;
                try
                {
                    target.Receive(sender, instance, Port);
                }
                finally
                {
                    delivering = false;
                }
            };
            CallbackPort.Arrived = () => OnReceivedEvent(appid, port);
            target.Connect(sender, instance);
            OnConnectedEvent(appid, port, Port);
        }

        private void ConnectElsewhere(string appid, string port)
        {
            NetworkStream stream = LocalPorts.Connect(port, appid, true);
            if (stream == null)
            {
                OnRejectedEvent(appid, port);
                return;
            }
            remote = stream;
            Port = new Port(Port.Type.Main, instance);
            CallbackPort = new Port(Port.Type.Callback, instance);
            var events = new BlockingCollection<bool>();
            object sending = new object();
            bool ended = false;
            Port main = Port, callback = CallbackPort;
            main.Arrived = () =>
            {
                lock (sending)
                {
                    byte[] parcel;
                    lock (main.Parcels)
                    {
                        parcel = main.Parcels.Dequeue();
                    }
                    LocalPorts.Write(stream, (byte)'M', parcel);
                }
            };
            // A reply is read from Port once it has come (or the stub's end went away).
            main.Await = () =>
            {
                lock (main.Parcels)
                {
                    while (main.Parcels.Count == 0 && !ended)
                    {
                        Monitor.Wait(main.Parcels);
                    }
                }
            };
            new Thread(() =>
            {
                while (LocalPorts.Read(stream, out byte kind, out byte[] data))
                {
                    Port to = kind == 'R' ? main : callback;
                    lock (to.Parcels)
                    {
                        to.Parcels.Enqueue(data);
                        Monitor.PulseAll(to.Parcels);
                    }
                    if (kind == 'C')
                    {
                        events.Add(true);
                    }
                }
                lock (main.Parcels)
                {
                    ended = true;
                    Monitor.PulseAll(main.Parcels);
                }
                events.CompleteAdding();
            }) { IsBackground = true, Name = "proxy " + port }.Start();
            new Thread(() =>
            {
                foreach (bool _ in events.GetConsumingEnumerable())
                {
                    OnReceivedEvent(appid, port);
                }
                // The stub's end went away (not this proxy's own Dispose).
                if (remote == stream)
                {
                    OnDisconnectedEvent(appid, port);
                }
            }) { IsBackground = true, Name = "proxy events " + port }.Start();
            string sender = ApplicationManager.CurrentId ?? PackageStore.CurrentAppId;
            LocalPorts.Write(stream, (byte)'H', Encoding.UTF8.GetBytes(sender + "\n" + instance));
            OnConnectedEvent(appid, port, Port);
        }

        protected abstract void OnConnectedEvent(string endPoint, string portName, Port port);

        protected abstract void OnDisconnectedEvent(string endPoint, string portName);

        protected abstract void OnReceivedEvent(string endPoint, string portName);

        protected abstract void OnRejectedEvent(string endPoint, string portName);

        public void Dispose()
        {
            NetworkStream stream = remote;
            remote = null;
            stream?.Dispose();
            if (stub != null)
            {
                string sender = ApplicationManager.CurrentId ?? PackageStore.CurrentAppId;
                stub.Disconnect(sender, instance);
                stub = null;
            }
        }
    }
}
