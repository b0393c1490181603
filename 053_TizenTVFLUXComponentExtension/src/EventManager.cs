using System;
using System.Collections.Generic;
using System.Threading;

namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// Runs the lists' work later on the main loop: sent work in priority order (Immediate before Low), then, when
    /// nothing is left to send, the idle work kept per component id.
    /// </summary>
    internal static class EventManager
    {
        /// <summary>
        /// The order sent work runs in: Immediate first.
        /// </summary>
        public enum Priority
        {
            Immediate,
            Low,
        }

        /// <summary>
        /// The argument of work that needs none.
        /// </summary>
        public class Object
        {
        }

        private static readonly Queue<Action>[] queues = { new Queue<Action>(), new Queue<Action>() };
        private static readonly List<KeyValuePair<ulong, Action>> idleEvents = new List<KeyValuePair<ulong, Action>>();
        private static SynchronizationContext context;
        private static bool scheduled;

        /// <summary>
        /// Takes the main loop of the calling thread as the one the work runs on.
        /// </summary>
        public static void Initialize()
        {
            context = SynchronizationContext.Current ?? context;
        }

        public static void Send<T>(Action<T> action, T param = default, Priority priority = Priority.Low)
        {
            queues[(int)priority].Enqueue(() => action(param));
            Schedule();
        }

        public static void SendIdleEvent(ulong id, Action action)
        {
            idleEvents.Add(new KeyValuePair<ulong, Action>(id, action));
            Schedule();
        }

        public static void ClearIdleEvents(ulong id)
        {
            idleEvents.RemoveAll(e => e.Key == id);
        }

        private static void Schedule()
        {
            if (scheduled)
            {
                return;
            }
            scheduled = true;
            if (context != null)
            {
                context.Post(_ => Process(), null);
            }
            else
            {
                Process();
            }
        }

        private static void Process()
        {
            while (true)
            {
                Action next = null;
                foreach (Queue<Action> queue in queues)
                {
                    if (queue.Count > 0)
                    {
                        next = queue.Dequeue();
                        break;
                    }
                }
                if (next == null && idleEvents.Count > 0)
                {
                    next = idleEvents[0].Value;
                    idleEvents.RemoveAt(0);
                }
                if (next == null)
                {
                    break;
                }
                next();
            }
            scheduled = false;
        }
    }
}
