/*
 * Shows one banner at a time from a flattened list of every group's items and rotates through them
 * on a timer, on keys, on mouse wheel and pan gestures, and on events sent by the banner plugin.
 * tileViewList holds one BannerTileViewData per item in flattened order. tileViews is a two-slot
 * array: currentViewIndex is the banner on screen, and the other slot receives the incoming banner
 * before a slide animation swaps the two. SpreadBannerView and UnspreadBannerView toggle Focused,
 * move the pagination dots, fade them in, and stop or resume the rotation timer. The insert,
 * update, remove and reset callbacks keep tileViewList aligned with the view model's group and
 * item indexes, and OnDestroy detaches every handler before it disposes the views.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Service.ViewPlugin.Common;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Some methods index tileViewList directly with LastFocusItemIndex, while others flatten a
    /// group and item pair through GetBannerDataListIndex; the two give the same entry when all
    /// banners sit in group 0.
    /// </summary>
    internal class TopImmersiveBannerLayerView : LayerView
    {
        public static readonly String TYPE = "topimmersivebanner";
        /// <summary>
        /// BACKWARD picks the previous entry, and a newly created incoming view starts at
        /// UnitPositionX -5; FORWARD picks the next entry and starts at +5.
        /// </summary>
        private enum Direction
        {
            BACKWARD = 0,
            FORWARD = 1
        };

        private PanGestureDetector panGestureDetector = null;
        /// <summary>
        /// An item's entry sits at the sum of the item counts of all earlier groups plus its item
        /// index, so the list order must follow the model's group order.
        /// </summary>
        private List<BannerTileViewData> tileViewList = new List<BannerTileViewData>();
        /// <summary>
        /// Every banner view created here gets this same attribute instance, and its ViewHeight is
        /// refreshed from StyleData.ContentHeight in CreateLayerView and OnRelayout.
        /// </summary>
        private TileViewAttribute tileViewAttribute = new TileViewAttribute(1.0f, 1.0f, 62);
        private Layout baseTileViewLayout = null;
        private Layout baseLayout = null;
        private Layout basePaginationLayout = null;
        private Layout paginationLayout = null;
        private Pagination pagination = null;
        /// <summary>
        /// Holds 0 or 1 and is the tileViews slot on screen; MoveBanner sets it to the incoming
        /// slot only after the slide starts.
        /// </summary>
        private int currentViewIndex = 0;
        /// <summary>
        /// One slot holds the visible banner and the other holds the incoming banner during a
        /// slide, or stays empty once it is destroyed.
        /// </summary>
        private TileView[] tileViews = new TileView[2];
        private FluxAnimation moveAnimation = null;
        private FluxAnimation spreadAnimation = null;
        /// <summary>
        /// Auto-rotation timer; its interval starts at moveSlotDefaultInterval and can be replaced
        /// by a tile's scroll_interval in UpdateMoveSlotInterval.
        /// </summary>
        private Timer moveSlotTimer = null;
        /// <summary>
        /// Started by user moves; while it runs, MoveBanner and OnMoveAniFinished keep the spare
        /// slot alive, and its tick destroys that slot and stops itself.
        /// </summary>
        private Timer moveFinishedTimer = null;
        /// <summary>
        /// This and pangestureStartX hold the displacement summed over a pan gesture, not a start
        /// position; they are zeroed when a pan starts.
        /// </summary>
        private float pangestureStartY = 0;
        private float pangestureStartX = 0;
        /// <summary>
        /// Toggled only by RotationState events from the plugin; while it is false, each rotation
        /// tick logs and returns without moving.
        /// </summary>
        private bool isBannerAdReady = false;
        /// <summary>
        /// ItemClick stores whether the banner was spread at click time, so a later non-remote
        /// focus gain can spread it again with morphing.
        /// </summary>
        private bool isLastFocused = false;
        /// <summary>
        /// Timer interval in milliseconds, also used as the fallback when scroll_interval cannot be
        /// parsed.
        /// </summary>
        private readonly uint moveSlotDefaultInterval = 5000;
        private readonly int paginationDotSize = 4;
        private readonly UnitSize paginationSize = new UnitSize(43, 4);
        /// <summary>
        /// Top padding of the pagination container; the focused values are larger, so the dots sit
        /// lower while the banner is spread.
        /// </summary>
        private readonly int paginationUnfocusedPosY = 49;
        private readonly int paginationFocusedPosY = 119;
        private readonly int pagenationRightPadding = 20;
        private readonly int paginationUnfocusedPosY_Portrait = 33;
        private readonly int paginationFocusedPosY_Portrait = 63;
        private readonly int pagenationRightPadding_Portrait = 3;

        public TopImmersiveBannerLayerView(MultiLayerViewModel vm) : base(vm)
        {
            this.tag = "TopImmersiveBannerLayerView";
        }

        /// <summary>
        /// The description argument is not used; each call builds a new view on the given model.
        /// </summary>
        public static LayerView Alloc(MultiLayerViewModel vm, Description description)
        {
            FSLogger.DebugC("Alloc");
            return new TopImmersiveBannerLayerView(vm);
        }

        /// <summary>
        /// Builds layerBg, which holds baseTileViewLayout (the focus and key target that holds the
        /// banner views) and baseLayout (which holds the pagination). Timers are made before the
        /// pagination, and both exist before any banner callback can use them.
        /// </summary>
        protected override void CreateLayerView()
        {
            using (new CheckTime("Create ContentLayerBannerView"))
            {
                base.CreateLayerView();

                this.layerBg = new Layout(LayoutTypes.Frame) { Name = "layerBg" };
                this.layerBg.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                this.layerBg.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
                this.layerBg.LayoutParam.Padding.Right = 0;
                this.layerBg.LayoutParam.Padding.Top = 0;
                this.layerBg.LayoutParam.Padding.Bottom = 0;
                // With full content there is no left inset; otherwise the folded sidebar width is
                // left clear on the left.
                this.layerBg.LayoutParam.Padding.Left = StyleData.FullContent ? 0 : VPGUIConfig.SIDEBAR_FOLDED_WIDTH;
                this.layerBg.LayoutParam.ItemGap = 0;
                this.parentLayout.Add(this.layerBg);

                // Starts focusable, but CreateBannerView overwrites Focusable from each banner
                // view it creates.
                this.baseTileViewLayout = new Layout(LayoutTypes.Frame) { Name = "baseTileViewLayout", UnitSizeHeight = StyleData.ContentHeight, Focusable = true };
                this.baseTileViewLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                this.baseTileViewLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                this.baseTileViewLayout.KeyEvent += OnKeyEvent;
                this.baseTileViewLayout.FocusGained += this.OnFocusGained;
                this.baseTileViewLayout.FocusLost += this.OnFocusLost;
                this.layerBg.Add(this.baseTileViewLayout);

                // Must be set before any banner view is created, because CreateBannerView hands
                // this attribute to every view.
                tileViewAttribute.ViewHeight = StyleData.ContentHeight;

                CreateTimer();
                CreatePagination();

                FSLogger.DebugC("StyleData.ContentHeight : %d1", StyleData.ContentHeight);

                this.UpdateLayerStyleData();
                this.layerBg.UpdateLayout();
                this.parentLayout.UpdateLayout();

                // Unsubscribed in OnDestroy.
                CurrentState.TabChanged += CurrentStateTabChanged;
            }
        }

        /// <summary>
        /// Calls Start again only on a timer that is already running, logged as a restart; a
        /// stopped timer stays stopped when the tab changes.
        /// </summary>
        private void CurrentStateTabChanged()
        {
            if (moveSlotTimer != null && moveSlotTimer.IsRunning())
            {
                FSLogger.DebugC("Restart");
                moveSlotTimer.Start();
            }
        }

        private void CreateTimer()
        {
            /************************************
             *  moveSlotTimer
             *************************************/
            moveSlotTimer = new Timer(moveSlotDefaultInterval);
            // Returning true keeps the timer ticking in every branch. It advances only when both
            // tab and focused tile IDs exist, the plugin reported it is ready, the window has
            // focus, and the focused tile is the current tab tile; in every other case the tick
            // does nothing but log.
            moveSlotTimer.Tick += (source, e) =>
            {
                if (CurrentState.CurrentTabTile?.ID != null && CurrentState.FocusedTile?.ID != null)
                {
                    if (isBannerAdReady == false)
                    {
                        FSLogger.InfoC("isBannerAdReady : %s1", isBannerAdReady.ToString());
                        return true;
                    }

                    if (CurrentState.WindowFocused && CurrentState.CurrentTabTile.ID.Equals(CurrentState.FocusedTile.ID))
                    {
                        MoveBanner(Direction.FORWARD);
                    }
                    else
                    {
                        FSLogger.InfoC("CurrentState.FocusedTile.ID : %s1", CurrentState.FocusedTile.ID);
                    }
                }

                return true;
            };

            /************************************
             *  moveFinishedTimer
             *************************************/
            moveFinishedTimer = new Timer(3000);
            // Fires 3000 ms after the last user move. Because currentViewIndex already points at
            // the new banner, GetNextViewIndex names the outgoing slot, which is destroyed here;
            // Stop makes this a single shot per Start even though the handler returns true.
            moveFinishedTimer.Tick += (source, e) =>
            {
                FSLogger.InfoC("moveFinishedTimer.Tick");
                DestroyBannerView(GetNextViewIndex());
                moveFinishedTimer?.Stop();
                return true;
            };
        }

        /// <summary>
        /// Nesting is baseLayout, then basePaginationLayout (top-right, padded), then
        /// paginationLayout (43 by 4 units, bottom-right), then the dots. Wheel and pan are
        /// attached to basePaginationLayout, which UpdatePagination sizes to the whole window unit
        /// size, so they catch input over that area. The dots cannot take focus, touch or tap.
        /// </summary>
        private void CreatePagination()
        {
            FSLogger.DebugC("");

            // Create baseLayout ---------------------------------------------------------
            this.baseLayout = new Layout(LayoutTypes.Frame) { Name = "baseFrameLayout" };
            this.baseLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            this.baseLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            this.layerBg.Add(this.baseLayout);

            // Create basePaginationLayout ---------------------------------------------------
            this.basePaginationLayout = new Layout(LayoutTypes.Frame) { Name = "basePaginationLayout" };
            this.basePaginationLayout.LayoutParam.Padding.Top = this.paginationUnfocusedPosY;
            this.basePaginationLayout.LayoutParam.Padding.Right = this.pagenationRightPadding;
            this.basePaginationLayout.LayoutParam.Align = Aligns.TopRight;
            basePaginationLayout.WheelEvent += OnWheelEvent;
            this.baseLayout.Add(this.basePaginationLayout);

            // Create PanGestureDetector ---------------------------------------------------
            panGestureDetector = new PanGestureDetector();
            panGestureDetector.Attach(this.basePaginationLayout);
            panGestureDetector.Detected += OnPanGestureDetected;

            // Create paginationLayout ---------------------------------------------------
            this.paginationLayout = new Layout(LayoutTypes.Frame) { Name = "paginationLayout", UnitSize = paginationSize };
            this.paginationLayout.LayoutParam.Align = Aligns.BottomRight;
            this.basePaginationLayout.Add(this.paginationLayout);

            // Create Pagination ---------------------------------------------------
            this.pagination = new Pagination("C_Pagination_01") { Name = "pagination", Focusable = false, UnitSize = paginationSize };
            this.pagination.DotSize = new UnitSize(this.paginationDotSize, this.paginationDotSize);
            this.pagination.InputEnabler["Touch"] = false;
            this.pagination.InputEnabler["Tap"] = false;
            this.paginationLayout.Add(this.pagination);

            // Places the container for the current orientation and focus state; Focused is false
            // at creation, so the unfocused offsets apply.
            UpdatePagination();
        }

        /// <summary>
        /// Chooses the top and right padding from orientation and Focused. For example, in
        /// landscape while spread the top is 119 and the right is 20, and in portrait while not
        /// spread they are 33 and 3. Callers must set Focused first, as SpreadBannerView and
        /// UnspreadBannerView do.
        /// </summary>
        private void UpdatePagination()
        {
            FSLogger.DebugC("UpdatePagination - Focused : %s1", Focused.ToString());

            if (CurrentState.PortraitMode)
            {
                basePaginationLayout.LayoutParam.Padding.Top = Focused ? paginationFocusedPosY_Portrait : paginationUnfocusedPosY_Portrait;
                basePaginationLayout.LayoutParam.Padding.Right = pagenationRightPadding_Portrait;
            }
            else
            {
                basePaginationLayout.LayoutParam.Padding.Top = Focused ? paginationFocusedPosY : paginationUnfocusedPosY;
                basePaginationLayout.LayoutParam.Padding.Right = pagenationRightPadding;
            }

            basePaginationLayout.UnitSize = new UnitSize(VPGUIConfig.WINDOW_UNIT_WIDTH, VPGUIConfig.WINDOW_UNIT_HEIGHT);
            basePaginationLayout.UpdateLayout();
        }

        /// <summary>
        /// Hides the dots with fewer than two banners or when the layer is not focusable. Otherwise
        /// it resizes them only when the count changed: the width is 2 plus 4 per dot, so 5 banners
        /// give 2 + 5 × 4 = 22 units. CurrentStep is reset to LastFocusItemIndex only on that
        /// resize. The count is then pushed to the visible plugin.
        /// </summary>
        private void ResetPagination()
        {
            FSLogger.DebugC("");

            if (!IsMultiBanner() || this.baseTileViewLayout.Focusable == false)
            {
                this.pagination.Hide();
            }
            else
            {
                this.pagination.Show();
                if (this.pagination.TotalStep != tileViewList.Count)
                {
                    int methePadding = 2;
                    this.pagination.TotalStep = tileViewList.Count;
                    this.pagination.UnitSizeWidth = methePadding + (this.pagination.TotalStep * paginationDotSize);
                    this.basePaginationLayout.UpdateLayout();
                    this.pagination.CurrentStep = LastFocusItemIndex;
                }
            }

            if (tileViews[currentViewIndex] is ViewPluginWrapper vpWrapper)
            {
                FSLogger.InfoC("TileViewCount : %d1", tileViewList.Count);

                // The count goes to the plugin twice, once as a JSON attribute string and once as
                // a JObject action, matching the other plugin updates in this class.
                var attribute = new JsonMapPair();
                attribute.Add("TileViewCount", tileViewList.Count.ToString());

                vpWrapper.UpdateAttribute(attribute.ToJsonString());

                attribute.Dispose();

                JObject action = new();
                action.Add("TileViewCount", tileViewList.Count.ToString());
                vpWrapper.UpdateViewPlugin(action);
            }
        }

        /// <summary>
        /// Focus moves to the tab first so the rebuilt view is not left focused;
        /// SetLastFocusIndex(0, 0, …) resets the group index as well as the item index.
        /// </summary>
        private void ResetBannerView()
        {
            FSLogger.InfoC("Focused : %s1", Focused.ToString());
            
            if (Focused)
            {
                SetToTabFocus();
            }

            // The view is rebuilt from the first banner whenever one is left.
            if (tileViewList.Count > 0)
            {
                UpdateBannerView(0, 0);
                SetLastFocusIndex(0, 0, LastFocusOffset);
                pagination.CurrentStep = 0;
            }

            ResetPagination();
        }

        /// <summary>
        /// baseTileViewLayout is the component that receives focus and key events for this layer.
        /// </summary>
        public override ComponentBase BaseComponent()
        {
            return this.baseTileViewLayout;
        }

        /// <summary>
        /// Teardown order matters. The tab subscription and list go first, both banner slots are
        /// destroyed, and the model observer is removed so that no further insert, update or remove
        /// callback runs. Handlers come off each layout before it is disposed, and Finished comes
        /// off moveAnimation so OnMoveAniFinished cannot run against empty slots. The base class is
        /// torn down last.
        /// </summary>
        public override void OnDestroy()
        {
            FSLogger.DebugC("");

            CurrentState.TabChanged -= CurrentStateTabChanged;

            tileViewList.Clear();
            for(int i = 0; i < tileViews.Length; i++)
            {
                DestroyBannerView(i);
            }

            vm.RemoveObserver(this);
            
            if (this.baseTileViewLayout != null)
            {
                this.baseTileViewLayout.KeyEvent -= OnKeyEvent;
                this.baseTileViewLayout.FocusGained -= this.OnFocusGained;
                this.baseTileViewLayout.FocusLost -= this.OnFocusLost;
                EraseUtil.DisposeAndEraseLayout(ref this.baseTileViewLayout);
            }

            // dispose @tag baseLayout
            EraseUtil.DisposeAndEraseLayout(ref this.baseLayout);

            // dispose @tag PanGestureDetector
            if (panGestureDetector != null)
            {
                panGestureDetector.Detected -= OnPanGestureDetected;
                panGestureDetector = null;
            }

            // dispose @tag basePaginationLayout
            if (this.basePaginationLayout != null)
            {
                basePaginationLayout.WheelEvent -= OnWheelEvent;
            }
            EraseUtil.DisposeAndEraseLayout(ref this.basePaginationLayout);

            // dispose @tag paginationLayout
            EraseUtil.DisposeAndEraseLayout(ref this.paginationLayout);
            
            // dispose @tag pagination
            EraseUtil.DisposeAndEraseComponent(ref this.pagination);

            // dispose @tag moveAnimation
            if (moveAnimation != null)
            {
                moveAnimation.Finished -= OnMoveAniFinished;
                EraseUtil.DisposeAndEraseAni(ref this.moveAnimation);
            }

            // dispose @tag spreadAnimation
            EraseUtil.DisposeAndEraseAni(ref this.spreadAnimation);

            // dispose @tag moveSlotTimer
            EraseUtil.DisposeAndEraseTimer(ref this.moveSlotTimer);

            // dispose @tag moveFinishedTimer
            EraseUtil.DisposeAndEraseTimer(ref this.moveFinishedTimer);
            
            base.OnDestroy();
        }

        #region Key event processing
        /// <summary>
        /// Only key-down events are handled, and the return of true also consumes the matching
        /// releases. In RTL, Left and Right are swapped, so Left moves FORWARD. User moves pass
        /// true to start moveFinishedTimer. Keys other than Left, Right and Return return false and
        /// go on to other handlers.
        /// </summary>
        private bool OnKeyEvent(object sender, View.KeyEventArgs e)
        {
            if (e.Key.State != Key.StateType.Down)
            {
                return true;
            }

            string keyStr = e.Key.KeyPressedName;

            FSLogger.DebugC("OnKeyEvent, Pressed Key : %s1", keyStr);

            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                if (keyStr == "Left")
                {
                    keyStr = "Right";
                }
                else if (keyStr == "Right")
                {
                    keyStr = "Left";
                }
            }

            switch (keyStr)
            {
                case "Left":
                    MoveBanner(Direction.BACKWARD, true);
                    return true;
                case "Right":
                    MoveBanner(Direction.FORWARD, true);
                    return true;
                case "Return":
                    ItemClick(tileViewList[LastFocusItemIndex]);
                    return true;
            }

            return false;
        }

        private bool OnWheelEvent(object source, View.WheelEventArgs e)
        {
            // This logs before the wheel type is checked, so non-mouse wheels are logged too and
            // then left unhandled.
            FSLogger.InfoC("WheelEvent : %s1", e.Wheel.Z == -1 ? "Up" : "Down");
            if (e.Wheel.Type != Wheel.WheelType.MouseWheel)
            {
                return false;
            }

            // Z of -1 spreads the banner with morphing and clears isLastFocused; Z of 1 unspreads
            // it and sends focus to the tab. The return value reports whether the state changed.
            switch (e.Wheel.Z)
            {
                case -1:
                    isLastFocused = false;
                    return SpreadBannerView(true);
                case 1:
                    return UnspreadBannerView(true);
            }

            return false;
        }

        /// <summary>
        /// Only touch pans are handled, unless FLICK_ENABLE is "1", which lets any source through.
        /// On Finished the larger absolute axis decides: for a total of (-120, 30) X wins, and a
        /// negative X moves FORWARD in LTR and BACKWARD in RTL. Vertically, a negative Y unspreads
        /// and a positive Y spreads. Equal magnitudes count as horizontal, and zero on both axes
        /// does nothing.
        /// </summary>
        private void OnPanGestureDetected(object source, PanGestureDetector.DetectedEventArgs e)
        {
            String val = EnvironmentVariable.GetEnvironmentVariable("FLICK_ENABLE");

            if (e.PanGesture.Source == Gesture.SourceType.Touch || string.CompareOrdinal(val, "1") == 0)
            {
                if (e.PanGesture.State == Gesture.StateType.Started)
                {
                    // A new pan calls Start on the rotation timer, which starts it even if it was
                    // stopped.
                    moveSlotTimer.Start();

                    pangestureStartX = 0;
                    pangestureStartY = 0;
                }
                else if (e.PanGesture.State == Gesture.StateType.Continuing)
                {
                    pangestureStartX += e.PanGesture.ScreenDisplacement.X;
                    pangestureStartY += e.PanGesture.ScreenDisplacement.Y;
                }
                else if (e.PanGesture.State == Gesture.StateType.Finished)
                {
                    pangestureStartX += e.PanGesture.ScreenDisplacement.X;
                    pangestureStartY += e.PanGesture.ScreenDisplacement.Y;

                    if (Math.Abs(pangestureStartY) > Math.Abs(pangestureStartX))
                    {
                        if (pangestureStartY < 0)
                        {
                            UnspreadBannerView(true);
                        }
                        else if (pangestureStartY > 0)
                        {
                            SpreadBannerView(true);
                        }
                    }
                    else
                    {
                        if (pangestureStartX < 0)
                        {
                            MoveBanner(SystemProperty.Instance.UIDirection == UIDirection.LTR ? Direction.FORWARD : Direction.BACKWARD);
                        }
                        else if (pangestureStartX > 0)
                        {
                            MoveBanner(SystemProperty.Instance.UIDirection == UIDirection.LTR ? Direction.BACKWARD : Direction.FORWARD);
                        }
                    }
                }
            }
        }
        #endregion

        #region Banner View
        /// <summary>
        /// No-op with fewer than two banners. For user moves moveFinishedTimer is started first, so
        /// the spare slot is kept and rebound instead of being destroyed and rebuilt; timer-driven
        /// moves destroy and recreate it. A spread banner gets its video stopped and the new tile
        /// gets focus and TTS. The slide animation runs before currentViewIndex changes, because
        /// PlayMoveAnimation treats currentViewIndex as the outgoing view.
        /// </summary>
        private void MoveBanner(Direction direction, bool isNeedFinishedTimer = false)
        {
            FSLogger.InfoC("Direction : %s1", direction.ToString());

            if (!IsMultiBanner())
            {
                return;
            }

            if (isNeedFinishedTimer == true)
            {
                moveFinishedTimer?.Start();
            }
            
            if (Focused && tileViews[currentViewIndex] is ViewPluginWrapper viewPluginWrapper)
            {
                FSLogger.InfoC("VideoState : Stop");

                var attribute = new JsonMapPair();
                attribute.Add("VideoState", "Stop");

                viewPluginWrapper.UpdateAttribute(attribute.ToJsonString());

                attribute.Dispose();

                JObject action = new();
                action.Add("VideoState", "Stop");
                viewPluginWrapper.UpdateViewPlugin(action);
            }

            int newViewIndex = GetNextViewIndex();
            if (moveFinishedTimer == null || !moveFinishedTimer.IsRunning())
            {
                DestroyBannerView(newViewIndex);
            }

            // Hides the outgoing tile from the flattened group and item position before the index
            // changes.
            BannerTileViewData curData = GetBannerTileViewData(LastFocusGroupIndex, LastFocusItemIndex);
            if (curData != null)
            {
                TileVisibilityChanged(curData.TileViewModel?.Tile, false);
            }

            // Wraps at both ends: with 3 banners, FORWARD from index 2 gives 0 and BACKWARD from 0
            // gives 2.
            int newItemIndex = direction == Direction.BACKWARD ? GetPrevIndex() : GetNextIndex();
            BannerTileViewData newData = GetBannerTileViewData(LastFocusGroupIndex, newItemIndex);
            if (newData != null)
            {
                int dir = direction == Direction.BACKWARD ? -5 : 5;

                // A spare kept alive by moveFinishedTimer is rebound in place and keeps its
                // current position; only a newly created view is placed at the ±5 offset and
                // lowered below its siblings.
                if (tileViews[newViewIndex] is TileView tileView)
                {
                    FSLogger.InfoC("BannerView already exist");

                    tileView.Attribute = tileViewAttribute;
                    tileView.BindData(newData.TileViewModel);
                }
                else
                {
                    FSLogger.InfoC("Create BannerView");
                    tileViews[newViewIndex] = CreateBannerView(newData.TileViewModel);
                    tileViews[newViewIndex].UnitPositionX = dir;
                    tileViews[newViewIndex].LowerToBottom();
                }

                if (Focused)
                {
                    newData.TileViewModel?.Tile?.InvokeFocused();

                    LayerView.ttsData.SetTTSData(TtsPlayer.Mode.PAPER_BANNER, null, null, null, null, null);
                    tileViews[newViewIndex].OnFocused(newData.TileViewModel, MakeTTS.MakeTtsString(newData.TileViewModel, LayerView.ttsData));
                }

                // The dots, the focus index and the visibility all follow the new item before the
                // slide starts.
                pagination.CurrentStep = newItemIndex;
                SetLastFocusIndex(LastFocusGroupIndex, newItemIndex, LastFocusOffset);
                TileVisibilityChanged(newData.TileViewModel?.Tile, true);

                PlayMoveAnimation(newViewIndex, dir);
                currentViewIndex = newViewIndex;
            }
            // Runs even when no new entry was found, so the dots and the plugin's count stay in
            // sync.
            ResetPagination();
        }

        /// <summary>
        /// By the time the slide ends, GetNextViewIndex names the outgoing slot. It is destroyed
        /// now unless moveFinishedTimer runs, in which case that timer's tick destroys it later.
        /// </summary>
        private void OnMoveAniFinished(object sender, EventArgs e)
        {
            FSLogger.DebugC("");

            if (moveFinishedTimer == null || !moveFinishedTimer.IsRunning())
            {
                DestroyBannerView(GetNextViewIndex());
            }
        }

        /// <summary>
        /// Callers reach this and GetNextIndex only through MoveBanner, which requires at least two
        /// banners, so both results are valid list indexes.
        /// </summary>
        private int GetPrevIndex()
        {
            return ((LastFocusItemIndex - 1) < 0) ? tileViewList.Count - 1 : LastFocusItemIndex - 1;
        }

        private int GetNextIndex()
        {
            return ((LastFocusItemIndex + 1) >= tileViewList.Count) ? 0 : LastFocusItemIndex + 1;
        }

        /// <summary>
        /// With two slots this alternates 0 → 1 → 0.
        /// </summary>
        private int GetNextViewIndex()
        {
            return ((currentViewIndex + 1) >= tileViews.Length) ? 0 : currentViewIndex + 1;
        }

        /// <summary>
        /// Replaces only the visible slot. A missing entry is handled as a removal of that item,
        /// which can reset the banner to the first entry.
        /// </summary>
        private void UpdateBannerView(int groupIndex, int itemIndex)
        {
            FSLogger.DebugC("groupIndex : %d1, itemIndex : %d2", groupIndex, itemIndex);

            BannerTileViewData bannerData = GetBannerTileViewData(groupIndex, itemIndex);
            if (bannerData == null)
            {
                FSLogger.ErrorC("data is null");
                OnRemoveItem(groupIndex, itemIndex);
                return;
            }

            DestroyBannerView(currentViewIndex);
            tileViews[currentViewIndex] = CreateBannerView(bannerData.TileViewModel);
        }

        /// <summary>
        /// Remote-key focus always spreads without morphing. Other input spreads with morphing only
        /// when the last click happened while spread. The flag is cleared either way, so it applies
        /// to one focus gain at most.
        /// </summary>
        private void OnFocusGained(object sender, EventArgs eventArgs)
        {
            FSLogger.InfoC("CheckInputDeviceRemoteKey : %s1", Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey().ToString());

            if (Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                SpreadBannerView(false);
            }
            else if (isLastFocused)
            {
                SpreadBannerView(true);
            }

            isLastFocused = false;
        }

        /// <summary>
        /// Only remote-key focus loss unspreads, and it passes false so focus is returned with
        /// ReturnFocus instead of being sent to the tab.
        /// </summary>
        private void OnFocusLost(object sender, EventArgs eventArgs)
        {
            FSLogger.InfoC("");

            if (Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                UnspreadBannerView(false);
            }
            else
            {
                FSLogger.InfoC("Ignore the focus event when input device is not RemoteKey");
            }
        }

        /// <summary>
        /// Returns false without side effects if the layer is not focusable, is already spread, or
        /// the focus index is past the list end. With morphing it first forces focus onto
        /// baseTileViewLayout and asks the scroll view to morph around the root tile.
        /// Tile_FocusGained sets Focused and stops rotation before UpdatePagination reads Focused
        /// to pick the lower offsets.
        /// </summary>
        private bool SpreadBannerView(bool isNeedPlayMorphing = false)
        {
            FSLogger.InfoC("LastFocusItemIndex = %d1, tileViewList.Count = %d2", LastFocusItemIndex, tileViewList.Count);

            if (baseTileViewLayout.Focusable == false)
            {
                FSLogger.InfoC("It isn't focusable.");
                return false;
            }

            if (Focused)
            {
                FSLogger.InfoC("It has already focused.");
                return false;
            }

            if (LastFocusItemIndex >= tileViewList.Count)
            {
                FSLogger.ErrorC("Invalid Index.");
                return false;
            }

            if (isNeedPlayMorphing)
            {
                FocusManager.Instance.SetCurrentFocusView(baseTileViewLayout);
                ScrollViewEventHandler.GetInstance().SendDataEvent(ScrollViewEvent.PlayMorphing, new ScrollViewEventArgs(GetRootTile(), null, null, null));
            }

            LayerFocusGained();
            Tile_FocusGained(tileViewList[LastFocusItemIndex]);
            UpdatePagination();
            PlaySpreadAnimation();
            return true;
        }

        /// <summary>
        /// Returns false if not spread or if the index is out of range. isNeedTabFocus chooses
        /// between sending focus to the tab and returning it to where it was. Tile_FocusLost clears
        /// Focused and resumes rotation for multiple banners before the dots move back up.
        /// Exceptions are logged and swallowed, and the result is then still true.
        /// </summary>
        private bool UnspreadBannerView(bool isNeedTabFocus)
        {
            FSLogger.InfoC("LastFocusItemIndex = %d1, tileViewList.Count = %d2", LastFocusItemIndex, tileViewList.Count);

            try
            {
                if (!Focused)
                {
                    FSLogger.InfoC("It has already unfocused.");
                    return false;
                }

                if (LastFocusItemIndex >= tileViewList.Count)
                {
                    FSLogger.ErrorC("Invalid Index.");
                    return false;
                }

                ScrollViewEvent scrollEvent = isNeedTabFocus ? ScrollViewEvent.SetToTabFocus : ScrollViewEvent.ReturnFocus;
                ScrollViewEventHandler.GetInstance().SendDataEvent(scrollEvent, null);
                Tile_FocusLost(tileViewList[LastFocusItemIndex]);
                UpdatePagination();
                PlaySpreadAnimation();
            }
            catch
            {
                FSLogger.ErrorC("Exception UnspreadBannerView");
            }

            return true;
        }

        /// <summary>
        /// With several banners a finished video advances like a timer move, without
        /// moveFinishedTimer; with one banner the plugin is told to play again.
        /// </summary>
        private void VideoCompletedEvent()
        {
            if (IsMultiBanner())
            {
                MoveBanner(Direction.FORWARD);
            }
            else if (tileViews[currentViewIndex] is ViewPluginWrapper viewPluginWrapper)
            {
                var attribute = new JsonMapPair();
                attribute.Add("VideoState", "Play");

                viewPluginWrapper.UpdateAttribute(attribute.ToJsonString());

                attribute.Dispose();

                JObject action = new();
                action.Add("VideoState", "Play");
                viewPluginWrapper.UpdateViewPlugin(action);
            }
        }

        /// <summary>
        /// A touch on the banner toggles it: a spread banner unspreads to the tab, and a folded one
        /// spreads with morphing when it is focusable.
        /// </summary>
        private void ItemTouchEvent()
        {
            FSLogger.InfoC("Focused : %s1", Focused.ToString());

            if (Focused)
            {
                UnspreadBannerView(true);
            }
            else
            {
                isLastFocused = false;

                if (baseTileViewLayout == null || baseTileViewLayout.Focusable == false)
                {
                    FSLogger.InfoC("View is not focusable");
                }
                else
                {
                    SpreadBannerView(true);
                }
            }
        }

        /// <summary>
        /// A spread banner is folded before the base class handles the scroll.
        /// </summary>
        public override void ScrollStarted()
        {
            if (Focused)
            {
                UnspreadBannerView(true);
            }

            base.ScrollStarted();
        }

        /// <summary>
        /// Does nothing unless LastFocusItemIndex lies within the list. If the model has no tile at
        /// the entry's position, every entry's view is rebuilt and the banner is reset to the first
        /// entry. A click accepted by the view is forwarded to the model and records the spread
        /// state in isLastFocused. A loading indicator is requested when the element's
        /// OnSelectLoadingTime is above 0; a missing element counts as 0.
        /// </summary>
        private void ItemClick(BannerTileViewData data)
        {
            if (!IsValidItemIndex())
            {
                return;
            }

            TileViewModel tile = vm.GetTileViewModel(data.GroupIndex, data.ItemIndex);
            if (tile == null)
            {
                FSLogger.ErrorC("Tile is null");

                foreach (BannerTileViewData bannerData in tileViewList)
                {
                    UpdateBannerView(bannerData.GroupIndex, bannerData.ItemIndex);
                }

                ResetBannerView();
                return;
            }

            if (tileViews[currentViewIndex] == null)
            {
                FSLogger.DebugC("Tile view is null, maybe out of screen!");
                return;
            }

            if (tileViews[currentViewIndex].OnSelected(tile))
            {
                FSLogger.DebugC("Invoke OnSelected event here");
                vm.OnItemClick(data.GroupIndex, data.ItemIndex);

                isLastFocused = Focused;
                FSLogger.InfoC("isLastFocused : %s1", isLastFocused.ToString());
            }
            else
            {
                FSLogger.DebugC("Invoke OnSelected event in tileview");
            }

            int loadingTime = tile?.CurrentElement?.OnSelectLoadingTime ?? 0;
            if (loadingTime > 0)
            {
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SHOW_ONSELECT_LOADING, new ViewEventArgs(tile.Tile, loadingTime));
            }
        }

        /// <summary>
        /// Flattens a group and item pair by adding the counts of the earlier groups. With group
        /// sizes [3, 2], (1, 1) gives 3 + 1 = 4. ResetViews passes an item index equal to the
        /// group's count to get the index just past that group.
        /// </summary>
        private int GetBannerDataListIndex(int groupindex, int itemIndex)
        {
            IReadOnlyList<TileViewModel> groups = vm.GetGroupList();
            IReadOnlyList<IReadOnlyList<TileViewModel>> datas = vm.GetDataList();

            int bannerIndex = 0;
            for (int i = 0; i < groupindex; i++)
            {
                bannerIndex += datas[i].Count;
            }

            bannerIndex += itemIndex;

            return bannerIndex;
        }

        /// <summary>
        /// A non-focusable banner sends focus to the tab yet reports success, and so does a layer
        /// already holding focus. With entries it takes focus and announces FocusGained. With an
        /// empty list it returns false. preFocusPositionX is only logged.
        /// </summary>
        internal override bool TrySetFocus(SetFocusType focusType, int preFocusPositionX = -1)
        {
            FSLogger.InfoC("focusType : %s1, preFocusPositionX : %d1", FSLogger.GetEnumName(focusType), preFocusPositionX);

            if (this.baseTileViewLayout == null)
            {
                return false;
            }

            if (baseTileViewLayout.Focusable == false)
            {
                FSLogger.InfoC("Banner is not focusable!!");
                SetToTabFocus();
                return true;
            }

            if (baseTileViewLayout.HasFocus())
            {
                return true;
            }

            if (tileViewList.Count > 0)
            {
                FSLogger.InfoC("FocusGained");
                FocusManager.Instance.SetCurrentFocusView(baseTileViewLayout);
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.SetFocus, new FocusState(FocusType.FocusGained));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets shared current-state values; it runs each time a banner with a model tile gains
        /// focus.
        /// </summary>
        private void UpdateWindowHintTvsState()
        {
            CurrentState.AutoPlayTimeForTV = CurrentState.AutoPlayType.AfterShow;
            CurrentState.WindowHintTvsState = "0";
        }

        /// <summary>
        /// Rotation stops while the banner is spread. The visible slot receives OnFocused with a
        /// PAPER_BANNER TTS string, and the model tile is told it is focused.
        /// </summary>
        private void Tile_FocusGained(BannerTileViewData data)
        {
            FSLogger.InfoC("");

            SetMoveSlotTimer(false);
            Focused = true;

            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.SetFocus, FocusType.ViewPluginWrapperFocusGained);

            TileViewModel tile = vm.GetTileViewModel(data.GroupIndex, data.ItemIndex);
            if (tile != null)
            {
                FSLogger.InfoC("tile=%s1", tile.Tile?.ID);

                LayerView.ttsData.SetTTSData(TtsPlayer.Mode.PAPER_BANNER, null, null, null, null, null);
                tileViews[currentViewIndex].OnFocused(tile, MakeTTS.MakeTtsString(tile, LayerView.ttsData));
                tile.Tile?.InvokeFocused();

                UpdateWindowHintTvsState();
            }
        }

        /// <summary>
        /// Rotation resumes only with two or more banners. The LostFocus event carries the same
        /// FocusType value that Tile_FocusGained sends with SetFocus.
        /// </summary>
        private void Tile_FocusLost(BannerTileViewData data)
        {
            FSLogger.InfoC("");
            SetMoveSlotTimer(true);
            Focused = false;

            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.LostFocus, FocusType.ViewPluginWrapperFocusGained);

            TileViewModel tile = vm.GetTileViewModel(data.GroupIndex, data.ItemIndex);
            if (tile != null)
            {
                FSLogger.InfoC("tile=%s1", tile.Tile?.ID);

                tileViews[currentViewIndex].OnUnfocused(tile);
                tile.Tile?.InvokeUnfocused();
            }
        }

        /// <summary>
        /// The animation is created once and reused. Stop and Clear drop any earlier target, and
        /// the dots snap to opacity 0 before fading back to 1, so every spread or unspread replays
        /// the fade.
        /// </summary>
        private void PlaySpreadAnimation()
        {
            FSLogger.InfoC("");

            if (spreadAnimation == null)
            {
                spreadAnimation = new FluxAnimation(500);
            }

            paginationLayout.Opacity = 0;

            spreadAnimation.Stop();
            spreadAnimation.Clear();
            spreadAnimation.AnimateTo(paginationLayout, "Opacity", 1.0f, 300, 500, null);
            spreadAnimation.Play();
        }

        /// <summary>
        /// Built once with the basic curve, with Finished hooked at creation so OnMoveAniFinished
        /// runs after each slide. Stop and Clear discard a slide still in progress before the new
        /// targets are added. The incoming view animates to position 0 and opacity 1, and the
        /// outgoing one animates to position 5 and opacity 0 for both directions.
        /// </summary>
        private void PlayMoveAnimation(int nextViewIndex, int nextViewPosX)
        {
            FSLogger.InfoC("");

            if (moveAnimation == null)
            {
                moveAnimation = new FluxAnimation(500);
                moveAnimation.DefaultAlphaFunction = new AlphaFunction(Constant.CURVE_BASIC_V1, Constant.CURVE_BASIC_V2);
                moveAnimation.Finished += OnMoveAniFinished;
            }

            moveAnimation.Stop();
            moveAnimation.Clear();

            moveAnimation.AnimateTo(tileViews[nextViewIndex], "UnitPositionX", 0, nextViewPosX, 500, null);
            moveAnimation.AnimateTo(tileViews[nextViewIndex], "Opacity", 1.0f, 0, 300, null);

            moveAnimation.AnimateTo(tileViews[currentViewIndex], "UnitPositionX", 5, 0, 500, null);
            moveAnimation.AnimateTo(tileViews[currentViewIndex], "Opacity", 0.0f, 0, 200, null);

            moveAnimation.Play();
        }

        /// <summary>
        /// Valid range is 0 to Count - 1; an empty list is always invalid.
        /// </summary>
        private bool IsValidItemIndex()
        {
            if (tileViewList.Count <= LastFocusItemIndex || LastFocusItemIndex < 0)
            {
                FSLogger.ErrorC("Index Error. tileViewList.Count : %d1, index : %d2 ", tileViewList.Count, LastFocusItemIndex);
                return false;
            }

            return true;
        }

        private bool IsMultiBanner()
        {
            return (tileViewList.Count > 1);
        }

        /// <summary>
        /// A start request starts the timer only if it is stopped, so repeated calls do not restart
        /// the countdown. With one banner or none, a start request stops it instead, and false
        /// always stops it.
        /// </summary>
        private void SetMoveSlotTimer(bool isStart)
        {
            if (isStart)
            {
                if (IsMultiBanner())
                {
                    if (!moveSlotTimer.IsRunning())
                    {
                        FSLogger.DebugC("Start");
                        moveSlotTimer.Start();
                    }
                }
                else
                {
                    FSLogger.DebugC("Stop : Sigle Banner.");
                    moveSlotTimer.Stop();
                }
            }
            else
            {
                FSLogger.DebugC("Stop");
                moveSlotTimer.Stop();
            }
        }

        /// <summary>
        /// Reads scroll_interval from the tile's UiExtensionObject JSON in invariant culture. A
        /// parse exception falls back to moveSlotDefaultInterval, and 0 or an unchanged value is
        /// ignored. A changed interval on a running timer is applied by calling Start again.
        /// Example: an interval of 5000 and scroll_interval "8000" give 8000. Every
        /// CreateBannerView call runs this, so the last view created sets the interval for all
        /// banners.
        /// </summary>
        private void UpdateMoveSlotInterval(TileViewModel tile)
        {
            FSLogger.DebugC("");

            if (moveSlotTimer == null)
            {
                return;
            }

            uint newInterval = moveSlotTimer.Interval;
            try
            {
                if (tile?.CurrentElement?.UiExtensionObject != null)
                {
                    JsonMap jsonMap = new JsonMap();
                    if (jsonMap.Parse(tile.CurrentElement.UiExtensionObject))
                    {
                        newInterval = uint.Parse(jsonMap.GetValueStr(jsonMap.GetNode("scroll_interval")), global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    }
                    jsonMap.Dispose();
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                newInterval = moveSlotDefaultInterval;
            }
            finally
            {
                if (moveSlotTimer.Interval != newInterval && newInterval != 0)
                {
                    FSLogger.InfoC("interval : %d1 -> %d2", moveSlotTimer.Interval, newInterval);

                    moveSlotTimer.Interval = newInterval;

                    if (moveSlotTimer.IsRunning())
                    {
                        FSLogger.InfoC("Restart");
                        moveSlotTimer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// With remote-key input focus goes to the tab through the scroll view; with other input
        /// the banner is unspread toward the tab.
        /// </summary>
        private void SetToTabFocus()
        {
            FSLogger.InfoC("");

            if (Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                ScrollViewEventHandler.GetInstance().SendDataEvent(ScrollViewEvent.SetToTabFocus);
            }
            else
            {
                UnspreadBannerView(true);
            }
        }
        #endregion

        #region ViewPluginApp
        /// <summary>
        /// When the item index equals the focus item index, the visible slot is rebuilt from the
        /// new tile before the entry is stored. List.Insert needs the flattened index to be at most
        /// the current count. If the rebuilt banner was spread, focus moves to the tab.
        /// </summary>
        private void CreateBannerTile(int groupIndex, int itemIndex, TileViewModel tile)
        {
            FSLogger.InfoC("");

            TileView moveView = null;
            if (LastFocusItemIndex == itemIndex)
            {
                DestroyBannerView(currentViewIndex);
                moveView = CreateBannerView(tile);
                tileViews[currentViewIndex] = moveView;
            }

            int bannerIndex = GetBannerDataListIndex(groupIndex, itemIndex);
            BannerTileViewData newData = new BannerTileViewData(groupIndex, itemIndex, null, tile);
            tileViewList.Insert(bannerIndex, newData);

            FSLogger.DebugC("CreateBannerTile groupIndex = %d1, itemIndex = %d2, tile = %s1, InsertIndex = %d3", groupIndex, itemIndex, tile.Tile?.ID, bannerIndex);
            if (Focused && LastFocusItemIndex == itemIndex)
            {
                FSLogger.InfoC("current banner tile is re-create.");
                SetToTabFocus();
            }
        }

        /// <summary>
        /// Types that pass plugin verification get a ViewPluginWrapper and every other type gets an
        /// EmptyTileView. Plugin events are subscribed here and unsubscribed in DestroyBannerView.
        /// The layer's focusability is overwritten from the plugin's GetFocusable, so an
        /// EmptyTileView makes the whole banner unfocusable.
        /// </summary>
        private TileView CreateBannerView(TileViewModel tile)
        {
            FSLogger.InfoC("Begin - tile : %s1", tile.Tile?.ID);

            TileView tileView = null;
            if (ViewPluginManager.GetInstance().Verification(tile.Type))
            {
                tileView = new ViewPluginWrapper(tileViewAttribute);
            }
            else
            {
                tileView = new EmptyTileView(tileViewAttribute);
            }

            tileView.Attribute = tileViewAttribute;
            tileView.TileType = tile.Type;
            tileView.BindData(tile);

            if (tileView is ViewPluginWrapper viewPlugin)
            {
                viewPlugin.UpdateDummyResource(false);
                viewPlugin.WrapperDoAction += DoAction;
                viewPlugin.WrapperViewPluginEvent += OnViewPluginEvent;
            }

            baseTileViewLayout.Focusable = (tileView as ViewPluginWrapper)?.GetFocusable() ?? false;
            FSLogger.InfoC("Focusable : %s1", baseTileViewLayout.Focusable.ToString());
            baseTileViewLayout.Add(tileView);

            UpdateMoveSlotInterval(tile);

            FSLogger.InfoC("End");
            return tileView;
        }

        /// <summary>
        /// Checks keys in a fixed order, and the first key whose value matches ends the handling; a
        /// key with another value falls through to the next check. RotationState Start starts the
        /// timer only on the change from not ready to ready, so repeated Start events do not reset
        /// the countdown.
        /// </summary>
        private void OnViewPluginEvent(Component component, string sendData)
        {
            FSLogger.InfoC("send Data : %s1", sendData);

            JsonMap jsonMap = new JsonMap();
            jsonMap.Parse(sendData);
            JsonMapNode node = IntPtr.Zero;

            node = jsonMap.GetNode("VideoState");
            if (jsonMap.CheckValueStr(node, "Completed"))
            {
                VideoCompletedEvent();
                return;
            }

            node = jsonMap.GetNode("ViewState");
            if (jsonMap.CheckValueStr(node, "Touch"))
            {
                ItemTouchEvent();
                return;
            }

            node = jsonMap.GetNode("ButtonState");
            if (jsonMap.CheckValueStr(node, "Touch"))
            {
                ItemClick(tileViewList[LastFocusItemIndex]);
                UnspreadBannerView(false);
                return;
            }

            node = jsonMap.GetNode("ArrowState");
            if (jsonMap.CheckValueStr(node, "LeftTouch"))
            {
                MoveBanner(Direction.BACKWARD, true);
                return;
            }
            else if (jsonMap.CheckValueStr(node, "RightTouch"))
            {
                MoveBanner(Direction.FORWARD, true);
                return;
            }

            node = jsonMap.GetNode("RotationState");
            if (jsonMap.CheckValueStr(node, "Stop"))
            {
                moveSlotTimer.Stop();
                isBannerAdReady = false;
            }
            else if (jsonMap.CheckValueStr(node, "Start"))
            {
                if (isBannerAdReady == false)
                {
                    moveSlotTimer.Start();
                }
                isBannerAdReady = true;
            }
        }

        /// <summary>
        /// Same actions as OnViewPluginEvent for a JObject payload, but the else-if chain looks
        /// only at the first present key, so a VideoState other than Completed stops all further
        /// checks.
        /// </summary>
        private void DoAction(Component component, JObject obj)
        {
            FSLogger.InfoC("");

            if (obj["VideoState"] != null)
            {
                FSLogger.DebugC("VideoState : %s1", obj["VideoState"].ToString());
                if (obj["VideoState"].ToString() == "Completed")
                {
                    VideoCompletedEvent();
                }
            }
            else if (obj["ViewState"] != null)
            {
                FSLogger.DebugC("ViewState : %s1", obj["ViewState"].ToString());
                if (obj["ViewState"].ToString() == "Touch")
                {
                    ItemTouchEvent();
                }
            }
            else if (obj["ButtonState"] != null)
            {
                FSLogger.DebugC("ButtonState : %s1", obj["ButtonState"].ToString());
                if (obj["ButtonState"].ToString() == "Touch")
                {
                    ItemClick(tileViewList[LastFocusItemIndex]);
                    UnspreadBannerView(false);
                }
            }
            else if (obj["ArrowState"] != null)
            {
                FSLogger.DebugC("ArrowState : %s1", obj["ArrowState"].ToString());
                if (obj["ArrowState"].ToString() == "LeftTouch")
                {
                    MoveBanner(Direction.BACKWARD, true);
                }
                if (obj["ArrowState"].ToString() == "RightTouch")
                {
                    MoveBanner(Direction.FORWARD, true);
                }
            }
            else if (obj["RotationState"] != null)
            {
                FSLogger.DebugC("RotationState : %s1", obj["RotationState"].ToString());

                if (obj["RotationState"].ToString() == "Stop")
                {
                    moveSlotTimer.Stop();
                    isBannerAdReady = false;
                }
                else if (obj["RotationState"].ToString() == "Start")
                {
                    if (isBannerAdReady == false)
                    {
                        moveSlotTimer.Start();
                    }
                    isBannerAdReady = true;
                }
            }
        }
        #endregion

        #region TileViewListener

        /// <summary>
        /// The base class is always called with isPrecreation false. The entry is created, the
        /// layout and dots are refreshed, and rotation starts once a second banner exists.
        /// </summary>
        protected override void OnInsertTile(int groupIndex, int itemIndex, TileViewModel tile, bool isPrecreation = false)
        {
            FSLogger.InfoC("%s1.OnInsertTile %d1, %d2", tag, groupIndex, itemIndex);

            base.OnInsertTile(groupIndex, itemIndex, tile, false);

            CreateBannerTile(groupIndex, itemIndex, tile);

            this.baseTileViewLayout.UpdateLayout();
            ResetPagination();

            if (IsMultiBanner())
            {
                SetMoveSlotTimer(true);
            }
        }

        protected override void OnUpdateItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            FSLogger.InfoC("%s1.OnUpdateItem %d1, %d2", tag, groupIndex, itemIndex);

            // The base class runs first; UpdateBannerTile then replaces the entry and, when it is
            // the shown item, the visible view.
            base.OnUpdateItem(groupIndex, itemIndex, tile);

            UpdateBannerTile(groupIndex, itemIndex, tile);
        }

        protected override void OnRemoveItem(int groupIndex, int itemIndex)
        {
            FSLogger.InfoC("%s1.OnRemoveItem %d1, %d2", tag, groupIndex, itemIndex);

            // The shown-item test uses the group and item indexes from before the entry is
            // removed.
            base.OnRemoveItem(groupIndex, itemIndex);

            // Removing the shown banner resets to the first one after the entry is dropped.
            bool isShownItem = groupIndex == LastFocusGroupIndex && itemIndex == LastFocusItemIndex;
            if (isShownItem && Focused)
            {
                SetToTabFocus();
            }

            // The entry is removed by flattened index. An entry before the shown one moves the
            // focus index back by one.
            int bannerIndex = GetBannerDataListIndex(groupIndex, itemIndex);
            if (tileViewList.Count > bannerIndex)
            {
                tileViewList.RemoveAt(bannerIndex);
                if (bannerIndex < LastFocusItemIndex)
                {
                    SetLastFocusIndex(LastFocusGroupIndex, LastFocusItemIndex - 1, LastFocusOffset);
                }
            }

            if (isShownItem)
            {
                ResetBannerView();
            }

            ResetPagination();

            // Below two banners rotation stops.
            if (!IsMultiBanner())
            {
                SetMoveSlotTimer(false);
            }
        }

        /// <summary>
        /// Acts only when the base class reports a change and the focus index is inside the list.
        /// On screen, the shown tile is marked visible and rotation resumes. Off screen, it is
        /// hidden, rotation stops and a spread banner unspreads to the tab.
        /// </summary>
        internal override bool NotifyVisibilityChange(Tile tile, bool visible)
        {
            bool ret = base.NotifyVisibilityChange(tile, visible);
            if (ret && tileViewList.Count > LastFocusItemIndex)
            {
                TileViewModel newTile = vm.GetTileViewModel(tileViewList[LastFocusItemIndex].GroupIndex, tileViewList[LastFocusItemIndex].ItemIndex);
                TileVisibilityChanged(newTile?.Tile, DisplayedOnScreen);
                if (DisplayedOnScreen)
                {
                    SetMoveSlotTimer(true);
                }
                else
                {
                    SetMoveSlotTimer(false);

                    if (Focused)
                    {
                        UnspreadBannerView(true);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// A null tile is only logged.
        /// </summary>
        private void TileVisibilityChanged(Tile tile, bool tileVisible)
        {
            if (tileVisible)
            {
                FSLogger.InfoC("Content Tile.Show: %s1 (%s2)", tile?.ID, tile?.CurrentElement?.Title);
                tile?.InvokeShow();
            }
            else
            {
                FSLogger.InfoC("Content Tile.Hide: %s1 (%s2)", tile?.ID, tile?.CurrentElement?.Title);
                tile?.InvokeHide();
            }
        }
        #endregion

        #region TileView classes
        /// <summary>
        /// The focus item is reset to 0 with the group kept. Each non-null model tile then has its
        /// entry updated or created. Trace with group sizes [3, 2] and 7 stored entries: group 0
        /// rebuilds entries 0–2 and trims the list to 3, group 1 creates entries 3 and 4, and its
        /// trim at 5 removes nothing, leaving 5. Pagination and layer properties are refreshed
        /// last.
        /// </summary>
        public override void ResetViews(bool needDefaultFocus = true, TileViewModel defaultFocus = null, bool withControlBridge = false)
        {
            FSLogger.InfoC("%s1.ResetViews data=%s2", tag, TileUtils.Describe(vm.GetDataList()));

            base.ResetViews(needDefaultFocus, defaultFocus, withControlBridge);

            IReadOnlyList<IReadOnlyList<TileViewModel>> datas = vm.GetDataList();
            IReadOnlyList<TileViewModel> groups = vm.GetGroupList();

            SetLastFocusIndex(LastFocusGroupIndex, 0, LastFocusOffset);

            for (int groupIndex = 0; groupIndex < groups.Count; groupIndex++)
            {
                for (int itemIndex = 0; itemIndex < datas[groupIndex].Count; itemIndex++)
                {
                    TileViewModel tile = datas[groupIndex][itemIndex];
                    if (tile != null)
                    {
                        UpdateBannerList(groupIndex, itemIndex, tile);
                    }
                }

                // Entries past the group's last flattened index are trimmed from the end of the list.
                int groupEndIndex = GetBannerDataListIndex(groupIndex, datas[groupIndex].Count);
                if (tileViewList.Count > groupEndIndex)
                {
                    tileViewList.RemoveRange(groupEndIndex, tileViewList.Count - groupEndIndex);
                    FSLogger.DebugC("newData : %d1, tileViewList : %d2", groupEndIndex, tileViewList.Count);
                }
            }
            ResetPagination();

            SetLayerProperty(vm.GetRoot());
            FSLogger.DebugC("%s1.ResetViews done lastFocusGroupIndex %d1 lastFocusItemIndex %d2", tag, LastFocusGroupIndex, LastFocusItemIndex);
        }

        /// <summary>
        /// Chooses by whether an entry exists at the flattened position; both paths end in
        /// CreateBannerTile.
        /// </summary>
        private void UpdateBannerList(int groupIndex, int itemIndex, TileViewModel tile)
        {
            FSLogger.InfoC("groupIndex : %d1, itemIndex : %d2", groupIndex, itemIndex);

            BannerTileViewData bannerData = GetBannerTileViewData(groupIndex, itemIndex);
            if (bannerData != null)
            {
                FSLogger.DebugC("Update BannerView");
                UpdateBannerTile(groupIndex, itemIndex, tile);
            }
            else
            {
                FSLogger.DebugC("Create BannerView");
                CreateBannerTile(groupIndex, itemIndex, tile);
            }
        }

        /// <summary>
        /// Returns null when the flattened index is past the end of the list, as for a tile not yet
        /// inserted.
        /// </summary>
        private BannerTileViewData GetBannerTileViewData(int groupIndex, int itemIndex)
        {
            int bennerIndex = GetBannerDataListIndex(groupIndex, itemIndex);
            FSLogger.InfoC("BannerIndex = %d1, tileViewList.Count = %d2", bennerIndex, tileViewList.Count);
            if (bennerIndex < tileViewList.Count)
            {
                return tileViewList[bennerIndex];
            }

            return null;
        }

        /// <summary>
        /// Has no effect without a stored entry. Otherwise the entry is removed and a new one
        /// inserted at the same index, and CreateBannerTile also rebuilds the visible view when the
        /// item index matches the focus.
        /// </summary>
        private void UpdateBannerTile(int groupIndex, int itemIndex, TileViewModel tile)
        {
            FSLogger.InfoC("groupIndex : %d1, itemIndex : %d2", groupIndex, itemIndex);

            BannerTileViewData originData = GetBannerTileViewData(groupIndex, itemIndex);
            if (originData == null)
            {
                return;
            }

            FSLogger.DebugC("Re-create BannerView");

            DestroyBannerTile(groupIndex, itemIndex);
            CreateBannerTile(groupIndex, itemIndex, tile);
        }

        /// <summary>
        /// An empty slot is a no-op. Plugin handlers are removed before Dispose so the disposed
        /// wrapper cannot call back, and the slot is nulled so later type checks see it as empty.
        /// </summary>
        private void DestroyBannerView(int index)
        {
            if (tileViews[index] == null)
            {
                return;
            }
            FSLogger.InfoC("");

            if (tileViews[index] is ViewPluginWrapper viewPluginWrapper)
            {
                viewPluginWrapper.WrapperDoAction -= DoAction;
                viewPluginWrapper.WrapperViewPluginEvent -= OnViewPluginEvent;
            }
            tileViews[index].Dispose();
            tileViews[index] = null;
        }

        /// <summary>
        /// Removes only the list entry; no view is disposed here.
        /// </summary>
        private void DestroyBannerTile(int groupindex, int itemIndex)
        {
            int bnnerIndex = GetBannerDataListIndex(groupindex, itemIndex);
            tileViewList.RemoveAt(bnnerIndex);
        }
        #endregion

        /// <summary>
        /// The shared attribute takes the new content height before the visible view is rebound
        /// with it, while the container uses the layer height. The dots and the layout are
        /// refreshed afterwards.
        /// </summary>
        internal override void OnRelayout()
        {
            FSLogger.DebugC("");
            base.OnRelayout();

            tileViewAttribute.ViewHeight = StyleData.ContentHeight;
            baseTileViewLayout.UnitSizeHeight = StyleData.LayerHeight;
            TileView viewWrapper = tileViews[currentViewIndex];
            if (viewWrapper != null)
            {
                viewWrapper.Attribute = tileViewAttribute;
                viewWrapper.BindData(tileViewList[LastFocusItemIndex].TileViewModel);
            }

            UpdatePagination();
            this.baseTileViewLayout.UpdateLayout();
        }

        public override bool IsNeedDelayMorphingWithLongPress()
        {
            return false;
        }

        /// <summary>
        /// Morphing is reported only while the banner is focusable; the height is a fixed value for
        /// each orientation, 76 in portrait and 135 otherwise.
        /// </summary>
        public override int GetMorphingHeight(out bool morphing)
        {
            morphing = baseTileViewLayout.Focusable;

            return CurrentState.PortraitMode ? 76 : 135;
        }
    }
}
