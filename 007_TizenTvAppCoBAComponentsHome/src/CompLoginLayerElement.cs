/*
 * Renders the login layer's UI JSON as a single "title": "Login" pair.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	/// \ingroup TVSP-6.5-Model-COMP_HOME
	/// \addtogroup TVSP-6.5-Model-COMP_HOME
	/// @{

	public class CompLoginLayerElement : Element
	{
		public CompLoginLayerElement(Entity parent, string json = null) : base(parent, json)
		{
		}

		public override void Update()
		{
			JsonMapPair prop = new JsonMapPair();
			prop.Add("title", "Login");

			// property
			UIJson = prop.ToJsonString();
			// The pair is disposed only after its JSON string has been taken.
			prop.Dispose();
		}
	}
	/// @}
}
