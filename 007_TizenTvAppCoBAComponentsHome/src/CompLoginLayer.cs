/*
 * A layer that holds only the login tile: its cache lists CompLogin's class ID and its element
 * supplies the title. At construction it uses the same visibility rule as the tile, and afterwards
 * the tile's disclaimer handler sets it through Parent.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	/// \ingroup TVSP-6.5-Model-COMP_HOME
	/// \addtogroup TVSP-6.5-Model-COMP_HOME
	/// @{
	public class CompLoginLayer : Component
	{
		public static readonly string CLASS_ID = "d/launcher.login.layer";

		public CompLoginLayer(Component parent, string instanceId) : base(parent, CompLoginLayer.CLASS_ID, instanceId)
		{
			FSLogger.Debug();
			// control obj
			m_control = new ComponentControl(this, new CompLoginLayerCache());

			Elements = new Element[] {
				new CompLoginLayerElement(this)
			};

			Visible = !Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault() && !FSSystemProperty.IsB2BSupport;

			CurrentElement = Elements[0];
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompLoginLayer(parent, instanceId);
		}
	}

	/// @}
}
