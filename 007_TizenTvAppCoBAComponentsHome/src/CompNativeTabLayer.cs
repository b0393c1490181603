/*
 * Provides a tab layer that holds only the Discover tab. Its cache returns that single tab id and
 * records the class-id to tab-id map in TabListInfo, and its element describes an untitled Layer.
 * Because the record happens inside GetItems, each item refresh overwrites the stored tab list
 * with this one entry.
 */
using System.Collections.Generic;
using System.Linq;

using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	public class CompNativeTabLayerCache : ComponentCache
	{
		public CompNativeTabLayerCache() { }

		public override bool GetItems(out string[] items)
		{
			Dictionary<string, string> tabList = new Dictionary<string, string>();
			tabList.Add(CompHomeTab.CLASS_ID, CompHomeTab.TAB_ID);

			// With a single entry, items is always the one-element array holding d/home.tab.
			items = tabList.Keys.ToArray();

			TabListInfo.SetTabList(tabList);

			return true;
		}
	}

	public class CompNativeTabLayerElement : Element
	{
		public CompNativeTabLayerElement(Entity parent, string? json = null) : base(parent, json) { }

		public override void Update()
		{
			JsonMapPair jsonMapPair = new JsonMapPair();

			jsonMapPair.Add("title", "");
			jsonMapPair.Add("focused_icon", "");
			jsonMapPair.Add("type", "Layer");

			UIJson = jsonMapPair.ToJsonString();

			// The JSON string is taken before Dispose, since the pair is not used after this
			// point.
			jsonMapPair.Dispose();
		}
	}

	public class CompNativeTabLayer : Component
	{
		public static readonly string CLASS_ID = "d/nativeTV.tab.layer";

		public CompNativeTabLayer(Component? parent, string instanceId) : base(parent, CLASS_ID, instanceId)
		{
			m_control = new ComponentControl(this, new CompNativeTabLayerCache());
			Elements = new Element[] { new CompNativeTabLayerElement(this) };
			CurrentElement = Elements[0];
		}

		~CompNativeTabLayer() { }

		public static Component Alloc(Component? parent, string instanceId)
		{
			return new CompNativeTabLayer(parent, instanceId);
		}
	}
}
