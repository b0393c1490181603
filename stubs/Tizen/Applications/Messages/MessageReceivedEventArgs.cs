// Stand-in for the OS message event data (Tizen.Applications.Messages.MessageReceivedEventArgs): the bundle and its sender.
using System;

namespace Tizen.Applications.Messages
{
    public class MessageReceivedEventArgs : EventArgs
    {
        internal MessageReceivedEventArgs(Bundle message, RemoteValues remote)
        {
            Message = message;
            Remote = remote;
        }

        public Bundle Message { get; }

        public RemoteValues Remote { get; }
    }
}
