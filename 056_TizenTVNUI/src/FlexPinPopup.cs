/*
 * Builds a PIN-entry popup: a FlexPopup with buttons holds a fixed-size body TextLabel and a
 * PinField of one or two rows, four cells each. The constructor picks the row count from the style
 * name, and Initialize creates and wires the child views. Input, completion, focus and button
 * events from the children are re-raised with this control's own argument types and with this
 * control as sender. Focus moves between PIN cells and buttons are reported with one shared index,
 * in which buttons follow the inputted pins. The Up and Down keys move focus between the two
 * areas, and Dispose unhooks and frees the children.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;

namespace Tizen.TV.NUI
{
    public class FlexPinPopup: Control
    {
        /// <summary>
        /// Style attributes, taken from StyleSet in the constructor and replaced in OnUpdate;
        /// Initialize and ApplyBodyTextAttrs read them.
        /// </summary>
        private FlexPinPopup.Attributes flexpinpopupAttrs;
        private TextLabel bodyText;
        /// <summary>
        /// Fixed width and height of the body label, used by Initialize both for Size2D and for the
        /// fixed layout specifications, so that layout cannot resize it.
        /// </summary>
        private readonly int bodyTextWidht = 838;
        private readonly int bodyTextHeight = 182;
        /// <summary>
        /// Top padding that pushes the vertically centered body text down inside its fixed-height
        /// box.
        /// </summary>
        private readonly ushort bodyTextTopPadding = 30;

        private FlexPopup flexPopup;
        private PinField pinField;
        /// <summary>
        /// Last TextAttributes given to the body label, either from the style or through
        /// BodyTextProperty; the BodyTextProperty getter returns it.
        /// </summary>
        private TextAttributes bodyProperty;

        /// <summary>
        /// A non-null focusChangedHandler is also the gate under which SendFocusChangeEvent and
        /// OnButtonFocusChangedEvent do any work at all.
        /// </summary>
        EventHandler<FocusChangedEventArgs> focusChangedHandler = null;
        EventHandler<PinInputEventArgs> pinInputHandler;
        EventHandler<PinInputCompletedEventArgs> pinInputCompletedHandler;
        EventHandler<FlexPopupEventArgs> clickCallbacks = null;

        /// <summary>
        /// Set by OnButtonFocusChangedEvent once it has reported focus returning from the buttons
        /// to the pins; SendFocusChangeEvent(false) clears it and returns without sending a second
        /// report.
        /// </summary>
        private bool isFocusChangedEventProcessed = false;

        /// <summary>
        /// The event arguments to notify that the PIN input is focus changed.
        /// </summary>
        public class FocusChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Copied one to one from the PinField's focus event by PinFieldFocusChangedEvent.
            /// </summary>
            public int FromIndex;
            public int ToIndex;
        }

        /// <summary>
        /// The event arguments to notify that a PIN is inputted.
        /// </summary>
        public class PinInputEventArgs
        {
             /// <summary>
             /// Filled field by field from PinField.PinInputEventArgs in PinFieldInputEvent.
             /// </summary>
             public int PinIndex;
             public int PinNumber;
             public int NumberOfPinsPerRow;
             public int NumberOfPins;
        }

        /// <summary>
        /// The event arguments to notify that the PIN input is completed.
        /// </summary>
        public class PinInputCompletedEventArgs : EventArgs
        {
            /// <summary>
            /// Copied from the PinField's completion arguments, null included; inputtedPins refers
            /// to the same array the PinField supplied and is not a copy.
            /// </summary>
            public bool? AreInputtedPinsCorrect;
            public int numberOfRows;
            public int numberOftotalPins;
            public int[] inputtedPins;
        }

        /// <summary>
        /// ButtonClickEvent sets only ButtonIndex and FlexPopupEventType; the inherited key data is
        /// not set here.
        /// </summary>
        public class FlexPopupEventArgs : View.KeyEventArgs
        {
            /// <summary>
            /// The index of the button that has been processed.
            /// </summary>
            public int ButtonIndex = 0;

            /// <summary>
            /// The event type of the button that has been processed.
            /// </summary>
            public FlexPopup.EventType FlexPopupEventType;
        }

        /// <summary>
        /// Style attributes for this control, where null fields mean the style did not give a
        /// value.
        /// </summary>
        internal class Attributes : Control.Attributes
        {
            internal TextAttributes BodyAttributes = null;
            internal bool? enlargeState = null;
            internal bool? highContrastState = null;
            internal string textStyle = null;

            public Attributes() : base()
            {
            }
            /// <summary>
            /// Copy constructor used by Clone: BodyAttributes is cloned so that edits to the copy
            /// do not reach the source, and the nullable flags and the text style are copied only
            /// when set.
            /// </summary>
            public Attributes(Attributes attrs) : base(attrs)
            {
                if(attrs == null)
                {
                    return;
                }

                if(attrs.BodyAttributes != null)
                {
                    BodyAttributes = attrs.BodyAttributes.Clone() as TextAttributes;
                }

                if(attrs.enlargeState.HasValue)
                {
                    enlargeState = attrs.enlargeState.Value;
                }

                if(attrs.highContrastState.HasValue)
                {
                    highContrastState = attrs.highContrastState.Value;
                }

                if(attrs.textStyle != null)
                {
                    textStyle = attrs.textStyle;
                }
            }

            /// <summary>
            /// Returns the derived type, so a caller that clones through Control.Attributes still
            /// gets the body and state fields.
            /// </summary>
            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        /// <summary>
        /// Child views are created only when StyleSet returns attributes of this class for the
        /// style.
        /// </summary>
        public FlexPinPopup(string style) : base(style)
        {
            // When the lookup yields null or another type, the else branch keeps empty attributes
            // and creates no children, so every member that forwards to flexPopup or pinField has
            // nothing to forward to.
            Attributes attrs = StyleSet.GetAttribute(style, null) as Attributes;
            if(attrs != null)
            {
                TNLog.D(" [------enter into FlexPinPopup constructor with style parameter ------]");
                flexpinpopupAttrs = attrs;
                // The style chooses the row count: for example, "C_FlexPIN2Line_White" calls
                // Initialize(2, 4), which gives two rows of four cells. Any other style that has
                // attributes throws.
                switch(style)
                {
                    case "C_FlexPIN1Line_White":
                    {
                        Initialize(1, 4);
                        break;
                    }
                    case "C_FlexPIN2Line_White":
                    {
                        Initialize(2, 4);
                        break;
                    }
                    default:
                    {
                        throw new ArgumentException(style + "is not supported.");
                    }
                }
            }
            else
            {
                flexpinpopupAttrs = new Attributes();
                TNLog.D(" [------enter into FlexPinPopup constructor with null style parameter ------]");
            }
        }

        /// <summary>
        /// Sets the number of flex popup buttons.
        /// </summary>
        public int ButtonCount
        {
            // Write-only; the value goes straight to the inner FlexPopup.
            set
            {
               flexPopup.ButtonCount = value;
            }
        }

        /// <summary>
        /// Gets and sets the id of the focused flex popup button.
        /// </summary>
        public int FocusedButtonIndex
        {
            // No state is kept here; both accessors read or write the inner FlexPopup's focused
            // button.
            get
            {
                return flexPopup.FocusedButtonIndex;
            }

            set
            {
                flexPopup.FocusedButtonIndex = value;
            }
        }

        /// <summary>
        /// Sets the flex popup title text.
        /// </summary>
        public string TitleText
        {
            // Write-only pass-through to the FlexPopup title.
            set
            {
                flexPopup.TitleText = value;
            }
        }

        /// <summary>
        /// Allows setting label of a flex popup button.
        /// </summary>
        /// <param name="index">button index: 0 means Button1, 1 means Button2, 2 means Button3</param>
        /// <param name="text">button label text</param>
        public void SetButtonText(int index, string text)
        {
            // The index is passed unchanged, so its valid range is whatever the FlexPopup accepts.
            flexPopup.SetButtonText(index, text);
        }

        /// <summary>
        /// Allows enabling an button
        /// </summary>
        /// <param name="index">button index</param>
        /// <param name="enbale">whether the button is enabled</param>
        public void EnableButton(int index, bool enbale)
        {
            flexPopup.EnableButton(index, enbale);
        }

        /// <summary>
        /// Gets the pin numbers which are inputted.
        /// </summary>
        public int[] GetInputtedPins()
        {
            // Returns the PinField's result as is, which may be null; the focus code below treats
            // null as zero pins.
            return pinField.GetInputtedPins();
        }

        /// <summary>
        /// Resets the PIN input field.
        /// </summary>
        public void ResetPins()
        {
            // Clears the PIN cells through PinField; the body text and the buttons are left
            // unchanged.
            pinField.ResetPins();
        }

        /// <summary>
        /// Allows setting the body text for FlexPINPopup.
        /// </summary>
        public string BodyText
        {
            set
            {
                // Only the string changes; styling comes from BodyTextProperty, the style
                // attributes and OnUpdate.
                bodyText.Text = value;
            }
        }

        /// <summary>
        /// Adds components to the Flex Popup area
        /// </summary>
        /// <param name="item">the view to add</param>
        public void ContentsItemAdd(View item)
        {
            // Items go into the same content area after the body label and the PIN field, because
            // Initialize added those first.
            flexPopup.AddItem(item);
        }

        /// <summary>
        /// Sets text of the first line of the PIN input field.
        /// </summary>
        public string Pin1LineText
        {
            set
            {
                // Write-only; the text goes straight to the PinField's first line.
                pinField.Pin1LineText = value;
            }
        }

        /// <summary>
        /// Sets text of the second line of the PIN input field.
        /// </summary>
        public string Pin2LineText
        {
            set
            {
                // Write-only; the text goes straight to the PinField's second line.
                pinField.Pin2LineText = value;
            }
        }

        /// <summary>
        /// Gets and sets TextAttributes for text of the first PIN line.
        /// </summary>
        public TextAttributes Pin1LineTextProperty
        {
            // Reads and writes the PinField's pin1LineProperty and pin1LineLabel fields directly;
            // the setter stores the value and applies it at once, so later reads return the value
            // that was set.
            get
            {
                return pinField.pin1LineProperty;
            }
            set
            {
                pinField.pin1LineProperty = value;
                ApplyAttributes(pinField.pin1LineLabel, pinField.pin1LineProperty);
            }
        }

        /// <summary>
        /// Gets and sets TextAttributes for text of the second PIN line.
        /// </summary>
        public TextAttributes Pin2LineTextProperty
        {
            // Same pattern as Pin1LineTextProperty, for the second line's property and label.
            get
            {
                return pinField.pin2LineProperty;
            }
            set
            {
                pinField.pin2LineProperty = value;
                ApplyAttributes(pinField.pin2LineLabel, pinField.pin2LineProperty);
            }
        }

        /// <summary>
        /// Gets and sets attributes for text contents of FlexPopup.
        /// </summary>
        public TextAttributes BodyTextProperty
        {
            // The getter does not reflect the FontStyle attributes that ApplyBodyTextAttrs lays on
            // top without updating bodyProperty.
            get
            {
                return bodyProperty;
            }
            set
            {
                bodyProperty = value;
                ApplyAttributes(bodyText, value);
            }
        }

        /// <summary>
        /// The event is notified when focus is changed.
        /// </summary>
        public event EventHandler<FocusChangedEventArgs> FocusChangedEvent
        {
            // Custom accessors keep the subscribers in private delegates, which the re-raise
            // handlers below invoke with this control as sender.
            add
            {
                focusChangedHandler += value;
            }
            remove
            {
                focusChangedHandler -= value;
            }
        }

        /// <summary>
        /// The event is notified when a PIN is inputted.
        /// </summary>
        public event EventHandler<PinInputEventArgs> PinInputEvent
        {
            add
            {
                pinInputHandler += value;
            }
            remove
            {
                pinInputHandler -= value;
            }
        }

        /// <summary>
        /// The event is PIN input is processed completely.
        /// </summary>
        public event EventHandler<PinInputCompletedEventArgs> PinInputCompletedEvent
        {
            add
            {
                pinInputCompletedHandler += value;
            }
            remove
            {
                pinInputCompletedHandler -= value;
            }
        }

        /// <summary>
        /// The event is when the button in flex popup has been clicked
        /// </summary>
        public event EventHandler<FlexPopupEventArgs> FlexPopupEvent
        {
            add
            {
                clickCallbacks += value;
            }
            remove
            {
                clickCallbacks -= value;
            }
        }

        /// <summary>
        /// Runs from OnUpdate when valid style attributes arrive; currently it restyles only the
        /// body text.
        /// </summary>
        private void ApplyComponents()
        {
            TNLog.D("apply components");
            ApplyBodyTextAttrs();
        }

        /// <summary>
        /// Returns early when Initialize has not created the label. Style BodyAttributes are
        /// applied first and FontStyle attributes after, so the font style wins where both set a
        /// value.
        /// </summary>
        private void ApplyBodyTextAttrs()
        {
            if(bodyText == null)
            {
                return;
            }

            // Missing flags count as false.
            bool enlargeState = false;
            if(flexpinpopupAttrs.enlargeState.HasValue)
            {
                enlargeState = flexpinpopupAttrs.enlargeState.Value;
            }

            bool highContrastState = false;
            if(flexpinpopupAttrs.highContrastState.HasValue)
            {
                highContrastState = flexpinpopupAttrs.highContrastState.Value;
            }

            if(flexpinpopupAttrs.BodyAttributes != null)
            {
                bodyProperty = flexpinpopupAttrs.BodyAttributes;
                ApplyAttributes(bodyText, bodyProperty);
            }

            // With no textStyle, an empty name is passed to FontStyle.GetAttribute.
            string style = String.Empty;
            if(flexpinpopupAttrs.textStyle != null)
                style = flexpinpopupAttrs.textStyle;

            TNLog.I("style = " + style + ", enlargeState = " + enlargeState + ", highContrastState = " + highContrastState);

            TextAttributes textAttrs = FontStyle.GetAttribute(style, "Normal", enlargeState, EnlargeType.TextOnly, highContrastState);
            ApplyAttributes(bodyText, textAttrs);
        }

        /// <summary>
        /// Builds the view tree: a FlexPopup, the body label inside it, then the PinField, followed
        /// by event wiring and adding the popup to this control. Only 1 and 2 create pinField,
        /// which the steps after the branch need; the constructor passes only those values.
        /// </summary>
        private void Initialize(int numberOfRow, int numberOfPinsPerRow)
        {
            flexPopup = new FlexPopup("C_FlexPopupBasic_WhiteBottom");
            flexPopup.Focusable = true;
            // A button area gaining focus starts the pin-to-button focus report in
            // OnButtonFocusGained.
            flexPopup.FocusGained += OnButtonFocusGained;
            flexPopup.PositionUsesPivotPoint = true;
            flexPopup.ParentOrigin = ParentOrigin.TopLeft;
            flexPopup.PivotPoint = PivotPoint.TopLeft;

            bodyText = new TextLabel();
            // The size is set as Size2D and as fixed layout specifications, so that layout keeps
            // it.
            bodyText.Size2D = new Size2D(bodyTextWidht, bodyTextHeight);
            LayoutUtil.SetLayout(bodyText, LayoutUtil.LayoutType.DEFAULT);
            LayoutUtil.SetLayoutWidthSpecificationFixed(bodyText, bodyTextWidht);
            LayoutUtil.SetLayoutHeightSpecificationFixed(bodyText, bodyTextHeight);
            bodyText.VerticalAlignment = VerticalAlignment.Center;
            bodyText.PositionUsesPivotPoint = true;
            bodyText.ParentOrigin = ParentOrigin.TopLeft;
            bodyText.PivotPoint = PivotPoint.TopLeft;
            bodyText.Padding = new Extents(0, 0, bodyTextTopPadding, 0);
            bodyText.MatchSystemLanguageDirection = true;
            // Added before the PIN field, so the body text comes first in the popup's content
            // order.
            flexPopup.AddItem(bodyText);

            if(numberOfRow == 1)
            {
                pinField = new PinField("C_PINFIELD1Line_White", numberOfPinsPerRow);
                pinField.Position = new Position(0.0f, 0.0f, 0.0f);
                pinField.Focusable = true;
                pinField.PositionUsesPivotPoint = true;
                pinField.ParentOrigin = ParentOrigin.TopLeft;
                pinField.PivotPoint = PivotPoint.TopLeft;
                
                flexPopup.AddItem(pinField);
            }
            else if(numberOfRow == 2)
            {
                pinField = new PinField("C_PINFIELD2Line_White", numberOfPinsPerRow);
                pinField.Position = new Position(0.0f, 0.0f, 0.0f);
                pinField.Focusable = true;
                pinField.PositionUsesPivotPoint = true;
                pinField.ParentOrigin = ParentOrigin.TopLeft;
                pinField.PivotPoint = PivotPoint.TopLeft;

                flexPopup.AddItem(pinField);
            }

            // The wiring after the branch applies to whichever PinField was created.
            LayoutUtil.SetLayout(pinField, LayoutUtil.LayoutType.DEFAULT);
            pinField.PinInputEvent += PinFieldInputEvent;
            pinField.PinInputCompletedEvent += PinFieldInputCompletedEvent;
            pinField.FocusChangedEvent += PinFieldFocusChangedEvent;

            // Button events are re-raised through ButtonClickEvent.
            flexPopup.FlexPopupEvent += ButtonClickEvent;

            LayoutUtil.SetLayout(flexPopup, LayoutUtil.LayoutType.DEFAULT);
            // Marks the popup, and later this control, as needing layout, and requests a layout
            // once the tree is complete.
            LayoutUtil.SetLayoutingRequired(flexPopup, true);
            this.Add(flexPopup);
            // Key handling sits on the popup, so the Up and Down keys move focus between the pins
            // and the buttons.
            flexPopup.KeyEvent += OnKeyPressed;

            // Applies the style's body attributes as soon as the label exists; the FontStyle
            // attributes are added only by ApplyBodyTextAttrs through OnUpdate.
            bodyProperty = flexpinpopupAttrs.BodyAttributes;
            ApplyAttributes(bodyText, bodyProperty);

            LayoutUtil.RequestLayout(flexPopup);
            LayoutUtil.SetLayoutingRequired(this, true);
        }

        /// <summary>
        /// Re-raises the button event with this control's argument type and sender, so subscribers
        /// need not refer to FlexPopup's types.
        /// </summary>
        private void ButtonClickEvent(object sender, FlexPopup.FlexPopupEventArgs e)
        {
            TNLog.D("on pinfield focuschanged event, call FocusChangedEventHandler");
            FlexPopupEventArgs args = new FlexPopupEventArgs()
            {
                ButtonIndex = e.ButtonIndex,
                FlexPopupEventType = e.FlexPopupEventType
            };
            clickCallbacks?.Invoke(this, args);
        }

        /// <summary>
        /// Copies the PinField focus indices into this control's argument type and re-raises them.
        /// </summary>
        private void PinFieldFocusChangedEvent(object sender, PinField.FocusChangedEventArgs e)
        {
            TNLog.D("on pinfield focuschanged event, call FocusChangedEventHandler");
            FocusChangedEventArgs args = new FocusChangedEventArgs()
            {
                FromIndex = e.FromIndex,
                ToIndex = e.ToIndex
            };
            focusChangedHandler?.Invoke(this, args);
        }

        /// <summary>
        /// Copies all four completion fields and re-raises them; inputtedPins keeps the same array
        /// reference.
        /// </summary>
        private void PinFieldInputCompletedEvent(object sender, PinField.PinInputCompletedEventArgs e)
        {
            TNLog.D("on pinfield inputcompeted event, call InputCompletedEventHandler");
            PinInputCompletedEventArgs args = new PinInputCompletedEventArgs()
            {
                numberOfRows = e.numberOfRows,
                inputtedPins = e.inputtedPins,
                numberOftotalPins = e.numberOftotalPins,
                AreInputtedPinsCorrect = e.AreInputtedPinsCorrect
            };
            pinInputCompletedHandler?.Invoke(this, args);
        }

        /// <summary>
        /// Copies the index, number and counts of the entered digit and re-raises them.
        /// </summary>
        private void PinFieldInputEvent(object sender, PinField.PinInputEventArgs e)
        {
            TNLog.D("on pinfield input event, call InputEventHandler");
            PinInputEventArgs args = new PinInputEventArgs()
            {
                NumberOfPins = e.NumberOfPins,
                NumberOfPinsPerRow = e.NumberOfPinsPerRow,
                PinIndex = e.PinIndex,
                PinNumber = e.PinNumber
            };
            pinInputHandler?.Invoke(this, args);
        }

        /// <summary>
        /// Focus given to this control goes on to the PinField, so the PIN cells get key input
        /// first.
        /// </summary>
        public override void OnFocusGained()
        {
            FocusManager.Instance.SetCurrentFocusView(pinField);
        }

        /// <summary>
        /// When a button gains focus, the focused PIN cell is first drawn in its unfocused state,
        /// and then a pin-to-button focus change is reported.
        /// </summary>
        private void OnButtonFocusGained(object sender, EventArgs e)
        {
            pinField.UpdateFocusedPinBetweenNormalAndFocused(false);
            SendFocusChangeEvent(true);
        }

        /// <summary>
        /// Uses one numbering: pins count from 0 and buttons start after the inputted pins. For
        /// example, with 4 inputted pins and button 1 focused, ToIndex is 4 + 1 = 5. The report
        /// goes to the PinField's handler with this control as sender.
        /// </summary>
        private void SendFocusChangeEvent(bool isFocusChangedFromPinToButton)
        {
            if (focusChangedHandler != null)
            {
                PinField.FocusChangedEventArgs focusChangedArgs = new PinField.FocusChangedEventArgs();

                if (isFocusChangedFromPinToButton)
                {
                    focusChangedArgs.FromIndex = pinField.focusedPinIndex;
                    // A null result from GetInputtedPins counts as zero pins.
                    int numberOfInputtedPins = (pinField.GetInputtedPins() == null ? 0 : pinField.GetInputtedPins().Length);
                    focusChangedArgs.ToIndex = numberOfInputtedPins + flexPopup.FocusedButtonIndex;

                    // Stored so that the next report's FromIndex starts from this button.
                    pinField.previousFocusedIndex = focusChangedArgs.ToIndex;
                    // Removing before adding keeps a single subscription however often focus
                    // returns to the buttons.
                    flexPopup.FocusChangedEvent -= OnButtonFocusChangedEvent;
                    flexPopup.FocusChangedEvent += OnButtonFocusChangedEvent;
                }
                else
                {
                    // Skips the report when OnButtonFocusChangedEvent has already sent the
                    // button-to-pin move.
                    if (isFocusChangedEventProcessed)
                    {
                        isFocusChangedEventProcessed = false;
                        return;
                    }

                    focusChangedArgs.FromIndex = pinField.previousFocusedIndex;
                    focusChangedArgs.ToIndex = pinField.focusedPinIndex;
                }

                // The PinField's focusChangedHandler is invoked without a null check, so it must
                // be set when this runs.
                pinField.focusChangedHandler(this, focusChangedArgs);
            }
        }

        /// <summary>
        /// Follows focus moves while the buttons are active. A non-negative e.ToIndex is a button
        /// and is offset by the inputted pins: with 3 pins, button 0 becomes 3. A negative value
        /// means focus left the buttons, so ToIndex becomes the focused PIN cell, this handler
        /// unsubscribes and the flag is set.
        /// </summary>
        private void OnButtonFocusChangedEvent(object sender, FlexPopup.FocusChangedEventArgs e)
        {
            if (focusChangedHandler != null)
            {
                int numberOfInputtedPins = (pinField.GetInputtedPins() == null ? 0 : pinField.GetInputtedPins().Length);
                PinField.FocusChangedEventArgs focusChangedArgs = new PinField.FocusChangedEventArgs();
                focusChangedArgs.FromIndex = pinField.previousFocusedIndex;

                if(e.ToIndex >= 0)
                {
                    focusChangedArgs.ToIndex = numberOfInputtedPins + e.ToIndex;
                }
                else
                {
                    focusChangedArgs.ToIndex = pinField.focusedPinIndex;
                    flexPopup.FocusChangedEvent -= OnButtonFocusChangedEvent;

                    isFocusChangedEventProcessed = true;
                }

                // Updated in both cases, so the FromIndex of consecutive reports chains.
                pinField.previousFocusedIndex = focusChangedArgs.ToIndex;

                pinField.focusChangedHandler(this, focusChangedArgs);
            }
        }

        /// <summary>
        /// Acts only on key-down. Down moves focus to the button popup, Up moves it to the
        /// PinField, and both return true to consume the key. Other keys and key-up return false,
        /// so default handling continues.
        /// </summary>
        private bool OnKeyPressed(Object source, View.KeyEventArgs e)
        {
            Tizen.Log.Debug ("TV.NUI.Example", "DropDownSample OnKeyPressed 1 Down..." + e.Key.KeyPressedName);
            if (e.Key.State == Key.StateType.Down)
            {
                if (e.Key.KeyPressedName == "Down")
                {
                    FocusManager.Instance.SetCurrentFocusView(flexPopup);
                    return true;
                }
                else if(e.Key.KeyPressedName == "Up")
                {
                    FocusManager.Instance.SetCurrentFocusView(pinField);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Attributes of another type, or null, are replaced by empty ones with a blank body
        /// TextAttributes and nothing is applied. Valid attributes restyle the body text and
        /// request a new layout.
        /// </summary>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            flexpinpopupAttrs = attrs as Attributes;
            if( flexpinpopupAttrs == null)
            {
                flexpinpopupAttrs = new Attributes()
                {
                    BodyAttributes = new TextAttributes()
                };
            }
            else
            {
                ApplyComponents();
                LayoutUtil.RequestLayout(flexPopup);
            }
        }

        /// <summary>
        /// Runs once. An explicit dispose unhooks the handlers before freeing the children, so no
        /// callback reaches a disposed object. The PIN field and label are removed from the popup
        /// before the popup is removed from this control.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                // dispose managed state (managed objects).
                if(pinField != null)
                {
                    pinField.PinInputEvent -= PinFieldInputEvent;
                    pinField.PinInputCompletedEvent -= PinFieldInputCompletedEvent;
                    pinField.FocusChangedEvent -= PinFieldFocusChangedEvent;

                    // Safe while pinField exists, because Initialize creates flexPopup before
                    // pinField.
                    flexPopup.RemoveItem(pinField);
                    pinField.Dispose();
                    pinField = null;
                }

                if(bodyText != null)
                {
                    flexPopup.RemoveItem(bodyText);
                    bodyText.Dispose();
                    bodyText = null;
                }

                if(flexPopup != null)
                {
                    flexPopup.KeyEvent -= OnKeyPressed;
                    flexPopup.FlexPopupEvent -= ButtonClickEvent;
                    this.Remove(flexPopup);
                    flexPopup.Dispose();
                    flexPopup = null;
                }
            }
            // The base dispose runs for both explicit and implicit disposal.
            base.Dispose(type);
        }

    }
}
