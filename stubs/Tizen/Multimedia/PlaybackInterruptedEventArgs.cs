// Stand-in for the OS playback interruption data (Tizen.Multimedia.PlaybackInterruptedEventArgs).
using System;

namespace Tizen.Multimedia
{
    public class PlaybackInterruptedEventArgs : EventArgs
    {
        internal PlaybackInterruptedEventArgs(string reason)
        {
            Reason = reason;
        }

        public string Reason { get; }
    }
}
