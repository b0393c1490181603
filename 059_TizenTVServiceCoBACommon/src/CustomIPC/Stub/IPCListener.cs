/*
 * Stub-side handle for a client's listener, built by the stub for each register or unregister
 * request; Invoke pushes an event bundle to the client over the callback port.
 */
using Tizen.Applications.RPCPort;
namespace Tizen.TV.Service.CoBA.Common.CustomIPC.Stub
{
    /// <summary>
    /// IPCListener
    /// </summary>
    public sealed class IPCListener : CallbackBase
    {
        private Tizen.Applications.RPCPort.Port port;

        /// <summary>
        /// Weak, so a listener kept by a service does not keep that service alive; Invoke refuses
        /// to send once it has been collected.
        /// </summary>
        private global::System.WeakReference service;

        private bool valid = true;

        internal IPCListener(Port port, global::System.WeakReference service) : base(1, false)
        {
            this.port = port;
            this.service = service;
        }

        /// <summary>
        /// Invoke ipc event
        /// </summary>
        /// <param name="e">bundle value</param>
        public void Invoke(Tizen.Applications.Bundle e)
        {
            FSLogger.ErrorC("");
            if (port == null)
            {
                throw new NotConnectedSocketException();
            }
            if (!service.IsAlive)
            {
                throw new InvalidProtocolException();
            }
            if (once && !valid)
            {
                throw new InvalidCallbackException();
            }
            using (Tizen.Applications.RPCPort.Parcel parcel = new Tizen.Applications.RPCPort.Parcel())
            {
                ParcelUtil.MakeParcel(1, parcel, this);
                parcel.WriteBundle(e);
                parcel.Send(port);
                // Cleared after every send but only checked when once is true, so a one-time
                // listener fires a single time.
                valid = false;
            }
        }
    }
}
