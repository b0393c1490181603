namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>Told of every download the download manager completes and every file it removes.</summary>
    public interface IFSGlobalHandler
    {
        void OnDownloadComponet(FSDownloadManager.FSUrl url, FSDLResult result);

        void OnRemove(string url);
    }
}
