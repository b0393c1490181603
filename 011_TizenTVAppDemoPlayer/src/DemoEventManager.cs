/*
 * Routes app events by ID to registered handlers and runs them through the synchronization context
 * captured at startup, so handlers run on the UI loop. Initialize must run on the UI thread before
 * any send, because both send methods use the captured context. AddEvent chains handlers for one
 * ID into a single multicast delegate. SendEvent queues each handler and returns at once, while
 * SendEventSync waits for each one in turn. The table is a plain static Dictionary with no
 * locking.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using Tizen.Applications;

namespace Tizen.TV.App.DemoPlayer
{
    internal static class DemoEventManager
    {
        private static SynchronizationContext uiSynchronizationContext = null;
        private static Dictionary<DEMO_EVENT_ID, Action<DEMO_EVENT_ID, object>> EventTable = new();

        public static void Initialize()
        {
            // When no context is installed yet, Tizen's own context is set up so that Current is
            // non-null before it is captured.
            if (SynchronizationContext.Current == null)
            {
                TizenSynchronizationContext.Initialize();
            }
            uiSynchronizationContext = SynchronizationContext.Current;
        }

        public static void AddEvent(DEMO_EVENT_ID EventID, Action<DEMO_EVENT_ID, object> ActionItem)
        {
            if (EventTable.ContainsKey(EventID))
            {
                // Handlers are combined, not replaced, so adding the same handler twice makes it
                // run twice per send.
                EventTable[EventID] += ActionItem;
            }
            else
            {
                EventTable.Add(EventID, ActionItem);
            }
        }

        public static void RemoveEvent(DEMO_EVENT_ID EventID)
        {
            if( EventTable.ContainsKey(EventID) && (EventTable[EventID] != null))
            {
                // Each delegate is taken out of the chain and then the key is dropped, so this
                // clears every handler for the ID at once.
                Delegate[] actionArray = EventTable[EventID].GetInvocationList();
                try
                {
                    foreach (Action<DEMO_EVENT_ID, object> Item in actionArray)
                    {
                        EventTable[EventID] -= Item;
                    }
                    EventTable.Remove(EventID);
                }
                catch (Exception e)
                {
                    DemoLog.Error($"FAIL ON REMOVE EVENT : {EventID}, EXCEPTION = {e.Message} , {e.StackTrace}");
                }
            }

        }

        public static void SendEvent(DEMO_EVENT_ID EventID, Object EventData = null)
        {
            if (EventTable.ContainsKey(EventID) && (EventTable[EventID] != null))
            {
                Delegate[] actionArray = EventTable[EventID].GetInvocationList();
                // Each handler has its own try, so a failure to queue one does not stop the rest
                // from being queued.
                foreach (Action<DEMO_EVENT_ID, object> ActionFun in actionArray)
                {
                    try
                    {
                        // EventData goes in as the callback state. The lambda captures this
                        // handler and the ID. Post only queues the call, so the success log means
                        // it was queued, not that it ran.
                        uiSynchronizationContext.Post(new SendOrPostCallback(state => ActionFun(EventID, state)), EventData);
                        DemoLog.Info($"SUCCESS ON EVENT : {EventID}");
                    }
                    catch (Exception e)
                    {
                        DemoLog.Error($"FAIL ON EVENT : {EventID}, EXCEPTION = {e.Message} , {e.StackTrace}");
                    }
                }
            }
            else
            {
                // An ID with no handlers is only logged. No exception reaches the caller.
                DemoLog.Error($"NO EVENT : {EventID}");
            }
        }

        public static void SendEventSync(DEMO_EVENT_ID EventID, Object EventData = null)
        {
            if (EventTable.ContainsKey(EventID) && (EventTable[EventID] != null))
            {
                Delegate[] actionArray = EventTable[EventID].GetInvocationList();
                foreach (Action<DEMO_EVENT_ID, object> ActionFun in actionArray)
                {
                    try
                    {
                        // Send blocks until the context has run this handler, so handlers run one
                        // after another, in the order they were added.
                        uiSynchronizationContext.Send(new SendOrPostCallback(state => ActionFun(EventID, state)), EventData);
                        DemoLog.Info($"SUCCESS ON EVENT : {EventID}");
                    }
                    catch (Exception e)
                    {
                        DemoLog.Error($"FAIL ON EVENT : {EventID}, EXCEPTION = {e.Message} , {e.StackTrace}");
                    }
                }
            }
            else
            {
                DemoLog.Error($"NO EVENT : {EventID}");
            }
        }
    }
}
