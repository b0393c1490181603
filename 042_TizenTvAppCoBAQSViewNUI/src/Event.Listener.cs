/*
 * Keeps the library's listener registry as weak references, so registering a listener does not
 * keep it alive, and sends BPI events to the listeners that still exist. TTSChange only logs, and
 * IsWidgetHandled reports true for any key.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    public partial class CoBAImpl : LibraryBase
    {
        /// <summary>
        /// Guarded by _listLock. Duplicates are allowed, so a listener registered twice gets each
        /// event twice.
        /// </summary>
        private readonly List<WeakReference<OnBPIListener>> _listEvent = new List<WeakReference<OnBPIListener>>();
        private readonly object _listLock = new object();

        //메인앱 -> UI
        public void RegisterEvent(OnBPIListener listener)
        {
            CommLogger.InfoC($"{listener}");
            lock (_listLock)
            {
                _listEvent.Add(new WeakReference<OnBPIListener>(listener));
            }
        }
        public void UnregisterEvent(OnBPIListener listener)
        {
            CommLogger.InfoC($"{listener}");
            lock (_listLock)
            {
                // Also purges entries whose target has been collected, and removes every duplicate
                // of the listener.
                _listEvent.RemoveAll(item => !item.TryGetTarget(out OnBPIListener target) || target == listener);
            }
        }
        public void TTSChange(bool bEnable)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] ");

        }

        public bool IsWidgetHandled(int key)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] ");
            return true;
        }
        private void InvokeBPIEvent(BPIEvent e)
        {
            {
                // Live targets are copied under the lock and called after it is released, so a
                // listener may register or unregister from its callback without changing the list
                // mid-iteration.
                List<OnBPIListener> listTmp = new List<OnBPIListener>();
                lock (_listLock)
                {
                    foreach (WeakReference<OnBPIListener> item in _listEvent)
                    {
                        OnBPIListener res;
                        item.TryGetTarget(out res);
                        if (res != null)
                        {
                            listTmp.Add(res);
                        }
                    }
                }
                foreach (OnBPIListener item in listTmp)
                {
                    item.OnBPIEvent(e);
                }

            }
        }
    }
}
