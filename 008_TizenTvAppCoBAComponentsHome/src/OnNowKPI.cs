/*
 * Receives common events from the BPI extension instance and passes "SelectKPI" events to the
 * component registered under the event's compID. Handlers are stored by id as weak references
 * under one lock. Registration rejects null handlers and duplicate ids. Dispatch copies clickType
 * and focusTime into an OnNowKPIEventArgs and invokes the handler outside the lock.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home {
    /// <summary>
    /// type carries the event type; data has exactly two keys, "clickType" and "focusTime".
    /// </summary>
    public class OnNowKPIEventArgs {
        public string type;
        public Dictionary<string, string> data;
    }

    public class OnNowKPI: Singleton<OnNowKPI> {
        private object handlerLock = new object();
        /// <summary>
        /// Handlers are held weakly, so a caller must keep its own reference to the delegate or
        /// dispatch will find it collected.
        /// </summary>
        private Dictionary<string, WeakReference<OnNowKPIEventReceived> > kpiHandlers = new Dictionary<string, WeakReference<OnNowKPIEventReceived>>();

        private OnNowKPI() {
            BPIFactory.GetExtInstance()?.SetCommonEventCallback(CommonEventCallback);
        }

        public void RegisterEventHandler(string id, OnNowKPIEventReceived handler) {
            if(null == handler) {
                FSLogger.Error("handler is null");
                return;
            }

            lock(handlerLock) {
                // A second registration under an existing id is ignored and the first handler
                // stays.
                if(kpiHandlers.ContainsKey(id)) {
                    FSLogger.Error("Already Registered: %s1", id);
                    return;
                }

                kpiHandlers.Add(id, new WeakReference<OnNowKPIEventReceived>(handler));
                FSLogger.Debug("Register: %s1", id);
            }
        }

        public void UnregisterEventHandler(string id) {
            lock(handlerLock) {
                // Unknown ids are a no-op, but the debug line is still logged.
                if(kpiHandlers.ContainsKey(id)) {
                    kpiHandlers.Remove(id);
                }

                FSLogger.Debug("Unregister: %s1", id);
            }
        }

        private void CommonEventCallback(Dictionary<string, string> result) {
            foreach(KeyValuePair<string, string> item in result) {
                FSLogger.Debug("%s1 - %s2", item.Key, item.Value);
            }

            // A missing "type" leaves eventType null, which fails the comparison and returns.
            result.TryGetValue("type", out var eventType);
            if("SelectKPI" != eventType) {
                FSLogger.Debug("No handling event. %s1", eventType);
                return;
            }

            result.TryGetValue("compID", out var compID);
            result.TryGetValue("clickType", out var clickType);
            result.TryGetValue("focusTime", out var focusTime);
            // All three fields must be non-empty, e.g. compID "a", clickType "b", focusTime ""
            // drops the event.
            if(!string.IsNullOrEmpty(compID) && !string.IsNullOrEmpty(clickType) && !string.IsNullOrEmpty(focusTime)) {
                InvokeCallback(eventType, compID, clickType, focusTime);
            }
        }

        private void InvokeCallback(string eventType, string compID, string clickType, string focusTime) {
            OnNowKPIEventReceived callback = null;
            lock(handlerLock) {
                if(!this.kpiHandlers.ContainsKey(compID)) {
                    FSLogger.Error("Not registered id... %s1", compID);
                    return;
                }

                // If the target was collected, callback stays null; the entry itself is not
                // removed here.
                if(this.kpiHandlers.TryGetValue(compID, out var kpiHandler)) {
                    kpiHandler.TryGetTarget(out callback);
                }
            }

            if(null == callback) {
                FSLogger.Error("Failed to get handler... %s1", compID);
                return;
            }

            OnNowKPIEventArgs args = new OnNowKPIEventArgs();
            args.type = eventType;
            args.data = new Dictionary<string, string>() {
                { "clickType", clickType },
                { "focusTime", focusTime }
            };

            FSLogger.Debug("Invoke. %s1", compID);
            // Called after the lock is released, so a handler may register or unregister without
            // deadlocking.
            callback.Invoke(args);
        }
    }
}
