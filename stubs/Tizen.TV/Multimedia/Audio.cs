// Stand-in for the TV's sound manager (Tizen.TV.Multimedia.Audio): the speaker selection (Unknown until set; a change is told to speakerChanged), kept in the settings store (Vconf, under sound-manager/: for every process started with the run folder, across restarts), and the master mute, kept here.
using System;

namespace Tizen.TV.Multimedia
{
    public static class Audio
    {
        private static readonly object gate = new object();
        private const string SpeakerKey = "sound-manager/SpeakerSelection";
        private static bool masterMute;

        /// <summary>Raised when the speaker selection changes.</summary>
        public static event EventHandler<SpeakerSelectionChangeEvent> speakerChanged;

        public static int SoundManagerGetSpeakerSelection(ref SoundTvOutputRoute route)
        {
            lock (gate) route = Speaker();
            return (int)SoundManagerError.None;
        }

        public static int SoundManagerSetSpeakerSelection(SoundTvOutputRoute route)
        {
            bool changed;
            lock (gate)
            {
                changed = Speaker() != route;
                Tizen.TV.System.Vconf.SetInt(SpeakerKey, (int)route);
            }
            if (changed)
            {
                speakerChanged?.Invoke(null, new SpeakerSelectionChangeEvent(route));
            }
            return (int)SoundManagerError.None;
        }

        private static SoundTvOutputRoute Speaker() =>
            int.TryParse(Tizen.TV.System.Vconf.GetString(SpeakerKey), out int kept) ? (SoundTvOutputRoute)kept : SoundTvOutputRoute.Unknown;

        public static int SoundManagerSetMasterMute(bool mute)
        {
            lock (gate) masterMute = mute;
            return (int)SoundManagerError.None;
        }
    }
}
