namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>Told when a requested download ends, whether it gave the file.</summary>
    public interface IFSDownloadManagerListener
    {
        void OnDownloadComplete(bool success, FSDownloadManager.FSUrl url);
    }
}
