/*
 * Builds a background-and-title layer behind a list layer: a full-size frame holding a
 * right-aligned background image, a gradient image and a title/subtitle block, hidden until the
 * description is shown. CreateLayerView builds that tree and sizes it from the window width and
 * style data. SetLayerProperty then copies the focused tile element's title, subtitle and
 * background image (or a style colour chip) into it and resizes it when the orientation changes.
 * ShowDescription and HideDescription toggle the frame through ShowTitle and HideTitle, which fade
 * it in and slide layerBg down by listMovingUnitHeight, or slide it back to zero.
 */
using Tizen.NUI;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// List layer variant that draws a per-element background image and a title/subtitle block
    /// above the list, pushing the list down while they are visible.
    /// </summary>
    internal class DynamicNListLayerView : CommonNListLayerView
    {
        /// <summary>
        /// Returned by GetLayerType as this layer's type key.
        /// </summary>
        public static readonly string TYPE = "dynamiclist";
        private Layout dynamicTitleLayout = null;
        private Layout dynamicTitleDummyLayout = null;
        private Layout dynamicBGFrame = null;
        private Layout bgImageLayout = null;
        private Layout gradientLayout = null;
        private ImageBox gradientImagebox = null;
        private ImageBox bgImagebox = null;
        private TextBox title = null;
        private TextBox subtitle = null;

        /// <summary>
        /// True while dynamicBGFrame is shown; ShowTitle and HideTitle check it so repeated calls
        /// don't restart the animations.
        /// </summary>
        private bool titleVisible = false;
        private FluxAnimation showAnimation = null;
        private FluxAnimation positionAnimation = null;
        /// <summary>
        /// Orientation the current sizes were computed for. GetBGImageWidth reads this field rather
        /// than CurrentState, so it must be updated before widths are recomputed.
        /// </summary>
        private bool currentPortraitMode = false;
        private readonly int portraitCropSize = 48; // 960(OneUi goal Size) - 912(WidthUnit) = 48
        /// <summary>
        /// When true, HideDescription leaves the background frame visible and UpdateShowAttribute
        /// shows it at once.
        /// </summary>
        private bool bgAlwaysOn = false;

        /// <summary>
        /// How far layerBg slides down while the title shows. The initial value is overwritten in
        /// CreateLayerView; for example, TopPadding 10 and title height 5 give 19 + 10 - 5 = 24.
        /// </summary>
        private int listMovingUnitHeight = 29;
        private readonly int titleLayoutHeight = 19; // (16 + 24) * 0.5(한줄이 절반이므로) => 20으로 해야하지만 지정된 값보다 1픽셀 늘어나는 현상이 있어 1감소

        public DynamicNListLayerView(MultiLayerViewModel vm, Description description) : base(vm, description)
        {
            // Per-instance prefix for log messages; the serial tells instances apart.
            tag = "DynamicNList_" + this.Serial;
        }

        /// <summary>
        /// Factory used to create this layer type from a view model and description.
        /// </summary>
        public static LayerView Alloc(MultiLayerViewModel vm, Description description)
        {
            FSLogger.DebugC("Alloc");
            return new DynamicNListLayerView(vm, description);
        }

        protected override void CreateLayerView()
        {
            // The whole build runs inside a CheckTime scope labelled CreateLayerView, which ends
            // when the block exits.
            using (var limitTimer = new CheckTime("CreateLayerView"))
            {
                // The base runs first, before parentLayout and layerBg are used below.
                base.CreateLayerView();

                // Captured before GetBGImageWidth, which sizes from this field.
                currentPortraitMode = CurrentState.PortraitMode;
                this.GetBGImageWidth(out var bgImageLayoutWidth, out var gradientLayoutWidth);

                // Full-size frame that stacks the background, gradient and title layers over the
                // parent layout.
                dynamicBGFrame = new Layout(LayoutTypes.Frame)
                {
                    LayoutParam =
                    {
                        WidthResizePolicy = ResizePolicyTypes.FillToParent,
                        HeightResizePolicy = ResizePolicyTypes.FillToParent,
                        Padding = { Left = 0, Right = 0, Top = 0, Bottom = 0 },
                        ItemGap = 0,
                    }
                };
                parentLayout.Add(dynamicBGFrame);
                // Starts hidden to match titleVisible being false; ShowTitle reveals it.
                dynamicBGFrame.Hide();

                // Right-aligned so the image covers the area right of the folded sidebar; the left
                // padding is dropped when the style uses full content.
                bgImageLayout = new Layout(LayoutTypes.Linear)
                {
                    LayoutParam =
                    {
                        WidthResizePolicy = ResizePolicyTypes.FillToParent,
                        HeightResizePolicy = ResizePolicyTypes.FillToParent,
                        Padding = { Left = !StyleData.FullContent ? VPGUIConfig.SIDEBAR_FOLDED_WIDTH : 0 },
                        Align = Aligns.TopRight
                    },
                    UnitSizeWidth = bgImageLayoutWidth
                };
                dynamicBGFrame.Add(bgImageLayout);

                bgImagebox = new ImageBox
                {
                    LayoutParam =
                    {
                        WidthResizePolicy = ResizePolicyTypes.FillToParent,
                        HeightResizePolicy = ResizePolicyTypes.FillToParent
                    },
                    UnitSizeWidth = bgImageLayoutWidth
                };
                bgImageLayout.Add(bgImagebox);
                // Laid out now so the image box gets its width before the rest of the frame is
                // built.
                bgImageLayout.UpdateLayout();

                // Gradient layer, added after the background image layer, with its own width from
                // GetBGImageWidth.
                gradientLayout = new Layout(LayoutTypes.Linear)
                {
                    LayoutParam =
                    {
                        WidthResizePolicy = ResizePolicyTypes.FillToParent,
                        HeightResizePolicy = ResizePolicyTypes.FillToParent,
                        Padding = { Left = !StyleData.FullContent ? VPGUIConfig.SIDEBAR_FOLDED_WIDTH : 0 },
                        Align = Aligns.TopRight
                    },
                    UnitSizeWidth = gradientLayoutWidth
                };
                dynamicBGFrame.Add(gradientLayout);

                gradientImagebox = new ImageBox
                {
                    LayoutParam =
                    {
                        WidthResizePolicy = ResizePolicyTypes.FillToParent,
                        HeightResizePolicy = ResizePolicyTypes.FillToParent
                    },
                    UnitSizeWidth = gradientLayoutWidth
                };
                gradientLayout.Add(gradientImagebox);

                // Fills the frame and carries the title block; ShowAnimation fades this layout as
                // a whole.
                dynamicTitleDummyLayout = new Layout(LayoutTypes.Linear)
                {
                    LayoutParam =
                    {
                        WidthResizePolicy = ResizePolicyTypes.FillToParent,
                        HeightResizePolicy = ResizePolicyTypes.FillToParent,
                        Padding = { Right = 0, Top = 0, Bottom = 0 }
                    }
                };
                dynamicBGFrame.Add(dynamicTitleDummyLayout);

                // Title block indented to the list's left padding plus the sidebar when not full
                // content, so the text lines up with the list items.
                dynamicTitleLayout = new Layout(LayoutTypes.Linear)
                {
                    LayoutParam =
                    {
                        WidthResizePolicy = ResizePolicyTypes.FillToParent,
                        Padding =
                        {
                            Left = StyleData.ListLeftPadding + (!StyleData.FullContent ? VPGUIConfig.SIDEBAR_FOLDED_WIDTH : 0),
                            Top = StyleData.TopPadding,
                            Bottom = 0
                        },
                        ItemGap = 1
                    },
                    UnitSizeHeight = this.titleLayoutHeight + StyleData.TopPadding
                };
                // The block's height is titleLayoutHeight plus TopPadding, the same sum used for
                // listMovingUnitHeight below.
                dynamicTitleDummyLayout.Add(dynamicTitleLayout);

                // Placeholder text; UpdateProperty replaces it with the focused element's title.
                title = new TextBox("C_TextBoxSingleLine_01")
                {
                    Text = "Description Title",
                    PointSize = Constant.T44,
                    TextWeight = "QuavilorOneUI_700",
                    Name = "RowTitle",
                    ThemeTextColorChip = "CC_Basic1100",
                    HorizontalAlign = HorizontalAlignment.Begin,
                    VerticalAlign = VerticalAlignment.Center,
                    OverflowOption = 4,
                    UnitSize = new UnitSize(113,8)
                };
                dynamicTitleLayout.Add(title);

                // Placeholder body text; UpdateProperty replaces it with the element's subtitle.
                subtitle = new TextBox("C_TextBoxMultiLine_01")
                {
                    Text = "Dynamic Row Body Text Area Dynamic Row Body Text Area Dynamic Row Body Text Area Dynamic Row",
                    PointSize = Constant.T24,
                    TextWeight = "QuavilorOneUI_500",
                    Name = "BodyTitle",
                    ThemeTextColorChip = "CC_Basic1100",
                    HorizontalAlign = HorizontalAlignment.Begin,
                    VerticalAlign = VerticalAlignment.Center,
                    OverflowOption = 4,
                    UnitSize = new UnitSize(113,10)
                };
                dynamicTitleLayout.Add(subtitle);

                // The list moves by the title block height minus the height the base title already
                // takes, so the list clears the new block without double-counting.
                this.listMovingUnitHeight = this.titleLayoutHeight + StyleData.TopPadding - StyleData.TitleData.Height;

                // Needs listMovingUnitHeight from the line above, since GetBGHeight adds it in.
                dynamicBGFrame.UnitSizeHeight = GetBGHeight();
                dynamicBGFrame.UpdateLayout();
                layerBg.UpdateLayout();
            }
        }

        public override void SetLayerProperty(Tile parentTile)
        {
            FSLogger.DebugC($"{tag}.SetBackground data={TileUtils.Describe(this.vm.GetDataList())}");
            // Casting to object makes this a plain reference check that ignores any == overload on
            // Tile.
            if ((object)parentTile == null)
                return;

            base.SetLayerProperty(parentTile);
            UpdateProperty(parentTile);
            FSLogger.DebugC($"{tag}.SetBackground done");
        }

        /// <summary>
        /// Each value is compared before it is assigned, so unchanged text and images are not set
        /// again on every refresh.
        /// </summary>
        private void UpdateProperty(Tile parentTile)
        {
            if ((object)parentTile.CurrentElement == null)
                return;

            if (this.title.Text != parentTile.CurrentElement.Title)
            {
                this.title.Text = parentTile.CurrentElement.Title;
            }

            if (this.subtitle.Text != parentTile.CurrentElement.Subtitle)
            {
                this.subtitle.Text = parentTile.CurrentElement.Subtitle;
            }

            // A non-default style colour chip takes priority over the element's background image;
            // otherwise the focused background URL is used.
            if (!string.IsNullOrEmpty(StyleData.BGColorChip) && StyleData.BGColorChip != VPGUIConfig.DEFAULT_LAYER_COLORCHIP)
            {
                if (bgImagebox.ThemeBackgroundColorChip != StyleData.BGColorChip)
                {
                    // The old background is cleared before the chip is applied.
                    bgImagebox.ClearBackground();
                    bgImagebox.ThemeBackgroundColorChip = StyleData.BGColorChip;
                }
            }
            else if ((bgImagebox.ResourceUrl != parentTile.CurrentElement.FocusedBackground))
            {
                bgImagebox.ResourceUrl = parentTile.CurrentElement.FocusedBackground;
                gradientImagebox.ResourceUrl = VPGUIConfig.DYNAMIC_DIM_IMAGE;
                bgImagebox.ThemeBackgroundColorChip = null;
            }

            // Checked on every property update, since orientation can change between updates.
            UpdateRotationSize();
        }

        private void UpdateRotationSize()
        {
            // No work unless the orientation differs from the one last sized for.
            if (this.currentPortraitMode == CurrentState.PortraitMode)
            {
                return;
            }

            // Updated first so GetBGImageWidth below uses the new orientation.
            currentPortraitMode = CurrentState.PortraitMode;
            dynamicBGFrame.UnitSizeHeight = GetBGHeight();
            this.GetBGImageWidth(out var bgImageLayoutWidth, out var gradientLayoutWidth);
            bgImageLayout.UnitSizeWidth = bgImageLayoutWidth;
            gradientLayout.UnitSizeWidth = gradientLayoutWidth;

            bgImagebox.UnitSizeWidth = bgImageLayoutWidth;
            gradientImagebox.UnitSizeWidth = gradientLayoutWidth;

            // Frame, list background and parent are all relaid out so the new sizes reach every
            // level.
            dynamicBGFrame.UpdateLayout();
            layerBg.UpdateLayout();
            parentLayout?.UpdateLayout();
        }

        /// <summary>
        /// Landscape width is window width minus the folded sidebar, with a 144-wide gradient;
        /// portrait adds portraitCropSize and uses 100. With window width W and sidebar S, portrait
        /// gives W - S + 48.
        /// </summary>
        private void GetBGImageWidth(out int bgImageLayoutWidth, out int gradientLayoutWidth)
        {
            bgImageLayoutWidth = 0;
            gradientLayoutWidth = 0;

            var windowSize = VPGUIConfig.WINDOW_SIZE;
            if (currentPortraitMode)
            {
                bgImageLayoutWidth = windowSize.Width - VPGUIConfig.SIDEBAR_FOLDED_WIDTH + this.portraitCropSize;
                gradientLayoutWidth = 100;
            }
            else
            {
                bgImageLayoutWidth = windowSize.Width - VPGUIConfig.SIDEBAR_FOLDED_WIDTH;
                gradientLayoutWidth = 144;
            }
        }

        private int GetBGHeight()
        {
            // Frame height is the layer height plus the description, the list shift and the bottom
            // padding.
            return StyleData.LayerHeight + GetDescriptionSize() + listMovingUnitHeight + StyleData.BottomPadding;
        }

        /// <summary>
        /// morphing is true only when the remote-key input check passes; the returned height is the
        /// same in both cases.
        /// </summary>
        public override int GetMorphingHeight(out bool morphing)
        {
            if (Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                morphing = true;
            }
            else
            {
                morphing = false;
            }

            // The layer gap is added so the parent reserves room for the taller frame.
            return GetBGHeight() + GetLayerGap();
        }

        private void HideTitle()
        {
            if (titleVisible)
            {
                // Hidden at once, and the list is then animated back up to its rest position.
                dynamicBGFrame.Hide();
                titleVisible = false;
                ListPositionAnimation(false);
            }
        }

        private void ShowTitle()
        {
            // Skips the call if CreateLayerView has not built the title layout yet.
            if (dynamicTitleDummyLayout != null)
            {
                if (!titleVisible)
                {
                    dynamicBGFrame.Show();
                    // Matched to the parent's size, then lowered to the bottom so it draws behind
                    // the list.
                    dynamicBGFrame.UnitSize = parentLayout.UnitSize;
                    dynamicBGFrame.UpdateLayout();
                    dynamicBGFrame.LowerToBottom();
                    titleVisible = true;
                    ShowAnimation();
                    ListPositionAnimation(true);
                }
            }
        }

        /// <summary>
        /// No change unless the flag flips; both branches ask the parent to relayout.
        /// </summary>
        private void UpdateShowAttribute(bool alwaysOn)
        {
            if (bgAlwaysOn == alwaysOn)
            {
                return;
            }

            bgAlwaysOn = alwaysOn;
            if (bgAlwaysOn)
            {
                ShowTitle();
                descriptionLayout.Show();
                ParentUpdateLayout?.Invoke(true);
            }
            else
            {
                // When switched off while focused, the frame stays until HideDescription runs.
                if (Focused == false)
                {
                    HideTitle();
                }
                ParentUpdateLayout?.Invoke(true);
            }
        }

        protected override void HideDescription(bool withAni = true)
        {
            // With bgAlwaysOn the background stays up even when the description hides.
            if (bgAlwaysOn == false)
            {
                HideTitle();
            }

            base.HideDescription(withAni);
        }

        protected override void ShowDescription(bool withAni = true)
        {
            // The background is shown before the base description so both appear together.
            ShowTitle();
            base.ShowDescription(withAni);
        }

        /// <summary>
        /// One animation object is reused; Stop and Clear drop any earlier targets before new ones
        /// are added.
        /// </summary>
        private void ShowAnimation()
        {
            if (showAnimation == null)
            {
                showAnimation = new FluxAnimation(1000);
                showAnimation.EndAction = Animation.EndActions.Discard;
            }

            showAnimation.Stop();
            showAnimation.Clear();

            // Opacities are reset to 0 so every show fades in from transparent, the image over 300
            // and the title over 200.
            bgImagebox.Opacity = 0;
            dynamicTitleDummyLayout.Opacity = 0;
            
            showAnimation.AnimateTo(bgImagebox, nameof(bgImagebox.Opacity), 1f, 0, 300);
            showAnimation.AnimateTo(dynamicTitleDummyLayout, nameof(dynamicTitleDummyLayout.Opacity), 1f, 0, 200);
            showAnimation.Play();
        }

        /// <summary>
        /// On show, layerBg starts at 0 and slides to listMovingUnitHeight; on hide it starts at
        /// listMovingUnitHeight and slides to 0, both over 1000 with the Bezier curve.
        /// </summary>
        private void ListPositionAnimation(bool onShow)
        {
            if (positionAnimation == null)
            {
                positionAnimation = new FluxAnimation(1000);
                positionAnimation.EndAction = Animation.EndActions.Discard;
                positionAnimation.DefaultAlphaFunction = VPGUIConfig.ALPHAFUNCTION_FLUX_BEZIER;
            }

            // Stopping first means a hide that follows a show starts from the fixed start value
            // rather than mid-slide.
            positionAnimation.Stop();
            positionAnimation.Clear();

            if (onShow)
            {
                if (layerBg != null)
                {
                    layerBg.UnitPositionY = 0;
                    positionAnimation.AnimateTo(layerBg, nameof(layerBg.UnitPositionY), listMovingUnitHeight, 0, 1000);
                    positionAnimation.Play();
                }
            }
            else
            {
                if (layerBg != null)
                {
                    int targetPositionY = 0;
                    layerBg.UnitPositionY = this.listMovingUnitHeight;

                    positionAnimation.AnimateTo(layerBg, nameof(layerBg.UnitPositionY), targetPositionY, 0, 1000);
                    positionAnimation.Play();
                }
            }
        }

        /// <summary>
        /// All child views and both animations are released before the base teardown.
        /// </summary>
        public override void OnDestroy()
        {
            EraseUtil.DisposeAndErase(ref dynamicTitleDummyLayout);
            EraseUtil.DisposeAndErase(ref dynamicTitleLayout);
            EraseUtil.DisposeAndErase(ref dynamicBGFrame);
            EraseUtil.DisposeAndErase(ref bgImageLayout);
            EraseUtil.DisposeAndErase(ref gradientLayout);
            EraseUtil.DisposeAndErase(ref gradientImagebox);
            EraseUtil.DisposeAndErase(ref bgImagebox);
            EraseUtil.DisposeAndErase(ref title);
            EraseUtil.DisposeAndErase(ref subtitle);
            EraseUtil.DisposeAndEraseAni(ref showAnimation);
            EraseUtil.DisposeAndEraseAni(ref positionAnimation);

            base.OnDestroy();
        }

        internal override string GetLayerType()
        {
            return TYPE;
        }
    }
}
