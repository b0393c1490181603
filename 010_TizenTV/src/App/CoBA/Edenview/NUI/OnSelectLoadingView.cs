/*
 * Shows a full-window loading overlay on a background layer while a tile selection is being
 * handled, then fades it out and disposes it. Show builds or reuses the overlay views and picks
 * the background chip and spinner visibility from a feature flag, the tile's element and the
 * current fullscreen app. It then moves focus to a hidden focusable view that swallows key-down
 * events. Hide disposes the spinner and title at once and fades the remaining layout over 100 ms;
 * the animation's Finished handler then runs StopLoading to dispose the rest.
 */
using Tizen.NUI;
using System;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Service.ViewPlugin.Common;

using Config = Tizen.TV.System.Config;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    class OnSelectLoadingView
    {
        private Layer bgLayer = null;
        private Layout loadingLayout = null;
        private Layout loadingFlexV = null;
        private Loading loading = null;
        private TextBox title = null;
        private Component dummyComponent = null;
        private FluxAnimation hideAnimation = null;

        public OnSelectLoadingView(Layer bgLayer)
        {
            this.bgLayer = bgLayer;
            if (hideAnimation == null)
            {
                // The fade animation is created once per instance and reused across every
                // Show/Hide cycle; StopFinal leaves the animated opacity at its target value when
                // the animation is stopped.
                hideAnimation = new FluxAnimation(100)
                {
                    DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_FLUX_BASIC,
                    EndAction = Animation.EndActions.StopFinal
                };
                hideAnimation.Finished += HideAnimation_Finished;
            }
        }

        /// <summary>
        /// Runs only after a fade started by Hide completes, so the overlay is torn down once it
        /// has become fully transparent.
        /// </summary>
        private void HideAnimation_Finished(object sender, EventArgs e)
        {
            StopLoading();
            return;
        }

        /// <summary>
        /// Each view is built only while its field is null, so repeated calls reuse the existing
        /// views and only refresh the background chip and the spinner opacity. invisibleDim selects
        /// between two theme colour chips, and invisibleIcon hides the spinner.
        /// </summary>
        private void CreateLoadingAnimation(bool invisibleDim, bool invisibleIcon)
        {
            if (loadingLayout == null)
            {
                loadingLayout = new Layout()
                {
                    Name = "loadingLayout",
                    UnitSize = new UnitSize(GUIDef.WINDOW_UNIT_WIDTH, GUIDef.WINDOW_UNIT_HEIGHT)
                };
                loadingLayout.LayoutParam.ItemGap = 0;
                loadingLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                loadingLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                loadingLayout.LayoutParam.Align = Aligns.Center;
                // Touch and gesture dispatch is turned off, and the touch, hover and wheel
                // handlers all return true, so pointer input is consumed by the overlay instead of
                // reaching views beneath it.
                loadingLayout.DispatchTouchEvents = false;
                loadingLayout.DispatchGestureEvents = false;
                loadingLayout.TouchEvent += OnTouchEvent;
                loadingLayout.HoverEvent += OnHoverEvent;
                loadingLayout.WheelEvent += OnWheelEvent;
                loadingLayout.UpdateLayout();
                bgLayer.Add(loadingLayout);
            }
            FSLogger.Info("invisibleMode [" + (invisibleDim ? "true" : "false") + "]");
            loadingLayout.ThemeBackgroundColorChip = invisibleDim ? "CC_BG200" : "CC_Dim50" ;

            if (loadingFlexV == null)
            {
                loadingFlexV = new Layout();
                loadingFlexV.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                loadingFlexV.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                loadingFlexV.LayoutParam.Align = Aligns.Center;
                // The gap between spinner and title is 2 units in portrait mode and 3 otherwise.
                loadingFlexV.LayoutParam.ItemGap = CurrentState.PortraitMode ? 2 : 3;
                loadingLayout.Add(loadingFlexV);
            }
            if (loading == null)
            {
                loading = new Loading("C_Loading_01")
                {
                    Name = "loading",
                    UnitSize = new UnitSize(30, 30),
                    IndicatorSize = CurrentState.PortraitMode
                                    ? Loading.IndicatorSizeType.Medium
                                    : Loading.IndicatorSizeType.Large
                };
                loading.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
                loading.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                loadingFlexV.Add(loading);
            }
            // The spinner is hidden through opacity rather than removed, so it keeps its 30x30
            // slot in the layout.
            loading.Opacity = (invisibleIcon) ? 0f : 1f ;
            loading.UpdateLayout();
            if (title == null)
            {
                title = new TextBox("C_TextBoxSingleLine_01")
                {
                    UnitSize = CurrentState.PortraitMode
                    ? new UnitSize(12, 5)
                    : new UnitSize(12, 6),
                    PointSize = Constant.T24,
                    HorizontalAlign = HorizontalAlignment.Center,
                    VerticalAlign = VerticalAlignment.Center,
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.Center,
                    PivotPoint = PivotPoint.Center
                };
                loadingFlexV.Add(title);
            }
            if (dummyComponent == null)
            {
                // A 1x1 hidden but focusable view that Show gives focus to, so key presses go to
                // OnDummyKeyEvent while the overlay is up.
                dummyComponent = new Component()
                {
                    Focusable = true,
                    UnitSize = new UnitSize(1, 1)
                };
                dummyComponent.Hide();
                loadingLayout.Add(dummyComponent);
                dummyComponent.KeyEvent += OnDummyKeyEvent;
                dummyComponent.UpdateLayout();
            }
            loadingFlexV.UpdateLayout();
            loadingLayout.UpdateLayout();
        }

        private bool OnWheelEvent(object source, View.WheelEventArgs e)
        {
            return true;
        }

        private bool OnHoverEvent(object source, View.HoverEventArgs e)
        {
            return true;
        }

        private bool OnTouchEvent(object source, View.TouchEventArgs e)
        {
            return true;
        }

        private bool OnDummyKeyEvent(object sender, View.KeyEventArgs e)
        {
            FSLogger.Debug("OnDummyKeyEvent");
            // Key-down events are consumed; key-up and other states return false and continue
            // propagating.
            if ((e.Key as Key).State == Key.StateType.Down) return true;
            return false;
        }

        /// <summary>
        /// Event handlers are detached before disposal, and each field is passed by ref to the
        /// erase helpers.
        /// </summary>
        private void StopLoading()
        {
            FSLogger.Info("StopLoading");
            if (loadingLayout != null)
            {
                loadingLayout.WheelEvent -= OnWheelEvent;
                loadingLayout.TouchEvent -= OnTouchEvent;
                loadingLayout.HoverEvent -= OnHoverEvent;
            }
            EraseUtil.DisposeAndEraseLayout(ref loadingLayout);
            EraseUtil.DisposeAndEraseLayout(ref loadingFlexV);
            EraseUtil.DisposeAndEraseComponent(ref loading);
            EraseUtil.DisposeAndEraseComponent(ref title);
            if (dummyComponent != null)
            {
                // If the dummy still holds focus when it is erased, focus would be left on a
                // disposed view, so the page focus is requested before disposal.
                if (dummyComponent.HasFocus())
                {
                    FSLogger.Error("DummyComponent has focus !!!");
                    ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SET_FOCUS_TO_PAGE, false);
                }
                dummyComponent.KeyEvent -= OnDummyKeyEvent;
                EraseUtil.DisposeAndEraseComponent(ref dummyComponent);
            }
        }

        /// <summary>
        /// Final teardown: besides the overlay views it detaches and disposes the fade animation,
        /// which Show and Hide both rely on.
        /// </summary>
        public void DestroyItems()
        {
            StopLoading();
            hideAnimation.Finished -= HideAnimation_Finished;
            EraseUtil.DisposeAndEraseAni(ref hideAnimation);
        }

        internal void Show(Tile loadingTile)
        {
            // Stops a fade still running from an earlier Hide, so its Finished handler cannot
            // dispose the overlay that this call is about to build.
            hideAnimation.Stop();
            bool dimSupport = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/eden.loading_bg_dim_support");
            // The spinner is visible by default; only an element whose OnSelectLoadingVisible is
            // false turns invisibleMode on, and a null tile or element counts as visible.
            bool invisibleMode = !(loadingTile?.CurrentElement?.OnSelectLoadingVisible ?? true);
            string currentfullscreenAppID = Vconf.GetString("memory/appfw/current_fullscreen_appid");
            // GetParent is called with depth 2; when both this tile ID and the fullscreen app ID
            // match the literals below, the overlay also runs in invisible mode.
            Tile parentTile = NewPageModel.GetInstance().GetParent(loadingTile,2);
            if ((currentfullscreenAppID != null) && (parentTile?.ID != null))
            {
                FSLogger.Info("fullscrren appID : " + currentfullscreenAppID + ", parentTile : " + parentTile.ID);
                if (currentfullscreenAppID == "org.tizen.tv-viewer" && parentTile.ID == "s/source")
                {
                    invisibleMode = true;
                }
            }

            FSLogger.Info("dimSupport:" + (dimSupport ? "T" : "F") + ", loadingTile:" + (loadingTile == null ? "null" : "not null") + ", invisibleMode=" + (invisibleMode ? "T" : "F"));

            // Example: dimSupport true, tile non-null and visible gives invisibleDim false and
            // invisibleIcon false, so the Dim50 chip and a shown spinner are used. With dimSupport
            // false, invisibleDim becomes true. With a null tile, both arguments are true.
            CreateLoadingAnimation(!(!invisibleMode && dimSupport) || loadingTile == null
                                , invisibleMode || loadingTile == null);

            if (loadingLayout != null)
            {
                // Focus goes to the hidden dummy view so that key presses are swallowed by
                // OnDummyKeyEvent while loading is shown.
                FocusManager.Instance.SetCurrentFocusView(dummyComponent);
                loadingLayout.RaiseToTop();
                loadingLayout.Opacity = 1f;
            }
        }

        internal void Hide()
        {
            hideAnimation.Stop();
            // Only the spinner and title are removed immediately; the layout with its background
            // chip stays behind for the fade.
            EraseUtil.DisposeAndEraseComponent(ref loading);
            EraseUtil.DisposeAndEraseComponent(ref title);
            if (loadingLayout != null)
            {
                // The layout is kept on top so that the fading background still covers the page
                // until it becomes transparent.
                loadingLayout.RaiseToTop();
                hideAnimation.Clear();
                // Fades the layout's opacity to 0 between 0 and 100 ms; when it finishes,
                // HideAnimation_Finished calls StopLoading.
                hideAnimation.AnimateTo(loadingLayout, "Opacity", 0f, 0, 100);
                hideAnimation.Play();
            }
        }
    }
}
