using System;
using System.Collections.Generic;

namespace Tizen.TV.Service.VoiceInteraction
{
    /// <summary>
    /// The table of voice actions and the handlers that serve them; a handler takes the action's data or nothing.
    /// </summary>
    internal class ActionHandler
    {
        private readonly Dictionary<VoiceInteractionAppAction, Func<string, bool>> handlers = new Dictionary<VoiceInteractionAppAction, Func<string, bool>>();

        public void AddActionHandler(VoiceInteractionAppAction action, Func<bool> handler)
        {
            handlers[action] = (string data) => handler();
        }

        public void AddActionHandler(VoiceInteractionAppAction action, Func<string, bool> handler)
        {
            handlers[action] = handler;
        }

        /// <summary>
        /// Runs the action's handler with the data; an action with no handler is not supported (false).
        /// </summary>
        public bool InvokeHandler(VoiceInteractionAppAction action, string data)
        {
            if (!handlers.TryGetValue(action, out Func<string, bool> handler))
            {
                return false;
            }
            return handler(data);
        }
    }
}
