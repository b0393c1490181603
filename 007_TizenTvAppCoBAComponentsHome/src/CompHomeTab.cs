/*
 * Defines the Discover tab: a component whose cache lists its child rows, whose single element
 * supplies the tab's UI JSON, and which reacts to launcher changes and to selection. Fixed rows
 * are combined with one web-app row for each matching component from AppListManager. Selecting the
 * tab launches an external application with a focustotab extra. A launcher change that is not a
 * move makes CategoryManager update this tab.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

using Tizen.TV.Service.CoBA2.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	public class CompHomeTabCache : ComponentCache
	{
		public override bool GetItems(out string[] items)
		{
			// Order matters here: the recent and launcher rows come first, web-app rows follow in
			// AppListManager order, and the option row and bottom bar close the list.
			List<string> itemList = new List<string>();
			itemList.Add("d/recent.row@OnNow");
			itemList.Add(CompLauncher.CLASS_ID);
			itemList.Add("d/continuewatchrow");
			List<string> arrayList = AppListManager.GetInstance().Components();
			foreach (string componentName in arrayList)
			{
				Component.SeperateComponentID(componentName, out string typeName, out string name);
				// Only components whose type part equals d/webapp get a row; for a name part X the
				// row id is d/webapp.row@X, and any other type is skipped.
				if (String.Equals(typeName, "d/webapp"))
				{
					itemList.Add("d/webapp.row@" + name);
				}
			}
			itemList.Add(CompOptionRow.CLASS_ID);
			itemList.Add($"s/terra.bottom@{CompHomeTab.CLASS_ID}");
			foreach (string itemListName in itemList)
			{
				FSLogger.DebugC(itemListName);
			}
			items = itemList.ToArray();
			return true;
		}
	}

	public class CompHomeTabElement : Element
	{
		public CompHomeTabElement(Entity parent, string? json = null) : base(parent, json)
		{
		}

		public override void Update()
		{
			Dictionary<string, object> jsonMap = new Dictionary<string, object>
			{
				{ "title", ResourceTab.Text(ResourceTab.TextType.DISCOVER) },
				{ "type", "MultiTab" },
				{ "unfocused_bg_icon", ResourceTab.Image(ResourceTab.ImageType.UNFOCUSED_BG_ICON) }
			};

			Dictionary<string, object> jsonMapExtension = new Dictionary<string, object>()
			{
				{ "auto_play_tab", true }
			};

			// The extension map is nested, so auto_play_tab ends up inside an extension object
			// rather than at the top level of the serialized JSON.
			jsonMap.Add("extension", jsonMapExtension);

			UIJson = JsonMap.Serialize(jsonMap);
		}
	}

	public class CompHomeTab : Component, ILauncherChange, IChangeApp
	{
		public static readonly string CLASS_ID = "d/home.tab";
		public static readonly string TAB_ID = "Discover";
		private AppListManager? alm = null;

		public CompHomeTab(Component? parent, string instanceId) : base(parent, CLASS_ID, instanceId)
		{
			m_control = new ComponentControl(this, new CompHomeTabCache());
			Elements = new Element[] { new CompHomeTabElement(this) };
			CurrentElement = Elements[0];

			alm = new AppListManager(this);
		}

		~CompHomeTab()
		{
		}

		public static Component Alloc(Component? parent, string instanceId)
		{
			return new CompHomeTab(parent, instanceId);
		}

		public void OnAddApp(string id)
		{
		}

		public void OnRemoveApp(string id)
		{
		}

		public void OnMoveApp(string id)
		{
		}

		public void OnLauncherChanged(LauncherChangedEventArgs arg)
		{
			FSLogger.DebugC($"{arg.id}, {FSLogger.GetEnumName(arg.type)}, {(arg.move ? "T" : "F")}");

			// Moves return early without an update; any change whose move flag is false reaches
			// UpdateChild, whatever its type.
			if (arg.move)
			{
				return;
			}

			CategoryManager.UpdateChild(this);
		}

		public override void OnSelected(Element? element)
		{
			base.OnSelected(element);

			Dictionary<string, string> extendedDictionary = new Dictionary<string, string>();
			extendedDictionary.Add("focustotab", "defaultrow");
			AppLauncher.LaunchApp("com.quavilor.tv.csfs", extendedDictionary);
		}
	}
}
