// Stand-in for the voice assistant's action request data (Tizen.Bixby.ActionRequestEventArgs): the key its reply names.
using System;

namespace Tizen.Bixby
{
    public class ActionRequestEventArgs : EventArgs
    {
        public ActionRequestEventArgs(string actionHandlerKey)
        {
            ActionHandlerKey = actionHandlerKey;
        }

        public string ActionHandlerKey { get; }
    }
}
