/*
 * Base for the per-client services the stub creates on each connection; subclasses fill
 * functionList from RegisterFunction and the stub resolves incoming function IDs through
 * GetFunction. Sender and Instance are set by the stub after construction, and Instance is what
 * the stub matches incoming requests against. Disposal empties and drops the function table under
 * the same lock GetFunction takes, so a concurrent lookup sees either the full table or null.
 */
namespace Tizen.TV.Service.CoBA.Common.CustomIPC.Stub
{
    using global::System.Collections.Generic;
    using Tizen.Applications.RPCPort;
    /// <summary>
    /// Service Base Class
    /// </summary>
    public abstract class ServiceBase
    {
        private bool disposed = false;

        /// <summary>
        /// Maps function IDs from incoming parcels to their handlers; becomes null after Dispose.
        /// </summary>
        protected Dictionary<string, FunctionDelegate> functionList = new Dictionary<string, FunctionDelegate>();

        private object autolock = new object();

        /// <summary>
        /// Sender name
        /// </summary>
        public string Sender { get; internal set; }

        /// <summary>
        /// Instance
        /// </summary>
        public string Instance { get; internal set; }

        protected ServiceBase()
        {
        }

        /// <summary>
        /// Reached only without a prior Dispose call; it passes false, so only the disposed flag is
        /// set.
        /// </summary>
        ~ServiceBase()
        {
            FSLogger.DebugC("");
            Dispose(false);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            FSLogger.DebugC("dispoe: %s1", Instance);
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                lock (autolock)
                {
                    functionList.Clear();
                    functionList = null;
                }
            }
            disposed = true;
        }

        /// <summary>
        /// Register a method
        /// </summary>
        protected abstract void RegisterFunction();

        /// <summary>
        /// Yields null both for an unknown ID and after disposal; the stub invokes through a
        /// null-conditional, so such calls do nothing.
        /// </summary>
        internal void GetFunction(string functionID, out FunctionDelegate function)
        {
            lock (autolock)
            {
                if (functionList == null)
                {
                    FSLogger.ErrorC("%s1, functionlist is null", functionID);
                    function = null;
                    return;
                }
                functionList.TryGetValue(functionID, out function);
            }
        }

        /// <summary>
        /// On Connect Event
        /// </summary>
        public abstract void OnConnected();

        /// <summary>
        /// On Terminate Event
        /// </summary>
        public abstract void OnTerminate();

        /// <summary>
        /// register IPC listener
        /// </summary>
        /// <param name="listener"></param>
        public abstract void RegisterListener(IPCListener listener);

        /// <summary>
        /// unregister IPC listener
        /// </summary>
        /// <param name="listener"></param>
        public abstract void UnregisterListener(IPCListener listener);
    }
}
