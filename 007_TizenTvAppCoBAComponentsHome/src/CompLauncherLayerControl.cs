/*
 * Adds nothing to ComponentControl; the launcher layer builds it with its cache, which supplies
 * the child list.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	/// \ingroup TVSP-6.5-Model-COMP_HOME
	/// \addtogroup TVSP-6.5-Model-COMP_HOME
	/// @{

	internal class CompLauncherLayerControl : ComponentControl
	{
		public CompLauncherLayerControl(Component comp, ComponentCache list) : base(comp, list)
		{
		}

	}

	/// @}
}
