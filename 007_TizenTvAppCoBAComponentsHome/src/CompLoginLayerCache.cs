/*
 * Returns a one-entry child list, the login component's class ID, and always reports success.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	/// \ingroup TVSP-6.5-Model-COMP_HOME
	/// \addtogroup TVSP-6.5-Model-COMP_HOME
	/// @{

	public class CompLoginLayerCache : ComponentCache
	{
		public override bool GetItems(out string[] items)
		{
			items = new string[] {
				CompLogin.CLASS_ID,
			};
			return true;
		}
	}

	/// @}
}
