/*
 * Handles the open action by choosing which channel list view to show from the request's item
 * parameter. A missing item, a source that is not TV, or an unknown item is answered with Failure.
 * Otherwise the window's visibility and the paused flag pick the path. A hidden app restarts with
 * the view name and is answered with Success at once. A visible, running app gets a view event
 * that carries the request key, so that event's handler completes the request. The favourites view
 * can also reply NotExistsFavChList and exit the app, or store launch values for the resume path.
 */
using Tizen.TV.App.ChannelList.Common;
using Tizen.NUI;
using Tizen.TV.UIFW;

namespace Tizen.TV.App.ChannelList.ChannelList
{
  class BixbyOpenCommand : BixbyCommandBase
  {
    public override void Execute(Tizen.Bixby.ActionRequestEventArgs e)
    {
      Logger.Debug("bixby: Launch channel-list");

      BixbyUtils.PrintArgs(e);

      var item = BixbyUtils.GetBixbyParam(e, "item");
      // A null or empty item is treated as missing.
      if (string.IsNullOrEmpty(item))
      {
        Logger.Fatal("bixby: Try to execute command without expected parameters");

        // Every path ends the request through BixbySendResponse or through a handler that takes the
        // key, so the assistant always gets an answer for it.
        EventManager.Instance.SendEvent(Event.BixbySendResponse,
          new BixbyResponse(e.ActionHandlerKey, BixbyResponseStatus.Failure, ""));

        return;
      }

      Logger.Debug("bixby: itemName: " + item);

      // This check comes before any view logic, so a request on an unsupported source never
      // restarts or exits the app.
      if (false == TVSUtil.IsChannelListSupported())
      {
        Logger.Debug("bixby: it is not TVS source");

        EventManager.Instance.SendEvent(Event.BixbySendResponse,
          new BixbyResponse(e.ActionHandlerKey, BixbyResponseStatus.Failure, ""));
        return;
      }

      // For example, hidden gives restart plus Success; visible and paused gives the resume
      // handling; visible and running forwards the key.
      bool isVisible = Window.Instance.IsVisible();
      bool isPaused = ChannelListApp.IsPaused;

      Logger.Debug($"bixby: action execution callback is called in state isVisible: {isVisible} isPaused: {isPaused}");

      // Item names are matched exactly, with case sensitivity.
      if (item == "myChList")
      {
        Logger.Debug("bixby: Default view");

        if (isVisible == false)
        {
          Logger.Debug("bixby: SendEvent: AppEventBixbyChannellistRestart, myChList");
          // The restart event carries the item name as the view to open.
          EventManager.Instance.SendEvent(Event.AppEventBixbyChannellistRestart, "myChList");

          EventManager.Instance.SendEvent(Event.BixbySendResponse,
            new BixbyResponse(e.ActionHandlerKey, BixbyResponseStatus.Success, ""));
        }
        else
        {
          // For this view, the paused case only answers Success; nothing is stored for the resume.
          if (isPaused)
          {
            Logger.Debug("bixby: app is going to resume - set launch parameters");

            EventManager.Instance.SendEvent(Event.BixbySendResponse,
              new BixbyResponse(e.ActionHandlerKey, BixbyResponseStatus.Success, ""));
          }
          else
          {
            Logger.Debug("bixby: SendEvent: AppEventBixbySelectedChannellist");
            // The key goes with the event instead of an answer, so the request stays open until
            // that event's handler completes it.
            EventManager.Instance.SendEvent(Event.AppEventBixbySelectedChannellist, e.ActionHandlerKey);
          }
        }
      }
      else if (item == "favoriteChList")
      {
        Logger.Debug("bixby: Favorite view");

        // Only favourite list 1 is checked; if it is empty, the request is answered with
        // NotExistsFavChList and the app exits.
        var serviceList = CategoryCache.GetServices(Category.CategoryFavorite(1));
        
        Logger.Debug($"bixby: favorites count in fav1: {serviceList.Count}");
        
        if (false == isVisible)
        {
          if (serviceList.Count == 0)
          {
            Logger.Debug("bixby: no favorites list - exit app");
            // The answer is sent before AppExit, so the request is completed before the exit
            // event.
            EventManager.Instance.SendEvent(Event.BixbySendResponse,
              new BixbyResponse(e.ActionHandlerKey, BixbyResponseStatus.NotExistsFavChList, ""));

            EventManager.Instance.SendEvent(Event.AppExit, null);
          }
          else
          {
            Logger.Debug("bixby: SendEvent: AppEventBixbyChannellistRestart, favoriteChList");
            EventManager.Instance.SendEvent(Event.AppEventBixbyChannellistRestart, "favoriteChList");

            EventManager.Instance.SendEvent(Event.BixbySendResponse,
                new BixbyResponse(e.ActionHandlerKey, BixbyResponseStatus.Success, ""));
          }
        }
        else
        {
          if (isPaused)
          {
            if (serviceList.Count == 0)
            {
              Logger.Debug("bixby: no favorites list - exit app");
              EventManager.Instance.SendEvent(Event.BixbySendResponse,
                new BixbyResponse(e.ActionHandlerKey, BixbyResponseStatus.NotExistsFavChList, ""));

              EventManager.Instance.SendEvent(Event.AppExit, null);
            }
            else
            {
              Logger.Debug("bixby: app is going to resume - set launch parameters");

              // These values are stored for the resume path to open favourites and complete the
              // request with this key. No BixbySendResponse is sent here.
              ChannelListApp.LaunchFavorites = true;
              ChannelListApp.ActionHandlerKey = e.ActionHandlerKey;
            }
          }
          else
          {
            Logger.Debug("bixby: SendEvent: AppEventBixbyFavorite");
            EventManager.Instance.SendEvent(Event.AppEventBixbyFavorite, e.ActionHandlerKey);
          }
        }
      }
      else if (item == "settings")
      {
        // Settings has no paused case: a visible app gets the option event whether or not it is
        // paused.
        Logger.Debug("bixby: Option view");

        if (false == isVisible)
        {
          Logger.Debug("bixby: SendEvent: AppEventBixbyChannellistRestart, settings");
          EventManager.Instance.SendEvent(Event.AppEventBixbyChannellistRestart, "settings");

          EventManager.Instance.SendEvent(Event.BixbySendResponse,
            new BixbyResponse(e.ActionHandlerKey, BixbyResponseStatus.Success, ""));
        }
        else
        {
          Logger.Debug("bixby: SendEvent: AppEventBixbyOption");
          EventManager.Instance.SendEvent(Event.AppEventBixbyOption, e.ActionHandlerKey);
        }
      }
      else
      {
        // Any other item value is answered with Failure.
        EventManager.Instance.SendEvent(Event.BixbySendResponse,
          new BixbyResponse(e.ActionHandlerKey, BixbyResponseStatus.Failure, ""));
      }
    }
  }
}
