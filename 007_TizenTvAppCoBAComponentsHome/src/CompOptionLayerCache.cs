/*
 * Lists the options layer's children in fixed order: continue-watch by a literal ID, then parental
 * lock and autoplay sound by their class IDs. It always returns true.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	/// \ingroup TVSP-6.5-Model-COMP_HOME
	/// \addtogroup TVSP-6.5-Model-COMP_HOME
	/// @{

	public class CompOptionLayerCache : ComponentCache
	{
		const string OPTION_CW = "d/options.continuewatch";

		public override bool GetItems(out string[] items)
		{
			items = new string[]{ OPTION_CW, CompParentalLock.CLASS_ID, CompAutoplaySound.CLASS_ID };

			return true;
		}
	}

	/// @}
}
