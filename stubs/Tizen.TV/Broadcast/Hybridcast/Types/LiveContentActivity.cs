// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.Types.LiveContentActivity): the activity a live channel or programme is asked for; no file gives their numbers: declared order.
namespace Tizen.TV.Broadcast.Hybridcast.Types
{
    public enum LiveContentActivity
    {
        LIVE,
        Broadcast,
        TimeshiftedPlayback,
    }
}
