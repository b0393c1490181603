using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.App.ChannelList.ChannelList
{
  /// <summary>
  /// The voice assistant's close action: answers the request with success, then ends the app.
  /// </summary>
  class BixbyCloseCommand : BixbyCommandBase
  {
    public override void Execute(Tizen.Bixby.ActionRequestEventArgs e)
    {
      Logger.Debug("bixby: Close channel-list");

      BixbyUtils.PrintArgs(e);

      EventManager.Instance.SendEvent(Event.BixbySendResponse,
        new BixbyResponse(e.ActionHandlerKey, BixbyResponseStatus.Success, ""));

      EventManager.Instance.SendEvent(Event.AppExit, null);
    }
  }
}
