// Stand-in for the TV's sound manager (Tizen.TV.Multimedia.SpeakerSelectionChangeEvent): the speaker selection a change made.
using System;

namespace Tizen.TV.Multimedia
{
    public class SpeakerSelectionChangeEvent : EventArgs
    {
        public SpeakerSelectionChangeEvent(SoundTvOutputRoute route)
        {
            Route = route;
        }

        public SoundTvOutputRoute Route { get; }
    }
}
