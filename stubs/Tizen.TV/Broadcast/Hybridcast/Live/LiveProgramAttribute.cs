// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.Live.LiveProgramAttribute): a live channel's programme.
namespace Tizen.TV.Broadcast.Hybridcast.Live
{
    public class LiveProgramAttribute
    {
        public string Title { get; set; }
        public ulong UtcStartTime { get; set; }
        public int Duration { get; set; }
        public ulong EndTime { get; set; }
    }
}
