/*
 * Client side of the CustomIPC channel. After Connect, the base class reports connection, refusal
 * and loss through the On*Event overrides, which set the connected flag and raise the matching
 * events. Calls go out as parcels that ParcelUtil builds with a MethodId first. SendSync then
 * reads its reply from Port, while callbacks from the service arrive on CallbackPort and are
 * routed by listener id to the listeners kept in the map. Every send requires the connected flag,
 * and autolock guards both the listener map and the pairing of each SendSync request with its
 * reply.
 */
namespace Tizen.TV.Service.CoBA.Common.CustomIPC.Proxy
{
    using global::System;
    using global::System.Collections.Generic;
    using Tizen.Applications;
    using Tizen.Applications.RPCPort;

    /// <summary>
    /// The client end of a CustomIPC service (Stub): connects to the app's port, calls its functions by id with a
    /// bundle (SendSync waits for the reply bundle), and hands the events the service raises to the registered
    /// listeners. The parcels are those ParcelUtil writes and Stub reads.
    /// </summary>
    public sealed class Proxy : ProxyBase
    {
        private readonly string appId;
        private readonly string portName;
        private readonly object autolock = new object();
        private readonly Dictionary<string, IPCListener> listeners = new Dictionary<string, IPCListener>();
        /// <summary>
        /// Set only by OnConnectedEvent and cleared by OnDisconnectedEvent; every send checks it
        /// first and throws NotConnectedSocketException while it is false.
        /// </summary>
        private bool connected = false;

        public event EventHandler Connected;

        public event EventHandler Disconnected;

        public event EventHandler Rejected;

        public Proxy(string appId, string port)
        {
            // Throws before any state is stored when the process lacks the platform privilege.
            FSPrivilegeUtil.PrivilegeChecker();
            this.appId = appId;
            this.portName = port;
        }

        public void Connect()
        {
            FSLogger.DebugC("Connect appId: %s1, port: %s2", s1: appId, s2: portName);
            Connect(appId, portName);
        }

        public void RegisterListener(IPCListener listener)
        {
            // The registration is sent before the listener is stored, so when Send throws, for
            // example before the connection is up, the listener is not kept. A listener with a
            // null id is filed under the empty string, and a listener whose id is already present
            // replaces the earlier one.
            Send(MethodId.RegisterListener, listener);
            lock (autolock)
            {
                listeners[listener.ListenerId ?? ""] = listener;
            }
        }

        public void UnregisterListener(IPCListener listener)
        {
            Send(MethodId.UnregisterListener, listener);
            lock (autolock)
            {
                listeners.Remove(listener.ListenerId ?? "");
            }
        }

        public Bundle SendSync(string functionID, Bundle param)
        {
            CheckConnected();
            // The lock is held from sending the request until its reply has been read, so two
            // threads calling SendSync cannot read each other's replies from Port.
            lock (autolock)
            {
                using (var parcel = new Parcel())
                {
                    ParcelUtil.MakeParcel(parcel, (int)MethodId.SendSync, functionID, param);
                    parcel.Send(Port);
                }
                using (var reply = new Parcel(Port))
                {
                    // The reply must begin with MethodId.Return, otherwise
                    // InvalidProtocolException is thrown; the function id in the reply is read and
                    // discarded.
                    if ((MethodId)reply.ReadInt() != MethodId.Return)
                    {
                        throw new InvalidProtocolException();
                    }
                    ParcelUtil.ParseParcel(reply, out _, out Bundle result);
                    return result;
                }
            }
        }

        public void SendAsync(string functionID, Bundle param)
        {
            Send(MethodId.SendAsync, functionID, param);
        }

        public void SendAsyncByThread(string functionID, Bundle param)
        {
            Send(MethodId.SendAsyncByThread, functionID, param);
        }

        private void Send(MethodId methodId, string functionID, Bundle param)
        {
            CheckConnected();
            using (var parcel = new Parcel())
            {
                ParcelUtil.MakeParcel(parcel, (int)methodId, functionID, param);
                parcel.Send(Port);
            }
        }

        private void Send(MethodId methodId, IPCListener listener)
        {
            CheckConnected();
            using (var parcel = new Parcel())
            {
                ParcelUtil.MakeParcel((int)methodId, parcel, listener);
                parcel.Send(Port);
            }
        }

        private void CheckConnected()
        {
            if (!connected)
            {
                throw new NotConnectedSocketException();
            }
        }

        protected override void OnConnectedEvent(string endPoint, string portName, Port port)
        {
            connected = true;
            Connected?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnDisconnectedEvent(string endPoint, string portName)
        {
            connected = false;
            Disconnected?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnRejectedEvent(string endPoint, string portName)
        {
            // A rejection leaves the connected flag unchanged.
            FSLogger.ErrorC("Rejected appId: %s1, port: %s2", s1: endPoint, s2: portName);
            Rejected?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnReceivedEvent(string endPoint, string portName)
        {
            IPCListener target;
            Bundle bundle;
            using (var parcel = new Parcel(CallbackPort))
            {
                // Parcels that are not callbacks are read and ignored.
                if ((MethodId)parcel.ReadInt() != MethodId.Callback)
                {
                    return;
                }
                var sender = new IPCListener();
                ParcelUtil.ParseParcel(parcel, sender);
                bundle = parcel.ReadBundle();
                lock (autolock)
                {
                    listeners.TryGetValue(sender.ListenerId ?? "", out target);
                    // A once listener is removed before it is called, so it receives only its
                    // first event.
                    if (target != null && target.once)
                    {
                        listeners.Remove(sender.ListenerId ?? "");
                    }
                }
            }
            // Called after the lock is released and the parcel is disposed, so listener code never
            // runs while the map is locked; an event for an unknown id is dropped silently.
            target?.OnReceivedEvent(bundle);
        }
    }
}
