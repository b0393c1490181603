// Stand-in for the TV's sound manager (Tizen.TV.Multimedia.Audio): the speaker selection (Unknown until set) and the master mute, kept.
namespace Tizen.TV.Multimedia
{
    public static class Audio
    {
        private static readonly object gate = new object();
        private static SoundTvOutputRoute speakerSelection = SoundTvOutputRoute.Unknown;
        private static bool masterMute;

        public static int SoundManagerGetSpeakerSelection(ref SoundTvOutputRoute route)
        {
            lock (gate) route = speakerSelection;
            return (int)SoundManagerError.None;
        }

        public static int SoundManagerSetSpeakerSelection(SoundTvOutputRoute route)
        {
            lock (gate) speakerSelection = route;
            speakerChanged?.Invoke(null, new SpeakerSelectionChangeEvent(route));
            return (int)SoundManagerError.None;
        }

        public static int SoundManagerSetMasterMute(bool mute)
        {
            lock (gate) masterMute = mute;
            return (int)SoundManagerError.None;
        }
    
        /// <summary>The speaker selection was set (raised by SoundManagerSetSpeakerSelection).</summary>
        public static event global::System.EventHandler<SpeakerSelectionChangeEvent> speakerChanged;
    }
}
