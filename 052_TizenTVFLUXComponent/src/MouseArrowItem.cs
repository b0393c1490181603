/*
 * Builds one on-screen arrow: a fixed 9×9-unit frame holding a transparent vertical flex area with
 * an icon button. It turns tap, double-tap and primary-button long-press gestures on the frame
 * into ArrowItemExecute events tagged PREVIOUS or NEXT. Initialize runs four steps in order: it
 * creates the elements, applies pivot, rotation and type for the direction (which writes to the
 * icon), attaches the gesture detectors, and creates the fade players that ShowWithAnimation and
 * HideWithAnimation rely on. Owners move the arrow with UpdatePosition, reapply LEFT/RIGHT
 * placement with UpdateArrowPropertyForUIChanged, and receive raw icon touches through
 * ArrowItemTouch.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    internal class MouseArrowItem : Layout
    {
        internal delegate void ArrowItemTouchedEventHandler(MouseArrowItem sender, View.TouchEventArgs e);

        /// <summary>
        /// Backing delegate for ArrowItemExecute. Both gesture handlers raise it with a
        /// null-conditional invoke, so having no subscribers is harmless.
        /// </summary>
        private event EventHandler<MouseArrowExecuteEventArgs> arrowItemExecuteEvent;

        /// <summary>
        /// Set only by UpdateArrowProperty: LEFT and UP give PREVIOUS, RIGHT and DOWN give NEXT.
        /// UpdatePosition and both gesture handlers read it.
        /// </summary>
        private MouseArrowItemType mouseArrowItemType;

        private Layout arrowArea = null;
        private ButtonBasicIcon arrowImage = null;

        /// <summary>
        /// Attached to this item in RegisterEvent. UnRegisterEvent disposes both detectors and
        /// nulls them, so a repeated call skips them.
        /// </summary>
        private TapGestureDetector tapGestureDetector = new TapGestureDetector();
        private LongPressGestureDetector longPressGestureDetector = new LongPressGestureDetector();

        /// <summary>
        /// Created in CreateAnimation. The show and hide methods dereference both players without
        /// null checks, so they must not run after explicit disposal.
        /// </summary>
        private FluxAnimationPlayer showAni = null;
        private FluxAnimationPlayer hideAni = null;
        /// <summary>
        /// True between a forwarded long-press Started and its Finished. It lets Finished through
        /// even if the icon was disabled mid-press, so a listener that saw Started also gets the
        /// end.
        /// </summary>
        private bool sendLongPressEvent = false;

        /// <summary>
        /// Used as the vertical offset for UP/DOWN and as the horizontal spacing term in
        /// UpdatePosition.
        /// </summary>
        private static readonly int MOUSE_ARROW_OFFSET = 32;
        /// <summary>
        /// Delay handed to the fade-in in ShowWithAnimation.
        /// </summary>
        private static readonly int MOUSE_ARROW_APPEAR_DELAY = 166;

        public MouseArrowItem(MouseArrowItemDirection mouseArrowItemDirection) : base(LayoutTypes.Frame)
        {
            Initialize(mouseArrowItemDirection);
        }

        internal event EventHandler<MouseArrowExecuteEventArgs> ArrowItemExecute
        {
            add { arrowItemExecuteEvent += value; }
            remove
            {
                // Removal is skipped when nothing is subscribed; otherwise it follows normal
                // delegate removal.
                if (arrowItemExecuteEvent == null || arrowItemExecuteEvent.GetInvocationList().Length <= 0)
                {
                    return;
                }
                arrowItemExecuteEvent -= value;
            }
        }

        internal event ArrowItemTouchedEventHandler ArrowItemTouch;

        /// <summary>
        /// A running fade-out is reset and the show goes ahead, so a hide that is quickly followed
        /// by a show reverses. Otherwise the call returns early if a fade-in is playing or the item
        /// is already visible.
        /// </summary>
        internal void ShowWithAnimation()
        {
            if (hideAni.State == FluxAnimationPlayer.States.Playing)
            {
                hideAni.Reset(FluxAnimationPlayer.EndActions.StopFinal);
            }
            else if (showAni.State == FluxAnimationPlayer.States.Playing || Visibility == true)
            {
                return;
            }

            // Makes the item visible before the fade-in starts, so the animation is seen.
            Show();
            showAni.AnimateTo(this, MotionTypes.FadeIn_03, MOUSE_ARROW_APPEAR_DELAY);
            showAni.Play();
        }

        /// <summary>
        /// Mirrors ShowWithAnimation: a running fade-in is stopped at its final state and the
        /// fade-out starts. Visibility stays true during the fade, because Hide runs only in
        /// OnHideAniFinished.
        /// </summary>
        internal void HideWithAnimation()
        {
            if (showAni.State == FluxAnimationPlayer.States.Playing)
            {
                showAni.Stop(FluxAnimationPlayer.EndActions.StopFinal);
            }
            else if (hideAni.State == FluxAnimationPlayer.States.Playing || Visibility == false)
            {
                return;
            }

            hideAni.AnimateTo(this, MotionTypes.FadeOut_01);
            hideAni.Play();
        }

        /// <summary>
        /// Rereads UIDirection and reapplies the LEFT/RIGHT pivot and rotation without changing
        /// mouseArrowItemType. UP and DOWN are left as they are. Example: a LEFT arrow in LTR sits
        /// at CenterRight with 0°; after the direction becomes RTL it moves to CenterLeft and turns
        /// 180°.
        /// </summary>
        internal void UpdateArrowPropertyForUIChanged(MouseArrowItemDirection mouseArrowItemDirection)
        {
            switch (mouseArrowItemDirection)
            {
                case MouseArrowItemDirection.LEFT:
                    if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                    {
                        SetPivotProperty(ParentOrigin.CenterLeft);
                        arrowImage.Orientation = new Rotation(new Radian(new Degree(180)), PositionAxis.Z);
                    }
                    else
                    {
                        SetPivotProperty(ParentOrigin.CenterRight);
                        arrowImage.Orientation = new Rotation(new Radian(new Degree(0)), PositionAxis.Z);
                    }
                    break;
                case MouseArrowItemDirection.RIGHT:
                    if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                    {
                        SetPivotProperty(ParentOrigin.CenterRight);
                        arrowImage.Orientation = new Rotation(new Radian(new Degree(0)), PositionAxis.Z);
                    }
                    else
                    {
                        SetPivotProperty(ParentOrigin.CenterLeft);
                        arrowImage.Orientation = new Rotation(new Radian(new Degree(180)), PositionAxis.Z);
                    }
                    break;
            }
        }
        /// <summary>
        /// Horizontal arrows swap anchor edge and rotation with UIDirection, while vertical ones do
        /// not. A value outside the four cases leaves type, pivot and rotation untouched.
        /// </summary>
        internal void UpdateArrowProperty(MouseArrowItemDirection mouseArrowItemDirection)
        {
            switch (mouseArrowItemDirection)
            {
                case MouseArrowItemDirection.LEFT:
                    mouseArrowItemType = MouseArrowItemType.PREVIOUS;
                    if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                    {
                        SetPivotProperty(ParentOrigin.CenterLeft);
                        arrowImage.Orientation = new Rotation(new Radian(new Degree(180)), PositionAxis.Z);
                    }
                    else
                    {
                        SetPivotProperty(ParentOrigin.CenterRight);
                        arrowImage.Orientation = new Rotation(new Radian(new Degree(0)), PositionAxis.Z);
                    }
                    break;
                case MouseArrowItemDirection.RIGHT:
                    mouseArrowItemType = MouseArrowItemType.NEXT;
                    if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                    {
                        SetPivotProperty(ParentOrigin.CenterRight);
                        arrowImage.Orientation = new Rotation(new Radian(new Degree(0)), PositionAxis.Z);
                    }
                    else
                    {
                        SetPivotProperty(ParentOrigin.CenterLeft);
                        arrowImage.Orientation = new Rotation(new Radian(new Degree(180)), PositionAxis.Z);
                    }
                    break;
                case MouseArrowItemDirection.UP:
                    mouseArrowItemType = MouseArrowItemType.PREVIOUS;
                    SetPivotProperty(ParentOrigin.TopCenter);
                    // UpdatePosition later replaces this PositionY with its offsetY argument.
                    PositionY = MOUSE_ARROW_OFFSET;
                    arrowImage.Orientation = new Rotation(new Radian(new Degree(270)), PositionAxis.Z);
                    break;
                case MouseArrowItemDirection.DOWN:
                    mouseArrowItemType = MouseArrowItemType.NEXT;
                    SetPivotProperty(ParentOrigin.BottomCenter);
                    PositionY = MOUSE_ARROW_OFFSET;
                    arrowImage.Orientation = new Rotation(new Radian(new Degree(90)), PositionAxis.Z);
                    break;
            }
        }

        /// <summary>
        /// A positive offsetX is first reduced by the offset, which cancels the offset added below.
        /// Example: offsetX 100 becomes 68, then PositionX = ±(32+68) = ±100. Zero or negative
        /// values are kept, so 0 gives ±32. PREVIOUS gets the negative sign in LTR and the positive
        /// one in RTL; NEXT is the reverse.
        /// </summary>
        internal void UpdatePosition(float offsetX, float offsetY)
        {
            offsetX = (offsetX > 0) ? (offsetX - MOUSE_ARROW_OFFSET) : offsetX;

            if (mouseArrowItemType == MouseArrowItemType.PREVIOUS)
            {
                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    PositionX = MOUSE_ARROW_OFFSET + offsetX;
                }
                else
                {
                    PositionX = -(MOUSE_ARROW_OFFSET + offsetX);
                }
            }
            else
            {
                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    PositionX = -(MOUSE_ARROW_OFFSET + offsetX);
                }
                else
                {
                    PositionX = MOUSE_ARROW_OFFSET + offsetX;
                }
            }

            // Applies to every direction, overwriting the UP/DOWN offset set in
            // UpdateArrowProperty.
            PositionY = offsetY;
        }

        internal void SetArrowImageDisabled(bool disabled)
        {
            arrowImage.Disabled = disabled;
        }

        internal bool IsArrowImageDisabled
        {
            get { return arrowImage.Disabled; }
        }

        internal MouseArrowItemType MouseArrowItemType
        {
            get { return mouseArrowItemType; }
        }

        internal bool IsHovered()
        {
            return arrowImage.Hovered;
        }

        private void Initialize(MouseArrowItemDirection mouseArrowItemDirection)
        {
            CreateElements();
            UpdateArrowProperty(mouseArrowItemDirection);
            RegisterEvent();
            CreateAnimation();
        }

        /// <summary>
        /// Frame and icon are both 9×9 units with fixed resize policy, and the icon is not
        /// focusable. Turning off the icon's Tap and TouchLongPress inputs leaves those gestures to
        /// the detectors attached to this item in RegisterEvent.
        /// </summary>
        private void CreateElements()
        {
            UnitSizeWidth = 9;
            UnitSizeHeight = 9;

            arrowArea = new Layout(LayoutTypes.FlexV)
            {
                BackgroundColor = Color.Transparent,
            };
            arrowArea.LayoutParam.Align = Aligns.Center;
            Add(arrowArea);
            arrowImage = new ButtonBasicIcon("C_ButtonBasicIcon_01")
            {
                Name = "Arrow",
                UnitSizeWidth = 9,
                UnitSizeHeight = 9,
                IconResourceURL = ResourceUtility.GetCommonResourcePath("i_img_mouse_arrow"),
                Focusable = false,
            };
            arrowImage.TouchEvent += OnArrowImageTouched;
            arrowImage.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_PlaneMouseArrowItem";
            // Each element lookup is type-checked, so a missing or differently typed element
            // simply skips its colour setting.
            if (arrowImage.GetElement("Icon") is ImageBox icon)
            {
                icon.ThemeColor["OverlayColor"].ColorPreset = "CP_InfoMouseArrowIcon";
            }
            if (arrowImage.GetElement("Background") is UIPlate background)
            {
                background.ThemeColor["BackgroundStrokeColor"].ColorChip = "CC_Basic130";
            }
            arrowImage.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            arrowImage.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            arrowImage.InputEnabler["Tap"] = false;
            arrowImage.InputEnabler["TouchLongPress"] = false;

            arrowArea.Add(arrowImage);
        }

        /// <summary>
        /// Using the same point for ParentOrigin and PivotPoint, with PositionUsesPivotPoint set,
        /// pins the item's matching edge to the parent's edge. PositionX/Y then act as offsets from
        /// that edge.
        /// </summary>
        private void SetPivotProperty(Position position)
        {
            PositionUsesPivotPoint = true;
            ParentOrigin = position;
            PivotPoint = position;
        }

        private void RegisterEvent()
        {
            // Keeps gestures on this item from being dispatched to parent views.
            DispatchParentGestureEvents = false;

            // Allowing two taps is what lets a double tap be reported.
            tapGestureDetector.SetMaximumTapsRequired(2);
            tapGestureDetector.Detected += OnMouseArrowTapDetected;
            tapGestureDetector.Attach(this);

            longPressGestureDetector.Detected += OnMouseArrowLongPressDetected;
            longPressGestureDetector.Attach(this);
        }

        private void UnRegisterEvent()
        {
            if (tapGestureDetector != null)
            {
                tapGestureDetector.Detected -= OnMouseArrowTapDetected;
                tapGestureDetector.DetachAll();
                tapGestureDetector.Dispose();
                tapGestureDetector = null;
            }

            if (longPressGestureDetector != null)
            {
                longPressGestureDetector.Detected -= OnMouseArrowLongPressDetected;
                longPressGestureDetector.DetachAll();
                longPressGestureDetector.Dispose();
                longPressGestureDetector = null;
            }
        }

        /// <summary>
        /// One tap maps to Tap and any other count maps to DooubleTap. The detector's source is
        /// passed through as the sender.
        /// </summary>
        private void OnMouseArrowTapDetected(object source, TapGestureDetector.DetectedEventArgs e)
        {
            var tappedMouseARrowItemType = mouseArrowItemType;
            var mouseArrowEventType = e.TapGesture.NumberOfTaps == 1 ? MouseArrowEventType.Tap : MouseArrowEventType.DooubleTap;
            var arrowItemEventArgs = new MouseArrowExecuteEventArgs(tappedMouseARrowItemType, mouseArrowEventType);
            arrowItemExecuteEvent?.Invoke(source, arrowItemEventArgs);
        }

        private void OnMouseArrowLongPressDetected(object source, LongPressGestureDetector.DetectedEventArgs e)
        {
            // Consider only primary button.
            if (!GestureDetector.Instance.IsPrimaryMouseButton(e.LongPressGesture) || (arrowImage.Disabled && !sendLongPressEvent))
            {
                return;
            }

            // States other than Started and Finished are reported as LongPressStarted and leave
            // sendLongPressEvent unchanged.
            var mouseArrowEventType = MouseArrowEventType.LongPressStarted;

            if (e.LongPressGesture.State == Gesture.StateType.Started)
            {
                sendLongPressEvent = true;
                mouseArrowEventType = MouseArrowEventType.LongPressStarted;
            }
            else if (e.LongPressGesture.State == Gesture.StateType.Finished)
            {
                sendLongPressEvent = false;
                mouseArrowEventType = MouseArrowEventType.LongPressFinished;
            }

            var arrowItemEventArgs = new MouseArrowExecuteEventArgs(mouseArrowItemType, mouseArrowEventType);
            arrowItemExecuteEvent?.Invoke(source, arrowItemEventArgs);
        }

        /// <summary>
        /// Hide is deferred until the fade-out finishes.
        /// </summary>
        private void OnHideAniFinished(object sender, EventArgs e)
        {
            Hide();
        }

        private void CreateAnimation()
        {
            showAni = new FluxAnimationPlayer(MotionTypes.Undefined);
            hideAni = new FluxAnimationPlayer(MotionTypes.Undefined);
            hideAni.Finished += OnHideAniFinished;
        }

        private void DeleteAnimation()
        {
            DestroyUtility.DestroyFluxAnimationPlayer(ref showAni);

            if (hideAni != null)
            {
                hideAni.Finished -= OnHideAniFinished;
                DestroyUtility.DestroyFluxAnimationPlayer(ref hideAni);
            }
        }

        /// <summary>
        /// Forwards the icon's raw touch with this item as the sender. Returning true marks the
        /// touch consumed.
        /// </summary>
        private bool OnArrowImageTouched(object source, View.TouchEventArgs e)
        {
            ArrowItemTouch?.Invoke(this, e);
            return true; // not send to child.
        }

        /// <summary>
        /// On explicit disposal, detectors and players are released first, then the views; the
        /// icon's touch handler is removed before the icon is destroyed. Implicit disposal only
        /// calls the base.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                UnRegisterEvent();
                DeleteAnimation();

                DestroyUtility.DestroyView(ref arrowArea);
                arrowImage.TouchEvent -= OnArrowImageTouched;
                DestroyUtility.DestroyView(ref arrowImage);
            }

            base.Dispose(type);
        }
    }
}
