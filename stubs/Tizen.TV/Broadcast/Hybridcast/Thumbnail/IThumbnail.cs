// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.Thumbnail.IThumbnail): thumbnails (channel logos) downloaded to files.
namespace Tizen.TV.Broadcast.Hybridcast.Thumbnail
{
    public interface IThumbnail
    {
        /// <summary>Downloads the picture at the address; gives the download's id and the file it is in.</summary>
        DownloadStatus RequestDownloadItem(string url, DownloadLocation location, out int downloadID, out string path);

        /// <summary>The file of a download made before.</summary>
        DownloadStatus GetDownloadedItem(int downloadID, out string path);
    }
}
