// Stand-in for the OS voice-control client (Tizen.Uix.VoiceControl.VoiceControlClient): no voice engine here.
using System.Collections.Generic;

namespace Tizen.Uix.VoiceControl
{
    public static class VoiceControlClient
    {
        public static State State { get; private set; } = State.None;

        public static void Initialize()
        {
            State = State.Initialized;
        }

        /// <summary>No voice engine runs here: no language is supported.</summary>
        public static IEnumerable<string> GetSupportedLanguages()
        {
            return new List<string>();
        }
    }
}
