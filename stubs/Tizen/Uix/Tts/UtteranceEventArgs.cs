// Stand-in for the OS text-to-speech utterance data (Tizen.Uix.Tts.UtteranceEventArgs).
using System;

namespace Tizen.Uix.Tts
{
    public class UtteranceEventArgs : EventArgs
    {
        internal UtteranceEventArgs(int utteranceId)
        {
            UtteranceId = utteranceId;
        }

        public int UtteranceId { get; }
    }
}
