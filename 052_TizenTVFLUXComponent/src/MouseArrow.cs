/*
 * Keeps one shared overlay holding a previous and a next arrow, attaches it to whichever component
 * last called ResetInfo, and forwards arrow clicks to that component's handler. ResetInfo hides
 * the arrows on any earlier owner, moves the overlay under the new owner, stores its handlers, and
 * sets arrow directions and positions. ShowWithAnimation, HideWithAnimation and
 * SetDisabledProperty do nothing until an owner is set, and hiding drops the owner again. The
 * owner can change between a touch-down and the execute event that follows it. For that case a
 * touch-down snapshot of the owner, its handler and the arrow's disabled state is kept for up to
 * five seconds and is used instead of the current state.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Application.Window;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    internal class MouseArrow : ComponentBase
    {
        /// <summary>
        /// Set by ShowWithAnimation and HideWithAnimation; CheckAvailable reads it to tell whether
        /// the arrows are showing for a given owner.
        /// </summary>
        internal bool IsVisible { get; set; } = false;

        /// <summary>
        /// Created lazily by Instance and cleared on explicit dispose, so the next Instance access
        /// builds and initializes a fresh overlay.
        /// </summary>
        private static MouseArrow instance;
        private MouseArrowItem mouseArrowItemPrev = null;
        private MouseArrowItem mouseArrowItemNext = null;

        /// <summary>
        /// Handlers of the current owner; CleanInfo nulls them, so after a hide no old handler is
        /// called.
        /// </summary>
        private EventHandler<MouseArrowExecuteEventArgs> mouseArrowExecuteEventHandlerRef = null;
        private EventHandler mouseCursorHiddenEventHandlerRef = null;

        /// <summary>
        /// The component that currently hosts the overlay; while it is null most members return at
        /// once.
        /// </summary>
        internal ComponentBase PreParent = null;

        private InitialTappedContext initialTappedContext = new InitialTappedContext();

        /// <summary>
        /// Private so that instances come only from Instance, which also runs Initialize.
        /// </summary>
        private MouseArrow()
        {
        }

        /// <summary>
        /// Relies on Initialize having created both arrow items.
        /// </summary>
        public override void UpdateLayout()
        {
            mouseArrowItemPrev.UpdateLayout();
            mouseArrowItemNext.UpdateLayout();
        }

        internal static MouseArrow Instance
        {
            get
            {
                if (instance == null)
                {
                    FluxLogger.InfoP($"[MouseArrow] new and Initialize MouseArrow");
                    instance = new MouseArrow();
                    instance.Initialize();
                }
                return instance;
            }
        }

        /// <summary>
        /// Reports whether Instance has been used, without creating the overlay as a side effect.
        /// </summary>
        internal static bool IsInitialized { get => (instance != null) ? true : false; }

        /// <summary>
        /// Builds the two arrow items only when they are null, adds them as hidden children, and
        /// wires their execute and touch events. It also turns on mouse info in the cursor manager
        /// and listens for pointer state, so a hidden pointer hides the arrows.
        /// </summary>
        internal void Initialize()
        {
            FluxLogger.InfoP($"[MouseArrow] UIConfig.SupportPointingMode={UIConfig.SupportPointingMode}(2:SupportPointing,Initialize MouseArrow)");

            // Filling the parent lets each arrow item be placed relative to the owner's whole
            // area.
            WidthResizePolicy = ResizePolicyType.FillToParent;
            HeightResizePolicy = ResizePolicyType.FillToParent;

            if (mouseArrowItemPrev == null)
            {
                mouseArrowItemPrev = new MouseArrowItem(MouseArrowItemDirection.LEFT);
                mouseArrowItemPrev.Name = "MouseArrowItemPrev";

                Add(mouseArrowItemPrev);
                mouseArrowItemPrev.Hide();

                mouseArrowItemPrev.ArrowItemExecute += OnArrowItemExecute;
                mouseArrowItemPrev.ArrowItemTouch += OnArrowItemTouched;
            }
            if (mouseArrowItemNext == null)
            {
                mouseArrowItemNext = new MouseArrowItem(MouseArrowItemDirection.RIGHT);
                mouseArrowItemNext.Name = "MouseArrowItemNext";

                Add(mouseArrowItemNext);
                mouseArrowItemNext.Hide();

                mouseArrowItemNext.ArrowItemExecute += OnArrowItemExecute;
                mouseArrowItemNext.ArrowItemTouch += OnArrowItemTouched;
            }

            CursorMgrUtilExtension.Instance.EnableMouseInfo = true;
            CursorMgrUtilExtension.Instance.PointerStateChange += OnPointerStateChange;
        }

        /// <summary>
        /// Does nothing without an owner. The same offsets go to both items, and then the layout is
        /// refreshed.
        /// </summary>
        internal void UpdateOffset(float offsetX, float offsetY)
        {
            if (PreParent == null)
                return;

            FluxLogger.InfoP($"[MouseArrow] UpdateOffset (Parent:{PreParent.ID}+{PreParent.Name}, offsetX={offsetX}, offsetY={offsetY})");

            mouseArrowItemPrev.UpdatePosition(offsetX, offsetY);
            mouseArrowItemNext.UpdatePosition(offsetX, offsetY);
            UpdateLayout();
        }

        /// <summary>
        /// Does nothing when parent is null. The old owner is hidden first because
        /// HideWithAnimation calls its hidden handler and then CleanInfo. If that ran after the new
        /// values were stored, it would wipe them. Example: A owns the arrows and B calls this; A's
        /// hidden handler fires, then the overlay moves under B. Arrows are not shown here;
        /// ShowWithAnimation must follow.
        /// </summary>
        internal void ResetInfo(ComponentBase parent, EventHandler<MouseArrowExecuteEventArgs> mouseArrowExecuteEventHandler,
                                EventHandler mouseCursorHiddenEventHandler, float offsetX, float offsetY,
                                MouseArrowType mouseArrowType = MouseArrowType.Horizontal)
        {
            if (parent == null)
                return;

            if (PreParent != null)
            {
                HideWithAnimation();
            }

            FluxLogger.InfoP($"[MouseArrow] ResetInfo (Parent:{parent.ID}+{parent.Name}, offsetX={offsetX}, offsetY={offsetY})");

            PreParent = parent;
            parent.Add(this);

            mouseArrowExecuteEventHandlerRef = mouseArrowExecuteEventHandler;
            mouseCursorHiddenEventHandlerRef = mouseCursorHiddenEventHandler;

            // The previous item always takes the left or up role and the next item takes right or
            // down.
            if (mouseArrowType == MouseArrowType.Horizontal)
            {
                mouseArrowItemPrev.UpdateArrowProperty(MouseArrowItemDirection.LEFT);
                mouseArrowItemNext.UpdateArrowProperty(MouseArrowItemDirection.RIGHT);
            }
            else
            {
                mouseArrowItemPrev.UpdateArrowProperty(MouseArrowItemDirection.UP);
                mouseArrowItemNext.UpdateArrowProperty(MouseArrowItemDirection.DOWN);
            }
            UpdateOffset(offsetX, offsetY);
        }

        /// <summary>
        /// Only forgets the owner and handlers; it neither hides the items nor detaches the overlay
        /// view.
        /// </summary>
        internal void CleanInfo()
        {
            PreParent = null;
            mouseArrowExecuteEventHandlerRef = null;
            mouseCursorHiddenEventHandlerRef = null;
        }

        /// <summary>
        /// Re-applies arrow properties for the new UI direction before the base handling, and is
        /// skipped when there is no owner.
        /// </summary>
        internal override void UIDirectionChanged(object sender, FluxView.DirectionChangedEventArgs e)
        {
            if (PreParent == null)
                return;

            FluxLogger.InfoP($"[MouseArrow] UIDirectionChanged (Parent:{PreParent.ID}+{PreParent.Name})");

            mouseArrowItemPrev.UpdateArrowPropertyForUIChanged(MouseArrowItemDirection.LEFT);
            mouseArrowItemNext.UpdateArrowPropertyForUIChanged(MouseArrowItemDirection.RIGHT);

            base.UIDirectionChanged(sender, e);
        }

        /// <summary>
        /// Without an owner this returns early, so IsVisible stays false.
        /// </summary>
        internal void ShowWithAnimation()
        {
            if (PreParent == null)
                return;

            FluxLogger.InfoP($"[MouseArrow] ShowWithAnimation (Parent:{PreParent.ID}+{PreParent.Name})");

            mouseArrowItemPrev.ShowWithAnimation();
            mouseArrowItemNext.ShowWithAnimation();

            IsVisible = true;
        }

        /// <summary>
        /// The hidden handler is invoked with null sender and args before CleanInfo, which nulls
        /// that reference. Afterwards the overlay has no owner, so ResetInfo is needed before it
        /// can be shown again.
        /// </summary>
        internal void HideWithAnimation()
        {
            if (PreParent == null)
                return;

            FluxLogger.InfoP($"[MouseArrow] HideWithAnimation (Parent:{PreParent.ID}+{PreParent.Name})");

            mouseArrowItemPrev.HideWithAnimation();
            mouseArrowItemNext.HideWithAnimation();
            IsVisible = false;

            mouseCursorHiddenEventHandlerRef?.Invoke(null, null);

            CleanInfo();
        }

        /// <summary>
        /// Each arrow is set on its own; for example (true, false) greys out only the previous
        /// arrow. RaiseToTop then keeps the overlay above the owner's other children.
        /// </summary>
        internal void SetDisabledProperty(bool shouldDisablePrevious, bool shouldDisableNext)
        {
            if (PreParent == null)
                return;

            FluxLogger.InfoP($"[MouseArrow] SetDisabledProperty (Parent:{PreParent.ID}+{PreParent.Name}, shouldDisablePrevious={shouldDisablePrevious}, shouldDisableNext={shouldDisableNext})");

            SetMouseArrowPrevious(shouldDisablePrevious);
            SetMouseArrowNext(shouldDisableNext);

            RaiseToTop();
        }

        /// <summary>
        /// Reads the field rather than Instance, so the check never creates the overlay. It is true
        /// only when the overlay exists, belongs to the component with this ID, and is visible.
        /// </summary>
        internal static bool CheckAvailable(uint id)
        {
            if (instance != null && instance.PreParent != null && instance.PreParent.ID == id && instance.IsVisible)
                return true;

            return false;
        }

        /// <summary>
        /// True when the pointer is over either arrow item.
        /// </summary>
        internal bool IsHovered()
        {
            if (mouseArrowItemPrev.IsHovered() || mouseArrowItemNext.IsHovered())
                return true;

            return false;
        }

        /// <summary>
        /// Only state 0 is acted on; every other state is ignored.
        /// </summary>
        private void OnPointerStateChange(int state)
        {
            if (state == 0) //POINTER_HIDDEN
            {
                HideWithAnimation();
            }
        }

        /// <summary>
        /// Whichever handler Resolve picks is called only if the resolved arrow is not disabled, so
        /// a disabled arrow swallows the click. The snapshot is unset after every execute, so the
        /// next click starts from the current owner.
        /// </summary>
        private void OnArrowItemExecute(object sender, MouseArrowExecuteEventArgs e)
        {
            // Execute initial Arrow Item Click event
            ResolveMouseArrowExecuteEventHandler(e, out var handler, out var isArrowDisabled);

            FluxLogger.InfoP($"[MouseArrow] OnArrowItemExecute Parent:{PreParent?.ID ?? 0U} arrowDisabled:{Convert.ToInt32(isArrowDisabled)} ArrowItemType:{FluxLogger.EnumToString(e.MouseArrowItemType)} ArrowEventType:{FluxLogger.EnumToString(e.MouseArrowEventType)}");

            if (isArrowDisabled == false)
            {
                handler?.Invoke(sender, e);
            }

            initialTappedContext.Unset();
        }

        /// <summary>
        /// The snapshot wins only when a touch-down was recorded and the current owner differs from
        /// the snapshot owner, including when the current owner is null. Example: the right arrow
        /// is pressed on A, ownership moves to B before release, and the click goes to A's handler
        /// with A's disabled flag. The handler is null if A no longer passes IsParentAlive.
        /// Otherwise the current handler is used, and ITEM_LEFT_UP reads the previous item's
        /// disabled flag while any other type reads the next item's.
        /// </summary>
        private void ResolveMouseArrowExecuteEventHandler(MouseArrowExecuteEventArgs e,
                                                 out EventHandler<MouseArrowExecuteEventArgs> arrowItemExecuteEvenrHandler,
                                                 out bool isArrowDisabled)
        {
            var shouldUseInitialContext = initialTappedContext.touchDown && initialTappedContext.IsSameParent(PreParent) == false;

            if (shouldUseInitialContext)
            {
                FluxLogger.InfoP($"[MouseArrow] Parent was changed. ParentID:{PreParent?.ID ?? 0U} InitialTappedParentID:{initialTappedContext.parent?.ID ?? 0U}");
                arrowItemExecuteEvenrHandler = (initialTappedContext.IsParentAlive) ?
                                               initialTappedContext.eventHandler : null;
                isArrowDisabled = initialTappedContext.isArrowDisabled;
            }
            else
            {
                arrowItemExecuteEvenrHandler = mouseArrowExecuteEventHandlerRef;
                isArrowDisabled = (e.MouseArrowItemType == MouseArrowItemType.ITEM_LEFT_UP) ? mouseArrowItemPrev.IsArrowImageDisabled : mouseArrowItemNext.IsArrowImageDisabled;
            }
        }

        /// <summary>
        /// Only the first touch point is examined.
        /// </summary>
        private void OnArrowItemTouched(MouseArrowItem sender, View.TouchEventArgs e)
        {
            var touchState = e.Touch.GetState(0);

            switch (touchState)
            {
                // Down records the snapshot.
                case PointStateType.Down:
                    {
                        initialTappedContext.Set(this, sender);
                        break;
                    }
                // Up keeps the snapshot so that the execute event which follows can still use it.
                case PointStateType.Up:
                    {
                        break;
                    }
                // Any other state discards the snapshot.
                default:
                    {
                        initialTappedContext.Unset();
                        break;
                    }
            }
        }

        /// <summary>
        /// Skipped when the item has not been created; otherwise the flag is passed to the item.
        /// </summary>
        private void SetMouseArrowPrevious(bool shouldDisablePrevious)
        {
            if (mouseArrowItemPrev == null)
                return;

            if (shouldDisablePrevious)
            {
                mouseArrowItemPrev.SetArrowImageDisabled(true);
            }
            else
            {
                mouseArrowItemPrev.SetArrowImageDisabled(false);
            }
        }

        /// <summary>
        /// Same as the previous arrow, for the next item.
        /// </summary>
        private void SetMouseArrowNext(bool shouldDisableNext)
        {
            if (mouseArrowItemNext == null)
                return;

            if (shouldDisableNext)
            {
                mouseArrowItemNext.SetArrowImageDisabled(true);
            }
            else
            {
                mouseArrowItemNext.SetArrowImageDisabled(false);
            }
        }

        /// <summary>
        /// The log runs before the disposed check, so repeated calls still log. Explicit disposal
        /// drops the owner, and clears the singleton only when it points to this overlay. It also
        /// releases the snapshot timer and turns mouse info off. Item events are unhooked before
        /// each item is destroyed. The base dispose runs for every dispose type.
        /// </summary>
        protected override  void Dispose(DisposeTypes type)
        {
            FluxLogger.InfoP($"[MouseArrow] Dispose DisposeTypes={FluxLogger.EnumToString(type)}");

            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                CleanInfo();

                if (instance == this)
                {
                    instance = null;
                }

                initialTappedContext.Clear();
                initialTappedContext = null;

                CursorMgrUtilExtension.Instance.EnableMouseInfo = false;
                CursorMgrUtilExtension.Instance.PointerStateChange -= OnPointerStateChange;

                if (mouseArrowItemPrev != null)
                {
                    mouseArrowItemPrev.ArrowItemExecute -= OnArrowItemExecute;
                    mouseArrowItemPrev.ArrowItemTouch -= OnArrowItemTouched;

                    DestroyUtility.DestroyView(ref mouseArrowItemPrev);
                }
                if (mouseArrowItemNext != null)
                {
                    mouseArrowItemNext.ArrowItemExecute -= OnArrowItemExecute;
                    mouseArrowItemNext.ArrowItemTouch -= OnArrowItemTouched;

                    DestroyUtility.DestroyView(ref mouseArrowItemNext);
                }
            }
            base.Dispose(type);
        }

        /// <summary>
        /// Snapshot taken at touch-down of the owner, its handler and the touched arrow's state. A
        /// timer drops it if no execute arrives.
        /// </summary>
        private class InitialTappedContext
        {
            /// <summary>
            /// Created on the first Set and reused afterwards; it is disposed only by Clear.
            /// </summary>
            private Timer contextClearTimer;

            internal bool touchDown = false;
            internal bool isArrowDisabled = false;
            internal ComponentBase parent = null;
            internal EventHandler<MouseArrowExecuteEventArgs> eventHandler = null;
            internal MouseArrowItemType mouseArrowItemType;

            /// <summary>
            /// True only when a parent was recorded and HasBody returns true for it.
            /// </summary>
            internal bool IsParentAlive => (parent != null && parent.HasBody());

            /// <summary>
            /// Refuses and logs an error when there is no overlay, no item or no owner, leaving the
            /// old snapshot as it was. Otherwise it copies the current values and starts a 5000 ms
            /// timer whose tick unsets them.
            /// </summary>
            internal void Set(MouseArrow mouseArrow, MouseArrowItem arrowItem)
            {
                if (mouseArrow == null || arrowItem == null || mouseArrow.PreParent == null)
                {
                    FluxLogger.ErrorP($"[MouseArrow] Failed to Set MouseArrow:{mouseArrow?.ID ?? 0U} ArrowItem:{arrowItem?.ID ?? 0U} PreParent:{mouseArrow?.PreParent?.ID ?? 0U} ");
                    return;
                }

                touchDown = true;
                parent = mouseArrow.PreParent;
                eventHandler = mouseArrow.mouseArrowExecuteEventHandlerRef;
                isArrowDisabled = arrowItem.IsArrowImageDisabled;
                mouseArrowItemType = arrowItem.MouseArrowItemType;

                FluxLogger.InfoP($"[MouseArrow] Set Initial Tapped Context ParentID:{parent.ID} Type:{FluxLogger.EnumToString(mouseArrowItemType)}");

                if (contextClearTimer == null)
                {
                    contextClearTimer = new Timer(5000);
                    contextClearTimer.Tick += OnContextClearTimerTick;
                }

                contextClearTimer.Start();
            }

            /// <summary>
            /// Resets the snapshot fields except mouseArrowItemType. It only stops the timer and
            /// keeps it for the next Set.
            /// </summary>
            internal void Unset()
            {
                FluxLogger.InfoP($"[MouseArrow] TappedContext Unset");
                touchDown = false;
                parent = null;
                eventHandler = null;
                isArrowDisabled = false;

                if (contextClearTimer != null)
                {
                    contextClearTimer.Stop();
                }
            }

            /// <summary>
            /// Unsets the snapshot, then unhooks and disposes the timer; the overlay's explicit
            /// dispose uses this.
            /// </summary>
            internal void Clear()
            {
                Unset();
                if (contextClearTimer != null)
                {
                    contextClearTimer.Tick -= OnContextClearTimerTick;
                    contextClearTimer.Dispose();
                    contextClearTimer = null;
                }
            }

            /// <summary>
            /// Compares by reference and returns false when either side is null.
            /// </summary>
            internal bool IsSameParent(ComponentBase parent)
            {
                return (parent != null && this.parent != null && parent == this.parent);
            }

            /// <summary>
            /// Returning false stops the NUI timer, so each Set yields at most one automatic unset.
            /// </summary>
            private bool OnContextClearTimerTick(object source, Timer.TickEventArgs e)
            {
                FluxLogger.InfoP($"[MouseArrow] TappedContext Unset by Timer");
                Unset();

                return false;
            }
        }
    }
}
