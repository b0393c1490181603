/*
 * Implements a PIN entry component built from a grid of boxes. Digit keys fill slots from left to
 * right and BackSpace clears them from right to left. An external number pad app is shown or
 * hidden through app-control launch requests. Input from OnKeyEvent goes to PressNumberKey or
 * PressBackSpace, which move two cursor indices, store the digit, show or hide that box's asterisk
 * image, move the focused UI plate and raise PinInputEvent. Boxes are found by element name:
 * "PinBox" plus a 1-based number, with "Image" or "UIPlate" appended. Focus gain adds the window
 * key handler and grabs XF86More; focus loss and explicit Dispose undo both.
 */
using System;
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.Applications;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// PinBase class which inherits Component class.
    /// </summary>
    public class PinBase : Component
    {
        /// <summary>
        /// Slot that BackSpace clears next, set by PressNumberKey to the slot it just filled. With
        /// currentIndex it encodes the fill state: both 0 means empty, and both pinBoxCount - 1
        /// means full.
        /// </summary>
        private int previousIndex;
        /// <summary>
        /// Next slot to fill. It stops at pinBoxCount - 1 instead of moving past the last box, so a
        /// full grid is told apart from a last empty slot only through previousIndex.
        /// </summary>
        private int currentIndex;
        /// <summary>
        /// 0-based index of the plate shown as focused. After the last digit it equals pinBoxCount,
        /// and then no plate is focused.
        /// </summary>
        private int pinBoxUIPlateFocusedIndex;
        /// <summary>
        /// One entry per box: -1 for an empty slot, 0 to 9 for an entered digit.
        /// </summary>
        private int[] inputtedPins;
        /// <summary>
        /// Window whose InterceptTouchEvent currently holds OnWindowInterceptTouchEvent, kept so
        /// the handler is removed from that same window; null when nothing is registered.
        /// </summary>
        private Window currentWindow = null;
        private EventHandler<int> pinInputHandler;
        /// <summary>
        /// Set on the first focus gain, so the pad opens by itself only once. ShowNumberPad adds
        /// the "tts" "skip" extra only while this is still false.
        /// </summary>
        private bool isFirsttimeFocusGained;

        /// <summary>
        /// Passed as keyName by the XF86More handler, and ShowNumberPad then sends it as
        /// "launch_mode".
        /// </summary>
        private const string MOREKEY = "more_key";
        internal uint pinBoxRowCount;
        internal uint pinBoxCountPerRow;
        /// <summary>
        /// Product of the row count and per-row count, computed in Initialize.
        /// </summary>
        internal uint pinBoxCount;

        /// <summary>
        /// The Constructor of PinBase class.
        /// </summary>
        /// <param name="pinBoxRowCount">The pin box row count.</param>
        /// <param name="pinBoxCountPerRow">The pin box count per row.</param>
        public PinBase(uint pinBoxRowCount, uint pinBoxCountPerRow)
        {
            this.pinBoxRowCount = pinBoxRowCount;
            this.pinBoxCountPerRow = pinBoxCountPerRow;

            // Initialize reads both counts to size inputtedPins, so they must be assigned before
            // it runs.
            Initialize();
        }

        /// <summary>
        /// The Constructor of PinBase class.
        /// </summary>
        /// <param name="presetName">The preset name string.</param>
        /// <param name="pinBoxRowCount">The pin box row count.</param>
        /// <param name="pinBoxCountPerRow">The pin box count per row.</param>
        public PinBase(string presetName, uint pinBoxRowCount, uint pinBoxCountPerRow)
        {
            this.presetName = presetName;
            this.pinBoxRowCount = pinBoxRowCount;
            this.pinBoxCountPerRow = pinBoxCountPerRow;

            Initialize();
        }

        /// <summary>
        /// This function is called on losing focus.
        /// </summary>
        public override void OnFocusLost()
        {
            FluxLogger.Info(" ----- lost focus -----");

            // Passing true puts every plate in normal state, so no box stays highlighted after
            // focus leaves.
            UpdatePinBoxUIPlateState(true);
            HideNumberPad();

            /* Remove event handler */
            Window.Instance.KeyEvent -= OnKeyEventFromWindow;

            // Releases XF86More; it is grabbed again on the next focus gain.
            TVWindow.UnGrabKey(Window.Instance, "XF86More", TVKeyGrabModes.TopmostPositionGrab);
        }

        /// <summary>
        /// This function is called on gaining focus.
        /// </summary>
        public override void OnFocusGained()
        {
            FluxLogger.Info(" ----- gained focus -----");

            // Restores focus on the plate at pinBoxUIPlateFocusedIndex, which focus loss had
            // cleared.
            UpdatePinBoxUIPlateState();
            // Later openings come from Enter, a plate touch or XF86More.
            if (!isFirsttimeFocusGained)
            {
                ShowNumberPad();
                isFirsttimeFocusGained = true;
            }

            /* Add event handler */
            Window.Instance.KeyEvent += OnKeyEventFromWindow;

            // A topmost grab sends XF86More to this window, so OnKeyEventFromWindow can open the
            // pad in "more_key" mode.
            TVWindow.GrabKey(Window.Instance, "XF86More", TVKeyGrabModes.TopmostPositionGrab);
        }

        /// <summary>
        /// This function is called when updating layout.
        /// </summary>
        public override void UpdateLayout()
        {
            base.UpdateLayout();
        }

        /// <summary>
        /// Returns a PIN value.
        /// </summary>
        /// <returns>An integer array of inputted pins.</returns>
        public int[] GetInputtedPins()
        {
            // Returns the component's own array, not a copy, so later key input changes what the
            // caller holds. Empty slots read -1.
            return inputtedPins;
        }

        /// <summary>
        /// Initializes a PIN value and a PIN input box state.
        /// </summary>
        public void ResetPins()
        {
            // Returns both cursors and the focused plate to the first box, the same state
            // Initialize sets.
            previousIndex = 0;
            currentIndex = 0;

            pinBoxUIPlateFocusedIndex = 0;

            for (int i = 0; i < pinBoxCount; i++)
            {
                inputtedPins[i] = -1;
                // Asterisk elements use 1-based numbers, hence i+1.
                ChangePinBoxAsteriskVisibility(i+1, false);
            }

            // Refocuses plate 0 whether or not the component has focus.
            UpdatePinBoxUIPlateState();
        }

        /// <summary>
        /// Hides Number Pad.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void HideNumberPad()
        {
            // Checks whether the pad app is running before sending a hide request.
            ApplicationRunningContext applicationRunningContext = new ApplicationRunningContext("org.tizen.function-osd");
            FluxLogger.Info($"controlUIApp state : {applicationRunningContext.State}");
            // The pad is hidden only while its app runs. When the running context reports Terminated
            // or None there is no pad to hide, so the method returns early.
            if(applicationRunningContext == null || applicationRunningContext.State == ApplicationRunningContext.AppState.Terminated || 
            applicationRunningContext?.State == ApplicationRunningContext.AppState.None)
            {
                FluxLogger.Info($"controlUIApp state : {applicationRunningContext.State}, skip HideNumberPad");
                return;
            }
            try
            {
                AppControl hideControl = new AppControl()
                {
                    ApplicationId = "org.tizen.function-osd"
                };
                // Both extras travel with a launch request to the same app id that ShowNumberPad
                // uses.
                hideControl.ExtraData?.Add("cmd", "hide");
                hideControl.ExtraData?.Add("__NO_RAISE_WINDOW", "enable");
                AppControl.SendLaunchRequest(hideControl);

                // Once the pad is hidden, touches outside the boxes no longer need watching.
                UnregisterInterceptTouchEvent();
                FluxLogger.Info("hide number pad");
            }
            catch (Exception e)
            {
                // Launch failures are logged and swallowed, so callers such as OnFocusLost and
                // Dispose carry on.
                FluxLogger.Fatal("Applications.Exception = %s1", e.Message);
            }
        }

        /// <summary>
        /// PIN input event.
        /// It is triggered when typing number or back-space key.
        /// </summary>
        public event EventHandler<int> PinInputEvent
        {
            add
            {
                // Backing delegate, invoked from PressNumberKey and PressBackSpace with the
                // 1-based number of the box just filled or cleared.
                pinInputHandler += value;
            }
            remove
            {
                pinInputHandler -= value;
            }
        }

        /// <summary>
        /// This event is triggered when the visibility state of NumberPad is changed
        /// </summary>
        /// NumberPad can be activated or deactivated based on this event value
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler<bool> NumberPadVisibilityChanged;

        /// <summary>
        /// @brief Called when dispose of this instance is requested.
        /// @param[in] type(DisposeTypes) It has value of Dispose or finalizer.
        /// @return no return value
        /// @exception no excpetion
        /// @see Tizen::NUI::BaseHandle::Dispose()
        /// @pre none
        /// @post none
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            // A repeated Dispose returns here.
            if (disposed)
            {
                return;
            }
            // Handlers, the key grab and the tree are released only on explicit disposal. The
            // finalizer path goes straight to the base.
            if (type == DisposeTypes.Explicit)
            {
                HideNumberPad();

                /* UICGrab */
                TVWindow.UnGrabKey(Window.Instance, "XF86More", TVKeyGrabModes.TopmostPositionGrab);
                Window.Instance.KeyEvent -= OnKeyEventFromWindow;

                // Undoes the subscriptions and the GrabTouchAfterLeave setting that
                // AddActionToUIPlate put on each plate.
                for (int i = 0; i < pinBoxCount; i++)
                {
                    UIPlate uiPlate = GetPinBoxUIPlate(i);
                    if (uiPlate != null)
                    {
                        uiPlate.GrabTouchAfterLeave = false;
                        uiPlate.TouchEvent -= OnUIPlateTouchEvent;
                        uiPlate.HoverEvent -= OnUIplateHoverEvent;
                    }
                }

                DestroyTree();

                KeyEvent -= OnKeyEvent;
            }
            base.Dispose(type);
        }

        private void Initialize()
        {
            // Removed again in Dispose.
            KeyEvent += OnKeyEvent;

            // Needed to receive key events, OnFocusGained and OnFocusLost.
            Focusable = true;

            previousIndex = 0;
            currentIndex = 0;

            pinBoxUIPlateFocusedIndex = 0;

            // For example, 2 rows of 3 boxes give 6 slots.
            pinBoxCount = pinBoxRowCount * pinBoxCountPerRow;
            inputtedPins = new int[pinBoxCount];

            for (int i = 0; i < pinBoxCount; i++)
            {
                // -1 marks an empty slot; PressBackSpace writes the same value when it clears one.
                inputtedPins[i] = -1;
            }

            isFirsttimeFocusGained = false;

            EnablePropagateState = false;
        }

        /// <summary>
        /// Exceptions from the launch are logged and swallowed, as in HideNumberPad.
        /// </summary>
        private void ShowNumberPad(string keyName = "")
        {
            try
            {
                AppControl control = new AppControl()
                {
                    ApplicationId = "org.tizen.function-osd"
                };
                control.ExtraData?.Add("type", "NUM_PIN");
                if (!isFirsttimeFocusGained)
                {
                    control.ExtraData?.Add("tts", "skip");
                }

                // Only the XF86More path passes MOREKEY; every other caller uses the empty
                // default.
                if (keyName == MOREKEY)
                {
                    FluxLogger.Info("keyName = more_key");
                    control.ExtraData?.Add("launch_mode", keyName);
                }
                AppControl.SendLaunchRequest(control);

                // Lets a tap outside the boxes hide the pad again.
                RegisterInterceptTouchEvent();
                FluxLogger.Info("show number pad");
            }
            catch (Exception e)
            {
                FluxLogger.Fatal("Applications.Exception = %s1", e.Message);
            }
        }

        private const string numberPadKeyValue = "memory/function-osd/number_pad_show";
        private void RegisterInterceptTouchEvent()
        {
            // Unsubscribes from the previously tracked window first, so repeated ShowNumberPad
            // calls leave a single subscription.
            if (currentWindow != null)
            {
                currentWindow.InterceptTouchEvent -= OnWindowInterceptTouchEvent;
            }
            // Subscribes only when a window is found for this view.
            currentWindow = Window.Get(this);
            if (currentWindow != null)
            {
                currentWindow.InterceptTouchEvent += OnWindowInterceptTouchEvent;
            }
        }

        private void UnregisterInterceptTouchEvent()
        {
            if (currentWindow != null)
            {
                currentWindow.InterceptTouchEvent -= OnWindowInterceptTouchEvent;
                currentWindow = null;
            }
        }

        /// <summary>
        /// Hides the pad when a primary-button press lands outside every PIN box plate. It always
        /// returns false, so the touch is never marked as intercepted.
        /// </summary>
        private bool OnWindowInterceptTouchEvent (object source, Window.TouchEventArgs e)
        {
            if (e.Touch.GetMouseButton(0) != MouseButton.Primary)
            {
                return false;
            }

            if (e.Touch.GetState(0) != PointStateType.Down)
            {
                return false;
            }

            // The hit view is compared by reference with each plate. A press on a box keeps the
            // pad open, because OnUIPlateTouchEvent opens it on release anyway.
            View hitView = e.Touch.GetHitView(0);
            if (hitView != null)
            {
                UIPlate uiplate;
                for (int i = 0; i < pinBoxCount; i++)
                {
                    uiplate = GetPinBoxUIPlate(i);
                    if (uiplate != null && hitView == uiplate)
                    {
                        return false;
                    }
                }
            }

            HideNumberPad();
            return false;
        }

        /// <summary>
        /// key event
        /// </summary>
        private bool OnKeyEvent(object source, KeyEventArgs e)
        {
            // Only key presses are handled; releases return false.
            if (e.Key.State != Key.StateType.Down)
            {
                return false;
            }

            FluxLogger.Info("---, on key event, e.Key.State = %s1, e.Key.KeyPressedName = %s2, e.Key.LogicalKey = %s3", FluxLogger.EnumToString(e.Key.State), e.Key.KeyPressedName, e.Key.LogicalKey);
            // BackSpace is handled and consumed whether or not the component is focused. -1 is the
            // empty-slot marker.
            if (e.Key.KeyPressedName == "BackSpace")
            {
                PressBackSpace(-1);

                return true;
            }
            else if (IsNumericKey(e.Key.KeyPressedName))
            {
                if (IsFocused == true)
                {
                    int inputtedValue = e.Key.KeyPressedName[e.Key.KeyPressedName.Length - 1] - '0';
                    PressNumberKey(inputtedValue);
                    return true;
                }
            }
            else if (IsNumericKey(e.Key.LogicalKey))
            {
                if (IsFocused == true)
                {
                    int inputtedValue = e.Key.LogicalKey[e.Key.LogicalKey.Length - 1] - '0';
                    PressNumberKey(inputtedValue);
                    return true;
                }
            }
            else if (e.Key.KeyPressedName == "Return" || e.Key.KeyPressedName == "KP_Enter")
            {
                ShowNumberPad();
            }
            return false;
        }

        /// <summary>
        /// Whether key is numeric key
        /// </summary>
        private bool IsNumericKey(string keyPressedName)
        {
            // Accepts the main-row digits and keypad "KP_" digits, whose last character is always
            // the digit.
            switch (keyPressedName)
            {
                case  "0":
                case  "1":
                case  "2":
                case  "3":
                case  "4":
                case  "5":
                case  "6":
                case  "7":
                case  "8":
                case  "9":
                case "KP_0":
                case "KP_1":
                case "KP_2":
                case "KP_3":
                case "KP_4":
                case "KP_5":
                case "KP_6":
                case "KP_7":
                case "KP_8":
                case "KP_9":
                    {
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// Number key pressed
        /// </summary>
        private void PressNumberKey(int value)
        {
            // A full grid ignores further digits. With 4 boxes, after four digits both cursors are
            // 3.
            if (previousIndex == (pinBoxCount - 1) && currentIndex == (pinBoxCount - 1))
            {
                return;
            }

            if (currentIndex <= pinBoxCount - 1)
            {
                FluxLogger.Info("---1---, previousIndex = %d1, currentIndex = %d2", previousIndex, currentIndex);

                // Trace with 4 boxes, starting empty: digit 5 stores inputtedPins[0] = 5,
                // previousIndex becomes 0 and currentIndex becomes 1. The asterisk of box 1 then
                // shows and the plate at index 1 gets focus.
                inputtedPins[currentIndex] = value;

                previousIndex = currentIndex;
                // currentIndex stays on the last slot instead of reaching pinBoxCount, so it never
                // indexes past the array.
                if (currentIndex < pinBoxCount - 1)
                {
                    currentIndex++;
                }

                FluxLogger.Info("---2---, previousIndex = %d1, currentIndex = %d2", previousIndex, currentIndex);

                // Returns the 1-based number of the box whose asterisk appeared; the same number
                // goes to the event.
                int inputtedIndex = UpdatePinBoxAsteriskState();
                UpdatePinUIPlate(inputtedIndex);
                pinInputHandler?.Invoke(this, inputtedIndex);
            }
        }

        /// <summary>
        /// Back-space pressed
        /// </summary>
        private void PressBackSpace(int value)
        {
            // With both cursors at 0 there is nothing to clear.
            if (previousIndex == 0 && currentIndex == 0)
            {
                return;
            }

            if (previousIndex >= 0 )
            {
                FluxLogger.Info("---3---, previousIndex = %d1, currentIndex = %d2", previousIndex, currentIndex);

                // Trace on a full 4-box grid: inputtedPins[3] = -1, currentIndex 3, previousIndex
                // 2. The box 4 asterisk hides, plate 3 gets focus and the event receives 4.
                inputtedPins[previousIndex] = value;

                currentIndex = previousIndex;
                // previousIndex stops at 0. For example, with previousIndex 0 and currentIndex 1,
                // slot 0 is cleared and currentIndex becomes 0, which then meets the empty test
                // above.
                if (previousIndex > 0)
                {
                    previousIndex--;
                }

                FluxLogger.Info("---4---, previousIndex = %d1, currentIndex = %d2", previousIndex, currentIndex);

                int inputtedIndex = UpdatePinBoxAsteriskState(isReversed: true);
                UpdatePinUIPlate(inputtedIndex, isReversed: true);
                pinInputHandler?.Invoke(this, inputtedIndex);
            }
        }

        /// <summary>
        /// Showing Asterisk state
        /// </summary>
        private int UpdatePinBoxAsteriskState(bool isReversed = false)
        {
            // Returns the 1-based number of the box whose asterisk changed.
            int inputtedIndex = 0;

            if (isReversed)
            {
                // After PressBackSpace, currentIndex is the slot just cleared, so its box number
                // is currentIndex + 1.
                int shouldHideAsteriskIndex = currentIndex + 1;
                FluxLogger.Info("<<< shouldHideAsteriskIndex = %d1", shouldHideAsteriskIndex);

                ChangePinBoxAsteriskVisibility(shouldHideAsteriskIndex, enableShow: false);
                inputtedIndex = shouldHideAsteriskIndex;
            }
            else
            {
                int shouldShowAsteriskIndex = 0;
                // When the grid is full currentIndex did not advance, so the filled slot is
                // currentIndex itself; otherwise it is the slot before. With 4 boxes, the third
                // digit leaves previousIndex 2 and currentIndex 3, giving box 3. The fourth digit
                // leaves both at 3, giving box 4.
                if (previousIndex == (pinBoxCount - 1) && currentIndex == (pinBoxCount - 1))
                {
                    shouldShowAsteriskIndex = currentIndex;
                }
                else
                {
                    shouldShowAsteriskIndex = currentIndex - 1;
                }
                shouldShowAsteriskIndex += 1;

                FluxLogger.Info(">>> shouldShowAsteriskIndex = %d1", shouldShowAsteriskIndex);

                ChangePinBoxAsteriskVisibility(shouldShowAsteriskIndex, enableShow: true);
                inputtedIndex = shouldShowAsteriskIndex;
            }
            return inputtedIndex;
        }

        /// <summary>
        /// index is 1-based here, unlike the plate helpers, which add 1 themselves.
        /// </summary>
        private void ChangePinBoxAsteriskVisibility(int index, bool enableShow)
        {
            string boxName = "PinBox" + index.ToString();
            ComponentBase elementBase = GetElement(boxName + "Image");
            if (enableShow)
            {
                elementBase?.Show();

                // Manually, update animation state of box image.
                FrameImageBox frameImage = elementBase as FrameImageBox;
                if (frameImage != null)
                {
                    frameImage.Play();
                }
            }
            else
            {
                elementBase?.Hide();
                // Hiding rewinds to frame 0, so the next show plays from the start.
                FrameImageBox frameImage = elementBase as FrameImageBox;
                if (frameImage != null)
                {
                    frameImage.CurrentFrameIndex = 0;
                }
            }
            // Lays out the "PinBoxN" container again after its image visibility changes.
            GetElement(boxName)?.UpdateLayout();
        }

        private void SetPinBoxUIPlateToNormalState(int index)
        {
            UIPlate uiPlate = GetPinBoxUIPlate(index);
            if (uiPlate != null)
            {
                FluxLogger.Info("Update PinBox to Normal state, index = %d1", index);
                uiPlate.Focused = false;
            }
        }

        private void SetPinBoxUIPlateToFocusState(int index)
        {
            UIPlate uiPlate = GetPinBoxUIPlate(index);
            if (uiPlate != null)
            {
                FluxLogger.Info("Update PinBox to Focus state, ------------------- index = %d1", index);
                uiPlate.Focused = true;
            }
        }

        /// <summary>
        /// Maps a 0-based index to the "PinBox{index+1}" layout, or null if that element is missing
        /// or is not a Layout.
        /// </summary>
        private Layout GetPinBox(int index)
        {
            string boxName = "PinBox" + (index + 1).ToString();
            if (GetElement(boxName) is Layout uiBox)
            {
                return uiBox;
            }

            return null;
        }

        /// <summary>
        /// Maps a 0-based index to "PinBox{index+1}UIPlate", or null if it is missing or is not a
        /// UIPlate.
        /// </summary>
        private UIPlate GetPinBoxUIPlate(int index)
        {
            string uiPlateName = "PinBox" + (index + 1).ToString() + "UIPlate";
            if (GetElement(uiPlateName) is UIPlate uiPlate)
            {
                return uiPlate;
            }

            return null;
        }

        private void UpdatePinUIPlate(int inputtedIndex, bool isReversed = false)
        {
            // Going forward, focus moves to the box after the one filled, which is inputtedIndex
            // as a 0-based index; after the last box this is pinBoxCount, so no plate is focused.
            // Going back, focus returns to the cleared box at inputtedIndex - 1.
            int focusedIndex = 0;
            if (isReversed)
            {
                focusedIndex = inputtedIndex - 1;
            }
            else
            {
                focusedIndex = inputtedIndex;
            }

            pinBoxUIPlateFocusedIndex = focusedIndex;
            UpdatePinBoxUIPlateState();
        }

        private void UpdatePinBoxUIPlateState(bool disable = false)
        {
            // With disable true every plate is set to normal. Otherwise only the plate at
            // pinBoxUIPlateFocusedIndex is focused, and none is focused if that index is out of
            // range.
            for (int i = 0; i < pinBoxCount; i++)
            {
                if (!disable && i == pinBoxUIPlateFocusedIndex)
                {
                    SetPinBoxUIPlateToFocusState(i);
                }
                else
                {
                    SetPinBoxUIPlateToNormalState(i);
                }
            }
        }

        /// <summary>
        /// Key event by window.
        /// </summary>
        private void OnKeyEventFromWindow(object sender, Window.KeyEventArgs e)
        {
            // Window-level handler added on focus gain; only XF86More presses open the pad.
            if (e.Key.State == Key.StateType.Down)
            {
                if (e.Key.KeyPressedName == "XF86More")
                {
                    FluxLogger.Info("Show NumberPad by press XF86More");
                    ShowNumberPad(MOREKEY);
                }
            }
        }

        private bool OnUIPlateTouchEvent(object source, View.TouchEventArgs e)
        {
            // Non-primary buttons are consumed with no effect.
            if (e.Touch.GetMouseButton(0) != MouseButton.Primary)
            {
                return true;
            }

            UIPlate uiplate = source as UIPlate;
            if (uiplate != null)
            {
                // Press only marks the plate as touched. Release clears that mark, gives this
                // component focus if needed and opens the pad. The handler always returns true.
                if (e.Touch.GetState(0) == PointStateType.Down)
                {
                    uiplate.Touched = true;
                }
                else if (e.Touch.GetState(0) == PointStateType.Up)
                {
                    uiplate.Touched = false;
                    if (!IsFocused)
                    {
                        FocusManager.Instance.SetCurrentFocusView(this);
                    }
                    ShowNumberPad();
                }
            }
            return true;
        }

        internal void OnTextRelayout(object sender, EventArgs e)
        {
            // Lays out the root layout again and copies its unit sizes, so the component's size
            // follows text changes.
            if (GetElement("RootLayout") is Layout rootLayout)
            {
                rootLayout.UpdateLayout();
                UnitSizeWidth = rootLayout.UnitSizeWidth;
                UnitSizeHeight = rootLayout.UnitSizeHeight;
            }
        }

        internal void AddActionToUIPlate()
        {
            // Plates not found by name are skipped, so this has an effect only once the tree
            // exists. GrabTouchAfterLeave keeps touch events arriving after the finger leaves, so
            // Touched is still cleared on release.
            for (int i = 0; i < pinBoxCount; i++)
            {
                UIPlate uiPlate = GetPinBoxUIPlate(i);
                if (uiPlate != null)
                {
                    uiPlate.DefaultFocusMotionEnabled = true;

                    uiPlate.Focusable = true;
                    uiPlate.GrabTouchAfterLeave = true;
                    uiPlate.TouchEvent += OnUIPlateTouchEvent;
                    uiPlate.HoverEvent += OnUIplateHoverEvent;
                }
            }
        }

        private bool OnUIplateHoverEvent(object source, View.HoverEventArgs e)
        {
            // When NeedHover is false the hover is not consumed and no plate state changes.
            if (!NeedHover())
            {
                FluxLogger.Info("The list option of ButtonDropDown is showing!");
                return false;
            }
            var state = e.Hover.GetState(0);
            UIPlate uiplate = source as UIPlate;
            if (uiplate != null)
            {
                // Down and Motion set the hover mark; Up, Leave and Interrupted clear it; other
                // states leave it unchanged.
                switch (state)
                {
                    case Tizen.NUI.PointStateType.Down:
                    case Tizen.NUI.PointStateType.Motion:
                        uiplate.Hovered = true;
                        break;
                    case Tizen.NUI.PointStateType.Up:
                    case Tizen.NUI.PointStateType.Leave:
                    case Tizen.NUI.PointStateType.Interrupted:
                        uiplate.Hovered = false;
                        break;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        internal override void ApplyComponentStateSpec(string currentState, FluxAnimationPlayer animator = null)
        {
            // Colour for the current state from the "CP_Plane200" preset, or null when that preset
            // is not found.
            string colorChip = ColorPresetManager.GetColorPreset("CP_Plane200")?.ColorPresetSet[currentState];
            // Only the two pressed states colour the plane; every other state makes the background
            // transparent.
            if (currentState == "NormalPressed" || currentState == "NormalFocusedPressed")
            {
                ThemeColor[PlaneThemeColor].ColorChip = colorChip;
            }
            else
            {
                BackgroundColor = Tizen.NUI.Color.Transparent;
            }
        }
    }
}
