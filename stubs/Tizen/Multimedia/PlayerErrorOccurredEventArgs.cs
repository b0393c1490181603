// Stand-in for the OS player error data (Tizen.Multimedia.PlayerErrorOccurredEventArgs).
using System;

namespace Tizen.Multimedia
{
    public class PlayerErrorOccurredEventArgs : EventArgs
    {
        internal PlayerErrorOccurredEventArgs(string error)
        {
            Error = error;
        }

        public string Error { get; }
    }
}
