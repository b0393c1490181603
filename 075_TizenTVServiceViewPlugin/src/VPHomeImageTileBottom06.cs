/*
 * Builds and maintains a home-screen image tile: an ImageTileBottom with centred title and
 * subtitle, and an icon area ("AdditionalInfo2") that holds the main icon, a number badge, an info
 * tray and a high-contrast stroke line, with a bottom badge on the tile itself. Create builds the
 * tile and then runs UpdateView, which Update also calls; UpdateView reads the entity's UI data
 * and its JSON extension and then refreshes every overlay. OnFocused and OnUnfocused swap the icon
 * image, mask and overlay tint based on the flags UpdateView stored. UpdateAttribute changes
 * background colour, disable and home-preview state between updates, and Destroy disposes every
 * child view.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.System;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Service.ViewPlugin
{
	/// <summary>
	/// Tile view plugin. Most of its fields are caches set by UpdateView and read later by the
	/// focus handlers and UpdateAttribute.
	/// </summary>
	internal class VPHomeImageTileBottom06 : VPFlexibleViewBase
	{
		/// <summary>
		/// Created only while a current-source check or a power-state icon is to be shown, and
		/// disposed otherwise.
		/// </summary>
		private InfoTray infotray;
		protected ImageTileBottom imageTile = null;
		/// <summary>
		/// Outline used in high-contrast mode. It exists only while the tile is unfocused and
		/// icon_fit is set.
		/// </summary>
		private ImageBox hcStrokeLine = null;
		private int numBadge = 0; //0 : no badge, 1~ : valid numBadge
		protected bool isDim = false;
		protected bool isTitleUpdated = false;

		private string focusedImage = null;
		private string unfocusedImage = null;
		private string bottomBadgeImage = null;
		/// <summary>
		/// True when the entity has no unfocused icon. The focused image is then used in every
		/// state and tinted with a theme overlay colour.
		/// </summary>
		private bool noUnfocusedImage = false;

		private ImageBox badge = null;
		private ImageBox bottomBadge = null;
		private ImageBox mainIcon = null;
		private bool isDownScale = false;
		private bool isIconFit = false;
		private bool isMasking = false;
		private bool isHomePreview = false;

		private string bgColor = null;
		/// <summary>
		/// Set by UpdateColorPreset from the extension. UpdateAttribute applies bgColor at once
		/// only while this is true.
		/// </summary>
		private bool autoBGColor = false;
		/// <summary>
		/// Set by UpdateAttribute from disable_tileview. It is consumed and cleared by the next
		/// UpdateView.
		/// </summary>
		private bool isDisable = false;

		// Default unfocused width of the Flux View
		protected static readonly int defaultUnfocusedWidth = 22;
		/// <summary>
		/// Size in units applied to both MyFluxView and imageTile whenever UpdateView runs.
		/// </summary>
		protected UnitSize ViewSize { get; set; } = new UnitSize(defaultUnfocusedWidth, 20);

		protected Tizen.TV.FLUX.UnitSize iconSize = new UnitSize(8, 8);

		/// <summary>
		/// True when either icon path contains ".json". The main icon is then detached, and the
		/// focus handlers leave it alone.
		/// </summary>
		private bool supportVectorAnimation = false;

		/// <summary>
		/// Constructor for VPHomeImageTileBottom06.
		/// </summary>
		/// <param name="parent">The parent ViewPluginBase.</param>
		/// <param name="classId">The identifier of the class.</param>
		/// <param name="instanceId">The identifier of the instance.</param>
		public VPHomeImageTileBottom06(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
		{
			FSLogger.DebugC("", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, null, null, null, null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, ".ctor", "VPHomeImageTileBottom06.cs", 48);
			// Kept for UpdateView, which resolves the entity's focused and unfocused icon names to
			// local paths through it.
			rmInstance = ResourceManager.GetInstance();
		}

		/// <summary>
		/// Class ID that is called when ViewPluginBase is used by registering View Plugin in CoBA.
		/// Used to distinguish the virtual function between ViewPluginBase and ViewPluginFolder.
		/// </summary>
		public static new readonly string CLASS_ID = "VPImageTileBottom06";

		/// <summary>
		/// Allocator function
		/// It is caleld when ViewPluginBase is used by registering View Plugin in CoBA
		/// </summary>
		/// <param name="parent">The parent ViewPluginBase.</param>
		/// <param name="instanceId">The identifier of the instance.</param>
		/// <returns>A ViewPluginBase object.</returns>
		public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
		{
			FSLogger.DebugC("Alloc : %s1 %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, instanceId, CLASS_ID, null, null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, "Alloc", "VPHomeImageTileBottom06.cs", 54);
			// Factory used at registration; it passes CLASS_ID as the class identifier.
			return new VPHomeImageTileBottom06(parent, CLASS_ID, instanceId);
		}

		/// <summary>
		/// Create() creates resources to be used by ViewPlugin.
		/// Parents are mandatory, but entities are optional.
		/// </summary>
		/// <param name="myView">The myView parameter is View for linking to Scene Graph.</param>
		/// <param name="entity">The entity parameter is optional.</param>
		public override void Create(FluxView myView, Entity entity)
		{
			// Runs before the tile is built. UpdateView at the end relies on MyFluxView, so the
			// base work comes first.
			base.Create(myView, entity);
#pragma warning disable CS8600
#pragma warning disable CS8602
			using (new CheckTime("Create C_ImageTileBottom_06", "Create", "VPHomeImageTileBottom06.cs", 62))
			{
				//C_ImageTileBottom_06
				imageTile = new ImageTileBottom("C_ImageTileBottom_06")
				{
					Name = "ImageTile",
					UnitSize = ViewSize,
					Focusable = false
				};
				// Touch, tap and hover are turned off on the inner tile, so it does not react to
				// that input itself.
				imageTile.InputEnabler["Touch"] = false;
				imageTile.InputEnabler["Tap"] = false;
				imageTile.InputEnabler["Hover"] = false;

				if (imageTile.GetElement("TextTile") is TextTileBase TextTile)
				{
					// The 8-unit text area is split evenly: 4 units for the main text and 4 for
					// the first sub text.
					TextTile.UnitSizeHeight = 8;
					if (TextTile.GetElement("MainText") is TextBox MainText)
					{
						MainText.UnitSizeHeight = 4;
						MainText.OverflowOption = TextBox.OverFlowOption5;
						MainText.AutoScrollLoopDelay = 1f;
						MainText.PointSize = FLUX.Component.Constant.T20;
						MainText.HorizontalAlign = HorizontalAlignment.Center;
					}
					if (TextTile.GetElement("SubText1") is TextBox SubText1)
					{
						SubText1.UnitSizeHeight = 4;
						SubText1.OverflowOption = TextBox.OverFlowOption5;
						SubText1.AutoScrollLoopDelay = 1f;
						SubText1.PointSize = FLUX.Component.Constant.T16;
						SubText1.HorizontalAlign = HorizontalAlignment.Center;
					}
				}
				if (imageTile.GetElement("AdditionalInfo2") is ImageTileBasic AdditionalInfo2)
				{
					AdditionalInfo2.Focusable = false;
					// The icon area gets iconSize (8x8). The main icon, badges, info tray and
					// stroke line are all placed inside it.
					AdditionalInfo2.UnitSize = iconSize;
				}
			}
#pragma warning restore CS8600
#pragma warning restore CS8602
			myView.Add(imageTile);
			// Applies the entity's data straight away, so a new tile shows content without waiting
			// for Update.
			UpdateView(entity);
		}

		/// <summary>
		/// Create number badge
		/// </summary>
		private void CreateBadge()
		{
			// The badge is built once and reused. Later calls only refresh its image.
			if (badge == null)
			{
				// A 4x4 badge pinned to the top-right corner of the icon area.
				badge = new ImageBox()
				{
					UnitSize = new UnitSize(4, 4),
					ParentOrigin = ParentOrigin.TopRight,
					PivotPoint = PivotPoint.TopRight,
					PositionUsesPivotPoint = true
				};

				badge.InputEnabler["Touch"] = false;
				badge.InputEnabler["Tap"] = false;

				#pragma warning disable CS8600
				#pragma warning disable CS8602
				((imageTile.GetElement("AdditionalInfo2") as ImageTileBasic))?.Add(badge);
				#pragma warning restore CS8600
				#pragma warning restore CS8602
			}

			// The image follows the current count; for example, numBadge = 3 gives BADGE_NUM(3).
			// UpdateView calls this only when numBadge > 0.
			badge.ResourceUrl = VPGUIDef.BADGE_NUM(numBadge);
			FSLogger.DebugC("badge resource = %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, badge.ResourceUrl, null, null, null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, "CreateBadge", "VPHomeImageTileBottom06.cs", 122);
		}

		/// <summary>
		/// Create bottom badge
		/// </summary>
		private void CreateBottomBadge()
		{
			if (bottomBadge == null)
			{
				// Unlike the number badge, this 15x3 badge is added to the tile itself, centred
				// horizontally and moved 13 units down from the top.
				bottomBadge = new ImageBox()
				{
					UnitSize = new UnitSize(15, 3),
					ParentOrigin = ParentOrigin.TopCenter,
					PivotPoint = PivotPoint.TopCenter,
					PositionUsesPivotPoint = true
				};

				bottomBadge.UnitPositionY = 13;

				bottomBadge.InputEnabler["Touch"] = false;
				bottomBadge.InputEnabler["Tap"] = false;

				imageTile.Add(bottomBadge);
			}
			
			// Assigned only on change, so an unchanged URL does not trigger a reload.
			if (bottomBadge.ResourceUrl != bottomBadgeImage){
				bottomBadge.ResourceUrl = bottomBadgeImage;
			}
		}

		/// <summary>
		/// Destroy() deletes the ViewPlugin object.
		/// When Destroy() is called, it maps delete calls for all objects including classes inherited from ViewPluginBase.
		/// </summary>
		public override void Destroy()
		{
			FSLogger.DebugC("Destroy %s1 - %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, base.ClassID, base.InstanceID, null, null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, "Destroy", "VPHomeImageTileBottom06.cs", 150);
			// Disposal of the child views is handed to FSEventManager as a Mid-priority callback.
			// The badges, tray, icon and stroke line are released before the tile that contains
			// them.
			FSEventManager.Send<FSEventManager.Object>((FSEventManager.Object o) => {
				using (new CheckTime("Dispose:VPImageTileBottom06", "Destroy", "VPHomeImageTileBottom06.cs", 153))
				{
					EraseUtil.DisposeAndErase<ImageBox>(ref bottomBadge);
					EraseUtil.DisposeAndErase<ImageBox>(ref badge);
					EraseUtil.DisposeAndErase<InfoTray>(ref infotray);
					EraseUtil.DisposeAndErase<ImageBox>(ref mainIcon);
					EraseUtil.DisposeAndErase<ImageTileBottom>(ref imageTile);
					EraseUtil.DisposeAndErase<ImageBox>(ref hcStrokeLine);
				}
			}, null , FSEventManager.Priority.Mid);
			base.Destroy();
		}

		/// <summary>
		/// It is called when ViewPlugin is focused
		/// </summary>
		public override void OnFocused(bool notifyEvent = true)
		{
			FSLogger.DebugC("OnFocused %s1 - %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, base.ClassID, base.InstanceID, null, null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, "OnFocused", "VPHomeImageTileBottom06.cs", 168);
			
			// A focused tile is never shown as selected, so any selection kept by OnUnfocused is
			// cleared here.
			if (imageTile.Selected)
			{
				imageTile.Selected = false;
			}

			if (!supportVectorAnimation && mainIcon != null)
			{
				// With a separate unfocused icon, focus swaps in the focused image and, when
				// masking is on, the focused alpha mask. The mask changes only together with a new
				// image URL.
				if (!noUnfocusedImage){
					if (mainIcon.ResourceUrl != focusedImage)
					{
						mainIcon.ResourceUrl = focusedImage;
						if (isMasking){
							if (mainIcon.AlphaMaskUrl != VPGUIDef.APP_MASKING_FOCUSED){
								mainIcon.AlphaMaskUrl = VPGUIDef.APP_MASKING_FOCUSED;
							}
						}
					}
				}else{
					 // With only one icon, the image stays the same and only the tint changes:
					 // CC_Basic1100 in home preview, otherwise CC_Basic2100.
					 if (mainIcon.ThemeOverlayColorChip != (isHomePreview ? "CC_Basic1100" : "CC_Basic2100")){
							mainIcon.ThemeOverlayColorChip = isHomePreview ? "CC_Basic1100" : "CC_Basic2100";
					}
				}
				// The overlay tint is switched on exactly when there is no unfocused icon.
				if (mainIcon.UseOverlayColor != noUnfocusedImage){
					mainIcon.UseOverlayColor = noUnfocusedImage;
				}
			}

			if (Tizen.TV.FLUX.SystemProperty.Instance.HighContrast)
			{
				// The high-contrast outline is hidden while focused. OnUnfocused shows it again.
				hcStrokeLine?.Hide();
			}
			
			base.OnFocused(notifyEvent);
		}

		/// <summary>
		/// Update title
		/// </summary>
		/// <param name="titleText">The title text</param>
		/// <param name="subtitleText">The subtitle text</param>
		/// <param name="supportMarker">an indicator whether title supports marker</param>
		protected virtual void UpdateTitle(string? titleText, string? subtitleText, bool supportMarker)
		{
			FSLogger.InfoC("original: <%s1> -> <%s2>, <%s3>", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, imageTile.MainText ?? "null", titleText, subtitleText, null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, "UpdateTitle", "VPHomeImageTileBottom06.cs", 211);

			// isTitleUpdated is true only when the main text actually changed. A null title counts
			// as empty, so null after empty leaves it false.
			isTitleUpdated = false;
			if (imageTile.MainText != (titleText ?? string.Empty))
			{
				isTitleUpdated = true;
				imageTile.MainText = titleText ?? string.Empty; ;
			}
			if (imageTile.SubText1 != (subtitleText ?? string.Empty))
			{
				imageTile.SubText1 = subtitleText ?? string.Empty;;
			}
		}

		/// <summary>
		/// It is called when ViewPlugin is unfocused
		/// </summary>
		public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
		{
			FSLogger.DebugC("OnUnfocused %s1 - %s2 : isMasking=%s3", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, base.ClassID, base.InstanceID, isMasking? "T" : "F", null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, "OnUnfocused", "VPHomeImageTileBottom06.cs", 226);
			// The base handler runs first. The tile's Selected state then mirrors the selected
			// argument.
			base.OnUnfocused(selected, notifyEvent);
			if (imageTile.Selected != selected)
			{
				imageTile.Selected = selected;
			}

			// When unfocused as selected, the icon keeps its focused look. Only a plain unfocus
			// restores the unfocused image, tint and outline.
			if (!selected)
			{
				if (!supportVectorAnimation && mainIcon != null)
				{
					if (!noUnfocusedImage){
						if (mainIcon.ResourceUrl != unfocusedImage)
						{
							mainIcon.ResourceUrl = unfocusedImage;
							if (isMasking){
								if (mainIcon.AlphaMaskUrl != VPGUIDef.APP_MASKING_UNFOCUSED){
									mainIcon.AlphaMaskUrl = VPGUIDef.APP_MASKING_UNFOCUSED;
								}
							}
						}
					}else{
						// In the single-icon case, an unfocused tile always uses the CC_Basic1100
						// tint, whatever the home-preview state.
						if (mainIcon.ThemeOverlayColorChip != "CC_Basic1100"){
							mainIcon.ThemeOverlayColorChip = "CC_Basic1100";
						}
					}
					if (mainIcon.UseOverlayColor != noUnfocusedImage){
						mainIcon.UseOverlayColor = noUnfocusedImage;
					}
				}
				
				// The outline comes back only if UpdateView created it, which needs high contrast
				// and icon_fit; otherwise hcStrokeLine is null.
				if (Tizen.TV.FLUX.SystemProperty.Instance.HighContrast && isIconFit)
				{
					hcStrokeLine?.Show();
				}
			}
		}

		/// <summary>
		/// Update is called when ViewPlugin data has to be updated.
		/// </summary>
		/// <param name="entity">The entity parameter is data.</param>
		public override void Update(Entity entity)
		{
			FSLogger.DebugC("Update %s1 - %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, base.ClassID, base.InstanceID, null, null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, "Update", "VPHomeImageTileBottom06.cs", 272);
			base.Update(entity);
			// Update and Create share UpdateView, so both refresh the tile the same way.
			UpdateView(entity);
		}

		/// <summary>
		/// Doxygen description of the ViewPlugin.
		/// </summary>
		/// <returns>Description string.</returns>
		public override string Doxygen()
		{
			return DOXYGEN;
		}

		/// <summary>
		/// Empty hook that UpdateView calls on every refresh, after isHomePreview is reset and
		/// before the extension is read.
		/// </summary>
		public virtual void SetPagination(Entity entity)
		{
		}

		/// <summary>
		/// Doxygen description of the ViewPlugin.
		/// It is base of IconPreview
		/// </summary>
		public static readonly string DOXYGEN = "This ViewPlugin is base of IconPreview";

		private void CreateHCStokeLine()
		{
			// Created once and sized to fill the icon area. UpdateView disposes it whenever the
			// outline is not needed.
			if (hcStrokeLine == null)
			{
				hcStrokeLine = new ImageBox(){
					ResourceUrl = VPGUIDef.ROUND_STROKE,
					HeightResizePolicy = ResizePolicyType.FillToParent,
					WidthResizePolicy = ResizePolicyType.FillToParent,
				};
				
				if (imageTile.GetElement("AdditionalInfo2") is ImageTileBasic AdditionalInfo2)
				{
					AdditionalInfo2?.Add(hcStrokeLine);
				}
			}
		}

		internal class Attribute
		{
			/// <summary>
			/// Attribute fields use snake_case names matching the attribute keys.
			/// </summary>
			public string bg_color { get; set; }
			public string disable_tileview { get; set; }
			public bool home_preview { get; set; } = false;
		}

		/// <summary>
		/// Target type for the JSON in uiData.extension. Keys bind to these snake_case names, and
		/// any key that is absent leaves its property at 0, false or null.
		/// </summary>
		internal class VPImageTileBottomExtension
		{
			public int badge_number { get; set; }
			public bool icon_downscale { get; set; }
			public bool icon_fit { get; set; }
			public bool current_source { get; set; }
			public int power_state { get; set; }
			public string check_icon { get; set; }
			public string power_off_icon { get; set; }
			public string bottom_badge_icon { get; set; }
			public bool auto_bg_color { get; set; }
			public bool dim { get; set; }
			public int width { get; set; }
			public bool masking { get; set; }
			public bool support_marker { get; set; }
		}

		/// <summary>
		/// Update the tile with the entity data.
		/// </summary>
		/// <param name="entity">The entity parameter is data.</param>
		private void UpdateView(Entity entity)
		{
			using (CheckTime checkTime = new CheckTime("Update C_ImageTileBottom_06", "UpdateView", "VPHomeImageTileBottom06.cs", 307))
			{
				UIData uiData = GetUIData(entity);

				// The view and tile are resized only when ViewSize differs from the current size.
				if (MyFluxView.UnitSize != ViewSize)
				{
					MyFluxView.UnitSize = ViewSize;
					imageTile.UnitSize = ViewSize;
				}

				// Home preview holds only until the next UpdateAttribute sets it again. Clearing
				// it here makes the icon sizing below use the plain 8x8 unless an attribute
				// re-enables it.
				isHomePreview = false;
				SetPagination(entity);

				checkTime.Check(317);

				// A missing or malformed extension yields null, and every flag below then falls
				// back to false or 0.
				VPHomeImageTileBottom06.VPImageTileBottomExtension? extension = GetBottomExtension(uiData);
				UpdateTitle(uiData.title, uiData.subtitle, extension?.support_marker ?? false);
				isIconFit = extension?.icon_fit ?? false;
				isMasking = extension?.masking ?? false;
				isDownScale = extension?.icon_downscale ?? false;
				FSLogger.DebugC("%s1: fit=%s2, downscale=%s3, masking=%s4, width=%d1", ViewSize.Width, 9999999L, 9999999L, 9999999L, 9999999L, uiData.title, (isIconFit? "T" : "F"), (isDownScale? "T" : "F"), (isMasking? "T" : "F"), null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, "UpdateView", "VPHomeImageTileBottom06.cs", 324);

				// Fills focusedImage and unfocusedImage, which UpdateImageResource and both focus
				// handlers read afterwards.
				rmInstance.GetLocalPath(entity, uiData.focused_icon, uiData.unfocused_icon, out focusedImage, out unfocusedImage);
				
				checkTime.Check(328);
				
				// Based on the raw unfocused_icon name from the entity, not on the resolved path.
				noUnfocusedImage = String.IsNullOrEmpty(uiData.unfocused_icon);

				// Must follow GetLocalPath and the noUnfocusedImage check, because it picks the
				// icon URL and tint from them.
				UpdateImageResource(extension);
				
				checkTime.Check(332);

				UpdateColorPreset(extension);

				checkTime.Check(335);

				// The outline is kept only in high contrast, while unfocused, with icon_fit. In
				// every other case it is hidden and disposed, then recreated on a later update if
				// needed.
				if (Tizen.TV.FLUX.SystemProperty.Instance.HighContrast && !Focused && isIconFit)
				{
					CreateHCStokeLine();
					hcStrokeLine?.Show();
					// Raised so the outline is drawn over the icon.
					hcStrokeLine?.RaiseToTop();
				}
				else
				{
					hcStrokeLine?.Hide();
					EraseUtil.DisposeAndErase<ImageBox>(ref hcStrokeLine);
				}

				UpdateInfoTray(extension);

				checkTime.Check(350);

				// A count of 0 or less, or a missing extension, hides the badge without disposing
				// it.
				numBadge = extension?.badge_number ?? 0;
				if (numBadge > 0)
				{
					CreateBadge();
					badge.RaiseToTop();
					badge.Show();
				}
				else
				{
					badge?.Hide();
				}

				bottomBadgeImage = extension?.bottom_badge_icon;
				// Any non-null value, even an empty string, creates and shows the bottom badge.
				if (bottomBadgeImage != null)
				{
					CreateBottomBadge();
					bottomBadge.RaiseToTop();
					bottomBadge.Show();
				}
				else
				{
					bottomBadge?.Hide();
				}

				isDim = extension?.dim ?? false;
				// Dim from the extension or a pending disable from UpdateAttribute gives opacity
				// 0.3; otherwise the tile is fully opaque at 1.
				bool isSetOpacity = isDim || isDisable;
				if (imageTile.Opacity != (isSetOpacity ? 0.3f : 1f)){
					imageTile.Opacity = isSetOpacity ? 0.3f : 1f;
				}

				// The disable state is used once. A later update without a new disable_tileview
				// attribute restores full opacity.
				isDisable = false;
				
				imageTile.UpdateLayout();

				checkTime.Check(384);
			}
		}

		private void UpdateImageResource(VPImageTileBottomExtension? extension)
		{
			if (imageTile.GetElement("AdditionalInfo2") is ImageTileBasic AdditionalInfo2)
			{
				// A ".json" resource in either state switches the tile to vector mode, so no
				// ImageBox icon is shown.
				supportVectorAnimation = focusedImage?.Contains(".json") == true || unfocusedImage?.Contains(".json") == true;

				if (!supportVectorAnimation)
				{
					// The icon is created once, centred in the icon area, and reused across
					// updates.
					if (mainIcon == null)
					{
						mainIcon = new ImageBox(){
							ThemeOverlayColorChip = "CC_Basic1100",
						};
						
						mainIcon.ParentOrigin = ParentOrigin.Center;
						mainIcon.PivotPoint = PivotPoint.Center;
						mainIcon.PositionUsesPivotPoint = true;
					}
					
					// Size priority: icon_downscale gives 7x7, then icon_fit gives iconSize, then
					// home preview gives iconSize, and otherwise 8x8.
					if (isDownScale)
					{
						mainIcon.UnitSize = new UnitSize(7, 7);
					}else if (isIconFit)
					{
						mainIcon.UnitSize = iconSize;
					}else
					{
						mainIcon.UnitSize = isHomePreview? iconSize : new UnitSize(8, 8);
					}
					
					if (mainIcon.UseOverlayColor != noUnfocusedImage){
						mainIcon.UseOverlayColor = noUnfocusedImage;
					}
					
					// Focused uses the focused image. Unfocused uses the unfocused image, or the
					// focused image again when no unfocused icon exists.
					string mainIconUrl = Focused? focusedImage: (noUnfocusedImage ? focusedImage: unfocusedImage);
					if (mainIcon.ResourceUrl != mainIconUrl)
					{
						mainIcon.ResourceUrl = mainIconUrl;
						// The alpha mask is set only when the URL changes, so it always matches
						// the state the image was chosen for.
						if (isMasking){
							if(Focused){
								mainIcon.AlphaMaskUrl = VPGUIDef.APP_MASKING_FOCUSED;
							}else{
								mainIcon.AlphaMaskUrl = VPGUIDef.APP_MASKING_UNFOCUSED;
							}
						}
					}
					
					// Called on every non-vector update, also when the icon was already attached.
					AdditionalInfo2.Attach(mainIcon);
					FSLogger.DebugC("focus=%s1, unfocus=%s2, flag noUnfocusedImage : %s3", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, focusedImage, (noUnfocusedImage? "" : unfocusedImage), (noUnfocusedImage? "T" : "F"), null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, "UpdateImageResource", "VPHomeImageTileBottom06.cs", 442);
				}
				else
				{
					if (mainIcon != null)
					{
						// In vector mode an existing icon is detached but kept, so it can be
						// attached again later.
						AdditionalInfo2.Detach(mainIcon);
					}
				}
			}
		}

		private void UpdateColorPreset(VPImageTileBottomExtension? extension)
		{
			// With auto_bg_color, the colour from UpdateAttribute is used when one has arrived;
			// otherwise, and whenever auto colour is off, the plate uses CP_Plane110.
			if (extension?.auto_bg_color ?? false)
			{
				autoBGColor = true;
				if (bgColor != null)
				{
					SetUIPlateColorPreset(bgColor);
				}
				else
				{
					SetUIPlateColorPreset("CP_Plane110");
				}
			}
			else
			{
				autoBGColor = false;
				SetUIPlateColorPreset("CP_Plane110");
			}
		}

		private void SetUIPlateColorPreset(string colorPreset)
		{
			// Applies only when the icon area and its UIPlate element exist; otherwise nothing
			// happens.
			if (imageTile.GetElement("AdditionalInfo2") is ImageTileBasic AdditionalInfo2)
			{
				if (AdditionalInfo2.GetElement("UIPlate") is UIPlate UIPlate)
				{
					if (UIPlate.ThemeBackgroundPlaneColorPreset != colorPreset)
					{
						UIPlate.ThemeBackgroundPlaneColorPreset = colorPreset;
					}
				}
			}
		}

		/// <summary>
		/// Create infoTray
		/// </summary>

		private void CreateInfoTray()
		{
			// Created once inside the icon area. Its anchor is set on every call, so a change of
			// UI direction is picked up.
			if (infotray == null)
			{
				infotray = new InfoTray("C_InfoTray_01")
				{
					Name = "infoTray",
					UnitSize = new UnitSize(6, 3),
					PositionUsesPivotPoint = true
				};

				if (imageTile.GetElement("AdditionalInfo2") is ImageTileBasic AdditionalInfo2)
				{
					AdditionalInfo2?.Add(infotray);
				}
			}

			// In right-to-left layouts the tray is anchored to the top-left corner instead of the
			// top-right.
			if (FLUX.SystemProperty.Instance.UIDirection == UIDirection.RTL)
			{
				infotray.ParentOrigin = ParentOrigin.TopLeft;
				infotray.PivotPoint = PivotPoint.Center;
			}
			else
			{
				infotray.ParentOrigin = ParentOrigin.TopRight;
				infotray.PivotPoint = PivotPoint.Center;
			}
		}

		private void UpdateInfoTray(VPImageTileBottomExtension? extension)
		{
			// The current-source check is allowed only when this setting reads 1 and the extension
			// asks for current_source.
			Tizen.TV.System.Vconf.GetInt("memory/eden/display_current_source", out int hdmiStatus);
			bool showCurrentSource = (hdmiStatus == 1) ? (extension?.current_source ?? false) : false;
			int powerState = extension?.power_state ?? 0;

			// A tray is needed for a current-source check, for power_state equal to 2, or for
			// both.
			if (showCurrentSource || powerState == 2){
				CreateInfoTray();
				infotray.RaiseToTop();
				
				List<string> infotrayResource = new List<string>();
				string? checkIcon = (showCurrentSource ? (extension?.check_icon) : null);
				if (!string.IsNullOrEmpty(checkIcon))
				{
					infotrayResource.Add(checkIcon);
				}
				string? powerOffIcon = (powerState == 2 ? (extension?.power_off_icon) : null);
				if (!string.IsNullOrEmpty(powerOffIcon))
				{
					infotrayResource.Add(powerOffIcon);
				}
				
				// Icons that are null or empty are skipped. If none remain, the tray is disposed
				// instead of shown empty.
				if (infotrayResource.Count > 0)
				{
					FSLogger.DebugC("Show InfoTray %d1", infotrayResource.Count, 9999999L, 9999999L, 9999999L, 9999999L, null, null, null, null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, "UpdateInfoTray", "VPHomeImageTileBottom06.cs", 540);
					infotray.ResourceUrlList = infotrayResource;

					if (FLUX.SystemProperty.Instance.UIDirection == UIDirection.RTL)
					{
						// The tray moves 4 units per extra icon: two icons give +4, or -4 in
						// right-to-left, and one icon gives 0.
						infotray.UnitPositionX = - (4 * (infotrayResource.Count - 1));
					}
					else
					{
						infotray.UnitPositionX = 4 * (infotrayResource.Count - 1);
					}

					infotray.Show();
					infotray.RaiseToTop();
				}
				else
				{
					EraseUtil.DisposeAndErase<InfoTray>(ref infotray);
				}
			}else{
				EraseUtil.DisposeAndErase<InfoTray>(ref infotray);
			}
		}

		protected void SetMainImageResourceURL(string url)
		{
			// Changes only the image, and only when the icon exists and the URL differs. The alpha
			// mask and tint stay as they are.
			if (mainIcon != null && mainIcon.ResourceUrl != url)
			{
				mainIcon.ResourceUrl = url;
			}
		}

		public override void UpdateAttribute(string sendData)
		{
			JsonMap map = new JsonMap();
			map.Parse(sendData);

			// The stored colour is kept for later UpdateColorPreset calls. It is applied here only
			// when auto colour is already on.
			bgColor = map.GetValueStr(map.GetNode("bgColor"));
			if (!string.IsNullOrEmpty(bgColor))
			{
				FSLogger.DebugC("bg_color - %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, bgColor, null, null, null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, "UpdateAttribute", "VPHomeImageTileBottom06.cs", 580);
				if (autoBGColor)
				{
					SetUIPlateColorPreset(bgColor);
				}
			}

			String disable = map.GetValueStr(map.GetNode("disable_tileview"));
			if (!string.IsNullOrEmpty(disable))
			{
				FSLogger.DebugC("disable_tileview %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, disable, null, null, null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, "UpdateAttribute", "VPHomeImageTileBottom06.cs", 590);
				// "1" disables the tile and any other non-empty value enables it. An absent key
				// leaves isDisable as it was; the opacity changes on the next UpdateView.
				isDisable = disable == "1"? true : false;
			}
			
			// Absent or non-boolean home_preview counts as false, so each attribute update
			// restates the preview mode.
			isHomePreview = map.GetValueBool(map.GetNode("home_preview")) ?? false;
			if(isHomePreview)
			{
				if(mainIcon != null)
				{
					// In home preview an existing icon is resized to iconSize and given the
					// CC_Basic1100 tint at once, without waiting for UpdateView.
					mainIcon.UnitSize = iconSize;
					mainIcon.ThemeOverlayColorChip = "CC_Basic1100";
				}

				// In high contrast and unfocused, the tray and badge are raised so they stay above
				// the other icon content.
				if(Tizen.TV.FLUX.SystemProperty.Instance.HighContrast && !Focused)
				{
					infotray?.RaiseToTop();
					badge?.RaiseToTop();
				}
			}

			base.UpdateAttribute(sendData);
			// The parsed map is released only after the base class has handled the same data.
			map.Dispose();
		}

		public override UnitSize UnfocusedUnitSize()
		{
			// Reports the view's current size, or 0x0 before a view exists.
			return MyFluxView?.UnitSize ?? new UnitSize(0, 0);
		}

		protected VPImageTileBottomExtension? GetBottomExtension(UIData uiData)
		{
			VPImageTileBottomExtension? result = null;
			try
			{
				// Null, empty or whitespace-only extension text gives no result without trying to
				// parse.
				if (!string.IsNullOrWhiteSpace(uiData?.extension?.ToString()))
				{
					result = global::System.Text.Json.JsonSerializer.Deserialize<VPImageTileBottomExtension>(uiData.extension.ToString());
				}
			}
			catch
			{
				// Any deserialization error is logged with the title and turned into null, so
				// callers fall back to their default values.
				FSLogger.ErrorC("[%s1] Fail to Deserialize", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, uiData?.title, null, null, null, null, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, 9.999999E+06, "GetBottomExtension", "VPHomeImageTileBottom06.cs", 631);
				result = null;
			}
			return result;
		}
	}
}
