/*
 * Queues visibility and focus events that arrive as JSON and applies them to EntityCache once the
 * cache holds the entity. SetCompEvent appends the decoded events under autolock and signals the
 * semaphore. A background thread started by the constructor drains the queue in arrival order. An
 * event whose UID already has an entity is dispatched through FSEventManager.Send; otherwise it is
 * parked in storedEvents until CheckForAddEntity is called for that UID, which sends the parked
 * events in stored order and drops them. The finalizer stops the thread by setting escape and
 * waking it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    /// <summary>
    /// Handles the an event from Composition as it is called when it was not ready at that time
    /// </summary>
    class CompEventHandler : Singleton<CompEventHandler>
    {
        /// <summary>
        /// Newtonsoft builds each queued item through this constructor, matching JSON property
        /// names to the parameter names. The indices stay strings and are parsed only for
        /// OnFocused.
        /// </summary>
        class CompEvent
        {
            public string type = "";
            public string UID = "";
            public string layerIndex = "-1";
            public string itemIndex = "-1";

            public CompEvent(string UID, string type, string layerIndex, string itemIndex)
            {
                this.UID = UID;
                this.type = type;
                this.layerIndex = layerIndex;
                this.itemIndex = itemIndex;
            }
        }

        Thread thread = null;
        List<CompEvent> compEventList = new List<CompEvent>();
        /// <summary>
        /// Events parked per entity UID while EntityCache has no entity for that UID. This map is
        /// guarded by storedEventsLock, not autolock.
        /// </summary>
        Dictionary<int, List<CompEvent>> storedEvents = new Dictionary<int, List<CompEvent>>();
        object autolock = new object();
        object storedEventsLock = new object();
        bool escape = false;
        /// <summary>
        /// Starts at zero, so the thread blocks until the first SetCompEvent. SetCompEvent makes
        /// one release per call, not one per event.
        /// </summary>
        Semaphore sem = new Semaphore(0, 500);

        private CompEventHandler()
        {           
            if (thread == null)
            {
                thread = new Thread(unused => EventThread());
                thread.Start();
            }
        }

        ~CompEventHandler()
        {
            // Set before the release so that the woken thread returns instead of draining the
            // queue.
            escape = true;
            sem.Release();
        }

        /// <summary>
        /// Receives an event from Composition when it was not ready at that time
        /// </summary>
        /// <param name="data">Json Data for DB</param>
        internal void SetCompEvent(string data)
        {
            lock (autolock)
            {
                compEventList.AddRange(JsonConvert.DeserializeObject<List<CompEvent>>(data));
            }
            sem.Release();
        }

        private void EventThread()
        {
            while (!escape)
            {
                // One call to SetCompEvent may wake the loop for a batch of many events, and the
                // inner loop then drains everything queued.
                sem.WaitOne();

                if (escape)
                {
                    return;
                }

                while (true)
                {
                    CompEvent compEvent = null;
                    lock (autolock)
                    {
                        if (compEventList == null || compEventList.Count <= 0)
                        {
                            break;
                        }
                        compEvent = compEventList[0];
                        compEventList.RemoveAt(0);
                        // With a zero timeout this takes a pending signal if there is one and
                        // never blocks. CheckCompEvent runs outside the lock, so new events can be
                        // queued while one is being handled.
                        if (compEventList.Count > 0)
                        {
                            sem.WaitOne(0);
                        }
                    }
                    CheckCompEvent(compEvent.UID, compEvent);
                }
            }
        }

        private void CheckCompEvent(string strUID, CompEvent compEvent)
        {
            FSLogger.DebugC("%s1, %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, strUID, compEvent.type);
            // The UID is the cache key; NumberStyles.Any lets a value such as " 42 " parse to 42.
            int UID = int.Parse(strUID, NumberStyles.Any, CultureInfo.InvariantCulture);

            // An entity not yet in the cache means the event cannot be applied now, so it waits in
            // storedEvents for CheckForAddEntity.
            if (EntityCache.GetInstance().GetEntity(UID) == null)
            {
                //Store a event to process it when ViewDB entity is updated.
                lock (storedEventsLock)
                {
                    if (storedEvents.ContainsKey(UID))
                    {
                        storedEvents[UID].Add(compEvent);
                    }
                    else
                    {
                        storedEvents.Add(UID, new List<CompEvent>());
                        storedEvents[UID].Add(compEvent);
                    }
                }
                FSLogger.DebugC("Add %s1, %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, strUID, compEvent.type);
                return;
            }
            // Applying the event is handed to FSEventManager rather than run on this worker
            // thread.
            FSEventManager.Send<FSEventManager.Object>(o =>
            { 
                InvokeEvent(UID, compEvent);
            });
        }

        /// <summary>
        /// Replays the events parked for UID. The list is copied under the lock so sending happens
        /// without holding it, and the UID's entry is removed afterwards. A UID with nothing parked
        /// returns at once.
        /// </summary>
        internal void CheckForAddEntity(int UID)
        {
            List<CompEvent> events = null;
            lock (storedEventsLock)
            {
                if (storedEvents.ContainsKey(UID) && storedEvents[UID] != null)
                {
                    events = new List<CompEvent>(storedEvents[UID]);
                }
            }

            if (events == null)
            {
                return;
            }

            foreach (CompEvent compEvent in events)
            {
                FSLogger.DebugC("Event: %d1, %s1", UID, 9999999L, 9999999L, 9999999L, 9999999L, compEvent.type);
                FSEventManager.Send<FSEventManager.Object>(o =>
                {
                    InvokeEvent(UID, compEvent);
                });
            }
            lock (storedEventsLock)
            {
                storedEvents.Remove(UID);
            }
        }

        private void InvokeEvent(int UID, CompEvent compEvent)
        {
            FSLogger.DebugC("%d1, %s2", (long)UID, 9999999L, 9999999L, 9999999L, 9999999L, null, compEvent.type);
            // Types other than the four handled here are ignored without logging.
            switch (compEvent.type)
            {
                case "OnShow":
                    EntityCache.GetInstance().OnShow(UID);
                    break;
                case "OnHide":
                    EntityCache.GetInstance().OnHide(UID);
                    break;
                case "OnFocused":
                    try
                    {
                        // A missing or non-numeric index makes int.Parse throw. The catch logs the
                        // raw strings and skips all three focus calls.
                        int layerIndex = int.Parse(compEvent.layerIndex, NumberStyles.Any, CultureInfo.InvariantCulture);
                        int itemIndex = int.Parse(compEvent.itemIndex, NumberStyles.Any, CultureInfo.InvariantCulture);
                        FSLogger.DebugC("%d1, %d2, %d3", UID, layerIndex, itemIndex);

                        //To guarantee order, we need SetPosInfo, SetFocusedID ...
                        EntityCache.GetInstance().SetPosInfo(UID, layerIndex, itemIndex);
                        EntityCache.GetInstance().SetFocusedID(UID);
                        EntityCache.GetInstance().OnFocused(UID, true);
                    }
                    catch (Exception )
                    {
                        FSLogger.ErrorC("%s1, %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, compEvent.layerIndex, compEvent.itemIndex);
                        FSLogger.Exception(new Exception("Position parsing error"));
                    }
                    break;
                case "OnUnfocused":
                    // Passing -1 clears the focused ID before the entity's OnUnfocused handler
                    // runs.
                    EntityCache.GetInstance().SetFocusedID(-1);
                    //To make a focused layer scroll correctly, OnUnfocused() must be called before OnFocused. 
                    EntityCache.GetInstance().OnUnfocused(UID);
                    break;
            }
        }
    }
}
