/*
 * Tracks which input device the user used last and moves key focus to match. Initialize subscribes
 * to the cursor manager's last-input-device callback and reads the starting device. On each
 * change, InputDeviceChangedEvent is raised first. A mouse or touch device then clears key focus,
 * saving the focused component and its screen position. A key device restores that component if it
 * is still visible, under the same root layout and at the same position; otherwise it refocuses
 * the current view. The shared focusEffectEnabled flag follows these switches, and CleanUp
 * unsubscribes.
 */
using System;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Application.Window;
using static Tizen.TV.Application.Window.CursorMgrUtilExtension;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// When this is raised through FocusChangedEvent, only CurrentInputDevice is filled, so
    /// LastInputDevice keeps its default value.
    /// </summary>
    public class InputDeviceChangedEventArgs : global::System.EventArgs
    {
        public DevClass LastInputDevice { get; internal set; }
        public DevClass CurrentInputDevice { get; internal set; }
    }

    public class InputDeviceManager
    {
        public bool IsFocusLostByFirstTouch() { return FocusLostByFirstTouch; }
        public bool IsFocusGainedByFirstKey() { return FocusGainedByFirstKey; }

        public event EventHandler<InputDeviceChangedEventArgs> InputDeviceChangedEvent;

        /// <summary>
        /// Gets FocusEffectEnabled status
        /// flux.json - input.isFocusEffectEnabled value will be applied( first touch / restored key input)
        /// app programmer can override behaviour by setting isFocusEffectEnabled explicitly after first touch or restoring focus after first key input
        /// </summary>
        public bool FocusEffectEnabled
        {
            // Always false in MouseLike pointing mode. Otherwise it follows the flag that
            // ClearKeyFocus and a mouse or touch start in Initialize clear, and that
            // RestoreKeyFocus sets.
            get { return UIConfig.SupportPointingMode != UIConfig.PointingMode.MouseLike && focusEffectEnabled; }
        }

        static readonly InputDeviceManager instance = new InputDeviceManager();
        public static InputDeviceManager Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// True only while ClearKeyFocus raises FocusChangedEvent and kills focus, so handlers can
        /// tell that this focus loss came from the first touch.
        /// </summary>
        internal bool FocusLostByFirstTouch { get;set; } = false;
        /// <summary>
        /// True from the start of RestoreKeyFocus until it returns, which covers both the event and
        /// the SetFocus call.
        /// </summary>
        internal bool FocusGainedByFirstKey { get; set; } = false;

        /// <summary>
        /// Must run before device changes are tracked. If the app starts with mouse or touch, the
        /// state is set as ClearKeyFocus would set it, but no focus is cleared.
        /// </summary>
        internal void Initialize()
        {
            CursorMgrUtilExtension.Instance.EnableMouseInfo = true;
            CursorMgrUtilExtension.Instance.LastInputDevice += OnLastInputDeviceCallback;
            currentDevClass = CursorMgrUtilExtension.Instance.CursorManagerGetLastInputDevice();
            FluxLogger.InfoP("LastInputDevice = %s1", FluxLogger.EnumToString(currentDevClass));

            // app can change initial InputDeviceState if default state will be changed to MouseOrTouchInputted
            if (currentDevClass == DevClass.Mouse || currentDevClass == DevClass.Touch)
            {
                TVKeyExtension.InputDeviceState = Constant.InputDeviceStates.MouseOrTouchInputted;
                //suppress focus by flux.json settings
                focusEffectEnabled = false;
            }
        }

        /// <summary>
        /// Undoes both steps of Initialize.
        /// </summary>
        internal void CleanUp()
        {
            CursorMgrUtilExtension.Instance.EnableMouseInfo = false;
            CursorMgrUtilExtension.Instance.LastInputDevice -= OnLastInputDeviceCallback;
        }

        internal DevClass CurrentDevice { get { return currentDevClass;  } }

        /// <summary>
        /// Screen position of the saved view when its focus was cleared. It is compared with
        /// currScreenPosition at restore time to detect whether the view has moved.
        /// </summary>
        private Vector2 prevScreenPosition = new Vector2();
        private Vector2 currScreenPosition = new Vector2();
        /// <summary>
        /// Component whose focus was cleared by the last mouse or touch switch. It is null when
        /// there is nothing to restore.
        /// </summary>
        private Component savedFocusView;
        private DevClass currentDevClass = DevClass.Key;
        /// <summary>
        /// Static, but the class is only used through its single instance.
        /// </summary>
        private static bool focusEffectEnabled = true;

        internal event EventHandler<InputDeviceChangedEventArgs> FocusChangedEvent;

        /// <summary>
        /// Raises FocusChangedEvent before killing focus, so handlers see FocusLostByFirstTouch as
        /// true during both steps.
        /// </summary>
        internal void ClearKeyFocus()
        {
            Component focusView = FocusManager.Instance.GetCurrentFocusView() as Component;
            if (focusView != null)
            {
                FluxLogger.InfoP("ClearKeyFocus focusView=(%d1+%s1)", focusView.ID, focusView.Name);
                InputDeviceManager.Instance.FocusLostByFirstTouch = true;
                SendFocusChangeEvent(currentDevClass);
                focusView.KillFocus();
                InputDeviceManager.Instance.FocusLostByFirstTouch = false;
                savedFocusView = focusView;
                GetScreenPosition(focusView, ref prevScreenPosition);
            }
            //partial component로 바뀌었을 때는 restore하지 않는다.
            if (Component.isPartialComponent)
            {
                savedFocusView = null;
            }
            //non-focusable component might restore last focus different from mouse/touch focus
            focusEffectEnabled = false;
        }

        /// <summary>
        /// The saved view wins only when it still has a body, it and its ancestors are visible, no
        /// partial component is active, and PopupUtility asks for a restore.
        /// </summary>
        internal void RestoreKeyFocus()
        {
            focusEffectEnabled = true;
            InputDeviceManager.Instance.FocusGainedByFirstKey = true;
            SendFocusChangeEvent(currentDevClass);

            Component focusView = FocusManager.Instance.GetCurrentFocusView() as Component;
            if (savedFocusView != null && savedFocusView.HasBody() && IsFocusedViewVisible(savedFocusView) && !(Component.isPartialComponent == true) && PopupUtility.NeedRestoreKey == true)
            {
                GetScreenPosition(savedFocusView, ref currScreenPosition);
                // Example: saved at (100,50) and still at (100,50) under the same root layout, so
                // the saved view is restored. If it has moved to (120,50), control falls through
                // to the current focus view.
                if (HasSameRootLayout(focusView, savedFocusView) && currScreenPosition.Equals(prevScreenPosition))
                {
                    FluxLogger.InfoP("RestoreKeyFocus savedFocusView=(%d1+%s1)", savedFocusView.ID, savedFocusView.Name);
                    // When a different view holds focus, focus is moved through FocusManager.
                    // Otherwise SetFocus is called directly on the saved view.
                    if (focusView != null && (((View)savedFocusView).ID != ((View)focusView).ID))
                    {
                        FocusManager.Instance.SetCurrentFocusView(savedFocusView);
                    }
                    else
                    {
                        savedFocusView.SetFocus();
                    }
                    savedFocusView = null;
                    InputDeviceManager.Instance.FocusGainedByFirstKey = false;
                    return;
                }
            }
            // Fallback when restore conditions fail: re-apply focus to whatever FocusManager
            // reports.
            if (focusView != null)
            {
                FluxLogger.InfoP("RestoreKeyFocus focusView=(%d1+%s1)", focusView.ID, focusView.Name);
                focusView.SetFocus();
            }
            savedFocusView = null;
            InputDeviceManager.Instance.FocusGainedByFirstKey = false;
        }

        /// <summary>
        /// Walks up through View parents and returns false at the first hidden one. At the top, a
        /// Layer's own visibility decides, and any other kind of top container counts as visible.
        /// </summary>
        private bool IsFocusedViewVisible(View focusedView)
        {
            if (focusedView == null || focusedView.Visibility == false)
            {
                return false;
            }
            Container parent = focusedView.GetParent();
            while ((parent as View) != null)
            {
                if ((parent as View).Visibility == false) return false;
                parent = parent.GetParent();
            }
            return ((parent as Layer) != null) ? (parent as Layer).Visibility : true;
        }

        /// <summary>
        /// The event is raised before currentDevClass is updated, so the args carry the old and new
        /// devices. Device classes other than mouse, touch and key only update currentDevClass.
        /// </summary>
        void OnLastInputDeviceCallback(DevClass devClass)
        {
            FluxLogger.InfoP("InputDevice changed from:%s1 to:%s2", FluxLogger.EnumToString(currentDevClass), FluxLogger.EnumToString(devClass));
            SendInputDeviceChangedEvent(currentDevClass, devClass);
            currentDevClass = devClass;
            if (devClass == DevClass.Mouse || devClass == DevClass.Touch)
            {
                TVKeyExtension.InputDeviceState = Constant.InputDeviceStates.MouseOrTouchInputted;
                ClearKeyFocus();
            }
            else if (devClass == DevClass.Key)
            {
                RestoreKeyFocus();
            }
            FluxLogger.InfoP("UIConfig.SupportPointingMode: %s1  focusEffectEnabled:%s2", UIConfig.SupportPointingMode.ToString(), focusEffectEnabled ? "true" : "false");
        }

        /// <summary>
        /// Adds the view's position to its parent's screen position. Example: PositionX 30 under a
        /// parent at screen X 200 gives 230. A null view is marked with float.MinValue for both
        /// coordinates.
        /// </summary>
        private void GetScreenPosition(View view, ref Vector2 pos)
        {
            if (view == null)
            {
                pos.X = pos.Y = float.MinValue;
            }
            else
            {
                pos.X = view.PositionX;
                pos.Y = view.PositionY;
                View parent = view.GetParent() as View;
                if (parent != null && parent.ScreenPosition != null)
                {
                    pos.X += parent.ScreenPosition.X;
                    pos.Y += parent.ScreenPosition.Y;
                }
            }
        }

        private void SendInputDeviceChangedEvent(DevClass lastInputDevice, DevClass currentInputDevice)
        {
            InputDeviceChangedEventArgs e = new InputDeviceChangedEventArgs()
            {
                LastInputDevice = lastInputDevice,
                CurrentInputDevice = currentInputDevice,
            };

            InputDeviceChangedEvent?.Invoke(this, e);
        }

        /// <summary>
        /// The args take their device from the currentDevClass field.
        /// </summary>
        private void SendFocusChangeEvent(DevClass currentInputDevice)
        {
            InputDeviceChangedEventArgs e = new InputDeviceChangedEventArgs()
            {
                CurrentInputDevice = currentDevClass,
            };

            FocusChangedEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Determines whether both views are under the same rootLayout
        /// </summary>
        /// <returns>true: has same root layout, false: rootLayout is changed</returns>
        private bool HasSameRootLayout(View currentFocusView, View savedFocusView)
        {
            uint? currentRootID = GetRootLayout(currentFocusView)?.ID;
            uint? oldRootID = GetRootLayout(savedFocusView)?.ID;

            if (currentRootID == oldRootID)
            {
                FluxLogger.InfoP("Same Rootlayout.");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get current RootLayout for given view
        /// </summary>
        private RootLayout GetRootLayout(View view)
        {
            if (view == null)
                return null;

            var parentView = view.GetParent() as View;

            RootLayout rootLayout = null;

            while (parentView!=null)
            {
                var currentLayout = parentView as RootLayout;
                if (currentLayout != null)
                {
                    rootLayout = currentLayout;
                    break;
                }

                parentView = parentView.GetParent() as View;
            }

            return rootLayout;
        }
    }
}
