/*
 * Marshals callbacks onto the SynchronizationContext captured by Initialize, installing Tizen's
 * context first if the thread has none. HighShortWork and High callbacks are posted to that
 * context straight away. Low and Mid callbacks wait in two shared queues, with Mid always served
 * first. A single drain callback runs queued actions until the queues are empty or the time budget
 * from CheckCountine runs out, then posts itself again so other posted work can interleave.
 * Initialize must run before any Send, because every post goes through the captured context.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Tizen.Applications;

namespace Tizen.TV.Service.CoBA.Common
{
    public class FSEventManager
    {
        /// <summary>
        /// Holds Low-priority actions, since High and HighShortWork never reach the queues; locking
        /// this object also guards delayedQueueMid.
        /// </summary>
        static Queue<Action> delayedQueue = new Queue<Action>();
        static Queue<Action> delayedQueueMid = new Queue<Action>();

        /// <summary>
        /// Time budget for one drain pass, in FSLogger.CurrentTime units. SetEventBreakHandler
        /// changes it: 1000000 while a handler is set, 10000 otherwise.
        /// </summary>
        private static long eventProcessTimeout = 1000 * 10;
        /// <summary>
        /// Stays null until Initialize runs, and SendCallback posts through it.
        /// </summary>
        private static SynchronizationContext uiSynchronizationContext = null;

        public delegate bool EventBreakHandler();
        private static EventBreakHandler eventBreakHandler = null;

        public class Object
        {
            public Object(object ud, params object[] param)
            {
                FSPrivilegeUtil.PrivilegeChecker();

                this.userdata = ud;
                this.param = param;
            }
            ~Object() {}

            public object userdata;
            public object[] param;
        }

        public delegate void FunctionCallback<in T>(T obj);

        public enum Priority
        {
            High,
            Low,
            Mid,
            HighShortWork
        }

        /// <summary>
        /// Continues while elapsed time is under the budget. With a handler set, the handler
        /// returning true also stops the pass, and the non-short-circuit &amp; makes sure the
        /// handler is called every time.
        /// </summary>
        static bool CheckCountine(long starttime) 
        {
            var res = (FSLogger.CurrentTime() - starttime) < eventProcessTimeout;
            if (eventBreakHandler != null)
            {
                return !eventBreakHandler() & res;
            }
            return res;
        }

        /// <summary>
        /// The budget is checked only after an action runs, so each pass runs at least one action
        /// when either queue is non-empty.
        /// </summary>
        static void CheckDelayedEvents()
        {
            FSLogger.DebugC("CheckDelayedEvent");

            long startTime = FSLogger.CurrentTime();
            int count = 0;

            do
            {
                Action action = null;
                bool act = false;
                lock (delayedQueue)
                {
                    if (delayedQueueMid.Count > 0)
                    {
                        act = true;
                        count++;
                        action = delayedQueueMid.Dequeue();
                    }
                    else if (delayedQueue.Count > 0)
                    {
                        act = true;
                        count++;
                        action = delayedQueue.Dequeue();
                    }
                }

                // The action runs outside the lock, so other threads can keep enqueuing while it
                // executes.
                if (act)
                {
                    action();
                }
                else
                {
                    break;
                }
            } while (CheckCountine(startTime));

            lock (delayedQueue)
            {
                FSLogger.DebugC("%d1 events processed / %d2 : %d3 in queue / TIME: %d4", count, delayedQueueMid.Count, delayedQueue.Count, FSLogger.CurrentTime() - startTime);

                // Leftover work is handed to a fresh post rather than run in this loop. Example:
                // with three actions queued and the budget spent after the first, this pass runs
                // one and the next runs the other two.
                if (delayedQueue.Count + delayedQueueMid.Count > 0)
                {
                    SendCallback(o => CheckDelayedEvents(), null);
                }
            }
        }
        static void SendDelayedEvent(Action action, Priority priority)
        {
            lock (delayedQueue)
            {
                if (priority == Priority.Mid)
                {
                    delayedQueueMid.Enqueue(action);
                }
                else
                {
                    delayedQueue.Enqueue(action);
                }

                // A drain is posted only when the queues go from empty to one entry. Otherwise an
                // earlier drain, or its repost, will pick the new entry up.
                if (delayedQueue.Count + delayedQueueMid.Count == 1)
                {
                    FSLogger.DebugC("SendCallback : uiSynchronizationContext.Post");
                    SendCallback(o => CheckDelayedEvents(), null);
                }
            }
        }

        /// <summary>
        /// Call this on the thread whose context should run the events, since it captures
        /// SynchronizationContext.Current.
        /// </summary>
        public static void Initialize()
        {
            FSPrivilegeUtil.Initialize();
            FSPrivilegeUtil.PrivilegeChecker();

            if (SynchronizationContext.Current == null)
            {
                TizenSynchronizationContext.Initialize();
            }
            uiSynchronizationContext = SynchronizationContext.Current;
        }

        // if not null, main event processing not to break until EventBreakHandler to return true
        //               EventBreakHandler must be not return true when heavy work in main event processing
        public static void SetEventBreakHandler(EventBreakHandler handler)
        {
            FSLogger.DebugC("SetEventBreakHandler : %s1", handler?.ToString());
            eventBreakHandler = handler;
            // A larger budget lets the handler decide when a pass stops; clearing the handler
            // restores the default.
            if (handler != null)
            {
                eventProcessTimeout = 1000 * 1000;
            }
            else
            {
                eventProcessTimeout = 1000 * 10;
            }
        }

        private static void SendCallback(Action<object> func, object obj)
        {
            // Post returns without waiting, so every Send is asynchronous.
            uiSynchronizationContext.Post(state => func(state), obj);
        }


        /// <summary>Posts a callback that needs no data (it gets null).</summary>
        public static void Send(FunctionCallback<Object> callback, Priority priority = Priority.Low,
                                   [CallerMemberName] string memberName = "",
                                   [CallerFilePath] string sourceFilePath = "",
                                   [CallerLineNumber] int sourceLineNumber = 0)
        {
            // The cast makes this call resolve to Send<T> with T as Object.
            Send(callback, (Object)null, true, priority, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>Posts a callback that needs no data (it gets the type's default).</summary>
        public static void Send<T>(FunctionCallback<T> callback, Priority priority = Priority.Low,
                                   [CallerMemberName] string memberName = "",
                                   [CallerFilePath] string sourceFilePath = "",
                                   [CallerLineNumber] int sourceLineNumber = 0)
        {
            Send(callback, default(T), true, priority, memberName, sourceFilePath, sourceLineNumber);
        }

        public static void Send<T>(FunctionCallback<T> callback, T obj, Priority priority = Priority.Low,
                                   [CallerMemberName] string memberName = "",
                                   [CallerFilePath] string sourceFilePath = "",
                                   [CallerLineNumber] int sourceLineNumber = 0)
        {
            Send(callback, obj, true, priority, memberName, sourceFilePath, sourceLineNumber);
        }
        public static void Send<T>(FunctionCallback<T> callback, T obj, bool checkdeadlock, 
                                   Priority priority = Priority.Low,
                                   [CallerMemberName] string memberName = "",
                                   [CallerFilePath] string sourceFilePath = "",
                                   [CallerLineNumber] int sourceLineNumber = 0)
        {
            string filename = FSThreadWatchdog.GetFileName(sourceFilePath);

            // HighShortWork has no timing wrapper and no catch, so an exception here reaches the
            // context itself.
            if (priority == Priority.HighShortWork)
            {
                SendCallback(_ => callback(obj), null);
            }
            else if (priority == Priority.High)
            {
                // High work skips the queues and so can run ahead of Low and Mid work queued
                // earlier; it is timed by CheckTime and its exceptions are logged.
                SendCallback(o => {
                  try
                  {
                    using (new CheckTime("EVT:" + priority + " ", checkdeadlock, memberName, sourceFilePath, sourceLineNumber))
                    {
                        callback(obj);
                    }
                  }
                  catch (Exception e)
                  {
                       FSLogger.Exception(e);
                  }
                }, null);
            }
            else
            {
                // Low and Mid get the same timing and exception logging but wait in the queues.
                SendDelayedEvent(() => {
                  try
                  {
                    using (new CheckTime("EVT:" + priority + " ", checkdeadlock, memberName, sourceFilePath, sourceLineNumber))
                    {
                        callback(obj);
                    }
                  }
                  catch (Exception e)
                  {
                       FSLogger.Exception(e);
                  }
                }, priority);
            }
        }

    }
}
