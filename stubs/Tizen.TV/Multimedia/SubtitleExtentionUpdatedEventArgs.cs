// Stand-in for the TV's media player (Tizen.TV.Multimedia.SubtitleExtentionUpdatedEventArgs): a subtitle shown and how long (milliseconds).
using System;

namespace Tizen.TV.Multimedia
{
    public class SubtitleExtentionUpdatedEventArgs : EventArgs
    {
        public SubtitleExtentionUpdatedEventArgs(uint duration)
        {
            Duration = duration;
        }

        public uint Duration { get; }
    }
}
