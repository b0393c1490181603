/*
 * Builds an edit-mode launcher tile: a linear layout holds an image tile, with the icon attached
 * inside it, above a single-line title. Create builds the components once and then calls
 * UpdateView, which Update also calls to bind the icon, title and icon size from the entity's UI
 * data and home extension. Every size comes as a portrait and landscape pair. Destroy releases the
 * children before the layout that holds them.
 */
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using a = Tizen.TV.FLUX.Component;
using s = System.Text.Json;
using v = Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.NUI;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// VPLauncherMovableView : This ViewPlugin is used to display movable launcher Icon in Edit Mode.
    /// </summary>
	internal class VPLauncherMovableView : VPViewBase
	{
		public static readonly string CLASS_ID = "SourceLauncherMovable";
		public static readonly string DOXYGEN = "This ViewPlugin is used to display movable launcher Icon in Edit Mode.";
		ImageTileBasic imageTile = null;
		ImageBox mainIcon = null;
		Layout bgLayout = null; // HF
		TextBox title = null;
		/// <summary>
		/// Set by UpdateView when the UI data has no unfocused icon; it turns on the icon's overlay
		/// colour, and OnFocused then sets the colour chip.
		/// </summary>
		bool noUnfocusedImage = false;

		public VPLauncherMovableView(ViewPluginBase parent, string classId, string instanceId) :
			base(parent, classId, instanceId)
		{
			FSLogger.DebugC("");
		}

		public static ViewPluginBase? Alloc(ViewPluginBase parent, string instanceId)
		{
			FSLogger.DebugC("Alloc : %s1 %s2", s1: instanceId, s2: CLASS_ID);
			return new VPLauncherMovableView(parent, CLASS_ID, instanceId);
		}

		public override void Create(FluxView myView, Entity entity)
		{
			FSLogger.DebugC("Create: %s1 - %s2", s1: ClassID, s2: InstanceID);
			base.Create(myView, entity);
			// Disposed when Create returns, so it spans everything below.
			using var check = new CheckTime("Create LauncherMovableView");
			Focusable = true;
			bgLayout = new Layout(LayoutTypes.Linear)
			{
				Name = "textFlexV",
				UnitSize = PortraitMode ? new UnitSize(15, 13) : new UnitSize(22, 19),
				ParentOrigin = ParentOrigin.Center,
				PivotPoint = PivotPoint.Center,
				PositionUsesPivotPoint = true
			};
			bgLayout.LayoutParam.ItemGap = 1;
			bgLayout.LayoutParam.Align = Aligns.TopCenter;
			myView.Add(this.bgLayout);

			this.imageTile = new ImageTileBasic("C_ImageTileBasic_03")
			{
				Name = "MoveablTile",
				Focusable = false,
				UnitSize = PortraitMode ? new UnitSize(8, 8) : new UnitSize(13, 13),
			};
			// Pins the focused-state scale to 1.0 on every axis.
			imageTile.UpdateStateProperty(StateUtility.Focused, "Scale", new Vector3(1.0f, 1.0f, 1.0f));
			imageTile.InputEnabler["Touch"] = false;
			imageTile.InputEnabler["Tap"] = false;
			bgLayout.Add(this.imageTile);

			this.mainIcon = new ImageBox()
			{
				Name = "mainIcon",
				UnitSize = PortraitMode ? new UnitSize(7, 7) : new UnitSize(12, 12),
				PivotPoint = PivotPoint.Center,
				ParentOrigin = ParentOrigin.Center,
				PositionUsesPivotPoint = true,
			};
			// Attached to the tile rather than added to the layout, so the layout holds only the
			// tile and the title.
			imageTile.Attach(this.mainIcon);

			this.title = new TextBox("C_TextBoxSingleLine_01")
			{
				Name="title",
				UnitSize = PortraitMode ? new UnitSize(15, 4) : new UnitSize(22, 5),
				ThemeTextColorChip = "CC_Basic190",
				PointSize = PortraitMode ? Constant.T16 : Constant.T24,
				TextWeight = "QuavilorOneUI_600",
				HorizontalAlign = HorizontalAlignment.Center,
				VerticalAlign = VerticalAlignment.Center,
				OverflowOption = (int)TextOverflowMode.Ellipsis
			};

			title.InputEnabler["Touch"] = false;
			title.InputEnabler["Tap"] = false;
			this.bgLayout.Add(this.title);
			// Called last because UpdateView reads bgLayout and writes to mainIcon and title, all
			// of which must already exist.
			UpdateView(entity);
		}

		public override void Destroy()
		{
			FSLogger.DebugC("Destroy %s1 - %s2", s1: ClassID, s2: InstanceID);
			// Children are released before bgLayout, the layout they were added to.
			EraseUtil.DisposeAndErase(ref this.title);
			EraseUtil.DisposeAndErase(ref this.mainIcon);
			EraseUtil.DisposeAndErase(ref this.imageTile);
			EraseUtil.DisposeAndErase(ref this.bgLayout);
			base.Destroy();
		}



		override public void OnFocused(bool notifyEvent = true)
		{
			FSLogger.DebugC("OnFocused %s1 - %s2", s1: ClassID, s2: InstanceID);
			base.OnFocused(notifyEvent);
			// noUnfocusedImage comes from the last UpdateView; a focused icon with no unfocused
			// variant gets an overlay colour chip.
			if (noUnfocusedImage)
			{
				FSLogger.DebugC("OverlayColor");
				this.mainIcon.ThemeOverlayColorChip = "CC_Basic2100";
			}
			this.imageTile.SetFocus();
			this.title.SetFocus();
		}


		public void UpdateView(Entity entity)
		{
			using var check = new CheckTime("BindData LauncherMovableView");
			UIData uiJson = GetUIData(entity);
			HomeExtension extension = GetHomeExtension(uiJson);
			// The view width follows the layout, for example 22 units in landscape or 15 in
			// portrait, while the height comes from ParentHeight.
			MyFluxView.UnitSize = new UnitSize(bgLayout.UnitSizeWidth, ParentHeight);
			noUnfocusedImage = string.IsNullOrEmpty(uiJson.unfocused_icon);
			rmInstance.GetLocalPath(entity, uiJson.focused_icon, uiJson.unfocused_icon, out var localFocused, out var localUnfocused);
			// An empty local path keeps the current icon, and an unchanged one is not reassigned.
			if (!string.IsNullOrEmpty(localFocused) && this.mainIcon.ResourceUrl != localFocused)
			{
				this.mainIcon.ResourceUrl = localFocused;
			}
			this.title.Text = uiJson.title ?? string.Empty;
			FSLogger.DebugC("UseOverlayColor=%s1, downscale=%s2", s1: noUnfocusedImage ? "T": "F", s2: extension?.icon_downscale == true ? "T" : "F");
			this.mainIcon.UseOverlayColor = noUnfocusedImage;
			// Downscaling shrinks the icon from 12 to 8 units in landscape, or from 7 to 4 in
			// portrait; the else branch restores the size set in Create.
			if (extension?.icon_downscale ?? false)
			{
				this.mainIcon.UnitSize = PortraitMode ? new UnitSize(4, 4) : new UnitSize(8, 8);
			}
			else
			{
				this.mainIcon.UnitSize = PortraitMode ? new UnitSize(7, 7) : new UnitSize(12, 12);
			}

			bgLayout.UpdateLayout();
			FocusLineVisible = false;
		}

		public override void Update(Entity entity)
		{
			FSLogger.DebugC("Update %s1 - %s2", s1: ClassID, s2: InstanceID);
			base.Update(entity);
			UpdateView(entity);
		}

		/// <summary>
		/// Returns the size UpdateView last set, so the unfocused size equals the current view
		/// size.
		/// </summary>
		public override UnitSize UnfocusedUnitSize()
		{
			return MyFluxView.UnitSize;
		}

		public override string Doxygen()
		{
			return DOXYGEN;
		}
	}
}
