/*
 * Builds the launcher layer's fixed UI JSON, with title "Launcher", priority 5 and item width and
 * height of 13, and serializes it through JsonMap on each Update.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	/// \ingroup TVSP-6.5-Model-COMP_HOME
	/// \addtogroup TVSP-6.5-Model-COMP_HOME
	/// @{

	internal class CompLauncherLayerElement : Element
	{
		public CompLauncherLayerElement(Entity parent, string json = null) : base(parent, json)
		{
		}

		public override void Update()
		{
			Dictionary<string, object> json = new Dictionary<string, object>()
			{
				{ "title", "Launcher" },
				{ "priority", 5 },
			};

			// The sizes go in a nested object under "extension", not at the top level.
			Dictionary<string, object> extension = new Dictionary<string, object>()
			{
				{ "item_width", 13 },
				{ "item_height", 13 }
			};
			json.Add("extension", extension);

			// property
			UIJson = JsonMap.Serialize(json);
		}
	}

	/// @}
}
