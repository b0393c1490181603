/*
 * Reports that a download ended, with a success flag and its Url.
 */
namespace Tizen.TV.Service.CoBA.Core
{
	public interface IDownloadManagerListener
	{
		void OnDownloadComplete(bool success, DownloadManager.Url url);
	}
}
