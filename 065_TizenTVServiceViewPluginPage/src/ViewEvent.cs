/*
 * Delivers view events to registered IViewListener objects in registration order until one reports
 * the event handled. ViewEventArgs carries two untyped parameters whose meaning depends on the
 * event, plus a flag for focus arriving from above a component. ViewEventHandler keeps the
 * listener list behind a lock and is shared through GetInstance.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class ViewEventArgs
    {
        public object param1;   // determined by type
        public object param2;   // determined by type

        public bool IsAboveComponent;   // the focus comes from above the component (a recent-app move)

        public ViewEventArgs(object param1, object param2 = null, bool IsAboveComponent = false)
        {
            this.param1 = param1;
            this.param2 = param2;
            this.IsAboveComponent = IsAboveComponent;
        }
    }

    public class ViewEventHandler
    {
        public static ViewEventHandler GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Duplicates are not filtered, so a listener added twice is asked twice per send.
        /// UnregisterEvent removes one occurrence at a time.
        /// </summary>
        public void RegisterEvent(IViewListener listener)
        {
            FSLogger.DebugC("register - %s1", listener?.ToString());
            lock (listListener)
            {
                listListener.Add(listener);
            }
        }

        public void UnregisterEvent(IViewListener listener)
        {
            lock (listListener)
            {
                if (listListener.Contains(listener))
                {
                    FSLogger.DebugC("unregister - %s1", listener.ToString());
                    listListener.Remove(listener);
                }
            }
        }

        public bool SendViewEvent(ViewEvent e, object param = null)
        {
            return SendViewEvent(e, new ViewEventArgs(param));
        }

        /// <summary>
        /// Listeners are asked in order, and the first one returning true stops the send, which
        /// then returns true. It returns false when there are no listeners or all return false.
        /// Null args are replaced by empty ones, so listeners never receive null.
        /// </summary>
        public bool SendViewEvent(ViewEvent e, ViewEventArgs args)
        {
            using (new CheckTime($"SendViewEvent: {e}"))
            {
                bool ret = false;
                // Add and Remove take this lock, and the loop runs over a copy so listeners may
                // change the list during a send.
                lock (listListener)
                {
                    foreach (IViewListener listener in listListener.ToArray())
                    {
                        ret = listener.OnViewEvent(e, args ?? new ViewEventArgs(null));
                        if (ret == true)
                            return ret;
                    }
                }
                return ret;
            }
        }

        private List<IViewListener> listListener = new List<IViewListener>();
        private static readonly ViewEventHandler instance = new ViewEventHandler();

        /// <summary>
        /// A handler built here keeps its own list, separate from the one returned by GetInstance.
        /// </summary>
        public ViewEventHandler()
        {
        }
    }
}
