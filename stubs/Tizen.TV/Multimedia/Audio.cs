// Stand-in for the TV's sound manager (Tizen.TV.Multimedia.Audio): the speaker selection (Unknown until set; a change is told to speakerChanged), kept in the run folder (KeptSettings: for every process started with it, across restarts), and the master mute, kept here.
using System;

namespace Tizen.TV.Multimedia
{
    public static class Audio
    {
        private static readonly object gate = new object();
        private static readonly KeptSettings settings = new KeptSettings("sound-manager");
        private static bool masterMute;

        /// <summary>Raised when the speaker selection changes.</summary>
        public static event EventHandler<SpeakerSelectionChangeEvent> speakerChanged;

        public static int SoundManagerGetSpeakerSelection(ref SoundTvOutputRoute route)
        {
            lock (gate) route = (SoundTvOutputRoute)settings.Get("SpeakerSelection", (int)SoundTvOutputRoute.Unknown);
            return (int)SoundManagerError.None;
        }

        public static int SoundManagerSetSpeakerSelection(SoundTvOutputRoute route)
        {
            bool changed;
            lock (gate)
            {
                changed = (SoundTvOutputRoute)settings.Get("SpeakerSelection", (int)SoundTvOutputRoute.Unknown) != route;
                settings.Set("SpeakerSelection", (int)route);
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
