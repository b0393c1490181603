using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>
	/// Keeps the previews in step for a host (034 starts it before its DB): no file shows what it syncs, so Start
	/// only marks it started.
	/// </summary>
	public class PreviewSyncManager : Singleton<PreviewSyncManager>
	{
		private PreviewSyncManager()
		{
		}

		public bool Started { get; private set; }

		public void Start()
		{
			FSLogger.DebugC("PreviewSyncManager Start");
			Started = true;
		}
	}
}
