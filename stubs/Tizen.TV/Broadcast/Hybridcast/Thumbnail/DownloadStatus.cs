// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.Thumbnail.DownloadStatus): how a thumbnail download ended; no file gives their numbers: declared order.
namespace Tizen.TV.Broadcast.Hybridcast.Thumbnail
{
    public enum DownloadStatus
    {
        Success,
        Failed,
    }
}
