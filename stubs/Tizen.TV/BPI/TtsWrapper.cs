// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): the presentation's text-to-speech (voice guide) wrapper.
namespace Tizen.TV.Service.CoBA.BPI
{
    /// <summary>Speaks a text while the voice guide is on (off until set); what is spoken is logged.</summary>
    public class TtsWrapper
    {
        private static readonly TtsWrapper instance = new TtsWrapper();

        private bool enabled = false;

        public static TtsWrapper GetInstance()
        {
            return instance;
        }

        public bool FlagEnable()
        {
            return enabled;
        }

        public void SetFlagEnable(bool enable)
        {
            enabled = enable;
        }

        public void Play(string text)
        {
            Tizen.Log.Info("TTS", text);
        }
    }
}
