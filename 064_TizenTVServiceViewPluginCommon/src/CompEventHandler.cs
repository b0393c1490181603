/*
 * Queues component focus and index-change events and sends them in batches, as a JSON array, to
 * one stub app over IPC from a background thread. SetCompEvent appends under autolock. Either a
 * one-shot timer or the queue reaching flushCount releases the semaphore that wakes the worker.
 * The worker takes the whole list under the lock and sets dirtyFlag while it sends, so new
 * triggers are skipped during that time. It then clears the flag and signals itself again if
 * events arrived meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.Common;
using Timer = Tizen.NUI.Timer;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    internal class CompEventHandler
    {
        /// <summary>
        /// Queue length at which SetCompEvent wakes the worker at once instead of waiting for the
        /// timer.
        /// </summary>
        private static readonly int flushCount = 30;
        //Server에 주기적으로 Event를 Noti하는 Loop의 Time
        private static readonly uint flushTime = 100;
        /// <summary>
        /// One queued event; JsonSerializer writes these public properties, so their names (type,
        /// UID, layerIndex, ItemIndex) become the JSON keys the stub receives.
        /// </summary>
        internal class CompEvent
        {
            public string type { get; set; } = "";
            public string UID { get; set; } = "";
            public string layerIndex { get; set; } = "";
            public string ItemIndex { get; set; } = "";

            public CompEvent(string UID, string type, string layerIndex, string ItemIndex)
            {
                this.type = type;
                this.UID = UID;
                this.layerIndex = layerIndex;
                this.ItemIndex = ItemIndex;
            }
        }
        //CompEvent가 Server에 알려졌는지 Noti할 Thread
        Thread thread = null;
        //Server에 알려줄 CompEvent들을 임시 저장하는 EventList
        List<CompEvent> eventList = new List<CompEvent>();
        //Server에 EventList를 Noti하는 Loop 
        private Timer flushTimer = null;
        //EventList 및 Timer의 Race Condition을 막기 위한 락
        private object autolock = new object();
        //Thread에 빠져나갈때 신호를 주기위한 flage
        private bool escape = false;
        //Thread에 예비 Event 신호를 보내는 Semaphore
        private readonly Semaphore sem = new Semaphore(0, 500);
        //Server에게 Event를 보낼 app의 APP_ID
        private string stubAppId = "";
        //CompEventHandler가 EventList를 Server에 알려줄 Sem을 풀기전에는 True, 풀어준 이후에는 False
        private bool dirtyFlag = false;

        public CompEventHandler(string stubAppId)
        {
            this.stubAppId = stubAppId;
            if (thread == null)
            {
                thread = new Thread((unused) => EventThread());
                // A background thread does not keep the process alive once foreground threads end.
                thread.IsBackground = true;
                thread.Start();
            }
            if (flushTimer == null)
            {
                // The interval is flushTime milliseconds; the timer is only created here and is
                // started later by SetCompEvent.
                flushTimer = new Timer(flushTime);
                flushTimer.Tick += flushTimerTick;
            }
        }

        ~CompEventHandler()
        {
            // escape is set before the release, so the worker sees it right after WaitOne returns
            // and leaves the loop without sending.
            escape = true;
            sem.Release();
            if (flushTimer != null)
            {
                if (flushTimer.IsRunning())
                {
                    flushTimer.Stop();
                }
                flushTimer.Tick -= flushTimerTick;
                flushTimer.Dispose();
            }
        }

        /// <summary>
        /// Returns true only for the four focus and index-change event kinds; every other IPCEvent
        /// gives false.
        /// </summary>
        internal static bool NeedToStore(IPCEvent ipcEvent)
        {
            switch (ipcEvent)
            {
                case IPCEvent.FOCUS_IN:
                case IPCEvent.LAYER_INDEX_CHANGED:
                case IPCEvent.FOCUS_OUT:
                case IPCEvent.ITEM_INDEX_CHANGED:
                    return true;
                default:
                    return false;
            }
        }
        internal void SetCompEvent(string UID, string type, string layerIndex = "", string itemIndex = "")
        {
            try
            {
                int count = 0;
                lock (autolock)
                {
                    eventList.Add(new CompEvent(UID, type, layerIndex, itemIndex));
                    // count is read under the lock, so the threshold check sees the size right
                    // after this add; for example, the 30th event forces an immediate flush.
                    count = eventList.Count;
                }
                FSLogger.DebugC("%s1, %s2, %s3, %d1, %s4", count, s1: UID, s2: type, s3: stubAppId, s4: dirtyFlag ? "T" : "F");
                // At 30 or more, the pending timer is stopped and the worker is woken directly.
                // Below that, the timer starts only if it is idle, so the first event of a batch
                // sets the 100 ms deadline and later events don't extend it.
                if (count >= flushCount)
                {
                    lock (autolock)
                    {
                        //Com서버가 data를 알게되어 notifyDataChanged를 해서 viewmodel을 가져가고 있을때는 Timer,Sem's release 신호 무시
                        if (!dirtyFlag)
                        {
                            if (flushTimer != null && flushTimer.IsRunning())
                            {
                                flushTimer.Stop();
                            }
                            sem.Release();
                        }
                    }
                }
                else
                {
                    if (flushTimer != null && !flushTimer.IsRunning())
                    {
                        lock (autolock)
                        {
                            //Com서버가 data를 알게되어 notifyDataChanged를 해서 viewmodel을 가져가고 있을때는 Timer 무시
                            if (!dirtyFlag)
                            {
                                flushTimer.Start();
                            }
                        }
                    }
                }
            }
            catch (Exception e) {FSLogger.Exception(e);}
        }

        private bool flushTimerTick(object source, Timer.TickEventArgs arg)
        {
            try
            {
                lock (autolock)
                {
                    //Com서버가 data를 알게되어 notifyDataChanged를 해서 viewmodel을 가져가고 있을때는 Timer, Sem's release 신호 무시
                    if (!dirtyFlag)
                    {
                        // The tick only signals the worker; it does not read the list or send
                        // anything itself.
                        sem.Release();
                    }
                }
            }
            catch (Exception e) {FSLogger.Exception(e);}
            //Time out이지만 한번만 호출할것이므로 return이 false
            return false;
        }

        internal void Clear()
        {
            lock (autolock)
            {
                // This drops only events the worker has not yet taken; a batch already copied into
                // tmpList is still sent.
                eventList.Clear();
            }
        }

        private void EventThread()
        {
            // The thread name uses the part of stubAppId after its first 20 characters.
            String id = stubAppId.Substring(20);
            FSThread.SetName("CompEvent_" + id);
            try
            {
                while (!escape)
                {
                    // Each release allows one pass. A release that finds the list empty goes to
                    // the else branch, which just clears dirtyFlag and waits again.
                    sem.WaitOne();
                    if (escape)
                    {
                        break;
                    }
                    List<CompEvent> tmpList = null;
                    lock (autolock)
                    {
                        // From here until the send finishes, SetCompEvent and the timer tick
                        // neither start the timer nor release the semaphore.
                        dirtyFlag = true;
                        if (eventList != null && eventList.Count > 0)
                        {
                            // Copying and clearing under the lock lets callers keep appending
                            // while the copy is serialized and sent outside the lock.
                            tmpList = new List<CompEvent>(eventList);
                            eventList.Clear();
                        }
                        else
                        {
                            lock (autolock)
                            {
                                dirtyFlag = false;
                            }
                            continue;
                        }
                    }

                    // With default options, one event serializes like
                    // [{"type":…,"UID":…,"layerIndex":"","ItemIndex":""}], in declaration order.
                    var jsonStr = JsonSerializer.Serialize(tmpList);

                    FSLogger.DebugC("%s1, %s2", s1: stubAppId, s2: jsonStr);
                    //Stub에게 CompEvent를 알림, CompEvent의 onComponentEvent()를 호출하여 CompEvent의 Container에서 EventList의 개수가 0이 되면 Measure함수 호출
                    Singleton<IPCManager>.GetInstance().SendCompEvent(stubAppId, jsonStr);
                    lock (autolock)
                    {
                        dirtyFlag = false;
                        // Events added while dirtyFlag was true got no timer or signal, so the
                        // worker signals itself here to send them on the next pass.
                        if (eventList.Count > 0)
                        {
                            sem.Release();
                        }
                    }
                }
            }
            catch (Exception e) {FSLogger.Exception(e);}
        }
    }
}
