/*
 * The options layer has one element with an empty title. Its cache lists three option children:
 * continue-watch, parental lock and autoplay sound, in that order.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	/// \ingroup TVSP-6.5-Model-COMP_HOME
	/// \addtogroup TVSP-6.5-Model-COMP_HOME
	/// @{

	public class CompOptionLayer : Component
	{
		public static readonly string CLASS_ID = "s/option.layer";

		public CompOptionLayer(Component parent, string instanceId) : base(parent, CompOptionLayer.CLASS_ID, instanceId)
		{
			Elements = new Element[] {
				new CompOptionLayerElement(this)
			};

			CurrentElement = Elements[0];

			// Children are resolved through the cache given to this control.
			m_control = new ComponentControl(this, new CompOptionLayerCache());
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompOptionLayer(parent, instanceId);
		}
	}

	/// @}
}
