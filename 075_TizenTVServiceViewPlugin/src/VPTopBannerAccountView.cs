/*
 * Builds a banner view plugin with a background image behind a text column (title and subtitle)
 * and a bottom row holding a button and a guide text. Create assembles the layout tree and
 * CreateParts fills it with widgets, then UpdateView reads the entity's UI JSON to set texts,
 * image paths and button visibility. UpdateSize switches sizes, paddings and font sizes between a
 * landscape set and a portrait set, and UpdateResource picks one of four background images by
 * wide-window state and UI direction. Create must run before Update or the focus handlers, which
 * use the fields it fills; Destroy disposes children before their containers.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using FSLogger = Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// This class shows the view of VPTopBannerAccountView.
    /// It is used to display a banner for launching smart things setup.
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    /// <feature> http://tizen.org/feature/screen.size.all </feature>
    internal class VPTopBannerAccountView : VPViewBase
    {
        /// <summary>
        /// Widget tree: bgFrame holds bgImageLayout (with bgImage) and bgLayout; bgLayout holds
        /// contentBGFrame, then contentBGLayout, which holds textLayout (title, subtitle) and
        /// bottomContentLayout, which holds buttonLayout (button) and guideLayout (guide).
        /// </summary>
        private Layout bgFrame = null;
        private Layout bgLayout = null;
        private Layout bgImageLayout = null;
        private ImageBox bgImage = null;
        private Layout contentBGFrame = null;
        private Layout contentBGLayout = null;
        private Layout bottomContentLayout = null;
        private Layout guideLayout = null;
        private Layout textLayout = null;
        private Layout buttonLayout = null;
        private TextBox guide = null;
        private TextBox title = null;
        private TextBox subtitle = null;
        private ButtonBasicText button = null;

        /// <summary>
        /// Last portrait state UpdateSize applied. It starts false to match the landscape sizes
        /// Create sets, so the first UpdateSize changes nothing unless PortraitMode is true.
        /// </summary>
        private bool currentPortraitMode = false;

        /// <summary>
        /// Field initializers run once per instance, so the window-ratio adjustment is taken at
        /// construction. The wide size keeps a fixed width of 323 and adjusts only the height,
        /// while totalSize adjusts both values.
        /// </summary>
        private readonly UnitSize totalWideSize = new UnitSize(323, WindowSizeUtil.GetWindowRatioAdjustedUnitsize(43, false));
        private readonly UnitSize bottomGradientWideSize = new UnitSize(323, WindowSizeUtil.GetWindowRatioAdjustedUnitsize(23, false));
        private readonly UnitSize totalSize = WindowSizeUtil.GetWindowRatioAdjustedUnitsize(240, 43);
        private readonly UnitSize bgSize = WindowSizeUtil.GetWindowRatioAdjustedUnitsize(240, 66);
        private readonly UnitSize bottomGradientSize = WindowSizeUtil.GetWindowRatioAdjustedUnitsize(240, 23);
        /// <summary>
        /// Landscape text column: title 16 + subtitle 12 + gap 2 + top padding 3 = 33 of the
        /// 35-unit textLayoutSize height.
        /// </summary>
        private readonly UnitSize textLayoutSize = new UnitSize(228, 35);
        private readonly UnitSize bottomLayoutSize = new UnitSize(240, 21);
        /// <summary>
        /// The bottom row splits its 240 width into buttonLayout 144 + guideLayout 96 = 240.
        /// </summary>
        private readonly UnitSize buttonLayoutSize = new UnitSize(144, 21);
        private readonly UnitSize guideLayoutSize = new UnitSize(96, 21);
        private readonly UnitSize guideSize = new UnitSize(62, 9);
        private readonly UnitSize titleSize = new UnitSize(132, 16);
        private readonly UnitSize subtitleSize = new UnitSize(132, 12);
        private readonly UnitSize buttonSize = new UnitSize(43, 9);
        private readonly int buttonTopPadding = 1;
        private readonly int guideTopPadding = 6;
        private readonly int leftPadding = 22;
        private readonly int textLayoutItemGap = 2;
        private readonly int textLayoutTopPadding = 3;

        /// <summary>
        /// Portrait set used by UpdateSize: text column 12 + 12 + gap 1 + top padding 1 = 26,
        /// matching textLayoutSize_Portrait, and the bottom row is buttonLayout 83 + guideLayout 48
        /// = 131 of 135.
        /// </summary>
        private readonly UnitSize totalSize_Portrait = new UnitSize(135, 37);
        private readonly UnitSize bgSize_Portrait = new UnitSize(135, 37);
        private readonly UnitSize bottomGradientSize_Portrait = new UnitSize(135, 23);
        private readonly UnitSize guideSize_Portrait = new UnitSize(48, 9);
        private readonly UnitSize textLayoutSize_Portrait = new UnitSize(135, 26);
        private readonly UnitSize bottomLayoutSize_Portrait = new UnitSize(135, 9);
        private readonly UnitSize buttonLayoutSize_Portrait = new UnitSize(83, 9);
        private readonly UnitSize guideLayoutSize_Portrait = new UnitSize(48, 9);
        private readonly UnitSize titleSize_Portrait = new UnitSize(66, 12);
        private readonly UnitSize subtitleSize_Portrait = new UnitSize(66, 12);
        private readonly int buttonTopPadding_Portrait = 0;
        private readonly int guideTopPadding_Portrait = 0;
        private readonly int leftPadding_Portrait = 15;
        private readonly int textLayoutItemGap_Portrait = 1;
        private readonly int textLayoutTopPadding_Portrait = 1;

        /// <summary>
        /// Filled by UpdateView. The three variant paths fall back to imagePath when their JSON
        /// value is blank, so GetImagePath returns the default image whenever a variant is missing.
        /// </summary>
        private string imagePath = null;
        private string wideImagePath = null;
        private string imagePath_RTL = null;
        private string wideImagePath_RTL = null;

        public static readonly string CLASS_ID = "TopBannerAccountView";
        /// <summary>
        /// Returned by Doxygen(); lists the JSON keys UpdateView reads as required and as extension
        /// items.
        /// </summary>
        public static readonly string DOXYGEN =
            "This ViewPlugin is used to display preview for setup(ex: SmartThings setup).\n" +
            "@Required Item : unfocused_bg_icon, title, subtitle\n" +
            "@Extension : btn_text";

        public VPTopBannerAccountView(ViewPluginBase parent, string classId, string instanceId)
            : base(parent, classId, instanceId)
        {
            FSLogger.DebugC();
        }

        /// <summary>
        /// Factory entry point; the class id passed to the constructor is always CLASS_ID, whatever
        /// the caller intends.
        /// </summary>
        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPTopBannerAccountView(parent, CLASS_ID, instanceId);
        }

        /// <summary>
        /// This method creates the view of VPTopBannerAccountView.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public override void Create(FluxView myView, Entity entity)
        {
            FSLogger.DebugC("Create: %s1 - %s2", ClassID, InstanceID);
            base.Create(myView, entity);

            UpdateByRotation = true;

            // The root size here picks only between wide and normal; the portrait size is applied
            // later by UpdateSize, called from UpdateView.
            myView.UnitSize = Page.CurrentState.IsWideWindow ? totalWideSize : totalSize;

            // bgFrame positions by its pivot point, so the PivotPoint and ParentOrigin that
            // UpdateView sets from the UI direction decide which edge it anchors to. The direction
            // handler added here is removed in Destroy.
            bgFrame = new Layout(LayoutTypes.Absolute) { UnitSize = Page.CurrentState.IsWideWindow ? totalWideSize : totalSize, PositionUsesPivotPoint = true };
            bgFrame.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgFrame.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bgFrame.LayoutParam.Align = Aligns.Center;
            bgFrame.UIDirectionChangedEvent += UIDirectionChangedEvent;
            myView.Add(bgFrame);

            // bgImageLayout and bgLayout are both children of the absolute bgFrame, so the image
            // and the content overlap instead of stacking.
            bgImageLayout = new Layout(LayoutTypes.Linear) { Name = "bgImageLayout" };
            bgImageLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgImageLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bgFrame.Add(bgImageLayout);
            
            // The image starts at bgSize (height 66 after adjustment), taller than totalSize's 43.
            // Only its width follows the parent.
            bgImage = new ImageBox()
            {
                Name = "bgImage",
                UnitSize = bgSize,
            };
            bgImage.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgImageLayout.Add(bgImage);
            
            bgLayout = new Layout(LayoutTypes.Linear) { UnitSize = Page.CurrentState.IsWideWindow ? totalWideSize : totalSize };
            bgLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bgLayout.LayoutParam.Align = Aligns.Center;
            bgFrame.Add(bgLayout);

            // The content frame uses totalSize even in a wide window, so the text and button keep
            // a 240-wide box while bgFrame and bgLayout take the 323-wide size.
            contentBGFrame = new Layout(LayoutTypes.Absolute) { UnitSize = totalSize };
            contentBGFrame.LayoutParam.Rearrange = RearrangeRules.ShownOnly;
            contentBGFrame.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bgLayout.Add(contentBGFrame);

            contentBGLayout = new Layout(LayoutTypes.Linear) { UnitSize = totalSize };
            contentBGLayout.LayoutParam.ItemGap = 0;
            contentBGLayout.LayoutParam.Rearrange = RearrangeRules.ShownOnly;
            contentBGLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            contentBGLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            contentBGFrame.Add(contentBGLayout);

            // Title and subtitle stack in this column. The top padding, left padding and item gap
            // set here are the landscape values that UpdateSize swaps for portrait.
            textLayout = new Layout(LayoutTypes.Linear) { Name = "textLayout", UnitSize = textLayoutSize };
            textLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            textLayout.LayoutParam.Padding.Top = textLayoutTopPadding;
            textLayout.LayoutParam.Padding.Left = leftPadding;
            textLayout.LayoutParam.ItemGap = textLayoutItemGap;
            contentBGLayout.Add(textLayout);

            textLayout.UpdateLayout();

            // The top padding of 1 is fixed and is not swapped in portrait mode.
            bottomContentLayout = new Layout(LayoutTypes.Linear) { Name = "bottomContentLayout", UnitSize = bottomLayoutSize };
            bottomContentLayout.LayoutParam.Padding.Top = 1;
            bottomContentLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bottomContentLayout.LayoutParam.ItemGap = 0;
            contentBGLayout.Add(bottomContentLayout);

            // Button cell on the left of the bottom row. It shares leftPadding with textLayout, so
            // the button lines up with the title's left edge.
            buttonLayout = new Layout(LayoutTypes.Linear) { Name = "buttonLayout", UnitSize = buttonLayoutSize };
            buttonLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            buttonLayout.LayoutParam.Padding.Left = leftPadding;
            buttonLayout.LayoutParam.Padding.Top = buttonTopPadding;
            buttonLayout.LayoutParam.Align = Aligns.LeftCenter;
            bottomContentLayout.Add(buttonLayout);
            
            // Guide cell, aligned right-center, on the right of the bottom row.
            guideLayout = new Layout(LayoutTypes.Linear) { Name = "guideLayout", UnitSize = guideLayoutSize };
            guideLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            guideLayout.LayoutParam.Padding.Top = guideTopPadding;
            guideLayout.LayoutParam.Align = Aligns.RightCenter;
            bottomContentLayout.Add(guideLayout);

            // CreateParts adds widgets into textLayout, buttonLayout and guideLayout, so those
            // must exist first. UpdateView comes last because it writes to the widgets.
            CreateParts();

            UpdateView(entity);
        }

        /// <summary>
        /// Refreshes only the background image, whose choice depends on UI direction. The pivot
        /// flip for RTL is applied only in UpdateView.
        /// </summary>
        private void UIDirectionChangedEvent(object sender, FluxView.DirectionChangedEventArgs e)
        {
            FSLogger.InfoC("UIDirectionChangedEvent");
            UpdateResource();
        }

        private void CreateParts()
        {
            // Input from Touch and Tap is switched off on each part created here. The guide starts
            // left-aligned; UpdateView recenters it when it fits on one line.
            guide = new TextBox("C_TextBoxMultiLine_01") {
                UnitSize = guideSize,
                ThemeTextColorChip = "CC_Basic180",
                TextWeight = "QuavilorOneUI_400",
                PointSize = Constant.T12,
                HorizontalAlign = Tizen.NUI.HorizontalAlignment.Begin,
                VerticalAlign = Tizen.NUI.VerticalAlignment.Top
            };
            guide.InputEnabler["Touch"] = false;
            guide.InputEnabler["Tap"] = false;
            guideLayout.Add(guide);

            // Title and subtitle start at the landscape font sizes T44 and T28; UpdateSize changes
            // them to T32 and T20 in portrait.
            title = new TextBox("C_TextBoxMultiLine_01")
            {
                UnitSize = titleSize,
                ThemeTextColorChip = "CC_Basic1100",
                TextWeight = "QuavilorOneUI_700",
                PointSize = Constant.T44,
                OverflowOption = 6,
                HorizontalAlign = Tizen.NUI.HorizontalAlignment.Begin,
                VerticalAlign = Tizen.NUI.VerticalAlignment.Bottom
            };
            title.InputEnabler["Touch"] = false;
            title.InputEnabler["Tap"] = false;
            textLayout.Add(title);

            subtitle = new TextBox("C_TextBoxMultiLine_01")
            {
                UnitSize = subtitleSize,
                ThemeTextColorChip = "CC_Basic180",
                TextWeight = "QuavilorOneUI_500",
                PointSize = Constant.T28,
                OverflowOption = 6,
                HorizontalAlign = Tizen.NUI.HorizontalAlignment.Begin,
                VerticalAlign = Tizen.NUI.VerticalAlignment.Top,
            };
            subtitle.InputEnabler["Touch"] = false;
            subtitle.InputEnabler["Tap"] = false;
            textLayout.Add(subtitle);
            
            // Minimum, maximum and unit size are all buttonSize, so the button stays at 43x9
            // whatever its text.
            button = new ButtonBasicText("C_ButtonBasicText_01", null)
            {
                Name = "button",
                UnitSize = buttonSize,
                MinimumUnitSize = buttonSize,
                MaximumUnitSize = buttonSize
            };
            button.InputEnabler["Touch"] = false;
            button.InputEnabler["Tap"] = false;
            
            // The button's inner label is looked up by element name. If it is missing or not a
            // TextBox, its overflow setting is left as the style gives it.
            TextBox label = button.GetElement("Label") as TextBox;
            if(label != null)
            {
                label.OverflowOption = 4;
            }
            buttonLayout.Add(button);
            
            // Relays out the content column once all parts are in place.
            contentBGLayout.UpdateLayout();
        }

        /// <summary>
        /// Disposes only the leaf widgets; Destroy calls this before disposing the layouts that
        /// contain them.
        /// </summary>
        private void DestroyParts()
        {
            EraseUtil.DisposeAndErase(ref button);
            EraseUtil.DisposeAndErase(ref subtitle);
            EraseUtil.DisposeAndErase(ref title);
            EraseUtil.DisposeAndErase(ref guide);
        }

        /// <summary>
        /// Tears down in reverse order of building: widgets, then inner layouts, then bgFrame. The
        /// direction handler is detached before bgFrame is disposed, and base.Destroy runs last.
        /// </summary>
        public override void Destroy()
        {
            FSLogger.DebugC("Destroy %s1 - %s2", ClassID, InstanceID);
            DestroyParts();

            EraseUtil.DisposeAndErase(ref textLayout);
            EraseUtil.DisposeAndErase(ref buttonLayout);
            EraseUtil.DisposeAndErase(ref buttonLayout);
            EraseUtil.DisposeAndErase(ref guideLayout);
            EraseUtil.DisposeAndErase(ref bottomContentLayout);
            EraseUtil.DisposeAndErase(ref contentBGLayout);
            EraseUtil.DisposeAndErase(ref contentBGFrame);
            EraseUtil.DisposeAndErase(ref bgImage);
            EraseUtil.DisposeAndErase(ref bgImageLayout);
            EraseUtil.DisposeAndErase(ref bgLayout);
            if (bgFrame != null)
            {
                bgFrame.UIDirectionChangedEvent -= UIDirectionChangedEvent;
            }
            EraseUtil.DisposeAndErase(ref bgFrame);

            base.Destroy();
        }

        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused %s1 - %s2", ClassID, InstanceID);

            // After the base class handles focus, focus is passed on to the button, which needs
            // Create to have run.
            base.OnFocused(notifyEvent);
            button.SetFocus();
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused %s1 - %s2", ClassID, InstanceID);

            // Mirrors OnFocused: base first, then the button loses focus.
            base.OnUnfocused(selected, notifyEvent);
            button.KillFocus();
        }

        /// <summary>
        /// This method updates the view of VPTopBannerAccountView.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public override void Update(Entity entity)
        {
            FSLogger.DebugC("Update %s1 - %s2", ClassID, InstanceID);
            // Base update first, then UpdateView re-parses the entity's JSON and refreshes sizes,
            // texts and images.
            base.Update(entity);
            UpdateView(entity);
        }

        /// <summary>
        /// Acts only when PortraitMode differs from the last applied state. Example: PortraitMode
        /// becomes true, so the root becomes 135x37, the left padding goes from 22 to 15 and the
        /// title font from T44 to T32. The wide-or-normal choice is also evaluated only inside this
        /// branch.
        /// </summary>
        private void UpdateSize()
        {
            if (currentPortraitMode != PortraitMode)
            {
                currentPortraitMode = PortraitMode;

                MyFluxView.UnitSize = currentPortraitMode ? totalSize_Portrait : (Page.CurrentState.IsWideWindow ? totalWideSize : totalSize);

                bgFrame.UnitSize = currentPortraitMode ? totalSize_Portrait : (Page.CurrentState.IsWideWindow ? totalWideSize : totalSize);
                bgLayout.UnitSize = currentPortraitMode ? totalSize_Portrait : (Page.CurrentState.IsWideWindow ? totalWideSize : totalSize);
                bgImage.UnitSize = currentPortraitMode ? bgSize_Portrait : bgSize;

                // In landscape the content boxes use totalSize regardless of wide-window state, as
                // in Create.
                contentBGFrame.UnitSize = currentPortraitMode ? totalSize_Portrait : totalSize;
                contentBGLayout.UnitSize = currentPortraitMode ? totalSize_Portrait : totalSize;

                bottomContentLayout.UnitSize = currentPortraitMode ? bottomLayoutSize_Portrait : bottomLayoutSize;

                textLayout.UnitSize = currentPortraitMode ? textLayoutSize_Portrait : textLayoutSize;
                textLayout.LayoutParam.Padding.Top = currentPortraitMode ? textLayoutTopPadding_Portrait : textLayoutTopPadding;
                textLayout.LayoutParam.Padding.Left = currentPortraitMode ? leftPadding_Portrait : leftPadding;
                textLayout.LayoutParam.ItemGap = currentPortraitMode ? textLayoutItemGap_Portrait : textLayoutItemGap;

                title.UnitSize = currentPortraitMode ? titleSize_Portrait : titleSize;
                title.PointSize = currentPortraitMode ? Constant.T32 : Constant.T44;
                subtitle.UnitSize = currentPortraitMode ? subtitleSize_Portrait : subtitleSize;
                subtitle.PointSize = currentPortraitMode ? Constant.T20 : Constant.T28;

                // Each sub-layout is relaid right after its own values change, and contentBGLayout
                // is relaid last so it sees its children's new sizes.
                textLayout.UpdateLayout();

                buttonLayout.UnitSize = currentPortraitMode ? buttonLayoutSize_Portrait : buttonLayoutSize;
                buttonLayout.LayoutParam.Padding.Left = currentPortraitMode ? leftPadding_Portrait : leftPadding;
                buttonLayout.LayoutParam.Padding.Top = currentPortraitMode ? buttonTopPadding_Portrait : buttonTopPadding;
                buttonLayout.UpdateLayout();

                guideLayout.UnitSize = currentPortraitMode ? guideLayoutSize_Portrait : guideLayoutSize;
                guideLayout.LayoutParam.Padding.Top = currentPortraitMode ? guideTopPadding_Portrait : guideTopPadding;
                guide.UnitSize = currentPortraitMode ? guideSize_Portrait : guideSize;
                guideLayout.UpdateLayout();

                contentBGLayout.UpdateLayout();
            }
        }

        /// <summary>
        /// Order: sizes, then texts, then image paths, then the background, the button and the
        /// guide. Last come the direction-based anchoring and a relayout.
        /// </summary>
        private void UpdateView(Entity entity)
        {
            UpdateSize();

            this.NoScale = true;

            // The map is parsed from the current element's UI JSON and disposed at the end of this
            // method.
            JsonMap jmap = new JsonMap();
            jmap.Parse(entity.CurrentElement.UIJson);
            
            title.Text = jmap.GetValueStr(jmap.GetNode("title"));
            title.UpdateLayout();
            subtitle.Text = jmap.GetValueStr(jmap.GetNode("subtitle"));
            subtitle.UpdateLayout();

            // Passes both the focused and unfocused icon values. Only the first out value is kept,
            // as imagePath; the second is discarded.
            rmInstance.GetLocalPath(entity,
                             jmap.GetValueStr(jmap.GetNode("focused_bg_icon")),
                             jmap.GetValueStr(jmap.GetNode("unfocused_bg_icon")),
                             out imagePath,
                             out _);

            // These calls must follow the one above, because the helper falls back to imagePath
            // when an extension value is blank.
            GetLocalPath(entity, out wideImagePath, jmap.GetValueStr(jmap.GetNode("extension.wide_bg_icon")));
            GetLocalPath(entity, out wideImagePath_RTL, jmap.GetValueStr(jmap.GetNode("extension.rtl_wide_bg_icon")));
            GetLocalPath(entity, out imagePath_RTL, jmap.GetValueStr(jmap.GetNode("extension.rtl_focused_bg_icon")));

            FSLogger.DebugC("[%s1]", imagePath);

            // Runs once all four paths are set, so GetImagePath sees this update's values.
            UpdateResource();

            // The button is optional. With btn_text present the view becomes focusable and the
            // button's focus follows the view's; with it empty or missing the view is not
            // focusable and the button is hidden.
            string btnText = jmap.GetValueStr(jmap.GetNode("extension.btn_text"));
            if(!string.IsNullOrEmpty(btnText))
            {
                Focusable = true;
                button.Text = btnText;
                button.Show();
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
            
            // The guide is centered only when its text takes exactly one line; two or more lines,
            // or none, keep it left-aligned.
            guide.Text = jmap.GetValueStr(jmap.GetNode("extension.guide_text"));
            FSLogger.InfoC("guide.Text : %s1", guide.Text);
            guide.HorizontalAlign = guide.LineCount == 1 ? Tizen.NUI.HorizontalAlignment.Center : Tizen.NUI.HorizontalAlignment.Begin;
            guide.UpdateLayout();

            contentBGLayout.UpdateLayout();
            // In RTL, bgFrame anchors at its top-right corner to the parent's top-right, so the
            // banner grows from the right edge; otherwise it anchors top-left.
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

            jmap.Dispose();
        }

        /// <summary>
        /// Resolves a JSON image value through rmInstance.GetLocalPath when it has visible
        /// characters; a null, empty or whitespace value yields the current imagePath instead.
        /// </summary>
        private void GetLocalPath(Entity entity, out string localBgIcon, string path)
        {
            if (!string.IsNullOrWhiteSpace(path))
            {
                rmInstance.GetLocalPath(entity, path, out localBgIcon);
            }
            else
            {
                localBgIcon = imagePath;
            }
        }

        /// <summary>
        /// Returns early before Create or after Destroy, when bgFrame is null. A dummy instance
        /// clears the image. Otherwise the URL is assigned only when it differs, so repeated calls
        /// with the same path leave the image untouched.
        /// </summary>
        internal override void UpdateResource()
        {
            base.UpdateResource();

            if (bgFrame == null) return;

            if(isDummy)
            {
                if(bgImage.ResourceUrl != null)
                {
                    bgImage.ResourceUrl = null;
                }
            }
            else
            {
                if (bgImage.ResourceUrl != GetImagePath())
                {
                    bgImage.ResourceUrl = GetImagePath();
                }
            }
            
        }

        /// <summary>
        /// Four cases: a wide window with LTR gives wideImagePath and with any other direction
        /// gives wideImagePath_RTL; a normal window gives imagePath or imagePath_RTL in the same
        /// way.
        /// </summary>
        private string GetImagePath()
        {
            if (Page.CurrentState.IsWideWindow)
            {
                return SystemProperty.Instance.UIDirection == UIDirection.LTR ? wideImagePath : wideImagePath_RTL;
            }
            else
            {
                return SystemProperty.Instance.UIDirection == UIDirection.LTR ? imagePath : imagePath_RTL;
            }
        }

        /// <summary>
        /// Repeats UpdateSize's choice for the root view: portrait size first, then wide or normal.
        /// </summary>
        public override UnitSize UnfocusedUnitSize()
        {
            return currentPortraitMode ? totalSize_Portrait : (Page.CurrentState.IsWideWindow ? totalWideSize : totalSize);
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }

        /// <summary>
        /// Property names match the extension keys UpdateView reads by path (btn_text, guide_text
        /// and the three icon variants).
        /// </summary>
        private class ButtonExtension
        {
            public string btn_text { get; set; }
            public string guide_text { get; set; }
            public string wide_bg_icon { get; set; }
            public string rtl_wide_bg_icon { get; set; }
            public string rtl_focused_bg_icon { get; set; }
        }
    }
}
