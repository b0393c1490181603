/*
 * Scrolls a single Layout child inside the preset's view area, moved by pan gestures on that area
 * or by dragging either scroll bar. Drags move the content directly, while a finished pan turns
 * its velocity into a fling distance that plays as an animation; every pan amount is first clamped
 * by ValidateScrollAmount and dh so the content cannot travel past the view area's edges. After
 * each move and after layout, UpdateScrollBars resizes the bars, maps the content offset onto
 * their value range and shows them, and a timer later fades them out. The preset supplies the view
 * area, bars, shadows and motion type.
 */
using System;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.NUI.Binding;
using System.ComponentModel;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The OpenView component for scrolling large content.
    /// </summary>
    public class OpenView : Component
    {
        /// <summary>
        /// Multiplier that turns the pan's release velocity into a fling distance, e.g. a velocity
        /// of 2.5 gives a 250 move before clamping.
        /// </summary>
        private const int ScrollVelocityWeight = 100;
        /// <summary>
        /// Delay after the last scroll before the scroll bars fade out, unless the preset keeps
        /// them always displayed.
        /// </summary>
        private const int ScrollBarHideTimerMilliSec = 1200;

        /// <summary>
        /// Set by InitializeComponent; Initialize and nearly every handler dereference it, so it
        /// must be assigned before Initialize runs.
        /// </summary>
        private OpenViewPresetBase openViewPreset;
        /// <summary>
        /// The single Layout added through Add; scrolling works by changing its PositionX and
        /// PositionY, and most methods return early while it is null.
        /// </summary>
        private Layout content;
        private PanGestureDetector mainPanGestureDetector;
        private FluxAnimationPlayer scrollAnimationPlayer;
        /// <summary>
        /// Created lazily on the first save and reset to null after a restore, so null means there
        /// is nothing to restore.
        /// </summary>
        private Vector2 prevContentPosition = null;
        /// <summary>
        /// Filled by ScrollableUtil.GetRelatePosition on each clamp and reused afterwards.
        /// </summary>
        private Vector2 relatePosition = null;
        /// <summary>
        /// Reused for every pan event instead of allocating a new vector each time, and passed by
        /// ref so ValidateScrollAmount can clamp it in place.
        /// </summary>
        private Vector2 scrollAmountTemp = new Vector2(0, 0);
        private Vector2 scrollAmountTempForScrollBarEvent = new Vector2(0, 0);
        private Tizen.NUI.Timer scrollBarHideTimer;
        /// <summary>
        /// Buffer that GetPadding fills when the vertical bar's height is computed.
        /// </summary>
        private readonly PaddingType paddingType = new PaddingType(0, 0, 0, 0);
        private bool scrollShadowEnabled = false;
        private Aligns viewAreaAlignment = Aligns.TopLeft;
        private MotionSpec motionSpec;

        /// <summary>
        /// Creates a new instance of a OpenView
        /// </summary>
        /// <param name="presetName">Default preset name of OpenView </param>
        public OpenView(string presetName = "C_OpenView_01") : base(presetName)
        {
            // Hooks up the pan detector and scroll bar events; it reads openViewPreset, which must
            // already be set by this point.
            Initialize();
        }

        protected override void Dispose(DisposeTypes type)
        {
            // A second Dispose call returns here, so handlers are not removed twice.
            if (Disposed)
            {
                return;
            }
            if (type == DisposeTypes.Explicit)
            {
                if (mainPanGestureDetector != null)
                {
                    mainPanGestureDetector.Detected -= OnPanGestureDetected;
                    mainPanGestureDetector.Dispose();
                    mainPanGestureDetector = null;
                }

                openViewPreset.scrollBarH.PanGestureEvent -= OnScrollBarHGestureDetected;
                openViewPreset.scrollBarV.PanGestureEvent -= OnScrollBarVGestureDetected;

                if (scrollAnimationPlayer != null)
                {
                    scrollAnimationPlayer.Dispose();
                    scrollAnimationPlayer = null;
                }

                scrollAmountTemp?.Dispose();
                scrollAmountTemp = null;

                scrollAmountTempForScrollBarEvent?.Dispose();
                scrollAmountTempForScrollBarEvent = null;

                if (scrollBarHideTimer != null)
                {
                    scrollBarHideTimer.Tick -= OnScrollBarHideTimerTick;
                    scrollBarHideTimer.Dispose();
                    scrollBarHideTimer = null;
                }

                // The content is unparented only while it still belongs to this view, leaving it
                // alone if it was moved elsewhere.
                if (content != null && content.GetParent() == this)
                {
                    content.Unparent();
                }
            }
            base.Dispose(type);
        }

        /// <summary>
        /// Adds a child to the open view. <br/>
        /// Each OpenView can only own one layout child.<br/>
        /// Also only layout can be added to OpenView.
        /// </summary>
        public override void Add(View child)
        {
            // Null is ignored silently, but a second child or a non-Layout child throws, so the
            // view area holds at most one Layout.
            if (child == null)
            {
                return;
            }
            if (openViewPreset.viewArea.ChildCount > 0)
            {
                throw new InvalidOperationException("Only one layout can be added to OpenView.");
            }
            if (!(child is Layout layout))
            {
                throw new InvalidOperationException("Only layout can be added to OpenView.");
            }
            openViewPreset.viewArea.Add(layout);
            content = layout;
        }

        /// <summary>
        /// Updates the layout of the OpenView.
        /// </summary>
        public override void UpdateLayout()
        {
            // The shadow state is reapplied before the base layout runs.
            UpdateScrollShadowVisible();
            base.UpdateLayout();
        }

        /// <summary>
        /// The ScrollShadowEnabled property
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ScrollShadowEnabledProperty =
            BindableProperty.Create(nameof(ScrollShadowEnabled), typeof(bool), typeof(OpenView), defaultValue: false, propertyChanged: (bindable, oldValue, newValue) =>
            {
                // Forwards the new value to the private setter, which skips unchanged values and
                // shows or hides the shadow.
                var component = (OpenView)bindable;
                component.privateScrollShadowEnabled = (bool)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var component = (OpenView)bindable;
                // Reads the backing field, so the bindable default follows the value already held
                // by the view.
                return component.privateScrollShadowEnabled;
            });

        /// <summary>
        /// Get or set whether to use the scroll shadow on the OpenView component
        /// </summary>
        public bool ScrollShadowEnabled
        {
            get
            {
                return (bool)GetValue(ScrollShadowEnabledProperty);
            }
            set
            {
                SetValue(ScrollShadowEnabledProperty, value);
            }
        }

        /// <summary>
        /// The ViewAreaAlignment property
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ViewAreaAlignmentProperty =
            BindableProperty.Create(nameof(ViewAreaAlignment), typeof(Aligns), typeof(OpenView), defaultValue: default(Aligns), propertyChanged: (bindable, oldValue, newValue) =>
            {
                // Forwards to the private setter, which skips unchanged values and applies the new
                // alignment to the view area's layout.
                var component = (OpenView)bindable;
                component.privateViewAreaAlignment = (Aligns)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var component = (OpenView)bindable;
                return component.privateViewAreaAlignment;
            });

        /// <summary>
        /// Get or set the alignment of the content layout in OpenView
        /// </summary>
        public Aligns ViewAreaAlignment
        {
            get
            {
                return (Aligns)GetValue(ViewAreaAlignmentProperty);
            }
            set
            {
                SetValue(ViewAreaAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Backing logic for ScrollShadowEnabled: a change of value redraws the shadow at once,
        /// while setting the same value does nothing.
        /// </summary>
        private bool privateScrollShadowEnabled
        {
            get
            {
                return scrollShadowEnabled;
            }
            set
            {
                if (scrollShadowEnabled == value)
                {
                    return;
                }
                scrollShadowEnabled = value;
                UpdateScrollShadowVisible();
            }
        }

        /// <summary>
        /// Backing logic for ViewAreaAlignment: a changed value is written into the view area's
        /// layout parameters, and an unchanged one is ignored.
        /// </summary>
        private Aligns privateViewAreaAlignment
        {
            get
            {
                return viewAreaAlignment;
            }
            set
            {
                if (viewAreaAlignment == value)
                {
                    return;
                }
                viewAreaAlignment = value;
                UpdateContentPosition();
            }
        }

        /// <summary>
        /// Sizes are final once the base layout pass finishes, so the scroll bars are refreshed
        /// only after it.
        /// </summary>
        internal override void PostUpdateLayout()
        {
            base.PostUpdateLayout();
            UpdateScrollBars();
        }

        /// <summary>
        /// Accepts only OpenViewPresetBase presets and throws otherwise, because the view area,
        /// scroll bars and shadows used everywhere else come from that type.
        /// </summary>
        internal override void InitializeComponent(PresetBase preset)
        {
            if (preset is OpenViewPresetBase openViewPreset)
            {
                this.openViewPreset = openViewPreset;
            }
            else
            {
                throw new InvalidOperationException("the preset must be derived from OpenViewPresetBase");
            }
            base.InitializeComponent(preset);
        }

        /// <summary>
        /// The pan detector is attached to the view area rather than to this view, so only gestures
        /// over the content region scroll it.
        /// </summary>
        private void Initialize()
        {
            mainPanGestureDetector = new PanGestureDetector();
            mainPanGestureDetector.Attach(openViewPreset.viewArea);
            mainPanGestureDetector.Detected += OnPanGestureDetected;

            openViewPreset.scrollBarH.PanGestureEvent += OnScrollBarHGestureDetected;
            openViewPreset.scrollBarV.PanGestureEvent += OnScrollBarVGestureDetected;
        }

        private void UpdateScrollShadowVisible()
        {
            if (scrollShadowEnabled)
            {
                openViewPreset.ShowScrollShadow();
            }
            else
            {
                openViewPreset.HideScrollShadow();
            }
        }

        /// <summary>
        /// Ignores any mouse button but the primary one, and handles only the Started, Continuing
        /// and Finished states.
        /// </summary>
        private void OnPanGestureDetected(object source, PanGestureDetector.DetectedEventArgs e)
        {
            if (!GestureDetector.Instance.IsPrimaryMouseButton(e.PanGesture))
            {
                // Only mouse's primary button or touch is allowed.
                return;
            }
            switch (e.PanGesture.State)
            {
                // A new touch clears the amount and halts any running fling, so touching the
                // content stops it.
                case Gesture.StateType.Started:
                    scrollAmountTemp.X = scrollAmountTemp.Y = 0f;
                    StopScrollMotion();
                    break;

                // The displacement is the movement since the previous event, so each step is
                // clamped and applied without animation.
                case Gesture.StateType.Continuing:
                    scrollAmountTemp.X = e.PanGesture.ScreenDisplacement.X;
                    scrollAmountTemp.Y = e.PanGesture.ScreenDisplacement.Y;
                    ValidateScrollAmount(ref scrollAmountTemp);
                    MoveScroll(scrollAmountTemp, false);
                    break;

                // Release turns velocity into a distance, clamps it and animates it, giving the
                // fling.
                case Gesture.StateType.Finished:
                    scrollAmountTemp.X = e.PanGesture.ScreenVelocity.X * ScrollVelocityWeight;
                    scrollAmountTemp.Y = e.PanGesture.ScreenVelocity.Y * ScrollVelocityWeight;
                    ValidateScrollAmount(ref scrollAmountTemp);
                    MoveScroll(scrollAmountTemp, true);
                    break;
            }
        }

        /// <summary>
        /// Maps the bar value to a negative X offset, so value 300 puts the content at X = -300;
        /// Started and Dropped also stop any fling so it does not fight the drag.
        /// </summary>
        private void OnScrollBarHGestureDetected(object sender, ScrollBar.PanGestureArgs e)
        {
            if (content == null)
            {
                return;
            }

            if (e.DragAndDropMode == PanGestureState.DragAndDropMode.Started)
            {
                StopScrollMotion();
            }
            else if (e.DragAndDropMode == PanGestureState.DragAndDropMode.Dragging)
            {
                content.PositionX = -e.CurrentValue.Value;
            }
            else if (e.DragAndDropMode == PanGestureState.DragAndDropMode.Dropped)
            {
                StopScrollMotion();
                content.PositionX = -e.CurrentValue.Value;
            }
        }

        /// <summary>
        /// Same mapping as the horizontal handler on the Y axis: bar value 300 sets content Y to
        /// -300.
        /// </summary>
        private void OnScrollBarVGestureDetected(object sender, ScrollBar.PanGestureArgs e)
        {
            if (content == null)
            {
                return;
            }

            if (e.DragAndDropMode == PanGestureState.DragAndDropMode.Started)
            {
                StopScrollMotion();
            }
            else if (e.DragAndDropMode == PanGestureState.DragAndDropMode.Dragging)
            {
                content.PositionY = -e.CurrentValue.Value;
            }
            else if (e.DragAndDropMode == PanGestureState.DragAndDropMode.Dropped)
            {
                StopScrollMotion();
                content.PositionY = -e.CurrentValue.Value;
            }
        }

        /// <summary>
        /// Stores the content's current position in a reused vector, creating it on first use.
        /// </summary>
        private void SaveCurrentContentPosition()
        {
            if (content != null)
            {
                if (prevContentPosition == null)
                {
                    prevContentPosition = new Vector2();
                }
                prevContentPosition.X = (float)content.Position2D.X;
                prevContentPosition.Y = (float)content.Position2D.Y;
            }
        }

        /// <summary>
        /// Acts only when a position was saved and the content has moved since; the saved vector is
        /// clamped and applied as a move without animation, and the saved value is cleared in all
        /// cases.
        /// </summary>
        private void RestoreContentPosition()
        {
            if (content == null)
            {
                return;
            }

            if (prevContentPosition != null)
            {
                if (content.Position2D.X != prevContentPosition.X
                    || content.Position2D.Y != prevContentPosition.Y)
                {
                    ValidateScrollAmount(ref prevContentPosition);
                    MoveScroll(prevContentPosition, false);
                }
                prevContentPosition = null;
            }
        }

        /// <summary>
        /// Any opacity above zero counts as visible, so a bar still fading in or out is treated as
        /// shown.
        /// </summary>
        private bool IsScrollBarVisible(ScrollBar scrollBar)
        {
            return scrollBar.Opacity > 0f;
        }

        /// <summary>
        /// Clamps both axes of the amount in place against the content's current position and the
        /// view area's size; without content it leaves the amount unchanged.
        /// </summary>
        private void ValidateScrollAmount(ref Vector2 scrollAmount)
        {
            if (content == null)
            {
                return;
            }
            ScrollableUtil.GetRelatePosition(ref relatePosition, this, content);
            scrollAmount.X = dh(scrollAmount.X, (int)relatePosition.X,
                content.SizeWidth, openViewPreset.viewArea.SizeWidth);
            scrollAmount.Y = dh(scrollAmount.Y, (int)relatePosition.Y,
                content.SizeHeight, openViewPreset.viewArea.SizeHeight);
        }

        /// <summary>
        /// Returns the part of scrollTo that keeps the content inside the view area. With position
        /// -100, size 1000 and area 800, a scroll of -500 becomes -100, stopping the right edge at
        /// 800; a scroll of +300 becomes +100, stopping the left edge at 0. When the content is
        /// smaller than the area the second check wins, so it stays pinned at 0.
        /// </summary>
        internal static float dh(float scrollTo, int contentPosition, float contentSize, float viewAreaSize)
        {
            var diff = scrollTo;
            if (contentPosition + scrollTo + contentSize < viewAreaSize)
            {
                diff = viewAreaSize - contentSize - contentPosition;
            }
            if (contentPosition + scrollTo > 0f)
            {
                diff = -contentPosition;
            }
            return diff;
        }

        /// <summary>
        /// A zero amount, which clamping gives at either end, returns early so nothing is moved and
        /// the bars are not shown or refreshed.
        /// </summary>
        private void MoveScroll(Vector2 scrollAmount, bool animation)
        {
            if (content == null || scrollAmount == null || scrollAmount.Equals(Vector2.Zero))
            {
                return;
            }
            float amountX = scrollAmount[0];
            float amountY = scrollAmount[1];
            if (animation)
            {
                PlayScrollMotion(amountX, amountY);
            }
            else
            {
                content.PositionX += amountX;
                content.PositionY += amountY;
            }
            UpdateScrollBars();
        }

        /// <summary>
        /// Replaces any running fling with a new one that starts from the content's current
        /// position, animating only the axes whose amount is not zero.
        /// </summary>
        private void PlayScrollMotion(float amountX, float amountY)
        {
            if (content == null)
            {
                return;
            }

            StopScrollMotion();

            if (scrollAnimationPlayer == null)
            {
                scrollAnimationPlayer = new FluxAnimationPlayer();

                // The motion spec is looked up once, by the preset's motion type, when the player
                // is first created and is reused for every later fling.
                if (motionSpec == null)
                {
                    FluxLogger.InfoP("MotionType : %s1", FluxLogger.EnumToString(openViewPreset.MotionType));
                    MotionSpec.specTable.TryGetValue(openViewPreset.MotionType, out motionSpec);
                }
            }

            scrollAnimationPlayer.Clear();

            if (amountX != 0)
            {
                scrollAnimationPlayer.AnimateTo(content, "PositionX", content.PositionX + amountX, motionSpec.StartTime, motionSpec.EndTime, motionSpec.Curve);
            }
            if (amountY != 0)
            {
                scrollAnimationPlayer.AnimateTo(content, "PositionY", content.PositionY + amountY, motionSpec.StartTime, motionSpec.EndTime, motionSpec.Curve);
            }
            scrollAnimationPlayer.Play();
        }

        /// <summary>
        /// Only a playing animation is reset, so calling this when idle or before any fling does
        /// nothing.
        /// </summary>
        private void StopScrollMotion()
        {
            if (scrollAnimationPlayer?.State == FluxAnimationPlayer.States.Playing)
            {
                /**
                 * ScrollAnimationを終了させる場合には、Reset or Cancel を利用する。
                 * ScrollAnimationを途中で終了させても、内部を一旦リセットする機能が必要だった。
                 */
                scrollAnimationPlayer.Reset(FluxAnimationPlayer.EndActions.StopFinal);
            }
        }

        /// <summary>
        /// Shadows are raised before the bars, and UpdateScrollBarValue raises each bar afterwards,
        /// so the bars end up drawn above the shadows.
        /// </summary>
        private void UpdateScrollBars()
        {
            if (content == null)
            {
                return;
            }

            ScrollShadowRaiseToTop();
            UpdateScrollBarVisibility(openViewPreset.scrollBarH, content.SizeWidth, openViewPreset.viewArea.SizeWidth);
            UpdateScrollBarVisibility(openViewPreset.scrollBarV, content.SizeHeight, openViewPreset.viewArea.SizeHeight);
            UpdateScrollBarValue(openViewPreset.scrollBarH);
            UpdateScrollBarValue(openViewPreset.scrollBarV);
        }

        private void ScrollShadowRaiseToTop()
        {
            openViewPreset.scrollShadowLeft?.RaiseToTop();
            openViewPreset.scrollShadowTop?.RaiseToTop();
            openViewPreset.scrollShadowRight?.RaiseToTop();
            openViewPreset.scrollShadowBottom?.RaiseToTop();
        }

        /// <summary>
        /// Content that fits hides the bar at once; content that overflows shows a hidden bar and
        /// restarts the fade-out countdown.
        /// </summary>
        private void UpdateScrollBarVisibility(ScrollBar scrollBar, float contentSize, float viewAreaSize)
        {
            if (contentSize <= viewAreaSize)
            {
                HideScrollBar(scrollBar, true);
            }
            else
            {
                if (!IsScrollBarVisible(scrollBar))
                {
                    ShowScrollBar(scrollBar);
                }
                StartScrollBarHideTimer();
            }
        }

        /// <summary>
        /// Sizes the bar, then sets its range and thumb. With content 2000, view area 1000 and
        /// position -400, the range is 0 to 1000 and the value is 400; a 500-pixel bar gets a
        /// 250-pixel thumb (bar times area over content), converted to units.
        /// </summary>
        private void UpdateScrollBarValue(ScrollBar scrollBar)
        {
            if (content == null)
            {
                return;
            }

            float contentSize;
            float viewAreaSize;
            float contentPosition;
            float scrollBarSize;

            if (scrollBar.Direction == ScrollBar.DirectionType.Vertical)
            {
                openViewPreset.scrollBarV.GetPadding(paddingType);
                // The vertical bar's height is the component height minus the horizontal bar's
                // height and its own top and bottom padding, so the two bars do not overlap.
                scrollBar.SizeHeight = SizeHeight -
                    openViewPreset.scrollBarH.SizeHeight - (int)paddingType.Top - (int)paddingType.Bottom;
                scrollBar.UpdateLayout();

                contentSize = content.SizeHeight;
                viewAreaSize = openViewPreset.viewArea.SizeHeight;
                contentPosition = content.PositionY;
                scrollBarSize = scrollBar.SizeHeight;
            }
            else
            {
                // The horizontal bar spans the component's full unit width.
                scrollBar.UnitSizeWidth = UnitSizeWidth;
                scrollBar.UpdateLayout();

                contentSize = content.SizeWidth;
                viewAreaSize = openViewPreset.viewArea.SizeWidth;
                contentPosition = content.PositionX;
                scrollBarSize = scrollBar.SizeWidth;
            }

            scrollBar.RaiseToTop();
            scrollBar.MinValue = 0;
            scrollBar.MaxValue = (uint)(contentSize - viewAreaSize);
            scrollBar.CurrentValue = Math.Min(scrollBar.MaxValue, Math.Max((uint)Math.Abs(contentPosition), 0));
            int thumbSize = DisplayMetrics.Instance.PixelToUnit((int)((scrollBarSize * viewAreaSize) / contentSize));
            scrollBar.ScrollSize = scrollBar.Direction == ScrollBar.DirectionType.Vertical ?
                new UnitSize(1, thumbSize) : new UnitSize(thumbSize, 1);
        }

        /// <summary>
        /// Nothing is scheduled when the preset keeps the bars always displayed; otherwise the
        /// timer is created once and started again on every scroll bar refresh.
        /// </summary>
        private void StartScrollBarHideTimer()
        {
            if (openViewPreset.IsScrollBarAlwaysDisplayed)
            {
                return;
            }
            if (scrollBarHideTimer == null)
            {
                scrollBarHideTimer = new Timer(ScrollBarHideTimerMilliSec);
                scrollBarHideTimer.Tick += OnScrollBarHideTimerTick;
            }
            scrollBarHideTimer.Start();
        }

        private void ShowScrollBar(ScrollBar scrollBar)
        {
            scrollBar.ShowWithAppearAnimation();
        }

        /// <summary>
        /// Hidden bars are left alone; immediate hiding sets opacity to zero, otherwise the
        /// disappear animation runs.
        /// </summary>
        private void HideScrollBar(ScrollBar scrollBar, bool immediately)
        {
            if (!IsScrollBarVisible(scrollBar))
            {
                return;
            }
            if (immediately)
            {
                scrollBar.Opacity = 0f;
            }
            else
            {
                scrollBar.HideWithDisappearAnimation();
            }
        }

        /// <summary>
        /// Fades out both bars; returning false stops the NUI timer, so it fires once per start.
        /// </summary>
        private bool OnScrollBarHideTimerTick(object source, Timer.TickEventArgs e)
        {
            HideScrollBar(openViewPreset.scrollBarH, false);
            HideScrollBar(openViewPreset.scrollBarV, false);
            return false;
        }

        /// <summary>
        /// Applies the stored alignment to the view area's layout parameters.
        /// </summary>
        private void UpdateContentPosition()
        {
            openViewPreset.viewArea.LayoutParam.Align = viewAreaAlignment;
        }
    }
}
