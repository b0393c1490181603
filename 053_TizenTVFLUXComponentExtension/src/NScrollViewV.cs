/*
 * A vertical scroll view that lays out items with ScrollViewLayoutV, turns wheel and pan input
 * into vertical scrolling, and tells the render side how to scroll to a newly focused item by
 * asking its bridge. OnFocusChanged from FocusManager is handled only while this view is focused:
 * OnFocusGained subscribes and OnFocusLost unsubscribes, and the handler drops this view's focus
 * when global focus leaves its subtree. The input-device handler is subscribed for the whole
 * lifetime and removed on explicit dispose. The morphing methods post UPDATE render events for the
 * focused item and force a render.
 */
using System;
using System.Collections.Concurrent;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.NUI;
using TVApplicationWindow = Tizen.TV.Application.Window;
using Tizen.TV.Application.Window; // RCU Pointing type
using Tizen.TV.FLUX.Rcu.Key;
using Tizen.TV.FLUX.Rcu.Constants;
using Tizen.TV.FLUX.Component.Extension;
using Tizen.TV.UIFW.UIConfig;
using System.ComponentModel;

namespace Tizen.TV.FLUX.Component.Extension
{
    public class NScrollViewV : ScrollableBase
    {
        /// <summary>
        /// When true, OnKey returns false for Up and Down without handling them, leaving vertical
        /// focus movement to other handlers.
        /// </summary>
        public bool AutoFocusEnabled { get; set; } = false;
        /// <summary>
        /// Records whether OnInstanceFocusChanged is attached, so repeated focus gains or losses
        /// never add or remove it twice.
        /// </summary>
        private bool isFocusChangedSubscribed = false;
        /// <summary>
        /// Set true only while TouchScrollFinished runs. Any UpdateFocus call during that time
        /// posts the default focus policy instead of the bridge's scroll type.
        /// </summary>
        private bool shouldIgnoreFocusPolicy = false;
        /// <summary>
        /// The view itself is not focusable. Wheel scrolling is enabled, and the input-device
        /// handler subscribed here is removed only in an explicit Dispose.
        /// </summary>
        public NScrollViewV(string preset = "C_NScrollViewV_01") : base(preset)
        {
            Focusable = false;
            WheelScrollEnabled = true;
            FocusableInTapEnabled = false;
            InputDeviceManager.Instance.FocusChangedEvent += OnInputDeviceFocusChangedEvent;
        }

        public override void UpdateLayout()
        {
            base.UpdateLayout();
        }

        public bool KeepItemMorphing
        {
            // Passes through to scrollableView.KeepMorphing; UnMorphFocusedItem resets it to
            // false.
            get => scrollableView.KeepMorphing;
            set => scrollableView.KeepMorphing = value;
        }

        /// <summary>
        /// Both handlers are removed only for explicit disposal. Removing OnInstanceFocusChanged
        /// when it was never added is a no-op for a C# event. The Disposed check makes a second
        /// call return early.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                FocusManager.Instance.FocusChanged -= OnInstanceFocusChanged;
                InputDeviceManager.Instance.FocusChangedEvent -= OnInputDeviceFocusChangedEvent;
            }
            base.Dispose(type);
        }

        /// <summary>
        /// Posts an UPDATE event that morphs the focused item. Width -1 is passed with the
        /// requested unit height, for example PlayFocusedItemMorphing(10) sends height 10 with
        /// morph type "None". If GetItem finds no focused item, it logs and returns without
        /// posting.
        /// </summary>
        public void PlayFocusedItemMorphing(int unitSizeHeight, string morphType = "None")
        {
            FluxLogger.InfoP("[%d1][%s1] focusIndex:[%d2],[%d3] unitSizeHeight:[%d4] morphType:[%s2]",
                (long)ID,
                scrollableView.FocusedGroupIndex,
                scrollableView.FocusedItemIndex,
                unitSizeHeight,
                9999999L,
                Name,
                morphType);

            ListItem item = GetItem(scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex);
            if (item == null)
            {
                FluxExLogger.ErrorP("[%d1][%s1] Exception !! Get focused item failed !! ", ID, 9999999L, 9999999L, 9999999L, 9999999L, Name);
                return;
            }

            RenderEvent rEvent = new RenderEvent();
            rEvent.requestType = RenderEvent.EType.UPDATE;
            rEvent.uid = item.UID;
            rEvent.indexGroup = scrollableView.FocusedGroupIndex;
            rEvent.indexItem = scrollableView.FocusedItemIndex;
            rEvent.update.width = -1;
            rEvent.update.height = unitSizeHeight;
            rEvent.update.morphType = morphType;
            rEvent.update.morphingOn = true;

            // Posting alone does not redraw, so UpdateRendering is forced right after so that the
            // morph shows at once.
            scrollableView.PostRenderEvent(rEvent);
            UpdateRendering(1000); // forced! need to give visual feedback of key event
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UnMorphFocusedItem()
        {
            FluxLogger.InfoP("[%d1][%s1] focusIndex:[%d2],[%d3]",
                (long)ID,
                scrollableView.FocusedGroupIndex,
                scrollableView.FocusedItemIndex,
                9999999L,
                9999999L,
                Name);

            ListItem item = GetItem(scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex);
            if (item == null)
            {
                FluxExLogger.ErrorP("[%d1][%s1] Exception !! Get focused item failed !! ", ID, 9999999L, 9999999L, 9999999L, 9999999L, Name);
                return;
            }

            RenderEvent renderEvent = new RenderEvent() { requestType = RenderEvent.EType.UPDATE };
            renderEvent.uid = item.UID;
            renderEvent.indexGroup = scrollableView.FocusedGroupIndex;
            renderEvent.indexItem = scrollableView.FocusedItemIndex;
            renderEvent.update.morphType = "Revert";
            renderEvent.update.morphingOn = true;

            scrollableView.PostRenderEvent(renderEvent);
            scrollableView.KeepMorphing = false;
            UpdateRendering(1000); // forced! need to give visual feedback of key event
        }

        public override bool OnKey(Key key)
        {
            if (AutoFocusEnabled && (key.KeyPressedName == "Up" || key.KeyPressedName == "Down"))
            {
                return false;
            }

            return base.OnKey(key);
        }

        internal override Radian PangestureDirection => null;

        /// <summary>
        /// Vertical item layout comes from ScrollViewLayoutV; the base type calls this to get its
        /// layout.
        /// </summary>
        internal override ScrollableLayout CreateScrollableLayout()
        {
            return new ScrollViewLayoutV();
        }

        internal override string ConvertWheelEventToKeyPressedName(View.WheelEventArgs e)
        {
            // Wheel events are mapped to a vertical key name, so the wheel scrolls the same way as
            // Up and Down.
            return GestureDetector.Instance.ConvertWheelEventToVertical(e);
        }

        /// <summary>
        /// Started begins a touch scroll. Each Continuing event scrolls by that event's vertical
        /// displacement, truncated to an int, and forces a render. Finished passes the vertical
        /// screen velocity to TouchScrollFinished with the focus policy suppressed. Other gesture
        /// states are ignored.
        /// </summary>
        internal override void OnPanGestureDetected(object source, PanGestureDetector.DetectedEventArgs e)
        {
            switch (e.PanGesture.State)
            {
                case Gesture.StateType.Started:
                    TouchScrollStarted();
                    break;

                case Gesture.StateType.Continuing:
                    scrollableView.Scroll((int)e.PanGesture.Displacement.Y, false);
                    UpdateRendering(10); // forced! need to give visual feedback of key event
                    break;

                case Gesture.StateType.Finished:
                    shouldIgnoreFocusPolicy = true;
                    TouchScrollFinished(e.PanGesture.Source, e.PanGesture.ScreenVelocity.Y);
                    shouldIgnoreFocusPolicy = false;
                    break;
            }
        }

        /// <summary>
        /// When the owning bridge is a ScrollViewBridge and the indices are valid, an
        /// UPDATE_FOCUSPOLICY event is posted before base.UpdateFocus moves focus. The policy is
        /// the bridge's scroll type, or the default while a touch scroll is finishing. Only the
        /// Offset type adds an offset, converted from units to pixels; for example, GetUnitOffset
        /// returning 4 sends UnitToPixel(4). Any other owner skips straight to the base call.
        /// </summary>
        internal override void UpdateFocus(int focusGroupIndex, int focusItemIndex, bool focusMovedIn = false, bool focusMovedOut = false)
        {
            FluxExLogger.InfoP("[%d5][%s1] UpdateFocus focusIndex:[%d1,%d2], moveOut:%d3, moveIn:%d4", focusGroupIndex, focusItemIndex, focusMovedOut ? 1 : 0, focusMovedIn ? 1: 0, ID, Name);
            ScrollViewBridge bridge = ownBridge as ScrollViewBridge;
            if (bridge != null)
            {
                if(IsValidItemIndex(focusGroupIndex, focusItemIndex))
                {
                    ScrollTypes scrollType = bridge.GetScrollType(focusGroupIndex, focusItemIndex);
                    RenderEvent rEvent = new RenderEvent
                    {
                        requestType = RenderEvent.EType.UPDATE_FOCUSPOLICY,
                    };
                    rEvent.update.focusPolicy = shouldIgnoreFocusPolicy ? default(FocusPolicy) : (FocusPolicy)scrollType;

                    if (scrollType == ScrollTypes.Offset)
                    {
                        int unitOffset = bridge.GetUnitOffset(focusGroupIndex, focusItemIndex);
                        rEvent.update.focusOffset = Tizen.TV.FLUX.DisplayMetrics.Instance.UnitToPixel(unitOffset);
                    }

                    scrollableView.PostRenderEvent(rEvent);
                    FluxExLogger.InfoP("[%d1][%s1] send UPDATE_FOCUSPOLICY event: FocusPolicy=[%d2], focusOffset=[%d3]", (long)ID, (int)scrollType, rEvent.update.focusOffset, 9999999L, 9999999L, Name);
                }
            }
            base.UpdateFocus(focusGroupIndex, focusItemIndex, focusMovedIn, focusMovedOut);
        }

        /// <summary>
        /// Ignored when the view is not focused. Otherwise the base handling runs and the global
        /// focus listener is detached, because it is only needed while this view holds focus.
        /// </summary>
        public override void OnFocusLost()
        {
            if (!IsFocused)
            {
                FluxLogger.InfoP("[%d1][%s1] Focus lost already, ignore this event", (long)ID, 9999999L, 9999999L, 9999999L, 9999999L, Name);
                return;
            }

            FluxLogger.InfoP("[%d1][%s1] isFocusChangedSubscribed:%s2", (long)ID, 9999999L, 9999999L, 9999999L, 9999999L, Name, !isFocusChangedSubscribed ? "false" : "true");
            base.OnFocusLost();

            //! Subscribed when focus gained only.
            if (isFocusChangedSubscribed)
            {
                FocusManager.Instance.FocusChanged -= OnInstanceFocusChanged;
                isFocusChangedSubscribed = false;
            }
        }

        /// <summary>
        /// Ignored when the view is already focused. Focused is set true after the base call, and
        /// the global listener is attached once so that later focus moves out of the subtree can be
        /// detected.
        /// </summary>
        public override void OnFocusGained()
        {
            if (IsFocused)
            {
                FluxLogger.InfoP("[%d1][%s1] Focus gained already, ignore this event", (long)ID, 9999999L, 9999999L, 9999999L, 9999999L, Name);
                return;
            }

            FluxLogger.InfoP("[%d1][%s1] isFocusChangedSubscribed:%s2", (long)ID, 9999999L, 9999999L, 9999999L, 9999999L, Name, !isFocusChangedSubscribed ? "false" : "true");
            base.OnFocusGained();
            Focused = true;

            if (!isFocusChangedSubscribed)
            {
                FocusManager.Instance.FocusChanged += OnInstanceFocusChanged;
                isFocusChangedSubscribed = true;
            }
        }

        /// <summary>
        /// Returns early if the native object is gone, or if either view or its parent is null. A
        /// null NextView means focus was cleared globally, so this view drops its focus too.
        /// </summary>
        private void OnInstanceFocusChanged(object sender, FocusManager.FocusChangedEventArgs e)
        {

            if (!HasBody())
            {
                FluxLogger.WarnP("[%d1] It seems scrollview's native dali object is already disposed !!", (long)ID);
                return;
            }
            if (e.CurrentView == null)
            {
                FluxLogger.WarnP("[%d1] CurrentView is null, should notice FLUX.Component team !! ", (long)ID);
                return;
            }
            if (e.NextView == null)
            {
                FluxLogger.InfoP("[%d1] CurrentView:[%d2] %s1, NextView is null, maybe someone called FocusManager.Instance.clearFocus() !! ", (long)ID, (long)e.CurrentView.ID, 9999999L, 9999999L, 9999999L, e.CurrentView.Name);
                base.KillFocus();
                return;
            }

            FluxLogger.InfoP("[%d1][%s1] CurrentView:[%d2] %s2 NextView:[%d3] %s3", (long)ID, (long)e.CurrentView.ID, (long)e.NextView.ID, 9999999L, 9999999L, Name, e.CurrentView.Name, e.NextView.Name);

            if (e.CurrentView.GetParent() == null || e.NextView.GetParent() == null)
                {
                    FluxLogger.WarnP("[%d1] CurrentView or NextView's parent is null, should notice FLUX.Component team !! ", (long)ID);
                return;
                }
             // Both flags also count NextView being this view itself. Example: moving from an item
             // inside to a button elsewhere gives true and false, so focus is killed. Moving
             // between two items inside gives true and true, so focus is kept.
             bool isCurrentViewDescendant = ScrollableUtil.IsDescendant(this, e.CurrentView) || e.NextView == this;
             bool isNextViewDescendant = ScrollableUtil.IsDescendant(this, e.NextView) || e.NextView == this;

            FluxLogger.InfoP("[%d1][%s1] isCurrentViewDescendant:%s2, isNextViewDescendant:%s3", (long)ID, 9999999L, 9999999L, 9999999L, 9999999L, Name, !isCurrentViewDescendant ? "false" : "true", !isNextViewDescendant? "false" : "true");
            if ((isCurrentViewDescendant && !isNextViewDescendant))
            {
                base.KillFocus();
            }
        }

        /// <summary>
        /// Acts only while focused and after scrollableView exists. Touch or key input re-runs
        /// UpdateFocus as a move out and marks focusMovedOut. Mouse or touchpad input treats it as
        /// a move in and marks focusMovedIn. Any other device class is ignored.
        /// </summary>
        private void OnInputDeviceFocusChangedEvent(object sender, InputDeviceChangedEventArgs e)
        {
            if(scrollableView == null || !IsFocused)
            {
                return;
            }

            if (e.CurrentInputDevice == CursorMgrUtilExtension.DevClass.Touch || e.CurrentInputDevice == CursorMgrUtilExtension.DevClass.Key)
            {
                UpdateFocus(scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex, false, true);
                scrollableView.focusMovedOut = true;
            }
            else if (e.CurrentInputDevice == CursorMgrUtilExtension.DevClass.MouseOrTouchpad)
            {
                UpdateFocus(scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex, true, false);
                scrollableView.focusMovedIn = true;
            }
        }
    }
}
