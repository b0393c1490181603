/*
 * Keeps a process-wide list of OnBPIListener objects and passes each BPIEvent to every live one.
 * Listeners are held by weak reference, and a lock on the list guards registration and removal.
 * SendBpiEvent copies the live targets under that lock, then calls each one's OnBPIEvent outside
 * it.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    internal class BPIStateManager : Singleton<BPIStateManager>
    {
        public Action<BPIEvent>? BpiEvent = null;

        /// <summary>
        /// Weak references let a listener be garbage-collected without unregistering. Dead entries
        /// stay in the list until UnregisterEvent sweeps them.
        /// </summary>
        List<WeakReference<OnBPIListener>> listEvent = new List<WeakReference<OnBPIListener>>(); // Event

        public void RegisterEvent(OnBPIListener listener)
        {
            FSLogger.DebugC("%s1", "[PERFORMANCE_TEST]: RegisterEvent");
            lock (listEvent)
            {
                listEvent.Add(new WeakReference<OnBPIListener>(listener));
            }
            FSLogger.DebugC("%s1", "[PERFORMANCE_TEST]: RegisterEvent END");
        }

        public void UnregisterEvent(OnBPIListener listener)
        {
            FSLogger.DebugC("%s1", "[PERFORMANCE_TEST]: UnregisterEvent");
            lock (listEvent)
            {
                // Also drops every entry whose target is gone, so any unregister call clears out
                // collected listeners.
                listEvent.RemoveAll(item => item.Get<OnBPIListener>() == listener || item.Get<OnBPIListener>() == null);
            }
            FSLogger.DebugC("%s1", "[PERFORMANCE_TEST]: UnregisterEvent END");
        }

        public void SendBpiEvent(BPIEvent e)
        {
            List<OnBPIListener> list = new List<OnBPIListener>(); // Event
            // Taking a snapshot first means a listener that registers or unregisters inside
            // OnBPIEvent does not change the list being enumerated.
            lock (listEvent)
            {
                foreach (var bpiEvent in listEvent)
                {
                    OnBPIListener? outObj; bpiEvent.TryGetTarget(out outObj);
                    if (outObj != null)
                    {
                        list.Add(outObj);
                    }
                }
            }

            // The count is 1-based, so the second of three listeners logs (2/3).
            int index = 0;
            foreach (var bpiEvent in list)
            {
                index++;
                FSLogger.ErrorC("[%s1] Send -> %s2 (%d1/%d2)", FSLogger.GetEnumName(e), bpiEvent.GetType().Name, index, list.Count);

                bpiEvent.OnBPIEvent(e);
            }
            FSLogger.ErrorC("[%s1] Send Finished", FSLogger.GetEnumName(e));
        }
    }
}
