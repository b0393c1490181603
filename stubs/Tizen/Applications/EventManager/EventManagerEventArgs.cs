// Stand-in for the OS event data (Tizen.Applications.EventManager.EventManagerEventArgs).
using System;

namespace Tizen.Applications.EventManager
{
    public class EventManagerEventArgs : EventArgs
    {
        internal EventManagerEventArgs(string eventName, Bundle data)
        {
            EventName = eventName;
            Data = data;
        }

        public string EventName { get; }

        public Bundle Data { get; }
    }
}
