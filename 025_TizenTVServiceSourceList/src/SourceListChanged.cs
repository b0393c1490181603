using System;

namespace Tizen.TV.Service.SourceList
{
    /// <summary>
    /// The kind of source-list change that the native source list reports to a <see cref="SourceListChanged"/> callback.
    /// No file gives the native numbers: Pendding is the only kind the callers name.
    /// </summary>
    public enum SourceChangedEventType
    {
        Pendding,
    }

    /// <summary>
    /// Called by the native source list when the list changes; userData is the value given at registration.
    /// </summary>
    public delegate void SourceListChanged(SourceChangedEventType eventType, IntPtr userData);
}
