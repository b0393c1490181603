/*
 * Builds a setup-preview banner on top of the video view base class, with a media area and two
 * edge gradients on the left and a logo, title, two subtitles, progress bar and optional button on
 * the right. Create builds the whole layout tree once, then calls UpdateSize(true) to apply unit
 * sizes and UpdateView to fill in content from the entity. Later Update calls rerun UpdateView,
 * which checks whether the orientation has changed before filling in content again. The last
 * applied orientation is cached in currentPortraitMode and shared by UpdateSize and
 * UnfocusedUnitSize. Whether a button label is present decides both the button's visibility and
 * whether the view can take focus.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using DALI = Tizen.NUI;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin
{
	/// <summary>
	/// @class VPTopBannerVideoView "This ViewPlugin is used to display preview for setup(ex: SmartThings setup).
	/// \n@Required Item : unfocused_bg_icon, title, subtitle
	/// \n@Extension : btn_text"
	/// </summary>
	internal class VPTopBannerVideoView : VPVideoView
	{
		/// <summary>
		/// Alloc passes this value as the classId to the constructor.
		/// </summary>
		public static readonly string CLASS_ID = "TopBannerVideoView";
		/// <summary>
		/// Doxygen() returns this text, which repeats the class summary.
		/// </summary>
		public static readonly string DOXYGEN = "This ViewPlugin is used to display preview for setup(ex: SmartThings setup).\n@Required Item : unfocused_bg_icon, title, subtitle\n@Extension : btn_text";

		/// <summary>
		/// bgLayout is the root and holds leftLayout and rightLayout. leftLayout holds the media
		/// and both gradient layouts, and rightLayout holds topInfoLayout and bottomInfoLayout.
		/// </summary>
		private Layout bgLayout = null;
		private Layout rightLayout = null;
		private Layout leftLayout = null;
		private Layout topInfoLayout = null;
		private Layout bottomInfoLayout = null;
		private Layout progressBarlayout = null;
		private Layout subLayout = null;

		private ImageBox logo = null;
		private TextBox title = null;
		private TextBox subtitle1 = null;
		private TextBox subtitle2 = null;
		private ButtonBasicText button = null;

		/// <summary>
		/// UpdateSize compares this to PortraitMode and resizes only when they differ, unless it is
		/// forced. It starts as false, so Create forces the first pass to cover a portrait start.
		/// </summary>
		private bool currentPortraitMode = false;

		private Layout bottomGradientLayout = null;
		private ImageBox bottomGradient = null;
		private Layout rightGradientLayout = null;
		private ImageBox rightGradient = null;

		/// <summary>
		/// UpdateView recomputes this on every call. It is true only when the video extension
		/// exists and has a non-empty btn_text.
		/// </summary>
		private bool needShowButton = true;

		/// <summary>
		/// These are heights in layout units, 56 in landscape and 31 in portrait. The view,
		/// bgLayout, leftLayout, media, rightLayout and UnfocusedUnitSize all share them.
		/// </summary>
		private readonly int viewHeight = 56;
		private readonly int viewHeight_Portrait = 31;

		/// <summary>
		/// Requires that ResourceManager singleton instance is created before.
		/// </summary>
		public VPTopBannerVideoView(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
		{
			// The base label gets the prefix "Banner", so log lines from this subclass can be told
			// apart.
			label = "Banner" + label;
			FSLogger.DebugC("[%s1]", label);
			// UpdateView uses rmInstance to turn the entity's title_icon into a local file path.
			rmInstance = ResourceManager.GetInstance();
		}

		/// <summary>
		/// This factory always creates the instance with CLASS_ID as its class id.
		/// </summary>
		public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
		{
			FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
			return new VPTopBannerVideoView(parent, CLASS_ID, instanceId);
		}


		/// <summary>
		/// Create Component for Examples
		/// <param name="myView">FluxView object required for drawing figure</param>
		/// <param name="entity">Entity object for ViewPlugIns</param>
		/// </summary>
		public override void Create(FluxView myView, Entity entity)
		{
			FSLogger.DebugC("[%s1] : %s2 - %s3", label, ClassID, InstanceID);
			// The base Create runs first. media is used below but is never created in this method.
			base.Create(myView, entity);

			UpdateByRotation = true;

			// Background
			bgLayout = new Layout(LayoutTypes.Linear);
			bgLayout.Name = "TopBannerLayout";
			bgLayout.LayoutParam.ItemGap = 0;
			bgLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
			bgLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
			myView.Add(bgLayout);

			// left layout
			leftLayout = new Layout(LayoutTypes.Linear);
			leftLayout.Name = "leftLayout";
			leftLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
			leftLayout.LayoutParam.Align = Aligns.Center;
			leftLayout.LayoutParam.ItemGap = 0;

			bgLayout.Add(leftLayout);
			// media starts out wrapping its content, and UpdateSize later gives it a fixed unit
			// size.
			media.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
			media.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
			leftLayout.Add(media);

			// right layout
			rightLayout = new Layout(LayoutTypes.FlexV);
			rightLayout.Name = "rightLayout";
			rightLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
			rightLayout.LayoutParam.Align = Aligns.Center;
			rightLayout.LayoutParam.ItemGap = 0;

			bgLayout.Add(rightLayout);
			topInfoLayout = new Layout(LayoutTypes.FlexV);
			topInfoLayout.LayoutParam.Align = Aligns.TopLeft;
			rightLayout.Add(topInfoLayout);

			bottomInfoLayout = new Layout(LayoutTypes.FlexV);
			bottomInfoLayout.LayoutParam.Align = Aligns.TopLeft;
			rightLayout.Add(bottomInfoLayout);

			logo = new ImageBox();
			// Touch and tap are turned off on every display component built here, so none of them
			// takes pointer input.
			logo.InputEnabler["Touch"] = false;
			logo.InputEnabler["Tap"] = false;
			topInfoLayout.Add(logo);

			title = new TextBox("C_TextBoxSingleLine_01")
			{
				ThemeTextColorChip = "CC_Basic1100",
				PointSize = Constant.T44,
				TextWeight = "QuavilorOneUI_600",
				OverflowOption = 4,
				HorizontalAlign = DALI.HorizontalAlignment.Begin,
			};
			title.InputEnabler["Touch"] = false;
			title.InputEnabler["Tap"] = false;
			topInfoLayout.Add(title);

			subLayout = new Layout(LayoutTypes.Linear);
			subLayout.LayoutParam.ItemGap = 2;
			topInfoLayout.Add(subLayout);

			subtitle1 = new TextBox("C_TextBoxSingleLine_01")
			{
				ThemeTextColorChip = "CC_Basic170",
				PointSize = Constant.T20,
				TextWeight = "QuavilorOneUI_500",
				HorizontalAlign = DALI.HorizontalAlignment.Begin,
			};
			subtitle1.InputEnabler["Touch"] = false;
			subtitle1.InputEnabler["Tap"] = false;
			subLayout.Add(subtitle1);

			subtitle2 = new TextBox("C_TextBoxSingleLine_01")
			{
				ThemeTextColorChip = "CC_Basic1100",
				PointSize = Constant.T20,
				TextWeight = "QuavilorOneUI_700",
				HorizontalAlign = DALI.HorizontalAlignment.Begin,
			};
			subtitle2.InputEnabler["Touch"] = false;
			subtitle2.InputEnabler["Tap"] = false;
			subLayout.Add(subtitle2);

			progressBarlayout = new Layout(LayoutTypes.FlexV);
			progressBarlayout.LayoutParam.Align = Aligns.Center;
			bottomInfoLayout.Add(progressBarlayout);

			// The progress bar is limited to 0–100 and is owned through the base field
			// progressBar. Its value is set by UpdateProgress.
			progressBar = new ProgressBarStack("C_ProgressBarStack_01")
			{
				MinValue = 0,
				MaxValue = 100,
			};
			progressBar.InputEnabler["Touch"] = false;
			progressBar.InputEnabler["Tap"] = false;
			progressBarlayout.Add(progressBar);

			button = new ButtonBasicText("C_ButtonBasicText_01");
			// The button's inner "Label" element may be missing or may not be a TextBox, so it is
			// only changed after a null check.
			var buttonLabel = button.GetElement("Label") as TextBox;
			if (buttonLabel != null)
				buttonLabel.OverflowOption = 4;

			button.InputEnabler["Touch"] = false;
			button.InputEnabler["Tap"] = false;

			bottomInfoLayout.Add(button);

			// for bottom gradient
			bottomGradientLayout = new Layout(LayoutTypes.FlexV);
			bottomGradientLayout.Name = "bottomGradientLayout";
			bottomGradientLayout.LayoutParam.Align = Aligns.BottomCenter;
			bottomGradientLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
			bottomGradientLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;

			leftLayout.Add(bottomGradientLayout);
			bottomGradient = new ImageBox()
			{
				ResourceUrl = VPGUIDef.TOPBANNER_BOTTOM_GRADIENT,
			};
			bottomGradient.InputEnabler["Touch"] = false;
			bottomGradient.InputEnabler["Tap"] = false;
			bottomGradient.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
			bottomGradient.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
			bottomGradientLayout.Add(bottomGradient);
			bottomGradientLayout.UpdateLayout();

			// for right gradient
			rightGradientLayout = new Layout(LayoutTypes.FlexV);
			rightGradientLayout.Name = "rightGradientLayout";
			rightGradientLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
			rightGradientLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
			// keep rtl off in right gradient layout
			rightGradientLayout.LayoutParam.Align = Aligns.TopRight;
			rightGradientLayout.LayoutParam.EnableRTL = false;

			leftLayout.Add(rightGradientLayout);
			rightGradient = new ImageBox()
			{
				ResourceUrl = VPGUIDef.TOPBANNER_RIGHT_GRADIENT,
			};
			rightGradient.InputEnabler["Touch"] = false;
			rightGradient.InputEnabler["Tap"] = false;
			rightGradient.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
			rightGradient.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
			rightGradientLayout.Add(rightGradient);
			rightGradientLayout.UpdateLayout();

			// The size update is forced because currentPortraitMode still holds its default.
			// Without forcing, a landscape start would match false and no sizes would be set.
			UpdateSize(true);
			// UpdateView calls UpdateSize(false) first. Right after the forced pass that call does
			// nothing, unless PortraitMode changed in between.
			UpdateView(entity);
		}

		public override void Destroy()
		{
			FSLogger.DebugC("[%s1] Destroy %s2 - %s3", label, ClassID, InstanceID);

			// The gradients go first, then the leaf components, then the containers from inner to
			// outer, with bgLayout last. base.Destroy runs only after every child this class owns
			// is gone.
			EraseUtil.DisposeAndErase(ref bottomGradientLayout);
			EraseUtil.DisposeAndErase(ref bottomGradient);
			EraseUtil.DisposeAndErase(ref rightGradientLayout);
			EraseUtil.DisposeAndErase(ref rightGradient);

			EraseUtil.DisposeAndErase(ref button);
			EraseUtil.DisposeAndErase(ref subtitle2);
			EraseUtil.DisposeAndErase(ref subtitle1);
			EraseUtil.DisposeAndErase(ref title);
			EraseUtil.DisposeAndErase(ref logo);
			EraseUtil.DisposeAndErase(ref subLayout);
			EraseUtil.DisposeAndErase(ref bottomInfoLayout);
			EraseUtil.DisposeAndErase(ref progressBarlayout);
			EraseUtil.DisposeAndErase(ref topInfoLayout);
			EraseUtil.DisposeAndErase(ref rightLayout);
			EraseUtil.DisposeAndErase(ref leftLayout);
			EraseUtil.DisposeAndErase(ref bgLayout);

			base.Destroy();
		}

		/// <summary>
		/// UpdateSize - portrait mode와 widget size에 따라 component position, size 조정
		/// </summary>
		/// <param name="forced">forced : true 이면, widget size/orientation 조건 비교 없이, 무조건 update</param>
		/// 
		private void UpdateSize(bool forced = false)
		{
			// For example, if the cache is false and PortraitMode turns true, every size below
			// switches to its portrait value. A second call in the same mode returns without
			// changes.
			if (forced || currentPortraitMode != PortraitMode)
			{
				currentPortraitMode = PortraitMode;
				FSLogger.InfoC("CurrentPortaitMode = %s1", currentPortraitMode ? "T" : "F");

				// In landscape the left and right widths add up to the total, 107 + 121 = 228. In
				// portrait the same holds, 58 + 65 = 129.
				MyFluxView.UnitSize = (currentPortraitMode) ? new UnitSize(129, viewHeight_Portrait) : new UnitSize(228, viewHeight);
				bgLayout.UnitSize = (currentPortraitMode) ? new UnitSize(129, viewHeight_Portrait) : new UnitSize(228, viewHeight);

				// set size for left side
				leftLayout.UnitSize = (currentPortraitMode) ? new UnitSize(58, viewHeight_Portrait) : new UnitSize(107, viewHeight);
				media.UnitSize = (currentPortraitMode) ? new UnitSize(58, viewHeight_Portrait) : new UnitSize(107, viewHeight);

				rightGradient.UnitSizeWidth = currentPortraitMode ? 29 : 54;
				bottomGradient.UnitSizeHeight = currentPortraitMode ? 7 : 12;

				// to refresh layout
				leftLayout.UpdateLayout();

				// set size for right side
				rightLayout.UnitSize = (currentPortraitMode) ? new UnitSize(65, viewHeight_Portrait) : new UnitSize(121, viewHeight);

				// The two info blocks take 27 + 19 = 46 of the 56 landscape units and 16 + 10 = 26
				// of the 31 portrait units. The leftover height is left unassigned.
				topInfoLayout.UnitSize = (currentPortraitMode) ? new UnitSize(56, 16) : new UnitSize(97, 27);
				topInfoLayout.LayoutParam.Padding.Left = currentPortraitMode ? 0 : 2;
				topInfoLayout.LayoutParam.ItemGap = currentPortraitMode ? 1 : 2;
				bottomInfoLayout.UnitSize = (currentPortraitMode) ? new UnitSize(56, 10) : new UnitSize(97, 19);
				bottomInfoLayout.LayoutParam.Padding.Left = currentPortraitMode ? 0 : 2;
				bottomInfoLayout.LayoutParam.ItemGap = currentPortraitMode ? 2 : 4;

				logo.UnitSize = (currentPortraitMode) ? new UnitSize(12, 3) : new UnitSize(16, 4);

				title.UnitSize = (currentPortraitMode) ? new UnitSize(56, 7) : new UnitSize(87, 8);
				title.PointSize = currentPortraitMode ? Constant.T32 : Constant.T44;

				subLayout.UnitSize = currentPortraitMode ? new UnitSize(56, 4) : new UnitSize(87, 4);
				// The subtitle widths plus the gap of 2 fill subLayout exactly: 8 + 77 + 2 = 87 in
				// landscape and 6 + 48 + 2 = 56 in portrait.
				subtitle1.UnitSize = currentPortraitMode ? new UnitSize(6, 4) : new UnitSize(8, 4);
				subtitle1.PointSize = currentPortraitMode ? Constant.T16 : Constant.T20;
				subtitle2.UnitSize = currentPortraitMode ? new UnitSize(48, 4) : new UnitSize(77, 4);
				subtitle2.PointSize = currentPortraitMode ? Constant.T16 : Constant.T20;

				topInfoLayout.UpdateLayout();

				progressBarlayout.UnitSize = (currentPortraitMode) ? new UnitSize(31, 1) : new UnitSize(43, 1);
				// Setting the size, minimum and maximum to the same value pins the progress bar at
				// 43×1 units in landscape or 31×1 in portrait.
				progressBar.UnitSize = progressBar.MinimumUnitSize = progressBar.MaximumUnitSize = (currentPortraitMode) ? new UnitSize(31, 1) : new UnitSize(43, 1);
				progressBar.UpdateLayout();

				// The button is pinned the same way, at 43×9 units in landscape or 32×7 in
				// portrait. Its label font is then resized, again guarded against a missing label.
				button.UnitSize = button.MinimumUnitSize = button.MaximumUnitSize = (currentPortraitMode) ? new UnitSize(32, 7) : new UnitSize(43, 9);
				var buttonLabel = button.GetElement("Label") as TextBox;
				if (buttonLabel != null)
					buttonLabel.PointSize = currentPortraitMode ? Constant.T24 : Constant.T28;

				// Layouts are refreshed from the inner ones outward, ending with bgLayout, so each
				// parent measures children that already have their final sizes.
				bottomInfoLayout.UpdateLayout();

				// to refresh layout
				rightLayout.UpdateLayout();

				// to refresh layout
				bgLayout.UpdateLayout();
			}
		}

		/// <summary>
		/// OnFocused - ViewPlugin get focused. *Do not make your component*
		/// <param name="notifyEvent">bool : true(default)/false, notify focus event through EventHandler</param>
		/// </summary>
		public override void OnFocused(bool notifyEvent = true)
		{
			FSLogger.DebugC("[%s1] %s2 - %s3", label, ClassID, InstanceID);
			base.OnFocused(notifyEvent);

			// Focus is passed to the button and the title after the base has handled the focus
			// event.
			button.SetFocus();
			title.SetFocus();
		}

		/// <summary>
		/// OnUnfocused - ViewPlugin lost focus. *Do not make your component*
		/// <param name="selected">bool : true/false(default), selected after lost focus</param>
		/// <param name="notifyEvent">bool : true(default)/false, notify focus event through EventHandler</param>
		/// </summary>
		public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
		{
			FSLogger.DebugC("[%s1] %s2 - %s3 ", label, ClassID, InstanceID);
			// The order is the reverse of OnFocused: the children lose focus before the base
			// handles the unfocus event.
			button.KillFocus();
			title.KillFocus();

			base.OnUnfocused(selected, notifyEvent);
		}

		/// <summary>
		/// 컴포넌트 유형에 따라 업데이트
		/// </summary>
		/// <param name="entity">Entity 객체를 이용한 업데이트</param>
		public override void Update(Entity entity)
		{
			FSLogger.DebugC("[%s1] %s2 - %s3", label, ClassID, InstanceID);
			// The base update runs before this view redraws from the same entity.
			base.Update(entity);
			UpdateView(entity);
		}

		/// <summary>
		/// UpdateView - entity 정보를 이용하여 View 업데이트
		/// </summary>
		/// <param name="entity">Entity 객체를 이용한 업데이트</param>
		private void UpdateView(Entity entity)
		{
			// Each content update first checks for an orientation change, so rotation is picked up
			// here as well as in Create.
			UpdateSize(false);

			//parsing the received contentsData
			UIData contentsData = GetUIData(entity);
			NoScale = true;

			// local path에서 icon file 획득
			string fileName;
			// If the icon cannot be resolved to a non-empty path, the logo is hidden. A resolved
			// path is assigned only when it differs from the current one, so the same image is not
			// set again.
			rmInstance.GetLocalPath(entity, contentsData.title_icon, out fileName);
			if (!string.IsNullOrEmpty(fileName))
			{
				FSLogger.DebugC("icon = %s1", fileName);
				logo.Show();
				if (logo.ResourceUrl != fileName) logo.ResourceUrl = fileName;
			}
			else
			{
				logo.Hide();
			}

			// Null fields are shown as empty text and never passed on as null.
			title.Text = contentsData.title ?? string.Empty;
			subtitle1.Text = contentsData.subtitle ?? string.Empty;
			subtitle2.Text = contentsData.subtitle2 ?? string.Empty;
			FSLogger.DebugC("[%s1] title=%s2, subtitle1=%s3, subtitle2=%s4", label, title.Text, subtitle1.Text, subtitle2.Text);
			subLayout.UpdateLayout();

			VideoViewExtension videoExtension = GetVideoExtension(contentsData);
			// For example, when btn_text is "Start" the button shows that text and the view
			// becomes focusable. When the extension is null or btn_text is empty, the button is
			// hidden and the view cannot take focus.
			needShowButton = (videoExtension != null && !string.IsNullOrEmpty(videoExtension.btn_text));
			if (needShowButton)
			{
				Focusable = true;
				button.Text = videoExtension.btn_text;
				button.Show();
				// If the view already has focus when the button appears, the button's focus state
				// is matched to it at once instead of waiting for OnFocused.
				if (Focused)
					button.SetFocus();
				else
					button.KillFocus();
			}
			else
			{
				Focusable = false;
				button.Hide();
			}

			// Content update
			bottomInfoLayout.UpdateLayout();

			// UpdateProgress receives the extension even when it is null.
			UpdateProgress(videoExtension);

			topInfoLayout.UpdateLayout();

			// to refresh layout
			rightLayout.UpdateLayout();

			// to refresh layout
			bgLayout.UpdateLayout();
		}

		/// <summary>
		/// UnfocusedUnitSize() - 포커스 되기 전의 컴포넌트 크기를 반환합니다.
		/// </summary>
		public override UnitSize UnfocusedUnitSize()
		{
			// The size comes from the cached orientation rather than the live PortraitMode. It
			// matches the view size that the last UpdateSize applied.
			return currentPortraitMode ? new UnitSize(129, viewHeight_Portrait) : new UnitSize(228, viewHeight);
		}

		/// <summary>
		/// Doxygen - Class doxygen text를 반환합니다. *Do not make your component*
		/// </summary>
		public override string Doxygen()
		{
			return DOXYGEN;
		}
	}
}
