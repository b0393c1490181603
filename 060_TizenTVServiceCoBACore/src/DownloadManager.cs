using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>
	/// The core's name for the download manager's records: a download's URL as FSDownloadManager keeps it.
	/// </summary>
	public static class DownloadManager
	{
		public class Url : FSDownloadManager.FSUrl
		{
			public Url(string packageName, string key, string url) : base(packageName, key, url)
			{
			}
		}
	}
}
