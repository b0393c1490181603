// Stand-in for the TV's UI controls' speech service (Tizen.TV.UIControl.Tts.TtsService): nothing is spoken here.
using System;

namespace Tizen.TV.UIControl.Tts
{
    public class TtsService
    {
        public static TtsService Instance { get; } = new TtsService();

        /// <summary>Ends the speech session (none is open here).</summary>
        public void Terminate()
        {
        }
    }
}
