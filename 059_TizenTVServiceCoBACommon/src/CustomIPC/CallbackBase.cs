namespace Tizen.TV.Service.CoBA.Common.CustomIPC
{
    /// <summary>
    /// Listener base class
    /// </summary>
    /// <seealso cref="Proxy.IPCListener"/>
    public abstract class CallbackBase
    {
        /// <summary>
        /// Delegate ID
        /// </summary>
        /// <remarks>IPC type</remarks>
        internal int delegateId;

        /// <summary>
        /// Once time registered
        /// </summary>
        internal bool once;

        /// <summary>
        /// Unique ID
        /// </summary>
        /// <remarks>Proces type</remarks>
        public string ListenerId { get; set; }

        /// <summary>
        /// The constructor is internal, so only this assembly can derive listener types. ParcelUtil
        /// writes delegateId and once into parcels and also sets them when reading a parcel back.
        /// </summary>
        internal CallbackBase(int delegateId, bool once)
        {
            this.delegateId = delegateId;
            this.once = once;
        }

        /// <summary>
        /// OnReceived event
        /// </summary>
        /// <param name="bundle">Reply messege from native</param>
        internal virtual void OnReceivedEvent(Tizen.Applications.Bundle bundle)
        {
        }
    }
}
