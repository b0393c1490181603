/*
 * Builds a TV PIN-entry control with one or two rows of four boxes. Each box is a background image
 * holding an asterisk image, and five animation players per box drive its scale changes. Digit and
 * BackSpace key presses write into inputtedPins and move focusedPinIndex, and
 * UpdatePinComponentStateByKeyInput then restyles the boxes and plays their animations. The
 * control raises FocusChangedEvent and PinInputEvent on each input, and PinInputCompletedEvent
 * when the last box is filled; key input is then blocked until ResetPins. Styling arrives through
 * OnUpdate, which merges an Attributes set into the stored one and reapplies every component. The
 * number pad is requested from the org.tizen.function-osd application on Return, on a 200 ms focus
 * timer or on XF86More, and its shown state, read from vconf, picks the Selected or Focused look
 * for the focused box.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;

/// <summary>
/// Tizen.TV.NUI.Components
/// </summary>
namespace Tizen.TV.NUI
{
    /// <summary>
    /// <para>Class PinField</para>
    /// </summary>
    public class PinField : Control
    {
        /// <summary>
        /// Class Attributes
        /// </summary>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// Use to Set/Get PinBgImageAttrs
            /// </summary>
            public ImageAttributes[] PinBgImageAttrs = null;
            /// <summary>
            /// Use to Set/Get PinAsteriskImageAttrs
            /// </summary>
            public ImageAttributes[] PinAsteriskImageAttrs = null;
            /// <summary>
            /// Use to Set/Get PinPosition
            /// </summary>
            public Position[] PinPosition = null;
            /// <summary>
            /// Use to Set/Get Pin1LineTextAttrs
            /// </summary>
            public TextAttributes Pin1LineTextAttrs = null;
            /// <summary>
            /// Use to Set/Get Pin2LineTextAttrs
            /// </summary>
            public TextAttributes Pin2LineTextAttrs = null;
            /// <summary>
            /// UpdateAttributes replaces the stored copy's value with a fixed set on every update
            /// rather than merging this one, and ApplyAnimationAttrs then reads that stored copy.
            /// </summary>
            internal AnimationAttributes AnimationAttrs = null;
            /// <summary>
            /// Only Size, truncated to whole pixels, and the Y of Position are read from this, by
            /// ApplyContainerViewAttrs.
            /// </summary>
            internal ViewAttributes containViewAttrs = null;
            internal float? pinHeight = null;
            internal float? pinAreaHeight = null;
            /// <summary>
            /// Read by ApplyPin1TextAttrs and ApplyPin2TextAttrs, where a null value is treated as
            /// false when the font attributes are looked up.
            /// </summary>
            internal bool? enlargeState = null;
            internal bool? highContrastState = null;
            /// <summary>
            /// Font style name passed to FontStyle.GetAttribute for both text lines, with the state
            /// "Normal".
            /// </summary>
            internal string textStyle = null;

            /// <summary>
            /// Initializes a new instance of the <see cref="Attributes"/> class.
            /// </summary>
            public Attributes() : base()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="Attributes"/> class.
            /// </summary>
            public Attributes(Attributes attrs) : base(attrs)
            {
                // With a null source only the base copy runs, and every field here keeps its null
                // default.
                if (attrs == null)
                {
                    return;
                }

                if (attrs.PinBgImageAttrs != null)
                {
                    // Array.Clone makes a shallow copy: the new array is separate, but its
                    // ImageAttributes elements are the same objects as the source's, so editing an
                    // element later affects both sets.
                    PinBgImageAttrs = attrs.PinBgImageAttrs.Clone() as ImageAttributes[];
                }

                if (attrs.PinAsteriskImageAttrs != null)
                {
                    PinAsteriskImageAttrs = attrs.PinAsteriskImageAttrs.Clone() as ImageAttributes[];
                }

                if (attrs.PinPosition != null)
                {
                    // Positions get the same shallow copy; the Position objects themselves are
                    // shared with the source.
                    PinPosition = attrs.PinPosition.Clone() as Position[];
                }

                if (attrs.Pin1LineTextAttrs != null)
                {
                    // Text attributes are copied through their own Clone. Only non-null source
                    // values overwrite, so a null field in attrs leaves this instance's null
                    // default in place.
                    Pin1LineTextAttrs = attrs.Pin1LineTextAttrs.Clone() as TextAttributes;
                }

                if (attrs.Pin2LineTextAttrs != null)
                {
                    Pin2LineTextAttrs = attrs.Pin2LineTextAttrs.Clone() as TextAttributes;
                }

                if (attrs.AnimationAttrs != null)
                {
                    AnimationAttrs = attrs.AnimationAttrs.Clone();
                }

                if (attrs.containViewAttrs != null)
                {
                    containViewAttrs = attrs.containViewAttrs.Clone();
                }

                // Nullable value fields are copied by value; a null in the source means the
                // setting stays unset.
                if (attrs.pinHeight != null)
                {
                    pinHeight = attrs.pinHeight;
                }

                if (attrs.pinAreaHeight != null)
                {
                    pinAreaHeight = attrs.pinAreaHeight;
                }

                if (attrs.enlargeState != null)
                {
                    enlargeState = attrs.enlargeState;
                }

                if (attrs.highContrastState != null)
                {
                    highContrastState = attrs.highContrastState;
                }

                if (attrs.textStyle != null)
                {
                    textStyle = attrs.textStyle;
                }
            }

            /// <summary>
            /// Clone this instance.
            /// </summary>
            public override Control.Attributes Clone()
            {
                TNLog.D("Clone Attributes;");
                // Copies through the copy constructor, so Clone follows the same null-skipping and
                // shallow-array rules.
                return new Attributes(this);
            }
        }

        /// <summary>
        /// Per-state animation settings. Each pair gives a duration and the uniform scale a pin
        /// image animates to. ApplyAnimationAttrs skips a null member, so that player gets no
        /// duration or no target.
        /// </summary>
        internal class AnimationAttributes
        {
            public uint? NormalAniDuration = null;
            public float? NormalAniScaleRatio = null;
            public uint? FocusedAniDuration = null;
            public float? FocusedAniScaleRatio = null;
            public uint? SelectedAniDuration = null;
            public float? SelectedAniScaleRatio = null;
            public uint? ShowAsteriskAniDuration = null;
            public float? ShowAsteriskAniScaleRatio = null;
            public uint? HideAsteriskAniDuration = null;
            public float? HideAsteriskAniScaleRatio = null;

            public AnimationAttributes()
            {
            }

            /// <summary>
            /// Copies all ten nullable values as they are, nulls included; a null source leaves
            /// every member null.
            /// </summary>
            public AnimationAttributes(AnimationAttributes attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                NormalAniDuration = attrs.NormalAniDuration;
                NormalAniScaleRatio = attrs.NormalAniScaleRatio;
                FocusedAniDuration = attrs.FocusedAniDuration;
                FocusedAniScaleRatio = attrs.FocusedAniScaleRatio;
                SelectedAniDuration = attrs.SelectedAniDuration;
                SelectedAniScaleRatio = attrs.SelectedAniScaleRatio;
                ShowAsteriskAniDuration = attrs.ShowAsteriskAniDuration;
                ShowAsteriskAniScaleRatio = attrs.ShowAsteriskAniScaleRatio;
                HideAsteriskAniDuration = attrs.HideAsteriskAniDuration;
                HideAsteriskAniScaleRatio = attrs.HideAsteriskAniScaleRatio;
            }

            /// <summary>
            /// Virtual so that a derived settings type can return its own copy when the Attributes
            /// copy constructor clones this.
            /// </summary>
            public virtual AnimationAttributes Clone()
            {
                return new AnimationAttributes(this);
            }
        }
        /// <summary>
        /// FocusChangedEventArgs
        /// </summary>
        public class FocusChangedEventArgs : EventArgs
        {
            /// <summary>
            /// FromIndex
            /// </summary>
            public int FromIndex;
            /// <summary>
            /// ToIndex
            /// </summary>
            public int ToIndex;
            /// <summary>
            /// Constructor
            /// </summary>
            public FocusChangedEventArgs()
            {
            }
        }

        /// <summary>
        /// PinInputEventArgs
        /// </summary>
        public class PinInputEventArgs : EventArgs
        {
            /// <summary>
            /// PinIndex
            /// </summary>
            public int PinIndex;
            /// <summary>
            /// PinNumber
            /// </summary>
            public int PinNumber;
            /// <summary>
            /// NumberOfPinsPerRow
            /// </summary>
            public int NumberOfPinsPerRow;
            /// <summary>
            /// NumberOfPins
            /// </summary>
            public int NumberOfPins;
            /// <summary>
            /// Constructor
            /// </summary>
            public PinInputEventArgs()
            {
            }
        }

        /// <summary>
        /// PinInputCompletedEventArgs
        /// </summary>
        public class PinInputCompletedEventArgs : EventArgs
        {
            /// <summary>
            /// AreInputtedPinsCorrect
            /// </summary>
            public bool? AreInputtedPinsCorrect = null;
            /// <summary>
            /// numberOfRows
            /// </summary>
            public int numberOfRows;
            /// <summary>
            /// numberOftotalPins
            /// </summary>
            public int numberOftotalPins;
            /// <summary>
            /// intputtedpins
            /// </summary>
            public int[] inputtedPins;
            /// <summary>
            /// Constructor
            /// </summary>
            public PinInputCompletedEventArgs()
            {
            }
        }

        /// <summary>
        /// One slot per pin, row-major across rows of numberOfPinsPerRow. -1 marks an empty slot
        /// and 0 to 9 an entered digit. GetInputtedPins and the completion event hand out this same
        /// array, not a copy.
        /// </summary>
        private int[] inputtedPins;
        private View containerView;
        private View pin1LineView;
        private View pin2LineView;

        /// <summary>
        /// Index that was focused before the last key input. It is compared with focusedPinIndex to
        /// decide whether an asterisk is shown or hidden and which box returns to normal scale.
        /// </summary>
        internal int previousFocusedIndex;
        /// <summary>
        /// Index of the box the next digit goes into. The key handlers keep it between 0 and the
        /// pin count minus 1, holding it at the last box rather than moving past it.
        /// </summary>
        internal int focusedPinIndex;
        private Attributes attributes = null;
        /// <summary>
        /// Set when the last box receives a digit. While it is true, OnKeyEvent ignores every key
        /// down, and only ResetPins clears it.
        /// </summary>
        private bool isEventBlock = false;
        /// <summary>
        /// When true, the next SendFocusChangeEvent call clears it and raises nothing.
        /// </summary>
        private bool isFocusChangedEventProcessed = false;
        /// <summary>
        /// Five index-aligned player arrays, one player per box. The normal, focused and selected
        /// players scale pinBgImageArray[i]; the show and hide players scale
        /// pinAsteriskImageArray[i].
        /// </summary>
        internal AnimationPlayer[] selectedAniArray = null;
        internal AnimationPlayer[] normalAniArray = null;
        internal AnimationPlayer[] focusedAniArray = null;
        internal AnimationPlayer[] asteriskShowAniArray = null;
        internal AnimationPlayer[] asteriskHideAniArray = null;
        /// <summary>
        /// vconf key polled by CheckNumberPadState and watched by NumberPadStateVConfCB; an integer
        /// value of 1 means the number pad is shown.
        /// </summary>
        private const string numberPadKeyValue = "memory/function-osd/number_pad_show";
        /// <summary>
        /// Backing delegates for the three public events, whose accessors only add and remove
        /// handlers here.
        /// </summary>
        internal EventHandler<PinInputEventArgs> pinInputHandler;
        internal EventHandler<PinInputCompletedEventArgs> pinInputCompletedHandler;
        internal EventHandler<FocusChangedEventArgs> focusChangedHandler;
        /// <summary>
        /// Current font attributes for each text line. Initialize sets them from R_BLACKTEXT_BODY1,
        /// ApplyPin1TextAttrs and ApplyPin2TextAttrs recompute them, and the public TextProperty
        /// setters can replace them.
        /// </summary>
        internal TextAttributes pin1LineProperty;
        internal TextAttributes pin2LineProperty;
        internal int numberOfRow;
        internal int numberOfPinsPerRow;
        /// <summary>
        /// Pin boxes in input order: boxes 0 to 3 live in pin1LineView and box 4 onward in
        /// pin2LineView. Its length is the pin count used throughout.
        /// </summary>
        internal ImageView[] pinBgImageArray;
        /// <summary>
        /// One asterisk per box, added as a child of the matching background so that scaling the
        /// box also scales its asterisk. The asterisk itself is shown or hidden by setting its own
        /// scale to 1 or 0.
        /// </summary>
        internal ImageView[] pinAsteriskImageArray;
        internal TextLabel pin1LineLabel;
        internal TextLabel pin2LineLabel;
        /// <summary>
        /// Set by an Up key press just before focus is requested, so the following OnFocusGained
        /// skips starting the number pad timer. OnFocusGained clears it again.
        /// </summary>
        private bool isPinGainedFocusFromUpPress;
        /// <summary>
        /// Timer with a 200 ms interval, started on focus gain. Its tick opens the number pad
        /// unless focus is lost first.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Launch mode value sent when the number pad is opened by the XF86More key.
        /// </summary>
        private const string MOREKEY = "more_key";

        /// <summary>
        /// Constructs a new PinField object from PinField style.
        /// </summary>
        /// <param name="style">The style name of the PinField.</param>
        /// <param name="numberOfPinsPerRow">How many pins per row. When NumberOfRow shows in two rows, NumberOfPinsPerRow must be equal between firstRow and secondRow.</param>
        /// <exception cref="ArgumentException">Thrown when PinField of the <paramref name="style"/> is not supported.</exception>
        public PinField(string style, int numberOfPinsPerRow = 4) : base(style, null)
        {
            // The style picks the row count. Both supported styles pass four pins per row to
            // Initialize, so one row yields 4 pins and two rows yield 8.
            TNLog.D("style = " + style + ", numberOfPinsPerRow = " + numberOfPinsPerRow);
            // Creates an empty stored set if none exists yet, because UpdateAttributes merges into
            // this object without checking it for null.
            if (attributes == null)
            {
                attributes = new Attributes();
            }
            switch (style)
            {
                case "C_PINFIELD1Line_White":
                    Initialize(1, 4);
                    break;
                case "C_PINFIELD2Line_White":
                    Initialize(2, 4);
                    break;
                default:
                    // Any other style name ends construction with ArgumentException.
                    throw new ArgumentException(style + "is not supported.");
            }
        }

        /// <summary>
        /// Called when the PinField is focus changed
        /// </summary>
        public event EventHandler<FocusChangedEventArgs> FocusChangedEvent
        {
            add
            {
                // Handlers are kept in the internal delegate that SendFocusChangeEvent invokes.
                focusChangedHandler += value;
            }
            remove
            {
                focusChangedHandler -= value;
            }
        }

        /// <summary>
        /// Called when the pin is inputted.
        /// </summary>
        public event EventHandler<PinInputEventArgs> PinInputEvent
        {
            add
            {
                // Stored in pinInputHandler, which OnPinInputEvent invokes once per digit stored
                // while focused.
                pinInputHandler += value;
            }
            remove
            {
                pinInputHandler -= value;
            }
        }

        /// <summary>
        /// Called when entire pins are inputted.
        /// </summary>
        public event EventHandler<PinInputCompletedEventArgs> PinInputCompletedEvent
        {
            add
            {
                // Stored in pinInputCompletedHandler, which is invoked only after a digit lands in
                // the last box.
                pinInputCompletedHandler += value;
            }
            remove
            {
                pinInputCompletedHandler -= value;
            }
        }

        /// <summary>
        /// To get the contents of the inputtedPins array that contains entered PIN numbers
        /// </summary>
        /// <returns>inputtedPins</returns>
        public int[] GetInputtedPins()
        {
            // Returns the live array. Later input and ResetPins change what the caller holds, and
            // writing into it changes the control's own record of entered digits.
            return inputtedPins;
        }

        /// <summary>
        /// Reset pins and its status
        /// </summary>
        public void ResetPins()
        {
            TNLog.D("reset pins");
            // Returns input to box 0 and re-enables the key input that a completed entry blocked.
            previousFocusedIndex = 0;
            focusedPinIndex = 0;
            isEventBlock = false;

            if (inputtedPins != null)
            {
                int _pinCount = inputtedPins.Length;
                for (int i = 0; i < _pinCount; i++)
                {
                    // Marks every slot empty in place, so arrays returned earlier by
                    // GetInputtedPins or carried by completion events also read -1.
                    inputtedPins[i] = -1;
                }
            }

            // Restyles the boxes for index 0: box 0 gets the Selected or Focused look and the
            // others Normal. Every asterisk is hidden because no box lies below index 0. Each step
            // returns early if its attributes were never set.
            ApplyPinBgImageAttrs();
            ApplyPinAsteriskImageAttrs();

            // Scales are set directly rather than animated. Box 0 gets 1.1 while the pad is shown
            // and 1.15 otherwise, matching the selected and focused targets from UpdateAttributes;
            // all other boxes return to 1.0. pinBgImageArray must still exist, so this cannot run
            // after Dispose.
            bool isNumberPadShow = CheckNumberPadState();
            int _count = pinBgImageArray.Length;
            for (int i = 0; i < _count; i++)
            {
                if (i == 0)
                {
                    if (isNumberPadShow)
                    {
                        pinBgImageArray[i].ScaleX = 1.1f;
                        pinBgImageArray[i].ScaleY = 1.1f;
                    }
                    else
                    {
                        pinBgImageArray[i].ScaleX = 1.15f;
                        pinBgImageArray[i].ScaleY = 1.15f;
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
        /// Get or set entered text on Pin1Line
        /// </summary>
        public string Pin1LineText
        {
            set
            {
                if (pin1LineLabel != null)
                {
                    // Setting text changes the label's height, so the layout is recomputed right
                    // after; when the line has no label, only the relayout runs.
                    pin1LineLabel.Text = value;
                }
                UpdateComponentsPosition();
            }
        }

        /// <summary>
        /// Get or set entered text on Pin2Line
        /// </summary>
        public string Pin2LineText
        {
            set
            {
                if (pin2LineLabel != null)
                {
                    pin2LineLabel.Text = value;
                }
                UpdateComponentsPosition();
            }
        }

        /// <summary>
        /// Get or set text property on Pin1Line
        /// </summary>
        public TextAttributes Pin1LineTextProperty
        {
            get
            {
                return pin1LineProperty;
            }
            set
            {
                // Stores the attributes and applies them to the line's label at once. Once
                // Pin1LineTextAttrs has been set, ApplyPin1TextAttrs replaces this value on every
                // later OnUpdate.
                pin1LineProperty = value;
                ApplyAttributes(pin1LineLabel, pin1LineProperty);
            }
        }

        /// <summary>
        /// Get or set text property on Pin2Line
        /// </summary>
        public TextAttributes Pin2LineTextProperty
        {
            get
            {
                return pin2LineProperty;
            }
            set
            {
                pin2LineProperty = value;
                ApplyAttributes(pin2LineLabel, pin2LineProperty);
            }
        }

        /// <summary>
        /// This callback is called when control is focused.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public override void OnFocusGained()
        {
            TNLog.I("on focus gained, isPinGainedFocusFromUpPress = " + isPinGainedFocusFromUpPress);
            // Only the box at focusedPinIndex is restyled, to the Focused look with its focused
            // animation, and a FocusChangedEvent follows.
            UpdateFocusedPinBetweenNormalAndFocused(true);
            SendFocusChangeEvent();

            // Focus reached by pressing Up does not open the number pad. Any other focus gain
            // starts the 200 ms timer, whose tick opens it.
            if (isPinGainedFocusFromUpPress == false)
            {
                if (timer != null)
                {
                    timer.Start();
                }
            }
            isPinGainedFocusFromUpPress = false;

            // Grabs XF86More at topmost position while focused so that OnKeyEventFromWindow
            // receives it; OnFocusLost and Dispose release the grab.
            TVWindow.GrabKey(Window.Instance, "XF86More", TVKeyGrabModes.TopmostPositionGrab);
        }

        /// <summary>
        /// This callback is called when control focus is lost.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public override void OnFocusLost()
        {
            TNLog.I("on focus lost");
            // Returns the focused box to the Normal look. Stopping the timer keeps a pad launch
            // from firing when focus passes through in under 200 ms.
            UpdateFocusedPinBetweenNormalAndFocused(false);
            if (timer != null)
            {
                timer.Stop();
            }

            TVWindow.UnGrabKey(Window.Instance, "XF86More", TVKeyGrabModes.TopmostPositionGrab);
        }

        /// <summary>
        /// This callback function is invoked when Update() is called for the control.
        /// </summary>
        /// <remarks>
        /// <param name="attrs">The Control's Attributes which need to be applied.</param>
        /// </remarks>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            // Only a PinField.Attributes set is applied, and other Control.Attributes types are
            // ignored here. Merging comes first because every Apply step reads the stored set.
            Attributes attribs = attrs as Attributes;
            if (attribs != null)
            {
                UpdateAttributes(attribs);
                ApplyComponents();
            }
        }

        /// <summary>
        /// Releases any unmanaged resources used by this PinField.
        /// And you can override it to add your own additional disposing operation.
        /// Dispose() is the implementation of IDisposable interface. Developer can call this function through IDisposable interface or this class.
        /// Most of the class has standard pattern when dispose is defined.
        /// DisposingTypes.Both means disposing from the code. DisposingTypes.Destructor means disposing from Destructor.
        /// To be detail about C# Disposable Pattern see below site.
        /// reference site link : https://msdn.microsoft.com/en-us/library/b1yfkh5e(v=vs.100).aspx
        /// </summary>
        /// <remarks>
        /// <param name="type">DisposeTypes that how to dispose this instance.</param>
        /// </remarks>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            // Views, players, timer and subscriptions are torn down only on explicit disposal; the
            // destructor path goes straight to the base.
            if (type == DisposeTypes.Explicit)
            {
                // Closes the number pad and releases the XF86More grab, both of which this control
                // may have opened while focused.
                HideNumberPad();
                TVWindow.UnGrabKey(Window.Instance, "XF86More", TVKeyGrabModes.TopmostPositionGrab);
                // The window, timer, own key event and vconf callbacks are all detached in this
                // block, so none of them runs against the views and players disposed here.
                Window.Instance.KeyEvent -= OnKeyEventFromWindow;
                if (timer != null)
                {
                    // Detaches the tick handler, then stops, disposes and nulls the timer; the
                    // null checks in OnFocusGained, OnFocusLost and OnTimerTick rely on this.
                    timer.Tick -= OnTimerTick;
                    timer.Stop();
                    timer.Dispose();
                    timer = null;
                }
                // Players and pin images go first, then DisposeOthers disposes the labels, row
                // views and container.
                DisposeArray();
                DisposeOthers();
                KeyEvent -= OnKeyEvent;
                Tizen.TV.System.Vconf.IgnoreKeyChanged(numberPadKeyValue, NumberPadStateVConfCB);
            }

            base.Dispose(type);
        }

        private void DisposeArray()
        {
            // All animation players are disposed before the images they animate.
            DisposeArray1();
            DisposeArray2();
        }

        private void DisposeArray1()
        {
            if (normalAniArray != null)
            {
                int _normalAniCount = normalAniArray.Length;
                for (int i = 0; i < _normalAniCount; i++)
                {
                    if (normalAniArray[i] != null)
                    {
                        // Cancels any running scale animation before disposing the player, then
                        // clears the slot so that later null checks skip it.
                        normalAniArray[i].Stop(AnimationPlayer.EndActions.Cancel);
                        normalAniArray[i].Dispose();
                        normalAniArray[i] = null;
                    }
                }
                normalAniArray = null;
            }
            if (focusedAniArray != null)
            {
                int _focusedAniCount = focusedAniArray.Length;
                for (int i = 0; i < _focusedAniCount; i++)
                {
                    if (focusedAniArray[i] != null)
                    {
                        focusedAniArray[i].Stop(AnimationPlayer.EndActions.Cancel);
                        focusedAniArray[i].Dispose();
                        focusedAniArray[i] = null;
                    }
                }
                focusedAniArray = null;
            }
            if (selectedAniArray != null)
            {
                int _selectedAniCount = selectedAniArray.Length;
                for (int i = 0; i < _selectedAniCount; i++)
                {
                    if (selectedAniArray[i] != null)
                    {
                        selectedAniArray[i].Stop(AnimationPlayer.EndActions.Cancel);
                        selectedAniArray[i].Dispose();
                        selectedAniArray[i] = null;
                    }
                }
                selectedAniArray = null;
            }
        }

        private void DisposeArray2()
        {
            if (asteriskShowAniArray != null)
            {
                int _asteriskShowAniCount = asteriskShowAniArray.Length;
                for (int i = 0; i < _asteriskShowAniCount; i++)
                {
                    if (asteriskShowAniArray[i] != null)
                    {
                        asteriskShowAniArray[i].Stop(AnimationPlayer.EndActions.Cancel);
                        asteriskShowAniArray[i].Dispose();
                        asteriskShowAniArray[i] = null;
                    }
                }
                asteriskShowAniArray = null;
            }
            if (asteriskHideAniArray != null)
            {
                int _asteriskHideAniCount = asteriskHideAniArray.Length;
                for (int i = 0; i < _asteriskHideAniCount; i++)
                {
                    if (asteriskHideAniArray[i] != null)
                    {
                        asteriskHideAniArray[i].Stop(AnimationPlayer.EndActions.Cancel);
                        asteriskHideAniArray[i].Dispose();
                        asteriskHideAniArray[i] = null;
                    }
                }
                asteriskHideAniArray = null;
            }
            if (pinAsteriskImageArray != null)
            {
                int _pinAsteriskImageCount = pinAsteriskImageArray.Length;
                for (int i = 0; i < _pinAsteriskImageCount; i++)
                {
                    if (pinAsteriskImageArray[i] != null)
                    {
                        // Asterisks are removed from their background boxes here, so this must run
                        // while pinBgImageArray is still populated; that is why the backgrounds
                        // are handled after.
                        pinBgImageArray[i].Remove(pinAsteriskImageArray[i]);
                        pinAsteriskImageArray[i].Dispose();
                        pinAsteriskImageArray[i] = null;
                    }
                }
                pinAsteriskImageArray = null;
            }
            if (pinBgImageArray != null)
            {
                int _pinBgImageCount = pinBgImageArray.Length;
                for (int i = 0; i < _pinBgImageCount; i++)
                {
                    // Each box is disposed and its slot cleared, then the array is nulled so that
                    // guards such as UpdateComponentsPosition and NumberPadStateVConfCB return
                    // early.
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

        private void DisposeOthers()
        {
            if (pin1LineLabel != null)
            {
                pin1LineView.Remove(pin1LineLabel);
                pin1LineLabel.Dispose();
                pin1LineLabel = null;
            }
            if (pin1LineView != null)
            {
                containerView.Remove(pin1LineView);
                pin1LineView.Dispose();
                pin1LineView = null;
            }
            if (pin2LineLabel != null)
            {
                pin2LineView.Remove(pin2LineLabel);
                pin2LineLabel.Dispose();
                pin2LineLabel = null;
            }
            if (pin2LineView != null)
            {
                containerView.Remove(pin2LineView);
                pin2LineView.Dispose();
                pin2LineView = null;
            }
            // The container goes last, after every label and row view placed in it has been
            // disposed.
            if (containerView != null)
            {
                this.Remove(containerView);
                containerView.Dispose();
                containerView = null;
            }
        }

        private void ShowNumberPad(string keyName = "")
        {
            try
            {
                // Builds a launch request for org.tizen.function-osd with type NUM_PIN and tts
                // skip. Because ExtraData is used through ?., nothing is added if it is null.
                Tizen.Applications.AppControl data = new Tizen.Applications.AppControl()
                {
                    ApplicationId = "org.tizen.function-osd",
                };
                data.ExtraData?.Add("type", "NUM_PIN");
                data.ExtraData?.Add("tts", "skip");
                // Only the XF86More path passes MOREKEY, which adds launch_mode. Return and the
                // timer pass no key name and send no launch_mode.
                if (keyName == MOREKEY)
                {
                    TNLog.I("keyName = more_key");
                    data.ExtraData?.Add("launch_mode", keyName);
                }

                Tizen.Applications.AppControl.SendLaunchRequest(data);
                TNLog.I("show number pad");
            }
            catch (Tizen.Applications.Exceptions.LaunchRejectedException e)
            {
                // A rejected launch is only logged, so key handling and disposal carry on; other
                // exception types are not caught here.
                TNLog.E("Applications.Exceptions.LaunchRejectedException = " + e);
            }
        }

        private void HideNumberPad()
        {
            try
            {
                Tizen.Applications.AppControl data = new Tizen.Applications.AppControl()
                {
                    ApplicationId = "org.tizen.function-osd",
                };
                // The same target application gets a cmd of hide instead of a type.
                data.ExtraData?.Add("cmd", "hide");
                Tizen.Applications.AppControl.SendLaunchRequest(data);
                TNLog.I("hide number pad");
            }
            catch (Tizen.Applications.Exceptions.LaunchRejectedException e)
            {
                TNLog.E("Applications.Exceptions.LaunchRejectedException = " + e);
            }
        }

        private void Initialize(int numberOfRow, int numberOfPinsPerRow)
        {
            TNLog.D("initial components, numberOfRow = " + numberOfRow + ", numberOfPinsPerRow = " + numberOfPinsPerRow);
            this.numberOfRow = numberOfRow;
            // A pins-per-row value of zero or less falls back to 4.
            if (numberOfPinsPerRow <= 0)
            {
                numberOfPinsPerRow = 4;
            }
            this.numberOfPinsPerRow = numberOfPinsPerRow;
            previousFocusedIndex = 0;
            focusedPinIndex = 0;
            // Focusable lets the focus manager move focus here, which is what triggers
            // OnFocusGained and OnFocusLost.
            Focusable = true;
            isEventBlock = false;
            Name = "PinField";
            isPinGainedFocusFromUpPress = false;

            // The 200 ms timer is started only from OnFocusGained, and its tick handler stops it
            // again.
            timer = new Timer(200);
            timer.Tick += OnTimerTick;

            // The container and this control share the 842 width, and the container is centered on
            // the control. UpdateComponentsPosition sets the container's height later.
            containerView = new View()
            {
                SizeWidth = 842,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center,
            };
            SizeWidth = 842;
            Add(containerView);
            containerView.RaiseToTop();

            // Each text line gets a multi-line, centered label and an 842 x 120 row view for its
            // pins. Both start at the container's top center, and UpdateComponentsPosition stacks
            // them vertically.
            if (numberOfRow == 1)
            {
                pin1LineLabel = new TextLabel()
                {
                    Position = new Position(0, 0, 0),
                    SizeWidth = 842,
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.TopCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    MultiLine = true,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    MatchSystemLanguageDirection = true,
                };
                containerView.Add(pin1LineLabel);
                pin1LineView = new View()
                {
                    PositionUsesPivotPoint = true,
                    Size2D = new Size2D(842, 120),
                    ParentOrigin = ParentOrigin.TopCenter,
                    PivotPoint = PivotPoint.TopCenter,
                };
                containerView.Add(pin1LineView);
                pin1LineView.RaiseToTop();
            }
            else if (numberOfRow == 2)
            {
                pin1LineLabel = new TextLabel()
                {
                    Position = new Position(0, 0, 0),
                    SizeWidth = 842,
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.TopCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    MultiLine = true,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    MatchSystemLanguageDirection = true,
                };
                containerView.Add(pin1LineLabel);
                pin1LineView = new View()
                {
                    PositionUsesPivotPoint = true,
                    Size2D = new Size2D(842, 120),
                    ParentOrigin = ParentOrigin.TopCenter,
                    PivotPoint = PivotPoint.TopCenter,
                };
                containerView.Add(pin1LineView);
                pin1LineView.RaiseToTop();

                pin2LineLabel = new TextLabel()
                {
                    Position = new Position(0, 0, 0),
                    SizeWidth = 842,
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.TopCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    MultiLine = true,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    MatchSystemLanguageDirection = true,
                };
                containerView.Add(pin2LineLabel);
                pin2LineView = new View()
                {
                    PositionUsesPivotPoint = true,
                    Size2D = new Size2D(842, 120),
                    ParentOrigin = ParentOrigin.TopCenter,
                    PivotPoint = PivotPoint.TopCenter,
                };
                containerView.Add(pin2LineView);
                pin2LineView.RaiseToTop();
            }

            // Example: the two-row style gives 2 x 4 = 8, so every per-pin array has 8 slots and
            // every pin starts empty at -1.
            int _count = this.numberOfRow * this.numberOfPinsPerRow;
            inputtedPins = new int[_count];
            pinBgImageArray = new ImageView[_count];
            pinAsteriskImageArray = new ImageView[_count];
            normalAniArray = new AnimationPlayer[_count];
            focusedAniArray = new AnimationPlayer[_count];
            selectedAniArray = new AnimationPlayer[_count];
            asteriskShowAniArray = new AnimationPlayer[_count];
            asteriskHideAniArray = new AnimationPlayer[_count];

            for (int i = 0; i < _count; i++)
            {
                inputtedPins[i] = -1;
                pinBgImageArray[i] = new ImageView()
                {
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.Center,
                    PivotPoint = PivotPoint.Center,
                };
                // Boxes 0 to 3 go to the first row view and the rest to the second, so the second
                // row view must exist whenever the count is above 4.
                if (i < 4)
                {
                    pin1LineView.Add(pinBgImageArray[i]);
                }
                else
                {
                    pin2LineView.Add(pinBgImageArray[i]);
                }
                pinBgImageArray[i].RaiseToTop();

                pinAsteriskImageArray[i] = new ImageView()
                {
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.Center,
                    PivotPoint = PivotPoint.Center,
                };
                // The asterisk is a centered child of its box, so it follows the box's position
                // and scale.
                pinBgImageArray[i].Add(pinAsteriskImageArray[i]);
                pinAsteriskImageArray[i].RaiseToTop();

                // Players are created without durations or targets; ApplyAnimationAttrs sets those
                // on the first OnUpdate.
                normalAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
                focusedAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
                selectedAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
                asteriskShowAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
                asteriskHideAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
            }

            // The initial text attributes follow the system enlarge and high-contrast settings.
            // ApplyPin1TextAttrs and ApplyPin2TextAttrs later use the values in Attributes
            // instead.
            bool isEnlarge = SystemProperty.Instance.Enlarge;
            bool isHighContrast = SystemProperty.Instance.HighContrast;
            pin1LineProperty = FontStyle.GetAttribute("R_BLACKTEXT_BODY1", "Normal", isEnlarge, EnlargeType.TextOnly, isHighContrast);
            pin2LineProperty = FontStyle.GetAttribute("R_BLACKTEXT_BODY1", "Normal", isEnlarge, EnlargeType.TextOnly, isHighContrast);

            // All three subscriptions are undone in Dispose.
            Window.Instance.KeyEvent += OnKeyEventFromWindow;
            KeyEvent += OnKeyEvent;
            Tizen.TV.System.Vconf.NotifyKeyChanged(numberPadKeyValue, NumberPadStateVConfCB, IntPtr.Zero);
        }

        private void UpdateAttributes(Attributes attrs)
        {
            TNLog.D("update Attributes");
            // Only non-null members of attrs overwrite the stored set, so an update can change one
            // setting and keep the rest. Arrays are shallow-copied as in the copy constructor.
            if (attrs == null)
            {
                return;
            }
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
            if (attrs.Pin1LineTextAttrs != null)
            {
                attributes.Pin1LineTextAttrs = attrs.Pin1LineTextAttrs.Clone() as TextAttributes;
            }
            if (attrs.Pin2LineTextAttrs != null)
            {
                attributes.Pin2LineTextAttrs = attrs.Pin2LineTextAttrs.Clone() as TextAttributes;
            }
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

            // The animation set is rebuilt from fixed values on each update, independent of attrs.
            // Every state lasts DURATION_20FRAME, with scale targets of 1.0 for normal, 1.15 for
            // focused, 1.1 for selected, 1.0 for a shown asterisk and 0.0 for a hidden one.
            attributes.AnimationAttrs = new AnimationAttributes()
            {
                NormalAniDuration = (uint)Constants.DURATION_20FRAME,
                NormalAniScaleRatio = 1.0f,
                FocusedAniDuration = (uint)Constants.DURATION_20FRAME,
                FocusedAniScaleRatio = 1.15f,
                SelectedAniDuration = (uint)Constants.DURATION_20FRAME,
                SelectedAniScaleRatio = 1.1f,
                ShowAsteriskAniDuration = (uint)Constants.DURATION_20FRAME,
                ShowAsteriskAniScaleRatio = 1.0f,
                HideAsteriskAniDuration = (uint)Constants.DURATION_20FRAME,
                HideAsteriskAniScaleRatio = 0.0f
            };
        }

        private void ApplyComponents()
        {
            TNLog.D("apply components");
            // Order matters here. The text attributes set the label fonts before
            // ApplyPinPositionAttrs runs UpdateComponentsPosition, which measures label heights.
            // Pin images and animations follow.
            ApplyContainerViewAttrs();
            ApplyPin1TextAttrs();
            ApplyPin2TextAttrs();
            ApplyPinPositionAttrs();
            ApplyPinBgImageAttrs();
            ApplyPinAsteriskImageAttrs();
            ApplyAnimationAttrs();
        }

        private void ApplyAnimationAttrs()
        {
            // UpdateAttributes sets AnimationAttrs on each update, so after any OnUpdate this
            // guard passes.
            if (attributes.AnimationAttrs == null)
            {
                return;
            }

            TNLog.D("apply animation");
            // All five players of every pin get a duration and a target scale. AnimateTo only
            // registers the target; the later Play calls run it. The z scale target is 0.
            int _count = pinBgImageArray.Length;
            for (int i = 0; i < _count; i++)
            {
                if (attributes.AnimationAttrs.NormalAniDuration != null)
                {
                    int duration = (int)attributes.AnimationAttrs.NormalAniDuration.Value;
                    normalAniArray[i].Duration = duration;
                }
                if (attributes.AnimationAttrs.NormalAniScaleRatio != null)
                {
                    float scaleRatio = attributes.AnimationAttrs.NormalAniScaleRatio.Value;
                    // Each background state uses its own curve: Out for normal, Elastic for
                    // focused and Basic for selected.
                    normalAniArray[i].AnimateTo(pinBgImageArray[i], "Scale", new Vector3(scaleRatio, scaleRatio, 0.0f), AnimationCurve.Out);
                }

                if (attributes.AnimationAttrs.FocusedAniDuration != null)
                {
                    int duration = (int)attributes.AnimationAttrs.FocusedAniDuration.Value;
                    focusedAniArray[i].Duration = duration;
                }
                if (attributes.AnimationAttrs.FocusedAniScaleRatio != null)
                {
                    float scaleRatio = attributes.AnimationAttrs.FocusedAniScaleRatio.Value;
                    focusedAniArray[i].AnimateTo(pinBgImageArray[i], "Scale", new Vector3(scaleRatio, scaleRatio, 0.0f), AnimationCurve.Elastic);
                }

                if (attributes.AnimationAttrs.SelectedAniDuration != null)
                {
                    int duration = (int)attributes.AnimationAttrs.SelectedAniDuration.Value;
                    selectedAniArray[i].Duration = duration;
                }
                if (attributes.AnimationAttrs.SelectedAniScaleRatio != null)
                {
                    float scaleRatio = attributes.AnimationAttrs.SelectedAniScaleRatio.Value;
                    selectedAniArray[i].AnimateTo(pinBgImageArray[i], "Scale", new Vector3(scaleRatio, scaleRatio, 0.0f), AnimationCurve.Basic);
                }

                if (attributes.AnimationAttrs.ShowAsteriskAniDuration != null)
                {
                    int duration = (int)attributes.AnimationAttrs.ShowAsteriskAniDuration.Value;
                    asteriskShowAniArray[i].Duration = duration;
                }
                if (attributes.AnimationAttrs.ShowAsteriskAniScaleRatio != null)
                {
                    float scaleRatio = attributes.AnimationAttrs.ShowAsteriskAniScaleRatio.Value;
                    // Asterisk players animate the asterisk image, not the box. Showing goes to
                    // the show scale, 1.0 by default, and hiding to the hide scale, 0.0.
                    asteriskShowAniArray[i].AnimateTo(pinAsteriskImageArray[i], "Scale", new Vector3(scaleRatio, scaleRatio, 0.0f), AnimationCurve.Basic);
                }

                if (attributes.AnimationAttrs.HideAsteriskAniDuration != null)
                {
                    int duration = (int)attributes.AnimationAttrs.HideAsteriskAniDuration.Value;
                    asteriskHideAniArray[i].Duration = duration;
                }
                if (attributes.AnimationAttrs.HideAsteriskAniScaleRatio != null)
                {
                    float scaleRatio = attributes.AnimationAttrs.HideAsteriskAniScaleRatio.Value;
                    asteriskHideAniArray[i].AnimateTo(pinAsteriskImageArray[i], "Scale", new Vector3(scaleRatio, scaleRatio, 0.0f), AnimationCurve.Basic);
                }
            }
        }

        private void ApplyContainerViewAttrs()
        {
            if (attributes.containViewAttrs == null)
            {
                return;
            }
            TNLog.D("apply containerView");
            // Size is truncated to whole pixels, so 842.7 x 300.2 becomes 842 x 300, and
            // UpdateComponentsPosition may replace the height afterwards. Only the Y of Position
            // is applied; X is left to the centered parent origin.
            if (attributes.containViewAttrs.Size != null)
            {
                int sizeW = (int)attributes.containViewAttrs.Size.Width;
                int sizeH = (int)attributes.containViewAttrs.Size.Height;
                containerView.Size2D = new Size2D(sizeW, sizeH);
            }

            if (attributes.containViewAttrs.Position != null)
            {
                float posX = attributes.containViewAttrs.Position.X;
                float posY = attributes.containViewAttrs.Position.Y;
                containerView.PositionY = posY;
            }
        }

        private void ApplyPinBgImageAttrs()
        {
            if ((attributes.PinBgImageAttrs == null) || (pinBgImageArray == null))
            {
                return;
            }
            // The box at focusedPinIndex takes the Selected look while the number pad is shown and
            // the Focused look otherwise; every other box is Normal. Only images and sizes change
            // here, not scale.
            bool isNumberPadShow = CheckNumberPadState();
            int _count = pinBgImageArray.Length;
            TNLog.D("apply pinBgImage, count = " + _count);
            for (int i = 0; i < _count; i++)
            {
                if (i == focusedPinIndex)
                {
                    if (isNumberPadShow)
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

        private void ApplyPinAsteriskImageAttrs()
        {
            if (attributes.PinAsteriskImageAttrs == null)
            {
                return;
            }

            int _count = pinAsteriskImageArray.Length;
            TNLog.D("apply pinAsterishImage, count = " + _count);
            for (int i = 0; i < _count; i++)
            {
                // Example with 4 pins: focusedPinIndex 2 shows asterisks 0 and 1 and hides 2 and
                // 3, while focusedPinIndex 3, the last box, shows all four.
                if (focusedPinIndex == _count - 1)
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

        private void ApplyPinPositionAttrs()
        {
            if (attributes.PinPosition == null)
            {
                return;
            }
            // PinPosition needs at least one entry per pin, since it is indexed up to the pin
            // count; a null entry leaves that box where it is.
            int _count = pinBgImageArray.Length;
            TNLog.D("count = " + _count);
            for (int i = 0; i < _count; i++)
            {
                if (attributes.PinPosition[i] != null)
                {
                    float posX = attributes.PinPosition[i].X;
                    float posY = attributes.PinPosition[i].Y;
                    pinBgImageArray[i].Position = new Position(posX, posY, 0);
                }
            }
            // The relayout resets every box's PositionY to 0 within its row view, so for 4 or 8
            // pins only the X of PinPosition stays in effect.
            UpdateComponentsPosition();
        }

        private void ApplyPin1TextAttrs()
        {
            if ((attributes.Pin1LineTextAttrs == null) || (pin1LineLabel == null))
            {
                return;
            }
            if (attributes.Pin1LineTextAttrs.Size != null)
            {
                float sizeW = attributes.Pin1LineTextAttrs.Size.Width;
            }

            // Unlike the second line, the first label takes its X and Y from
            // Pin1LineTextAttrs.Position, and UpdateComponentsPosition does not move it
            // afterwards.
            if (attributes.Pin1LineTextAttrs.Position != null)
            {
                float posX = attributes.Pin1LineTextAttrs.Position.X;
                float posY = attributes.Pin1LineTextAttrs.Position.Y;
                pin1LineLabel.Position = new Position(posX, posY, 0);
            }
            // Pin1LineTextAttrs only gates this step and supplies the position here and the width
            // for layout. The font comes from textStyle, enlargeState and highContrastState, with
            // unset flags treated as false.
            bool isEnlarge = false;
            if (attributes.enlargeState != null)
            {
                isEnlarge = attributes.enlargeState.Value;
            }

            bool isHighContrast = false;
            if (attributes.highContrastState != null)
            {
                isHighContrast = attributes.highContrastState.Value;
            }

            string stylename = string.Empty;
            if (attributes.textStyle != null)
            {
                stylename = attributes.textStyle;
            }
            TNLog.I("style = " + stylename + ", enlargeState = " + isEnlarge + ", highContrastState = " + isHighContrast);
            pin1LineProperty = FontStyle.GetAttribute(stylename, "Normal", isEnlarge, EnlargeType.TextOnly, isHighContrast);
            ApplyAttributes(pin1LineLabel, pin1LineProperty);
        }

        private void ApplyPin2TextAttrs()
        {
            if ((attributes.Pin2LineTextAttrs == null) || (pin2LineLabel == null))
            {
                return;
            }

            // Same font lookup as the first line. The second label's position is set only by
            // UpdateComponentsPositionFor2Line, and this step is skipped on the one-row style,
            // where the label is null.
            bool isEnlarge = false;
            if (attributes.enlargeState != null)
            {
                isEnlarge = attributes.enlargeState.Value;
            }

            bool isHighContrast = false;
            if (attributes.highContrastState != null)
            {
                isHighContrast = attributes.highContrastState.Value;
            }

            string stylename = string.Empty;
            if (attributes.textStyle != null)
            {
                stylename = attributes.textStyle;
            }
            TNLog.I("style = " + stylename + ", enlargeState = " + isEnlarge + ", highContrastState = " + isHighContrast);

            pin2LineProperty = FontStyle.GetAttribute(stylename, "Normal", isEnlarge, EnlargeType.TextOnly, isHighContrast);
            ApplyAttributes(pin2LineLabel, pin2LineProperty);
        }

        private void UpdatePinByBackSpaceKeyInput()
        {
            TNLog.D("update pins, focusedPinIndex = " + focusedPinIndex);
            // Remembering the old index lets UpdatePinComponentStateByKeyInput see a backward move
            // and hide the asterisk at the new index. At box 0 the index stays 0, so both indices
            // match and no asterisk changes.
            previousFocusedIndex = focusedPinIndex;
            if (focusedPinIndex > 0)
            {
                focusedPinIndex--;
            }

            UpdatePinComponentStateByKeyInput();
            SendFocusChangeEvent();
        }

        private void UpdatePinByNumberKeyInput()
        {
            if (attributes == null)
            {
                return;
            }

            TNLog.I("update pins, focusedPinIndex = " + focusedPinIndex);
            previousFocusedIndex = focusedPinIndex;
            // The event reports the digit just stored and the index it went into, captured before
            // the index moves. Example: typing 5 into box 0 reports PinIndex 0 and PinNumber 5,
            // then focus moves to box 1.
            PinInputEventArgs e = new PinInputEventArgs()
            {
                NumberOfPins = pinBgImageArray.Length,
                NumberOfPinsPerRow = numberOfPinsPerRow,
                PinIndex = focusedPinIndex,
                PinNumber = inputtedPins[focusedPinIndex],
            };
            PinInputCompletedEventArgs pinInputCompletedEventArgs = null;

            int _count = pinBgImageArray.Length;
            // Below the last box the index simply advances; at the last box it stays where it is.
            if (focusedPinIndex < _count - 1)
            {
                focusedPinIndex++;
            }
            else if (focusedPinIndex == _count - 1)
            {
                // Filling the last box completes the entry. Focus stays on that box, further key
                // downs are blocked until ResetPins, and the completion arguments are built.
                isEventBlock = true;
                pinInputCompletedEventArgs = new PinInputCompletedEventArgs();

                // Completion arguments are filled only for 4 or 8 pins. One row leaves
                // AreInputtedPinsCorrect null. Two rows compare the first four digits with the
                // last four, so 1234 and 1234 give true while 1234 and 1243 give false.
                if (_count == 4)
                {
                    pinInputCompletedEventArgs.numberOfRows = 1;
                    pinInputCompletedEventArgs.numberOftotalPins = _count;
                    pinInputCompletedEventArgs.inputtedPins = GetInputtedPins();
                    pinInputCompletedEventArgs.AreInputtedPinsCorrect = null;
                }
                else if (_count == 8)
                {
                    int[] firstPins = new int[4];
                    for (int i = 0; i < 4; i++)
                    {
                        firstPins[i] = inputtedPins[i];
                        TNLog.D("i = " + i + ", firstPins copied");
                    }
                    int[] secondPins = new int[4];
                    for (int i = 0; i < 4; i++)
                    {
                        secondPins[i] = inputtedPins[4 + i];
                        TNLog.D("i = " + i + ", secondPins copied");
                    }
                    pinInputCompletedEventArgs.numberOfRows = 2;
                    pinInputCompletedEventArgs.numberOftotalPins = _count;
                    pinInputCompletedEventArgs.inputtedPins = GetInputtedPins();
                    if (IsSequenceEqual(firstPins, secondPins))
                    {
                        pinInputCompletedEventArgs.AreInputtedPinsCorrect = true;
                    }
                    else
                    {
                        pinInputCompletedEventArgs.AreInputtedPinsCorrect = false;
                    }
                }
            }

            // The visual state and the focus-change event come first, then the input event, then
            // the completion event if the last box was filled.
            UpdatePinComponentStateByKeyInput();
            SendFocusChangeEvent();
            OnPinInputEvent(this, e);
            if (pinInputCompletedEventArgs != null)
            {
                OnPinInputCompletedEvent(this, pinInputCompletedEventArgs);
            }
        }

        private void UpdatePinComponentStateByKeyInput()
        {
            bool isNumberPadShow = CheckNumberPadState();
            int _count = pinBgImageArray.Length;
            if (_count <= 0)
            {
                return;
            }

            // After the last digit, previousFocusedIndex and focusedPinIndex both hold the last
            // index. Only that box's asterisk is animated in, and the background looks stay as
            // they were.
            if ((previousFocusedIndex == _count - 1) && (focusedPinIndex == _count - 1))
            {
                PlayShowAnimationOnAsteriskImage(focusedPinIndex);
                return;
            }

            for (int i = 0; i < _count; i++)
            {
                if (i == focusedPinIndex)
                {
                    if (isNumberPadShow)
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

                // Moving forward, asterisks below the old index are shown at once and the rest
                // hidden, then the show animation grows the old index's asterisk from 0. Moving
                // backward, asterisks up to the new index are shown and the rest hidden, then the
                // hide animation shrinks the new index's asterisk. Example: BackSpace from 2 to 1
                // shows 0 and 1, hides 2 and 3, then animates 1 away.
                if (previousFocusedIndex < focusedPinIndex)
                {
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
                    if (i <= focusedPinIndex)
                    {
                        UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, true);
                    }
                    else
                    {
                        UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, false);
                    }
                }
            }

            // The newly focused box scales to the selected or focused target depending on the
            // number pad, and the previous box scales back to normal.
            if (isNumberPadShow)
            {
                PlaySelectedAnimation();
            }
            else
            {
                PlayFocusedAnimation();
            }

            if (previousFocusedIndex < focusedPinIndex)
            {
                PlayShowAnimationOnAsteriskImage(previousFocusedIndex);
            }
            else if (previousFocusedIndex > focusedPinIndex)
            {
                PlayHideAnimationOnAsteriskImage(focusedPinIndex);
            }
        }

        private void PlaySelectedAnimation()
        {
            TNLog.D("previousFocusedPinIndex = " + previousFocusedIndex + ", focusedPinIndex = " + focusedPinIndex);
            selectedAniArray[focusedPinIndex].Play();
            // When the index did not move, as with BackSpace at box 0, the normal animation is not
            // played, so the box keeps its emphasized scale.
            if (focusedPinIndex != previousFocusedIndex)
            {
                normalAniArray[previousFocusedIndex].Play();
            }
        }

        private void PlayFocusedAnimation()
        {
            TNLog.D("previousFocusedPinIndex = " + previousFocusedIndex + ", focusedPinIndex = " + focusedPinIndex);
            focusedAniArray[focusedPinIndex].Play();
            if (focusedPinIndex != previousFocusedIndex)
            {
                normalAniArray[previousFocusedIndex].Play();
            }
        }

        private void PlayShowAnimationOnAsteriskImage(int index)
        {
            TNLog.D("previousFocusedPinIndex = " + previousFocusedIndex + ", focusedPinIndex = " + focusedPinIndex + ", index = " + index);
            // index must lie within the pin count; callers pass previousFocusedIndex or
            // focusedPinIndex, which stay in range.
            asteriskShowAniArray[index].Play();
        }

        private void PlayHideAnimationOnAsteriskImage(int index)
        {
            TNLog.D("previousFocusedPinIndex = " + previousFocusedIndex + ", focusedPinIndex = " + focusedPinIndex + ", index = " + index);
            asteriskHideAniArray[index].Play();
        }

        /// <summary>
        /// The numeric values 0, 1 and 2 index PinBgImageAttrs, so that array must list the Normal,
        /// Focused and Selected looks in that order and hold at least three entries before Selected
        /// is used.
        /// </summary>
        internal enum StateType
        {
            Normal,
            Focused,
            Selected,
        }

        internal void UpdatePinBgImageBetweenStates(int index, StateType targetState)
        {
            if ((attributes.PinBgImageAttrs == null) || (pinBgImageArray == null))
            {
                return;
            }
            // Out-of-range indices and missing boxes are ignored without any change.
            int size = pinBgImageArray.Length;
            if ((index < 0) || (index > size - 1))
            {
                return;
            }
            if (pinBgImageArray[index] == null)
            {
                return;
            }

            // A null entry for the state, or a null Size, Border or ResourceURL within it, leaves
            // that property as it was. Size is truncated to whole pixels.
            if (attributes.PinBgImageAttrs[(int)targetState] != null)
            {
                if (attributes.PinBgImageAttrs[(int)targetState].Size != null)
                {
                    float sizeW = attributes.PinBgImageAttrs[(int)targetState].Size.Width;
                    float sizeH = attributes.PinBgImageAttrs[(int)targetState].Size.Height;
                    pinBgImageArray[index].Size2D = new Size2D((int)sizeW, (int)sizeH);
                }
                if (attributes.PinBgImageAttrs[(int)targetState].Border != null)
                {
                    // The border is copied into a new Rectangle, so the view is given its own
                    // object rather than the attribute's.
                    Rectangle border = attributes.PinBgImageAttrs[(int)targetState].Border;
                    int borderX = border.X;
                    int borderY = border.Y;
                    int borderWidth = border.Width;
                    int borderHeight = border.Height;
                    Rectangle borderRectangle = new Rectangle(borderX, borderY, borderWidth, borderHeight);
                    pinBgImageArray[index].Border = borderRectangle;
                }
                if (attributes.PinBgImageAttrs[(int)targetState].ResourceURL != null)
                {
                    string imageUrl = attributes.PinBgImageAttrs[(int)targetState].ResourceURL;
                    pinBgImageArray[index].ResourceUrl = imageUrl;
                }
            }
        }

        private void UpdatePinAsteriskImageBetweenNormalAndFocused(int index, bool isFromNormalToFocused, bool isShow)
        {
            if ((attributes.PinAsteriskImageAttrs == null) || (pinAsteriskImageArray == null))
            {
                return;
            }
            int size = pinAsteriskImageArray.Length;
            if ((index < 0) || (index > size - 1))
            {
                return;
            }
            if (pinAsteriskImageArray[index] == null)
            {
                return;
            }
            float sizeW = 0.0f;
            float sizeH = 0.0f;
            string imageUrl = string.Empty;
            // PinAsteriskImageAttrs[1] is the focused look and [0] the normal look; every call in
            // this class passes false, so [0] is the entry read. If the entry or its Size is
            // missing, the size falls back to 0 x 0.
            if (isFromNormalToFocused)
            {
                if (attributes.PinAsteriskImageAttrs[1] != null)
                {
                    if (attributes.PinAsteriskImageAttrs[1].Size != null)
                    {
                        sizeW = attributes.PinAsteriskImageAttrs[1].Size.Width;
                        sizeH = attributes.PinAsteriskImageAttrs[1].Size.Height;
                    }
                    if (attributes.PinAsteriskImageAttrs[1].ResourceURL != null)
                    {
                        imageUrl = attributes.PinAsteriskImageAttrs[1].ResourceURL;
                    }
                }
            }
            else
            {
                if (attributes.PinAsteriskImageAttrs[0] != null)
                {
                    if (attributes.PinAsteriskImageAttrs[0].Size != null)
                    {
                        sizeW = attributes.PinAsteriskImageAttrs[0].Size.Width;
                        sizeH = attributes.PinAsteriskImageAttrs[0].Size.Height;
                    }
                    if (attributes.PinAsteriskImageAttrs[0].ResourceURL != null)
                    {
                        imageUrl = attributes.PinAsteriskImageAttrs[0].ResourceURL;
                    }
                }
            }
            pinAsteriskImageArray[index].Size2D = new Size2D((int)sizeW, (int)sizeH);
            pinAsteriskImageArray[index].ResourceUrl = imageUrl;
            // Visibility is a scale of 1 or 0, the same end values as the show and hide asterisk
            // animations, so the static and animated states agree.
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

        private void OnPinInputEvent(object sender, PinInputEventArgs e)
        {
            TNLog.D("on pin input event");
            // Handlers run synchronously on the key event path; with no subscribers nothing
            // happens.
            if (pinInputHandler != null)
            {
                pinInputHandler(sender, e);
            }
        }

        private void OnPinInputCompletedEvent(object sender, PinInputCompletedEventArgs e)
        {
            TNLog.D("on pin input complete event");
            if (pinInputCompletedHandler != null)
            {
                pinInputCompletedHandler(sender, e);
            }
        }

        private bool IsSequenceEqual(int[] array1, int[] array2)
        {
            // array2 must be at least as long as array1, because only array1's length bounds the
            // loop. Here both hold four digits.
            for (int i = 0; i < array1.Length; ++i)
            {
                if (array1[i] != array2[i])
                {
                    return false;
                }
            }
            return true;
        }

        private bool CheckNumberPadState()
        {
            bool ret = false;

            int value = 0;
            // The vconf integer is read on every call, and any value other than 1 counts as
            // hidden.
            Tizen.TV.System.Vconf.GetInt(numberPadKeyValue, out value);
            TNLog.D("NumberPad show/hide state. 1 indicate show; !1 indicate hide. value = " + value);
            if (value == 1)
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// vconf calls this whenever the number pad key changes; it is registered in Initialize and
        /// removed in Dispose. It restyles the boxes for the new state and plays only the focused
        /// box's animation, selected (1.1) when shown and focused (1.15) otherwise.
        /// </summary>
        private void NumberPadStateVConfCB(IntPtr nodePtr, IntPtr userData)
        {
            int value = 0;
            Tizen.TV.System.Vconf.GetInt(numberPadKeyValue, out value);
            TNLog.D("NumberPad show/hide state. 1 indicate show; !1 indicate hide. value = " + value);

            if (pinBgImageArray == null)
            {
                return;
            }
            int size = pinBgImageArray.Length;
            // After Dispose the array is null, and an out-of-range focus index also stops the
            // update.
            if ((focusedPinIndex < 0) || (focusedPinIndex > size - 1))
            {
                return;
            }

            for (int i = 0; i < size; i++)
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

            if (value == 1)
            {
                selectedAniArray[focusedPinIndex].Play();
            }
            else
            {
                focusedAniArray[focusedPinIndex].Play();
            }
        }

        private bool OnKeyEvent(object source, View.KeyEventArgs e)
        {
            TNLog.I("---, on key event, e.Key.State = " + e.Key.State + ", e.Key.KeyPressedName = " + e.Key.KeyPressedName);
            // Key downs drive input; key ups and other states fall through to return false.
            switch (e.Key.State)
            {
                case Key.StateType.Down:
                    // After completion, every key down is passed on unhandled, including BackSpace
                    // and digits.
                    if (isEventBlock)
                    {
                        return false;
                    }
                    // Return opens the number pad at once, without waiting for the focus timer.
                    if (e.Key.KeyPressedName == "Return")
                    {
                        if (IsFocused == true)
                        {
                            TNLog.D("---, this is focused, when receive return key, should show numberpad");
                            ShowNumberPad("");
                        }
                    }
                    else if (e.Key.KeyPressedName == "Up")
                    {
                        // The flag stops OnFocusGained from starting the pad timer. The key is
                        // still passed on, since this branch falls through to return false.
                        isPinGainedFocusFromUpPress = true;
                        FocusManager.Instance.SetCurrentFocusView(this);
                    }
                    else if (e.Key.KeyPressedName == "Down")
                    {
                        // Down is left unhandled so that focus can move away from the control.
                        return false;
                    }
                    else if (e.Key.KeyPressedName == "Left")
                    {
                        // Left and Right are consumed, so focus does not move sideways out of the
                        // control.
                        return true;
                    }
                    else if (e.Key.KeyPressedName == "Right")
                    {
                        return true;
                    }
                    else if (e.Key.KeyPressedName == "BackSpace")
                    {
                        TNLog.D("---, receive BackSpace, focusedPinIndex = " + focusedPinIndex);
                        // BackSpace clears the slot at the current index and then steps back one
                        // box. It does not check IsFocused.
                        inputtedPins[focusedPinIndex] = -1;
                        UpdatePinByBackSpaceKeyInput();
                        return true;
                    }
                    else if ((e.Key.KeyPressedName == "0") || (e.Key.KeyPressedName == "1")
                        || (e.Key.KeyPressedName == "2") || (e.Key.KeyPressedName == "3")
                        || (e.Key.KeyPressedName == "4") || (e.Key.KeyPressedName == "5")
                        || (e.Key.KeyPressedName == "6") || (e.Key.KeyPressedName == "7")
                        || (e.Key.KeyPressedName == "8") || (e.Key.KeyPressedName == "9")
                        || (e.Key.KeyPressedName == "KP_0") || (e.Key.KeyPressedName == "KP_1")
                        || (e.Key.KeyPressedName == "KP_2") || (e.Key.KeyPressedName == "KP_3")
                        || (e.Key.KeyPressedName == "KP_4") || (e.Key.KeyPressedName == "KP_5")
                        || (e.Key.KeyPressedName == "KP_6") || (e.Key.KeyPressedName == "KP_7")
                        || (e.Key.KeyPressedName == "KP_8") || (e.Key.KeyPressedName == "KP_9"))
                    {
                        // Digits are stored only while focused, and even accepted digits are
                        // returned as unhandled. Key names not listed here also fall through.
                        if (IsFocused == true)
                        {
                            int value = 0;
                            if ((e.Key.KeyPressedName == "0") || (e.Key.KeyPressedName == "1")
                                || (e.Key.KeyPressedName == "2") || (e.Key.KeyPressedName == "3")
                                || (e.Key.KeyPressedName == "4") || (e.Key.KeyPressedName == "5")
                                || (e.Key.KeyPressedName == "6") || (e.Key.KeyPressedName == "7")
                                || (e.Key.KeyPressedName == "8") || (e.Key.KeyPressedName == "9"))
                            {
                                // A top-row digit name is one character, and subtracting 0x30, the
                                // code of '0', gives the digit: "7" gives 7.
                                value = e.Key.KeyPressedName[0] - 0x30;
                            }
                            else if ((e.Key.KeyPressedName == "KP_0") || (e.Key.KeyPressedName == "KP_1")
                                || (e.Key.KeyPressedName == "KP_2") || (e.Key.KeyPressedName == "KP_3")
                                || (e.Key.KeyPressedName == "KP_4") || (e.Key.KeyPressedName == "KP_5")
                                || (e.Key.KeyPressedName == "KP_6") || (e.Key.KeyPressedName == "KP_7")
                                || (e.Key.KeyPressedName == "KP_8") || (e.Key.KeyPressedName == "KP_9"))
                            {
                                // Keypad names put the digit at index 3, after KP_, so KP_4 gives
                                // 4.
                                value = e.Key.KeyPressedName[3] - 0x30;
                            }
                            TNLog.I("---, focusedPinIndex = " + focusedPinIndex);
                            // The digit lands in the current box before UpdatePinByNumberKeyInput
                            // advances the index.
                            inputtedPins[focusedPinIndex] = value;
                            UpdatePinByNumberKeyInput();
                        }
                    }
                    break;

                case Key.StateType.Up:
                    break;

                default:
                    break;
            }
            return false;
        }

        internal void UpdateFocusedPinBetweenNormalAndFocused(bool isFromNormalToFocused)
        {
            // A negative or out-of-range index, or a missing box, leaves everything unchanged.
            if ((pinBgImageArray == null) || (focusedPinIndex < 0))
            {
                return;
            }
            int size = pinBgImageArray.Length;
            if (focusedPinIndex > size - 1)
            {
                return;
            }
            if (pinBgImageArray[focusedPinIndex] == null)
            {
                return;
            }

            // Only the focused box changes, whatever the number pad state. true gives the Focused
            // look and focused animation; false gives the Normal look and normal animation.
            if (isFromNormalToFocused)
            {
                UpdatePinBgImageBetweenStates(focusedPinIndex, StateType.Focused);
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

        private void SendFocusChangeEvent()
        {
            if (focusChangedHandler != null)
            {
                FocusChangedEventArgs e = new FocusChangedEventArgs();
                if (isFocusChangedEventProcessed == true)
                {
                    isFocusChangedEventProcessed = false;
                    return;
                }

                // The event reports the last move from previousFocusedIndex to focusedPinIndex. On
                // focus gain these are the values left by the last key input, so From and To can
                // be equal.
                e.FromIndex = previousFocusedIndex;
                e.ToIndex = focusedPinIndex;
                focusChangedHandler(this, e);
            }
        }

        internal void UpdateComponentsPosition()
        {
            if (pinBgImageArray == null)
            {
                return;
            }

            int _count = pinBgImageArray.Length;
            // Layout is defined only for 4 and 8 pins; any other count leaves positions as they
            // are.
            if (_count == 4)
            {
                UpdateComponentsPositionFor1Line();
            }
            else if (_count == 8)
            {
                UpdateComponentsPositionFor2Line();
            }
        }

        private void UpdateComponentsPositionFor1Line()
        {
            if (attributes == null)
            {
                return;
            }

            // The label height is measured for the width in Pin1LineTextAttrs.Size. Without that
            // size, the label keeps its current height, which is what the stacking below uses.
            float pin1LabelHeight = 0.0f;
            if (attributes.Pin1LineTextAttrs != null)
            {
                if (attributes.Pin1LineTextAttrs.Size != null)
                {
                    float width = attributes.Pin1LineTextAttrs.Size.Width;
                    if (pin1LineLabel != null)
                    {
                        pin1LabelHeight = pin1LineLabel.GetHeightForWidth(width);
                        pin1LineLabel.Size2D = new Size2D((int)width, (int)pin1LabelHeight);
                    }
                }
            }

            // Every box sits at Y 0 in its row view, so its vertical place comes from the row
            // view.
            float pinArea1PosY = 0;
            if (pinBgImageArray != null)
            {
                int pinBgImageCount = pinBgImageArray.Length;
                for (int i = 0; i < pinBgImageCount; i++)
                {
                    if (pinBgImageArray[i] != null)
                    {
                        pinBgImageArray[i].PositionY = pinArea1PosY;
                    }
                }
            }

            if (pin1LineLabel != null)
            {
                // The label sits at the top and the pin row 30 below it, and the container height
                // is label + row + 30. Example: a 60-high label gives row Y 90 and a container
                // height of 60 + 120 + 30 = 210.
                pin1LineView.PositionY = 30 + pin1LineLabel.SizeHeight;
                containerView.SizeHeight = pin1LineLabel.SizeHeight + pin1LineView.SizeHeight + 30;
            }

            // The control's own height follows the container, and both layout specifications are
            // fixed at that height and the 842 width so that a parent layout keeps this size.
            if (SizeHeight != containerView.SizeHeight)
            {
                SizeHeight = containerView.SizeHeight;
                LayoutUtil.SetLayoutHeightSpecificationFixed(this, (int)SizeHeight);
                LayoutUtil.SetLayoutWidthSpecificationFixed(this, (int)SizeWidth);
            }
        }

        private void UpdateComponentsPositionFor2Line()
        {
            if (attributes == null)
            {
                return;
            }

            float pin1LabelHeight = 0.0f;
            if (attributes.Pin1LineTextAttrs != null)
            {
                if (attributes.Pin1LineTextAttrs.Size != null)
                {
                    float width = attributes.Pin1LineTextAttrs.Size.Width;
                    if (pin1LineLabel != null)
                    {
                        pin1LabelHeight = pin1LineLabel.GetHeightForWidth(width);
                        pin1LineLabel.Size2D = new Size2D((int)width, (int)pin1LabelHeight);
                    }
                }
            }

            float pin2LabelHeight = 0.0f;
            if (attributes.Pin2LineTextAttrs != null)
            {
                if (attributes.Pin2LineTextAttrs.Size != null)
                {
                    float width = attributes.Pin2LineTextAttrs.Size.Width;
                    if (pin2LineLabel != null)
                    {
                        pin2LabelHeight = pin2LineLabel.GetHeightForWidth(width);
                        pin2LineLabel.Size2D = new Size2D((int)width, (int)pin2LabelHeight);
                    }
                }
            }

            float pinArea1PosY = 0;
            float pinArea2PosY = 0;
            if (pinBgImageArray != null)
            {
                int pinBgImageCount = pinBgImageArray.Length;
                for (int i = 0; i < pinBgImageCount; i++)
                {
                    if (pinBgImageArray[i] != null)
                    {
                        // Boxes are split at half the count: with 8 pins, 0 to 3 form the first
                        // row and 4 to 7 the second, all at Y 0 within their row view.
                        if (i < pinBgImageCount / 2)
                        {
                            pinBgImageArray[i].PositionY = pinArea1PosY;
                        }
                        else
                        {
                            pinBgImageArray[i].PositionY = pinArea2PosY;
                        }
                    }
                }
            }

            if ((pin1LineLabel != null) && (pin2LineLabel != null))
            {
                // Example with label heights 60 and 40 and 120-high rows: row 1 at 90, label 2 at
                // 210, row 2 at 250, and a container height of 60 + 120 + 10 + 40 + 120 + 30 =
                // 380.
                pin1LineView.PositionY = pin1LineLabel.SizeHeight + 30;
                pin2LineLabel.PositionY = pin1LineView.PositionY + pin1LineView.SizeHeight;
                pin2LineView.PositionY = pin2LineLabel.PositionY + pin2LineLabel.SizeHeight;
                containerView.SizeHeight = pin1LineLabel.SizeHeight + pin1LineView.SizeHeight + 10 + pin2LineLabel.SizeHeight + pin2LineView.SizeHeight + 30;
            }

            if (SizeHeight != containerView.SizeHeight)
            {
                SizeHeight = containerView.SizeHeight;
                LayoutUtil.SetLayoutHeightSpecificationFixed(this, (int)SizeHeight);
                LayoutUtil.SetLayoutWidthSpecificationFixed(this, (int)SizeWidth);
            }
        }

        private bool OnTimerTick(object source, Timer.TickEventArgs e)
        {
            TNLog.I("Show NumberPad");
            // One tick opens the number pad, then the timer is stopped and false is returned so
            // the tick does not repeat.
            ShowNumberPad("");
            if (timer != null)
            {
                timer.Stop();
            }
            return false;
        }

        private void OnKeyEventFromWindow(object sender, Window.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                TNLog.I("Show NumberPad again, KeyName: XF86More");
                // Only a key down of XF86More, grabbed while focused, reopens the pad with the
                // more_key launch mode; other window keys are ignored here.
                if (e.Key.KeyPressedName == "XF86More")
                {
                    ShowNumberPad(MOREKEY);
                }
            }
        }
    }
}
