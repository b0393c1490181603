/*
 * Routes Bixby action requests for the channel manager and builds the JSON replies.
 * AddActionsExecutionsEvents binds each action id to one shared callback and stores a command
 * object per id in commandList. The callback reads the request's actionId, applies the init check,
 * and runs the matching command's Execute. Commands answer through BixbyResponse events, and
 * BixbySendResponseImpl turns that event data into a result_code JSON sent back with the request's
 * ActionHandlerKey. The bixby, init and commandList state come from the BixbyControl base.
 */
using Tizen.TV.App.ChannelList.Common;
using System;
using System.Text.Json.Nodes;
using Tizen.TV.App.ChannelList.Common;
using Tizen.Bixby;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// Provides Bixby API for Channel Manager module
    /// </summary>
    public class BixbyControlForManager : BixbyControl
    {
        /// <summary>
        /// Action ids act as keys both in the bixby handler map and in commandList, and the
        /// callback compares them to the request's actionId parameter.
        /// </summary>
        private const string BIXBY_ACTION_ID_OPEN = "tvLauncher.Open";

        private const string BIXBY_ACTION_ID_ADDFAVORITECHANNEL = "tvChannel.AddFavoriteChannel";

        private const string BIXBY_ACTION_ID_REMOVEFAVORITECHANNEL = "tvChannel.RemoveFavoriteChannel";

        private const string BIXBY_ACTION_ID_CHECKFAVORITECHANNELEXIST = "tvChannel.CheckFavoriteChannelExist";

        /// <summary>
        /// Send Response to Bixby
        /// </summary>
        protected override void BixbySendResponseImpl(object eventData, object userData)
        {
            // Without a bixby instance no reply can be completed, so the response is dropped after
            // logging.
            if (bixby == null)
            {
                Logger.Error("bixby: bixby is not initialized");
                return;
            }
            Logger.Debug("bixby:");

            // The "as" cast yields null for any other event data type, which is then only logged.
            BixbyResponse response = eventData as BixbyResponse;
            if (response != null)
            {
                Logger.Debug($"bixby: response status: {response.status} ");
                if (response.status == BixbyResponseStatus.Success)
                {
                    // Success example: {"result_code":"SUCCESS","description":"..."}; the
                    // description key is left out when the description is null or empty.
                    var resultJson = new JsonObject();
                    resultJson.Add("result_code", "SUCCESS");
                    if (!string.IsNullOrEmpty(response.description))
                    {
                        resultJson.Add("description", response.description);
                    }
                    Logger.Debug("bixby: response: SUCCESS ");
                    bixby.CompleteExecutionRequestHandler(response.responseKey, resultJson.ToString());
                }
                else if(response.status == BixbyResponseStatus.NotExistsFavChList)
                {
                    var resultJson = new JsonObject();
                    resultJson.Add("result_code", "NOT_EXISTS_FAV_CH_LIST");
                    Logger.Debug("bixby: response: NOT_EXISTS_FAV_CH_LIST");
                    bixby.CompleteExecutionRequestHandler(response.responseKey, resultJson.ToString());
                }
                else
                {
                    Logger.Debug("bixby: response: FAILURE");
                    // Every other status, including Failure, gets the generic failure JSON from
                    // MakeFailureJson.
                    bixby.CompleteExecutionRequestHandler(response.responseKey, MakeFailureJson());
                }
            }
            else
            {
                Logger.Error("bixby: Unexpected event data type");
            }
        }

        /// <summary>
        /// Add action commands
        /// </summary>
        protected override void AddActionsExecutionsEvents()
        {
            // Each registration is skipped, and its command never stored, when bixby is still null
            // at this point.
            AddActionExecutionRequestedEventHandler(BIXBY_ACTION_ID_OPEN, new BixbyOpenCommand());
            AddActionExecutionRequestedEventHandler(BIXBY_ACTION_ID_ADDFAVORITECHANNEL, new BixbyAddFavoriteChannelCommand());
            AddActionExecutionRequestedEventHandler(BIXBY_ACTION_ID_REMOVEFAVORITECHANNEL, new BixbyRemoveFavoriteChannelCommand());
            AddActionExecutionRequestedEventHandler(BIXBY_ACTION_ID_CHECKFAVORITECHANNELEXIST, new BixbyCheckFavoriteChannelExistCommand());
        }

        
        /// <summary>
        /// Add command for Bixby Action
        /// </summary>
        protected void AddActionExecutionRequestedEventHandler(string action, BixbyCommandBase commnad)
        {
            Logger.Debug("bixby: action: " + action);
            if (bixby == null)
            {
                Logger.Error("bixby is not initialized");
                return;
            }
            // All action ids share one callback. Dispatch depends on the actionId request
            // parameter, not on which key fired, and assigning through the indexer replaces any
            // earlier handler for that action.
            bixby.ActionExecutionRequestedEventHandler[action] = BixbyActionsCallback;
            commandList.Add(action, commnad);
        }

        /// <summary>
        /// Callback for Bixby
        /// </summary>
        private void BixbyActionsCallback(object sender, ActionRequestEventArgs e)
        {
            Logger.Debug($"bixby: {sender}[{e.ActionHandlerKey}]]");
            BixbyUtils.PrintArgs(e);
            // With no actionId the request cannot be routed, so it is completed at once with
            // failure.
            var actionId = BixbyUtils.GetBixbyParam(e, "actionId");
            if (string.IsNullOrEmpty(actionId))
            {
                Logger.Error("bixby: no actionId param contained");
                string jsonFailure = MakeFailureJson();
                if (jsonFailure != null)
                {
                    bixby.CompleteExecutionRequestHandler(e.ActionHandlerKey, jsonFailure);
                }
                return;
            }
            Logger.Debug("bixby: OnEvent : actionId:" + actionId);
            // Before init only the Open action is let through. Any other action is completed with
            // failure without running its command.
            if (!init)
            {
                Logger.Error("bixby: Bixby Module is not init");
                if (actionId != BIXBY_ACTION_ID_OPEN)
                {
                    string jsonFailure = MakeFailureJson();
                    if (jsonFailure != null)
                    {
                        bixby.CompleteExecutionRequestHandler(e.ActionHandlerKey, jsonFailure);
                    }
                    return;
                }
            }

            // An actionId that was never registered also gets a failure reply.
            if (commandList.ContainsKey(actionId))
            {
                Logger.Debug("bixby: Execute " + actionId);
                commandList[actionId].Execute(e);
            }
            else
            {
                ResponseWithFailure(e);
            }
        }

        /// <summary>
        /// Send failure response
        /// </summary>
        private void ResponseWithFailure(ActionRequestEventArgs e)
        {
            string json = MakeFailureJson();
            if (json != null)
            {
                Logger.Error("bixby: response with failure: " + json);
                // The null-conditional call skips the reply when bixby is not set.
                bixby?.CompleteExecutionRequestHandler(e.ActionHandlerKey, json);
            }
        }
    }
}
