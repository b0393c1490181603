/*
 * Defines the top-level tab container. Its cache yields exactly one child, CompNativeTabLayer,
 * whose own cache lists the tabs. Its element describes a fixed-position MultiTabLayer with
 * tab-list styling.
 */
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	public class CompNativeTabsCache : ComponentCache
	{
		public CompNativeTabsCache() { }

		public override bool GetItems(out string[] items)
		{
			List<string> itemList = new List<string>();
			// The list holds a single fixed entry, so the logging loop below writes one line on
			// each call.
			itemList.Add(CompNativeTabLayer.CLASS_ID);

			foreach (string itemListName in itemList)
			{
				FSLogger.DebugC(itemListName);
			}
			items = itemList.ToArray();
			return true;
		}
	}

	public class CompNativeTabsElement : Element
	{
		public CompNativeTabsElement(Entity parent, string? json = null) : base(parent, json) { }

		public override void Update()
		{
			// The top-level keys describe placement, with fixed_position and priority set beside
			// the type. The styling colour chips go into the nested extension map instead.
			Dictionary<string, object> jsonMap = new Dictionary<string, object>
			{
				{ "title", null },
				{ "focused_icon", null },
				{ "type", "MultiTabLayer" },
				{ "fixed_position", true },
				{ "priority", 15 }
			};

			Dictionary<string, object> jsonMapExtension = new Dictionary<string, object>()
			{
				{ "layer_type", "tablist" },
				{ "layer_style", "tablist01" },
				{ "bg_colorchip", "CC_Home_BG_Main_Home" },
				{ "bg_dim_colorchip", "CC_Home_BG_Dim_Home" }
			};

			jsonMap.Add("extension", jsonMapExtension);
			UIJson = JsonMap.Serialize(jsonMap);
		}
	}

	public class CompNativeTabs : Component
	{
		public static readonly string CLASS_ID = "d/tabs.nativeTV";

		public CompNativeTabs(Component? parent, string instanceId) : base(parent, CLASS_ID, instanceId)
		{
			m_control = new ComponentControl(this, new CompNativeTabsCache());
			Elements = new Element[] { new CompNativeTabsElement(this) };
			CurrentElement = Elements[0];
		}

		~CompNativeTabs() { }

		public static Component Alloc(Component? parent, string instanceId)
		{
			return new CompNativeTabs(parent, instanceId);
		}
	}
}
