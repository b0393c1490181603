using System;
using System.ComponentModel;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Application.Window;

namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// NScrollViewH
    /// </summary>
    public class NScrollViewH : ScrollableBase
    {
        /// <summary>
        /// Automatic management of focus mode switching
        /// </summary>
        /// <remarks>
        /// If this value is true, NScrollViewH will switch the focus mode according to input device event.
        /// 
        /// This means that mouse/pointer mode gets enabled when "CursorMode" property is set to True.
        /// Conversly, when mouse/pointer mode gets disabled, NScrollViewH focus mode gets switched back to FocusMark mode.
        /// </remarks>
        public bool AutoFocusEnabled { get; set; } = false;

        private bool isFocusChangedSubscribed = false;
        private bool shouldIgnoreFocusPolicy = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public NScrollViewH(string preset = "C_NScrollViewH_01")
            : base(preset)
        {
            // The container itself never takes focus; focus rests on its items.
            Focusable = false;
            FocusableInTapEnabled = false;

            // This handler stays attached for the object's lifetime and is removed only on
            // explicit dispose.
            InputDeviceManager.Instance.FocusChangedEvent += OnInputDeviceFocusChangedEvent;
        }

        /// <summary>
        /// UpdateLayout
        /// </summary>
        public override void UpdateLayout()
        {
            base.UpdateLayout();
        }

        /// <summary>
        /// Whether or not enable Keep ItemMorphing
        /// </summary>
        public bool KeepItemMorphing
        {
            get
            {
                return scrollableView.KeepMorphing;
            }
            set
            {
                scrollableView.KeepMorphing = value;
            }
        }

        /// <summary>
        /// Invoked when Dispose() or DisposeQueue.Push() called or GC is in progress
        /// </summary>
        /// <param name="type">Dispose Type</param>
        /// <since_tizen> 9 </since_tizen>
        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }
            // Event handlers are managed objects, so they are detached only on explicit dispose
            // and never from the finalizer path.
            if (type == DisposeTypes.Explicit)
            {
                // Removing the FocusManager handler here does nothing if it was not subscribed, so
                // dispose works whether or not the control is currently focused.
                FocusManager.Instance.FocusChanged -= OnInstanceFocusChanged;
                InputDeviceManager.Instance.FocusChangedEvent -= OnInputDeviceFocusChangedEvent;
            }
            // Release your own unmanaged resources here.
            // You should not access any managed member here except static instance.
            // because the execution order of Finalizes is non-deterministic.

            base.Dispose(type);
        }

        /// <summary>
        /// Play morphing of focused item
        /// This method is to play item morphing of focus item with unit size
        /// This method regard the morphType is Expand
        /// </summary>
        /// <param name="unitSizeWidth">Destination unit-size of item width</param>
        /// <param name="morphType">Morphing type between your previous or current type for transition. ("None", "Expand", "Contract", "Revert")</param>
        public void PlayFocusedItemMorphing(int unitSizeWidth, string morphType = "None")
        {
            FluxLogger.InfoP("[%d1][%s1] focusIndex:[%d2],[%d3] unitSizeWidth:[%d4]", (long)ID, scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex, unitSizeWidth, 9999999L, Name);

            ListItem item = GetItem(scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex);
            // With no focused item, nothing is posted and no rendering update is requested.
            if (item == null)
            {
                FluxExLogger.ErrorP("[%d1][%s1] Exception !! Get focused item failed !! ", ID, 9999999L, 9999999L, 9999999L, 9999999L, Name);
                return;
            }

            RenderEvent ev = new RenderEvent() { requestType = RenderEvent.EType.UPDATE };

            ev.uid = item.UID;
            ev.indexGroup = scrollableView.FocusedGroupIndex;
            ev.indexItem = scrollableView.FocusedItemIndex;
            ev.update.width = unitSizeWidth;
            // A height of -1 goes into the update event with the width; only the width is set to
            // the requested unit size.
            ev.update.height = -1;
            ev.update.morphType = morphType;
            // The event applies to the focused item by both uid and group/item index, so the same
            // item must be looked up and addressed.
            ev.update.morphingOn = true;

            scrollableView.PostRenderEvent(ev);

            // Rendering is kept updating for 1000 so that the morph animation can play out.
            UpdateRendering(1000);
        }

        /// <summary>
        /// Un-morphing to revert from morphing to original
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UnMorphFocusedItem()
        {
            FluxLogger.InfoP("[%d1][%s1] focusIndex:[%d2],[%d3]", (long)ID, scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex, 9999999L, 9999999L, Name);

            ListItem item = GetItem(scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex);
            if (item == null)
            {
                FluxExLogger.ErrorP("[%d1][%s1] Exception !! Get focused item failed !! ", ID, 9999999L, 9999999L, 9999999L, 9999999L, Name);
                return;
            }

            RenderEvent ev = new RenderEvent() { requestType = RenderEvent.EType.UPDATE };

            ev.uid = item.UID;
            ev.indexGroup = scrollableView.FocusedGroupIndex;
            ev.indexItem = scrollableView.FocusedItemIndex;
            ev.update.morphType = "Revert"; // "None", "Expand", "Contract", "Revert"
            ev.update.morphingOn = true;

            scrollableView.PostRenderEvent(ev);
            // Reverting also turns off KeepMorphing, so the item is not held in its morphed state
            // afterwards.
            scrollableView.KeepMorphing = false;

            UpdateRendering(1000);
        }

        /// <summary>
        /// OnKeyEvent
        /// </summary>
        /// <remarks> 
        /// When the AutoFocusEnabled is enabled
        /// NScrollViewH can handle navigation key (Left, Right key), return false do not handle the navigation key, but let the FLUX find next focusable control
        /// </remarks>
        public override bool OnKey(Key key)
        {
            // With AutoFocusEnabled, Left and Right are returned as unhandled so the surrounding
            // focus handling picks the next control; all other keys, and these keys when the flag
            // is off, go to the base class.
            if (AutoFocusEnabled && (key.KeyPressedName == "Left" || key.KeyPressedName == "Right"))
            {
                return false;
            }
            return base.OnKey(key);
        }

        /// <summary>
        /// Gets the horizontal pan direction.
        /// </summary>
        internal override Radian PangestureDirection => PanGestureDetector.DirectionHorizontal;

        /// <summary>
        /// CreateScrollableLayout
        /// </summary>
        internal override ScrollableLayout CreateScrollableLayout()
        {
            return new ScrollViewLayoutH();
        }

        internal override string GetNextKeyName()
        {
            // The Right key is the forward key for a horizontal list.
            return "Right";
        }

        internal override void OnPanGestureDetected(object source, PanGestureDetector.DetectedEventArgs e)
        {
            switch (e.PanGesture.State)
            {
                case Gesture.StateType.Started:
                    TouchScrollStarted();
                    break;
                case Gesture.StateType.Continuing:
                    // The horizontal displacement of each pan step scrolls the list at once
                    // without animation; only X is used because the pan direction is horizontal.
                    scrollableView.Scroll((int)e.PanGesture.Displacement.X, flagAni: false);
                    UpdateRendering(10);
                    break;
                case Gesture.StateType.Finished:
                    // Raise the flag only around TouchScrollFinished, so that any UpdateFocus it
                    // triggers sends focus policy 0; it is cleared right after, so later key or
                    // device driven focus updates use the bridge's scroll type again.
                    shouldIgnoreFocusPolicy = true;
                    TouchScrollFinished(e.PanGesture.Source, e.PanGesture.ScreenVelocity.X);
                    shouldIgnoreFocusPolicy = false;
                    break;
            }
        }

        internal override void UpdateFocus(int focusGroupIndex, int focusItemIndex, bool focusMovedIn = false, bool focusMovedOut = false)
        {
            FluxExLogger.InfoP("[%d5]+[%s1] UpdateFocus focusIndex:[%d1]+[%d2], moveOut:%d3, moveIn:%d4", focusGroupIndex, focusItemIndex, focusMovedOut ? 1 : 0, focusMovedIn ? 1 :0, ID, Name);
            ScrollViewBridge ownScrollViewBridge = ownBridge as ScrollViewBridge;
            if (ownScrollViewBridge != null)
            {
                // An out-of-range index, or a bridge that is not a ScrollViewBridge, skips the
                // focus policy event, but base.UpdateFocus below still runs.
                if (IsValidItemIndex(focusGroupIndex, focusItemIndex))
                {
                    ScrollTypes scrollType = ownScrollViewBridge.GetScrollType(focusGroupIndex, focusItemIndex);
                    RenderEvent focusRenderEvent = new RenderEvent() { requestType = RenderEvent.EType.UPDATE_FOCUSPOLICY };
                    // While a pan gesture is finishing, shouldIgnoreFocusPolicy is true, so the
                    // focus policy sent is 0 instead of the bridge's scroll type; the log below
                    // still prints the bridge's scroll type.
                    focusRenderEvent.update.focusPolicy = (FocusPolicy)(shouldIgnoreFocusPolicy ? 0 : (int)scrollType);
                    if (scrollType == ScrollTypes.Offset)
                    {
                        int scrollUnitOffset = ownScrollViewBridge.GetUnitOffset(focusGroupIndex, focusItemIndex);
                        // The bridge gives the offset in layout units; it is converted to pixels
                        // before it is posted.
                        focusRenderEvent.update.focusOffset = DisplayMetrics.Instance.UnitToPixel(scrollUnitOffset);
                    }
                    scrollableView.PostRenderEvent(focusRenderEvent);
                    FluxExLogger.InfoP("[%d1]+[%s1] send UPDATE_FOCUSPOLICY event: FocusPolicy=[%d2], focusOffset=[%d3]", (long)ID, (int)scrollType, focusRenderEvent.update.focusOffset, 9999999L, 9999999L, Name);
                }
            }

            base.UpdateFocus(focusGroupIndex, focusItemIndex, focusMovedIn, focusMovedOut);
        }

        /// <summary>
        /// To ensure RecursivelyKillFocus() will not called when KillFocus is called
        /// </summary>
        public override void OnFocusLost()
        {
            // Returning early when not focused keeps base.OnFocusLost from running twice and keeps
            // the FocusChanged unsubscribe paired with a single subscribe.
            if (!IsFocused)
            {
                FluxLogger.InfoP("[%d1][%s1] Focus lost already, ignore this event", (long)ID, 9999999L, 9999999L, 9999999L, 9999999L, Name);
                return;
            }

            FluxLogger.InfoP("[%d1][%s1] isFocusChangedSubscribed:%s2", (long)ID, 9999999L, 9999999L, 9999999L, 9999999L, Name, isFocusChangedSubscribed ? "true" : "false");

            base.OnFocusLost();

            // The isFocusChangedSubscribed flag keeps subscribe and unsubscribe balanced, so
            // OnInstanceFocusChanged is attached at most once and only while this control is
            // focused.
            if (isFocusChangedSubscribed)
            {
                FocusManager.Instance.FocusChanged -= OnInstanceFocusChanged;
                isFocusChangedSubscribed = false;
            }
        }

        /// <summary>
        /// To ensure RecursivelyKillFocus() will not called when SetFocusOn() is called
        /// </summary>
        public override void OnFocusGained()
        {
            // Returning early when already focused keeps base.OnFocusGained and the FocusChanged
            // subscription from running a second time.
            if (IsFocused)
            {
                FluxLogger.InfoP("[%d1][%s1] Focus gained already, ignore this event", (long)ID, 9999999L, 9999999L, 9999999L, 9999999L, Name);
                return;
            }

            FluxLogger.InfoP("[%d1][%s1] isFocusChangedSubscribed:%s2", (long)ID, 9999999L, 9999999L, 9999999L, 9999999L, Name, isFocusChangedSubscribed ? "true" : "false");

            base.OnFocusGained();
            Focused = true;

            // Listen for global focus changes only while focused, so focus leaving the subtree can
            // be detected in OnInstanceFocusChanged.
            if (!isFocusChangedSubscribed)
            {
                FocusManager.Instance.FocusChanged += OnInstanceFocusChanged;
                isFocusChangedSubscribed = true;
            }
        }

        /// <summary>
        /// Made this private to ensure this method can not be accessible from the outside
        /// </summary>
        /// <param name="sender">Sender reference</param>
        /// <param name="e">FocusChanged EventArgs</param>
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

            // A null next view means focus was cleared with no new target, so this control drops
            // its own focus as well.
            if (e.NextView == null) // Focus lost case
            {
                FluxLogger.InfoP("[%d1] CurrentView:[%d2] %s1, NextView is null, maybe someone called FocusManager.Instance.clearFocus() !! ", (long)ID, (long)e.CurrentView.ID, 9999999L, 9999999L, 9999999L, e.CurrentView.Name);
                KillFocus();
                return;
            }

            FluxLogger.InfoP("[%d1][%s1] CurrentView:[%d2] %s2 NextView:[%d3] %s3", (long)ID, (long)e.CurrentView.ID, (long)e.NextView.ID, 9999999L, 9999999L, Name, e.CurrentView.Name, e.NextView.Name);

            // A view without a parent is not treated as leaving the subtree; the event is logged
            // and ignored, so focus is not killed here.
            if ((e.CurrentView.GetParent() == null) || (e.NextView.GetParent() == null))
            {
                FluxLogger.WarnP("[%d1] CurrentView or NextView's parent is null, should notice FLUX.Component team !! ", (long)ID);
                return;
            }

            // to fix issue that Focus Lost scenario does not occur focused view is removed
            bool isCurrentViewDescendant = ScrollableUtil.IsDescendant(this, e.CurrentView) || e.NextView == this;
            bool isNextViewDescendant = ScrollableUtil.IsDescendant(this, e.NextView) || e.NextView == this;
            FluxLogger.InfoP("[%d1][%s1] isCurrentViewDescendant:%s2, isNextViewDescendant:%s3", (long)ID, 9999999L, 9999999L, 9999999L, 9999999L, Name, isCurrentViewDescendant ? "true" : "false", isNextViewDescendant ? "true" : "false");
            // Focus is killed only when it leaves this control's subtree; moves within the
            // subtree, or from outside into it, leave focus as it is.
            if (isCurrentViewDescendant && !isNextViewDescendant)
            {
                KillFocus();
            }
        }

        private void OnInputDeviceFocusChangedEvent(object sender, InputDeviceChangedEventArgs e)
        {
            // Device switches are handled only while this control holds focus and its scrollable
            // view exists.
            if (scrollableView == null || !IsFocused)
            {
                return;
            }

            // Switching to mouse or touch marks focus as moved out of the list, and switching back
            // to remote marks it as moved in; other device classes change nothing.
            if ((e.CurrentInputDevice == CursorMgrUtilExtension.DevClass.Mouse) || (e.CurrentInputDevice == CursorMgrUtilExtension.DevClass.Touch))
            {
                UpdateFocus(scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex, focusMovedIn: false, focusMovedOut: true);
                scrollableView.focusMovedOut = true;
            }
            else if (e.CurrentInputDevice == CursorMgrUtilExtension.DevClass.Remote)
            {
                UpdateFocus(scrollableView.FocusedGroupIndex, scrollableView.FocusedItemIndex, focusMovedIn: true, focusMovedOut: false);
                scrollableView.focusMovedIn = true;
            }
        }
    }
}
