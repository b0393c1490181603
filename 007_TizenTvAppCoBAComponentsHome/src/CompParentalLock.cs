/*
 * Shows a parental-lock option whose visibility follows the Settings service; selecting it opens
 * the menu app at a settings sub-item. Each Run recomputes visibility before the base run. The
 * same pass may replace the target with the first visible child of the security menu, and
 * OnSelected launches with whatever id was stored last.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

using Tizen.TV.Service.Settings;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	public class CompParentalLock : Component
	{
		private const string MENU_ID_PARENTAL_LOCK = "security";
		/// <summary>
		/// Starts as the parent menu id and is overwritten only when a visible sub-item is found,
		/// so it keeps the last found value across later runs.
		/// </summary>
		private string subItemMenuID = "security";

		public static readonly string CLASS_ID = "s/option.parentalLock";

		public CompParentalLock(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
		{
			Elements = new Element[] { new ParentalLockElement(this) };
			CurrentElement = Elements[0];
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompParentalLock(parent, instanceId);
		}

		public override void Run(int syncCount = 0)
		{
			// Computed before base.Run, so the value is already set when the base run executes.
			Visible = CheckParentalLockIsVisible();
			FSLogger.InfoC($"Visible: {(Visible ? "T" : "F")}, Menu ID: {subItemMenuID}");

			base.Run(syncCount);
		}

		public override void OnSelected(Element? element)
		{
			base.OnSelected(element);

			Dictionary<string, string> dic = new() { { "menuitem", subItemMenuID } };
			AppLauncher.LaunchApp("org.tizen.menu", dic);
		}

		private bool CheckParentalLockIsVisible()
		{
			bool visible = false;

			// Any exception is logged, and the current value of visible is returned. For example,
			// the result is true if the item check succeeded but the sub-item lookup then threw.
			try
			{
				if (!Settings.FlagServiceReady())
				{
					FSLogger.ErrorC("Settings is not ready...!");
					return false;
				}

				using (CheckDeadlock lockItemVisible = new CheckDeadlock($"GetItemPathEnable:{MENU_ID_PARENTAL_LOCK}"))
				{
					Settings.GetItemVisible(MENU_ID_PARENTAL_LOCK, out visible);
					FSLogger.ErrorC($"[{MENU_ID_PARENTAL_LOCK}] GetItemVisible: {(visible ? "T" : "F")}");
				}

				// The sub-item lookup runs only when the parent item is visible. If the lookup
				// returns false, subItemMenuID is left unchanged.
				if (visible)
				{
					using (CheckDeadlock lockSubItemVisible = new CheckDeadlock($"GetFirstVisibleSubItemByParentId:{MENU_ID_PARENTAL_LOCK}"))
					{
						bool isVisible = Settings.GetFirstVisibleSubItemByParentId(MENU_ID_PARENTAL_LOCK, out string firstVisibleMenuId);

						FSLogger.ErrorC($"[{MENU_ID_PARENTAL_LOCK}] GetFirstVisibleSubItemByParentId: {firstVisibleMenuId} ({(isVisible ? "T" : "F")})");

						if (isVisible)
						{
							subItemMenuID = firstVisibleMenuId;
						}
					}
				}
			}
			catch (Exception e)
			{
				FSLogger.Error(e);
			}

			return visible;
		}
	}

	public class ParentalLockElement : Element
	{
		public ParentalLockElement(Entity parent, string? json = null) : base(parent, json)
		{
		}

		public override void Update()
		{
			UIJson = ResourceOption.ParentalLockUIJson();
		}
	}
}
