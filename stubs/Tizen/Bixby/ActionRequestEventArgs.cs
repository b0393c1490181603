// Stand-in for the voice assistant's action request data (Tizen.Bixby.ActionRequestEventArgs): the key its reply names, its parameters and the response set.
using System;
using Tizen.Applications;

namespace Tizen.Bixby
{
    public class ActionRequestEventArgs : EventArgs
    {
        internal ActionRequestEventArgs(int actionHandlerKey, Bundle parameters)
        {
            ActionHandlerKey = actionHandlerKey;
            Parameters = parameters;
        }

        public int ActionHandlerKey { get; }

        public Bundle Parameters { get; }

        public string Response { get; set; }
    }
}
