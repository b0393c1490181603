// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.Thumbnail.DownloadLocation): where a thumbnail is kept; no file gives their numbers: declared order.
namespace Tizen.TV.Broadcast.Hybridcast.Thumbnail
{
    public enum DownloadLocation
    {
        Preload,
        Temporary,
    }
}
