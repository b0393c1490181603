/*
 * Connects the channel list to the assistant: it registers the open and close action ids, maps
 * each to a command object, and sends every request to one shared callback that picks the command.
 * The callback reads the request's actionId parameter and runs the matching command's Execute, or
 * answers with failure. Commands report back by sending a BixbyResponse, which
 * BixbySendResponseImpl turns into JSON and uses to complete the request under its key. The
 * inherited bixby, commandList and init fields are the shared state, so bixby must be set before
 * actions are registered.
 */
using Tizen.Bixby;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.UIFW;

namespace Tizen.TV.App.ChannelList.ChannelList
{
  public class BixbyControlForChannelList : BixbyControl
  {
    private const string BIXBY_ACTION_ID_OPEN = "tvLauncher.Open";
    private const string BIXBY_ACTION_ID_CLOSE = "tvLauncher.Close";

    /// <summary>
    /// Turns a BixbyResponse payload into the JSON used to complete the request it names by key; if
    /// bixby is null or the payload has another type, nothing is sent.
    /// </summary>
    protected override void BixbySendResponseImpl(object eventData, object userData)
    {
      if (bixby == null)
      {
        Logger.Error("bixby: bixby is not initialized");
        return;
      }

      Logger.Debug("bixby:");

      var response = eventData as BixbyResponse;

      if (response != null)
      {
        Logger.Debug($"bixby: response status: {response.status} ");

        if (response.status == BixbyResponseStatus.Success)
        {
          // For a description of "ok" the object holds result_code SUCCESS and description ok; a
          // null or empty description leaves only result_code.
          var resp = new global::System.Text.Json.Nodes.JsonObject {
            { "result_code", "SUCCESS" }
          };

          if (false == string.IsNullOrEmpty(response.description))
          {
            resp.Add("description", response.description);
          }
          
          Logger.Debug("bixby: response: SUCCESS ");
          bixby.CompleteExecutionRequestHandler(response.responseKey, resp.ToString());
        }
        else if (response.status == BixbyResponseStatus.NotExistsFavChList)
        {
          // A missing favourite list has its own result code and never carries a description, even
          // when the response has one.
          Logger.Debug("bixby: BixbyResponseStatus.NotExistsFavChList");

          var resp = new global::System.Text.Json.Nodes.JsonObject {
            { "result_code", "NOT_EXISTS_FAV_CH_LIST" }
          };
          
          Logger.Debug("bixby: response: NOT_EXISTS_FAV_CH_LIST");
          bixby.CompleteExecutionRequestHandler(response.responseKey, resp.ToString());
        }
        else
        {
          // Any other status is answered with the base class's failure JSON.
          Logger.Debug("bixby: response: FAILURE");
          bixby.CompleteExecutionRequestHandler(response.responseKey, MakeFailureJson());
        }
      }
      else
      {
        Logger.Error("bixby: Unexpected event data type");
      }
    }

    protected override void AddActionsExecutionsEvents()
    {
      Logger.Debug("bixby:");

      // Both ids get the same callback; the command is chosen later from the request's actionId
      // parameter.
      AddActionExecutionRequestedEventHandler(BIXBY_ACTION_ID_OPEN, new BixbyOpenCommand());
      AddActionExecutionRequestedEventHandler(BIXBY_ACTION_ID_CLOSE, new BixbyCloseCommand());
    }

    protected void AddActionExecutionRequestedEventHandler(string action, BixbyCommandBase commnad)
    {
      Logger.Debug("bixby: action: " + action);

      // With no bixby, the command is not stored either, so this action is never dispatched.
      if (bixby == null)
      {
        Logger.Error("bixby is not initialized");
      }
      else
      {
        bixby.ActionExecutionRequestedEventHandler[action] = BixbyActionsCallback;
        commandList.Add(action, commnad);
      }
    }

    void BixbyActionsCallback(object sender, ActionRequestEventArgs e)
    {
      Logger.Error($"bixby: {sender}[{e.ActionHandlerKey}]]");

      BixbyUtils.PrintArgs(e);

      // The actionId parameter selects the command; ActionHandlerKey only names the request when
      // it is answered.
      var actionId = BixbyUtils.GetBixbyParam(e, "actionId");

      if (false == string.IsNullOrEmpty(actionId))
      {
        Logger.Error("bixby: OnEvent : actionId: " + actionId);

        // Before the module is initialised, only the open action goes through; for example, a
        // close request is answered with failure at once.
        if (init == false)
        {
          Logger.Error("bixby: Bixby Module is not init");

          if (actionId != BIXBY_ACTION_ID_OPEN)
          {
            ResponseWithFailure(e);
            return;
          }
        }

        // An actionId with no registered command is answered with failure rather than ignored.
        if (commandList.ContainsKey(actionId))
        {
          Logger.Debug("bixby: Execute " + actionId);
          commandList[actionId].Execute(e);
        }
        else
          ResponseWithFailure(e);
      }
      else
      {
        ResponseWithFailure(e);
      }
    }

    /// <summary>
    /// If MakeFailureJson returns null, no answer is sent, and bixby?. skips the call when bixby is
    /// null.
    /// </summary>
    private void ResponseWithFailure(ActionRequestEventArgs e)
    {
      string failure = MakeFailureJson();
      if (failure != null)
      {
        Logger.Error("bixby: response with failure: " + failure);
        bixby?.CompleteExecutionRequestHandler(e.ActionHandlerKey, failure);
      }
    }
  }
}
