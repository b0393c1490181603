// Stand-in for the OS voice control client (Tizen.Uix.VoiceControl.VoiceControlClient): the languages it supports
// are those VOICE_LANGUAGES lists (comma-separated), else en_US.
using System;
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

        public static IEnumerable<string> GetSupportedLanguages()
        {
            string list = Environment.GetEnvironmentVariable("VOICE_LANGUAGES");
            return string.IsNullOrEmpty(list) ? new[] { "en_US" } : list.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        }
    }
}
