/*
 * Base class that registers each new object with the shared TVServiceAPI instance when it is
 * constructed and unregisters it when it is disposed. It also hands out a per-object trace number
 * on first use, built from the process id and a process-wide counter.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    class TVSDisposable : IDisposable
    {
        private const long INVALID_TRACE_ID = 0;
        /// <summary>
        /// Shared by all instances and incremented atomically, so two objects that get trace ids in
        /// one process receive different counter values.
        /// </summary>
        private static long _counter = 0;

        private bool disposedValue = false;
        private long _traceId;

        internal long traceId
        {
            get
            {
                Logger.Debug("traceId");
                // Zero marks an id that has not been assigned, so the first read computes it and
                // later reads reuse it. With process id 1200 and two earlier first reads on other
                // objects, the counter becomes 3 and the id is 1203.
                if (0 == _traceId)
                {
                    using (Process p = Process.GetCurrentProcess())
                    {
                        _traceId = p.Id;
                        _traceId += Interlocked.Increment(ref _counter);
                    }
                }
                return _traceId;
            }
        }
        public TVSDisposable()
        {
            _traceId = INVALID_TRACE_ID;
            TVServiceAPI.Instance().AddTVSDisposable(this);

            Logger.Debug("Create TVSDisposable object");
        }

        protected virtual void Dispose(bool disposing)
        {
            Logger.Debug($"Dispose(%{disposing})");
            // The flag makes repeated Dispose calls unregister the object only once.
            if (!disposedValue)
            {
                if (disposing)
                {
                }

                TVServiceAPI.Instance().RemoveTVSDisposable(this);
                Logger.Debug("Destroy TVSDisposable object");
                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public virtual void Dispose()
        {
            Logger.Debug("Dispose");
            // Do not change this code. Put clean-up code in Dispose(bool disposing) above.
            Dispose(true);
        }
    }
}
