namespace Tizen.TV.NUI
{
    /// <summary>
    /// The widgets' sound feedback. No file gives the sound a pattern plays nor the feedback library's number of
    /// it: a pattern played is logged and kept as the last one played.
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

        /// <summary>The pattern played last; null before any.</summary>
        public Pattern? LastPlayed { get; private set; }

        public void Play(Pattern pattern)
        {
            LastPlayed = pattern;
            TNLog.I("audio feedback " + pattern);
        }
    }
}
