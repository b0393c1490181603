// Stand-in for the OS RPC proxy base (Tizen.Applications.RPCPort.ProxyBase): a client of a stub listening in this process.
using System;

namespace Tizen.Applications.RPCPort
{
    /// <summary>
    /// Connecting finds the stub listening on the port name (the app id is the stub's app, which runs here); the
    /// stub hears the connection with this client's app id and instance. A parcel sent on Port is handed to the
    /// stub at once, and the replies it sends meanwhile wait on the same port; parcels the stub sends on CallbackPort raise
    /// OnReceivedEvent. With no such stub, the connection is rejected.
    /// </summary>
    public abstract class ProxyBase : IDisposable
    {
        private StubBase stub;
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
                OnRejectedEvent(appid, port);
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

        protected abstract void OnConnectedEvent(string endPoint, string portName, Port port);

        protected abstract void OnDisconnectedEvent(string endPoint, string portName);

        protected abstract void OnReceivedEvent(string endPoint, string portName);

        protected abstract void OnRejectedEvent(string endPoint, string portName);

        public void Dispose()
        {
            if (stub != null)
            {
                string sender = ApplicationManager.CurrentId ?? PackageStore.CurrentAppId;
                stub.Disconnect(sender, instance);
                stub = null;
            }
        }
    }
}
