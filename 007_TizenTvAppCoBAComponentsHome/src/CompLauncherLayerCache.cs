/*
 * Supplies the launcher layer's child IDs by copying the media launcher manager's current list
 * into an array and logging each one; it always reports success, even for an empty list.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
namespace Tizen.Tv.App.CoBA.Components.Home
{
	/// \ingroup TVSP-6.5-Model-COMP_HOME
	/// \addtogroup TVSP-6.5-Model-COMP_HOME
	/// @{

	internal class CompLauncherLayerCache : ComponentCache
	{
		public CompLauncherLayerCache()
		{
		}

		public override bool GetItems(out string[] items)
		{
			items = MediaLauncherManager.GetInstance().GetCurrentList().ToArray();

			foreach(string id in items)
			{
				FSLogger.DebugC("Child list - %s1", id);
			}

			return true;
		}
	}

	/// @}
}
