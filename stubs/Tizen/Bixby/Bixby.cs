// Stand-in for the OS voice assistant client (Tizen.Bixby.Bixby): the action handlers set by action id, the responses logged.
using System;
using System.Collections.Generic;

namespace Tizen.Bixby
{
    /// <summary>
    /// No voice assistant talks to this TV: the handlers an app sets for its action ids are kept (none is called),
    /// and the responses it completes are logged ("RESPONSE key: text").
    /// </summary>
    public class Bixby : IDisposable
    {
        private Bixby()
        {
        }

        public static Bixby Instance { get; } = new Bixby();

        public Dictionary<string, EventHandler<ActionRequestEventArgs>> ActionExecutionRequestedEventHandler { get; }
            = new Dictionary<string, EventHandler<ActionRequestEventArgs>>();

        public void CompleteExecutionRequestHandler(int actionHandlerKey, string response)
        {
            Log.Info("Bixby", $"RESPONSE {actionHandlerKey}: {response}");
        }

        public void CompleteApplicationStateRequestHandler(int appStateHandlerKey, string appState)
        {
            Log.Info("Bixby", $"APP STATE {appStateHandlerKey}: {appState}");
        }

        public void Dispose()
        {
            ActionExecutionRequestedEventHandler.Clear();
        }
    }
}
