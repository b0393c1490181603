// Stand-in for the TV's sound manager (Tizen.TV.Multimedia.Audio): the speaker selection (Unknown until set; a change is told to speakerChanged) and the master mute, kept.
using System;

namespace Tizen.TV.Multimedia
{
    public static class Audio
    {
        private static readonly object gate = new object();
        private static SoundTvOutputRoute speakerSelection = SoundTvOutputRoute.Unknown;
        private static bool masterMute;

        /// <summary>Raised when the speaker selection changes.</summary>
        public static event EventHandler<SpeakerSelectionChangeEvent> speakerChanged;

        public static int SoundManagerGetSpeakerSelection(ref SoundTvOutputRoute route)
        {
            lock (gate) route = speakerSelection;
            return (int)SoundManagerError.None;
        }

        public static int SoundManagerSetSpeakerSelection(SoundTvOutputRoute route)
        {
            bool changed;
            lock (gate)
            {
                changed = speakerSelection != route;
                speakerSelection = route;
            }
            if (changed)
            {
                speakerChanged?.Invoke(null, new SpeakerSelectionChangeEvent(route));
            }
            return (int)SoundManagerError.None;
        }

        public static int SoundManagerSetMasterMute(bool mute)
        {
            lock (gate) masterMute = mute;
            return (int)SoundManagerError.None;
        }
    }
}
