/*
 * Builds the search launcher's UI JSON from ResourceSearch for the configured theme type. It then
 * parses that JSON, overrides bg_colorchip inside its extension object and serializes the result
 * again.
 */
using System;
using System.Text.Json.Nodes;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	internal sealed class SearchLauncherElement : Element
	{
		public SearchLauncherElement(Entity? parent) : base(parent)
		{
		}

		public override void Update()
		{
			FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.THEME_TYPE, out int themeType);
			UIJson = ResourceSearch.Data(ResourceSearch.UIType.Launcher, themeType);
			JsonNode? rootobj = JsonNode.Parse(UIJson);
			JsonNode? extension = rootobj["extension"];
			// A missing extension is only logged, and the JSON is serialized again unchanged.
			if (extension == null)
			{
				FSLogger.Exception(new Exception("extension should not be null"));
			}
			else
			{
				extension["bg_colorchip"] = "CC_Point440";
			}

			UIJson = JsonMap.Serialize(rootobj); ;
		}
	}
}
