/*
 * Holds one app's sync display state (dim flag, progress value and progress image) with a list of
 * weakly held listeners, and pushes that state or an install-complete signal to them. Both invoke
 * methods copy the still-alive listeners while holding the shared lock, then call them after
 * releasing it, so callbacks never run under the lock.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal sealed class AppSyncData
    {
        /// <summary>
        /// Lock object supplied by the constructor rather than created here, so whoever passes it
        /// shares the same guard over listListener.
        /// </summary>
        private readonly object sync;
        internal bool dim = false;
        internal int progress = 0;
        internal string progress_img = "";
        /// <summary>
        /// Weak references let a listener be garbage-collected without unregistering; collected
        /// entries are skipped when invoking but stay in the list.
        /// </summary>
        internal List<WeakReference<IAppSync>> listListener = new List<WeakReference<IAppSync>>();

        internal AppSyncData(bool dim, int progress, string progress_img, object sync)
        {
            this.dim = dim;
            this.progress = progress;
            this.progress_img = progress_img;
            this.sync = sync;
        }

        internal void InvokeListener()
        {
            FSLogger.DebugC("");
            // Snapshot of live listeners, filled under the lock so the callbacks below run outside
            // it.
            List<IAppSync> list = new List<IAppSync>();
            lock (sync)
            {
                foreach (WeakReference<IAppSync> reference in listListener) {
                    IAppSync listener = null;
                    reference.TryGetTarget(out listener);
                    FSLogger.DebugC("listener:%s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, (listener != null ? listener.ToString() : null));
                    if (listener != null) {
                        list.Add(listener);
                    }
                }
            }
            // dim, progress and progress_img are read here, outside the lock, at callback time.
            foreach (IAppSync listener in list) {
                FSLogger.DebugC("dim:%s1 progress:%d1", (long)progress, 9999999L, 9999999L, 9999999L, 9999999L, dim ? "T" : "F");
                listener.OnProgress(dim, progress, progress_img);
            }
        }

        /// <summary>
        /// Signals completion only; unlike InvokeListener it passes none of the progress state.
        /// </summary>
        internal void InvokeInstallcomplete()
        {
            FSLogger.ErrorC("");
            List<IAppSync> list = new List<IAppSync>();
            lock (sync)
            {
                foreach (WeakReference<IAppSync> reference in listListener) {
                    IAppSync listener = null;
                    reference.TryGetTarget(out listener);
                    FSLogger.DebugC("listener:%s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, (listener != null ? listener.ToString() : null));
                    if (listener != null) {
                        list.Add(listener);
                    }
                }
            }
            foreach (IAppSync listener in list) {
                listener.OnInstallcomplete();
            }
        }
    }
}
