/*
 * Builds a PIN-entry popup with one row of four digit boxes or two rows of four inside an inner
 * Popup. While it has focus it takes digits from key events, and it launches or hides the system
 * number pad application through app-control requests. Each digit is stored at focusedPinIndex,
 * the cursor advances, and the background and asterisk images are restyled with per-pin
 * animations. The last digit blocks further keys and raises a completion event that checks either
 * the saved PIN setting or, for two rows, the first row against the second. Styling arrives
 * through OnUpdate, which merges attributes before ApplyComponents recomputes sizes and the popup
 * height, and a vconf key read on demand and watched by a callback chooses between the Focused and
 * Selected looks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Tizen.TV.NUI;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.System;
using Tizen.TV.System.Information;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The PinPopup is display Pin input field on a pop-up window. \n
    /// PinPopup show NumberPad(system service) moving focus the PIN field.
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    public partial class PinPopup : Control
    {
        /// Used to instruct correct Pin setting of user.
        /// @"""><param name="index">Index of focused PIN</param><param name="number">Number of Inputted PIN
        /// since_tizen= "9">Occured when user input Pin.</since_tizen>
        EventHandler<PinInputEventArgs> pinInputHandler;

        /// Used to instruct Inputted Pin Complete.
        /// @"""><param name="isCorrect">Correction of input Pin</param>
        /// since_tizen= "9">Occured when complete user's PIN entry.</since_tizen>
        EventHandler<PinInputCompletedEventArgs> pinInputCompletedHandler;

        /// Used to emit Button click Event.
        /// @"""><param name="value">Index of focused PIN</param>
        /// since_tizen= "9">Occured when User clicked button.</since_tizen>
        EventHandler<ButtonClickEventArgs> buttonClickHandler;

        /// Used to emit focus changed Event.
        /// @"""><param name="value">Index of focused PIN</param>
        /// since_tizen= "9">Occured when FocusedButton changed.</since_tizen>
        EventHandler<FocusChangedEventArgs> focusChangedHandler;

        /// <summary>
        /// Creates a PinPopup with one line of PINs.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        public PinPopup()
        {
            // Creates the attribute store before Initialize, so that the OnUpdate merge and every
            // Apply method that dereferences attributes have an object to read and write.
            if (attributes == null)
            {
                attributes = new PinPopup.Attributes();
            }
            // The parameterless form always builds a single row of four pins, the same layout the
            // C_PIN1Line_White style gives.
            Initialize(1, 4);
        }

        /// <summary>
        /// Constructor for predefined style or url.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <param name="style">Pre-existing style (for now, "C_PIN1Line_White", "C_PIN2Line_White"), or style file url</param>
        /// <param name="numberOfPinsPerRow">Number of Pins per row. Temporally not using since we support only 4 pin.</param>
        /// <seealso cref="PinPopup"/>
        public PinPopup(string style, int numberOfPinsPerRow = 4) : base(style)
        {
            TNLog.D("style = " + style + ", numberOfPinsPerRow = " + numberOfPinsPerRow);

            // Same store creation as the parameterless constructor. It must come before
            // Initialize, because the key and focus paths read attributes later.
            if (attributes == null)
            {
                attributes = new PinPopup.Attributes();
            }

            // Only two style names are accepted, and they choose only the row count.
            // numberOfPinsPerRow is not forwarded, so every row holds four pins.
            switch (style)
            {
                case "C_PIN1Line_White":
                {
                    Initialize(1, 4);
                    break;
                }
                case "C_PIN2Line_White":
                {
                    Initialize(2, 4);
                    break;
                }
                default:
                {
                    // Any other name throws after base(style) has already run, so no instance
                    // reaches the caller.
                    throw new ArgumentException(style + "is not supported.");
                }
            }
        }

        /// <summary>
        /// Occurs when FocusedButton is changed.
        /// @"""><param value="FromIndex">Last focused PIN</param>
        /// <param value="ToIndex">Current focused PIN</param>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        /// <seealso cref="FocusChangedEventArgs"/>
        public event EventHandler<FocusChangedEventArgs> FocusChangedEvent
        {
            add
            {
                // Handlers live in a private delegate field so internal code can check for
                // subscribers before building arguments, as OnButtonFocusChangedEvent and
                // SendFocusChangeEvent do.
                focusChangedHandler += value;
            }
            remove
            {
                focusChangedHandler -= value;
            }
        }

        /// <summary>
        /// Occurs when a button is clicked.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        /// <seealso cref="ButtonClickEventArgs"/>
        public event EventHandler<ButtonClickEventArgs> ButtonClickEvent
        {
            add
            {
                // Subscribers are reached only from OnButtonClickEvent, and only for the inner
                // popup's ButtonClicked events, with the button index passed through unchanged.
                buttonClickHandler += value;
            }
            remove
            {
                buttonClickHandler -= value;
            }
        }

        /// <summary>
        /// Occurs when user input Pin item.
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        /// <seealso cref="PinInputEventArgs"/>
        public event EventHandler<PinInputEventArgs> PinInputEvent
        {
            add
            {
                // Raised once per digit, after the cursor has moved and the visuals are updated,
                // but carrying the index and digit of the pin that was just filled.
                pinInputHandler += value;
            }
            remove
            {
                pinInputHandler -= value;
            }
        }

        /// <summary>
        /// Occurs when complete user's PIN entry.
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        /// <seealso cref="PinInputCompletedEventArgs"/>
        public event EventHandler<PinInputCompletedEventArgs> PinInputCompletedEvent
        {
            add
            {
                // Raised right after the PinInputEvent for the final pin. Because the key block is
                // then set, it fires at most once until ResetPins.
                pinInputCompletedHandler += value;
            }
            remove
            {
                pinInputCompletedHandler -= value;
            }
        }

        /// <summary>
        /// Gets inputted PINs.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <remarks> -1 is unfilled value. </remarks>
        /// <seealso cref="PinPopup"/>
        public int[] GetInputtedPins()
        {
            // Returns the live field, not a copy, so writes by the caller change what later
            // comparisons and SaveInputtedPins see. Unfilled slots hold -1, and with two rows the
            // array has eight entries.
            return inputtedPins;
        }

        /// <summary>
        /// Gets savedPins.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <remarks> -1 is unfilled value. </remarks>
        /// <seealso cref="PinPopup"/>
        public int[] GetSavedPins()
        {
            // The saved PIN is kept as a digit string in the system setting that GetPinsFromVconf
            // reads.
            string savedPinsInStr = GetPinsFromVconf();

            TNLog.I("pins.Length = " + savedPinsInStr.Length);
            // Each character becomes its digit by subtracting the code of '0', so the string
            // "1234" gives {1, 2, 3, 4}. The result is as long as the stored string.
            int[] savedPins = new int[savedPinsInStr.Length];
            for (int i = 0; i < savedPinsInStr.Length; ++i)
            {
                savedPins[i] = savedPinsInStr[i] - '0';
                TNLog.I("i = " + i);
            }

            // UpdatePinByNumberKeyInput compares this array with inputtedPins position by position
            // when four pins are complete.
            return savedPins;
        }

        /// <summary>
        /// Saves inputted PINs.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        public void SaveInputtedPins()
        {
            // Builds the stored string by adding '0' to each digit, the reverse of GetSavedPins:
            // {5, 0, 7, 2} becomes "5072". Only the first four slots are written, so with two rows
            // just the first row is saved.
            string pinString = string.Empty;
            for (int i = 0; i < 4; ++i)
            {
                pinString += (char)(inputtedPins[i] + '0');
            }

            // Writes to the same key GetSavedPins reads, so the next four-pin completion is
            // compared against this value.
            SystemSettings.SetValueString(pinKey, pinString);
        }

        /// <summary>
        /// Reset PIN field.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        public void ResetPins()
        {
            TNLog.D("reset pins");
            // Both indices go back to the first pin, and clearing isEventBlock re-enables the key
            // handling that the final digit disabled.
            previousFocusedIndex = 0;
            focusedPinIndex = 0;
            isEventBlock = false;

            /* Set the value of the inputted PINs to UndefinedValue(-1). */
            if (inputtedPins != null)
            {
                // Every slot gets -1, the UndefinedValue used throughout for an empty pin.
                for (int i = 0, size = inputtedPins.Length; i < size; ++i)
                {
                    inputtedPins[i] = -1;
                }
            }

            /* Reset the UI components. */
            ApplyPinBgImageAttrs();
            // After the background pass just before it, this asterisk pass runs with the cursor at
            // 0. No pin lies before the cursor, so every asterisk is hidden at scale 0.
            ApplyPinAsteriskImageAttrs();

            // The scales are set directly instead of animated, so the first pin shows its final
            // size at once, chosen by the live number-pad state.
            bool isSelected = CheckNumberPadState();
            int pinCount = pinBgImageArray.Length;
            for (int i = 0; i < pinCount; ++i)
            {
                // Pin 0 is where the reset cursor sits. It gets 1.1 when the number pad is
                // reported shown and 1.05 otherwise, matching the Selected and Focused looks, and
                // every other pin returns to 1.0.
                if (i == 0)
                {
                    if (isSelected)
                    {
                        // Corresponds to the selected state visually.
                        pinBgImageArray[i].ScaleX = 1.1f;
                        pinBgImageArray[i].ScaleY = 1.1f;
                    }
                    else
                    {
                        // Corresponds to the focused state visually.
                        pinBgImageArray[i].ScaleX = 1.05f;
                        pinBgImageArray[i].ScaleY = 1.05f;
                    }
                }
                else
                {
                    pinBgImageArray[i].ScaleX = 1.0f;
                    pinBgImageArray[i].ScaleY = 1.0f;
                }
            }
        }

        /// <summary>
        /// Sets / Gets UTF-8.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <param name="value">Text in UTF-8</param>
        /// <seealso cref="PinPopup"/>
        public string TitleText
        {
            // There is only a setter. The text goes to the inner popup's title and is dropped once
            // the popup has been disposed.
            set
            {
                TNLog.D("value = " + value);
                if (popup != null)
                {
                    popup.TitleText = value;
                }
            }
        }

        /// <summary>
        /// Sets / Gets UTF-8.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <param name="value">Text in UTF-8</param>
        /// <seealso cref="PinPopup"/>
        public string BodyText
        {
            // bodyLabel exists only in the one-row layout. With two rows it is null and the text
            // is discarded.
            set
            {
                TNLog.I("value = " + value);
                if (bodyLabel != null)
                {
                    bodyLabel.Text = value;
                }

                // Recomputes the label sizes for the new text but does not call ApplyComponents,
                // so the popup height is not recalculated by this setter.
                UpdateComponentsPosition();
            }
        }

        /// <summary>
        /// Sets / Gets UTF-8.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <param name="value">Text in UTF-8</param>
        /// <seealso cref="PinPopup"/>
        public string ContentsText
        {
            set
            {
                TNLog.I("value = " + value);
                if (contentLabel != null)
                {
                    contentLabel.Text = value;
                }
                // Contents text changes the line count that feeds both height sums, so the label
                // sizes and then the whole layout and popup height are recomputed.
                UpdateComponentsPosition();
                ApplyComponents();
            }
        }

        /// <summary>
        /// Sets / Gets UTF-8.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <param name="value">Text in UTF-8</param>
        /// <seealso cref="PinPopup"/>
        public string Pin1LineText
        {
            // pin1LineLabel exists only in the two-row layout. With one row, setting this only
            // triggers the relayout below.
            set
            {
                TNLog.I("value = " + value);
                if (pin1LineLabel != null)
                {
                    pin1LineLabel.Text = value;
                }

                // This label's line count feeds the two-row height sum in ApplyComponents, hence
                // the full recompute after the text changes.
                UpdateComponentsPosition();
                ApplyComponents();
            }
        }

        /// <summary>
        /// Sets / Gets UTF-8.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <param name="value">Text in UTF-8</param>
        /// <seealso cref="PinPopup"/>
        public string Pin2LineText
        {
            set
            {
                TNLog.I("value = " + value);
                if (pin2LineLabel != null)
                {
                    pin2LineLabel.Text = value;
                }

                // Same as Pin1LineText: pin2LineLabel's line count is part of the two-row height,
                // so both layout passes run again.
                UpdateComponentsPosition();
                ApplyComponents();
            }
        }

        /// <summary>
        /// Sets the number of buttons.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <param name="value">Number of buttons</param>
        /// <seealso cref="PinPopup"/>
        public int ButtonCount
        {
            set
            {
                // Accepts 1 to 3 and throws for anything else before the popup is touched.
                if (value <= 0 || value >= 4)
                {
                    throw new ArgumentException("UX principle doesn't allow more than 4 button or less than 0 button");
                }

                popup.ButtonCount = value;
            }
        }

        /// <summary>
        /// Sets ButtonText.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <param name="index">Index of Button you want to set item</param>
        /// <param name="text">Text in UTF-8</param>
        /// <exception cref="ArgumentException">Thrown when @"index" is not in range.</exception>
        /// <exception cref="ArgumentNullException">Thrown when @"text" is null.</exception>
        /// <seealso cref="PinPopup"/>
        public void SetButtonText(int index, string text)
        {
            // Passed straight to the inner popup with no checks of its own.
            popup.SetButtonText(index, text);
        }

        /// <summary>
        /// Gets ButtonText.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <param name="index">Index of Button you want to get item</param>
        /// <exception cref="ArgumentException">Thrown when @"index" is not in range.</exception>
        /// <seealso cref="PinPopup"/>
        public string GetButtonText(int index)
        {
            // Read straight from the inner popup with no checks of its own.
            return popup.GetButtonText(index);
        }

        /// <summary>
        /// Sets / Gets UTF-8.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <param name="value">Text in UTF-8</param>
        /// <seealso cref="PinPopup"/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Please do not use! This will be deprecated! Please use SetButtonText API")]
        public string ButtonText
        {
            set
            {
                TNLog.D("value = " + value);
                if (popup != null)
                {
                    // Sets only the first button, index 0, and does nothing once the popup has
                    // been disposed.
                    popup.SetButtonText(0, value);
                }
            }
        }

        /// <summary>
        /// Gets / Sets contents text label attributes.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <value_range expression="contentsProperty.Size.Width" min = "1440" max = "1440" />
        /// <value_range expression="contentsProperty.Position.X" min = "0" max = "0" />
        /// <value_range expression="contentsProperty.Position.Y" min = "0" max = "0" />
        /// <seealso cref="PinPopup"/>
        public TextAttributes ContentsTextProperty
        {
            // Returns the attributes last pushed to the contents label, which may come from this
            // setter or from the theme lookup in ApplyContentsTextAttrs.
            get => contentsProperty;

            set
            {
                // A value set here lasts only until the next ApplyComponents when
                // ContentsTextAttrs is present, because ApplyContentsTextAttrs then reassigns
                // contentsProperty from FontStyle.
                contentsProperty = value;
                ApplyAttributes(contentLabel, contentsProperty);
            }
        }

        /// <summary>
        /// Gets / Sets body text label attributes.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <value_range expression="bodyTextProperty.Size.Width" min = "1440" max = "1440" />
        /// <value_range expression="bodyTextProperty.Position.X" min = "0" max = "0" />
        /// <value_range expression="bodyTextProperty.Position.Y" min = "0" max = "0" />
        /// <seealso cref="PinPopup"/>
        public TextAttributes BodyTextProperty
        {
            get => bodyProperty;

            set
            {
                // Lasts until ApplyBodyTextAttrs next runs with BodyTextAttrs set, which replaces
                // bodyProperty with a fresh theme lookup.
                bodyProperty = value;
                ApplyAttributes(bodyLabel, bodyProperty);
            }
        }

        /// <summary>
        /// Gets / Sets Pin1Line text label attributes.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <value_range expression="pin1LineProperty.Size.Width" min = "1440" max = "1440" />
        /// <value_range expression="pin1LineProperty.Position.X" min = "0" max = "0" />
        /// <value_range expression="pin1LineProperty.Position.Y" min = "0" max = "0" />
        /// <seealso cref="PinPopup"/>
        public TextAttributes Pin1LineTextProperty
        {
            get => pin1LineProperty;

            set
            {
                // Lasts until ApplyPin1TextAttrs next runs with Pin1LineTextAttrs set, which
                // replaces pin1LineProperty.
                pin1LineProperty = value;
                ApplyAttributes(pin1LineLabel, pin1LineProperty);
            }
        }

        /// <summary>
        /// Gets / Sets Pin2Line text label attributes.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <value_range expression="pin2LineProperty.Size.Width" min = "1440" max = "1440" />
        /// <value_range expression="pin2LineProperty.Position.X" min = "0" max = "0" />
        /// <value_range expression="pin2LineProperty.Position.Y" min = "0" max = "0" />
        /// <seealso cref="PinPopup"/>
        public TextAttributes Pin2LineTextProperty
        {
            get => pin2LineProperty;

            set
            {
                // Lasts until ApplyPin2TextAttrs next runs with Pin2LineTextAttrs set, which
                // replaces pin2LineProperty.
                pin2LineProperty = value;
                ApplyAttributes(pin2LineLabel, pin2LineProperty);
            }
        }

        /// <summary>
        /// Process when focus is changed from other components.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        public override void OnFocusGained()
        {
            TNLog.I("on focus gained, isPinGainedFocusFromUpPress = " + isPinGainedFocusFromUpPress);

            // Puts the cursor pin back into its Focused look with the focused animation, then
            // reports the move from previousFocusedIndex, which may be a button index such as 4.
            UpdateFocusedPinBetweenNormalAndFocused(true);
            SendFocusChangeEvent(false);

            /* Not send show number pad command when focus is gained due to Up key input event from other component */
            if (!isPinGainedFocusFromUpPress)
            {
                // The number pad is launched by the one-shot timer 200 ms later rather than at
                // once. When focus arrived through the Up branch of OnKeyEvent, the launch is
                // skipped.
                if ((timer != null))
                {
                    timer.Start();
                }
            }
            // The Up flag covers only one focus gain, so a later gain by any other route starts
            // the timer again.
            isPinGainedFocusFromUpPress = false;

            // The topmost grab on XF86More lets OnKeyEventFromWindow receive that key while this
            // control holds focus. OnFocusLost and Dispose release the grab.
            TVWindow.GrabKey(Window.Instance, "XF86More", TVKeyGrabModes.TopmostPositionGrab);
        }

        /// <summary>
        /// Process when focus is changed from this component.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        public override void OnFocusLost()
        {
            TNLog.I("on focus lost");

            if ((timer != null))
            {
                // Stopping the timer cancels a number-pad launch still pending when focus leaves
                // within the 200 ms delay.
                timer.Stop();
            }

            // Releases the grab taken in OnFocusGained.
            TVWindow.UnGrabKey(Window.Instance, "XF86More", TVKeyGrabModes.TopmostPositionGrab);
        }

        /// <summary>
        /// Apply attributes update.
        /// </summary>
        /// <param name="attrs">attributes</param>
        /// <since_tizen> 9 </since_tizen>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            // Only PinPopup.Attributes are merged. Plain Control attributes reach this override
            // and have no effect here.
            if (attrs is Attributes attr)
            {
                TNLog.D("update with attributes");
                UpdateAttributes(attr);
                // Merging first means fields absent from attrs keep their earlier values, and then
                // every component is reapplied from the merged store.
                ApplyComponents();
            }
        }

        /// <summary>
        /// Disposes PinPopup instance.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        protected override void Dispose(DisposeTypes type)
        {
            // A repeated Dispose returns at once.
            if (disposed)
            {
                return;
            }

            // Children, handlers and the vconf watch are released only on explicit disposal. The
            // base call at the end runs in both cases.
            if (type == DisposeTypes.Explicit)
            {
                /* Release your own managed resources here. */
                /* You should release all of your own disposable objects here. */
                HideNumberPad();
                // The number pad is asked to hide first so it does not stay on screen after the
                // popup is gone. The XF86More grab is released as in OnFocusLost.
                TVWindow.UnGrabKey(Window.Instance, "XF86More", TVKeyGrabModes.TopmostPositionGrab);

                /* Unregist event. */
                Window.Instance.KeyEvent -= OnKeyEventFromWindow;
                // The tick handler is detached before the stop, so no late tick can launch the
                // number pad. The timer is then disposed and nulled, which the null checks in
                // OnFocusGained, OnFocusLost and OnTimerTick rely on.
                if ((timer != null))
                {
                    timer.Tick -= OnTimerTick;
                    timer.Stop();
                    timer.Dispose();
                    timer = null;
                }
                // Players and pin images are released before DisposeOthers tears down the labels
                // and containers above them.
                DisposeArray();
                DisposeOthers();

                // Detaches the OnKeyEvent handler registered in Initialize.
                base.KeyEvent -= OnKeyEvent;

                // Ends the watch on the number-pad key, so NumberPadStateVConfCB is no longer
                // called for this instance.
                Vconf.IgnoreKeyChanged(numberPadKeyValue, NumberPadStateVConfCB);
            }

            /* Release your own unmanaged resources here. */
            /* You should not access any managed member here except static instance. */
            /* because the execution order of Finalizes is non-deterministic. */

            /* You must call base.Dispose(type) */
            base.Dispose(type);
        }

        /// <summary>
        /// Disposes animation players.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void DisposeArray()
        {
            // Animation players go first, then the asterisk and background images.
            DisposeArray1();
            DisposeArray2();
        }

        /// <summary>
        /// Disposes animation & image players.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void DisposeArray1()
        {
            // Each player is stopped before disposal so no running animation outlives it. The
            // slots and arrays are set to null, so a repeated pass finds nothing.
            if (normalAniArray != null)
            {
                for (int i = 0, size = normalAniArray.Length; i < size; ++i)
                {
                    if (normalAniArray[i] != null)
                    {
                        normalAniArray[i].Stop();
                        normalAniArray[i].Dispose();
                        normalAniArray[i] = null;
                    }
                }

                normalAniArray = null;
            }

            if (focusedAniArray != null)
            {
                for (int i = 0, size = focusedAniArray.Length; i < size; ++i)
                {
                    if (focusedAniArray[i] != null)
                    {
                        focusedAniArray[i].Stop();
                        focusedAniArray[i].Dispose();
                        focusedAniArray[i] = null;
                    }
                }

                focusedAniArray = null;
            }

            if (selectedAniArray != null)
            {
                for (int i = 0, size = selectedAniArray.Length; i < size; ++i)
                {
                    if (selectedAniArray[i] != null)
                    {
                        selectedAniArray[i].Stop();
                        selectedAniArray[i].Dispose();
                        selectedAniArray[i] = null;
                    }
                }

                selectedAniArray = null;
            }
        }

        /// <summary>
        /// Disposed of animation & asterisk image.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void DisposeArray2()
        {
            // Same stop, dispose and null pattern for the asterisk show and hide players.
            if (asteriskShowAniArray != null)
            {
                for (int i = 0, size = asteriskShowAniArray.Length; i < size; ++i)
                {
                    if (asteriskShowAniArray[i] != null)
                    {
                        asteriskShowAniArray[i].Stop();
                        asteriskShowAniArray[i].Dispose();
                        asteriskShowAniArray[i] = null;
                    }
                }

                asteriskShowAniArray = null;
            }

            if (asteriskHideAniArray != null)
            {
                for (int i = 0, size = asteriskHideAniArray.Length; i < size; ++i)
                {
                    if (asteriskHideAniArray[i] != null)
                    {
                        asteriskHideAniArray[i].Stop();
                        asteriskHideAniArray[i].Dispose();
                        asteriskHideAniArray[i] = null;
                    }
                }

                asteriskHideAniArray = null;
            }

            // Asterisks are detached from their background images before disposal. This needs
            // pinBgImageArray to be intact, so this block must stay ahead of the background block.
            if (pinAsteriskImageArray != null)
            {
                for (int i = 0, size = pinAsteriskImageArray.Length; i < size; ++i)
                {
                    if (pinAsteriskImageArray[i] != null)
                    {
                        pinBgImageArray[i].Remove(pinAsteriskImageArray[i]);

                        pinAsteriskImageArray[i].Dispose();
                        pinAsteriskImageArray[i] = null;
                    }
                }
                pinAsteriskImageArray = null;
            }

            // Background images are released last among the images, after their asterisk children
            // are gone.
            if (pinBgImageArray != null)
            {
                for (int i = 0, size = pinBgImageArray.Length; i < size; ++i)
                {
                    if (pinBgImageArray[i] != null)
                    {
                        containerView.Remove(pinBgImageArray[i]);
                        pinBgImageArray[i].Dispose();
                        pinBgImageArray[i] = null;
                    }
                }

                pinBgImageArray = null;
            }
        }

        /// <summary>
        /// Disposes components.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void DisposeOthers()
        {
            // The labels are released first, then contentLabelView and containerView, and the
            // popup last, because the popup holds containerView and is itself a child of this
            // control.
            if (contentLabel != null)
            {
                contentLabelView.Remove(contentLabel);
                contentLabel.Dispose();
                contentLabel = null;
            }

            if (bodyLabel != null)
            {
                containerView.Remove(bodyLabel);
                bodyLabel.Dispose();
                bodyLabel = null;
            }

            if (pin1LineLabel != null)
            {
                containerView.Remove(pin1LineLabel);
                pin1LineLabel.Dispose();
                pin1LineLabel = null;
            }

            if (pin2LineLabel != null)
            {
                containerView.Remove(pin2LineLabel);
                pin2LineLabel.Dispose();
                pin2LineLabel = null;
            }

            if (contentLabelView != null)
            {
                containerView.Remove(contentLabelView);
                contentLabelView.Dispose();
                contentLabelView = null;
            }

            // The touch handler subscribed in Initialize is removed before the container leaves
            // the popup.
            if (containerView != null)
            {
                containerView.TouchEvent -= OnTouchEvent;
                popup.Remove(containerView);
                containerView.Dispose();
                containerView = null;
            }

            if (popup != null)
            {
                // All three popup handlers are detached, including OnButtonFocusChangedEvent,
                // which SendFocusChangeEvent may have added. Removing a handler that is not
                // subscribed does nothing.
                popup.FocusGained -= OnButtonFocusGained;
                popup.PopupEvent -= OnButtonClickEvent;
                popup.FocusChangedEvent -= OnButtonFocusChangedEvent;

                Remove(popup);
                popup.Dispose();
                popup = null;
            }
        }

        /// <summary>
        /// Shows NumberPad.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void ShowNumberPad(string keyName = "")
        {
            // Launches the number pad by sending an app-control request to org.tizen.function-osd
            // with type NUM_PIN and tts skip. A rejected launch is logged and swallowed, so
            // callers never get an exception from here.
            try
            {
                AppControl appControl = new AppControl()
                {
                    ApplicationId = "org.tizen.function-osd"
                };

                if (appControl != null)
                {
                    appControl.ExtraData?.Add("type", "NUM_PIN");

                    appControl.ExtraData?.Add("tts", "skip");

                    // Only the XF86More path passes MOREKEY, which adds launch_mode=more_key.
                    // Every other caller sends the plain request.
                    if (keyName == MOREKEY)
                    {
                        TNLog.I("keyName = more_key");
                        appControl.ExtraData?.Add("launch_mode", keyName);
                    }

                    AppControl.SendLaunchRequest(appControl);
                }

                TNLog.I("show number pad");
            }
            catch (Applications.Exceptions.LaunchRejectedException ex)
            {
                TNLog.E("Applications.Exceptions.LaunchRejectedException = " + ex);
            }
        }

        /// <summary>
        /// Hides Numberpad.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void HideNumberPad()
        {
            // Hides the pad through the same target application with a single cmd=hide extra. A
            // rejection is logged and ignored, so Dispose cannot fail at this step.
            try
            {
                AppControl appControl = new AppControl()
                {
                    ApplicationId = "org.tizen.function-osd"
                };

                if (appControl != null)
                {
                    appControl.ExtraData?.Add("cmd", "hide");

                    AppControl.SendLaunchRequest(appControl);
                }

                TNLog.I("hide number pad");
            }
            catch (Applications.Exceptions.LaunchRejectedException ex)
            {
                TNLog.E("Applications.Exceptions.LaunchRejectedException = " + ex);
            }
        }

        /// <summary>
        /// Initialize components.
        /// </summary>
        /// <param name="numberOfRow">Total number of PIN row.</param>
        /// <param name="numberOfPinsPerRow">Number of PIN item in a row.</param>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void Initialize(int numberOfRow, int numberOfPinsPerRow)
        {
            TNLog.D("initial components, numberOfRow = " + numberOfRow + ", numberOfPinsPerRow = " + numberOfPinsPerRow);

            // The row count decides the label tree built below: one row gives a body label that
            // holds the pins, and two rows give two chained line labels.
            this.numberOfRow = numberOfRow;

            // A count of zero or less falls back to 4. The constructors only pass 4.
            if (numberOfPinsPerRow <= 0)
            {
                numberOfPinsPerRow = 4;
            }
            this.numberOfPinsPerRow = numberOfPinsPerRow;

            // Both indices start at the first pin.
            previousFocusedIndex = 0;
            focusedPinIndex = 0;

            // The control must be focusable for OnFocusGained and OnFocusLost to run and drive the
            // number-pad timer and key grab.
            Focusable = true;
            isEventBlock = false;
            Name = "PinPopup";

            // Cleared so the first focus gain starts the number-pad timer.
            isPinGainedFocusFromUpPress = false;

            // Create a timer.
            timer = new Timer(200);
            // OnTimerTick runs once, 200 ms after OnFocusGained starts the timer, and launches the
            // number pad.
            timer.Tick += OnTimerTick;

            // Adds popup.
            popup = new Popup("C_PopupBasic_WhiteBottom")
            {
                Focusable = true,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center,
                ButtonCount = 1,
                FocusedButtonIndex = 0,
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent
            };

            // Button clicks in the inner popup are re-raised as ButtonClickEvent through
            // OnButtonClickEvent.
            popup.PopupEvent += OnButtonClickEvent;

            // When focus lands on the inner popup, the cursor pin drops to Normal and the
            // pin-to-button move is reported.
            popup.FocusGained += OnButtonFocusGained;

            // The popup fills this control and holds every other view. Its height is set in
            // ApplyComponents from the computed content height.
            Add(popup);

            // Adds containerView.
            containerView = new View()
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopCenter,
                PivotPoint = PivotPoint.TopCenter,
            };
            popup.Add(containerView);
            containerView.RaiseToTop();   // TouchEvent is occurred from topmost view.
            // Touching the pin area launches the number pad through OnTouchEvent when it is not
            // already shown.
            containerView.TouchEvent += OnTouchEvent;

            // Adds contentLabelView.
            contentLabelView = new View()
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopCenter,
                PivotPoint = PivotPoint.TopCenter,
                Position2D = new Position2D(0, 20)
            };
            // contentLabelView sits 20 units below the container's top.
            // UpdateComponentsPositionForContentsText gives it the contents text height.
            containerView.Add(contentLabelView);

            // Adds contentLabel.
            contentLabel = new TextLabel()
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center,
                MultiLine = true,
                HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center,
                MatchSystemLanguageDirection = true
            };
            // contentLabel is centred in its holder and, in the two-row layout, also parents
            // pin1LineLabel.
            contentLabelView.Add(contentLabel);

            // Adds bodyLabel or pin1LineLabel & pin2LineLabel.
            if (numberOfRow == 1)
            {
                // With one row, bodyLabel hangs from the container's top centre.
                // ApplyBodyTextAttrs later pushes it down by the contents height plus 30.
                bodyLabel = new TextLabel()
                {
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.TopCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    MultiLine = true,
                    HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center,
                    MatchSystemLanguageDirection = true
                };
                containerView.Add(bodyLabel);
            }
            else if (numberOfRow == 2)
            {
                // With two rows, pin1LineLabel hangs below contentLabel and pin2LineLabel below
                // pin1LineLabel, so each row follows the previous one through parent origins.
                pin1LineLabel = new TextLabel()
                {
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.BottomCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    MultiLine = true,
                    HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center,
                    MatchSystemLanguageDirection = true
                };
                contentLabel.Add(pin1LineLabel);

                pin2LineLabel = new TextLabel()
                {
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.BottomCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    MultiLine = true,
                    HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center,
                    MatchSystemLanguageDirection = true
                };
                pin1LineLabel.Add(pin2LineLabel);
            }

            // One slot per pin, 4 for one row and 8 for two. All the parallel arrays below share
            // this index.
            int numberOfPin = this.numberOfRow * this.numberOfPinsPerRow;
            inputtedPins = new int[numberOfPin];
            pinBgImageArray = new ImageView[numberOfPin];
            pinAsteriskImageArray = new ImageView[numberOfPin];

            normalAniArray = new AnimationPlayer[numberOfPin];
            focusedAniArray = new AnimationPlayer[numberOfPin];
            selectedAniArray = new AnimationPlayer[numberOfPin];
            asteriskShowAniArray = new AnimationPlayer[numberOfPin];
            asteriskHideAniArray = new AnimationPlayer[numberOfPin];

            for (int i = 0; i < numberOfPin; ++i)
            {
                // Every pin starts empty at -1.
                inputtedPins[i] = UndefinedValue;
                // Backgrounds are anchored at the bottom centre of their row label.
                // ApplyPinPositionAttrs then offsets each one by its configured position.
                pinBgImageArray[i] = new ImageView()
                {
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.BottomCenter,
                    PivotPoint = PivotPoint.Center
                };

                // With one row, all four pins hang from bodyLabel.
                if (numberOfRow == 1)
                {
                    bodyLabel.Add(pinBgImageArray[i]);
                }
                else if (numberOfRow == 2)
                {
                    // With two rows, indices 0 to 3 go to the first line and 4 to 7 to the second,
                    // the same split the completion check uses.
                    if (i < 4)
                    {
                        pin1LineLabel.Add(pinBgImageArray[i]);
                    }
                    else
                    {
                        pin2LineLabel.Add(pinBgImageArray[i]);
                    }
                }

                // Raised among its siblings. A focused pin is raised again in
                // UpdatePinBgImageBetweenStates.
                pinBgImageArray[i].RaiseToTop();

                pinAsteriskImageArray[i] = new ImageView()
                {
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.Center,
                    PivotPoint = PivotPoint.Center
                };

                // Each asterisk is a centred child of its background, so it moves and scales with
                // it. It is hidden by scale 0, not by visibility.
                pinBgImageArray[i].Add(pinAsteriskImageArray[i]);
                pinAsteriskImageArray[i].RaiseToTop();

                // Five players per pin, one for each transition. Their targets and durations are
                // set later by ApplyAnimationAttrs.
                normalAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
                focusedAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
                selectedAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
                asteriskShowAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
                asteriskHideAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
            }

            // The initial text styles follow the system enlarge and high-contrast settings. Once
            // attributes arrive, the Apply text methods redo the lookup using the attribute flags
            // instead.
            bool isEnlarged = SystemProperty.Instance.Enlarge;
            bool isHighContrast = SystemProperty.Instance.HighContrast;

            contentsProperty = FontStyle.GetAttribute("R_BLACKTEXT_BODY1", "Normal", isEnlarged,
                TV.NUI.EnlargeType.TextOnly, isHighContrast);

            bodyProperty = FontStyle.GetAttribute("R_BLACKTEXT_BODY1", "Normal", isEnlarged,
                TV.NUI.EnlargeType.TextOnly, isHighContrast);

            pin1LineProperty = FontStyle.GetAttribute("R_BLACKTEXT_BODY1", "Normal", isEnlarged,
                TV.NUI.EnlargeType.TextOnly, isHighContrast);

            pin2LineProperty = FontStyle.GetAttribute("R_BLACKTEXT_BODY1", "Normal", isEnlarged,
                TV.NUI.EnlargeType.TextOnly, isHighContrast);

            // Window-level key events carry the grabbed XF86More key to OnKeyEventFromWindow.
            Window.Instance.KeyEvent += OnKeyEventFromWindow;

            /* Regist event. */
            base.KeyEvent += OnKeyEvent;
            // Watches the number-pad key so NumberPadStateVConfCB can switch the cursor pin
            // between the Focused and Selected looks as the pad opens and closes. Dispose ends the
            // watch.
            Vconf.NotifyKeyChanged(numberPadKeyValue, NumberPadStateVConfCB, IntPtr.Zero);
        }

        /// <summary>
        /// Processes when focus is changed from pin to button or inside pin.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void OnButtonFocusChangedEvent(object sender, Popup.FocusChangedEventArgs e)
        {
            // Handles focus changes reported by the inner popup and does nothing without
            // subscribers.
            if (focusChangedHandler != null)
            {
                // The pin count offsets button indices, so pins and buttons share one index space.
                int pinCount = 0;
                if (inputtedPins != null)
                {
                    pinCount = inputtedPins.Length;
                }

                FocusChangedEventArgs eventArg = new FocusChangedEventArgs()
                {
                    FromIndex = previousFocusedIndex
                };

                // A non-negative ToIndex is a button: with 4 pins, button 1 becomes index 5. A
                // negative value means focus left the buttons for the pins, so the target is the
                // cursor pin.
                if (e.ToIndex >= 0)
                {
                    eventArg.ToIndex = pinCount + e.ToIndex;
                }
                else
                {
                    eventArg.ToIndex = focusedPinIndex;

                    /* Force send event once since this callback is called by button's OnFocusChangedEvent. */
                    popup.FocusChangedEvent -= OnButtonFocusChangedEvent;
                    // The flag makes the next SendFocusChangeEvent(false) return without sending,
                    // so the focus-gain path does not repeat this event. The handler stays
                    // unsubscribed until the next pin-to-button move adds it again.
                    isFocusChangedEventProcessed = true;
                }

                // Remembered so the following move reports this index as its origin.
                previousFocusedIndex = eventArg.ToIndex;
                focusChangedHandler(this, eventArg);
            }
        }

        /// <summary>
        /// Updates attributes.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void UpdateAttributes(PinPopup.Attributes attrs)
        {
            TNLog.D("update Attributes");

            // A null argument leaves the stored attributes untouched.
            if (attrs == null)
            {
                return;
            }

            // Each field is copied only when present, so a partial update keeps earlier values.
            // Arrays go through Array.Clone, which duplicates the array but shares its elements.
            if (attrs.PinBgImageAttrs != null)
            {
                attributes.PinBgImageAttrs = attrs.PinBgImageAttrs.Clone() as ImageAttributes[];
            }

            if (attrs.PinAsteriskImageAttrs != null)
            {
                attributes.PinAsteriskImageAttrs = attrs.PinAsteriskImageAttrs.Clone() as ImageAttributes[];
            }

            if (attrs.PinPosition != null)
            {
                attributes.PinPosition = attrs.PinPosition.Clone() as Position[];
            }

            if (attrs.ContentsTextAttrs != null)
            {
                attributes.ContentsTextAttrs = attrs.ContentsTextAttrs.Clone() as TextAttributes;
            }

            if (attrs.BodyTextAttrs != null)
            {
                attributes.BodyTextAttrs = attrs.BodyTextAttrs.Clone() as TextAttributes;
            }

            if (attrs.Pin1LineTextAttrs != null)
            {
                attributes.Pin1LineTextAttrs = attrs.Pin1LineTextAttrs.Clone() as TextAttributes;
            }

            if (attrs.Pin2LineTextAttrs != null)
            {
                attributes.Pin2LineTextAttrs = attrs.Pin2LineTextAttrs.Clone() as TextAttributes;
            }

            if (attrs.AnimationAttrs != null)
            {
                attributes.AnimationAttrs = attrs.AnimationAttrs.Clone();
            }

            // The internal fields are merged the same way. Nullable values are copied by value.
            if (attrs.containViewAttrs != null)
            {
                attributes.containViewAttrs = attrs.containViewAttrs.Clone();
            }

            if (attrs.pinHeight != null)
            {
                attributes.pinHeight = attrs.pinHeight;
            }

            if (attrs.pinAreaHeight != null)
            {
                attributes.pinAreaHeight = attrs.pinAreaHeight;
            }

            if (attrs.enlargeState != null)
            {
                attributes.enlargeState = attrs.enlargeState;
            }

            if (attrs.highContrastState != null)
            {
                attributes.highContrastState = attrs.highContrastState;
            }

            if (attrs.textStyle != null)
            {
                attributes.textStyle = attrs.textStyle;
            }
        }

        /// <summary>
        /// Applies components to design screen.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void ApplyComponents()
        {
            TNLog.D("apply components");

            // Order matters. Text attributes come before ApplyPinPositionAttrs, which calls
            // UpdateComponentsPosition and measures the labels, and the images are styled before
            // the animation players are pointed at them.
            ApplyContainerViewAttrs();
            ApplyContentsTextAttrs();
            ApplyBodyTextAttrs();
            ApplyPin1TextAttrs();
            ApplyPin2TextAttrs();
            ApplyPinPositionAttrs();
            ApplyPinBgImageAttrs();
            ApplyPinAsteriskImageAttrs();
            ApplyAnimationAttrs();

            float containerViewHeight = 0.0f;
            if (numberOfRow == 1)
            {
                // For one row the sum is 16 padding, body lines times point size, an 8 gap, the
                // 120 pin area, 16 padding, the contents height and a 48 shadow. For example, 2
                // body lines at point size 20 and no contents give 16+40+8+120+16+0+48 = 248.
                containerViewHeight =
                    contentsViewPaddingHeight
                    + bodyLabel.LineCount * bodyLabel.PointSize + pinFieldInnerGabHeight
                    + pinFieldAreaHeight
                    + pinFieldPaddingHeight
                    + contentsTextHeight
                    + popupShadowAreaHeight;     // to avoid stuff at the bottom of the container view
            }
            else if (numberOfRow == 2)
            {
                // For two rows, padding, line height, gap and pin area are counted for each line,
                // then padding twice more and the contents height. For example, one line each at
                // point size 20 and no contents give (16+20+8+120)*2+16+16 = 360.
                containerViewHeight =
                    /* height1st */ contentsViewPaddingHeight
                    + pin1LineLabel.LineCount * pin1LineLabel.PointSize + pinFieldInnerGabHeight
                    + pinFieldAreaHeight
                    + /* height2nd */ contentsViewPaddingHeight
                    + pin2LineLabel.LineCount * pin2LineLabel.PointSize + pinFieldInnerGabHeight
                    + pinFieldAreaHeight
                    + /* contents height */ contentsViewPaddingHeight
                    + pinFieldPaddingHeight
                    + contentsTextHeight;        // to avoid stuff at the bottom of the container view
            }

            // The container takes the computed height, replacing any height from containViewAttrs.
            // The popup adds 136 for the title and 160 for the buttons, so 248 becomes 544.
            containerView.SizeHeight = containerViewHeight;

            // Popup heights = title area height + pin view(containerView) height + essential height
            popup.Size = new Size(popup.Size.Width,
                            popupTitleAreaHeight + containerViewHeight + popupButtonAreaHeight,
                            0.0f);
        }

        /// <summary>
        /// Applies attributes to animation.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void ApplyAnimationAttrs()
        {
            // Without animation attributes the players keep what they had.
            if (attributes.AnimationAttrs == null)
            {
                return;
            }

            TNLog.D("apply animation");

            // Every pin gets the same settings, and each null field leaves that part unchanged.
            // Each player gets an AnimateTo on Scale toward a uniform ratio with Z 0, so playing
            // it later scales its view to that ratio over the set duration.
            int pinCount = pinBgImageArray.Length;
            for (int i = 0; i < pinCount; ++i)
            {
                if (attributes.AnimationAttrs.NormalAniDuration != null)
                {
                    // Durations arrive as uint and are cast to int for the player.
                    int duration = (int)attributes.AnimationAttrs.NormalAniDuration;
                    normalAniArray[i].Duration = duration;
                }

                // Resize
                if (attributes.AnimationAttrs.NormalAniScaleRatio != null)
                {
                    // The normal player eases out to its ratio, the focused one uses an elastic
                    // curve, and the selected player and the asterisk show and hide players use
                    // the basic curve.
                    float scaleRatio = (float)attributes.AnimationAttrs.NormalAniScaleRatio;
                    normalAniArray[i].AnimateTo(pinBgImageArray[i], "Scale",
                                                new Vector3(scaleRatio, scaleRatio, 0.0f),
                                                AnimationCurve.Out);
                }

                if (attributes.AnimationAttrs.FocusedAniDuration != null)
                {
                    int duration = (int)attributes.AnimationAttrs.FocusedAniDuration;
                    focusedAniArray[i].Duration = duration;
                }

                // Resize
                if (attributes.AnimationAttrs.FocusedAniScaleRatio != null)
                {
                    float scaleRatio = (float)attributes.AnimationAttrs.FocusedAniScaleRatio;
                    focusedAniArray[i].AnimateTo(pinBgImageArray[i], "Scale",
                                                 new Vector3(scaleRatio, scaleRatio, 0.0f),
                                                 AnimationCurve.Elastic);
                }

                if (attributes.AnimationAttrs.SelectedAniDuration != null)
                {
                    int duration = (int)attributes.AnimationAttrs.SelectedAniDuration;
                    selectedAniArray[i].Duration = duration;
                }

                // Resize
                if (attributes.AnimationAttrs.SelectedAniScaleRatio != null)
                {
                    float scaleRatio = (float)attributes.AnimationAttrs.SelectedAniScaleRatio;
                    selectedAniArray[i].AnimateTo(pinBgImageArray[i], "Scale",
                                                  new Vector3(scaleRatio, scaleRatio, 0.0f),
                                                  AnimationCurve.Basic);
                }

                if (attributes.AnimationAttrs.ShowAsteriskAniDuration != null)
                {
                    int duration = (int)attributes.AnimationAttrs.ShowAsteriskAniDuration;
                    asteriskShowAniArray[i].Duration = duration;
                }

                // Resize
                if (attributes.AnimationAttrs.ShowAsteriskAniScaleRatio != null)
                {
                    float scaleRatio = (float)attributes.AnimationAttrs.ShowAsteriskAniScaleRatio;
                    // The asterisk players target the asterisk image, not the background, so the
                    // show player grows it from the scale 0 that marks it hidden.
                    asteriskShowAniArray[i].AnimateTo(pinAsteriskImageArray[i], "Scale",
                                                      new Vector3(scaleRatio, scaleRatio, 0.0f),
                                                      AnimationCurve.Basic);
                }

                if (attributes.AnimationAttrs.HideAsteriskAniDuration != null)
                {
                    int duration = (int)attributes.AnimationAttrs.HideAsteriskAniDuration;
                    asteriskHideAniArray[i].Duration = duration;
                }

                // Resize
                if (attributes.AnimationAttrs.HideAsteriskAniScaleRatio != null)
                {
                    float scaleRatio = (float)attributes.AnimationAttrs.HideAsteriskAniScaleRatio;
                    asteriskHideAniArray[i].AnimateTo(pinAsteriskImageArray[i], "Scale",
                                                      new Vector3(scaleRatio, scaleRatio, 0.0f),
                                                      AnimationCurve.Basic);
                }
            }
        }

        /// <summary>
        /// Sets containerView.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void ApplyContainerViewAttrs()
        {
            // Without container attributes the container keeps its size. ApplyComponents still
            // sets its height afterwards.
            if (attributes.containViewAttrs == null)
            {
                return;
            }

            TNLog.D("apply containerView");

            if (attributes.containViewAttrs.Size != null)
            {
                // Width and height are cut to whole units. The popup's minimum size adds the title
                // and button areas, so a height of 400 gives 400+136+160 = 696.
                int width = (int)attributes.containViewAttrs.Size.Width;
                int height = (int)attributes.containViewAttrs.Size.Height;
                containerView.Size2D = new Size2D(width, height);
                popup.MinimumSize = new Size2D(width,
                                               height + (int)(popupTitleAreaHeight + popupButtonAreaHeight));
            }

            if (attributes.containViewAttrs.Position != null)
            {
                float positionX = attributes.containViewAttrs.Position.X;
                float positionY = attributes.containViewAttrs.Position.Y;
                // Only the vertical position is applied. The container stays horizontally centred
                // by its top-centre anchor.
                containerView.PositionY = positionY;
            }
        }

        /// <summary>
        /// Sets shape of pinBgImage.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void ApplyPinBgImageAttrs()
        {
            // Restyles every background from the cursor index and a fresh query of the number-pad
            // state.
            if ((attributes.PinBgImageAttrs == null) || (pinBgImageArray == null))
            {
                return;
            }

            bool isSelected = CheckNumberPadState();

            int pinCount = pinBgImageArray.Length;
            TNLog.D("apply pinBgImage, count = " + pinCount);
            for (int i = 0; i < pinCount; ++i)
            {
                // Only the cursor pin gets Selected (pad shown) or Focused, and every other pin is
                // Normal.
                if (i == focusedPinIndex)
                {
                    if (isSelected)
                    {
                        UpdatePinBgImageBetweenStates(i, StateType.Selected);
                    }
                    else
                    {
                        UpdatePinBgImageBetweenStates(i, StateType.Focused);
                    }
                }
                else
                {
                    UpdatePinBgImageBetweenStates(i, StateType.Normal);
                }
            }
        }

        /// <summary>
        /// Sets shape of pinAsteriskImage.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void ApplyPinAsteriskImageAttrs()
        {
            // Without asterisk attributes the asterisks keep their look.
            if (attributes.PinAsteriskImageAttrs == null)
            {
                return;
            }

            int pinCount = pinAsteriskImageArray.Length;
            TNLog.D("apply pinAsterishImage, count = " + pinCount);

            for (int i = 0; i < pinCount; ++i)
            {
                // When the cursor is on the last pin, every asterisk including the last is shown.
                // Otherwise only pins before the cursor are shown: cursor 2 of 4 shows 0 and 1 and
                // hides 2 and 3.
                if (focusedPinIndex == (pinCount - 1))
                {
                    UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, true);
                }
                else
                {
                    if (i < focusedPinIndex)
                    {
                        UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, true);
                    }
                    else
                    {
                        UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, false);
                    }
                }
            }
        }

        /// <summary>
        /// Sets components position.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void ApplyPinPositionAttrs()
        {
            // Without positions the backgrounds stay at their parent's bottom centre.
            if (attributes.PinPosition == null)
            {
                return;
            }

            int pinCount = pinBgImageArray.Length;
            TNLog.D("count = " + pinCount);

            // Y is shifted by half the Normal background height, and because the image pivots on
            // its centre this puts its top edge at the configured Y: Y 10 with height 100 gives
            // 60. PinBgImageAttrs[0] needs a Size, and PinPosition needs an entry for every pin
            // index.
            float haifOfpinHeight = attributes.PinBgImageAttrs[0].Size.Height / 2;
            for (int i = 0; i < pinCount; ++i)
            {
                // A null entry leaves that pin where it is.
                if (attributes.PinPosition[i] != null)
                {
                    float positionX = attributes.PinPosition[i].X;
                    float positionY = attributes.PinPosition[i].Y + haifOfpinHeight;
                    pinBgImageArray[i].Position = new Position(positionX, positionY);
                }
            }

            // Update components position after pin position is set.
            UpdateComponentsPosition();
        }

        /// <summary>
        /// Sets contentLabel attributes.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void ApplyContentsTextAttrs()
        {
            // Skipped when there are no contents attributes or no label to style.
            if (attributes.ContentsTextAttrs == null || contentLabel == null)
            {
                return;
            }

            // Only the width comes from the attributes. UpdateComponentsPositionForContentsText
            // sets the height from the wrapped text.
            if (attributes.ContentsTextAttrs.Size != null)
            {
                float width = attributes.ContentsTextAttrs.Size.Width;
                contentLabel.SizeWidth = width;
            }

            if (attributes.ContentsTextAttrs.Position != null)
            {
                float positionX = attributes.ContentsTextAttrs.Position.X;
                float positionY = attributes.ContentsTextAttrs.Position.Y;
                contentLabel.Position = new Position(positionX, positionY);
            }

            // Enlarge, high contrast and the style name come from the attributes, defaulting to
            // false and an empty name, not from the system settings read in Initialize.
            bool isEnlarged = false;
            if (attributes.enlargeState != null)
            {
                isEnlarged = (bool)attributes.enlargeState;
            }

            bool isHighContrast = false;
            if (attributes.highContrastState != null)
            {
                isHighContrast = (bool)attributes.highContrastState;
            }

            string style = string.Empty;
            if (attributes.textStyle != null)
            {
                style = attributes.textStyle;
            }

            TNLog.I("style = " + style + ", enlargeState = " + isEnlarged + ", highContrastState = " + isHighContrast);

            // The lookup replaces contentsProperty, discarding any value given through
            // ContentsTextProperty, and the result is pushed to the label.
            contentsProperty = FontStyle.GetAttribute(style, "Normal", isEnlarged,
               TV.NUI.EnlargeType.TextOnly, isHighContrast);

            ApplyAttributes(contentLabel, contentsProperty);
        }

        /// <summary>
        /// Sets bodyLabel attributes.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void ApplyBodyTextAttrs()
        {
            if (attributes.BodyTextAttrs == null || bodyLabel == null)
            {
                return;
            }

            // Only the width comes from the attributes. UpdateComponentsPositionFor1Line sets the
            // height.
            if (attributes.BodyTextAttrs.Size != null)
            {
                float width = attributes.BodyTextAttrs.Size.Width;
                bodyLabel.SizeWidth = width;
            }

            if (attributes.BodyTextAttrs.Position != null)
            {
                float positionX = attributes.BodyTextAttrs.Position.X;
                // The body goes below the contents text plus 30: Y 0 with two contents lines at
                // point size 24 gives 0+48+30 = 78. This relies on contentsTextHeight already
                // being current.
                float positionY = attributes.BodyTextAttrs.Position.Y + contentsTextHeight + 30;
                bodyLabel.Position = new Position(positionX, positionY);
            }

            // Same flag defaults as the contents label.
            bool isEnlarged = false;
            if (attributes.enlargeState != null)
            {
                isEnlarged = (bool)attributes.enlargeState;
            }

            bool isHighContrast = false;
            if (attributes.highContrastState != null)
            {
                isHighContrast = (bool)attributes.highContrastState;
            }

            string style = string.Empty;
            if (attributes.textStyle != null)
            {
                style = attributes.textStyle;
            }

            TNLog.I("style = " + style + ", enlargeState = " + isEnlarged + ", highContrastState = " + isHighContrast);

            // Replaces bodyProperty, so a value set through BodyTextProperty lasts only until this
            // runs.
            bodyProperty = FontStyle.GetAttribute(style, "Normal", isEnlarged,
               TV.NUI.EnlargeType.TextOnly, isHighContrast);

            ApplyAttributes(bodyLabel, bodyProperty);
        }

        /// <summary>
        /// Sets pin1LineLabel attributes.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void ApplyPin1TextAttrs()
        {
            // The line labels take no size or position from their attributes here.
            // UpdateComponentsPositionFor2Line sizes and places them.
            if (attributes.Pin1LineTextAttrs == null || pin1LineLabel == null)
            {
                return;
            }

            bool isEnlarged = false;
            if (attributes.enlargeState != null)
            {
                isEnlarged = (bool)attributes.enlargeState;
            }

            bool isHighContrast = false;
            if (attributes.highContrastState != null)
            {
                isHighContrast = (bool)attributes.highContrastState;
            }

            string style = string.Empty;
            if (attributes.textStyle != null)
            {
                style = attributes.textStyle;
            }

            TNLog.I("style = " + style + ", enlargeState = " + isEnlarged + ", highContrastState = " + isHighContrast);

            // Replaces pin1LineProperty with the theme lookup.
            pin1LineProperty = FontStyle.GetAttribute(style, "Normal", isEnlarged,
               TV.NUI.EnlargeType.TextOnly, isHighContrast);

            ApplyAttributes(pin1LineLabel, pin1LineProperty);
        }

        /// <summary>
        /// Sets pin2LineLabel attributes.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void ApplyPin2TextAttrs()
        {
            // Same flow as ApplyPin1TextAttrs for the second line label.
            if (attributes.Pin2LineTextAttrs == null || pin2LineLabel == null)
            {
                return;
            }

            bool isEnlarged = false;
            if (attributes.enlargeState != null)
            {
                isEnlarged = (bool)attributes.enlargeState;
            }

            bool isHighContrast = false;
            if (attributes.highContrastState != null)
            {
                isHighContrast = (bool)attributes.highContrastState;
            }

            string style = string.Empty;
            if (attributes.textStyle != null)
            {
                style = attributes.textStyle;
            }

            TNLog.I("style = " + style + ", enlargeState = " + isEnlarged + ", highContrastState = " + isHighContrast);

            // Replaces pin2LineProperty with the theme lookup.
            pin2LineProperty = FontStyle.GetAttribute(style, "Normal", isEnlarged,
               TV.NUI.EnlargeType.TextOnly, isHighContrast);

            ApplyAttributes(pin2LineLabel, pin2LineProperty);
        }

        /// <summary>
        /// Processes when focus is changed to button from pin.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void OnButtonFocusGained(object sender, EventArgs e)
        {
            // When the inner popup gains focus, the pin under the cursor drops to Normal with its
            // normal animation, and the move is reported with the button offset by the pin count.
            TNLog.D("on button focus gained");
            UpdateFocusedPinBetweenNormalAndFocused(false);
            SendFocusChangeEvent(true);
        }

        /// <summary>
        /// Processes when button click.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void OnButtonClickEvent(object sender, Popup.PopupEventArgs e)
        {
            TNLog.D("on buttom click event");

            // Other popup event types are ignored.
            if (e.PopupEventType == Popup.EventType.ButtonClicked)
            {
                TNLog.D("on buttom click event, call buttonClickHandler");
                ButtonClickEventArgs eventArg = new ButtonClickEventArgs()
                {
                    ButtonIndex = e.ButtonIndex
                };

                // The button index is passed on unchanged. With no subscribers nothing happens.
                buttonClickHandler?.Invoke(this, eventArg);
            }
        }

        /// <summary>
        /// Updates pin by BackSpaceKeyInput.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void UpdatePinByBackSpaceKeyInput()
        {
            TNLog.D("update pins, focusedPinIndex = " + focusedPinIndex);

            // The old index is recorded before moving, so the restyle can tell a step back from a
            // step forward.
            previousFocusedIndex = focusedPinIndex;
            // On the first pin the index stays 0, so both indices are equal and only the focus
            // look is refreshed.
            if (focusedPinIndex > 0)
            {
                focusedPinIndex--;
            }

            // OnKeyEvent has already set the slot to -1. This call only restyles and animates.
            UpdatePinComponentStateByKeyInput();
            // Reports a pin-to-pin move, for example from 2 to 1.
            SendFocusChangeEvent(false);
        }

        /// <summary>
        /// Updates pin by NumberKeyInput.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <remarks> not update when inputted pin length is over 4 or 8 items. </remarks>
        /// <seealso cref="PinPopup"/>
        private void UpdatePinByNumberKeyInput()
        {
            // Without attributes, the digit stays stored but nothing else happens.
            if (attributes == null)
            {
                return;
            }

            TNLog.I("update pins, focusedPinIndex = " + focusedPinIndex);

            // previousFocusedIndex keeps the pin that was just filled, and the restyle uses it to
            // animate that pin's asterisk in.
            previousFocusedIndex = focusedPinIndex;

            // The arguments are built before the cursor moves, so they describe the digit
            // OnKeyEvent just stored: typing 7 on pin 1 gives PinIndex 1 and PinNumber 7.
            PinInputEventArgs pinInputEventArg = new PinInputEventArgs()
            {
                NumberOfPins = pinBgImageArray.Length,
                NumberOfPinsPerRow = numberOfPinsPerRow,
                PinIndex = focusedPinIndex,
                PinNumber = inputtedPins[focusedPinIndex]
            };

            PinInputCompletedEventArgs pinInputCompletedEventArg = null;
            int pinCount = pinBgImageArray.Length;
            // Before the last pin, the cursor advances by one.
            if (focusedPinIndex < (pinCount - 1))
            {
                focusedPinIndex++;
            }
            else if (focusedPinIndex == (pinCount - 1))
            {
                // On the last pin the cursor stays put, and isEventBlock makes OnKeyEvent ignore
                // every key-down until ResetPins clears it.
                isEventBlock = true;

                pinInputCompletedEventArg = new PinInputCompletedEventArgs();
                // Four pins are compared digit by digit with the saved setting.
                if (pinCount == 4)
                {
                    int[] savedPins = GetSavedPins();

                    if (IsSequenceEqual(inputtedPins, savedPins))
                    {
                        pinInputCompletedEventArg.AreInputtedPinsCorrect = true;
                    }
                    else
                    {
                        pinInputCompletedEventArg.AreInputtedPinsCorrect = false;
                    }
                }
                else if (pinCount == 8)
                {
                    // Eight pins compare the first row with the second, so the result is true when
                    // both rows hold the same four digits, such as 1357 and 1357. The saved
                    // setting is not read in this case.
                    int[] firstPins = new int[4];
                    for (int i = 0; i < 4; ++i)
                    {
                        firstPins[i] = inputtedPins[i];
                        TNLog.I("i = " + i);
                    }

                    int[] secondPins = new int[4];
                    for (int i = 0; i < 4; ++i)
                    {
                        secondPins[i] = inputtedPins[4 + i];
                        TNLog.I("i = " + i);
                    }

                    if (IsSequenceEqual(firstPins, secondPins))
                    {
                        pinInputCompletedEventArg.AreInputtedPinsCorrect = true;
                    }
                    else
                    {
                        pinInputCompletedEventArg.AreInputtedPinsCorrect = false;
                    }
                }
            }

            // Visuals and the focus event come before both input events, so handlers already see
            // the new state.
            UpdatePinComponentStateByKeyInput();
            SendFocusChangeEvent(false);

            OnPinInputEvent(this, pinInputEventArg);

            // Completion is raised after the per-digit event for the last pin.
            if (pinInputCompletedEventArg != null)
            {
                OnPinInputCompletedEvent(this, pinInputCompletedEventArg);
            }
        }

        /// <summary>
        /// Updates pin component's state by KeyInput.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void UpdatePinComponentStateByKeyInput()
        {
            // Restyles the pins after a key moved the cursor, using the previousFocusedIndex and
            // focusedPinIndex that the caller has just set.
            bool isSelected = CheckNumberPadState();
            int pinCount = pinBgImageArray.Length;

            if (pinCount <= 0)
            {
                return;
            }

            /* When pin is full and backspace key is used, focusedPinIndex is update to previousIndex. */
            if ((previousFocusedIndex == (pinCount - 1)) && (focusedPinIndex == (pinCount - 1)))
            {
                // Both indices equal the last pin only after the final digit, because the cursor
                // cannot go past it. Only that pin's asterisk is animated in, and the backgrounds
                // keep their look.
                PlayShowAnimationOnAsteriskImage(focusedPinIndex);
            }
            else
            {
                // The cursor pin is Selected while the number pad is shown and Focused otherwise.
                // The rest are Normal.
                for (int i = 0; i < pinCount; ++i)
                {
                    if (i == focusedPinIndex)
                    {
                        if (isSelected)
                        {
                            UpdatePinBgImageBetweenStates(i, StateType.Selected);
                        }
                        else
                        {
                            UpdatePinBgImageBetweenStates(i, StateType.Focused);
                        }
                    }
                    else
                    {
                        UpdatePinBgImageBetweenStates(i, StateType.Normal);
                    }

                    // Display asterisk image when number key is inputted without using back space key.
                    if (previousFocusedIndex < focusedPinIndex)
                    {
                        // Moving forward, pins before the one just filled are shown at full scale
                        // and the rest, including the filled one, at 0, so the show animation
                        // below can grow it. For example, going from 1 to 2 shows pin 0 and
                        // animates pin 1.
                        if (i < previousFocusedIndex)
                        {
                            UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, true);
                        }
                        else
                        {
                            UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, false);
                        }
                    }
                    else if (previousFocusedIndex > focusedPinIndex)
                    {
                        // Moving back, pins after the cursor are hidden and pins up to and
                        // including it are shown, so the hide animation below shrinks the asterisk
                        // at the cursor. For example, going from 2 to 1 hides 2 and 3 and animates
                        // pin 1 out.
                        if (i > focusedPinIndex)
                        {
                            UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, false);
                        }
                        else
                        {
                            UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, true);
                        }
                    }
                }

                // The animation matches the look just applied and also returns the pin the cursor
                // left to its normal scale.
                if (isSelected)
                {
                    PlaySelectedAnimation();
                }
                else
                {
                    PlayFocusedAnimation();
                }

                // Equal indices, as after BackSpace on the first pin, play no asterisk animation.
                if (previousFocusedIndex < focusedPinIndex)
                {
                    PlayShowAnimationOnAsteriskImage(previousFocusedIndex);
                }
                else if (previousFocusedIndex > focusedPinIndex)
                {
                    PlayHideAnimationOnAsteriskImage(focusedPinIndex);
                }
            }
        }

        /// <summary>
        /// Play SelectedPinBgImageAnimation.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void PlaySelectedAnimation()
        {
            TNLog.D("previousFocusedPinIndex = " + previousFocusedIndex + ", focusedPinIndex = " + focusedPinIndex);

            // Called only after a key update, where previousFocusedIndex was just set to a pin
            // index, so both indices address the arrays.
            selectedAniArray[focusedPinIndex].Play();
            // When the cursor did not move, the normal animation is skipped, since both players
            // would animate the same image's scale.
            if (focusedPinIndex != previousFocusedIndex)
            {
                normalAniArray[previousFocusedIndex].Play();
            }
        }

        /// <summary>
        /// Play FocusedPinBgImageAnimation.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void PlayFocusedAnimation()
        {
            TNLog.D("previousFocusedPinIndex = " + previousFocusedIndex + ", focusedPinIndex = " + focusedPinIndex);

            // Same as PlaySelectedAnimation, using the focused player.
            focusedAniArray[focusedPinIndex].Play();
            if (focusedPinIndex != previousFocusedIndex)
            {
                normalAniArray[previousFocusedIndex].Play();
            }
        }

        /// <summary>
        /// Play ShowAsteriskImageAnimation.
        /// </summary>
        /// <param name="index">Index for using pinbgimagearray? </param>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void PlayShowAnimationOnAsteriskImage(int index)
        {
            TNLog.D("previousFocusedPinIndex = " + previousFocusedIndex + ", focusedPinIndex = " + focusedPinIndex + ", index = " + index);
            // The index is not range-checked. Callers pass a pin index.
            asteriskShowAniArray[index].Play();
        }

        /// <summary>
        /// Play HideAsteriskImageAnimation.
        /// </summary>
        /// <param name="index">Index for using pinbgimagearray? </param>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void PlayHideAnimationOnAsteriskImage(int index)
        {
            TNLog.D("previousFocusedPinIndex = " + previousFocusedIndex + ", focusedPinIndex = " + focusedPinIndex + ", index = " + index);
            // The index is not range-checked. Callers pass the cursor index after a step back.
            asteriskHideAniArray[index].Play();
        }

        /// <summary>
        /// Update pinBgimage according to its states.
        /// </summary>
        /// <param name="index">Index for using pinbgimagearray? </param>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void UpdatePinBgImageBetweenStates(int index, StateType targetState)
        {
            // Applies one state's image attributes to one pin. Missing arrays, an out-of-range
            // index or a null slot make it a no-op.
            if (attributes.PinBgImageAttrs == null || pinBgImageArray == null)
            {
                return;
            }

            /* Security coding. */
            int pinCount = pinBgImageArray.Length;
            if (index < 0 || index > (pinCount - 1))
            {
                return;
            }

            /* Security coding. */
            if (pinBgImageArray[index] == null)
            {
                return;
            }

            // The state's numeric value picks the entry (Normal 0, Focused 1, Selected 2), so
            // PinBgImageAttrs needs three entries for the Selected look. A null entry changes
            // nothing.
            if (attributes.PinBgImageAttrs[(int)targetState] != null)
            {
                // The size is cut to whole units.
                if (attributes.PinBgImageAttrs[(int)targetState].Size != null)
                {
                    float width = attributes.PinBgImageAttrs[(int)targetState].Size.Width;
                    float height = attributes.PinBgImageAttrs[(int)targetState].Size.Height;
                    pinBgImageArray[index].Size2D = new Size2D((int)width, (int)height);
                }

                // The border is copied into a new Rectangle rather than shared with the
                // attributes.
                if (attributes.PinBgImageAttrs[(int)targetState].Border != null)
                {
                    Rectangle border = attributes.PinBgImageAttrs[(int)targetState].Border;
                    int x = border.X;
                    int y = border.Y;
                    int width = border.Width;
                    int height = border.Height;
                    pinBgImageArray[index].Border = new Rectangle(x, y, width, height);
                }

                if (attributes.PinBgImageAttrs[(int)targetState].ResourceURL != null)
                {
                    string resourceURL = attributes.PinBgImageAttrs[(int)targetState].ResourceURL;
                    pinBgImageArray[index].ResourceUrl = resourceURL;
                }

                // A focused pin is raised above its siblings, so its enlarged look is drawn over
                // neighbouring pins.
                if (targetState == StateType.Focused)
                {
                    pinBgImageArray[index].RaiseToTop();
                }
            }
        }


        /// <summary>
        /// Update pinAsteriskimage according to its state.
        /// </summary>
        /// <param name="index">Index for using pinBgimageArray?</param>
        /// <param name="isFromNormalToFocused">Distinguish whether normal to focused</param>
        /// <param name="isShow">Distinguishing whether the '*'was shown</param>
        /// <since_tizen> 9 </since_tizen>
        /// /// <seealso cref="PinPopup"/>
        private void UpdatePinAsteriskImageBetweenNormalAndFocused(int index, bool isFromNormalToFocused, bool isShow)
        {
            // Applies asterisk attributes to one pin, with the same null and range checks as the
            // background update.
            if (attributes.PinAsteriskImageAttrs == null || pinAsteriskImageArray == null)
            {
                return;
            }

            int pinCount = pinAsteriskImageArray.Length;
            if (index < 0 || index > (pinCount - 1))
            {
                return;
            }
            if (pinAsteriskImageArray[index] == null)
            {
                return;
            }

            // Width, height and url stay 0 and empty when the chosen entry lacks them.
            float width = 0.0f;
            float height = 0.0f;
            string resource = string.Empty;

            // Entry 1 is used when isFromNormalToFocused is true and entry 0 otherwise. Every
            // caller here passes false, so only entry 0 is applied.
            if (isFromNormalToFocused)
            {
                if (attributes.PinAsteriskImageAttrs[1] != null)
                {
                    if (attributes.PinAsteriskImageAttrs[1].Size != null)
                    {
                        width = attributes.PinAsteriskImageAttrs[1].Size.Width;
                        height = attributes.PinAsteriskImageAttrs[1].Size.Height;
                    }

                    if (attributes.PinAsteriskImageAttrs[1].ResourceURL != null)
                    {
                        resource = attributes.PinAsteriskImageAttrs[1].ResourceURL;
                    }
                }
            }
            else
            {
                if (attributes.PinAsteriskImageAttrs[0] != null)
                {
                    if (attributes.PinAsteriskImageAttrs[0].Size != null)
                    {
                        width = attributes.PinAsteriskImageAttrs[0].Size.Width;
                        height = attributes.PinAsteriskImageAttrs[0].Size.Height;
                    }

                    if (attributes.PinAsteriskImageAttrs[0].ResourceURL != null)
                    {
                        resource = attributes.PinAsteriskImageAttrs[0].ResourceURL;
                    }
                }
            }

            pinAsteriskImageArray[index].Size2D = new Size2D((int)width, (int)height);
            pinAsteriskImageArray[index].ResourceUrl = resource;
            // Visibility is expressed only through scale: 1 shows the asterisk, and 0 hides it and
            // is also where the show animation starts.
            if (isShow)
            {
                pinAsteriskImageArray[index].ScaleX = 1.0f;
                pinAsteriskImageArray[index].ScaleY = 1.0f;
            }
            else
            {
                pinAsteriskImageArray[index].ScaleX = 0.0f;
                pinAsteriskImageArray[index].ScaleY = 0.0f;
            }
        }

        /// <summary>
        /// Process when event occurs while inputting pin.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">PinInputEventArgs</param>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        /// <seealso cref="PinInputEventArgs"/>
        private void OnPinInputEvent(object sender, PinInputEventArgs e)
        {
            // Forwards to PinInputEvent subscribers, keeping the given sender.
            TNLog.D("on pin input event");
            pinInputHandler?.Invoke(sender, e);
        }

        /// <summary>
        /// Process when event occurs when completing input pin.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">PinInputCompletedEventArgs</param>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        /// <seealso cref="PinInputCompletedEventArgs"/>
        private void OnPinInputCompletedEvent(object sender, PinInputCompletedEventArgs e)
        {
            // Forwards to PinInputCompletedEvent subscribers, keeping the given sender.
            TNLog.D("on pin input complete event");
            pinInputCompletedHandler?.Invoke(sender, e);
        }

        /// <summary>
        /// Gets Pins from vconf. To check if all pin each number fit.
        /// </summary>
        /// <returns>Pins from vconf</returns>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private string GetPinsFromVconf()
        {
            // Reads the PIN setting as a string, returned through the out parameter.
            string keyValue;
            SystemSettings.GetValueString(pinKey, out keyValue);

            return keyValue;
        }

        /// <summary>
        /// Check if 2 array values are identical.
        /// </summary>
        /// <param name="array1">First input array</param>
        /// <param name="array2">Second input array</param>
        /// <returns>Same or not</returns>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private bool IsSequenceEqual(int[] array1, int[] array2)
        {
            // Compares position by position over array1's length only, so array2 must be at least
            // that long. Extra elements in array2 are not checked.
            for (int i = 0; i < array1.Length; ++i)
            {
                if (array1[i] != array2[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks NumberPad's state.
        /// </summary>
        /// <remarks> If Numberpad is shown, then parents popup can not receive any key except key server. </remarks>
        /// <returns>Whether or not it was Selected</returns>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private bool CheckNumberPadState()
        {
            // Reads the number-pad key: 1 counts as shown (Selected), and any other value as
            // hidden.
            bool isSelected = false;

            Vconf.GetInt(numberPadKeyValue, out int value);
            TNLog.D("NumberPad show/hide state. 1 indicate show; !1 indicate hide. value = " + value);
            if (value == 1)
            {
                isSelected = true;
            }

            return isSelected;
        }

        /// <summary>
        /// Processes a change of the NumberPad show/hide state.
        /// </summary>
        /// <param name="nodePtr">Ptr node</param>
        /// <param name="userData">Related vconf key value changed callback gives a vconf key value of key name that has changed</param>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void NumberPadStateVConfCB(IntPtr nodePtr, IntPtr userData)
        {
            // Runs when the number-pad key changes, and reads the new value again.
            Vconf.GetInt(numberPadKeyValue, out int value);
            TNLog.D("NumberPad show/hide state. 1 indicate show; !1 indicate hide. value = " + value);

            // After disposal the arrays are null and the callback does nothing.
            if (pinBgImageArray == null)
            {
                return;
            }

            int pinCount = pinBgImageArray.Length;
            if (focusedPinIndex < 0 || focusedPinIndex > (pinCount - 1))
            {
                return;
            }

            // Same styling rule as ApplyPinBgImageAttrs, but driven by the value just read instead
            // of a new query.
            for (int i = 0; i < pinCount; ++i)
            {
                if (i == focusedPinIndex)
                {
                    if (value == 1)
                    {
                        UpdatePinBgImageBetweenStates(i, StateType.Selected);
                    }
                    else
                    {
                        UpdatePinBgImageBetweenStates(i, StateType.Focused);
                    }
                }
                else
                {
                    UpdatePinBgImageBetweenStates(i, StateType.Normal);
                }
            }

            // Only the cursor pin animates into its new look. The other pins change at once.
            if (value == 1)
            {
                selectedAniArray[focusedPinIndex].Play();
            }
            else
            {
                focusedAniArray[focusedPinIndex].Play();
            }
        }

        /// <summary>
        /// Process View-specific on key events.
        /// </summary>
        /// <param name="source">View that called it</param>
        /// <param name="e">Eventargument</param>
        /// <returns>Whether to Process View-specific key events.</returns>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private bool OnKeyEvent(object source, KeyEventArgs e)
        {
            TNLog.I("---, on key event, e.Key.State = " + e.Key.State + ", e.Key.KeyPressedName = " + e.Key.KeyPressedName);

            // Only key-down is handled. Key releases fall through and return false.
            switch (e.Key.State)
            {
                case Key.StateType.Down:
                    {
                        // After the final digit, every key-down is ignored and left unconsumed
                        // until ResetPins.
                        if (isEventBlock)
                        {
                            return false;
                        }

                        // Return launches the number pad at once, but only while this control
                        // itself has focus.
                        if (e.Key.KeyPressedName == "Return")
                        {
                            if (IsFocused)
                            {
                                TNLog.D("---, this is focused, when receive return key, should show numberpad");
                                ShowNumberPad();
                            }
                        }
                        else if (e.Key.KeyPressedName == "Up")
                        {
                            // Up marks the coming focus gain so OnFocusGained skips its timed
                            // launch, then moves focus to this control.
                            isPinGainedFocusFromUpPress = true;
                            FocusManager.Instance.SetCurrentFocusView(this);
                        }
                        else if (e.Key.KeyPressedName == "Down")
                        {
                            // Down moves focus to the inner popup, whose FocusGained runs
                            // OnButtonFocusGained.
                            FocusManager.Instance.SetCurrentFocusView(popup);
                        }
                        else if (e.Key.KeyPressedName == "BackSpace")
                        {
                            TNLog.D("---, receive BackSpace, focusedPinIndex = " + focusedPinIndex);
                            // The slot under the cursor is emptied before the cursor moves back
                            // one.
                            inputtedPins[focusedPinIndex] = UndefinedValue;
                            UpdatePinByBackSpaceKeyInput();
                            // BackSpace is the only key this handler reports as consumed. Every
                            // other path returns false.
                            return true;
                        }
                        else if ((e.Key.KeyPressedName == "0") ||
                            (e.Key.KeyPressedName == "1") ||
                            (e.Key.KeyPressedName == "2") ||
                            (e.Key.KeyPressedName == "3") ||
                            (e.Key.KeyPressedName == "4") ||
                            (e.Key.KeyPressedName == "5") ||
                            (e.Key.KeyPressedName == "6") ||
                            (e.Key.KeyPressedName == "7") ||
                            (e.Key.KeyPressedName == "8") ||
                            (e.Key.KeyPressedName == "9") ||
                            (e.Key.KeyPressedName == "KP_0") ||
                            (e.Key.KeyPressedName == "KP_1") ||
                            (e.Key.KeyPressedName == "KP_2") ||
                            (e.Key.KeyPressedName == "KP_3") ||
                            (e.Key.KeyPressedName == "KP_4") ||
                            (e.Key.KeyPressedName == "KP_5") ||
                            (e.Key.KeyPressedName == "KP_6") ||
                            (e.Key.KeyPressedName == "KP_7") ||
                            (e.Key.KeyPressedName == "KP_8") ||
                            (e.Key.KeyPressedName == "KP_9") ||
                            (e.Key.LogicalKey == "KP_0") ||
                            (e.Key.LogicalKey == "KP_1") ||
                            (e.Key.LogicalKey == "KP_2") ||
                            (e.Key.LogicalKey == "KP_3") ||
                            (e.Key.LogicalKey == "KP_4") ||
                            (e.Key.LogicalKey == "KP_5") ||
                            (e.Key.LogicalKey == "KP_6") ||
                            (e.Key.LogicalKey == "KP_7") ||
                            (e.Key.LogicalKey == "KP_8") ||
                            (e.Key.LogicalKey == "KP_9"))
                        {
                            // Digits are matched by pressed name, keypad name or keypad logical
                            // key, and are stored only while this control has focus.
                            if (IsFocused)
                            {
                                int value = 0;
                                if ((e.Key.KeyPressedName == "0") ||
                                    (e.Key.KeyPressedName == "1") ||
                                    (e.Key.KeyPressedName == "2") ||
                                    (e.Key.KeyPressedName == "3") ||
                                    (e.Key.KeyPressedName == "4") ||
                                    (e.Key.KeyPressedName == "5") ||
                                    (e.Key.KeyPressedName == "6") ||
                                    (e.Key.KeyPressedName == "7") ||
                                    (e.Key.KeyPressedName == "8") ||
                                    (e.Key.KeyPressedName == "9"))
                                {
                                    // Plain digit names are one character, so "7" gives 7.
                                    value = e.Key.KeyPressedName[0] - '0';
                                }
                                else if ((e.Key.KeyPressedName == "KP_0") ||
                                    (e.Key.KeyPressedName == "KP_1") ||
                                    (e.Key.KeyPressedName == "KP_2") ||
                                    (e.Key.KeyPressedName == "KP_3") ||
                                    (e.Key.KeyPressedName == "KP_4") ||
                                    (e.Key.KeyPressedName == "KP_5") ||
                                    (e.Key.KeyPressedName == "KP_6") ||
                                    (e.Key.KeyPressedName == "KP_7") ||
                                    (e.Key.KeyPressedName == "KP_8") ||
                                    (e.Key.KeyPressedName == "KP_9"))
                                {
                                    // Keypad names carry the digit at position 3, so "KP_7" gives
                                    // 7.
                                    value = e.Key.KeyPressedName[3] - '0';
                                }
                                else if ((e.Key.LogicalKey == "KP_0") ||
                                    (e.Key.LogicalKey == "KP_1") ||
                                    (e.Key.LogicalKey == "KP_2") ||
                                    (e.Key.LogicalKey == "KP_3") ||
                                    (e.Key.LogicalKey == "KP_4") ||
                                    (e.Key.LogicalKey == "KP_5") ||
                                    (e.Key.LogicalKey == "KP_6") ||
                                    (e.Key.LogicalKey == "KP_7") ||
                                    (e.Key.LogicalKey == "KP_8") ||
                                    (e.Key.LogicalKey == "KP_9"))
                                {
                                    // The same extraction from the logical key when only that
                                    // matched.
                                    value = e.Key.LogicalKey[3] - '0';
                                }

                                TNLog.I("---, focusedPinIndex = " + focusedPinIndex);

                                // Stores the digit at the cursor. UpdatePinByNumberKeyInput then
                                // advances, restyles and raises the events.
                                inputtedPins[focusedPinIndex] = value;
                                UpdatePinByNumberKeyInput();
                            }
                        }
                    }
                    break;

                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Update focused pin bg image between normal & focused state.
        /// </summary>
        /// <param name="isFromNormalToFocused">Whether or not the focused</param>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void UpdateFocusedPinBetweenNormalAndFocused(bool isFromNormalToFocused)
        {
            // Switches the cursor pin between Focused with the focused animation and Normal with
            // the normal animation as focus enters or leaves. Missing arrays and an out-of-range
            // index are skipped.
            if (pinBgImageArray == null || focusedPinIndex < 0)
            {
                return;
            }

            int pinCount = pinBgImageArray.Length;
            if (focusedPinIndex > (pinCount - 1))
            {
                return;
            }

            /* Security coding. */
            if (pinBgImageArray[focusedPinIndex] == null)
            {
                return;
            }

            if (isFromNormalToFocused)
            {
                UpdatePinBgImageBetweenStates(focusedPinIndex, StateType.Focused);

                // Null players after disposal are skipped.
                if (focusedAniArray[focusedPinIndex] != null)
                {
                    TNLog.D("focusedPinIndex = " + focusedPinIndex + ", play normal to focused animation");
                    focusedAniArray[focusedPinIndex].Play();
                }
            }
            else
            {
                UpdatePinBgImageBetweenStates(focusedPinIndex, StateType.Normal);

                if (normalAniArray[focusedPinIndex] != null)
                {
                    TNLog.D("focusedPinIndex = " + focusedPinIndex + ", play focused to normal animation");
                    normalAniArray[focusedPinIndex].Play();
                }
            }
        }

        /// <summary>
        /// Send focusChangedEventArgs.
        /// </summary>
        /// <param name="isFocusChangedFromPinToButton">Whether focus was forkd from pin to button</param>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void SendFocusChangeEvent(bool isFocusChangedFromPinToButton)
        {
            // Sends the focus event in the shared index space: pins 0 to pinCount-1, and buttons
            // from pinCount on.
            if (focusChangedHandler != null)
            {
                FocusChangedEventArgs eventArg = new FocusChangedEventArgs();
                if (isFocusChangedFromPinToButton)
                {
                    // From pin to button, the move goes from the cursor pin to pinCount plus the
                    // popup's focused button. With 4 pins, pin 3 to button 0 gives 3 to 4.
                    eventArg.FromIndex = focusedPinIndex;

                    int pinCount = 0;
                    if (inputtedPins != null)
                    {
                        pinCount = inputtedPins.Length;
                    }

                    /* PinCount + FocusedButtonIndex = focusindex. */
                    eventArg.ToIndex = (pinCount + popup.FocusedButtonIndex);

                    TNLog.D("isFocusChangedFromPinToButton == true, FromIndex = " + eventArg.FromIndex +
                        ", ToIndex = " + eventArg.ToIndex);

                    // Stored so the next move reports this button index as its origin.
                    previousFocusedIndex = eventArg.ToIndex;

                    /* Since this method can be called duplicatedly, remove earlier registed callback and regist new callback again. */
                    popup.FocusChangedEvent -= OnButtonFocusChangedEvent;
                    popup.FocusChangedEvent += OnButtonFocusChangedEvent;
                }
                else
                {
                    /* OnButtonFocusChangedEvent will send event. So, we don't need to send event again. */
                    if (isFocusChangedEventProcessed)
                    {
                        // Uses up the flag set in OnButtonFocusChangedEvent, which has already
                        // reported the move back to the pins.
                        isFocusChangedEventProcessed = false;
                        return;
                    }

                    // For a pin-to-pin move, or a return from a button, the origin is the last
                    // recorded index, for example 4 to 3.
                    eventArg.FromIndex = previousFocusedIndex;
                    eventArg.ToIndex = focusedPinIndex;

                    TNLog.D("isFocusChangedFromPinToButton == false, FromIndex = " + eventArg.FromIndex +
                        ", ToIndex = " + eventArg.ToIndex);
                }

                focusChangedHandler?.Invoke(this, eventArg);
            }
        }

        /// <summary>
        /// Calculate components height & positions.(EL applied)
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void UpdateComponentsPosition()
        {
            // Recomputes text-dependent sizes. It does nothing before the pin arrays exist or
            // after disposal.
            if (pinBgImageArray == null)
            {
                return;
            }

            int pinCount = pinBgImageArray.Length;
            // The contents height is estimated as line count times point size, so 3 lines at 24
            // give 72. Empty text counts as 0, so no space is reserved.
            if (contentLabel.Text.Length != 0)
            {
                contentsTextHeight = contentLabel.LineCount * contentLabel.PointSize;
            }
            else
            {
                contentsTextHeight = 0.0f;
            }

            // The contents label is sized first, because the body position and both height sums
            // depend on contentsTextHeight.
            UpdateComponentsPositionForContentsText();

            // The layout follows the pin count: 4 for one row, 8 for two.
            if (pinCount == 4)
            {
                UpdateComponentsPositionFor1Line();
            }
            else if (pinCount == 8)
            {
                UpdateComponentsPositionFor2Line();
            }
        }

        /// <summary>
        /// Calculate components height & positions.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void UpdateComponentsPositionForContentsText()
        {
            // Needs ContentsTextAttrs with a Size. The label takes that width and the height of
            // its text wrapped to it.
            if (attributes.ContentsTextAttrs != null)
            {
                if (contentLabel != null && contentLabel.Text != null)
                {
                    float width = 0.0f;
                    width = attributes.ContentsTextAttrs.Size.Width;

                    contentLabel.Size2D = new Size2D((int)width, (int)(contentLabel.GetHeightForWidth(width)));
                    // The holder view uses the line-based estimate, not the measured label height.
                    contentLabelView.Size2D = new Size2D((int)width, (int)contentsTextHeight);
                }
            }
        }

        /// <summary>
        /// Calculate components height & positions for 1 line.(EL applied)
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void UpdateComponentsPositionFor1Line()
        {
            TNLog.I("update pin position");

            if (attributes == null)
            {
                return;
            }

            float bodyHeight = 0.0f;

            // The body label height is measured at the attribute width, so wrapped body text makes
            // the label taller.
            if (attributes.BodyTextAttrs != null)
            {
                if (attributes.BodyTextAttrs.Size != null)
                {
                    float bodyTextWidth = attributes.BodyTextAttrs.Size.Width;
                    TNLog.I("bodyTextWidth = " + bodyTextWidth);

                    if (bodyLabel != null)
                    {
                        bodyHeight = bodyLabel.GetHeightForWidth(bodyTextWidth);
                        bodyLabel.SizeHeight = bodyHeight;
                    }
                }
            }

            float containerViewHeight = 0.0f;

            if (attributes.containViewAttrs != null)
            {
                if (attributes.containViewAttrs.Size != null)
                {
                    containerViewHeight = attributes.containViewAttrs.Size.Height;
                }
            }

            float pinHeight = 0.0f;
            if (attributes.pinHeight != null)
            {
                pinHeight = (float)attributes.pinHeight;
            }
        }

        /// <summary>
        /// Calculate components height & positions for 2 line.(EL applied)
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private void UpdateComponentsPositionFor2Line()
        {
            if (attributes == null)
            {
                return;
            }

            float containerViewHeight = 0.0f;
            if (attributes.containViewAttrs != null)
            {
                if (attributes.containViewAttrs.Size != null)
                {
                    containerViewHeight = attributes.containViewAttrs.Size.Height;
                }
            }

            // The first line label is measured at its attribute width and placed 20 units below
            // contentLabel's bottom edge, where it is anchored.
            float pin1LineHeight = 0.0f;
            if (attributes.Pin1LineTextAttrs != null)
            {
                if (attributes.Pin1LineTextAttrs.Size != null)
                {
                    float pin1LineTextWidth = attributes.Pin1LineTextAttrs.Size.Width;
                    if (pin1LineLabel != null)
                    {
                        pin1LineHeight = pin1LineLabel.GetHeightForWidth(pin1LineTextWidth);
                        pin1LineLabel.Size2D = new Size2D((int)pin1LineTextWidth, (int)pin1LineHeight);
                        pin1LineLabel.Position = new Position(0, 20);
                    }
                }
            }

            float pin2LineHeight = 0.0f;
            if (attributes.Pin2LineTextAttrs != null)
            {
                if (attributes.Pin2LineTextAttrs.Size != null)
                {
                    float pin2LineTextWidth = attributes.Pin2LineTextAttrs.Size.Width;
                    if (pin2LineLabel != null)
                    {
                        pin2LineHeight = pin2LineLabel.GetHeightForWidth(pin2LineTextWidth);
                        pin2LineLabel.Size2D = new Size2D((int)pin2LineTextWidth, (int)pin2LineHeight);

                        // This offset is from pin1LineLabel's bottom edge, since pin2LineLabel is
                        // its child. It leaves room for the first row of pins hanging there.
                        float marginBetweenPins = (pinFieldAreaHeight + pinFieldInnerGabHeight);   // 128
                        pin2LineLabel.Position = new Position(0, marginBetweenPins);
                    }
                }
            }

            float pinHeight = 0.0f;
            if (attributes.pinHeight != null)
            {
                pinHeight = (float)attributes.pinHeight;
            }

            float pinAreaHeight = 0.0f;
            if (attributes.pinAreaHeight != null)
            {
                pinAreaHeight = (float)attributes.pinAreaHeight;
            }
        }

        /// <summary>
        /// Timer tick event.
        /// </summary>
        /// <param name="source">View that called it</param>
        /// <param name="e">Eventargument</param>
        /// <returns>true if the event should repeat, false to stop, onetime timer</returns>
        /// <since_tizen> 9 </since_tizen>
        /// <seealso cref="PinPopup"/>
        private bool OnTimerTick(object source, Timer.TickEventArgs e)
        {
            // Runs once after the 200 ms delay from OnFocusGained, launches the number pad, stops
            // the timer and returns false so the tick does not repeat.
            TNLog.I("Show NumberPad");

            ShowNumberPad();
            if ((timer != null))
            {
                timer.Stop();
            }

            return false;
        }

        /// <summary>
        /// Handles window-level key-downs. The XF86More key grabbed in OnFocusGained relaunches the
        /// number pad with launch_mode more_key, and other keys are ignored here.
        /// </summary>
        private void OnKeyEventFromWindow(object sender, Window.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                TNLog.I("Show NumberPad again, KeyName: XF86More");
                if (e.Key.KeyPressedName == "XF86More")
                {
                    ShowNumberPad(MOREKEY);
                }
            }
        }

        /// <summary>
        /// A touch on the pin container launches the number pad when the vconf state says it is not
        /// shown. The touch is left unconsumed.
        /// </summary>
        private bool OnTouchEvent(object source, View.TouchEventArgs e)
        {
            // Only the first touch point is checked.
            PointStateType touchPointState = e.Touch.GetState(0);

            if (touchPointState == PointStateType.Down)
            {
                TNLog.I("show number pad");

                bool isNumberPadOnState = CheckNumberPadState();
                TNLog.I("is numberpad show state = " + isNumberPadOnState);
                if (!isNumberPadOnState)
                {
                    ShowNumberPad();
                }
            }

            return false;
        }
    }
}
