/*
 * Declares shared numeric constants and the containers for list items on each side.
 * RenderThreadItems holds ScrollableItem records and MainThreadItems holds NListItem entries with
 * their components. Each container has group entries keyed by int and a renderUID value.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component.Extension {
	internal static class Globals {
		public const float EPSILON = 0.000001f;
		public const float TOLERANCE = 0.001f;

		public static readonly int PERF_ITEM_HEIGHT = 36;
		public static readonly int NORMAL_ITEM_HEIGHT = 26;
	}

	internal class NListItem {
		public int uid;
		public Component comp;
		public string type;
		public bool needFocus = false;
		public bool completeBind = false;
	}

	internal class NListGroupItem {
		public Component groupTitle;
		public Divider divider;
		public string groupTitleType;
	}

	internal class RenderThreadItems {
		public int renderUID = 0;
		public List<ScrollableItem> Items = new List<ScrollableItem>();
		public Dictionary<int, ScrollableItem> GroupItems = new Dictionary<int, ScrollableItem>();
	};
	internal class MainThreadItems {
		public int renderUID = 0;
		public List<NListItem> NItems = new List<NListItem> ();
		public Dictionary<int, NListGroupItem> GroupItems = new Dictionary<int, NListGroupItem> ();
	};

}
