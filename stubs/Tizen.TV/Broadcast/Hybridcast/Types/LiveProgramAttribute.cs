// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.Types.LiveProgramAttribute): a live programme's title and times (epoch seconds, UTC).
namespace Tizen.TV.Broadcast.Hybridcast.Types
{
    public class LiveProgramAttribute
    {
        public string Title { get; set; }
        public ulong UtcStartTime { get; set; }
        /// <summary>The length in seconds.</summary>
        public int Duration { get; set; }
        public ulong EndTime { get; set; }
    }
}
