/*
 * Routes pointer input on the list to scrolling, item dragging, item activation and a shared
 * on-screen mouse arrow. Pan gestures are split by editModeEnabled: in edit mode they move the
 * pressed item, and otherwise they scroll horizontally and may end in a flick followed by a focus
 * correction. Most changes reach scrollableView as queued RenderEvent objects and then
 * UpdateRendering, which keeps drag and scroll work in event order. Taps and long presses resolve
 * the item and dispatch a click, while hover events decide whether MouseArrow.Instance is shown
 * for this list. Window add and remove hooks connect or disconnect the renderer and the visibility
 * handler that pauses rendering or runs a deferred reset.
 */
using System;
using System.Linq;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.Application.Window;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.FLUX.Component.Extension
{
    public partial class NList : Component, IGraphicZoomGeometryUpdater
    {
        /// <summary>
        /// Runs only in edit mode with the primary button. Finished and Cancelled both go to
        /// DropDraggingItem, so an interrupted gesture still ends the drag, and any other state is
        /// ignored.
        /// </summary>
        private void OnItemDragPanGestureDetected(object source, PanGestureDetector.DetectedEventArgs e)
        {
            if (editModeEnabled == false)
            {
                return;
            }

            if (!GestureDetector.Instance.IsPrimaryMouseButton(e.PanGesture))
            {
                return;
            }

            switch (e.PanGesture.State)
            {
                case Gesture.StateType.Started:
                    PrepareDraggingItem(e);
                    break;
                case Gesture.StateType.Continuing:
                    DoDraggingItem(e);
                    break;
                case Gesture.StateType.Finished:
                case Gesture.StateType.Cancelled:
                    DropDraggingItem();
                    break;
            }
        }

        /// <summary>
        /// The inDraggingMode guard makes this a no-op when no drag was prepared, so
        /// ItemDragFinished fires at most once per ItemDragStarted. Clearing the flag first also
        /// makes repeated ends harmless.
        /// </summary>
        private void DropDraggingItem()
        {
            if (false == inDraggingMode)
            {
                return;
            }

            inDraggingMode = false;

            // Drag timers are stopped before DRAG_END is queued, so a timer tick cannot add events
            // after the end event.
            StopDragTimers();

            scrollableView.PutRenderEvent(new RenderEvent() { requestType = RenderEvent.EType.DRAG_END });
            UpdateRendering();

            ListEvent?.Invoke(this, new ListEventArgs() { EventType = ListEventType.ItemDragFinished });
        }

        /// <summary>
        /// Only horizontal displacement is forwarded, and it is truncated toward zero by the int
        /// cast. For example, 3.7 is sent as 3, and -0.4 passes the zero check but is sent as 0.
        /// </summary>
        private void DoDraggingItem(PanGestureDetector.DetectedEventArgs e)
        {
            if (false == inDraggingMode)
            {
                return;
            }

            if (0.0f == e.PanGesture.ScreenDisplacement.X)
            {
                return;
            }

            // Movement is forwarded only when the gesture's view is a Component, so pans on other
            // views do not move the dragged item.
            Component comp = e.View as Component;
            if (null != comp)
            {
                RenderEvent evt = new RenderEvent() { requestType = RenderEvent.EType.DRAG_MOVED };
                evt.drag.x = (int)e.PanGesture.ScreenDisplacement.X;
                scrollableView.PutRenderEvent(evt);
                scrollableView.isDirty = true;
                // Every forwarded move starts the 400 ms idle timer, and its tick queues DRAG_IDLE
                // once the item stops moving.
                dragIdleCheckTimer.Start();
                UpdateRendering();
            }
        }

        /// <summary>
        /// The idle timer is created lazily on the first drag and reused by later drags. The item
        /// index comes from the view's component ID and is split into group and position for the
        /// event, laid out as {group, groupIndex, -1, -1} with data {view, null}. inDraggingMode
        /// becomes true only after the event is raised, so DoDraggingItem ignores moves until
        /// preparation has completed.
        /// </summary>
        private void PrepareDraggingItem(PanGestureDetector.DetectedEventArgs e)
        {
            if (null == dragIdleCheckTimer)
            {
                // NUI.Timer takes its interval in milliseconds.
                dragIdleCheckTimer = new NUI.Timer(400);
                dragIdleCheckTimer.Tick += OnDragIdleCheckTimerTick;
            }

            int itemIndex = FindIndexByComponentID(e.View.ID);
            int group, groupIndex;
            ConvertMultigroupIndex(itemIndex, out group, out groupIndex);
            scrollableView.PutRenderEvent(new RenderEvent() { requestType = RenderEvent.EType.DRAG_PREPARE, linearIndex = itemIndex });

            ListEvent?.Invoke(this, new ListEventArgs() { EventType = ListEventType.ItemDragStarted, param = new int[4] { group, groupIndex, -1, -1 }, data = new object[2] { e.View, null } });

            inDraggingMode = true;
            UpdateRendering();
        }

        /// <summary>
        /// Returning false stops the NUI timer after this tick, so DRAG_IDLE is queued once per
        /// Start rather than repeatedly.
        /// </summary>
        private bool OnDragIdleCheckTimerTick(object source, NUI.Timer.TickEventArgs e)
        {
            scrollableView.PutRenderEvent(new RenderEvent() { requestType = RenderEvent.EType.DRAG_IDLE });
            UpdateRendering();
            return false;
        }

        /// <summary>
        /// On Leave or Interrupted, the arrow is hidden only if the pointer is really outside the
        /// list, and hoverLeaved records that. Down or Up clears the flag and re-evaluates the
        /// arrow. Returning false leaves the hover event unconsumed.
        /// </summary>
        private bool OnHovered(object source, NUI.BaseComponents.View.HoverEventArgs e)
        {
            switch (e.Hover.GetState(0))
            {
                case PointStateType.Leave:
                case PointStateType.Interrupted:
                    if (!IsInsidePosition(e.Hover.GetScreenPosition(0)))
                    {
                        hoverLeaved = true;
                        HideMouseArrow();
                    }
                    break;
                case PointStateType.Down:
                case PointStateType.Up:
                    hoverLeaved = false;
                    UpdateMouseArrow();
                    break;
            }

            return false;
        }

        /// <summary>
        /// The arrow is hidden when the input is not a mouse, the list is empty, edit mode is on,
        /// or the hover has left. It is also hidden without fixed focus when there is one item or
        /// everything fits. For example, with FixedFocus false, ContainerPixelWidth 1920 and
        /// TotalPageWidth 1800, there is nothing to page, so it is hidden.
        /// </summary>
        private void UpdateMouseArrow()
        {
            if (EnableMouseArrow == false)
            {
                return;
            }

            if (InputDeviceManager.Instance.CurrentDevice != CursorMgrUtilExtension.DevClass.Mouse
                || (scrollableView.FixedFocus == false && totalItemCount == 1)
                || totalItemCount == 0 || EditModeEnabled || hoverLeaved
                || (!scrollableView.FixedFocus && scrollableView.ContainerPixelWidth >= scrollableView.TotalPageWidth))
            {
                HideMouseArrow();
            }
            else
            {
                ShowMouseArrow();
            }
        }

        /// <summary>
        /// The arrow is a shared singleton, so calls on it go ahead only when
        /// MouseArrow.CheckAvailable accepts this list's clipRoot ID.
        /// </summary>
        private void HideMouseArrow()
        {
            if (MouseArrow.CheckAvailable(clipRoot.ID) == false)
            {
                return;
            }

            MouseArrow.Instance.HideWithAnimation();
        }

        /// <summary>
        /// The early return needs both EnableMouseArrow false and zero items. The first branch
        /// binds the arrow to clipRoot when it has no parent or another parent, passing the paging
        /// and hidden callbacks and the gradient style. When it is already bound and visible, it is
        /// repositioned only while the hover has not left. When it is bound but hidden, it is
        /// repositioned before it is shown, so it appears in the right place.
        /// </summary>
        private void ShowMouseArrow()
        {
            if (EnableMouseArrow == false && totalItemCount == 0)
            {
                return;
            }

            GetMouseArrowOffset(out float offsetX, out float offsetY);

            if (MouseArrow.Instance.PreParent == null || MouseArrow.Instance.PreParent.ID != clipRoot.ID)
            {
                MouseArrow.Instance.ResetInfo(clipRoot, OnMouseArrowExecute, OnMouseCursorHiddenEvent, offsetX, offsetY, MouseArrowType.GRADIENT_SOLID);
                MouseArrow.Instance.ShowWithAnimation();
                MouseArrow.Instance.UpdateLayout();
            }
            else
            {
                if (MouseArrow.Instance.IsVisible)
                {
                    if (!hoverLeaved)
                    {
                        MouseArrow.Instance.UpdateOffset(offsetX, offsetY);
                        MouseArrow.Instance.UpdateLayout();
                    }
                }
                else
                {
                    MouseArrow.Instance.UpdateOffset(offsetX, offsetY);
                    MouseArrow.Instance.UpdateLayout();
                    MouseArrow.Instance.ShowWithAnimation();
                }
            }

            // The disabled state is refreshed on every path, because visible-edge flags change as
            // the list scrolls.
            SetMouseArrowDisabledProperty();
        }

        /// <summary>
        /// With zero or one item both arguments are true. Otherwise the first argument follows
        /// firstItemVisible and the second follows lastItemVisible, so an arrow disables itself at
        /// the matching end of the content.
        /// </summary>
        private void SetMouseArrowDisabledProperty()
        {
            if (MouseArrow.CheckAvailable(clipRoot.ID) == false)
            {
                return;
            }

            if (totalItemCount <= 1)
            {
                MouseArrow.Instance.SetDisabledProperty(true, true);
            }
            else
            {
                MouseArrow.Instance.SetDisabledProperty(scrollableView.firstItemVisible, scrollableView.lastItemVisible);
            }
        }

        private void DestroyMouseArrow()
        {
            if (MouseArrow.CheckAvailable(clipRoot.ID) == false)
            {
                return;
            }

            MouseArrow.Instance.CleanInfo();
        }

        /// <summary>
        /// The row height comes from the first item's component, falling back to the focused item's
        /// component, then to the bridge's expected unit size. When the list is empty or has no
        /// bridge, the view area's height is used instead.
        /// </summary>
        private void GetMouseArrowOffset(out float offsetX, out float offsetY)
        {
            offsetX = 0.0f;
            offsetY = 0.0f;

            int unitSizeHeight;
            if (totalItemCount == 0 || ownBridge == null)
            {
                unitSizeHeight = viewArea.UnitSizeHeight;
            }
            else
            {
                Component comp = MAIN.NItems.ElementAtOrDefault(0)?.comp ?? MAIN.NItems.ElementAtOrDefault(scrollableView.CurrentFocusIndex)?.comp;
                if (null == comp)
                {
                    unitSizeHeight = ownBridge.ExpectedItemUnitSize().Height;
                }
                else
                {
                    unitSizeHeight = comp.UnitSizeHeight;
                }
            }

            // offsetY moves the arrow from clipRoot's vertical centre to the centre of the first
            // row, plus a configurable offset. For example, with a 600 px clip height, PositionY
            // 0, top padding 20 and a 200 px row: 0+20+100-300 = -180 px before the extra offset.
            float containerHeight = clipRoot.SizeHeight / 2;
            float itemHeight = viewArea.PositionY + scrollableView.ListPadding.Top + DisplayMetrics.Instance.UnitToPixel(unitSizeHeight) / 2;
            offsetY = itemHeight - containerHeight + DisplayMetrics.Instance.UnitToPixel(mouseArrowVerticalOffset);
            offsetX = DisplayMetrics.Instance.UnitToPixel(mouseArrowHorizontalOffset);
        }

        /// <summary>
        /// Handed to ResetInfo as the cursor-hidden callback, and it takes no action.
        /// </summary>
        private void OnMouseCursorHiddenEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Gesture scroll mode is entered for every arrow event, before the event type is checked.
        /// On press events, any direction other than PREVIOUS moves to the next page.
        /// </summary>
        private void OnMouseArrowExecute(object sender, MouseArrowExecuteEventArgs e)
        {
            EnterGestureScrollMode();

            MouseArrowItemType direction = e.MouseArrowItemType;

            switch (e.MouseArrowEventType)
            {
                case MouseArrowEventType.CONTAINER_PRESSED:
                case MouseArrowEventType.DOT_PRESSED:
                case MouseArrowEventType.GRADIENT_PRESSED:
                    if (direction == MouseArrowItemType.PREVIOUS)
                    {
                        MovePreviousPage();
                    }
                    else
                    {
                        MoveNextPage();
                    }
                    break;
            }
        }

        /// <summary>
        /// Always returns true, so the touch is consumed even when ignored. Touched is set on Down
        /// and cleared on Up, while other states leave it unchanged. Edit mode, a null component or
        /// a non-primary button skip the update.
        /// </summary>
        private bool OnTouchDetected(Component component, NUI.BaseComponents.View.TouchEventArgs e)
        {
            FluxExLogger.DebugP("[{%d1}] [{%s1}].[{%s2}] touch [{%s3}], {%s4}", ID, GetTypeName(), Name, e.Touch.GetState(0).ToString(), e.Touch.GetMouseButton(0).ToString(), LogType.INFO_);

            if (editModeEnabled || null == component || e.Touch.GetMouseButton(0) != MouseButton.Primary)
            {
                return true;
            }

            PointStateType state = e.Touch.GetState(0);
            if (state == PointStateType.Down)
            {
                component.Touched = true;
            }
            else if (state == PointStateType.Up)
            {
                component.Touched = false;
            }

            return true;
        }

        private void OnFocusChanged(int focusIndex)
        {
            FluxExLogger.InfoP("[{%s1}][{%d1}] change the focus to {%d2}", ID, Name, focusIndex, LogType.INFO_);
            // The false argument is passed through to UpdateFocus unchanged, as other non-animated
            // focus updates here do.
            UpdateFocus(focusIndex, false);
        }

        /// <summary>
        /// Chooses focus after a gesture scroll. With fixed focus, it moves to the first fully
        /// visible item, or resets if there is none. Otherwise the previous focus is clamped into
        /// the fully visible range: with visible items 5..9, a previous focus of 2 becomes 5, 12
        /// becomes 9 and 7 stays 7. It resets when the previous index has no item or no range is
        /// found.
        /// </summary>
        private void SetFocusToClosestFromPrevious()
        {
            // NeedUpdate is raised first so the focus change below is picked up by the next
            // render.
            scrollableView.NeedUpdate = true;

            int firstVisibleItemLinearIndex, lastVisibleItemLinearIndex;
            GetFirstAndLastVisibleItemLinearIndex(out firstVisibleItemLinearIndex, out lastVisibleItemLinearIndex);

            if (scrollableView.FixedFocus)
            {
                if (firstVisibleItemLinearIndex == -1)
                {
                    scrollableView.ResetFocus();
                }
                else
                {
                    UpdateFocus(firstVisibleItemLinearIndex, false);
                }
            }
            else
            {
                var item = (MAIN.NItems).ElementAtOrDefault(scrollableView.PreviousFocusIndex);

                if (null == item)
                {
                    scrollableView.ResetFocus();
                }
                else
                {
                    if ((firstVisibleItemLinearIndex == -1) || (lastVisibleItemLinearIndex == -1))
                    {
                        scrollableView.ResetFocus();
                    }
                    else
                    {
                        int newIndex;
                        if (scrollableView.PreviousFocusIndex < firstVisibleItemLinearIndex)
                        {
                            newIndex = firstVisibleItemLinearIndex;
                        }
                        else if (lastVisibleItemLinearIndex < scrollableView.PreviousFocusIndex)
                        {
                            newIndex = lastVisibleItemLinearIndex;
                        }
                        else
                        {
                            newIndex = scrollableView.PreviousFocusIndex;
                        }
                        UpdateFocus(newIndex, false);
                    }
                }
            }

            int group;
            if (ownBridge.GetGroupCount() == 1)
            {
                group = 0;
            }
            else
            {
                int groupIndex;
                ConvertMultigroupIndex(scrollableView.CurrentFocusIndex, out group, out groupIndex);
                ConvertLinearIndex(out group, group, 0);
            }

            UpdateRendering(1000);
        }

        /// <summary>
        /// Combines the container and in-group indices of the first and last completely visible
        /// items into linear indices. Callers treat -1 as "no such item".
        /// </summary>
        private void GetFirstAndLastVisibleItemLinearIndex(out int firstVisibleItemLinearIndex, out int lastVisibleItemLinearIndex)
        {
            int lastVisibleItemIndexInContainer, lastVisibleItemIndexInGroup;
            GetLastCompleteVisibleItemIndex(out lastVisibleItemIndexInContainer, out lastVisibleItemIndexInGroup);

            int firstVisibleItemIndexInContainer, firstVisibleItemIndexInGroup;
            GetFirstCompleteVisibleItemIndex(out firstVisibleItemIndexInContainer, out firstVisibleItemIndexInGroup);

            ConvertLinearIndex(out firstVisibleItemLinearIndex, firstVisibleItemIndexInContainer, firstVisibleItemIndexInGroup);
            ConvertLinearIndex(out lastVisibleItemLinearIndex, lastVisibleItemIndexInContainer, lastVisibleItemIndexInGroup);
        }

        /// <summary>
        /// Ignored in edit mode, so this handler and the item-drag handler never both act on one
        /// pan. Without fixed focus, it also ignores pans when content is narrower than the padded
        /// container. For example, container 1920 with 60 px padding each side leaves 1800, so a
        /// 1700 px content width returns early.
        /// </summary>
        private void OnPanGestureDetected(object source, PanGestureDetector.DetectedEventArgs e)
        {
            if (editModeEnabled)
            {
                return;
            }

            if (!GestureDetector.Instance.IsPrimaryMouseButton(e.PanGesture))
            {
                return;
            }

            if (!scrollableView.FixedFocus && scrollableView.TotalPageWidth < (scrollableView.ContainerPixelWidth - scrollableView.ListPadding.Left - scrollableView.ListPadding.Right))
            {
                return;
            }

            switch (e.PanGesture.State)
            {
                case Gesture.StateType.Started:
                    FluxExLogger.DebugP("[{%d1}] - State : Started", ID, LogType.INFO_);
                    lastGestureStateType = Gesture.StateType.Started;
                    EnterGestureScrollMode();
                    ListEvent?.Invoke(this, new ListEventArgs() { EventType = ListEventType.TouchScrollStarted, param = new int[4] });
                    break;
                case Gesture.StateType.Continuing:
                    {
                        // Each Continuing update scrolls by the truncated horizontal displacement.
                        // Vertical movement is ignored.
                        scrollableView.Scroll((int)e.PanGesture.ScreenDisplacement.X, 0);
                        scrollableView.NeedUpdate = true;

                        UpdateRendering(100);
                    }
                    break;
                case Gesture.StateType.Finished:
                    {
                        FluxExLogger.DebugP("[{%d1}] - State : Finished", ID, LogType.INFO_);

                        // execute flick motion.
                        bool gotoClosestFromPrevious = false;
                        // lastGestureStateType is not touched on Continuing, so it still reads
                        // Started at Finished for any pan whose start was seen here. A Finished
                        // without a recorded start skips the flick.
                        if (lastGestureStateType == Gesture.StateType.Started)
                            gotoClosestFromPrevious = DoFlick(e);

                        // When a flick starts, GestureScrollMode is left on and focus is not
                        // corrected here, because the list is still moving.
                        if (gotoClosestFromPrevious == false)
                        {
                            scrollableView.GestureScrollMode = false;
                            SetFocusToClosestFromPrevious();
                        }
                        UpdateRendering(2000);
                        lastGestureStateType = Gesture.StateType.Finished;
                        ListEvent?.Invoke(this, new ListEventArgs() { EventType = ListEventType.TouchScrollFinished, param = new int[4] });
                    }
                    break;
            }
        }

        /// <summary>
        /// Flicks happen for touch input, or for any source when the FLICK_ENABLE environment
        /// variable is "1". Velocity times FlickWeight gives a pixel distance, truncated toward
        /// zero. Distances under 5 units in either direction return false, so the caller settles
        /// focus instead.
        /// </summary>
        private bool DoFlick(PanGestureDetector.DetectedEventArgs e)
        {
            string envFlickEnable = Environment.GetEnvironmentVariable("FLICK_ENABLE");
            if (e.PanGesture.Source == Gesture.SourceType.Touch || envFlickEnable == "1")
            {
                int move_dist_screen = (int)(e.PanGesture.ScreenVelocity.X * Constants.FlickWeight); // Convert to pixel

                // If there is no flick motion then move to origin.
                if (Math.Abs(move_dist_screen) >= DisplayMetrics.Instance.UnitToPixel(5))
                {
                    scrollableView.Scroll(move_dist_screen, 0, false, (uint)Constants.FlickDuration);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Releases any pressed component with the pressed-to-normal animation, so a scroll does
        /// not leave an item looking pressed. Focus flags are cleared, and the current focus is
        /// re-applied only when its index maps to a valid group. GestureScrollMode is then set
        /// before StopScrollMotion, so any running scroll animation is halted while the gesture is
        /// in control.
        /// </summary>
        private void EnterGestureScrollMode()
        {
            if (null != Component.PressedComponent)
            {
                Component.EnablePressedToNormalAnimation = true;
                Component.PressedComponent.Touched = false;
            }

            int focusIndex = scrollableView.CurrentFocusIndex;
            scrollableView.FlagFocus = false;
            needToMoveInFocus = false;

            int group, groupIndex;
            if (ConvertMultigroupIndex(focusIndex, out group, out groupIndex))
            {
                UpdateFocus(focusIndex, true, false);
            }

            scrollableView.GestureScrollMode = true;
            scrollableView.StopScrollMotion();
        }

        /// <summary>
        /// Dispatches only for single-touch primary-button presses, and only in the Started state,
        /// so one press gives one LongPressExecute.
        /// </summary>
        private void OnLongPressGestureDetector(Component component, EventArgs eventArgs)
        {
            LongPressGestureDetector.DetectedEventArgs e = eventArgs as LongPressGestureDetector.DetectedEventArgs;
            if (null != e)
            {
                if (!GestureDetector.Instance.IsPrimaryMouseButton(e.LongPressGesture))
                {
                    return;
                }

                if(1 == e.LongPressGesture.NumberOfTouches)
                {
                    if (e.LongPressGesture.State == Gesture.StateType.Started)
                    {
                        OnGestureDetector(component, "LongPressExecute");
                    }
                }
            }
        }

        /// <summary>
        /// Components not found in the list (index -1) are ignored. Otherwise the index is recorded
        /// as lastTappedIndex and the pressed look is cleared before the click is dispatched with
        /// the given type string.
        /// </summary>
        private void OnGestureDetector(Component component, string type)
        {
            int index = FindIndexByComponentID(component.ID);
            if (-1 == index)
            {
                return;
            }
            lastTappedIndex = index;
            component.Touched = false;

            DispatchItemClicked(type, index);
        }
        
        /// <summary>
        /// Every primary-button tap dispatches "Execute", whatever its tap count, which is only
        /// logged.
        /// </summary>
        private void OnTapGestureDetector(Component component, EventArgs eventArgs)
        {
            TapGestureDetector.DetectedEventArgs e = eventArgs as TapGestureDetector.DetectedEventArgs;
            if (null != e)
            {
                FluxExLogger.DebugP("[{%d1}] [{%s1}].[{%s2}] - TapGesture NumberOfTap : [{%d2}], SourceType : {%s3}", ID, GetTypeName(), Name, (int)e.TapGesture.NumberOfTaps, e.TapGesture.Source.ToString(), LogType.INFO_);
                if (!GestureDetector.Instance.IsPrimaryMouseButton(e.TapGesture))
                {
                    return;
                }

                OnGestureDetector(component, "Execute");
            }
        }

        /// <summary>
        /// Detaches everything NList_AddedToWindow attaches. Setting window back to null lets a
        /// later add reconnect, because that handler checks for null.
        /// </summary>
        private void NList_RemovedFromWindow(object sender, EventArgs e)
        {
            if (null != scrollableView && null != scrollableView.window)
            {
                FluxExLogger.WarnP("[{%d1}] Pause FrameUpdateCallback", scrollableView.ID, LogType.INFO_0);
                scrollableView.window.VisibilityChanged -= OnWindowVisibilityChanged;
                scrollableView.DisconnectRenderer();
                scrollableView.window = null;
                scrollableView.windowID = 0;
            }
            FluxExLogger.InfoP("Removed from window", LogType.INFO_);
        }

        /// <summary>
        /// The null-window check keeps a repeated add from subscribing the visibility handler twice
        /// or reconnecting the renderer.
        /// </summary>
        private void NList_AddedToWindow(object sender, EventArgs e)
        {
            if (null != scrollableView && null == scrollableView.window)
            {
                FluxExLogger.WarnP("[{%d1}] Resume FrameUpdateCallback", scrollableView.ID, LogType.INFO_0);
                scrollableView.window = Window.Get(this);
                scrollableView.window.VisibilityChanged += OnWindowVisibilityChanged;
                scrollableView.windowID = scrollableView.window.GetResourceID();
                scrollableView.ConnectRenderer();
            }

            if (null != scrollableView)
            {
                FluxExLogger.InfoP("Added to window : {%d1}", scrollableView.windowID, LogType.INFO_);
            }
        }

        /// <summary>
        /// When shown, a pending reset is run once, with the flag cleared before NotifiedResetData,
        /// and rendering is unpaused. When hidden, rendering is marked paused.
        /// </summary>
        private void OnWindowVisibilityChanged(object sender, Window.VisibilityChangedEventArgs e)
        {
            if (e.Visibility)
            {
                if (true == scrollableView.IsResetRequired)
                {
                    FluxExLogger.InfoP("[{%s1}] Need to call Reset", Name, LogType.INFO_);
                    scrollableView.IsResetRequired = false;
                    NotifiedResetData();
                }

                scrollableView.IsAppPaused = false;
            }
            else
            {
                scrollableView.IsAppPaused = true;
            }
        }

        /// <summary>
        /// The container width in pixels and the clipping area are updated before the base layout
        /// runs. A bindable bridge is created lazily when an item template exists but no bridge is
        /// set. During a scale-factor change, group dividers are laid out again and
        /// SCALE_FACTOR_CHANGED is queued before the final render request.
        /// </summary>
        public override void UpdateLayout()
        {
            FluxExLogger.InfoP("[{%d2}]+[{%s1}]:UpdateLayout is called new Unit width [{%d1}]", UnitSizeWidth, ID, Name, LogType.INFO_);
            scrollableView.ContainerPixelWidth = DisplayMetrics.Instance.UnitToPixel(this.UnitSizeWidth);
            ExpandingClippingArea.UpdateClippingArea(this, clipRoot, viewArea);

            viewArea.SizeWidth = SizeWidth;
            viewArea.SizeHeight = SizeHeight;

            base.UpdateLayout();

            if (ownBridge == null)
            {
                if (itemTemplate != null)
                {
                    SetBridge(new NBindableBridge());
                }
            }

            if (PolicyManager.Instance.IsChangingScaleFactor)
            {
                foreach (NListGroupItem item in MAIN.GroupItems.Values)
                {
                    if (null != item.divider)
                    {
                        item.divider.UpdateLayout();
                    }
                }

                RenderEvent evt = new RenderEvent() { requestType = RenderEvent.EType.SCALE_FACTOR_CHANGED };
                scrollableView.PutRenderEvent(evt);
            }
            UpdateRendering(50);
        }
    }
}
