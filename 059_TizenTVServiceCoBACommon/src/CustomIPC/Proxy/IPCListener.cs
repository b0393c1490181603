namespace Tizen.TV.Service.CoBA.Common.CustomIPC.Proxy
{
    /// <summary>
    /// IPCListener class
    /// </summary>
    public sealed class IPCListener : CallbackBase
    {
        /// <summary>
        /// Class Creator
        /// </summary>
        /// <param name="once">Setting one-time-use or not</param>
        public IPCListener(bool once = false) : base(1, once)
        {
            // Privileges are checked when each listener is created.
            FSPrivilegeUtil.PrivilegeChecker();
        }

        /// <summary>
        /// Delegate to registe reply event from native
        /// </summary>
        /// <param name="e">Reply messege from native</param>
        public delegate void Callback(Tizen.Applications.Bundle e);

        /// <summary>
        /// Event registed to reply from native
        /// </summary>
        public event Callback Received;

        /// <summary>
        /// OnReceived event
        /// </summary>
        /// <param name="bundle">Reply messege from native</param>
        internal override void OnReceivedEvent(Tizen.Applications.Bundle bundle)
        {
            // Exceptions from subscribers are logged and swallowed, so a failing handler does not
            // propagate to the code delivering the bundle.
            try
            {
                Received?.Invoke(bundle);
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e);
            }
        }
    }
}
