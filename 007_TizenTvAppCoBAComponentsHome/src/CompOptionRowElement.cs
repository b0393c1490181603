/*
 * Renders the option row's UI JSON with the MediaOption text from the option resources as its
 * title. The lookup runs on each Update, and the pair is disposed after serializing.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	/// \ingroup TVSP-6.5-Model-COMP_HOME
	/// \addtogroup TVSP-6.5-Model-COMP_HOME
	/// @{

	public class CompOptionRowElement : Element
	{

		public CompOptionRowElement(Entity parent, string json = null) : base(parent, json)
		{
		}

		public override void Update()
		{
			JsonMapPair prop = new JsonMapPair();

			prop.Add("title", ResourceOption.Text(ResourceOption.TextType.MediaOption));

			// property
			UIJson = prop.ToJsonString();
			prop.Dispose();
		}
	}

	/// @}
}
