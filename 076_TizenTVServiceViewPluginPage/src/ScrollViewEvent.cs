/*
 * Routes scroll view events from any sender to a process-wide list of listeners through one shared
 * handler instance. Listeners register and unregister on that handler. A send wraps up to four
 * untyped parameters in an argument object and offers the event to listeners in registration order
 * until one reports it handled.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{

    /// <summary>
    /// Carries up to four untyped values; only the first is required, and the rest default to null.
    /// </summary>
    public class ScrollViewEventArgs
    {
        public Object param1;
        public Object param2;
        public Object param3;
        public Object param4;

        public ScrollViewEventArgs(Object param1, Object param2 = null, Object param3 = null, Object param4 = null)
        {
            this.param1 = param1;
            this.param2 = param2;
            this.param3 = param3;
            this.param4 = param4;
        }
    }

    public class ScrollViewEventHandler
    {
        private static readonly ScrollViewEventHandler instance = new ScrollViewEventHandler();
        private List<IScrollViewEventListener> listListener = new List<IScrollViewEventListener>();

        public static ScrollViewEventHandler GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Duplicates are not filtered, so a listener added twice is called twice per event and
        /// needs two unregister calls to be removed.
        /// </summary>
        public void RegisterEvent(IScrollViewEventListener listener)
        {
            FSLogger.DebugC("register - %s1", listener?.ToString());
            lock (listListener)
            {
                listListener.Add(listener);
            }
        }

        public void UnregisterEvent(IScrollViewEventListener listener)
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

        public bool SendDataEvent(ScrollViewEvent e, Object param = null)
        {
            return SendDataEvent(e, new ScrollViewEventArgs(param));
        }

        public bool SendDataEvent(ScrollViewEvent e, ScrollViewEventArgs args)
        {
            using var checkTime = new CheckTime($"SendDataEvent: {e}");
            bool bResult = false;
            // Registration and removal take this lock too; dispatch runs over a snapshot.
            lock (listListener)
            {
                foreach (IScrollViewEventListener listener in listListener.ToArray())
                {
                    // A listener unregistered by an earlier one in this dispatch is skipped.
                    if (!listListener.Contains(listener))
                    {
                        continue;
                    }
                    // The lock is held during the callback. Because C# locks are re-entrant on the
                    // same thread, a listener may unregister itself or others here, and the
                    // snapshot plus the Contains check absorb that change.
                    bResult = listener.OnScrollViewEvent(e, args);
                    if (bResult == true)
                    {
                        return bResult;
                    }
                }
            }

            // False when there are no listeners or none of them handled the event.
            return bResult;
        }
    }
}
