// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.Types.LiveContentActivity): what a live content request is for;
// no file gives the numbers (declared in the order the callers name them).
namespace Tizen.TV.Broadcast.Hybridcast.Types
{
    public enum LiveContentActivity
    {
        LIVE,
        TimeshiftedPlayback,
    }
}
