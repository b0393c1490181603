/*
 * Gives the option row a single child, the options layer's class ID, and always reports success.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	/// \ingroup TVSP-6.5-Model-COMP_HOME
	/// \addtogroup TVSP-6.5-Model-COMP_HOME
	/// @{

	public class CompOptionRowCache : ComponentCache
	{
		public override bool GetItems(out string[] items)
		{
			items = new string[]{ CompOptionLayer.CLASS_ID };

			return true;
		}
	}

	/// @}
}
