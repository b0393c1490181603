// Stand-in for the OS notification listener's delete data (Tizen.Applications.NotificationEventListener.NotificationDeleteEventArgs).
using System;

namespace Tizen.Applications.NotificationEventListener
{
    public class NotificationDeleteEventArgs : EventArgs
    {
        internal NotificationDeleteEventArgs(int uniqueNumber)
        {
            UniqueNumber = uniqueNumber;
        }

        public int UniqueNumber { get; }
    }
}
