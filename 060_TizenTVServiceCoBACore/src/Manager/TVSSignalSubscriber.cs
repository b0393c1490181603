/*
 * Routes signals from the TV service to in-process listeners. The singleton constructor creates
 * one service subscriber whose callback is OnTvsSignalCallback. Listeners register under a (signal
 * type, profile, screen) key in one of two dictionaries that hold weak references: one for
 * immediate calls and one for delayed calls. The first listener added to a dictionary for a key
 * asks the service to subscribe to that key. When a signal arrives, video signals refresh
 * TvModeCache, then no-delay listeners are called directly and the remaining delayed listeners are
 * passed to FSEventManager.Send.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.Common;
namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public class TVSSignalSubscriber : Singleton<TVSSignalSubscriber>
    {
        /// <summary>
        /// Key type for both listener dictionaries. Equality compares all three fields by value, so
        /// keys built separately for the same signal, profile and screen find the same entry.
        /// </summary>
        private class SignalListenerKey : IEquatable<SignalListenerKey>
        {
            public Tizen.TV.Broadcast.TVService.Types.SignalType signalType;
            public Tizen.TV.Broadcast.TVService.Types.Profile profileId;
            public ushort screenId;

            public SignalListenerKey(Tizen.TV.Broadcast.TVService.Types.SignalType signalType, Tizen.TV.Broadcast.TVService.Types.Profile profileId, ushort screenId)
            {
                this.signalType = signalType;
                this.profileId = profileId;
                this.screenId = screenId;
            }

            public string Print()
            {
                return signalType.GetEnumName() + "-" + profileId.GetEnumName() + "-" + screenId.ToString();
            }

            public override int GetHashCode()
            {
                // Equal keys always give equal sums. Different keys can also collide, because the
                // components are added, and Equals then tells them apart.
                return signalType.GetHashCode() + profileId.GetHashCode() + screenId.GetHashCode();
            }

            public override bool Equals(Object obj)
            {
                // Any object that is not a SignalListenerKey becomes null after the cast and
                // compares unequal.
                return Equals(obj as SignalListenerKey);
            }

            public bool Equals(SignalListenerKey other)
            {
                return other != null && signalType == other.signalType && profileId == other.profileId && screenId == other.screenId;
            }
        }

        /// <summary>
        /// Defaults are Profile.Main and screen 0, the same values the short Subscribe overloads
        /// pass.
        /// </summary>
        private SignalListenerKey MakeSignalListenerKey(Tizen.TV.Broadcast.TVService.Types.SignalType signalType, Tizen.TV.Broadcast.TVService.Types.Profile profileId = Tizen.TV.Broadcast.TVService.Types.Profile.Main, ushort screenId = 0)
        {
            return new SignalListenerKey(signalType, profileId, screenId);
        }

        /// <summary>
        /// Assigned once, in the constructor through CreateSubscriber, and used by every Subscribe
        /// path to request service subscriptions.
        /// </summary>
        private Tizen.TV.Broadcast.TVService.API.Interface.ISignalSubscriber tvsSignalSubscriber = null;
        /// <summary>
        /// Delayed listeners. The dictionary also serves as its own lock. Weak references mean a
        /// registration does not keep its listener alive.
        /// </summary>
        private Dictionary<SignalListenerKey, List<WeakReference<ITvsSignalListener>>> tvsSignalNotifier = new Dictionary<SignalListenerKey, List<WeakReference<ITvsSignalListener>>>();
        /// <summary>
        /// Immediate listeners, with a separate lock. One key can appear in both dictionaries. A
        /// listener registered in both is called only here, because Notify skips anything already
        /// notified.
        /// </summary>
        private Dictionary<SignalListenerKey, List<WeakReference<ITvsSignalListener>>> tvsSignalNotifierWithoutDelay = new Dictionary<SignalListenerKey, List<WeakReference<ITvsSignalListener>>>();

        private TVSSignalSubscriber()
        {
            CreateSubscriber();
        }

        ~TVSSignalSubscriber()
        {
            tvsSignalSubscriber = null;
        }

        private bool CreateSubscriber()
        {
            using (new CheckTime("CreateSignalSubscriber"))
            {
                // A single callback handles every signal type, profile and screen. Dispatch by key
                // happens inside the callback.
                tvsSignalSubscriber = TVServiceAPI.Instance().CreateSignalSubscriber(OnTvsSignalCallback);
            }
            return tvsSignalSubscriber != null;
        }

        internal void Subscribe(Tizen.TV.Broadcast.TVService.Types.SignalType signalType)
        {
            FSLogger.DebugC("TVS ISignalSubscriber.Subscribe => " + signalType.GetEnumName());
            // Requests the service subscription without adding a dictionary entry. A later
            // SubscribeSignal for the same key will therefore request it again.
            tvsSignalSubscriber.Subscribe(signalType, new object(), Profile.Main, 0);
        }

        public void Subscribe(Tizen.TV.Broadcast.TVService.Types.SignalType signalType, ITvsSignalListener handler)
        {
            SubscribeSignal(signalType, Profile.Main, 0, handler);
        }

        public void Unsubscribe(Tizen.TV.Broadcast.TVService.Types.SignalType signalType, ITvsSignalListener handler)
        {
            UnsubscribeSignal(signalType, Profile.Main, 0, handler);
        }

        /// <summary>
        /// When notified, ITvsSignalEventListener instances receive
        /// OnTvsSignalReceivedWithSignalData with the profile, screen and payload instead of
        /// OnTvsSignalReceived.
        /// </summary>
        public void Subscribe(Tizen.TV.Broadcast.TVService.Types.SignalType signalType, Tizen.TV.Broadcast.TVService.Types.Profile profileId, ushort screenId, ITvsSignalEventListener handler)
        {
            SubscribeSignal(signalType, profileId, screenId, handler);
        }

        public void Unsubscribe(Tizen.TV.Broadcast.TVService.Types.SignalType signalType, Tizen.TV.Broadcast.TVService.Types.Profile profileId, ushort screenId, ITvsSignalEventListener handler)
        {
            UnsubscribeSignal(signalType, profileId, screenId, handler);
        }

        /// <summary>
        /// Listeners registered here are called synchronously on the service callback thread,
        /// before any delayed listener is dispatched.
        /// </summary>
        public void SubscribeForNoDelayedNotification(Tizen.TV.Broadcast.TVService.Types.SignalType signalType, ITvsSignalListener handler)
        {
            SubscribeSignal(signalType, Profile.Main, 0, handler, true);
        }

        public void UnsubscribeForNoDelayedNotification(Tizen.TV.Broadcast.TVService.Types.SignalType signalType, ITvsSignalListener handler)
        {
            UnsubscribeSignal(signalType, Profile.Main, 0, handler, true);
        }

        private void SubscribeSignal(Tizen.TV.Broadcast.TVService.Types.SignalType signalType, Tizen.TV.Broadcast.TVService.Types.Profile profileId, ushort screenId, ITvsSignalListener handler, bool noDelay = false)
        {
            bool needToRequestSubscribe = false;
            SignalListenerKey key = MakeSignalListenerKey(signalType, profileId, screenId);

            // noDelay never changes inside the method, so every repeated ternary picks the same
            // dictionary that is locked here.
            lock (noDelay ? tvsSignalNotifierWithoutDelay : tvsSignalNotifier)
            {
                if (!(noDelay ? tvsSignalNotifierWithoutDelay : tvsSignalNotifier).ContainsKey(key))
                {
                    (noDelay ? tvsSignalNotifierWithoutDelay : tvsSignalNotifier).Add(key, new List<WeakReference<ITvsSignalListener>>());
                    // Tracked separately for each dictionary. A key already present in the delayed
                    // map still triggers a new service request the first time it is added to the
                    // no-delay map.
                    needToRequestSubscribe = true;
                }

                // Prevents registering a handler twice under one key. References to collected
                // listeners are not pruned on this path.
                if ((noDelay ? tvsSignalNotifierWithoutDelay : tvsSignalNotifier)[key].Find(item => item.Get() == handler) == null)
                {
                    (noDelay ? tvsSignalNotifierWithoutDelay : tvsSignalNotifier)[key].Add(new WeakReference<ITvsSignalListener>(handler));
                    FSLogger.DebugC($"[{key.Print()}] {handler}, {(noDelay ? "No Delay Total" : "Total")}: {(noDelay ? tvsSignalNotifierWithoutDelay : tvsSignalNotifier)[key].Count}");
                }
            }

            // The service call happens after the lock is released, so the lock is never held
            // during the external request.
            if (needToRequestSubscribe)
            {
                FSLogger.DebugC("TVS ISignalSubscriber.Subscribe => " + key.Print());
                tvsSignalSubscriber.Subscribe(signalType, new object(), profileId, screenId);
            }
        }

        private void UnsubscribeSignal(Tizen.TV.Broadcast.TVService.Types.SignalType signalType, Tizen.TV.Broadcast.TVService.Types.Profile profileId, ushort screenId, ITvsSignalListener handler, bool noDelay = false)
        {
            lock (noDelay ? tvsSignalNotifierWithoutDelay : tvsSignalNotifier)
            {
                SignalListenerKey key = MakeSignalListenerKey(signalType, profileId, screenId);
                // If the key is unknown or the handler is not registered under it, the call does
                // nothing.
                if ((noDelay ? tvsSignalNotifierWithoutDelay : tvsSignalNotifier).ContainsKey(key) && (noDelay ? tvsSignalNotifierWithoutDelay : tvsSignalNotifier)[key].Find(item => item.Get() == handler) != null)
                {
                    (noDelay ? tvsSignalNotifierWithoutDelay : tvsSignalNotifier)[key].RemoveAll(item => item.Get() == handler);
                    (noDelay ? tvsSignalNotifierWithoutDelay : tvsSignalNotifier)[key].RemoveAll(item => item.Get() == null);

                    FSLogger.DebugC($"[{key.Print()}] {(noDelay ? "No Delay Total" : "Total")}: {(noDelay ? tvsSignalNotifierWithoutDelay : tvsSignalNotifier)[key].Count}, Handler: {handler}");

                    // Removing an empty key means the next SubscribeSignal for it sets
                    // needToRequestSubscribe and calls the service again. No service unsubscribe
                    // is made here.
                    if ((noDelay ? tvsSignalNotifierWithoutDelay : tvsSignalNotifier)[key].Count == 0)
                    {
                        (noDelay ? tvsSignalNotifierWithoutDelay : tvsSignalNotifier).Remove(key);
                    }
                }
            }
        }

        /// <summary>
        /// Always returns 0. Any exception from the cache or a listener is logged and not passed
        /// back to the service.
        /// </summary>
        private int OnTvsSignalCallback(Tizen.TV.Broadcast.TVService.Types.SignalType type, Tizen.TV.Broadcast.TVService.Types.Profile profile, ushort screenid, Tizen.TV.Broadcast.TVService.Types.SignalData signaldata, Object userdata)
        {
            try
            {
                FSLogger.ErrorC("[TVS Signal Received] " + type.GetEnumName() + ", " + profile.GetEnumName() + ", " + screenid);

                if (type == Tizen.TV.Broadcast.TVService.Types.SignalType.VIDEO_INFO || type == Tizen.TV.Broadcast.TVService.Types.SignalType.VIDEO_STATUS_INFO)
                {
                    // The cache is updated before any listener runs, so listeners see the
                    // refreshed state.
                    TvModeCache.GetInstance().OnTvsSignalReceived(type);
                }

                List<ITvsSignalListener> notifiedList;
                // The order matters. notifiedList collects the listeners called immediately, so
                // Notify can leave them out of the delayed dispatch.
                NotifyWithoutDelay(type, profile, screenid, signaldata, out notifiedList);
                Notify(type, profile, screenid, signaldata, notifiedList);
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }

            return 0;
        }

        private void NotifyWithoutDelay(Tizen.TV.Broadcast.TVService.Types.SignalType type, Tizen.TV.Broadcast.TVService.Types.Profile profile, ushort screenid, Tizen.TV.Broadcast.TVService.Types.SignalData signaldata, out List<ITvsSignalListener> notifiedList)
        {
            notifiedList = new List<ITvsSignalListener>();
            SignalListenerKey key = MakeSignalListenerKey(type, profile, screenid);
            lock (tvsSignalNotifierWithoutDelay)
            {
                // With no entry, notifiedList stays empty and Notify treats every delayed listener
                // as not yet notified.
                if (!tvsSignalNotifierWithoutDelay.TryGetValue(key, out var listeners))
                {
                    return;
                }
                // Live targets are copied while the lock is held and called after it is released.
                // A handler that subscribes or unsubscribes on the same thread would otherwise
                // modify the list during enumeration, because the lock is reentrant.
                foreach (var wRef in listeners)
                {
                    if (wRef.TryGetTarget(out ITvsSignalListener listener))
                    {
                        if (listener != null)
                        {
                            notifiedList.Add(listener);
                        }
                    }
                }
            }

            foreach (var listener in notifiedList)
            {
                // Each listener call runs inside its own CheckDeadlock scope, labeled with the
                // signal type and the listener.
                using (new CheckDeadlock($"OnTvsSignalReceived {type} [{listener}]"))
                {
                    // Event listeners get the full payload. Plain listeners get only the signal
                    // type.
                    if (listener is ITvsSignalEventListener)
                    {
                        (listener as ITvsSignalEventListener)?.OnTvsSignalReceivedWithSignalData(type, profile, screenid, signaldata);
                    }
                    else
                    {
                        listener.OnTvsSignalReceived(type);
                    }
                }
            }
        }

        private void Notify(Tizen.TV.Broadcast.TVService.Types.SignalType type, Tizen.TV.Broadcast.TVService.Types.Profile profile, ushort screenid, Tizen.TV.Broadcast.TVService.Types.SignalData signaldata, List<ITvsSignalListener> notifiedList)
        {
            List<ITvsSignalListener> tmpNotifierArr = new List<ITvsSignalListener>();
            SignalListenerKey key = MakeSignalListenerKey(type, profile, screenid);
            lock (tvsSignalNotifier)
            {
                if (tvsSignalNotifier.TryGetValue(key, out var tvsList))
                {
                    foreach (var item in tvsList)
                    {
                        item.TryGetTarget(out var target);
                        // Skips collected targets and duplicates within this dispatch. For
                        // example, if listener A is registered in both maps for VIDEO_INFO, it was
                        // already called in NotifyWithoutDelay and is left out here.
                        if (target != null && !tmpNotifierArr.Contains(target))
                        {
                            if (!notifiedList.Contains(target))
                            {
                                FSLogger.DebugC(" Add [" + type.GetEnumName() + "]:: " + (target != null ? target.ToString() : null));
                                tmpNotifierArr.Add(target);
                            }
                        }
                    }
                }
            }

            foreach (var listener in tmpNotifierArr)
            {
                // Each listener gets its own callback through FSEventManager.Send instead of being
                // called here. The lambda keeps a strong reference to the listener and captures
                // the signal arguments until the callback runs.
                FSEventManager.Send<FSEventManager.Object>(o =>
                {
                    if (listener is ITvsSignalEventListener)
                    {
                        (listener as ITvsSignalEventListener)?.OnTvsSignalReceivedWithSignalData(type, profile, screenid, signaldata);
                    }
                    else
                    {
                        listener.OnTvsSignalReceived(type);
                    }
                }, null);
            }
        }
    }
}
