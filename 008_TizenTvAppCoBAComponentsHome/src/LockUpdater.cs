/*
 * Runs registered channel lock callbacks on a background thread when the channel manager config
 * value changes to 0, if the country and config allow channel lock. Only one update thread runs at
 * a time. A request that arrives while it runs sets a retry flag, and the finishing thread then
 * starts one more run. Callbacks are held through weak references and copied under a lock before
 * being called outside it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    class LockUpdater : Singleton<LockUpdater>, IAdditionalConfigIntListener
    {
        const string VCONF_CHANNEL_MANAGER_STATE = "memory/org.tizen.channel-manager/channel_manager_on";

        private Thread lockUpdateThread = null;
        private object threadLock = new object();
        /// <summary>
        /// Set by requests arriving while a thread runs; several such requests collapse into a
        /// single rerun.
        /// </summary>
        private bool retryFlag = false;

        private List<WeakReference<ChannelLockUpdate>> manualLockUpdateCallbacks =
            new List<WeakReference<ChannelLockUpdate>>();

        private object listenerLock = new object();
        /// <summary>
        /// -1 marks that the country code has not been read yet; the first read caches it.
        /// </summary>
        private int digitalCountryCode = -1;

        /// <summary>
        /// Checked on every request: a cached country code of 0 or 87 disables channel lock, and
        /// any other code defers to the IsChannelLock config flag, which is read fresh each time.
        /// </summary>
        private bool isChannelLockSupported
        {
            get
            {
                if (digitalCountryCode == -1)
                {
                    digitalCountryCode = LiveTVUtil.GetDigitalCountryCode();
                }

                if (digitalCountryCode == 0 || digitalCountryCode == 87) // 0 - Unknown Issue
                {
                    return false;
                }
                else
                {
                    FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.IsChannelLock, out bool isChannelLock);
                    return isChannelLock;
                }
            }
        }


        private LockUpdater() : base()
        {
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(VCONF_CHANNEL_MANAGER_STATE, this);
        }

        ~LockUpdater()
        {
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(VCONF_CHANNEL_MANAGER_STATE, this);
        }

        public void RegisterLockUpdateCallback(ChannelLockUpdate handler)
        {
            if (handler == null)
            {
                FSLogger.ErrorC("handler is null");
            }
            else
            {
                lock (listenerLock)
                {
                    manualLockUpdateCallbacks.Add(new WeakReference<ChannelLockUpdate>(handler));
                }
            }
        }

        public void UnregisterLockUpdateCallback(ChannelLockUpdate handler)
        {
            lock (listenerLock)
            {
                // Removes every live entry equal to the handler, so duplicates registered earlier
                // are all dropped.
                manualLockUpdateCallbacks.RemoveAll(item => item.TryGetTarget(out var target) && target == handler);
            }
        }

        public void OnChange(string key, int changedValue)
        {
            if (key == VCONF_CHANNEL_MANAGER_STATE && changedValue == 0)
            {
                StartUpdateThread();
            }
        }

        private void StartUpdateThread()
        {
            if (!isChannelLockSupported)
            {
                FSLogger.DebugC("Channel Lock Not Supported");
                return;
            }

            FSLogger.InfoC("Channel Lock Supported");
            lock (threadLock)
            {
                if (lockUpdateThread != null)
                {
                    FSLogger.DebugC("Lock Update thread is running");
                    retryFlag = true;
                    return;
                }

                // Otherwise a new thread is started; the field then points to the
                // newest thread.
                lockUpdateThread = new Thread((o) =>
                {
                    // Callbacks run on this background thread, not on the thread that reported the
                    // config change.
                    InvokeCallbacks();
                });
                lockUpdateThread.IsBackground = true;
                lockUpdateThread.Start();
            }
        }

        private void InvokeCallbacks()
        {
            FSLogger.InfoC("[START] InvokeCallbacks");
            List<ChannelLockUpdate> tmpList = new List<ChannelLockUpdate>();

            lock (listenerLock)
            {
                foreach (var listenerWeakRef in manualLockUpdateCallbacks)
                {
                    listenerWeakRef.TryGetTarget(out var cb);
                    if (cb != null)
                    {
                        tmpList.Add(cb);
                    }
                }
            }

            foreach (var cb in tmpList)
            {
                if (cb == null) continue;
                cb();
            }

            bool retry = false;
            // Reading the flag and clearing the thread slot in one locked step means a request
            // just before this sets the flag, while one just after starts a new thread itself.
            lock (threadLock)
            {
                retry = retryFlag;
                lockUpdateThread = null;
                retryFlag = false;
            }

            FSLogger.InfoC("[DONE] InvokeCallbacks, retry: %s1", retry ? "T" : "F");

            if (retry)
            {
                // The rerun passes the same support check again and can itself schedule further
                // reruns.
                StartUpdateThread();
            }
        }
    }
}
