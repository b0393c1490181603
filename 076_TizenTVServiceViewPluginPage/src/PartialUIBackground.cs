/*
 * Builds and runs a full-window background for a view-plugin page: a transparent frame holding a
 * vertical column whose top padding component pushes a preview strip toward the bottom of the
 * window, where a blur view sits behind the strip's content layout. The constructor builds the
 * whole tree once under the given root layout. OnShow creates the blur view if needed, applies
 * colors and fades the frame in; OnHide stops the fade and disposes the blur view, so each show
 * after a hide builds a new one. A primary-button press on the frame is turned into a back key,
 * and OnDestroy releases every layout, the timer and the animation.
 */
using System;
using System.Text.Json.Serialization;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.UIFW.UIConfig;
using Component = Tizen.TV.FLUX.Component.Component;

namespace Tizen.TV.Service.ViewPlugin.Page
{

    /// <summary>
    /// Extension settings read from JSON under the keys in JsonPropertyName; when a key is absent,
    /// System.Text.Json leaves the initializer value (empty strings, full_mode true).
    /// </summary>
    class PartialBackgroundExtension
    {
        [JsonPropertyName("arrow_url")]
        public string arrow_url { get; set; } = "";
        [JsonPropertyName("full_mode")]
        public bool full_mode { get; set; } = true;

        [JsonPropertyName("menu_colorchip")]
        public string menu_colorchip { get; set; } = "";
    }

    /// <summary>
    /// Banner settings read from JSON; the text and URL stay null and banner_visible stays false
    /// unless the JSON supplies them.
    /// </summary>
    class BannerExtension
    {
        [JsonPropertyName("banner_url")]
        public string banner_url { get; set; } = null;

        [JsonPropertyName("banner_title")]
        public string banner_title { get; set; } = null;
        [JsonPropertyName("banner_subtitle")]
        public string banner_subtitle { get; set; } = null;
        [JsonPropertyName("banner_visible")]
        public bool banner_visible { get; set; } = false;
    }

    class PartialUIBackground
    {
        /// <summary>
        /// Owner passed to the constructor; bgFrame is added to it and it is re-laid out once
        /// construction ends.
        /// </summary>
        private Layout rootLayout = null;

        private Layout bgFrame = null;

        private Layout blurLayout = null;
        private BlurView blurView = null;
        private Layout contentFlexVLayout = null;

        private FLUX.Component.Component paddingComponent = null;

        private Layout previewLayout = null;


        /// <summary>
        /// Portrait state as of the last UpdateSize; NeedToUpdateSize compares it with
        /// CurrentState.PortraitMode, and it starts false to match the landscape TOP_PADDING set in
        /// the constructor.
        /// </summary>
        private bool currentPortraitMode = false;

        /// <summary>
        /// Created on the first primary press and reused; while it runs, further presses feed no
        /// back key.
        /// </summary>
        private Tizen.NUI.Timer keyTimer = null;

        private Layout previewBGLayout = null;

        private Layout previewFlexH = null;
        /// <summary>
        /// Height of the padding above the preview strip: window height minus a fixed amount (48 in
        /// portrait, 39 otherwise), so with a window height of 100 units the padding would be 52 in
        /// portrait and 61 in landscape.
        /// </summary>
        private readonly static int PORTRAIT_TOP_PADDING = WindowSizeUtil.GetWindowSize(true).Height - 48;
        private readonly static int TOP_PADDING = WindowSizeUtil.GetWindowSize(false).Height - 39;

        /// <summary>
        /// Fade-in animation reused by every OnShow; it is cleared and refilled each time.
        /// </summary>
        private FluxAnimation showAnimation = null;
        public PartialUIBackground(Layout rootLayout)
        {
            this.rootLayout = rootLayout;
            showAnimation = new FluxAnimation(600)
            {
                DefaultAlphaFunction = new Tizen.NUI.AlphaFunction(Constant.CURVE_BASIC_V1, Constant.CURVE_BASIC_V2),
                EndAction = Tizen.NUI.Animation.EndActions.Cancel
            };
            bgFrame = new Layout(LayoutTypes.Frame)
            {
                Name = "PartialUIFrame",
                UnitSize = VPGUIConfig.WINDOW_SIZE,
                LayoutParam =
                {
                    Rearrange = RearrangeRules.ShownOnly,
                    ItemGap = 0
                },
                DispatchTouchEvents = false,
                DispatchGestureEvents = false
            };
            // Both handlers return true, so hover and touch events that reach the frame stop
            // there.
            bgFrame.HoverEvent += OnBgHoverEvent;
            bgFrame.TouchEvent += OnBgTouchEvent;

            rootLayout.Add(bgFrame);

            contentFlexVLayout = new Layout(LayoutTypes.FlexV)
            {
                Name = "systemMenucontentFlexVLayout",
                ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft,
                PivotPoint = Tizen.NUI.PivotPoint.CenterLeft,
                PositionUsesPivotPoint = true,
                UnitSize = VPGUIConfig.WINDOW_SIZE,
                LayoutParam =
                {
                    ItemGap = 0,
                    EnableRTL = true
                }
            };
            bgFrame.Add(contentFlexVLayout);

            // Fixed-height spacer at the top of the column; its height sets how far down the
            // preview strip sits, and UpdateSize switches it between the two padding constants.
            paddingComponent = new Component
            {
                Name = "paddingComponent",
                UnitSizeHeight = TOP_PADDING,
                UnitSizeWidth = VPGUIConfig.WINDOW_WIDTH,
                LayoutParam =
                {
                    WidthResizePolicy = ResizePolicyTypes.FillToParent,
                    HeightResizePolicy = ResizePolicyTypes.Fixed
                }
            };
            contentFlexVLayout.Add(paddingComponent);

            previewBGLayout = new Layout(LayoutTypes.Frame)
            {
                Name = "previewBGLayout",
                UnitSizeHeight = 41,
                UnitSizeWidth = VPGUIConfig.WINDOW_WIDTH,
                LayoutParam =
                {
                    ItemGap = 0,
                    Align = Aligns.Center
                }
            };
            contentFlexVLayout.Add(previewBGLayout);

            previewFlexH = new Layout(LayoutTypes.FlexH)
            {
                Name = "previewBGLayout",
                LayoutParam =
                {
                    HeightResizePolicy = ResizePolicyTypes.FillToParent,
                    WidthResizePolicy = ResizePolicyTypes.FillToParent,
                    ItemGap = 0,
                    Align = Aligns.Center,
                }
            };
            previewFlexH.LayoutParam.ItemGap = 0;
            previewBGLayout.Add(previewFlexH);

            // Holds the preview layout and, once CreateBlurView runs, the blur view behind it; it
            // is 20 units narrower than the window, and UpdateSize keeps that gap.
            blurLayout = new Layout(LayoutTypes.Frame)
            {
                Name = "blurLayout",
                UnitSizeHeight = 29,
                UnitSizeWidth = VPGUIConfig.WINDOW_WIDTH - 20,
                LayoutParam =
                {
                HeightResizePolicy= ResizePolicyTypes.Fixed,
                        ItemGap = 0,

                }
            };
            previewFlexH.Add(blurLayout);

            previewLayout = new Layout(LayoutTypes.Frame)
            {
                Name = "previewLayout",
                LayoutParam =
                {
                    WidthResizePolicy = ResizePolicyTypes.FillToParent,
                    HeightResizePolicy= ResizePolicyTypes.Fixed,
                    ItemGap = 0,
                    Align = Aligns.TopCenter
                },
                UnitCornerRadius = VPGUIConfig.ROUND_CORNER_SUPPORT ? 4 : 0
            };
            blurLayout.Add(previewLayout);
            // Lay out the strip, then the whole tree, so the sizes set above are applied before
            // the first show.
            previewBGLayout.UpdateLayout();
            rootLayout.UpdateLayout();
        }

        private bool OnBgHoverEvent(object source, Tizen.NUI.BaseComponents.View.HoverEventArgs e)
        {

            return true;
        }
        private bool OnBgTouchEvent(object source, Tizen.NUI.BaseComponents.View.TouchEventArgs e)
        {
            // Only a primary-button press that goes down counts; moves, releases and other buttons
            // are consumed without any action.
            if (e.Touch.GetMouseButton(0) == Tizen.NUI.MouseButton.Primary)
            {
                if (e.Touch.GetState(0) == Tizen.NUI.PointStateType.Down)
                {
                    if (keyTimer == null)
                    {
                        keyTimer = new Tizen.NUI.Timer(300);
                        // Returning false from Tick stops the timer after its first 300 ms tick,
                        // so it only marks a short window after each press.
                        keyTimer.Tick += (keySource, keyEvent) =>
                        {
                            return false;
                        };
                    }
                    // A press that comes while the timer is running feeds no key, so quick
                    // repeated presses give one back key rather than several.
                    if (!keyTimer.IsRunning())
                    {
                        var key = new Tizen.NUI.Key();
                        key.State = Tizen.NUI.Key.StateType.Down;
                        key.KeyPressedName = "XF86Back";
                        // Sends a back key press into the window, so a press on the background
                        // acts like the remote's back key.
                        Tizen.NUI.Window.Instance.FeedKey(key);

                    }
                    keyTimer.Start();

                }
            }

            return true;

        }
        public bool NeedToUpdateSize()
        {
            FSLogger.Error($"curruntPortraitMode = {(currentPortraitMode ? "T" : "F")}, CurrentState.PortraitMode = {(CurrentState.PortraitMode ? "T" : "F")}, bgFrame.UnitSize = {bgFrame.UnitSize?.Width??0}");
            // True when the portrait flag changed since the last UpdateSize, or when the frame's
            // size no longer equals the configured window size.
            return currentPortraitMode != CurrentState.PortraitMode || bgFrame.UnitSize != VPGUIConfig.WINDOW_SIZE;
        }
        private void CreateBlurView()
        {
            // The first call after construction or OnHide builds the blur view; later calls only
            // resize it to match blurLayout.
            if (blurView == null)
            {
                blurView = new BlurView(BlurView.BlurViewType.TILE, BlurView.BlurViewStyle.ADVANCED_DARK)
                {
                    UnitSize = blurLayout.UnitSize,
                    DimmingLevel = 1.0f
                };
                blurLayout.Add(blurView);
                // Lowered to the bottom of blurLayout so it sits behind previewLayout, which was
                // added earlier.
                blurView.LowerToBottom();
                blurView.UnitCornerRadius = VPGUIConfig.ROUND_CORNER_SUPPORT ? 4 : 0;
                blurView.Show();
            }
            else
            {
                blurView.UnitSize = blurLayout.UnitSize;
            }
        }

        public Layout GetLayout(SystemLayerType type)
        {
            // Only the preview type has a layout; every other SystemLayerType gives null.
            switch (type)
            {
                case SystemLayerType.preview:
                    return previewLayout;

            }
            return null;
        }

        private void UpdateBG()
        {
            // Uses the home blur color chip when the table defines it and falls back to CC_BG1298;
            // it assigns only when the chip differs from the one already set.
            if (previewLayout.ThemeBackgroundColorChip != (ColorChipTable.Instance.ExistColorChip("CC_Home_BG_Blur_Home") ? "CC_Home_BG_Blur_Home" : "CC_BG1298"))
            {
                previewLayout.ThemeBackgroundColorChip = ColorChipTable.Instance.ExistColorChip("CC_Home_BG_Blur_Home") ? "CC_Home_BG_Blur_Home" : "CC_BG1298";
            }

        }

        private void UpdateLiteBG()
        {
            try
            {
                // Needs blurView to exist, so OnShow calls CreateBlurView first; an exception here
                // is logged and not thrown again, leaving the dim color as it was.
                blurView.AlternativeDimColor = ColorChipTable.Instance.GetColor((ColorChipTable.Instance.ExistColorChip("CC_Home_BG_Blur_Tizen") ? "CC_Home_BG_Blur_Tizen" : "CC_BG1298"));
                FSLogger.Debug($"UpdateBlurView Color {blurView.AlternativeDimColor}");
            }
            catch (Exception e)
            {
                FSLogger.Error($"ID : {CurrentStateManager.SelectedPageTile?.ID} -> BGColor : CC_Home_BG_Blur_Tizen");
                FSLogger.Error(e);
            }
        }

        public Layout GetBgLayout()
        {
            return bgFrame;
        }
        public void OnShow()
        {
            CreateBlurView();
            UpdateLiteBG();
            UpdateBG();
            // The frame starts fully transparent and showAnimation raises its Opacity to 1;
            // contentFlexVLayout is made opaque again because OnHide sets it to 0.
            bgFrame.Opacity = 0f;
            bgFrame.Show();
            contentFlexVLayout.Opacity = 1.0f;
            // Clear drops the entries added by an earlier OnShow, so repeated shows do not stack
            // animations on the same property.
            showAnimation.Clear();
            showAnimation.AnimateTo(bgFrame, "Opacity", 1.0f, 300, 600);
            showAnimation.Play();
            // The blur view gets whether the current mode is LITE when it is activated.
            blurView.Activate(CurrentState.CurrentMode == ShowMode.LITE);
        }

        public void OnHide()
        {
            // Stopping the fade first keeps it from raising the opacity of a frame that is being
            // hidden.
            showAnimation.Stop();
            blurView?.Deactivate();
            bgFrame.Hide();
            // The blur view is disposed here, so the next OnShow must rebuild it through
            // CreateBlurView.
            EraseUtil.DisposeAndErase(ref blurView);
            contentFlexVLayout.Opacity = 0f;
            blurView?.Pause();
        }
        public void OnDestroy()
        {
            // Child layouts are released before bgFrame, and the frame's handlers are detached
            // before it is disposed; no other method of this class should be called after this.
            EraseUtil.DisposeAndEraseLayout(ref contentFlexVLayout);
            EraseUtil.DisposeAndEraseLayout(ref previewLayout);
            EraseUtil.DisposeAndEraseLayout(ref previewBGLayout);
            EraseUtil.DisposeAndEraseLayout(ref previewFlexH);
            EraseUtil.DisposeAndEraseLayout(ref blurLayout);
            if (bgFrame != null)
            {
                bgFrame.HoverEvent -= OnBgHoverEvent;
                bgFrame.TouchEvent -= OnBgTouchEvent;
            }
            EraseUtil.DisposeAndEraseLayout(ref bgFrame);
            EraseUtil.DisposeAndEraseComponent(ref paddingComponent);
            EraseUtil.DisposeAndEraseTimer(ref keyTimer);
            EraseUtil.DisposeAndErase(ref blurView);
            EraseUtil.DisposeAndEraseAni(ref showAnimation);

        }
        /// <summary>
        /// Reached only through OnAngleChanged; it records the portrait state, resizes every layer
        /// to the current window size, picks the padding constant for the orientation, and lays the
        /// tree out again.
        /// </summary>
        private void UpdateSize()
        {
            currentPortraitMode = CurrentState.PortraitMode;
            bgFrame.UnitSize = VPGUIConfig.WINDOW_SIZE;
            contentFlexVLayout.UnitSize = VPGUIConfig.WINDOW_SIZE;
            blurLayout.UnitSizeWidth = VPGUIConfig.WINDOW_WIDTH - 20;
            previewLayout.UnitSizeWidth = VPGUIConfig.WINDOW_WIDTH - 20;
            paddingComponent.UnitSizeHeight = currentPortraitMode ? PORTRAIT_TOP_PADDING : TOP_PADDING;
            previewBGLayout.UnitSizeWidth = VPGUIConfig.WINDOW_WIDTH;
            contentFlexVLayout.UnitSize = VPGUIConfig.WINDOW_SIZE;
            if (blurView != null)
            {
                blurView.UnitSize = blurLayout.UnitSize;
            }
            bgFrame.UpdateLayout();
            previewLayout.UpdateLayout();
            contentFlexVLayout.UpdateLayout();
        }

        public void OnAngleChanged()
        {
            UpdateSize();
        }

        public void UpdateLayout()
        {
            bgFrame.UpdateLayout();
        }
    }
}
