// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.Types.ChannelLogoSize): the sizes of a channel's logo; no file gives their numbers: declared order.
namespace Tizen.TV.Broadcast.Hybridcast.Types
{
    public enum ChannelLogoSize
    {
        Size128,
    }
}
