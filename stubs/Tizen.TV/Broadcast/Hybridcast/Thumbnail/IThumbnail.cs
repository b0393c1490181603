// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.Thumbnail.IThumbnail): channel logo downloads.
using Tizen.TV.Broadcast.Hybridcast.Thumbnail.Data;

namespace Tizen.TV.Broadcast.Hybridcast.Thumbnail
{
    public interface IThumbnail
    {
        DownloadStatus RequestDownloadItem(string url, DownloadLocation location, out int downloadID, out string path);

        DownloadStatus GetDownloadedItem(int downloadID, out string path);
    }
}
