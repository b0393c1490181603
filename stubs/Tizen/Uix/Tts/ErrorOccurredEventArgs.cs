// Stand-in for the OS text-to-speech error data (Tizen.Uix.Tts.ErrorOccurredEventArgs).
using System;

namespace Tizen.Uix.Tts
{
    public class ErrorOccurredEventArgs : EventArgs
    {
        internal ErrorOccurredEventArgs(string message)
        {
            ErrorMessage = message;
        }

        public string ErrorMessage { get; }
    }
}
