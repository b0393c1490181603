/*
 * Defines the Live tab. Its cache lists the rows shown under the tab, and its single element
 * builds a MultiTab UI JSON with a tab icon inside the extension object. Selecting the tab
 * launches the same external application that the Discover tab launches, with the same focustotab
 * extra.
 */
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	public class CompLiveTabCache : ComponentCache
	{
		public override bool GetItems(out string[] items)
		{
			List<string> itemList = new List<string>();
			itemList.Add("s/livetv.row@OnNow");

			// The EPG row is added only when HomeCommon reports genre support, so the list has two
			// or three items, and the EPG row always sits between the on-now row and the bottom
			// bar.
			if (HomeCommon.IsEPGTVPlusGenreSupport)
			{
				itemList.Add("s/epg.row");
			}

			// The bottom bar is tagged with this tab's class id, giving s/terra.bottom@d/live.tab.
			itemList.Add($"s/terra.bottom@{CompLiveTab.CLASS_ID}");
			foreach (string itemListName in itemList)
			{
				FSLogger.DebugC(itemListName);
			}
			items = itemList.ToArray();
			return true;
		}
	}

	public class CompLiveTabElement : Element
	{
		public CompLiveTabElement(Entity parent, string? json = null) : base(parent, json)
		{
		}

		public override void Update()
		{
			Dictionary<string, object> jsonMap = new Dictionary<string, object>
			{
				{ "title", ResourceTab.Text(ResourceTab.TextType.LIVE) },
				{ "type", "MultiTab" }
			};

			Dictionary<string, object> jsonMapExtension = new Dictionary<string, object>()
			{
				{ "tab_icon", ResourceTab.Image(ResourceTab.ImageType.TAB_ICON) }
			};

			jsonMap.Add("extension", jsonMapExtension);
			UIJson = JsonMap.Serialize(jsonMap);
		}
	}

	public class CompLiveTab : Component
	{
		public static readonly string CLASS_ID = "d/live.tab";
		public static readonly string TAB_ID = "Live";

		public CompLiveTab(Component? parent, string instanceId) : base(parent, CLASS_ID, instanceId)
		{
			m_control = new ComponentControl(this, new CompLiveTabCache());
			Elements = new Element[] { new CompLiveTabElement(this) };
			CurrentElement = Elements[0];
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompLiveTab(parent, instanceId);
		}

		public override void OnSelected(Element? element)
		{
			// The base handler runs first and only then is the launch request sent, carrying
			// focustotab=defaultrow as its only extra.
			base.OnSelected(element);

			Dictionary<string, string> extendedDictionary = new Dictionary<string, string>();
			extendedDictionary.Add("focustotab", "defaultrow");
			AppLauncher.LaunchApp("com.quavilor.tv.csfs", extendedDictionary);
		}
	}
}
