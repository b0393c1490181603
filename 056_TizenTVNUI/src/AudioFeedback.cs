namespace Tizen.TV.NUI
{
    /// <summary>
    /// The widgets' sound feedback. No file gives the sound a pattern plays nor the feedback library's number of
    /// it: a pattern played is logged.
    /// </summary>
    public class AudioFeedback
    {
        private static readonly AudioFeedback instance = new AudioFeedback();

        public enum Pattern
        {
            Select,
            MoveNavigation,
        }

        public static AudioFeedback Instance => instance;

        public int Play(Pattern pattern)
        {
            TNLog.I("audio feedback " + pattern);
            return 0;
        }

        /// <summary>Whether the app wants the feedback sounds (kept: the sounds are only logged here).</summary>
        public bool StateAudioFeedbackEnable { get; set; } = true;
    }
}
