using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>
	/// Whether this run follows an OS upgrade, and the restore of the app layer that follows it (started and
	/// finished by AppLayerCache).
	/// </summary>
	public class OSUpgradeUtil : Singleton<OSUpgradeUtil>
	{
		private bool restoring = false;

		private OSUpgradeUtil()
		{
		}

		/// <summary>True while the app layer is being restored after an OS upgrade.</summary>
		public bool IsOSUpgrade()
		{
			return restoring;
		}

		public void StartRestore()
		{
			restoring = true;
		}

		public void FinishRestore()
		{
			restoring = false;
		}
	}
}
