// Stand-in for the OS app-control event data (Tizen.Applications.AppControlReceivedEventArgs): the request received.
using System;

namespace Tizen.Applications
{
    public class AppControlReceivedEventArgs : EventArgs
    {
        public AppControlReceivedEventArgs(ReceivedAppControl appControl)
        {
            ReceivedAppControl = appControl;
        }

        public ReceivedAppControl ReceivedAppControl { get; }
    }
}
