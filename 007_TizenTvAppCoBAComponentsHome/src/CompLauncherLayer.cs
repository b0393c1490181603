/*
 * Drives the launcher row, a layer whose children come from the media launcher manager's current
 * list. Its add, insert, remove, rename, move and reload calls run in the base layer first and are
 * then repeated on that manager. Run registers the layer with both managers and for virtual
 * service count changes, and OnExit undoes all three before the base exit. Adding or moving a
 * child can also use up the pending "AddedToHomeSourceID" key to bring in TV Plus.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	/// \ingroup TVSP-6.5-Model-COMP_HOME
	/// \addtogroup TVSP-6.5-Model-COMP_HOME
	/// @{

	internal class CompLauncherLayer : ComponentAppLayerBase, IConfigIntListener
	{
		public static readonly string CLASS_ID = "d/launcher.layer";

		/// <summary>
		/// Vdb custom key and its two values; OnChange only ever switches "1" back to "0".
		/// </summary>
		private const string VDB_TVPLUS_DISABLED = "TVPlusDisabled";
		private const string TVPLUS_DISABLED = "1";
		private const string TVPLUS_ENABLED = "0";

		private static readonly uint TIMER_DELAY = 20000; /// Start 20sec
		private CSTimer timer = null;
		private MediaLauncherManager mlm = null;

		public CompLauncherLayer(Component parent, string instanceId) : base(parent, CompLauncherLayer.CLASS_ID, instanceId)
		{
			mlm = MediaLauncherManager.GetInstance();

			m_control = new CompLauncherLayerControl(this, new CompLauncherLayerCache());

			Elements = new Element[] {
				new CompLauncherLayerElement(this)
			};

			CurrentElement = Elements[0];
		}

		~CompLauncherLayer()
		{
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompLauncherLayer(parent, instanceId);
		}

		public override void OnExit()
		{
			FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.NumOfVirtualService, this);
			mlm.SetLauncherLayer(null);
			AppListManager.GetInstance().SetLauncherLayer(null);

			base.OnExit();
		}

		/// <summary>
		/// The base always gets a sync count of 1, whatever the caller passed; registration follows
		/// so both managers can call back into this layer.
		/// </summary>
		public override void Run(int syncCount = 0)
		{
			base.Run(1);

			FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.NumOfVirtualService, this);
			AppListManager.GetInstance().SetLauncherLayer(this);
			mlm.SetLauncherLayer(this);
		}

		public override bool WantToFocus(ref int priority)
		{
			priority = 5;
			return true;
		}

		/// <summary>
		/// Status is reset and position read before the base move, while index from still points at
		/// the moved child; that position goes to the KPI report. Any exception, e.g. an
		/// out-of-range from, is only logged with the child count.
		/// </summary>
		public override void OnMove(int from, int to)
		{
			try
			{
				FSLogger.DebugC("OnMove from: %d1, to: %d2", from, to);
				int position = 0;
				string parentid = "";
				int index = 0;

				var comp = m_control.listComponent[from];
				comp.SetStatus(Component.Status.Normal);
				comp.PositionIndex(ref position, ref parentid, ref index);

				base.OnMove(from, to);

				AppListManager.GetInstance().MoveComponent(from, to);

				KPIManager.SendMoveLauncher(comp, position);
			}
			catch
			{
				FSLogger.ErrorC("OnMove Fail from: %d1, to: %d2, child count: %d3", from, to, m_control.listComponent.Count);
			}
		}

		public override void OnRemove(Entity entity)
		{
		}

		public override void ReloadSmartHub(bool force = false)
		{
			base.ReloadSmartHub(force);
		}

		/// <summary>
		/// Any exception is logged and turns into false; if it came from the manager, the base add
		/// has already run.
		/// </summary>
		public override bool AddComponent(string id, bool move, object userdata)
		{
			try
			{
				base.AddComponent(id, move, userdata);
				mlm.Add(id, move, userdata);

				FSLogger.DebugC("AddComponent: %s1 , %s2", id, move.ToString());
				return true;
			}
			catch (Exception e)
			{
				FSLogger.Exception(e);
				return false;
			}
		}

		public override void RemoveComponent(string id)
		{
			base.RemoveComponent(id);
			
			mlm.Remove(id);
		}

		public override void RenameComponent(string oldname, string newname)
		{
			base.RenameComponent(oldname, newname);

			mlm.Rename(oldname, newname);
		}

		public override void MoveComponent(int from, int to)
		{
			base.MoveComponent(from, to);

			mlm.Move(from, to);

			// to - 1 is the slot a TV Plus tile would follow; a move to 0 passes -1, which
			// CheckAddToHomeSource reads as no predecessor.
			CheckAddToHomeSource(m_control.listComponent[from].ID, to - 1);
		}

		public override int LauncherTileCount()
		{
			return m_control.listComponent.Count;
		}

		/// <summary>
		/// Always returns null; the manager insert is skipped whenever LauncherCommon.CheckMax(id)
		/// returns true, after the base insert has already run.
		/// </summary>
		public override Component InsertComponent(string previous, string id, bool move, object userdata)
		{
			base.InsertComponent(previous, id, move, userdata);

			if (LauncherCommon.CheckMax(id))
				return null;

			mlm.Insert(previous, id, move, userdata);

			return null;
		}


		/// <summary>
		/// On Add, a child matching the pending id acts only if it is the TV Plus tile: TV Plus is
		/// enabled and the key cleared, while other matches leave the key set. Every added child
		/// then goes through OnAddChild. Remove is forwarded to the parent.
		/// </summary>
		public override void OnChildEvent(Component.ChildEvent type, Component comp)
		{
			base.OnChildEvent(type, comp);

			FSLogger.DebugC("%s1, %s2", FSLogger.GetEnumName(type), comp.ID);
			switch (type)
			{
				case Component.ChildEvent.Add:
				{
					string addedToHomeSourceID = Singleton<Vdb>.GetInstance().DataCustomKey("AddedToHomeSourceID")?.ToString();
					if (!String.IsNullOrEmpty(addedToHomeSourceID) && comp.ID.StartsWith(addedToHomeSourceID))
					{
						if (comp.ID == Globals.LIVETV_TVPLUS_ID)
						{
							Singleton<VirtualService>.GetInstance().EnableTVPlus();
							Singleton<Vdb>.GetInstance().SetCustomKey("AddedToHomeSourceID", "");
						}
					}
					OnAddChild(comp);
					break;
				}
				case Component.ChildEvent.Remove:
				{
					Parent?.OnChildEvent(type, comp);
					break;
				}
			}
		}

		/// <summary>
		/// The menu is attached before the redraw so UpdateElements and UpdateItem include it.
		/// </summary>
		private void OnAddChild(Component comp)
		{
			LauncherCommon.AttachMenu(comp);
			comp.UpdateElements();
			comp.UpdateItem();
		}

		/// <summary>
		/// Acts only while an id is pending and this id starts with it. For the live TV id with no
		/// TV Plus tile yet, TV Plus is inserted after the entry at prevIndex and enabled, but only
		/// if at least one virtual service is reported. Any prefix match clears the key, so this
		/// runs once per pending id.
		/// </summary>
		private void CheckAddToHomeSource(string id, int prevIndex)
		{
			string addedToHomeSourceID = Singleton<Vdb>.GetInstance().DataCustomKey("AddedToHomeSourceID")?.ToString();
			if (!String.IsNullOrEmpty(addedToHomeSourceID) && id.StartsWith(addedToHomeSourceID))
			{
				if (id == Globals.LIVETV_TV_ID)
				{
					if (!AppListManager.GetInstance().CheckComponent(Globals.LIVETV_TVPLUS_ID))
					{
						int count = 0;
						if (Singleton<TVServiceManager>.GetInstance().GetVirtualServiceCount(ref count) && count > 0)
						{
							var tvId = prevIndex >= 0 ? m_control?.listComponent[prevIndex]?.ID : null;
							AppListManager.GetInstance().InsertComponent(tvId, Globals.LIVETV_TVPLUS_ID);
							Singleton<VirtualService>.GetInstance().EnableTVPlus();
						}
					}
				}
				Singleton<Vdb>.GetInstance().SetCustomKey("AddedToHomeSourceID", "");
			}
		}

		/// <summary>
		/// A count of 0 or less, or a key that is missing or not exactly "1", changes nothing.
		/// </summary>
		public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
		{
			if (key == FSConfigAdapter.IntKey.NumOfVirtualService)
			{
				if (changedValue > 0)
				{
					string isTVPlusDisabled = Singleton<Vdb>.GetInstance().DataCustomKey(VDB_TVPLUS_DISABLED)?.ToString();
					if (!String.IsNullOrEmpty(isTVPlusDisabled) && isTVPlusDisabled == TVPLUS_DISABLED)
					{
						FSLogger.InfoC("TVPlus is restored. NumOfVirtualService(%d1)", changedValue);
						Singleton<Vdb>.GetInstance().SetCustomKey(VDB_TVPLUS_DISABLED, TVPLUS_ENABLED);
					}
				}
			}
		}

		public override void ReloadAppLayer(List<string> list)
		{
			base.ReloadAppLayer(list);
			mlm.ReloadAppLayer(list);
		}

	}

	/// @}
}
