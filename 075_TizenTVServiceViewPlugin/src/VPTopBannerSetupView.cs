/*
 * Builds and refreshes a top-banner setup preview tile: a background image with a bottom gradient
 * overlay, a column of guide, title, subtitle and description text, and an optional right-aligned
 * button. Create builds the nested layout tree once, with CreateParts adding the text boxes and
 * button, and then calls UpdateView, which Update also calls for each new entity. UpdateView
 * resizes for portrait mode, resolves the image paths, sets the texts, shows or hides the button
 * and anchors the frame for the text direction. UpdateResource then applies the chosen image, and
 * Destroy disposes the parts before their containing layouts.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.UIFW.UIConfig;
using static Tizen.TV.Service.ViewPlugin.VPGUIDef;

namespace Tizen.TV.Service.ViewPlugin
{
    using MyLayout = Tizen.TV.FLUX.Component.Layout;
    /// <summary>
    /// This ViewPlugin is used to display preview for setup(ex: SmartThings setup).
    /// @Required Item : unfocused_bg_icon, title, subtitle
    /// @Extension : btn_text
    /// </summary>
    internal class VPTopBannerSetupView : VPViewBase
    {
        /// <summary>
        /// Class identifier that Alloc passes to the constructor as classId.
        /// </summary>
        public static readonly string CLASS_ID = "TopBannerSetupView";
        /// <summary>
        /// Returned unchanged by Doxygen().
        /// </summary>
        public static readonly string DOXYGEN = "This ViewPlugin is used to display preview for setup(ex: SmartThings setup).\n@Required Item : unfocused_bg_icon, title, subtitle\n@Extension : btn_text";

        /// <summary>
        /// View tree, outermost first: bgFrame holds bgImageLayout (background image), bgLayout
        /// (text and button content) and bottomGradientLayout; all are built in Create and disposed
        /// in Destroy.
        /// </summary>
        MyLayout bgFrame = null;
        MyLayout bgImageLayout = null;
        ImageBox bgImage = null;
        MyLayout bgLayout = null;
        MyLayout contentBGFrame = null;
        MyLayout contentBGLayout = null;

        MyLayout textLayout = null;
        MyLayout subtextLayout = null;
        MyLayout buttonLayout = null;
        TextBox guide = null;
        TextBox title = null;
        TextBox subtitle = null;
        TextBox description = null;
        MyLayout bottomGradientLayout = null;
        ImageBox bottomGradient = null;
        ButtonBasicText button = null;
        /// <summary>
        /// Last portrait state applied by UpdateSize. It starts false, matching the landscape sizes
        /// Create uses, so a view created in landscape skips the first resize.
        /// </summary>
        bool currentPortraitMode = false;

        /// <summary>
        /// Landscape sizes. The background image is 66 units tall while the view is 43, and the
        /// gradient starts 43 down and is 23 tall, so 43 + 23 = 66 and the gradient covers exactly
        /// the part of the image below the view. Wide variants widen 240 to 323 only for the outer
        /// containers and the gradient.
        /// </summary>
        readonly UnitSize totalWideSize = new UnitSize(323, 43);
        readonly UnitSize totalSize = new UnitSize(240, 43);
        readonly UnitSize bgSize = new UnitSize(240, 66);
        readonly UnitSize bottomGradientSize = new UnitSize(240, 23);
        readonly UnitSize bottomGradientWideSize = new UnitSize(323, 23);

        readonly UnitSize textLayoutSize = new UnitSize(240, 34);
        readonly UnitSize buttonLayoutSize = new UnitSize(240, 14);
        readonly UnitSize guideSize = new UnitSize(148, 4);
        readonly UnitSize titleSize = new UnitSize(148, 8);
        readonly UnitSize subtextLayoutSize = new UnitSize(240, 18);
        readonly UnitSize subtitleSize = new UnitSize(148, 6);
        readonly UnitSize descriptionSize = new UnitSize(148, 12);
        readonly UnitSize buttonSize = new UnitSize(43, 9);
        readonly int buttonRightPadding = 18;

        readonly int textTopPadding = 8;
        readonly int textLeftPadding = 27;
        readonly int bottomGradientTopPadding = 43;

        /// <summary>
        /// Portrait sizes: the view and background are both 135x37, and the gradient's top padding
        /// 14 plus its height 23 gives 37, so it ends at the bottom edge.
        /// </summary>
        readonly UnitSize totalSize_Portrait = new UnitSize(135, 37);
        readonly UnitSize bgSize_Portrait = new UnitSize(135, 37);
        readonly UnitSize bottomGradientSize_Portrait = new UnitSize(135, 23);

        readonly UnitSize textLayoutSize_Portrait = new UnitSize(135, 22);
        readonly UnitSize buttonLayoutSize_Portrait = new UnitSize(135, 18);
        readonly UnitSize guideSize_Portrait = new UnitSize(109, 4);
        readonly UnitSize titleSize_Portrait = new UnitSize(109, 7);
        readonly UnitSize subtextLayoutSize_Portrait = new UnitSize(135, 18);
        readonly UnitSize subtitleSize_Portrait = new UnitSize(109, 4);
        readonly UnitSize descriptionSize_Portrait = new UnitSize(73, 12);
        readonly int buttonRightPadding_Portrait = 2;

        readonly int textTopPadding_Portrait = 4;
        readonly int textLeftPadding_Portarit = 15;
        readonly int bottomGradientTopPadding_Portrait = 14;

        /// <summary>
        /// Set by UpdateView from the home extension's btn_text; it decides whether the button is
        /// shown and whether the plugin is focusable.
        /// </summary>
        private bool needShowButton = true;
        /// <summary>
        /// Local image paths resolved by UpdateView; UpdateResource picks wideImagePath in a wide
        /// window and imagePath otherwise.
        /// </summary>
        private string imagePath = null;
        private string wideImagePath = null;

        public VPTopBannerSetupView(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.DebugC("");
        }

        /// <summary>
        /// Factory that creates an instance under this class's identifier.
        /// </summary>
        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPTopBannerSetupView(parent, CLASS_ID, instanceId);
        }
        public override void Create(FluxView myView, CoBA.BPI.Entity entity)
        {
            FSLogger.DebugC("Create: %s1 - %s2", ClassID, InstanceID);
            base.Create(myView, entity);

            // The tree is built below in a fixed order: containers first, then CreateParts, which
            // fills containers that must already exist.
            UpdateByRotation = true;

            //Background
            myView.UnitSize = Page.CurrentState.IsWideWindow ? totalWideSize : totalSize;
            // Outer frame sized by the wide-window flag; its pivot point and parent origin are set
            // later in UpdateView according to the text direction.
            bgFrame = new MyLayout(LayoutTypes.FlexH)
            {
                UnitSize = Page.CurrentState.IsWideWindow ? totalWideSize : totalSize,
                PositionUsesPivotPoint = true
            };

            bgFrame.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgFrame.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bgFrame.LayoutParam.Align = Aligns.Center;
            myView.Add(bgFrame);

            bgImageLayout = new MyLayout(LayoutTypes.Absolute)
            {
                Name = "bgImageLayout"
            };
            bgImageLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgImageLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bgFrame.Add(bgImageLayout);

            bgImage = new ImageBox()
            {
                Name = "bgImage",
                UnitSize = bgSize,
            };
            bgImage.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgImageLayout.Add(bgImage);

            bgLayout = new MyLayout(LayoutTypes.Absolute)
            {
                UnitSize = Page.CurrentState.IsWideWindow ? totalWideSize : totalSize,
            };
            bgLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bgLayout.LayoutParam.Align = Aligns.Center;
            bgFrame.Add(bgLayout);

            // The content frame stays 240 wide even in a wide window, so the text and button keep
            // their width while the background spans 323.
            contentBGFrame = new MyLayout(LayoutTypes.FlexH)
            {
                UnitSize = totalSize
            };
            contentBGFrame.LayoutParam.Rearrange = RearrangeRules.ShownOnly;
            contentBGFrame.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bgLayout.Add(contentBGFrame);

            contentBGLayout = new MyLayout(LayoutTypes.Absolute)
            {
                UnitSize = totalSize
            };
            contentBGFrame.LayoutParam.Rearrange = RearrangeRules.ShownOnly;
            contentBGLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            contentBGLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            contentBGFrame.Add(contentBGLayout);

            //Subtitle
            textLayout = new MyLayout(LayoutTypes.FlexV)
            {
                UnitSize = textLayoutSize
            };
            textLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            // Text column is inset 27 units from the left and 8 from the top, with a 2-unit gap
            // between rows.
            textLayout.LayoutParam.Padding.Top = textTopPadding;
            textLayout.LayoutParam.Padding.Left = textLeftPadding;
            textLayout.LayoutParam.ItemGap = 2;
            contentBGLayout.Add(textLayout);
            textLayout.UpdateLayout();

            // Created here but attached to textLayout in CreateParts after the title, so the
            // column reads guide, title, then the subtitle and description block.
            subtextLayout = new MyLayout(LayoutTypes.FlexV)
            {
                UnitSize = subtextLayoutSize
            };
            subtextLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            subtextLayout.LayoutParam.ItemGap = 0;
            subtextLayout.UpdateLayout();

            //Button
            buttonLayout = new MyLayout(LayoutTypes.Absolute)
            {
                UnitSize = buttonLayoutSize
            };
            buttonLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            // The button sits at the right-center of its row, 18 units from the right edge in
            // landscape.
            buttonLayout.LayoutParam.Padding.Right = buttonRightPadding;
            buttonLayout.LayoutParam.Padding.Top = 1;
            buttonLayout.LayoutParam.Align = Aligns.RightCenter;
            contentBGLayout.Add(buttonLayout);

            // Must run after textLayout, subtextLayout and buttonLayout exist, since CreateParts
            // adds its controls to them.
            CreateParts();

            // Added to bgFrame after bgLayout, with top padding equal to the landscape view height
            // so the gradient begins where the view's height ends.
            bottomGradientLayout = new MyLayout(LayoutTypes.Absolute)
            {
                Name = "bottomGradientLayout",
                UnitSize = Page.CurrentState.IsWideWindow ? totalWideSize : totalSize
            };
            bottomGradientLayout.LayoutParam.Padding.Top = bottomGradientTopPadding;
            bottomGradientLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bottomGradientLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgFrame.Add(bottomGradientLayout);

            bottomGradient = new ImageBox()
            {
                UnitSize = Page.CurrentState.IsWideWindow ? bottomGradientWideSize : bottomGradientSize
            };
            // The gradient is decorative, so touch and tap input on it are turned off.
            bottomGradient.InputEnabler["Touch"] = false;
            bottomGradient.InputEnabler["Tap"] = false;
            bottomGradient.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bottomGradientLayout.Add(bottomGradient);
            bottomGradientLayout.UpdateLayout();

            // The first UpdateView applies portrait sizing, images, texts and button state to the
            // freshly built tree.
            UpdateView(entity);
        }

        /// <summary>
        /// Creates the guide, title, subtitle, description and button with their theme colors,
        /// weights and point sizes. Input is turned off on each control, and the layouts are
        /// rearranged at the end.
        /// </summary>
        void CreateParts()
        {
            guide = new TextBox("C_TextBoxSingleLine_01")
            {
                UnitSize = guideSize,
                ThemeTextColorChip = "CC_Point180",
                TextWeight = "QuavilorOneUI_500",
                PointSize = Constant.T20,
                HorizontalAlign = HorizontalAlignment.Begin,
            };

            guide.InputEnabler["Touch"] = false;
            guide.InputEnabler["Tap"] = false;
            textLayout.Add(guide);

            title = new TextBox("C_TextBoxSingleLine_01")
            {
                UnitSize = titleSize,
                ThemeTextColorChip = "CC_Basic1100",
                TextWeight = "QuavilorOneUI_700",
                PointSize = Constant.T44,
                HorizontalAlign = HorizontalAlignment.Begin
            };
            title.InputEnabler["Touch"] = false;
            title.InputEnabler["Tap"] = false;
            textLayout.Add(title);

            // Adding subtextLayout here, between the title and the subtitle, places the subtitle
            // and description below the title in the vertical column.
            textLayout.Add(subtextLayout);

            subtitle = new TextBox("C_TextBoxSingleLine_01")
            {
                UnitSize = subtitleSize,
                ThemeTextColorChip = "CC_Basic180",
                TextWeight = "QuavilorOneUI_500",
                PointSize = Constant.T28,
                HorizontalAlign = HorizontalAlignment.Begin,
            };
            subtitle.InputEnabler["Touch"] = false;
            subtitle.InputEnabler["Tap"] = false;
            subtextLayout.Add(subtitle);

            // Multi-line box aligned to the top, filled from the entity's subtitle2 in UpdateView.
            description = new TextBox("C_TextBoxMultiLine_01")
            {
                UnitSize = descriptionSize,
                ThemeTextColorChip = "CC_Basic180",
                TextWeight = "QuavilorOneUI_500",
                PointSize = Constant.T28,
                HorizontalAlign = HorizontalAlignment.Begin,
                VerticalAlign = VerticalAlignment.Top
            };
            description.InputEnabler["Touch"] = false;
            description.InputEnabler["Tap"] = false;
            subtextLayout.Add(description);

            // Minimum and maximum sizes match the preferred 43x9, so the label text cannot grow or
            // shrink the button.
            button = new ButtonBasicText("C_ButtonBasicText_01", null)
            {
                Name = "button",
                UnitSize = buttonSize,
                MinimumUnitSize = buttonSize,
                MaximumUnitSize = buttonSize
            };
            button.InputEnabler["Touch"] = false;
            button.InputEnabler["Tap"] = false;
            // The label option is set only when the button exposes a Label element that is a
            // TextBox.
            if (button.GetElement("Label") is TextBox textBox)
            {
                textBox.OverflowOption = 4;
            }
            buttonLayout.Add(button);

            contentBGLayout.UpdateLayout();
        }

        /// <summary>
        /// Disposes the controls made in CreateParts. Destroy calls it before disposing the layouts
        /// that hold them.
        /// </summary>
        void DestroyParts()
        {
            EraseUtil.DisposeAndErase(ref button);
            EraseUtil.DisposeAndErase(ref subtitle);
            EraseUtil.DisposeAndErase(ref title);
            EraseUtil.DisposeAndErase(ref guide);
            EraseUtil.DisposeAndErase(ref description);
        }

        /// <summary>
        /// Tears down children before parents: the parts, then the inner layouts, then the outer
        /// frames, and base.Destroy last.
        /// </summary>
        public override void Destroy()
        {
            FSLogger.DebugC("Destroy %s1 - %s2", ClassID, InstanceID);
            DestroyParts();

            EraseUtil.DisposeAndErase(ref textLayout);
            EraseUtil.DisposeAndErase(ref subtextLayout);
            EraseUtil.DisposeAndErase(ref buttonLayout);
            EraseUtil.DisposeAndErase(ref bottomGradient);
            EraseUtil.DisposeAndErase(ref bottomGradientLayout);
            EraseUtil.DisposeAndErase(ref contentBGLayout);
            EraseUtil.DisposeAndErase(ref contentBGFrame);
            EraseUtil.DisposeAndErase(ref bgImage);
            EraseUtil.DisposeAndErase(ref bgImageLayout);
            EraseUtil.DisposeAndErase(ref bgLayout);
            EraseUtil.DisposeAndErase(ref bgFrame);
            base.Destroy();
        }

        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused %s1 - %s2", ClassID, InstanceID);
            base.OnFocused(notifyEvent);
            // Focus on the plugin is passed on to the button. This requires Create to have run,
            // since the button is built there.
            button.SetFocus();
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused %s1 - %s2", ClassID, InstanceID);

            base.OnUnfocused(selected, notifyEvent);
            // Releases button focus after the base unfocus handling, mirroring OnFocused.
            button.KillFocus();
        }

        public override void Update(CoBA.BPI.Entity entity)
        {
            FSLogger.DebugC("Update %s1 - %s2", ClassID, InstanceID);
            base.Update(entity);
            UpdateView(entity);
        }

        /// <summary>
        /// Reapplies every size, padding and font size only when PortraitMode differs from the last
        /// applied state. The wide-window choice is read here only as part of such a change.
        /// Example: switching to portrait sets the view to 135x37, the gradient padding to 14 and
        /// the title font to T32.
        /// </summary>
        void UpdateSize()
        {
            if (currentPortraitMode != PortraitMode)
            {
                FSLogger.DebugC("");
                currentPortraitMode = PortraitMode;

                MyFluxView.UnitSize = currentPortraitMode ? totalSize_Portrait : (Page.CurrentState.IsWideWindow ? totalWideSize : totalSize);
                bgFrame.UnitSize = currentPortraitMode ? totalSize_Portrait : (Page.CurrentState.IsWideWindow ? totalWideSize : totalSize);
                bgLayout.UnitSize = currentPortraitMode ? totalSize_Portrait : (Page.CurrentState.IsWideWindow ? totalWideSize : totalSize);
                contentBGFrame.UnitSize = currentPortraitMode ? totalSize_Portrait : totalSize;
                bgImage.UnitSize = currentPortraitMode ? bgSize_Portrait : bgSize;
                buttonLayout.UnitSize = currentPortraitMode ? buttonLayoutSize_Portrait : buttonLayoutSize;
                guide.UnitSize = currentPortraitMode ? guideSize_Portrait : guideSize;
                title.UnitSize = currentPortraitMode ? titleSize_Portrait : titleSize;
                subtitle.UnitSize = currentPortraitMode ? subtitleSize_Portrait : subtitleSize;
                description.UnitSize = currentPortraitMode ? descriptionSize_Portrait : descriptionSize;
                buttonLayout.LayoutParam.Padding.Right = currentPortraitMode ? buttonRightPadding_Portrait : buttonRightPadding;
                bottomGradient.UnitSize = currentPortraitMode ? bottomGradientSize_Portrait : (Page.CurrentState.IsWideWindow ? bottomGradientWideSize : bottomGradientSize);
                bottomGradientLayout.LayoutParam.Padding.Top = currentPortraitMode ? bottomGradientTopPadding_Portrait : bottomGradientTopPadding;
                // textLayout is relaid after its size and paddings change, so the new insets take
                // effect.
                textLayout.UnitSize = currentPortraitMode ? textLayoutSize_Portrait : textLayoutSize;
                textLayout.LayoutParam.Padding.Top = currentPortraitMode ? textTopPadding_Portrait : textTopPadding;
                textLayout.LayoutParam.Padding.Left = currentPortraitMode ? textLeftPadding_Portarit : textLeftPadding;
                textLayout.UpdateLayout();

                FSLogger.DebugC("bgImage.UnitSize : %d1, %d2", bgImage.UnitSizeWidth, bgImage.UnitSizeHeight);

                // Fonts shrink in portrait: the title goes from T44 to T32, and the guide,
                // subtitle and description drop to T16.
                guide.PointSize = currentPortraitMode ? Constant.T16 : Constant.T20;
                title.PointSize = currentPortraitMode ? Constant.T32 : Constant.T44;
                subtitle.PointSize = currentPortraitMode ? Constant.T16 : Constant.T28;
                description.PointSize = currentPortraitMode ? Constant.T16 : Constant.T28;
            }
        }

        /// <summary>
        /// Applies an entity to the view. It resizes first so the texts are laid out at the current
        /// size, then resolves the images, texts and button state, and finally anchors the frame
        /// for the text direction.
        /// </summary>
        void UpdateView(CoBA.BPI.Entity entity)
        {
            var uiData = GetUIData(entity);

            UpdateSize();

            NoScale = true;
            // Resolves local paths for the focused and unfocused background icons. When no wide
            // path is returned, the wide path falls back to the normal one.
            rmInstance.GetLocalPath(entity, uiData.focused_bg_icon, uiData.unfocused_bg_icon, out string normalImagePath, out string wideImagePath);
            imagePath = normalImagePath;
            this.wideImagePath = wideImagePath ?? normalImagePath;
            FSLogger.DebugC("[%s1]", normalImagePath);
            FSLogger.DebugC("[%s2]", wideImagePath);
            UpdateResource();

            title.Text = uiData.title;
            title.UpdateLayout();
            subtitle.Text = uiData.subtitle;
            subtitle.UpdateLayout();
            description.Text = uiData.subtitle2;
            description.UpdateLayout();

            var home_extension = GetHomeExtension(uiData);
            // If the home extension supplies a non-blank wide_bg_icon, its local path replaces the
            // wide image path. Otherwise a wide window shows the normal image.
            if (!string.IsNullOrWhiteSpace(home_extension?.wide_bg_icon))
            {
                // no need to use return value (exist file path)
                rmInstance.GetLocalPath(entity, home_extension?.wide_bg_icon, out this.wideImagePath);
            }
            else
            {
                this.wideImagePath = normalImagePath;
            }
            FSLogger.DebugC("[%s1]", imagePath);
            FSLogger.DebugC("[%s2]", this.wideImagePath);
            // Applies the final image paths after the wide path may have been replaced above.
            UpdateResource();

            // The button is shown only when a home extension exists and its btn_text is non-empty.
            // Without it the plugin is not focusable, and the button is hidden.
            needShowButton = home_extension != null && !String.IsNullOrEmpty(home_extension.btn_text);
            if (needShowButton)
            {
                Focusable = true;
                button.Text = home_extension.btn_text;
                button.Show();
                // Keeps the button's focus in step with the plugin's current focus, because text
                // updates can arrive while the plugin is already focused.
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

            // The guide text comes from the home extension and is null when there is none.
            guide.Text = home_extension?.guide_text;
            guide.UpdateLayout();

            contentBGLayout.UpdateLayout();

            // In right-to-left UI the frame is anchored to the parent's top-right corner, so the
            // layout starts from the right edge; otherwise it is anchored top-left.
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
        /// Updates the images.
        /// </summary>
        internal override void UpdateResource()
        {
            // For a dummy instance both image URLs are cleared. Otherwise the background follows
            // the wide-window flag, and the gradient uses the shared top-banner asset.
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
                // Each URL is assigned only when it differs from the current one, so repeated
                // calls with unchanged paths leave the image untouched.
                if (bgImage.ResourceUrl != (Page.CurrentState.IsWideWindow ? wideImagePath : imagePath))
                {
                    bgImage.ResourceUrl = Page.CurrentState.IsWideWindow ? wideImagePath : imagePath;
                }
                if (bottomGradient.ResourceUrl != TOPBANNER_BOTTOM_GRADIENT)
                {
                    bottomGradient.ResourceUrl = TOPBANNER_BOTTOM_GRADIENT;
                }
            }
        }

        /// <summary>
        /// Returns the same total size that UpdateSize applies: the portrait size, or else the wide
        /// or normal landscape size.
        /// </summary>
        public override UnitSize UnfocusedUnitSize()
        {
            return currentPortraitMode ? totalSize_Portrait : (Page.CurrentState.IsWideWindow ? totalWideSize : totalSize);
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }
    }
}
