/*
 * Shows a top banner made of a background image, a title and subtitle centered near the top, an
 * optional text button at the bottom right, and a bottom gradient that is shown only in portrait
 * mode. Create builds the layout tree once and ends by calling UpdateView; Update calls UpdateView
 * again with the new entity. UpdateView reads the entity's UI data, calls UpdateSize to switch
 * between portrait and landscape dimensions, resolves local image paths, and then calls
 * UpdateResource to assign the image URLs. Focus changes are passed on to the button. Destroy
 * disposes the child views before calling base.Destroy.
 */
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.NUI;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// Banner view plugin whose visible parts are all created in Create and read by every later
    /// method, so Create must run before any other override.
    /// </summary>
    internal class VPTopBannerImageView : VPViewBase
    {
        public static readonly string CLASS_ID = "TopBannerImageView";
        public static readonly string DOXYGEN =
            "This ViewPlugin is used to display preview for setup(ex: SmartThings setup).\n" +
            "@Required Item : unfocused_bg_icon, title, subtitle\n" +
            "@Extension : btn_text";

        private Layout bgFrame = null;
        private Layout bgLayout = null;
        private Layout bgImageLayout = null;
        private ImageBox bgImage = null;
        private Layout contentBGFrame = null;
        private Layout textLayout = null;
        private Layout bottomGradientLayout = null;
        private ImageBox bottomGradient = null;
        private Layout buttonLayout = null;
        private ButtonBasicText button = null;
        private TextBox title = null;
        private TextBox subtitle = null;
        /// <summary>
        /// Starts false, so the first UpdateSize call changes nothing in landscape and keeps the
        /// sizes chosen in Create; it applies portrait sizes only when PortraitMode is true.
        /// </summary>
        private bool currentPortraitMode = false;
        /// <summary>
        /// Width is fixed at 323 units, while the height is ratio-adjusted from 43; used instead of
        /// totalSize whenever CurrentState.IsWideWindow is true.
        /// </summary>
        private readonly UnitSize totalWideSize = new UnitSize(323, WindowSizeUtil.GetWindowRatioAdjustedUnitsize(43, false));
        private readonly UnitSize totalSize = WindowSizeUtil.GetWindowRatioAdjustedUnitsize(240, 43);
        private readonly UnitSize bgSize = WindowSizeUtil.GetWindowRatioAdjustedUnitsize(240, 66);
        private readonly UnitSize bottomGradientSize = WindowSizeUtil.GetWindowRatioAdjustedUnitsize(240, 23);
        private readonly UnitSize bottomGradientWideSize = new UnitSize(323, WindowSizeUtil.GetWindowRatioAdjustedUnitsize(23, false));
        private readonly UnitSize titleSize = WindowSizeUtil.GetWindowRatioAdjustedUnitsize(182, 22);
        private readonly UnitSize subtitleSize = WindowSizeUtil.GetWindowRatioAdjustedUnitsize(182, 12);
        /// <summary>
        /// Not ratio-adjusted; Create also uses it as the button's minimum and maximum size, so the
        /// button keeps this size.
        /// </summary>
        private readonly UnitSize buttonSize = new UnitSize(43, 9);
        private readonly int buttonBottomPadding = 4;
        private readonly int textTopPadding = 10;
        private readonly int buttonRightPadding = 18;
        private readonly int bottomGradientTopPadding = 43;
        private readonly int titlePointSize = Constant.T60;
        private readonly int subtitlePointSize = Constant.T28;

        /// <summary>
        /// Portrait counterparts of the sizes and paddings above; they are read only in UpdateSize.
        /// </summary>
        private readonly UnitSize totalSize_Portrait = WindowSizeUtil.GetWindowRatioAdjustedUnitsize(135, 14);
        private readonly UnitSize bgSize_Portrait = WindowSizeUtil.GetWindowRatioAdjustedUnitsize(135, 37);
        private readonly UnitSize bottomGradientSize_Portrait = WindowSizeUtil.GetWindowRatioAdjustedUnitsize(135, 23);
        private readonly UnitSize titleSize_Portrait = WindowSizeUtil.GetWindowRatioAdjustedUnitsize(98, 14);
        private readonly UnitSize subtitleSize_Portrait = WindowSizeUtil.GetWindowRatioAdjustedUnitsize(98, 8);
        private readonly int buttonBottomPadding_Portrait = 8;
        private readonly int textTopPadding_Portrait = 5;
        private readonly int buttonRightPadding_Portrait = 4;
        private readonly int bottomGradientTopPadding_Portrait = 14;
        private readonly int titlePointSize_Portrait = Constant.T32;
        private readonly int subtitlePointSize_Portrait = Constant.T16;
        private bool needShowButton = true;
        /// <summary>
        /// Image paths resolved in UpdateView and applied in UpdateResource; wideImagePath falls
        /// back to the default path when the extension has no wide_bg_icon.
        /// </summary>
        private string imagePath = null;
        private string wideImagePath = null;

        /// <summary>
        /// Constructor method of the VPTopBannerImageView class.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="classId"></param>
        /// <param name="instanceId"></param>
        public VPTopBannerImageView(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.DebugC();
        }

        /// <summary>
        /// Factory method that always registers the instance under CLASS_ID, whatever class id the
        /// caller may expect.
        /// </summary>
        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : " + instanceId + " " + CLASS_ID);

            return new VPTopBannerImageView(parent, CLASS_ID, instanceId);
        }

        public override void Create(FluxView myView, Entity entity)
        {
            FSLogger.DebugC("Create: " + this.ClassID + " - " + this.InstanceID);

            base.Create(myView, entity);
            UpdateByRotation = true;

            // A wide window gets the 323-unit width; otherwise the 240-unit banner size is used.
            myView.UnitSize = CurrentState.IsWideWindow ? totalWideSize : totalSize;

            // Root container of the banner. PositionUsesPivotPoint is set so that the PivotPoint
            // and ParentOrigin chosen in UpdateView for RTL or LTR control where it is anchored.
            bgFrame = new Layout(LayoutTypes.FlexH) { UnitSize = CurrentState.IsWideWindow ? totalWideSize : totalSize, PositionUsesPivotPoint = true };
            bgFrame.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgFrame.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bgFrame.LayoutParam.Align = Aligns.Center;
            myView.Add(bgFrame);

            bgImageLayout = new Layout(LayoutTypes.Linear) { Name = "bgImageLayout" };
            bgImageLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgImageLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bgFrame.Add(bgImageLayout);

            bgImage = new ImageBox() { Name = "bgImage", UnitSize = bgSize };
            bgImage.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgImageLayout.Add(bgImage);

            bgLayout = new Layout(LayoutTypes.Linear) { UnitSize = CurrentState.IsWideWindow ? totalWideSize : totalSize };
            bgLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bgLayout.LayoutParam.Align = Aligns.Center;
            bgFrame.Add(bgLayout);

            // Uses totalSize even in a wide window, so the text and the button stay within the
            // 240-unit area while the background stretches wider.
            contentBGFrame = new Layout(LayoutTypes.FlexH) { Name = "contentBGFrame", UnitSize = totalSize };
            bgLayout.Add(contentBGFrame);

            textLayout = new Layout(LayoutTypes.Linear) { Name = "bottomGradientLayout", UnitSize = totalSize };
            textLayout.LayoutParam.Align = Aligns.TopCenter;
            textLayout.LayoutParam.Padding.Top = textTopPadding; // Applied design spec: Padding of the above
            textLayout.LayoutParam.ItemGap = 0;
            textLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            textLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            contentBGFrame.Add(textLayout);

            bottomGradientLayout = new Layout(LayoutTypes.Linear) { Name = "bottomGradientLayout", UnitSize = CurrentState.IsWideWindow ? totalWideSize : totalSize };
            bottomGradientLayout.LayoutParam.Padding.Top = bottomGradientTopPadding; // Applied design spec: Padding of the above
            bottomGradientLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bottomGradientLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            // Hidden at first; UpdateSize shows it only in portrait mode.
            bottomGradientLayout.Hide();
            bgFrame.Add(bottomGradientLayout);

            bottomGradient = new ImageBox() { UnitSize = CurrentState.IsWideWindow ? bottomGradientWideSize : bottomGradientSize };
            bottomGradient.InputEnabler[ReservedInputTypes.Touch] = false;
            bottomGradient.InputEnabler[ReservedInputTypes.Tap] = false;
            bottomGradient.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bottomGradientLayout.Add(bottomGradient);
            bottomGradientLayout.UpdateLayout(); // for calc bottomgradient height
            // The point size here equals titlePointSize; UpdateSize replaces it with the portrait
            // size on rotation.
            title = new TextBox("C_TextBoxMultiLine_01") { UnitSize = titleSize, ThemeTextColorChip = "CC_Basic1100", TextWeight = "QuavilorOneUI_200", PointSize = Constant.T60, HorizontalAlign = Tizen.NUI.HorizontalAlignment.Center, VerticalAlign = Tizen.NUI.VerticalAlignment.Bottom };
            title.InputEnabler[ReservedInputTypes.Touch] = false;
            title.InputEnabler[ReservedInputTypes.Tap] = false;
            textLayout.Add(title);

            subtitle = new TextBox("C_TextBoxMultiLine_01") { UnitSize = subtitleSize, ThemeTextColorChip = "CC_Basic1100", TextWeight = "QuavilorOneUI_400", PointSize = Constant.T28, HorizontalAlign = Tizen.NUI.HorizontalAlignment.Center };
            subtitle.InputEnabler[ReservedInputTypes.Touch] = false;
            subtitle.InputEnabler[ReservedInputTypes.Tap] = false;
            textLayout.Add(subtitle);

            buttonLayout = new Layout(LayoutTypes.Linear) { Name = "buttonLayout", UnitSize = totalSize };
            buttonLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            buttonLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            buttonLayout.LayoutParam.Padding.Right = buttonRightPadding;
            buttonLayout.LayoutParam.Padding.Bottom = buttonBottomPadding;
            buttonLayout.LayoutParam.Align = Aligns.BottomRight;
            contentBGFrame.Add(buttonLayout);

            // Setting the size, minimum and maximum to the same value keeps the button at
            // buttonSize even with the Wrap resize policies below.
            button = new ButtonBasicText("C_ButtonBasicText_01") { Name = "button", UnitSize = buttonSize, MinimumUnitSize = buttonSize, MaximumUnitSize = buttonSize };
            button.InputEnabler[ReservedInputTypes.Touch] = false;
            button.InputEnabler[ReservedInputTypes.Tap] = false;
            button.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap; // for multi line
            button.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap; // for multi line
            if (button.GetElement("Label") is TextBox tempText)
            {
                tempText.OverflowOption = 4;
            }
            buttonLayout.Add(button);
            // Stays hidden until UpdateView finds a non-empty btn_text.
            button.Hide();

            // Runs last, after every field has been assigned, because UpdateView and UpdateSize
            // use them without null checks.
            UpdateView(entity);
        }
        /// <summary>
        /// Reapplies sizes, paddings and point sizes only when PortraitMode differs from the cached
        /// currentPortraitMode, so repeated calls with an unchanged mode do nothing. Example:
        /// created in landscape (false equals false, nothing changes), then rotated to portrait:
        /// the cache becomes true, the 135-unit sizes are applied and the gradient is shown. A
        /// change in IsWideWindow alone does not trigger this path.
        /// </summary>
        private void UpdateSize()
        {
            if (currentPortraitMode != PortraitMode)
            {
                currentPortraitMode = PortraitMode;

                // Portrait takes priority over wide: the wide size is used only in landscape when
                // the window is wide.
                MyFluxView.UnitSize = currentPortraitMode ? totalSize_Portrait : CurrentState.IsWideWindow ? totalWideSize : totalSize;
                bgFrame.UnitSize = currentPortraitMode ? totalSize_Portrait : CurrentState.IsWideWindow ? totalWideSize : totalSize;
                bgLayout.UnitSize = currentPortraitMode ? totalSize_Portrait : CurrentState.IsWideWindow ? totalWideSize : totalSize;
                // Like in Create, this frame never takes the wide size, only the portrait or the
                // normal size.
                contentBGFrame.UnitSize = currentPortraitMode ? totalSize_Portrait : totalSize;
                bgImage.UnitSize = currentPortraitMode ? bgSize_Portrait : bgSize;
                textLayout.LayoutParam.Padding.Top = currentPortraitMode ? textTopPadding_Portrait : textTopPadding; // Applied design spec: Padding of the above
                title.UnitSize = currentPortraitMode ? titleSize_Portrait : titleSize;
                title.PointSize = currentPortraitMode ? titlePointSize_Portrait : titlePointSize;
                subtitle.UnitSize = currentPortraitMode ? subtitleSize_Portrait : subtitleSize;
                subtitle.PointSize = currentPortraitMode ? subtitlePointSize_Portrait : subtitlePointSize;

                bottomGradient.UnitSize = currentPortraitMode ? bottomGradientSize_Portrait : CurrentState.IsWideWindow ? bottomGradientWideSize : bottomGradientSize;
                bottomGradientLayout.LayoutParam.Padding.Top = currentPortraitMode ? bottomGradientTopPadding_Portrait : bottomGradientTopPadding; // Applied design spec: Padding of the above

                buttonLayout.LayoutParam.Padding.Bottom = currentPortraitMode ? buttonBottomPadding_Portrait : buttonBottomPadding;
                buttonLayout.LayoutParam.Padding.Right = currentPortraitMode ? buttonRightPadding_Portrait : buttonRightPadding;

                // Inner layouts are recalculated before bgFrame, so the outer layout uses the new
                // child sizes and paddings.
                buttonLayout.UpdateLayout();
                textLayout.UpdateLayout();
                bgFrame.UpdateLayout();

                if (currentPortraitMode)
                {
                    bottomGradientLayout.Show();
                }
                else
                {
                    bottomGradientLayout.Hide();
                }
            }
        }
        /// <summary>
        /// Disposes the leaf views and inner layouts first and bgFrame, which contains them, last,
        /// then lets the base class finish teardown.
        /// </summary>
        public override void Destroy()
        {
            FSLogger.DebugC("Destroy " + ClassID + " - " + InstanceID);

            EraseUtil.DisposeAndErase(ref button);
            EraseUtil.DisposeAndErase(ref buttonLayout);
            EraseUtil.DisposeAndErase(ref bottomGradientLayout);
            EraseUtil.DisposeAndErase(ref bottomGradient);

            EraseUtil.DisposeAndErase(ref title);
            EraseUtil.DisposeAndErase(ref subtitle);

            EraseUtil.DisposeAndErase(ref textLayout);
            EraseUtil.DisposeAndErase(ref contentBGFrame);
            EraseUtil.DisposeAndErase(ref bgImage);
            EraseUtil.DisposeAndErase(ref bgImageLayout);
            EraseUtil.DisposeAndErase(ref bgLayout);

            EraseUtil.DisposeAndErase(ref bgFrame);

            base.Destroy();
        }

        /// <summary>
        /// Focus goes to the button even when it is hidden; UpdateView sets Focusable to false in
        /// that case.
        /// </summary>
        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused " + ClassID + " - " + InstanceID);

            base.OnFocused(notifyEvent);
            button.SetFocus();
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused " + ClassID + " - " + InstanceID);

            base.OnUnfocused(selected, notifyEvent);
            button.KillFocus();
        }

        public override void Update(Entity entity)
        {
            FSLogger.DebugC("Update " + ClassID + " - " + InstanceID);

            base.Update(entity);
            UpdateView(entity);
        }

        /// <summary>
        /// Refreshes the banner from an entity. The order matters: sizes first, then image paths,
        /// then UpdateResource (which reads those paths), then the button and texts, and finally
        /// the RTL anchoring and layout of bgFrame.
        /// </summary>
        private void UpdateView(Entity entity)
        {
            UIData uiData = GetUIData(entity);

            // Runs before the texts are set, so the title and subtitle are laid out with the
            // current portrait or landscape sizes.
            UpdateSize();
            NoScale = true;
            // Resolves the focused and unfocused icons to local paths; only the default path is
            // stored for use as the background.
            rmInstance.GetLocalPath(entity,
                uiData.focused_bg_icon,
                uiData.unfocused_bg_icon,
                out string defaultImagePath,
                out string altImagePath);

            imagePath = defaultImagePath;

            HomeExtension ext = GetHomeExtension(uiData);
            // A non-blank wide_bg_icon gets its own local path; otherwise the wide window shows
            // the same image as the normal one. Example: with no extension, ext is null and
            // wideImagePath equals defaultImagePath.
            if (!string.IsNullOrWhiteSpace(ext?.wide_bg_icon))
            {
                rmInstance.GetLocalPath(entity, ext?.wide_bg_icon, out wideImagePath);
            }
            else
            {
                wideImagePath = defaultImagePath;
            }
            FSLogger.DebugC($"[{ defaultImagePath }]");
            FSLogger.DebugC($"[{ wideImagePath }]");

            // Called only after imagePath and wideImagePath are both set, because it selects
            // between them.
            UpdateResource();

            {
                // The button is shown only when the extension exists and btn_text is non-empty.
                // Because this check uses IsNullOrEmpty rather than IsNullOrWhiteSpace, a btn_text
                // of " " still shows a button with blank text.
                needShowButton = !(ext == null || string.IsNullOrEmpty(ext.btn_text));
                if (needShowButton)
                {
                    // The plugin accepts focus only while it has a visible button to give that
                    // focus to.
                    Focusable = true;
                    button.Text = ext.btn_text;

                    button.Show();
                    // Matches the button's focus to the current focus state, because Update can
                    // run while the plugin is already focused.
                    if (Focused)
                    {
                        button.SetFocus();
                    }
                    else
                    {
                        button.KillFocus();
                    }
                }
                else
                {
                    Focusable = false;
                    button.Hide();
                }

                title.Text = uiData.title;
                // Blank or whitespace titles are hidden rather than shown as empty space; the
                // subtitle below follows the same rule.
                if (string.IsNullOrWhiteSpace(title.Text))
                {
                    title.Hide();
                }
                else
                {
                    title.Show();
                }
                title.UpdateLayout();

                subtitle.Text = uiData.subtitle;
                if (string.IsNullOrWhiteSpace(subtitle.Text))
                {
                    subtitle.Hide();
                }
                else
                {
                    subtitle.Show();
                }
                subtitle.UpdateLayout();
                buttonLayout.UpdateLayout();
            }
            // In right-to-left UI the banner is anchored at the top-right corner of its parent,
            // and otherwise at the top-left.
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                bgFrame.PivotPoint = PivotPoint.TopRight;
                bgFrame.ParentOrigin = ParentOrigin.TopRight;
            }
            else
            {
                bgFrame.PivotPoint = PivotPoint.TopLeft;
                bgFrame.ParentOrigin = ParentOrigin.TopLeft;
            }
            bgFrame.UpdateLayout();
        }

        /// <summary>
        /// Puts the image URLs in line with the current state. A dummy instance clears both images;
        /// any other instance shows the wide or normal background, depending on IsWideWindow,
        /// together with the fixed gradient image. Each URL is assigned only when it differs from
        /// the current value, so an unchanged image is not set again.
        /// </summary>
        internal override void UpdateResource()
        {
            base.UpdateResource();

            if (isDummy)
            {
                if (bgImage.ResourceUrl != null)
                {
                    bgImage.ResourceUrl = null;
                }

                if (bottomGradient.ResourceUrl != null)
                {
                    bottomGradient.ResourceUrl = null;
                }
            }
            else
            {
                var imgPath = CurrentState.IsWideWindow ? wideImagePath : imagePath;
                if (bgImage.ResourceUrl != imgPath)
                {
                    bgImage.ResourceUrl = imgPath;
                }

                if (bottomGradient.ResourceUrl != VPGUIDef.TOPBANNER_BOTTOM_GRADIENT)
                {
                    bottomGradient.ResourceUrl = VPGUIDef.TOPBANNER_BOTTOM_GRADIENT;
                }
            }
        }

        /// <summary>
        /// Returns the view's current size as set by Create or UpdateSize, so it follows portrait
        /// and wide-window changes.
        /// </summary>
        public override UnitSize UnfocusedUnitSize() => MyFluxView.UnitSize;

        /// <summary>
        /// Returns the DOXYGEN text, which lists the required and extension items this plugin
        /// reads.
        /// </summary>
        public override string Doxygen() => DOXYGEN;
    }
}
