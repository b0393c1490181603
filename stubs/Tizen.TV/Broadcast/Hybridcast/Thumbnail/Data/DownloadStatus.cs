// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.Thumbnail.Data.DownloadStatus): a logo download's state;
// no file gives its members or numbers (no caller names one).
namespace Tizen.TV.Broadcast.Hybridcast.Thumbnail.Data
{
    public enum DownloadStatus
    {
        None,
    }
}
