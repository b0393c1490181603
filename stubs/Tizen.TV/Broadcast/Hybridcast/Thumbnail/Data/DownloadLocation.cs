// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.Thumbnail.Data.DownloadLocation): where a logo is kept;
// no file gives the numbers.
namespace Tizen.TV.Broadcast.Hybridcast.Thumbnail.Data
{
    public enum DownloadLocation
    {
        Preload,
    }
}
