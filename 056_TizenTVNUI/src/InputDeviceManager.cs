using System;
using Tizen.TV.Application.Window;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// InputDeviceManager should be used with in TV.NUI only
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public class InputDeviceManager
    {
        /// <summary>
        /// Static property of InputDeviceManager
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public static InputDeviceManager Instance { get; } = new InputDeviceManager();

        /// <summary>
        /// Static, so the flag is shared even though access goes through the singleton Instance.
        /// </summary>
        private static bool focusEffectEnabled = true;
        internal bool FocusLostByFirstTouch { get; set; } = false;
        internal bool FocusGainedByFirstKey { get; set; } = false;
        private Tizen.NUI.BaseComponents.View savedFocusView;

        /// <summary>
        /// Check whether focused view is un-focused by first touch
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public bool IsFocusLostByFirstTouch()
        {
            return FocusLostByFirstTouch;
        }

        /// <summary>
        /// Check whether lost focused view is gained by 1st key tap
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public bool IsFocusGainedByFirstKey()
        {
            return FocusGainedByFirstKey;
        }

        /// <summary>
        /// Save current focusView
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public void SaveCurrentFocusView(View focusView)
        {
            TNLog.I("SaveCurrentFocusView: " + focusView?.ID + " "+ focusView?.Name);
            savedFocusView = focusView;

            /* Remenber a position of lose focus view */
            GetScreenPosition(focusView, ref prevScreenPosition);
        }

        /// <summary>
        /// FocusEffectEnabled should be used within TV.NUI only
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public bool FocusEffectEnabled {
            // Focus effects are always off in mouse-like pointing mode, whatever the last input
            // device was.
            get => Tizen.TV.UIFW.UIConfig.UIConfig.SupportPointingMode != Tizen.TV.UIFW.UIConfig.UIConfig.PointingMode.MouseLike && focusEffectEnabled;
        }

        internal void Initialize()
        {
            CursorMgrUtilExtension.Instance.EnableMouseInfo = true;
            CursorMgrUtilExtension.Instance.LastInputDevice += OnLastInputDeviceCallback;
            currentDevClass = CursorMgrUtilExtension.Instance.CursorManagerGetLastInputDevice();
            TNLog.I("LastInputDevice = " + currentDevClass);

            // Starts with focus effects hidden when the app launches while a pointer is the last
            // input device.
            if (currentDevClass == CursorMgrUtilExtension.DevClass.Mouse ||
                currentDevClass == CursorMgrUtilExtension.DevClass.Touch)
            {
                focusEffectEnabled = false;
            }
        }

        internal void CleanUp()
        {
            CursorMgrUtilExtension.Instance.EnableMouseInfo = false;
            // Unsubscribes the same handler added in Initialize; calling CleanUp without
            // Initialize leaves nothing subscribed to remove.
            CursorMgrUtilExtension.Instance.LastInputDevice -= OnLastInputDeviceCallback;
        }

        internal CursorMgrUtilExtension.DevClass CurrentDevice
        {
            get => currentDevClass;
        }

        internal void ClearKeyFocus()
        {
            View currentFocus = Tizen.NUI.FocusManager.Instance.GetCurrentFocusView();

            // Save current focus view when input devices change.
            savedFocusView = currentFocus;
            // The flag is raised only for the duration of ClearFocus, so focus-change handlers can
            // tell this loss came from a pointer rather than from navigation.
            if (currentFocus != null)
            {
                Instance.FocusLostByFirstTouch = true;
                Tizen.NUI.FocusManager.Instance.ClearFocus();
                Instance.FocusLostByFirstTouch = false;

                /* Remenber a position of lose focus view */
                GetScreenPosition(currentFocus, ref prevScreenPosition);
            }
            // Effects are disabled even when nothing was focused, so the next key press still goes
            // through RestoreKeyFocus.
            focusEffectEnabled = false;
        }

        internal void RestoreKeyFocus()
        {
            focusEffectEnabled = true;
            View currentFocus = Tizen.NUI.FocusManager.Instance.GetCurrentFocusView();

            // 1) savedFocusView is avaidable and
            // 2) if the screen is unchanged then it restores saved focus.
            if (savedFocusView != null && savedFocusView.HasBody())
            {
                TNLog.I("RestoreKeyFocus savedFocusView=(" + savedFocusView.ID + "+" + savedFocusView.Name + ")");
                /* Skip restoring focus in case of the screen layout is changed 
                   Because it makes side effect for some cases. e.g Sorting Popup
                */
                GetScreenPosition(savedFocusView, ref currScreenPosition);
                // Focus returns to the saved view only if it sits at the same screen position as
                // when it was saved; a moved view means the layout changed, so restoring could
                // land on the wrong item.
                if (currScreenPosition.Equals(prevScreenPosition))
                {
                    Instance.FocusGainedByFirstKey = true;
                    Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(savedFocusView);
                    // Cleared before the flag is reset so a second key event does not restore the
                    // same view again.
                    savedFocusView = null;
                    Instance.FocusGainedByFirstKey = false;
                    return;
                }
            }

            // Fallback path: re-applies the current focus, or the saved view when nothing is
            // focused, still flagged as gained by the first key.
            Instance.FocusGainedByFirstKey = true;
            if (currentFocus != null)
            {
                TNLog.I("RestoreKeyFocus focusView=(" + currentFocus.ID + "+" + currentFocus.Name+ ")");
                Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(currentFocus);
            }
            else if (savedFocusView != null && savedFocusView.HasBody())
            {
                TNLog.I("RestoreKeyFocus focusView=(" + savedFocusView.ID + "+" + savedFocusView.Name + ")");
                Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(savedFocusView);
            }
            savedFocusView = null;
            Instance.FocusGainedByFirstKey = false;
        }

        private void OnLastInputDeviceCallback(CursorMgrUtilExtension.DevClass devClass)
        {
            TNLog.I("InputDevice changed from:" + currentDevClass + " to " + devClass);
            currentDevClass = devClass;
            /* Hide focus for Pointing device(Mouse, Touch) */
            if (devClass == CursorMgrUtilExtension.DevClass.Mouse || 
                devClass == CursorMgrUtilExtension.DevClass.Touch)
            {
                // reset two increased key pressed count for press and move evnet all.
                TVKeyExtension.KeyPressedCount = 0;
                ClearKeyFocus();
            }
            /* Restore key focus for IR and EIS devices */
            else if (devClass == CursorMgrUtilExtension.DevClass.Key)
            {
                RestoreKeyFocus();
            }
            TNLog.I("UIConfig.SupportPointingMode: " + Tizen.TV.UIFW.UIConfig.UIConfig.SupportPointingMode.ToString() +",  focusEffectEnabled:" + focusEffectEnabled);
        }

        /* Utility function to get a Vector2 of screen coordinate */
        private void GetScreenPosition(View view, ref Vector2 pos)
        {
            // A null view yields MinValue on both axes, which can still equal another null view's
            // position.
            if (view == null)
            {
                pos.X = pos.Y = float.MinValue;
                return;
            }

            pos.X = view.PositionX;
            pos.Y = view.PositionY;

            // Only the parent's screen position is added, so the result is the view's screen
            // position only if its own position is relative to its parent. Example: view at (10,
            // 20) under a parent at (100, 50) gives (110, 70).
            View parent = view.GetParent() as View;
            if (parent != null && parent.ScreenPosition != null)
            {
                pos.X += parent.ScreenPosition.X;
                pos.Y += parent.ScreenPosition.Y;
            }
        }

        private Vector2 prevScreenPosition = new Vector2();
        private Vector2 currScreenPosition = new Vector2();

        CursorMgrUtilExtension.DevClass currentDevClass = CursorMgrUtilExtension.DevClass.Key;
    }
}
