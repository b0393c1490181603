/*
 * Carries an MBR state event type with the new and previous source, each defaulting to undefined.
 */
using System;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public class MbrStateChangedEventArgs : EventArgs
    {
        public MbrStateEvent EventType = MbrStateEvent.UNDEFINED;
        public SourceType Source = SourceType.Undefined;
        public SourceType OldSource = SourceType.Undefined;
    }
}
