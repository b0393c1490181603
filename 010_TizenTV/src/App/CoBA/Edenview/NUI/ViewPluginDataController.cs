/*
 * Loads view-plugin tile data and page data on two background threads that share one block list,
 * and forwards presentation queries to PresentationData. Callers start loading with LoadViewPlugin
 * and must call WaitLoadViewPlugin before they rely on the loaded data, because the two threads
 * run independently. Start registers the controller for data events. OnDataEvent then routes menu,
 * move, focus and root requests to the resolved ViewController or FullViewModel. GetRootID reads
 * the root id from a tile's JSON extension and falls back on the tile's id.
 */
using System.Collections.Generic;
using System.Threading;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BusinessData;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Data;
using Tizen.TV.Service.ViewPlugin.Page;
using View = Tizen.NUI.BaseComponents.View;
using ViewPluginPage = Tizen.TV.Service.ViewPlugin.Page.ViewPluginPage;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
	internal class ViewPluginDataController : Singleton<ViewPluginDataController>, IDataListener
	{
		public void Start()
		{
			// OnDataEvent receives nothing until this registration has happened.
			DataEventHandler.GetInstance().RegisterEvent(this);
		}

		private Thread viewpluginLoadThread = null;
		private Thread viewpluginPageLoadThread = null;


		internal void LoadViewPlugin()
		{
			FSLogger.ErrorC("LoadViewPlugin");

			// The block list has to exist before either thread starts, because both threads pass
			// it to their Initialize call.
			CreateBlockList();
			viewpluginLoadThread = new Thread(LoadViewPluginTile);
			viewpluginLoadThread.Start();

			viewpluginPageLoadThread = new Thread(LoadViewPluginPage);
			viewpluginPageLoadThread.Start();
		}

		private List<string> blocklist = null;
		private void CreateBlockList()
		{
			// The list is built only once. Later loads reuse the same instance, so HOTEL_TV_FLAG
			// is read only on the first call.
			if (blocklist == null)
			{
				blocklist = new List<string>();
				// The first package id is blocked only when HOTEL_TV_FLAG is false. The second
				// package id is blocked on every build.
				if (!DataDef.HOTEL_TV_FLAG)
				{
					blocklist.Add("com.quavilor.ep.hotelfs");
				}
				blocklist.Add("org.tizen.ambientapp");
			}
		}

		private void LoadViewPluginTile()
		{
			// The CheckTime scope closes when the using block ends, so it covers only the
			// Initialize call.
			using (new CheckTime("LoadViewPluginTile", "LoadViewPluginTile"))
			{
				ViewPlugin.Initialize("com.quavilor.tv.csfs", blocklist);
			}
		}

		private void LoadViewPluginPage()
		{
			using (new CheckTime("LoadViewPluginPage", "LoadViewPluginPage"))
			{
				ViewPluginPage.Initialize("com.quavilor.tv.csfs", blocklist);
			}
		}

		/// <returns>Is viewplugin's pre (not pre-init) initalize succeed or not.</returns>
		internal bool PreInitialize()
		{
			return PresentationData.GetInstance().PreInitialize();
		}

		internal void Initialize()
		{
			PresentationData.GetInstance().Initialize();
		}

		public void SyncSystemViewModel()
		{
			PresentationData.GetInstance().SyncSystemViewModel();
		}

		public void UpdateRoot()
		{
			PresentationData.GetInstance().UpdateRoot();
		}

		public void DBChanged(string appID, string componentID, int retryCount = 0)
		{
			PresentationData.GetInstance().DBChanged(appID, componentID, retryCount);
		}

		public string GetSidebarDefaultFocus()
		{
			return PresentationData.GetInstance().GetSidebarDefaultFocus();
		}

		public string CheckDBPath(string appId)
		{
			return PresentationData.GetInstance().CheckDBPath(appId);
		}

		public void DestroyPreCateogryItems(Tile preCategoryParent)
		{
			PresentationData.GetInstance().DestroyPreCateogryItems(preCategoryParent);
		}

		public string GetAppID(Tile tile)
		{
			return PresentationData.GetInstance().GetAppID(tile);
		}

		public string GetRootID(Tile tile)
		{
			string ret = "";
			// When the tile, its element or the extension object is null, ret stays empty and the
			// id fallback below is used.
			if (tile?.CurrentElement?.UiExtensionObject != null)
			{
				JsonMap map = new JsonMap();
				map.Parse(tile.CurrentElement.UiExtensionObject);
				ret = map.GetValueStr(map.GetNode("root_id"));
				map.Dispose();
			}

			if (string.IsNullOrWhiteSpace(ret))
			{
				FSLogger.ErrorC("root_id is null");
				// The checks run in order, so an id containing both "media" and "game" maps to
				// "d/media.category". For example, an empty root_id on a tile with id "x.game.y"
				// returns "d/game.category". A null tile returns null.
				if (tile?.ID?.Contains("media") == true)
				{
					return "d/media.category";
				}
				else if (tile?.ID?.Contains("game") == true)
				{
					return "d/game.category";
				}
				else if (tile?.ID?.Contains("art") == true)
				{
					return "d/art.category";
				}

				return tile?.ID;
			}

			return ret;
		}

		// App check this property before loading their DB.
		public bool CheckDBValidity(string appID)
		{
			return PresentationData.GetInstance().CheckDBValidity(appID);
		}

		public void WaitLoadViewPlugin()
		{
			FSLogger.ErrorC("Start");
			// Join blocks until the thread finishes. Clearing the field makes later calls, and
			// calls made before LoadViewPlugin, return at once.
			if (viewpluginLoadThread != null)
			{
				viewpluginLoadThread.Join();
				viewpluginLoadThread = null;
				FSLogger.InfoC("Load Completed - viewplugin");
			}

			if (viewpluginPageLoadThread != null)
			{
				viewpluginPageLoadThread.Join();
				viewpluginPageLoadThread = null;
				FSLogger.InfoC("Load Completed - viewpluginPage");
			}
			FSLogger.ErrorC("End");
		}

		public bool OnDataEvent(DataEvent e, DataEventArgs param)
		{
			FSLogger.InfoC("%s1", e.GetEnumName());
			// Every event returns true, whether it was handled, ignored or matched no case.
			switch (e)
			{
				case DataEvent.RequestMenu:
					if (param?.param1 is Entity entity)
					{
						// If Resolve gives null, the null-conditional call skips the request.
						Singleton.Resolve<ViewController>()?.RequestMenu(entity);
					}
					break;
				case DataEvent.RequestMove:
					// Both parameters must have the expected types. A RequestMove whose param2 is
					// not a bool is ignored.
					if (param?.param1 is Entity entity2 && param?.param2 is bool fromTop)
					{
						Singleton.Resolve<ViewController>()?.RequestMove(entity2, fromTop);
					}
					break;
				case DataEvent.SetFocus:
					if (param?.param1 is Tile tile)
					{
						Singleton.Resolve<ViewController>()?.SetFocus(tile);
					}
					break;
				case DataEvent.SetRoot:
					if (param?.param1 is Tile viewTile)
					{
						Singleton.Resolve<FullViewModel>()?.SetRoot(viewTile);
					}
					break;
				default:
					break;
			}
			return true;
		}
	}
}
