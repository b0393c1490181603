// Stand-in for the OS voice assistant client (Tizen.Bixby.Bixby): the action handlers set by action id, an action asked on the loop's input delivered to them, the responses logged.
using System;
using System.Collections.Generic;
using Tizen.Applications;

namespace Tizen.Bixby
{
    /// <summary>
    /// The voice assistant's side of the app: the handlers an app sets for its action ids are kept; an action the
    /// loop's input asks for (`bixby ACTION key=value ...`) is delivered to the handler set for it, with a new handler
    /// key and the parameters (the action id as `actionId`, then the line's pairs). As the assistant does, it launches
    /// the app first (an app control from the assistant's app id, `AssistantAppId`) while no handler is set for the
    /// action. The responses it completes are logged ("RESPONSE key: text").
    /// </summary>
    public class Bixby : IDisposable
    {
        /// <summary>The voice assistant's app id, the caller of its launches (vconf.ini names it the default assistant).</summary>
        internal const string AssistantAppId = "com.quavilor.tv.voice-assistant";

        private int lastHandlerKey;

        private Bixby()
        {
        }

        public static Bixby Instance { get; } = new Bixby();

        public Dictionary<string, EventHandler<ActionRequestEventArgs>> ActionExecutionRequestedEventHandler { get; }
            = new Dictionary<string, EventHandler<ActionRequestEventArgs>>();

        /// <summary>An action asked of the app: to the handler set for it (the app launched by the assistant first when none is).</summary>
        internal void Request(CoreApplication app, string action, IEnumerable<string> pairs)
        {
            if (!ActionExecutionRequestedEventHandler.ContainsKey(action))
            {
                app.Deliver(new AppControl { ApplicationId = app.ApplicationInfo.ApplicationId }, AssistantAppId);
            }
            if (!ActionExecutionRequestedEventHandler.TryGetValue(action, out EventHandler<ActionRequestEventArgs> handler))
            {
                Log.Warn("Bixby", $"no handler for {action}");
                return;
            }
            var parameters = new Bundle();
            parameters.AddItem("actionId", action);
            foreach (string pair in pairs)
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    parameters.AddItem(pair.Substring(0, eq), pair.Substring(eq + 1));
                }
                else
                {
                    Log.Warn("Bixby", "not key=value, left out of the action: " + pair);
                }
            }
            int key = ++lastHandlerKey;
            Log.Info("Bixby", $"REQUEST {key}: {action}");
            handler(this, new ActionRequestEventArgs(key, parameters));
        }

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
