// Stand-in for the OS event receiver (Tizen.Applications.EventManager.EventReceiver): a named system or app event's listener.
using System;

namespace Tizen.Applications.EventManager
{
    /// <summary>Nothing here publishes events, so Received is never raised.</summary>
    public class EventReceiver : IDisposable
    {
        public EventReceiver(string eventName)
        {
            EventName = eventName;
        }

        public string EventName { get; }

        public event EventHandler<EventManagerEventArgs> Received;

        public void Dispose()
        {
            Received = null;
        }
    }
}
