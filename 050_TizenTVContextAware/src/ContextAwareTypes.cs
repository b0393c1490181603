using System;

namespace Tizen.TV.ContextAware
{
    /// <summary>
    /// Source type of the context-aware service. No file gives the native numbers: declared in the order the callers
    /// name them, numbered from 0.
    /// </summary>
    public enum ContextAwareSrcType
    {
        Tv,
        External,
        Monitoring,
    }

    /// <summary>
    /// Source extension (antenna or HDMI input). No file gives the native numbers: declared in the order the callers
    /// name them, numbered from 0; Hdmi1 to Hdmi4 are consecutive, as 008 counts on.
    /// </summary>
    public enum ContextAwareSrcExtType
    {
        Air,
        Cable,
        Satellite,
        Hdmi1,
        Hdmi2,
        Hdmi3,
        Hdmi4,
        Hdmi5,
        Hdmi6,
    }

    /// <summary>
    /// Model type of the context-aware service. No file gives the native number.
    /// </summary>
    public enum ContextAwareModelType
    {
        Smart,
    }

    /// <summary>
    /// Kind of a channel change the service reports. No file gives the native numbers: declared in the order the
    /// callers name them, numbered from 0.
    /// </summary>
    public enum ContextAwareEventType
    {
        ChannelListChanged,
        CurChInfoUpdateSync,
    }

    /// <summary>
    /// The caller's callback for an answered request: the subject, the answer JSON and the caller's data.
    /// </summary>
    internal delegate void RequestCallbackObject(string Subject, string EventData, IntPtr UserData);

    /// <summary>
    /// The caller's callback for a subscribed subject: the subject, the event JSON and the caller's data.
    /// </summary>
    internal delegate void SubscribeCallbackObject(string Subject, string EventData, IntPtr UserData);

    /// <summary>
    /// A channel change reported by the service.
    /// </summary>
    public class ChannelChangedEventArgs : EventArgs
    {
        internal ChannelChangedEventArgs(ContextAwareEventType eventType, string eventData, int eventSize)
        {
            EventType = eventType;
            EventData = eventData;
            EventSize = eventSize;
        }

        public ContextAwareEventType EventType { get; }

        public string EventData { get; }

        public int EventSize { get; }
    }

    /// <summary>
    /// A subscription: the caller's callback with the bridge delegate registered for it.
    /// </summary>
    internal class ContextAwareCallbackArgs
    {
        internal ContextAwareCallbackArgs(SubscribeCallbackObject pAPICallback, Interop.BridgeAPI.SubscribeCallback pServiceCallback, string pSubject, IntPtr pUserData)
        {
            APICallback = pAPICallback;
            ServiceCallback = pServiceCallback;
            Subject = pSubject;
            UserData = pUserData;
        }

        internal SubscribeCallbackObject APICallback { get; }

        internal Interop.BridgeAPI.SubscribeCallback ServiceCallback { get; }

        internal string Subject { get; }

        internal IntPtr UserData { get; }
    }
}
