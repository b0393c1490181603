/*
 * Keeps one channel cache per source type for context-aware TV channels and passes change events
 * on to listeners that are held weakly. When the feature is supported, the singleton subscribes to
 * the platform's channel-changed event and to a TVS StatusReady signal. Either path reaches
 * UpdateContextAwareCaches, which syncs a snapshot of every cache on a background task and
 * notifies listeners only for sources whose sync returned true. Caches are created the first time
 * GetContextAwareChannelList is called for a source, and each cache can push updates back through
 * OnContextAwareCacheUpdated. One static lock guards both dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tizen.TV.ContextAware;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using static Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public sealed class ContextAwareChManager : Singleton<ContextAwareChManager>, ITvsSignalListener
    {
        /// <summary>
        /// Shared across instances and guarding both dictionaries; cache syncs and listener
        /// callbacks run outside it.
        /// </summary>
        private static readonly object AutoLock = new object();
        /// <summary>
        /// Listeners are held through weak references, so registering does not keep them alive;
        /// collected entries are pruned only in UnregisterEventHandler.
        /// </summary>
        private Dictionary<SourceType, List<WeakReference<IContextAwareEventListener>>> listContextAwareEventNotify = new Dictionary<SourceType, List<WeakReference<IContextAwareEventListener>>>();
        /// <summary>
        /// One cache per source, added on first request and never removed here.
        /// </summary>
        private Dictionary<SourceType, ContextAwareChCache> Caches = new Dictionary<SourceType, ContextAwareChCache>();

        /// <summary>
        /// Both subscriptions are made only when context aware is supported. An exception is only
        /// logged, so the instance can end up with neither subscription or with just the first.
        /// </summary>
        private ContextAwareChManager()
        {
            try
            {
                if (LiveTVUtil.IsContextAwareSupported)
                {
                    ContextAwareManager.ChannelChanged += OnContextAwareChanged;
                    TVSSignalSubscriber.GetInstance().Subscribe(ContextAwareExtensions.StatusReady, this);
                }
            }
            catch (Exception e)
            {
                ErrorC("Exception %s1", s1: e.Message);
            }
        }

        /// <summary>
        /// Undoes the constructor's subscriptions in reverse order, under the same support check.
        /// </summary>
        ~ContextAwareChManager()
        {
            try
            {
                if (LiveTVUtil.IsContextAwareSupported)
                {
                    TVSSignalSubscriber.GetInstance().Unsubscribe(ContextAwareExtensions.StatusReady, this);
                    ContextAwareManager.ChannelChanged -= OnContextAwareChanged;
                }
            }
            catch (Exception e)
            {
                ErrorC("Exception %s1", s1: e.Message);
            }
        }

        /// <summary>
        /// Returns null rather than an empty list when the feature is unsupported, so callers must
        /// check for null. The first call for a source creates its cache with
        /// OnContextAwareCacheUpdated as the callback, and the read happens under the lock.
        /// </summary>
        public List<ContextAwareChannel> GetContextAwareChannelList(SourceType source)
        {
            if (!LiveTVUtil.IsContextAwareSupported)
            {
                ErrorC("Context Aware is not supported");
                return null;
            }

            List<ContextAwareChannel> newList = null;

            lock (AutoLock)
            {
                if (!Caches.ContainsKey(source))
                {
                    Caches.Add(source, new ContextAwareChCache(source, OnContextAwareCacheUpdated));
                }

                newList = Caches[source].GetChannelList();
            }

            return newList;
        }
        /// <summary>
        /// Runs under the lock and logs any exception without rethrowing it, so the caller gets no
        /// sign that the removal failed.
        /// </summary>
        public void RequestToRemoveChannel(ContextAwareSrcExtType extSrcType, int major, int minor, string serviceID, SourceType sourceType)
        {
            lock (AutoLock)
            {
                try
                {
                    DebugC("RemoveChannelFromListWithServiceID(%d1, %d2, %s1, %s2)", d1: major, d2: minor, s1: serviceID, s2: GetEnumName(extSrcType));
                    ContextAwareManager.RemoveChannelFromListWithServiceID(major, minor, serviceID, extSrcType);
                }
                catch (Exception e)
                {
                    Exception(e);
                }
            }
        }

        /// <summary>
        /// Duplicates are not checked: registering the same handler twice adds two entries, and it
        /// is then notified twice per event.
        /// </summary>
        public void RegisterEventHandler(IContextAwareEventListener handler, SourceType source)
        {
            lock (AutoLock)
            {
                if (!listContextAwareEventNotify.ContainsKey(source))
                {
                    listContextAwareEventNotify.Add(source, new List<WeakReference<IContextAwareEventListener>>());
                }

                listContextAwareEventNotify[source].Add(new WeakReference<IContextAwareEventListener>(handler));

                // The logged total counts sources, not the listeners registered for this source.
                DebugC("RegisterEventHandler %s1 Total : %d1", d1: listContextAwareEventNotify.Count, s1: handler?.ToString());
            }
        }

        public void UnregisterEventHandler(IContextAwareEventListener handler, SourceType source)
        {
            lock (AutoLock)
            {
                if (!listContextAwareEventNotify.ContainsKey(source))
                {
                    return;
                }

                // Removes every entry for this handler and every entry whose target was collected,
                // so a single call also clears duplicates.
                listContextAwareEventNotify[source].RemoveAll(item =>
                {
                    item.TryGetTarget(out IContextAwareEventListener listener);
                    return (listener == null || listener == handler);
                });

                DebugC("UnregisterEventHandler %s1 Total : %d1", d1: listContextAwareEventNotify.Count, s1: handler?.ToString());
            }
        }

        public ContextAwareSrcExtType GetSourceExtType(string sourceExt)
        {
            return ContextAwareChCache.GetSourceExtType(sourceExt);
        }

        /// <summary>
        /// For each source, live listeners are copied under the lock and then invoked outside it.
        /// This way a slow callback, or one that calls back into this manager, does not hold other
        /// threads on the lock. Sources with no registered listeners are skipped.
        /// </summary>
        private void NotifyContextAwareChanged(ContextAwareEventType eventType, List<SourceType> sourcelist)
        {
            foreach (SourceType source in sourcelist)
            {
                List<IContextAwareEventListener> listeners = new List<IContextAwareEventListener>();

                lock (AutoLock)
                {
                    if (!listContextAwareEventNotify.ContainsKey(source))
                    {
                        continue;
                    }

                    foreach (WeakReference<IContextAwareEventListener> wref in listContextAwareEventNotify[source])
                    {
                        wref.TryGetTarget(out IContextAwareEventListener listenerDo);
                        if (listenerDo != null)
                        {
                            listeners.Add(listenerDo);
                        }
                    }
                }

                // Times the whole notification loop for this event and source.
                using (var delay = new CheckTime($"Notifying Context Aware Changed Event::{eventType}/{source}"))
                {
                    foreach (IContextAwareEventListener listener in listeners)
                    {
                        listener.OnContextAwareEvent(eventType, source);
                    }
                }
            }
        }

        /// <summary>
        /// The task is not awaited, so this returns before syncing finishes, and listeners are
        /// notified on a worker thread.
        /// </summary>
        private void UpdateContextAwareCaches(ContextAwareEventType eventType)
        {
            InfoC("UpdateContextAwareCaches");

            try
            {
                // update context aware caches
                var task = Task.Run(() =>
                {
                    List<SourceType> updatedSources = new List<SourceType>();
                    List<KeyValuePair<SourceType, ContextAwareChCache>> snapshot;
                    lock (AutoLock)
                    {
                        // The snapshot lets Sync run without the lock, so
                        // GetContextAwareChannelList can still add caches meanwhile. A cache added
                        // after the copy is not synced in this round.
                        snapshot = new List<KeyValuePair<SourceType, ContextAwareChCache>>(this.Caches);
                    }

                    foreach (KeyValuePair<SourceType, ContextAwareChCache> cache in snapshot)
                    {
                        // Only sources whose Sync returned true are collected. For example, if
                        // there are three caches and one returns true, only that source's
                        // listeners get the event.
                        bool result = cache.Value.Sync();
                        if (result)
                        {
                            updatedSources.Add(cache.Key);
                        }
                    }

                    if (updatedSources.Count != 0)
                    {
                        NotifyContextAwareChanged(eventType, updatedSources);
                    }
                });
            }
            catch (Exception ex)
            {
                Exception(ex);
            }
        }

        private void OnContextAwareChanged(object sender, ChannelChangedEventArgs eventArg)
        {
            InfoC("------------------ OnContextAwareChanged --------------------- BEGIN");
            InfoC("[EventType] %s1", s1: GetEnumName(eventArg.EventType));
            InfoC("[EventSize] %d1", d1: eventArg.EventSize);
            InfoC("[EventData] %s1", s1: eventArg.EventData);

            // Only channel-list changes and current-channel info syncs trigger a refresh; other
            // event types are only logged.
            switch (eventArg.EventType)
            {
                case ContextAwareEventType.ChannelListChanged:
                case ContextAwareEventType.CurChInfoUpdateSync:
                    UpdateContextAwareCaches(eventArg.EventType);
                    break;
                default:
                    /* No Operation */
                    break;
            }

            DebugC("------------------ OnContextAwareChanged --------------------- END");
        }

        public void OnTvsSignalReceived(Tizen.TV.Broadcast.TVService.Types.SignalType type)
        {
            DebugC("[TVS Signal Received] %s1", s1: GetEnumName(type));

            // Sends the listeners CurChInfoUpdateSync as the event type, the same as a platform
            // info sync.
            if (type == ContextAwareExtensions.StatusReady)
            {
                // Force UI to query the most updated data
                UpdateContextAwareCaches(ContextAwareEventType.CurChInfoUpdateSync);
            }
        }

        /// <summary>
        /// Runs on the cache's calling thread. The list argument is not forwarded: listeners
        /// receive only the source and CurChInfoUpdateSync.
        /// </summary>
        public void OnContextAwareCacheUpdated(SourceType source, List<ContextAwareChannel> newCache)
        {
            List<SourceType> sourcelist = new List<SourceType>();
            sourcelist.Add(source);
            NotifyContextAwareChanged(ContextAwareEventType.CurChInfoUpdateSync, sourcelist);
        }
    }
}
