using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>The button handlers' controller: the view models and the handler events they reach through it, its activation.</summary>
    internal interface IButtonHandlerController : global::System.IDisposable
    {
        event global::System.Action<HandlerAction, object> OnHandlerActionEvent;
        ChannelListViewModel ChannelListViewModel { get; }
        CategoryViewModel CategoryViewModel { get; }
        void SendHandlerEvent(HandlerAction action, object data = null);
        void ResetController(ChannelListViewModel channelListViewModel, CategoryViewModel categoryViewModel);
        void Activate();
        void Deactivate();
    }

    /// <summary>A button handler, told when its controller becomes active or inactive.</summary>
    internal interface IButtonHanler
    {
        void OnControllerActivated();
        void OnControllerDeactivated();
    }
}
