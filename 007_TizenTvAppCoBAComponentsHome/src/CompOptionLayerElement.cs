/*
 * Renders the options layer's UI JSON as one "title" pair holding an empty string, and disposes
 * the pair after serializing it.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	/// \ingroup TVSP-6.5-Model-COMP_HOME
	/// \addtogroup TVSP-6.5-Model-COMP_HOME
	/// @{

	public class CompOptionLayerElement : Element
	{

		public CompOptionLayerElement(Entity parent, string json = null) : base(parent, json)
		{
		}

		public override void Update()
		{
			JsonMapPair prop = new JsonMapPair();
			prop.Add("title", "");


			// property
			UIJson = prop.ToJsonString();
			prop.Dispose();
		}
	}

	/// @}
}
