using System.Collections.Generic;
using Tizen.Bixby;
using Tizen.TV.System;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// The voice assistant link of a channel list app: the app's commands by action id, and its
    /// responses (Event.BixbySendResponse, Event.BixbySendExceptionResponse) sent to the assistant
    /// </summary>
    public abstract class BixbyControl
    {
        /// <summary>
        /// The setting holding the app id of the default voice assistant (a key no file gives)
        /// </summary>
        private const string DefaultAssistantVconfKey = "db/voice/default_assistant_appid";

        /// <summary>
        /// Keeps the app open once the current request is answered
        /// </summary>
        public static bool AvoidCloseAppOnBixby = false;

        protected Bixby.Bixby bixby = null;
        protected bool init = false;
        protected Dictionary<string, BixbyCommandBase> commandList = new Dictionary<string, BixbyCommandBase>();

        public static string GetCurrentDefaultAssistantAppID()
        {
            return Vconf.GetString(DefaultAssistantVconfKey) ?? "";
        }

        /// <summary>
        /// Connects to the assistant when the app is launched; false when it cannot
        /// </summary>
        public bool PreInitializeBixby(string callerAppId)
        {
            Logger.Debug($"bixby: caller={callerAppId}");
            if (bixby == null)
            {
                bixby = Bixby.Bixby.Instance;
            }
            return bixby != null;
        }

        /// <summary>
        /// Registers the app's commands and starts answering the assistant
        /// </summary>
        public void InitializeBixby()
        {
            if (init || bixby == null)
            {
                return;
            }
            AddActionsExecutionsEvents();
            EventManager.Instance.RegisterEvent(Event.BixbySendResponse, BixbySendResponseImpl);
            EventManager.Instance.RegisterEvent(Event.BixbySendExceptionResponse, BixbySendExceptionResponseImpl);
            init = true;
        }

        protected abstract void AddActionsExecutionsEvents();

        protected abstract void BixbySendResponseImpl(object eventData, object userData);

        private void BixbySendExceptionResponseImpl(object eventData, object userData)
        {
            if (eventData is BixbyExceptionResponse response && bixby != null)
            {
                var resp = new global::System.Text.Json.Nodes.JsonObject {
                    { "result_code", "FAILURE" },
                    { "description", response.exception }
                };
                bixby.CompleteExecutionRequestHandler(response.responseKey, resp.ToString());
            }
        }

        protected string MakeFailureJson()
        {
            var resp = new global::System.Text.Json.Nodes.JsonObject {
                { "result_code", "FAILURE" }
            };
            return resp.ToString();
        }
    }
}
