// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.EventHandleFunc): an event handler.
namespace Tizen.TV.Broadcast.Hybridcast
{
    public delegate void EventHandleFunc(HybridcastEvent eventName, int param1, int param2, int param3);
}
