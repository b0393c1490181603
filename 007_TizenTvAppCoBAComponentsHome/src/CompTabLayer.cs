/*
 * Builds the main tab list and records its class-id to tab-id map in TabListInfo before returning
 * the class ids as items. Discover and Apps are always included, and Live depends on TV Plus
 * support.
 */
using System.Collections.Generic;
using System.Linq;

using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	public class CompTabLayerCache : ComponentCache
	{
		public CompTabLayerCache() { }

		public override bool GetItems(out string[] items)
		{
			Dictionary<string, string> tabList = new Dictionary<string, string>();
			tabList.Add(CompHomeTab.CLASS_ID, CompHomeTab.TAB_ID);

			HomeCommon.TVPlusSupport tabSupport = HomeCommon.IsTVPlusSupportedCountry();

			// Unknown support falls back to the cached tab list. For example, if the cache holds
			// d/live.tab, the items are d/home.tab, d/live.tab and d/apps.tab. Supported adds Live
			// directly, and any other result leaves it out.
			if (tabSupport == HomeCommon.TVPlusSupport.Unknown)
			{
				Dictionary<string, string> tabCacheList = TabListInfo.GetTabCache();
				if (tabCacheList.ContainsKey(CompLiveTab.CLASS_ID))
				{					
					tabList.Add(CompLiveTab.CLASS_ID, CompLiveTab.TAB_ID);
				}
			}
			else if (tabSupport == HomeCommon.TVPlusSupport.Supported)
			{
				tabList.Add(CompLiveTab.CLASS_ID, CompLiveTab.TAB_ID);
			}

			tabList.Add("d/apps.tab", "Apps");

			TabListInfo.SetTabList(tabList);

			items = tabList.Keys.ToArray();
			
			return true;
		}
	}

	public class CompTabLayerElement : Element
	{
		public CompTabLayerElement(Entity parent, string? json = null) : base(parent, json) { }

		public override void Update()
		{
			JsonMapPair jsonMapPair = new JsonMapPair();

			jsonMapPair.Add("title", "");
			jsonMapPair.Add("focused_icon", "");
			jsonMapPair.Add("type", "Layer");

			UIJson = jsonMapPair.ToJsonString();

			jsonMapPair.Dispose();
		}
	}
}
