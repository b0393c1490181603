// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.IEventSubscriber): event subscription.
namespace Tizen.TV.Broadcast.Hybridcast
{
    public interface IEventSubscriber
    {
        void SetEventHandler(EventHandleFunc handler);

        void SubscribeEvent(HybridcastEvent eventName);

        void UnsubscribeEvent(HybridcastEvent eventName);
    }
}
