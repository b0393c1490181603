/*
 * Keeps, for each Hybridcast event kind, a list of weak references to listeners. A kind is
 * registered with the platform event subscriber when its first listener is added, and unregistered
 * once its list becomes empty. The singleton constructor installs one callback on that subscriber.
 * Incoming events are copied, under the lock, into a list of live listeners with duplicates
 * removed, and each listener is then called through FSEventManager.Send after the lock is
 * released. Every access to the dictionary locks the dictionary itself.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public class HybridcastEventSubscriber : Singleton<HybridcastEventSubscriber>
    {
        private HybridcastEventSubscriber()
        {
            SetEventHandler();

            FSLogger.DebugC("HybridcastEventSubscriber CREATED");
        }

        ~HybridcastEventSubscriber()
        {
            delegateEventHandleFunc = null;

            lock (hybridcastEventListenerList)
            {
                foreach (KeyValuePair<HybridcastEvent, List<WeakReference<IHybridcastEventListener>>> hybridcastEventListener in hybridcastEventListenerList)
                {
                    // Tells the platform API to drop every kind still present before the
                    // dictionary is cleared.
                    UnsubscribeEvent(hybridcastEventListener.Key);
                }

                hybridcastEventListenerList.Clear();
            }

            FSLogger.DebugC("HybridcastEventSubscriber DESTORYED");
        }

        public void Subscribe(HybridcastEvent eventType, IHybridcastEventListener handler)
        {
            // Set only when this call creates the entry for the kind, so the platform registration
            // below happens once per kind and outside the lock.
            bool newItem = false;

            lock (hybridcastEventListenerList)
            {
                if (!hybridcastEventListenerList.ContainsKey(eventType))
                {
                    hybridcastEventListenerList.Add(eventType, new List<WeakReference<IHybridcastEventListener>>());

                    newItem = true;
                }

                // A handler already in the list is not added again, so repeated Subscribe calls
                // with the same handler leave one entry.
                if (hybridcastEventListenerList[eventType].Find(item => item.Get() == handler) == null)
                {
                    hybridcastEventListenerList[eventType].Add(new WeakReference<IHybridcastEventListener>(handler));

                    FSLogger.DebugC("Subscribe [%s1] %s2 Total : %d1", hybridcastEventListenerList[eventType].Count,
                            FSLogger.GetEnumName(eventType), handler?.ToString());
                }
            }

            if (newItem)
            {
                FSLogger.DebugC("IEventSubscriber Subscribe [%s1]", FSLogger.GetEnumName(eventType));

                try
                {
                    SubscribeEvent(eventType);
                }
                catch
                {
                    // Removing the whole entry also drops the handler just added, so the failed
                    // kind is left as if never subscribed before the exception is rethrown.
                    lock (hybridcastEventListenerList)
                    {
                        hybridcastEventListenerList.Remove(eventType);
                    }

                    throw;
                }
            }
        }

        public void Unsubscribe(HybridcastEvent eventType, IHybridcastEventListener handler)
        {
            lock (hybridcastEventListenerList)
            {
                // If the handler is not listed, nothing happens at all, and dead references are
                // not pruned either.
                if (hybridcastEventListenerList.ContainsKey(eventType)
                    && hybridcastEventListenerList[eventType].Find(item => item.Get() == handler) != null)
                {
                    hybridcastEventListenerList[eventType].RemoveAll(item => item.Get() == handler);
                    // Also prunes entries whose Get() returns null, so the count below only
                    // reflects references that still resolve.
                    hybridcastEventListenerList[eventType].RemoveAll(item => item.Get() == null);

                    FSLogger.DebugC("Unsubscribe [%s1] %s2 Total : %d1", hybridcastEventListenerList[eventType].Count,
                            FSLogger.GetEnumName(eventType), handler?.ToString());

                    // Once the list is empty, the kind is unregistered and removed, so a later
                    // Subscribe treats it as new and registers it with the platform again.
                    if (hybridcastEventListenerList[eventType].Count == 0)
                    {
                        UnsubscribeEvent(eventType);

                        hybridcastEventListenerList.Remove(eventType);
                    }
                }
            }
        }

        private void SetEventHandler()
        {
            // Runs only until the API is obtained; a null from the factory leaves the field null,
            // so SubscribeEvent can retry later.
            if (eventSubscriberAPI != null)
            {
                return;
            }

            eventSubscriberAPI = HybridcastAPIFactory.GetEventSubscriber();
            if (eventSubscriberAPI == null)
            {
                FSLogger.ErrorC("Can't get EventSubscriber API.");
                return;
            }

            // Held in a field so the delegate given to the platform stays referenced for as long
            // as this object lives.
            delegateEventHandleFunc = OnHybridcastEventReceived;

            eventSubscriberAPI.SetEventHandler(delegateEventHandleFunc);
        }

        private void SubscribeEvent(HybridcastEvent signalType)
        {
            if (eventSubscriberAPI == null)
            {
                SetEventHandler();
            }

            // This throws if the API is still null after the retry; Subscribe then drops the entry
            // it added, so a later Subscribe registers the kind again.
            eventSubscriberAPI.SubscribeEvent(signalType);
        }

        private void UnsubscribeEvent(HybridcastEvent signalType)
        {
            // Does nothing if the API was never obtained.
            eventSubscriberAPI?.UnsubscribeEvent(signalType);
        }

        private void OnHybridcastEventReceived(HybridcastEvent eventName, int param1, int param2, int param3)
        {
            FSLogger.DebugC("Event Received [EVENT] %s1, param1: %d1, param2: %d2, param3: %d3",
                        FSLogger.GetEnumName(eventName), param1, param2, param3);

            // Exceptions from dispatch are logged here and not passed back into the platform
            // callback.
            try
            {
                Notify(eventName, param1, param2, param3);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        private void Notify(HybridcastEvent type, int param1, int param2, int param3)
        {
            // A snapshot, so listener callbacks run without holding the lock; Contains filters out
            // a listener that appears twice.
            List<IHybridcastEventListener> listeners = new List<IHybridcastEventListener>();

            lock (hybridcastEventListenerList)
            {
                if (hybridcastEventListenerList.TryGetValue(type, out List<WeakReference<IHybridcastEventListener>> refList))
                {
                    foreach (WeakReference<IHybridcastEventListener> listenerRef in refList)
                    {
                        listenerRef.TryGetTarget(out IHybridcastEventListener listener);

                        if (listener != null && !listeners.Contains(listener))
                        {
                            FSLogger.DebugC(" Add [%s1]:: %s2", FSLogger.GetEnumName(type), listener?.ToString());

                            listeners.Add(listener);
                        }
                    }
                }
            }

            foreach (IHybridcastEventListener listener in listeners)
            {
                // Each queued action captures its own listener and builds its own
                // HybridcastEventArgs from the received values.
                FSEventManager.Send(O =>
                {
                    listener.OnHybridcastEvent(new HybridcastEventArgs(type, param1, param2, param3));
                });
            }
        }

        private EventHandleFunc delegateEventHandleFunc = null;

        private IEventSubscriber eventSubscriberAPI = null;

        /// <summary>
        /// Weak references mean a subscription alone does not keep a listener alive.
        /// </summary>
        private readonly Dictionary<HybridcastEvent, List<WeakReference<IHybridcastEventListener>>> hybridcastEventListenerList = new();
    }
}
