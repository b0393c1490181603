/*
 * Defines a home-screen component with exactly one element and a cache whose item list is one
 * fixed component id; Alloc is the factory that creates it.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	public class CompLiveLayer : Component
	{
		public static readonly string CLASS_ID = "s/live.layer";

		public CompLiveLayer(Component parent, string instanceId)
		: base(parent, CLASS_ID, instanceId)
		{
			// Only one element exists, so it is also made the current element.
			Elements = new Element[] { new CompLiveLayerElement(this) };
			CurrentElement = Elements[0];

			m_control = new ComponentControl(this, new CompLiveLayerCache());
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompLiveLayer(parent, instanceId);
		}
	}

	public class CompLiveLayerCache : ComponentCache
	{
		const string EPG_LAUNCHER_ID = "s/epg.genre@epg_launcher";

		public override bool GetItems(out string[] items)
		{
			// The list is fixed, so this call always succeeds.
			items = new string[] { EPG_LAUNCHER_ID };
			return true;
		}
	}

	public class CompLiveLayerElement : Element
	{
		public CompLiveLayerElement(Entity parent, string json = null) : base(parent, json)
		{
		}

		public override void Update()
		{
			var jsonMap = new JsonMapPair();
			jsonMap.Add("title", "");
			
			// The JSON string is taken before the map is disposed.
			UIJson = jsonMap.ToJsonString();
			jsonMap.Dispose();
		}
	}
}
