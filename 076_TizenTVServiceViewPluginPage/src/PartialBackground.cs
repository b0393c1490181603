/*
 * Builds and manages a system-menu background layered over a root layout: a full-window frame that
 * stacks a touchable top padding, a top menu strip carrying a banner, and a preview strip with an
 * arrow indicator and a blurred, rounded preview area. SetTransparent switches between partial
 * mode and full mode. In partial mode the touch overlays are hidden and padding taps feed a Back
 * key. In full mode, overlay taps while a tile is focused send a hide-system-menu view event.
 * Focus changes drive the banner from the focused bundle's JSON. OnShow creates the blur view and
 * activates it either at once or after standby ends; OnHide and OnDestroy release it.
 */
using static Tizen.TV.Service.CoBA.Common.FSPowerManager;
using static Tizen.TV.Service.CoBA.Common.FSLogger;
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class PartialBackground : FSPowerManager.IListener
    {
        /// <summary>
        /// Static readonly values are computed once, when the class is initialized, from the window
        /// size reported then; UpdateSize later picks between the portrait and landscape padding
        /// but never recomputes them.
        /// </summary>
        private static readonly int PORTRAIT_TOP_PADDING = WindowSizeUtil.GetWindowSize(true).Height - 57;
        /// <summary>
        /// The landscape padding leaves 48 units below it, which equals the top menu height 7 plus
        /// PREVIEW_BG_HEIGHT 41, so padding, top menu and preview strip stacked in
        /// contentFlexVLayout add up to exactly the window height.
        /// </summary>
        private static readonly int TOP_PADDING = WindowSizeUtil.GetWindowSize(false).Height - 48;
        private static readonly int PREVIEW_BG_HEIGHT = 41;
        /// <summary>
        /// Sizes both the indicator column and the blur area, which sit inside the taller 41-unit
        /// preview strip below its 2-unit top padding.
        /// </summary>
        private static readonly int PREVIEW_HEIGHT = 29;

#pragma warning disable CS0169
        private Layout rootLayout = null;
        private Layout bgFrame = null;
        private Layout contentFlexVLayout = null;
        private Component paddingComponent = null;
        private Layout topMenuLayout = null;
        private SystemMenuBanner systemMenuBanner = null;

        /* preview layout: option */
        private Layout blurLayout = null;
        private BlurView blurView = null;
        /* preview layout: main */
        private Layout previewBGLayout = null;
        private Layout previewFlexH = null;
        private Layout previewLayout = null;
        private Layout indicatorLayout = null;
        private FrameImageBox indicator = null;
        private Layout topmenuTouchBGLayout = null;
        private Layout topmenuTouchLayout = null;
        private Layout previewTouchBGLayout = null;
        private Layout previewTouchLayout = null;

        /// <summary>
        /// Set only by SetTransparent; true means partial mode, which decides the indicator's
        /// rotation and which touch handlers act.
        /// </summary>
        private bool partialMode = false;
        /// <summary>
        /// Tracks whether the banner is shown, so focus changes refresh the background and hide the
        /// banner only when this state changes.
        /// </summary>
        private bool informationVisible = false;
        /// <summary>
        /// Portrait flag recorded by the last UpdateSize; NeedToUpdateSize compares it with
        /// CurrentState.PortraitMode.
        /// </summary>
        private bool currentPortraitMode = false;
        /// <summary>
        /// Created on the first partial-mode padding press and reused afterwards; while it runs,
        /// further presses do not feed another Back key.
        /// </summary>
        private Timer? keyTimer = null;
#pragma warning restore CS0169

        /// <summary>
        /// True while this instance is registered as an FSPowerManager listener; OnPowerChange
        /// ignores callbacks while it is false, and UnregisterPowerCallback clears it.
        /// </summary>
        private bool registerPowerCallback = false;
        public PartialBackground(Layout rootLayout)
        {
            // Builds the whole view tree once: bgFrame in rootLayout holds contentFlexVLayout,
            // which stacks paddingComponent, topMenuLayout and previewBGLayout vertically; each
            // strip's touch overlay is added after its content.
            CurrentState.FocusChanged += CurrentStateFocusChanged;
            this.rootLayout = rootLayout;
            bgFrame = new Layout(LayoutTypes.Absolute)
            {
                Name = "systemMenubgFrame",
                UnitSize = VPGUIConfig.WINDOW_SIZE,
            };

            bgFrame.LayoutParam.Rearrange = RearrangeRules.ShownOnly;
            bgFrame.LayoutParam.ItemGap = 0;
            bgFrame.DispatchTouchEvents = false;
            bgFrame.DispatchGestureEvents = false;
            rootLayout.Add(bgFrame);

            contentFlexVLayout = new Layout(LayoutTypes.FlexV)
            {
                Name = "systemMenucontentFlexVLayout",
                ParentOrigin = ParentOrigin.CenterLeft,
                PivotPoint = PivotPoint.CenterLeft,
                PositionUsesPivotPoint = true,
                UnitSize = VPGUIConfig.WINDOW_SIZE,
            };

            contentFlexVLayout.LayoutParam.ItemGap = 0;
            contentFlexVLayout.LayoutParam.EnableRTL = true;

            bgFrame.Add(contentFlexVLayout);

            paddingComponent = new Component
            {
                Name = "paddingComponent",
                UnitSizeHeight = TOP_PADDING,
                UnitSizeWidth = VPGUIConfig.WINDOW_WIDTH,
                LayoutParam =
                {
                    WidthResizePolicy = ResizePolicyTypes.FillToParent,
                    HeightResizePolicy = ResizePolicyTypes.Shared,
                },
            };

            // Enables touch and tap input on the padding, whose handler sends Back in partial mode
            // and swallows touches otherwise.
            paddingComponent.InputEnabler["Touch"] = true;
            paddingComponent.InputEnabler["Tap"] = true;

            paddingComponent.TouchEvent += PaddingComponentTouchEvent;

            contentFlexVLayout.Add(paddingComponent);

            topMenuLayout = new Layout(LayoutTypes.Absolute)
            {
                Name = "topMenuLayout",
                UnitSizeHeight = 7,
            };
            topMenuLayout.LayoutParam.ItemGap = 0;
            topMenuLayout.UnitSizeWidth = VPGUIConfig.WINDOW_WIDTH;
            contentFlexVLayout.Add(topMenuLayout);

            bgFrame.UpdateLayout();

            systemMenuBanner = new SystemMenuBanner();
            topMenuLayout.Add(systemMenuBanner);

            // Overlay covering the top menu strip; its inner topmenuTouchLayout receives taps that
            // ContentLayoutTouchEvent turns into a hide-system-menu event, and SetTransparent
            // hides it in partial mode.
            topmenuTouchBGLayout = new Layout(LayoutTypes.FlexV)
            {
                Name = "topmenuTouchBGLayout",
            };
            topmenuTouchBGLayout.LayoutParam.ItemGap = 0;
            topmenuTouchBGLayout.DispatchTouchEvents = false;
            topmenuTouchBGLayout.DispatchGestureEvents = false;
            topmenuTouchBGLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            topmenuTouchBGLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            topmenuTouchBGLayout.LayoutParam.Align = Aligns.Center;
            topmenuTouchBGLayout.UpdateLayout();
            topMenuLayout.Add(topmenuTouchBGLayout);

            topmenuTouchLayout = new Layout(LayoutTypes.FlexV)
            {
                Name = "topmenuTouchLayout",
            };
            topmenuTouchLayout.LayoutParam.ItemGap = 0;
            topmenuTouchLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            topmenuTouchLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            topmenuTouchLayout.LayoutParam.Align = Aligns.Center;
            topmenuTouchLayout.TouchEvent += ContentLayoutTouchEvent;
            topmenuTouchLayout.UpdateLayout();
            (topmenuTouchBGLayout).Add(topmenuTouchLayout);

            previewBGLayout = new Layout(LayoutTypes.Absolute)
            {
                Name = "previewBGLayout",
                UnitSizeHeight = PREVIEW_BG_HEIGHT,
                UnitSizeWidth = VPGUIConfig.WINDOW_WIDTH,
            };
            previewBGLayout.LayoutParam.ItemGap = 0;
            previewBGLayout.LayoutParam.Align = Aligns.LeftCenter;

            contentFlexVLayout.Add(previewBGLayout);

            // Horizontal row inside the preview strip: the 10-unit indicator column, then the blur
            // area of WINDOW_WIDTH minus 20, which with the 10-unit right padding fills the window
            // width (10 + W - 20 + 10 = W).
            previewFlexH = new Layout(LayoutTypes.Linear)
            {
                Name = "previewBGLayout",
                UnitSizeHeight = PREVIEW_BG_HEIGHT,
                UnitSizeWidth = VPGUIConfig.WINDOW_WIDTH,
                LayoutParam =
                {
                    HeightResizePolicy = ResizePolicyTypes.FillToParent,
                    WidthResizePolicy = ResizePolicyTypes.FillToParent,
                    ItemGap = 0,
                    Align = Aligns.TopCenter,
                    Padding =
                    {
                        Top = 2,
                        Right = 10,
                    },
                },
            };

            previewBGLayout.Add(previewFlexH);

            indicatorLayout = new Layout(LayoutTypes.Linear)
            {
                Name = "indicatorLayout",
                UnitSizeHeight = PREVIEW_HEIGHT,
                UnitSizeWidth = 10,
            };
            indicatorLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            indicatorLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Shared;
            indicatorLayout.LayoutParam.ItemGap = 0;
            indicatorLayout.LayoutParam.Align = Aligns.TopLeft;

            // Re-applies the arrow rotation whenever the UI direction changes between
            // left-to-right and right-to-left.
            indicatorLayout.UIDirectionChangedEvent += UIDirectionChangedEvent;

            previewFlexH.Add(indicatorLayout);

            indicator = new FrameImageBox
            {
                Name = "Indicator",
                UnitSize = new UnitSize(4, 4),
                SynchronousLoading = false,
                FolderPath = ResourceUtility.GetCommonResourcePath("i_icon_arrow_xs", ResourceUtility.ResourceSizes.Size1),
            };

            indicator.TouchEvent += Indicator_TouchEvent;

            // Sets the initial arrow rotation; partialMode is still false here, so the arrow
            // starts at 0 degrees in left-to-right and 180 in right-to-left.
            IndicatorDirection();

            indicatorLayout.Add(indicator);

            blurLayout = new Layout(LayoutTypes.Absolute)
            {
                Name = "blurLayout",
                UnitSizeHeight = PREVIEW_HEIGHT,
                UnitSizeWidth = VPGUIConfig.WINDOW_WIDTH - 20,
            };
            blurLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Shared;
            blurLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Shared;
            blurLayout.LayoutParam.ItemGap = 0;
            blurLayout.LayoutParam.Align = Aligns.TopLeft;

            previewFlexH.Add(blurLayout);

            // Host returned by GetLayout for preview content; it sits inside blurLayout, and
            // CreateBlurView later lowers the blur view to the bottom of blurLayout so this layout
            // stays above it.
            previewLayout = new Layout(LayoutTypes.Absolute)
            {
                Name = "previewLayout",
                LayoutParam =
                {
                    HeightResizePolicy = ResizePolicyTypes.FillToParent,
                    WidthResizePolicy = ResizePolicyTypes.Shared,
                    ItemGap = 0,
                    Align = Aligns.TopLeft,
                },
                UnitCornerRadius = VPGUIConfig.ROUND_CORNER_SUPPORT ? 4 : 0,
            };

            blurLayout.Add(previewLayout);

            previewBGLayout.UpdateLayout();

            // Overlay for the preview strip that works the same way as the top menu overlay and
            // shares its touch handler.
            previewTouchBGLayout = new Layout(LayoutTypes.FlexV)
            {
                Name = "previewTouchBGLayout",
            };
            previewTouchBGLayout.LayoutParam.ItemGap = 0;
            previewTouchBGLayout.DispatchTouchEvents = false;
            previewTouchBGLayout.DispatchGestureEvents = false;
            previewTouchBGLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            previewTouchBGLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            previewTouchBGLayout.LayoutParam.Align = Aligns.Center;
            previewTouchBGLayout.UpdateLayout();
            previewBGLayout.Add(previewTouchBGLayout);

            previewTouchLayout = new Layout(LayoutTypes.FlexV)
            {
                Name = "priviewTouchLayout",
            };
            previewTouchLayout.LayoutParam.ItemGap = 0;
            previewTouchLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            previewTouchLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            previewTouchLayout.LayoutParam.Align = Aligns.Center;
            previewTouchLayout.TouchEvent += ContentLayoutTouchEvent;
            previewTouchLayout.UpdateLayout();
            previewTouchBGLayout.Add(previewTouchLayout);

            rootLayout!.UpdateLayout();
        }

        /// <summary>
        /// A primary-button press-down on the arrow feeds a synthetic XF86Home key-down into the
        /// window and consumes the touch; every other button or touch state returns false and
        /// propagates.
        /// </summary>
        private bool Indicator_TouchEvent(object source, View.TouchEventArgs e)
        {
            if (
                e.Touch.GetMouseButton(0) == MouseButton.Primary &&
                e.Touch.GetState(0) == PointStateType.Down)
            {
                var tapDownKey = new Key
                {
                    State = Key.StateType.Down,
                    KeyPressedName = "XF86Home",
                };
                Window.Instance.FeedKey(tapDownKey);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Rotates the arrow about the Z axis, mirrored for right-to-left: left-to-right gives 0
        /// degrees in full mode and 180 in partial mode, right-to-left gives 180 and 0. Does
        /// nothing while the indicator is null; the return in the right-to-left branch only skips
        /// the else branch.
        /// </summary>
        private void IndicatorDirection()
        {
            if (indicator != null)
            {
                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    indicator.Orientation = new Rotation(new Radian(new Degree(partialMode ? 0f : 180f)), PositionAxis.Z);
                    return;
                }
                else
                {
                    indicator.Orientation = new Rotation(new Radian(new Degree(partialMode ? 180f : 0f)), PositionAxis.Z);
                }
            }
        }

        /// <summary>
        /// For a focused bundle, parses the focused element's UiExtensionObject as JSON. When
        /// banner_visible is true, ShowBanner runs with banner_url, banner_title and
        /// banner_subtitle on every call, so moving between bundles updates its content. The
        /// background refresh runs only on a hidden-to-visible change.
        /// </summary>
        private void CurrentStateFocusChanged()
        {
            FSLogger.DebugC("FocusChanged - START");
            if (CurrentState.IsFocused(FocusType.BUNDLE))
            {
                JsonMap bundleJson = new JsonMap();
                // When the extension object is null or fails to parse, nothing changes, and a
                // banner already shown stays shown.
                if (CurrentState.FocusedTile?.CurrentElement?.UiExtensionObject != null && bundleJson.Parse(CurrentState.FocusedTile.CurrentElement.UiExtensionObject))
                {
                    if (bundleJson.GetValueBool(bundleJson.GetNode("banner_visible")) == true)
                    {
                        if (!informationVisible)
                        {
                            informationVisible = true;
                            UpdateBlurViewUnitSize(partialMode);
                        }

                        systemMenuBanner.ShowBanner(bundleJson.GetValueStr(bundleJson.GetNode("banner_url")), bundleJson.GetValueStr(bundleJson.GetNode("banner_title")), bundleJson.GetValueStr(bundleJson.GetNode("banner_subtitle")));
                    }
                    else
                    {
                        if (informationVisible)
                        {
                            informationVisible = false;
                            UpdateBlurViewUnitSize(partialMode);
                            systemMenuBanner.HideBanner();
                        }
                    }
                }

                // The JSON map is disposed whether or not parsing succeeded.
                bundleJson.Dispose();
            }
            else
            {
                // Unlike the bundle branch, losing bundle focus hides a visible banner without
                // refreshing the background.
                if (informationVisible)
                {
                    informationVisible = false;
                    systemMenuBanner?.HideBanner();
                }
            }
            FSLogger.DebugC("FocusChanged - END");
        }

        /// <summary>
        /// Shared by both touch overlays. In full mode, a primary press-down while a tile has focus
        /// sends HIDE_SYSTEMMENU and consumes the touch; other touches, and every touch in partial
        /// mode, return false.
        /// </summary>
        private bool ContentLayoutTouchEvent(object source, View.TouchEventArgs e)
        {
            if (partialMode)
            {
                return false;
            }
            else
            {
                if (e.Touch.GetMouseButton(0) == MouseButton.Primary &&
                    e.Touch.GetState(0) == PointStateType.Down)
                {
                    if (CurrentState.IsFocused(FocusType.TILE))
                    {
                        ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.HIDE_SYSTEMMENU, null);
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// In full mode every touch on the padding is consumed. In partial mode a primary
        /// press-down feeds an XF86Back key-down, debounced by keyTimer: the first press creates a
        /// 300 ms timer, and a press while it runs skips the key feed but still calls Start.
        /// Example: presses at 0 ms and 100 ms feed one Back key.
        /// </summary>
        private bool PaddingComponentTouchEvent(object source, View.TouchEventArgs e)
        {
            if (!partialMode)
            {
                return true;
            }
            else
            {
                if (e.Touch.GetMouseButton(0) == MouseButton.Primary && e.Touch.GetState(0) == PointStateType.Down)
                {
                    if (keyTimer == null)
                    {
                        keyTimer = new Timer(300);
                        keyTimer.Tick += (object keySource, Timer.TickEventArgs keyEvent) =>
                        {
                            // Returning false from the tick stops the timer after its single
                            // interval, which ends the debounce window.
                            return false;
                        };
                    }

                    if (keyTimer.IsRunning() == false)
                    {
                        var tapDownKey = new Key
                        {
                            State = Key.StateType.Down,
                            KeyPressedName = "XF86Back",
                        };
                        Window.Instance.FeedKey(tapDownKey);
                    }

                    keyTimer.Start();
                }

                return true;
            }
        }

        private void UIDirectionChangedEvent(object? sender, FluxView.DirectionChangedEventArgs e)
        {
            IndicatorDirection();
        }

        /// <summary>
        /// Reports whether UpdateSize has work to do: true when the portrait flag differs from the
        /// one UpdateSize last recorded, or when bgFrame's size no longer equals the window size.
        /// currentPortraitMode starts false, so starting in portrait returns true before any
        /// UpdateSize call.
        /// </summary>
        public bool NeedToUpdateSize()
        {
            FSLogger.ErrorC("curruntPortraitMode = %s1, CurrentState.PortraitMode = %s2, bgFrame.UnitSize = %d1", d1: bgFrame?.UnitSize?.Width ?? 0, s1: currentPortraitMode ? "T" : "F", s2: CurrentState.PortraitMode ? "T" : "F");
            return currentPortraitMode != CurrentState.PortraitMode || bgFrame!.UnitSize != VPGUIConfig.WINDOW_SIZE;
        }

        /// <summary>
        /// Creates the blur view when the field is null: sized from blurLayout, fully dimmed,
        /// lowered beneath previewLayout and shown. If it already exists, only its size is
        /// resynced. OnHide disposes it, so each OnShow comes through here again.
        /// </summary>
        private void CreateBlurView()
        {
            if (blurView == null)
            {
                blurView = new BlurView(BlurView.BlurViewType.WallpaperAndBackgroundBlurNoRT, BlurView.BlurViewStyle.Solid)
                {
                    UnitSize = blurLayout!.UnitSize,
                    DimmingLevel = 1.0f,
                };
                blurLayout.Add(blurView);
                blurView.LowerToBottom();
                blurView.UnitCornerRadius = VPGUIConfig.ROUND_CORNER_SUPPORT ? 4 : 0;
                blurView.Show();
            }
            else
            {
                blurView.UnitSize = blurLayout!.UnitSize;
            }
        }

        /// <summary>
        /// Partial mode resumes the blur and hides both touch overlays, so touches reach the
        /// content and the padding's Back handling. Full mode shows the stored blur capture,
        /// re-shows the overlays and raises them above the content. Both modes then refresh the
        /// background and blur size and re-lay out the frame and root.
        /// </summary>
        public void SetTransparent(bool enable)
        {
            FSLogger.DebugC("SetTransparent: %s1", s1: enable ? "TRUE" : "FALSE");
            // Stored before IndicatorDirection, which reads this field to pick the rotation.
            partialMode = enable;

            IndicatorDirection();

            if (enable)
            {
                if (blurView != null)
                {
                    blurView.Resume();
                }
                topmenuTouchBGLayout.Hide();
                previewTouchBGLayout.Hide();
            }
            else
            {
                if (blurView != null)
                {
                    blurView.ShowStoredCapture();
                }

                topmenuTouchBGLayout.Show();
                topmenuTouchBGLayout.RaiseToTop();
                topmenuTouchBGLayout.UpdateLayout();
                previewTouchBGLayout.Show();
                previewTouchBGLayout.RaiseToTop();
                previewTouchBGLayout.UpdateLayout();
            }

            UpdateBlurViewUnitSize(enable);

            bgFrame!.UpdateLayout();
            rootLayout!.UpdateLayout();
        }

        /// <summary>
        /// Refreshes the preview background chip. When a blur view exists, it resets the blur type
        /// and copies blurLayout's current size, so the blur follows width changes made by
        /// UpdateSize.
        /// </summary>
        private void UpdateBlurViewUnitSize(bool partialMode)
        {
            UpdateBG(partialMode);

            if (blurView != null)
            {
                blurView.BlurType = BlurView.BlurViewType.WallpaperAndBackgroundBlurNoRT;
                blurView.UnitSize = blurLayout!.UnitSize;
            }
        }

        /// <summary>
        /// Hands out the two host layouts: previewLayout for preview and topMenuLayout for topmenu;
        /// any other layer type yields null.
        /// </summary>
        public Layout? GetLayout(SystemLayerType type)
        {
            switch (type)
            {
                case SystemLayerType.preview: return previewLayout;
                case SystemLayerType.topmenu: return topMenuLayout;
            }

            return null;
        }

        /// <summary>
        /// Picks CC_Home_BG_Blur_Home when the color chip table has it and CC_BG1298 otherwise. The
        /// chip is assigned to previewLayout only when it differs from the current one, so repeated
        /// calls from show, focus and mode changes do not reassign the same theme.
        /// </summary>
        private void UpdateBG(bool partialMode)
        {
            if (previewLayout.ThemeBackgroundColorChip !=
                (ColorChipTable.Instance.ExistColorChip("CC_Home_BG_Blur_Home") ? "CC_Home_BG_Blur_Home" : "CC_BG1298"))
            {
                previewLayout.ThemeBackgroundColorChip = ColorChipTable.Instance.ExistColorChip("CC_Home_BG_Blur_Home") ? "CC_Home_BG_Blur_Home" : "CC_BG1298";
            }
        }

        /// <summary>
        /// Sets the blur view's alternative dim color from CC_Home_BG_Blur_Tizen, falling back to
        /// CC_BG1298. It dereferences blurView, so OnShow calls it after CreateBlurView. An
        /// exception is logged with the selected page tile's ID and swallowed.
        /// </summary>
        private void UpdateLiteBG()
        {
            try
            {
                blurView!.AlternativeDimColor = ColorChipTable.Instance.GetColor(ColorChipTable.Instance.ExistColorChip("CC_Home_BG_Blur_Tizen") ? "CC_Home_BG_Blur_Tizen" : "CC_BG1298");
                FSLogger.DebugC("UpdateBlurView Color %s1", s1: blurView!.AlternativeDimColor?.ToString());
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("ID : %s1 -> BGColor : %s2", s1: CurrentStateManager.SelectedPageTile?.ID, s2: "CC_Home_BG_Blur_Tizen");
                FSLogger.Error(e);
            }
        }

        public Layout? GetBgLayout()
        {
            return bgFrame;
        }

        /// <summary>
        /// Acts only while registered by OnShow. On a Standby-to-On transition it activates the
        /// blur view, interactive when the mode is INTERACTIVE, then unregisters so the deferred
        /// activation runs once. OnHide unregisters before disposing the blur view, so the guard
        /// keeps this callback away from it.
        /// </summary>
        public void OnPowerChange(State current, State previous)
        {
            if (registerPowerCallback == false)
            {
                return;
            }

            if (current == State.On && previous == State.Standby)
            {
                blurView!.Activate(CurrentState.CurrentMode == ShowMode.INTERACTIVE ? true : false);
                UnregisterPowerCallback();
            }
        }

        /// <summary>
        /// Removes the listener through a new FSPowerManager instance and clears the flag; a second
        /// call does nothing.
        /// </summary>
        private void UnregisterPowerCallback()
        {
            if (registerPowerCallback)
            {
                FSPowerManager fSPowerManager = new FSPowerManager();
                fSPowerManager.RemoveListener(this);
                registerPowerCallback = false;
            }
        }

        /// <summary>
        /// The blur view must exist before UpdateLiteBG sets its dim color. In standby, activation
        /// is deferred to OnPowerChange by registering the listener once; otherwise the blur view
        /// is activated immediately. Opacity 1 restores content that OnHide set to 0.
        /// </summary>
        public void OnShow()
        {
            CreateBlurView();
            UpdateLiteBG();
            UpdateBG(partialMode);
            bgFrame.Show();

            FSPowerManager fSPowerManager = new FSPowerManager();
            if (fSPowerManager.PowerState() == State.Standby)
            {
                if (registerPowerCallback == false)
                {
                    fSPowerManager.SetListener(this);
                    registerPowerCallback = true;
                }
            }
            else
            {
                blurView!.Activate(CurrentState.CurrentMode == ShowMode.INTERACTIVE ? true : false);
            }

            contentFlexVLayout.Opacity = 1.0f;
        }

        /// <summary>
        /// Unregisters first so a later power change cannot reach the blur view, then deactivates
        /// it, hides the frame and disposes it through EraseUtil. The frame's layouts are kept,
        /// with content opacity set to 0, for the next OnShow.
        /// </summary>
        public void OnHide()
        {
            UnregisterPowerCallback();
            blurView?.Deactivate();
            bgFrame?.Hide();
            EraseUtil.DisposeAndErase(ref blurView);
            contentFlexVLayout.Opacity = 0.0f;
        }

        /// <summary>
        /// Tears down the tree built in the constructor. Handlers on the overlays, padding,
        /// indicator and indicator layout are detached before their views are disposed, and the
        /// focus subscription is removed. The key timer and blur view are released near the end,
        /// followed by the power listener.
        /// </summary>
        public void OnDestroy()
        {
            systemMenuBanner?.HideBanner();
            EraseUtil.DisposeAndEraseLayout(ref systemMenuBanner);
            CurrentState.FocusChanged -= CurrentStateFocusChanged;
            EraseUtil.DisposeAndEraseLayout(ref contentFlexVLayout);
            EraseUtil.DisposeAndEraseLayout(ref topMenuLayout);
            EraseUtil.DisposeAndEraseLayout(ref previewBGLayout);
            EraseUtil.DisposeAndEraseLayout(ref previewLayout);
            EraseUtil.DisposeAndEraseLayout(ref blurLayout);
            EraseUtil.DisposeAndEraseLayout(ref previewFlexH);

            if (indicatorLayout != null)
            {
                indicatorLayout.UIDirectionChangedEvent -= UIDirectionChangedEvent;
            }

            EraseUtil.DisposeAndEraseLayout(ref indicatorLayout);
            EraseUtil.DisposeAndEraseLayout(ref bgFrame);
            EraseUtil.DisposeAndEraseLayout(ref topmenuTouchBGLayout);

            if (topmenuTouchLayout != null)
            {
                topmenuTouchLayout.TouchEvent -= ContentLayoutTouchEvent;
                EraseUtil.DisposeAndEraseLayout(ref topmenuTouchLayout);
            }

            EraseUtil.DisposeAndEraseLayout(ref previewTouchBGLayout);

            if (previewTouchLayout != null)
            {
                previewTouchLayout.TouchEvent -= ContentLayoutTouchEvent;
            }

            EraseUtil.DisposeAndEraseLayout(ref previewTouchLayout);

            if (paddingComponent != null)
            {
                paddingComponent.TouchEvent -= PaddingComponentTouchEvent;
                EraseUtil.DisposeAndEraseComponent(ref paddingComponent);
            }

            if (indicator != null)
            {
                indicator.TouchEvent -= Indicator_TouchEvent;
                EraseUtil.DisposeAndEraseComponent(ref indicator);
            }

            EraseUtil.DisposeAndEraseTimer(ref keyTimer);

            EraseUtil.DisposeAndErase(ref blurView);
            UnregisterPowerCallback();
        }

        /// <summary>
        /// Re-applies window-dependent sizes after rotation. It records the portrait flag, sizes
        /// frame and content to the window, sets the preview and blur widths to the window width
        /// minus 20, and picks the portrait or landscape padding. It then resyncs the blur view,
        /// re-lays out, and raises both touch overlays above the content.
        /// </summary>
        private void UpdateSize()
        {
            currentPortraitMode = CurrentState.PortraitMode;
            bgFrame!.UnitSize = VPGUIConfig.WINDOW_SIZE;
            contentFlexVLayout.UnitSize = VPGUIConfig.WINDOW_SIZE;

            previewLayout!.UnitSizeWidth = VPGUIConfig.WINDOW_WIDTH - 20;
            blurLayout!.UnitSizeWidth = VPGUIConfig.WINDOW_WIDTH - 20;
            paddingComponent!.UnitSizeHeight = currentPortraitMode ? PORTRAIT_TOP_PADDING : TOP_PADDING;
            previewBGLayout!.UnitSizeWidth = VPGUIConfig.WINDOW_WIDTH;
            topMenuLayout!.UnitSizeWidth = VPGUIConfig.WINDOW_WIDTH;

            if (blurView != null)
            {
                blurView.UnitSize = blurLayout!.UnitSize;
            }

            previewLayout!.UpdateLayout();
            bgFrame!.UpdateLayout();
            contentFlexVLayout.UpdateLayout();

            previewTouchBGLayout.UpdateLayout();
            previewTouchBGLayout.RaiseToTop();

            topmenuTouchBGLayout.UpdateLayout();
            topmenuTouchBGLayout.RaiseToTop();
        }

        /// <summary>
        /// Rebuilds sizes on every orientation change; NeedToUpdateSize can be used to check first
        /// whether anything differs.
        /// </summary>
        public void OnAngleChanged()
        {
            UpdateSize();
        }

        /// <summary>
        /// Re-lays out only bgFrame and its children, not rootLayout.
        /// </summary>
        public void UpdateLayout()
        {
            bgFrame!.UpdateLayout();
        }
    }
}
