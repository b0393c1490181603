using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>What the button handlers reach through their controller: the view models and the handler events.</summary>
    internal interface IButtonHandlerController
    {
        ChannelListViewModel ChannelListViewModel { get; }
        CategoryViewModel CategoryViewModel { get; }
        void SendHandlerEvent(HandlerAction action, object data);
    }

    /// <summary>A button handler, told when its controller becomes active or inactive.</summary>
    internal interface IButtonHanler
    {
        void OnControllerActivated();
        void OnControllerDeactivated();
    }
}
