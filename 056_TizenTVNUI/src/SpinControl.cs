/*
 * Shows one value at a time, either a number in a range or an entry of a string array, and lets
 * the user step it with Up/Down keys or type digits. Values set through the public properties are
 * cached in private nullable fields and copied into the shared Attributes object when OnUpdate
 * receives attributes or when UpdateTextValue runs. ApplyAttributes then sizes and fills the text
 * labels and calls UpdateState. UpdateTextValue turns CurrentValue into the displayed text, and
 * UpDownEnable decides whether each arrow may move and fades the arrow images to match. OnKey
 * routes Return, digits and the "d" key into a small edit cycle that runs between the Focused and
 * Selected states.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Animation = Tizen.NUI.Animation;
using System.ComponentModel;

namespace Tizen.TV.NUI
{
    /// <summary>
    ///  A SpinControl is a widget for selecting something from a list of possible values.
    /// </summary>
    /// <example>
    /// The following example shows how to creat a SpinControl.
    /// <code>
    /// using Tizen.TV.NUI;
    /// using Tizen.TV.NUI.BaseComponents;
    /// using Tizen.NUI;
    ///
    /// class TVSpinControlExample
    /// {
    ///     SpinControl mySpinControl;
    ///     void Create()
    ///     {
    ///         Window myWindow = Window.Instance;
    ///         mySpinControl = new SpinControl();
    ///         mySpinControl.TextValue = "";
    ///         mySpinControl.SpinType = SpinControl.SpinTypes.Number;
    ///         mySpinControl.Step = 1;
    ///         mySpinControl.MinValue = 0;
    ///         mySpinControl.MaxValue = 2000;
    ///         mySpinControl.TextFormat = "D4";
    ///         mySpinControl.TextValue = "0000";
    ///         myWindow.Add( mySpinControl );
    ///     }
    /// }
    /// </code>
    /// </example>
    public class SpinControl : Button
    {
        /// <summary>
        /// Attributes for SpinControl
        /// </summary>
        public class Attributes : Button.Attributes
        {
            /// <summary>
            /// An optional minimum value as an int.
            /// </summary>
            public int? MinValue = null;
            /// <summary>
            /// An optional maximum value as an int.
            /// </summary>
            public int? MaxValue = null;
            /// <summary>
            /// An optional current value as an int.
            /// </summary>
            public int? CurrentValue = null;
            /// <summary>
            /// An optional step value as an int.
            /// </summary>
            public int? Step = null;
            /// <summary>
            /// An optional margin value for Text as float.
            /// </summary>
            public float? TextMargin = null;
            /// <summary>
            /// An optional margin value for maskText as float.
            /// </summary>
            public float? MaskTextMargin = null;
            /// <summary>
            /// An optional default text value that will be used for displaying the text value, if data.Value is out of the TextArray range.
            /// </summary>
            public string DefaultTextValue = null;
            /// <summary>
            /// An optional default string value that be used for displaying the numerical value.
            /// </summary>
            public string DefaultNumberValue = null;
            /// <summary>
            /// The ImageAttributes associated with UpImage for Native.
            /// </summary>
            public ImageAttributes[] UpImageAttrs = new ImageAttributes[5];
            /// <summary>
            /// The ImageAttributes associated with DownImage for Native.
            /// </summary>
            public ImageAttributes[] DownImageAttrs = new ImageAttributes[5];
            /// <summary>
            /// The TextAttributes associated with MaskTextContent for Native.
            /// </summary>
            public TextAttributes MaskTextAttrs = null;
            /// <summary>
            /// The TextAttributes associated with TextContent for Native and Web.
            /// </summary>
            public TextAttributes[] TextAttrs = new TextAttributes[5];

            /// <summary>
            /// Constructor.
            /// </summary>
            public Attributes() : base()
            {
            }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="attrs">Attributes</param>
            public Attributes(SpinControl.Attributes attrs) : base(attrs)
            {
                TNLog.D("Initialize SpinControl by Attributes!", ".ctor");
                // A null source leaves every field at its default: the scalars stay null and the
                // three arrays keep five empty slots each.
                if (attrs == null)
                {
                    return;
                }
                else
                {
                    TNLog.D("Initialize SpinControl by Attributes!", ".ctor");
                    // Five matches the array sizes allocated above; elsewhere these arrays are
                    // indexed with (int)States, so each slot holds the attributes for one state
                    // value.
                    for (int i = 0; i < 5; i++)
                    {
                        if (attrs.UpImageAttrs[i] != null)
                        {
                            // Each non-null slot is cloned, so editing the copy's per-state
                            // attributes does not change the source's entries.
                            UpImageAttrs[i] = attrs.UpImageAttrs[i].Clone() as ImageAttributes;
                        }
                        if (attrs.DownImageAttrs[i] != null)
                        {
                            DownImageAttrs[i] = attrs.DownImageAttrs[i].Clone() as ImageAttributes;
                        }
                        // The source's TextAttrs array itself may be null, in which case no text
                        // attributes are copied.
                        if (attrs.TextAttrs != null && attrs.TextAttrs[i] != null)
                        {
                            TextAttrs[i] = attrs.TextAttrs[i].Clone() as TextAttributes;
                        }
                    }
                    if (attrs.MaskTextAttrs != null)
                    {
                        MaskTextAttrs = attrs.MaskTextAttrs.Clone() as TextAttributes;
                    }
                    // Nullable scalars are copied only when set. An unset value stays null, which
                    // later code reads as "no value": UpDownEnable, for example, disables Up when
                    // MaxValue is null.
                    if (attrs.MinValue != null)
                    {
                        MinValue = attrs.MinValue;
                    }
                    if (attrs.MaxValue != null)
                    {
                        MaxValue = attrs.MaxValue;
                    }
                    if (attrs.CurrentValue != null)
                    {
                        CurrentValue = attrs.CurrentValue;
                    }
                    if (attrs.Step != null)
                    {
                        Step = attrs.Step;
                    }
                    if (attrs.TextMargin != null)
                    {
                        TextMargin = attrs.TextMargin;
                    }
                    if (attrs.MaskTextMargin != null)
                    {
                        MaskTextMargin = attrs.MaskTextMargin;
                    }
                    if (attrs.DefaultTextValue != null)
                    {
                        DefaultTextValue = attrs.DefaultTextValue;
                    }
                    if (attrs.DefaultNumberValue != null)
                    {
                        DefaultNumberValue = attrs.DefaultNumberValue;
                    }
                    TNLog.D("Initialize SpinControl by Attributes!", ".ctor");
                }
            }

            /// <summary>
            /// Clone method
            /// </summary>
            /// <returns>ButtonAttributes instance</returns>
            public override Control.Attributes Clone()
            {
                // Goes through the copy constructor, so image and text attribute slots are cloned
                // through their own Clone methods.
                return new Attributes( this );
            }
        }

        /// <summary>
        /// Text that was shown before the latest TextValue assignment. The up and down text motions
        /// put it into previousTextContent so the old value slides out while the new one slides in.
        /// </summary>
        private string previousTextValue;

        //Animations of SpinControl
        private AnimationPlayer selectInAniPlayer = null;
        /// <summary>
        /// The select-in and select-out players are built in Initialize; each one, when it starts,
        /// cancels the other if that one is still playing.
        /// </summary>
        private AnimationPlayer selectOutAniPlayer = null;

        /// <summary>
        /// These fade the value label and both arrows together, while the arrow dim players below
        /// fade only the two arrows.
        /// </summary>
        private AnimationPlayer dimInAniPlayer = null;
        private AnimationPlayer dimOutAniPlayer = null;

        /// <summary>
        /// Both arrows share these two players, which are cleared and given a new target on every
        /// use in PlayArrowImageDimInMotion and PlayArrowImageDimOutMotion.
        /// </summary>
        private AnimationPlayer arrowDimInAniPlayer = null;
        private AnimationPlayer arrowDimOutAniPlayer = null;

        /// <summary>
        /// The press players are created on the first Up or Down key and then replayed. The arrow
        /// ones nudge the arrow image, and the text ones slide the two text labels.
        /// </summary>
        private AnimationPlayer upPressArrowAniPlayer = null;
        private AnimationPlayer downPressArrowAniPlayer = null;

        private AnimationPlayer upPressTextAniPlayer = null;
        private AnimationPlayer downPressTextAniPlayer = null;

        /// <summary>
        /// True when the next typed digit should replace the whole text instead of being appended.
        /// It is set on focus gain, on entering Selected, after a full-length number has been
        /// handled, and after backspacing away the last character.
        /// </summary>
        private bool firstInsert;

        //Atrributes of SpinControl
        private SpinControl.Attributes spinControlAttrs = null;

        /// <summary>
        /// Values set in code through the properties. OnUpdate and UpdateTextValue copy each
        /// non-null one into spinControlAttrs, so a value set in code overrides the one coming from
        /// the attributes.
        /// </summary>
        private int? minValue = null;
        private int? maxValue = null;
        private int? currentValue = null;
        private int? stepValue = null;
        private string textValue = ""; //only textValue has no "?" by default, if don't initialize it, it's "", then the textcontent can display initial value ""

        /// <summary>
        /// Strings shown for SpinTypes.Text, indexed by CurrentValue.
        /// </summary>
        private string[] textArray = null;

        /// <summary>
        /// The arrows are added directly to the control, while the text labels live inside
        /// maskTextContent.
        /// </summary>
        private ImageView upImage = null;
        private ImageView downImage = null;

        /// <summary>
        /// textContent and previousTextContent are children of maskTextContent, which clips to its
        /// bounding box, so a label slid outside the mask's bounds is cut off.
        /// </summary>
        private TextLabel textContent = null;
        private TextLabel previousTextContent = null;
        private TextLabel maskTextContent = null;

        /// <summary>
        /// Whether Up and Down may change the value. UpDownEnable recomputes both from CurrentValue
        /// against MaxValue and MinValue, and they also decide which arrow is dimmed.
        /// </summary>
        private bool upEnable = true;
        private bool downEnable = true;

        /// <summary>
        /// Null until SpinType is assigned. OnKey ignores every key while it is null, and the
        /// getter reports it as NONE.
        /// </summary>
        private SpinTypes? spinType = null;
        /// <summary>
        /// A separate copy of the enabled flag, used to choose Focused or Disabled_focused and to
        /// gate key handling.
        /// </summary>
        private bool isEnable = true;

        /// <summary>
        ///  SpinTypes property when Spin control to create the initial value.
        /// </summary>
        public enum SpinTypes
        {
            /// <summary>
            /// Not specified
            /// </summary>
            NONE,
            /// <summary>
            /// Text value
            /// </summary>
            Text,
            /// <summary>
            /// Number value
            /// </summary>
            Number
        }

        /// <summary>
        /// Constructor that create spinControl by style.
        /// </summary>
        /// <param name="style">The style of SpinControl.</param>
        public SpinControl(string style) : base(style)
        {
            TNLog.D("Initialize SpinControl by style!", ".ctor");
            // Creates the arrow images, the three text labels and the select and dim players that
            // the other methods play.
            Initialize();
        }

        /// <summary>
        /// Constructor that create spinControl by Attributes.
        /// </summary>
        /// <param name="attributes">Attributes of SpinControl.</param>
        public SpinControl(Attributes attributes = null) : base(attributes)
        {
            TNLog.D("Initialize SpinControl by Attributes!", ".ctor");
            Initialize();
        }

        /// <summary>
        /// The format of the spinControl's textValue and defaultTextValue.
        /// </summary>
        public string TextFormat
        {
            // Passed to int.ToString in UpdateTextValue; for example "D4" turns 7 into "0007". A
            // null format gives the default decimal text.
            get;
            set;
        }

        /// <summary>
        /// A SpinTypes derived from the type of SpinControl.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public SpinTypes SpinType
        {
            get
            {
                return spinType == null ? SpinTypes.NONE : (SpinTypes)spinType;
            }

            set
            {
                // UpdateTextValue runs first and copies the cached min, max and step into the
                // attributes before the caches are cleared below. Values set before SpinType
                // therefore survive only if attributes already exist, so SpinType is best set
                // first.
                spinType = value;
                UpdateTextValue();

                minValue = null;
                maxValue = null;
                stepValue = null;

                // The arrow flags depend on the limits of the new type, so they are recomputed
                // after the change.
                UpDownEnable();
            }
        }

        /// <summary>
        /// A collection name when SpinType is SpinTypes.Text for specific spinControl.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] TextArray
        {
            get
            {
                // Hands out a copy, so changing the returned array does not change the strings the
                // control shows.
                return (string[])textArray.Clone();
            }

            set
            {
                // Assigning an array fixes the range to its indices: three strings give min 0, max
                // 2 and step 1. A null array leaves max null. The values go into the caches, and
                // UpdateTextValue pushes them into the attributes.
                textArray = value;
                minValue = 0;
                maxValue = textArray?.Length - 1;
                stepValue = 1;
                UpdateTextValue();
            }
        }

        /// <summary>
        /// A value that current numerical value or text string value for specific spinControl
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TextValue
        {
            get
            {
                return textValue;
            }
            set
            {
                // The old text is saved for the slide motion before it is replaced. A null value
                // is stored, but the label keeps showing its previous text.
                previousTextValue = textValue;
                textValue = value;
                if (textValue != null)
                {
                    textContent.Text = textValue;
                }
            }
        }

        /// <summary>
        /// A minimum value of the numerical value for specific spinControl
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public int? MinValue
        {
            get
            {
                // Reads the attributes, not the cached field, so a value that was only cached is
                // not reported until OnUpdate or UpdateTextValue copies it in.
                return spinControlAttrs.MinValue;
            }
            set
            {
                minValue = value;
                // Only Number spins write the limit through at once and refresh the arrows; for
                // other types the value waits in the cache.
                if (spinType == SpinTypes.Number && spinControlAttrs != null)
                {
                    spinControlAttrs.MinValue = value;
                    UpDownEnable();
                }
            }
        }

        /// <summary>
        /// A maximum value of numerical value for specific spinControl
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public int? MaxValue
        {
            get
            {
                return spinControlAttrs.MaxValue;
            }
            set
            {
                maxValue = value;
                // Same rule as MinValue: the value is written through only for Number spins.
                if (spinType == SpinTypes.Number && spinControlAttrs != null)
                {
                    spinControlAttrs.MaxValue = value;
                    UpDownEnable();
                }
            }
        }

        /// <summary>
        /// A current value of the numerical value for specific spinControl
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public int? CurrentValue
        {
            get
            {
                return spinControlAttrs.CurrentValue;
            }
            set
            {
                // Unlike the limits, the current value is written through for any spin type. It
                // re-renders the text at once, and for Number spins the UpdateTextValue call also
                // clamps it into MinValue..MaxValue and stores the clamped value back.
                currentValue = value;
                if (spinControlAttrs != null)
                {
                    spinControlAttrs.CurrentValue = value;
                    UpdateTextValue();
                    UpDownEnable();
                }
            }
        }

        /// <summary>
        /// A step value of the numerical value for specific spinControl
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public int? Step
        {
            get
            {
                return spinControlAttrs.Step;
            }
            set
            {
                // No arrow refresh is needed, because UpDownEnable looks only at the current value
                // and the limits, not the step.
                stepValue = value;
                if (spinType == SpinTypes.Number && spinControlAttrs != null)
                {
                    spinControlAttrs.Step = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a boolean value whether spinControl is enable(touchable)
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public bool StateEnable
        {
            get
            {
                return isEnable;
            }
            set
            {
                // The flag is kept here for focus and key handling and then forwarded to Button,
                // and the arrow images are refreshed for the current state.
                isEnable = value;
                base.StateEnable = value;
                UpDownEnable();
            }
        }

        /// <summary>
        /// The focus of the SpinControl is changed to gained.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public override void OnFocusGained()
        {
            TNLog.D("OnFocusGained enable flag is " + isEnable);
            // The move sound plays on every focus gain, enabled or not; only the target state
            // differs.
            AudioFeedback.Instance.Play(AudioFeedback.Pattern.MoveNavigation);
            if (isEnable)
            {
                UpdateState(States.Focused);
            }
            else
            {
                UpdateState(States.Disabled_focused);
            }
            // The first digit typed after focus arrives starts a new value instead of appending,
            // and the arrows are refreshed for the new state.
            firstInsert = true;
            UpDownEnable();
        }

        /// <summary>
        /// The focus of the spinControl is changed to lost.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public override void OnFocusLost()
        {
            TNLog.D("OnFocusLost enable flag is " + isEnable);
            if (isEnable)
            {
                UpdateState(States.Normal);
            }
            else
            {
                UpdateState(States.Disabled);
            }

            // Leaving focus commits typed digits. The text is parsed with the current culture and
            // assigned as CurrentValue, which re-renders it with TextFormat: with "D4", the text
            // "0012" becomes 12 and shows as "0012". When parsing fails, TryParse yields 0, so 0
            // is assigned.
            if (textValue != "" && spinType == SpinTypes.Number)
            {
                try
                {
                    int.TryParse(textValue, NumberStyles.Integer, CultureInfo.CurrentCulture, out int outCurrentValue);
                    CurrentValue = outCurrentValue;
                }
                catch
                {
                    CurrentValue = spinControlAttrs?.CurrentValue;
                }
            }
            else
            {
                // Empty text, or a spin that is not Number, redraws the stored value, which
                // discards any partly typed text.
                CurrentValue = spinControlAttrs?.CurrentValue;
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            // Once the control has been disposed, a repeated call does nothing.
            if (disposed)
            {
                return;
            }

            // Explicit disposal stops, clears and releases every animation player, then detaches
            // and disposes the child views, and finally hands over to the base.
            if (type == DisposeTypes.Explicit)
            {
                //Dispose managed resources.
                if (selectInAniPlayer != null)
                {
                    selectInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    selectInAniPlayer.Clear();
                    selectInAniPlayer.Dispose();
                    selectInAniPlayer = null;
                }
                if (selectOutAniPlayer != null)
                {
                    selectOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    selectOutAniPlayer.Clear();
                    selectOutAniPlayer.Dispose();
                    selectOutAniPlayer = null;
                }
                if (arrowDimInAniPlayer != null)
                {
                    arrowDimInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    arrowDimInAniPlayer.Clear();
                    arrowDimInAniPlayer.Dispose();
                    arrowDimInAniPlayer = null;
                }
                if (arrowDimOutAniPlayer != null)
                {
                    arrowDimOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    arrowDimOutAniPlayer.Clear();
                    arrowDimOutAniPlayer.Dispose();
                    arrowDimOutAniPlayer = null;
                }
                if (dimInAniPlayer != null)
                {
                    dimInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    dimInAniPlayer.Clear();
                    dimInAniPlayer.Dispose();
                    dimInAniPlayer = null;
                }
                if (dimOutAniPlayer != null)
                {
                    dimOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    dimOutAniPlayer.Clear();
                    dimOutAniPlayer.Dispose();
                    dimOutAniPlayer = null;
                }
                if (upPressArrowAniPlayer != null)
                {
                    upPressArrowAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    upPressArrowAniPlayer.Clear();
                    upPressArrowAniPlayer.Dispose();
                    upPressArrowAniPlayer = null;
                }
                if (downPressArrowAniPlayer != null)
                {
                    downPressArrowAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    downPressArrowAniPlayer.Clear();
                    downPressArrowAniPlayer.Dispose();
                    downPressArrowAniPlayer = null;
                }
                if (upPressTextAniPlayer != null)
                {
                    upPressTextAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    upPressTextAniPlayer.Clear();
                    upPressTextAniPlayer.Dispose();
                    upPressTextAniPlayer = null;
                }
                if (downPressTextAniPlayer != null)
                {
                    downPressTextAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    downPressTextAniPlayer.Clear();
                    downPressTextAniPlayer.Dispose();
                    downPressTextAniPlayer = null;
                }

                if (upImage != null)
                {
                    this.Remove(upImage);
                    upImage.Dispose();
                    upImage = null;
                }
                if (downImage != null)
                {
                    this.Remove(downImage);
                    downImage.Dispose();
                    downImage = null;
                }
                // Both value labels live inside maskTextContent, so they are detached from it
                // before the mask itself is removed and disposed below.
                if (textContent != null)
                {
                    this.maskTextContent.Remove(textContent);
                    textContent.Dispose();
                    textContent = null;
                }
                if (previousTextContent != null)
                {
                    this.maskTextContent.Remove(previousTextContent);
                    previousTextContent.Dispose();
                    previousTextContent = null;
                }
                if (maskTextContent != null)
                {
                    this.Remove(maskTextContent);
                    maskTextContent.Dispose();
                    maskTextContent = null;
                }
            }
            //No resource to dispose in the native part

            //You must call base.Dispose(type) at the end
            base.Dispose(type);
        }

        /// <summary>
        /// VerifyData method will add system safe check,If we input the wrong number(e.g not in range), after losed spince control it will be restored to prev-value
        /// </summary>
        /// <returns>if runing safe check and add backup strategy,it return true</returns>
        /// <since_tizen> 6 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool VerifyData()
        {
            // Commits the typed number only if it lies within MinValue..MaxValue; out-of-range
            // input is discarded by reassigning the stored value, which redraws its text. With min
            // 0 and max 2000, "2500" returns false and keeps the old value, while "0150" sets 150.
            // Text that does not parse is treated as 0, and a null limit compares as false, so it
            // never rejects.
            if (spinType == SpinTypes.Number)
            {
                int.TryParse(TextValue, NumberStyles.Integer, CultureInfo.CurrentCulture, out int value);
                if (value > MaxValue)
                {
                    CurrentValue = spinControlAttrs.CurrentValue;//keep origin value
                    return false;
                }

                if (value < MinValue)
                {
                    CurrentValue = spinControlAttrs.CurrentValue;
                    return false;
                }

                // The value is committed through the setter, so it is re-rendered with TextFormat.
                CurrentValue = value;

                return true;
            }
            else
            {
                // Text spins have nothing to verify.
                return true;
            }
        }

        /// <summary>
        /// Apply attributes
        /// </summary>
        /// <param name="attrs">Attributes</param>
        /// <since_tizen> 6 </since_tizen>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.D("OnUpdate();");
            // The incoming attributes become the object that every property getter reads.
            // Attributes of any other type stop processing before the base update runs.
            spinControlAttrs = attrs as Attributes;
            if (spinControlAttrs == null)
            {
                TNLog.D("spinControlAttrs is null! ");
                return;
            }

            //Update values                   
            if (minValue != null)
            {
                spinControlAttrs.MinValue = minValue; //Update outside setting if code changed it                
            }
            if (maxValue != null)
            {
                spinControlAttrs.MaxValue = maxValue;
            }
            // The current value and step follow the same rule as the limits: a value set in code
            // replaces the styled one.
            if (currentValue != null)
            {
                spinControlAttrs.CurrentValue = currentValue;
            }
            if (stepValue != null)
            {
                spinControlAttrs.Step = stepValue;
            }

            // Button applies its own attributes first; ApplyAttributes then sizes and fills the
            // labels and ends by reapplying the current state.
            base.OnUpdate(spinControlAttrs);

            ApplyAttributes();
        }

        /// <summary>
        /// Update view by state
        /// </summary>
        /// <param name="targetState">Target state</param>
        /// <since_tizen> 6 </since_tizen>
        protected override void UpdateState(States targetState)
        {
            // Before the base switches state, both text labels take the target state's text
            // attributes. The previous-text label is then placed one text height above its slot,
            // using the height from the current state's attributes: a height of 45 gives PositionY
            // -45.
            TNLog.D("targetState is " + targetState);
            //Update attributes for NUI
            if (spinControlAttrs == null)
            {
                TNLog.D("spinControlAttrs is null.");
                // Without attributes only the base state change happens.
                base.UpdateState(targetState);
            }
            else
            {
                //Update text size for transition
                Control.ApplyAttributes(textContent, spinControlAttrs.TextAttrs[(int)targetState]);
                Control.ApplyAttributes(previousTextContent, spinControlAttrs.TextAttrs[(int)targetState]);
                if (spinControlAttrs.TextAttrs[(int)CurrentState]?.Size != null)
                {
                    previousTextContent.PositionY = -spinControlAttrs.TextAttrs[(int)CurrentState].Size.Height;
                }

                // The arrows are refreshed while CurrentState still holds the old state, because
                // base.UpdateState below has not run yet.
                UpDownEnable();

                base.UpdateState(targetState);
            }

        }

        private void UpdateUpImageAttrs(States targetState)
        {
            // A state with no image entry leaves the arrow as it is.
            if (spinControlAttrs?.UpImageAttrs[(int)targetState] != null)
            {
                Control.ApplyAttributes(upImage, spinControlAttrs.UpImageAttrs[(int)targetState]);
            }
        }
        private void UpdateDownImageAttrs(States targetState)
        {
            if (spinControlAttrs?.DownImageAttrs[(int)targetState] != null)
            {
                Control.ApplyAttributes(downImage, spinControlAttrs.DownImageAttrs[(int)targetState]);
            }
        }

        /// <summary>
        /// Play SelectIn Animation
        /// </summary>
        /// <since_tizen> 6 </since_tizen>        
        protected override void PlaySelectedInMotion()
        {
            TNLog.D(" [------enter into SpinCpntrol playSelectInMotion ------]");
            // A running select-out is cancelled first, so the two select motions never drive the
            // control at the same time.
            if (selectOutAniPlayer != null)
            {
                //Stop SelectOut if still runnning
                if (selectOutAniPlayer.State == AnimationPlayer.States.Playing)
                {
                    TNLog.D(" [------enter into SpinCpntrol selectOutAniPlayer ------]");
                    selectOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                }
            }

            selectInAniPlayer.Play();
            TNLog.D(" [------enter into SpinCpntrol playSelectInMotion selectInAniPlayer Play end ------]");
        }

        /// <summary>
        /// Play SelectOut Animation
        /// </summary>
        /// <since_tizen> 6 </since_tizen>        
        protected override void PlaySelectedOutMotion()
        {
            TNLog.D(" [------enter into SpinCpntrol playSelectOutMotion ------]");
            if (selectInAniPlayer != null)
            {
                //Stop SelectIn if still runnning
                if (selectInAniPlayer.State == AnimationPlayer.States.Playing)
                {
                    TNLog.D(" [------enter into SpinCpntrol playSelectOutMotion ------]");
                    selectInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                }
            }

            // Mirrors PlaySelectedInMotion, cancelling a running select-in before playing.
            selectOutAniPlayer.Play();
            TNLog.D(" [------enter into SpinCpntrol playSelectOutMotion selectOutAniPlayer Play ------]");
        }

        /// <summary>
        /// Stop SelectIn/SelectOut Animation
        /// </summary>
        /// <param name="action">End action for animation</param>
        /// <since_tizen> 6 </since_tizen>        
        protected override void StopSelectedMotion(Animation.EndActions action = Animation.EndActions.Cancel)
        {
            // Only players that are actually playing are stopped with the requested end action;
            // the select-in player is also cleared after it stops.
            if (selectInAniPlayer != null)
            {
                if (selectInAniPlayer.State == AnimationPlayer.States.Playing)
                {
                    selectInAniPlayer.Stop(action);
                    selectInAniPlayer.Clear();
                }
            }
            if (selectOutAniPlayer != null)
            {
                if (selectOutAniPlayer.State == AnimationPlayer.States.Playing)
                {
                    selectOutAniPlayer.Stop(action);
                }
            }
        }

        /// <summary>
        /// Play DimIn Animation
        /// </summary>
        /// <since_tizen> 6 </since_tizen>        
        protected override void PlayDimInMotion()
        {
            TNLog.D(" [------enter into spinControl PlayDimInMotion ------]");
            // The opposite dim motion is stopped at its final values before this one plays.
            StopPlayer(dimOutAniPlayer);
            dimInAniPlayer.Play();
        }
        /// <summary>
        /// Play DimOut Animation
        /// </summary>
        /// <since_tizen> 6 </since_tizen>        
        protected override void PlayDimOutMotion()
        {
            TNLog.D(" [------enter into spinControl PlayDimOutMotion ------]");
            // Mirrors PlayDimInMotion, stopping a running dim-in first.
            StopPlayer(dimInAniPlayer);
            dimOutAniPlayer.Play();
        }

        private void ApplyAttributes()
        {
            // Nothing can be laid out before OnUpdate has stored the attributes.
            if (spinControlAttrs == null)
            {
                TNLog.D("spinControlAttrs is null");
                return;
            }

            // The auto-scroll choice is written into the shared attributes for the current state
            // before they are applied, so later UpdateState calls that reapply those attributes
            // keep it.
            if (spinControlAttrs.TextAttrs?[(int)CurrentState] != null)
            {
                //The chars in textContent are added from right to left when transition. For easy to show them from left to right, it must set a Ellipsis and AutoScroll to textContetn.
                if (this.textContent.NaturalSize.Width <= this.textContent.Size.Width)
                {
                    spinControlAttrs.TextAttrs[(int)CurrentState].EnableAutoScroll = false;
                }
                else
                {
                    spinControlAttrs.TextAttrs[(int)CurrentState].EnableAutoScroll = true;
                }

                Control.ApplyAttributes(textContent, spinControlAttrs.TextAttrs[(int)CurrentState]);
                Control.ApplyAttributes(previousTextContent, spinControlAttrs.TextAttrs[(int)CurrentState]);
                if (spinControlAttrs.TextAttrs != null && spinControlAttrs.TextAttrs[(int)CurrentState]?.Size != null)
                {
                    previousTextContent.PositionY = -spinControlAttrs.TextAttrs[(int)CurrentState].Size.Height;
                }
            }
            // The mask label's scroll flag is decided from textContent's widths, not from its own.
            if (spinControlAttrs.MaskTextAttrs != null)
            {
                //The chars in textContent are added from right to left when transition. For easy to show them from left to right, it must set a Ellipsis and AutoScroll to textContetn.
                if (this.textContent.NaturalSize.Width <= this.textContent.Size.Width)
                {
                    spinControlAttrs.MaskTextAttrs.EnableAutoScroll = false;
                }
                else
                {
                    spinControlAttrs.MaskTextAttrs.EnableAutoScroll = true;
                }
                Control.ApplyAttributes(maskTextContent, spinControlAttrs.MaskTextAttrs);
            }

            // Margins make label widths relative to the control: a control 300 wide with
            // TextMargin 40 gives labels 260 wide.
            if (spinControlAttrs.TextMargin != null)
            {
                this.textContent.Size.Width = (float)(this.Size.Width - spinControlAttrs.TextMargin);
                this.previousTextContent.Size.Width = (float)(this.Size.Width - spinControlAttrs.TextMargin);
            }
            if (spinControlAttrs.MaskTextMargin != null)
            {
                this.maskTextContent.Size.Width = (float)(this.Size.Width - spinControlAttrs.MaskTextMargin);
            }

            // Text given in the state's attributes is shown first and may be replaced below by the
            // current value or by a default.
            if (spinControlAttrs.TextAttrs != null && spinControlAttrs.TextAttrs[(int)CurrentState]?.Text != null)
            {
                TextValue = spinControlAttrs.TextAttrs[(int)CurrentState].Text;
            }

            if (spinControlAttrs.CurrentValue != null) //add this condition for zoonmIn screen
            {
                CurrentValue = spinControlAttrs.CurrentValue;
            }
            else
            {
                // Without a current value, the default text for the active type is shown as it is;
                // for Number this is the raw DefaultNumberValue, not the repeated form that
                // UpdateTextValue builds.
                if (spinType == SpinTypes.Text && (spinControlAttrs.DefaultTextValue != null))
                {
                    TextValue = spinControlAttrs.DefaultTextValue;
                }
                else if (spinType == SpinTypes.Number && (spinControlAttrs.DefaultNumberValue != null))
                {
                    TextValue = spinControlAttrs.DefaultNumberValue;
                }
                TNLog.D(" TextValue is " + TextValue);


            }
            // Reapplying the current state sets both labels' state attributes and the previous
            // label's offset, and refreshes the arrows.
            UpdateState(CurrentState);

            // Raising in this order leaves the arrow images topmost, above the text.
            this.maskTextContent.RaiseToTop();
            this.textContent.RaiseToTop();

            this.upImage.RaiseToTop();
            this.downImage.RaiseToTop();
        }

        private void CreateUpImage()
        {
            upImage = new ImageView
            {
                Name = "spinControl upImage",
            };
            this.Add(upImage);

        }

        private void CreateDownImage()
        {
            downImage = new ImageView
            {
                Name = "spinControl downImage",
            };

            this.Add(downImage);
        }

        private void CreateTextContent()
        {
            // Each label follows the system's text direction.
            maskTextContent = new TextLabel
            {
                MatchSystemLanguageDirection = true,
            };

            textContent = new TextLabel
            {
                MatchSystemLanguageDirection = true,
            };

            previousTextContent = new TextLabel
            {
                MatchSystemLanguageDirection = true,
            };

            maskTextContent.Name = "spinControl maskTextContent";

            textContent.Name = "spinControl textContent";
            // Both value labels sit inside the mask label, whose ClipToBoundingBox hides whichever
            // one the slide motion moves outside its bounds.
            this.maskTextContent.Add(textContent);

            previousTextContent.Name = "spincontrol previousTextContent";
            this.maskTextContent.Add(previousTextContent);
            maskTextContent.ClippingMode = ClippingModeType.ClipToBoundingBox;
            this.Add(maskTextContent);
        }

        /// <summary>
        /// Responds to key events.
        /// </summary>
        /// <param name="key">Event arguments that passed via NUI</param>
        /// <returns>True if event handled</returns> 
        /// <since_tizen> 6 </since_tizen>
        public override bool OnKey(Key key)
        {
            // Keys are handled only while the control is enabled and after SpinType has been set;
            // otherwise returning false lets the event pass on.
            if (isEnable && spinType != null)  // response to keys only if spinType is set
            {
                if (key.State == Key.StateType.Down)
                {
                    // The key name comes from TVKeyExtension; the branches below react to "Down",
                    // "Up", "Return", "d" and single digits.
                    string keyPressedName = TVKeyExtension.KeyPressedNameInVerticalDirection(key);

                    // Up and Down change the value only in the Focused state, and they are
                    // consumed even when the arrow is disabled at a limit. In other states they
                    // fall through and return false.
                    if (keyPressedName == "Down" && CurrentState == States.Focused)
                    {
                        if (downEnable)
                        {
                            // Stepping goes through the CurrentValue setter, which clamps Number
                            // spins: with max 10, step 3 and value 9, Up gives 12, which is stored
                            // as 10. A null Step or CurrentValue makes the sum null, and the
                            // default text is shown.
                            CurrentValue = CurrentValue - Step;
                            // The motions run after the value change because the text slide reads
                            // previousTextValue, which the new TextValue assignment has just set.
                            PlayDownImageMotion();
                            PlayDownTextMotion();
                            UpDownEnable();
                        }
                        return true;
                    }
                    else if (keyPressedName == "Up" && CurrentState == States.Focused)
                    {
                        if (upEnable)
                        {
                            CurrentValue = CurrentValue + Step;
                            PlayUpImageMotion();
                            PlayUpTextMotion();
                            UpDownEnable();
                        }
                        return true;
                    }
                    else if (keyPressedName == "Return")
                    {
                        AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
                        // Return toggles between Focused and Selected. Entering Selected arms
                        // firstInsert so the first digit replaces the text, and leaving it commits
                        // typed digits the same way OnFocusLost does.
                        if (CurrentState == States.Focused)
                        {
                            UpdateState(States.Selected);
                            firstInsert = true;
                        }
                        else if (CurrentState == States.Selected)
                        {
                            UpdateState(States.Focused);
                            if (textValue != "" && spinType == SpinTypes.Number)
                            {
                                try
                                {
                                    int.TryParse(textValue, NumberStyles.Integer, CultureInfo.CurrentCulture, out int outCurrentValue);
                                    CurrentValue = outCurrentValue;
                                }
                                catch
                                {
                                    CurrentValue = spinControlAttrs.CurrentValue;
                                }
                            }
                            else
                            {
                                CurrentValue = spinControlAttrs.CurrentValue;
                            }
                        }
                        return true;
                    }

                    if (keyPressedName == "d")  //behave like BackSpace
                    {
                        if (CurrentState == States.Selected)
                        {
                            // Backspace works only after a digit has been typed in this edit:
                            // "123" becomes "12", and removing the last remaining character
                            // empties the text and rearms firstInsert. The key is consumed in
                            // every state.
                            if (!firstInsert)
                            {
                                if (textValue.Length == 1)

                                {
                                    TextValue = "";
                                    firstInsert = true;
                                }

                                else
                                {
                                    TextValue = textValue.Substring(0, textValue.Length - 1);
                                }
                            }
                        }
                        return true;
                    }

                    // Only single-character names that compare between "0" and "9" count as
                    // digits. Every other key returns false.
                    if (keyPressedName != null && keyPressedName.Length == 1 && keyPressedName.CompareTo("0") >= 0 && keyPressedName.CompareTo("9") <= 0 )
                    {
                        OnKeyForOtherKeyPressedName(keyPressedName);
                        return true;
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// The first digit after firstInsert replaces the text, and later digits append until the
        /// text is as long as MaxValue's decimal form; the number is then committed if it lies in
        /// range. With max 2000 (four characters), typing 0, 1, 5, 0 builds "0150", which is
        /// committed as 150.
        /// </summary>
        private void OnKeyForOtherKeyPressedName(string keyPressedName)
        {
            int.TryParse(keyPressedName, NumberStyles.Integer, CultureInfo.CurrentCulture, out int result);

            if (firstInsert)
            {
                TextValue = result.ToString();
                firstInsert = false;
            }
            else
            {
                // Number spins stop appending at MaxValue's digit count; other types always
                // append.
                if (spinType != SpinTypes.Number || textValue?.Length < MaxValue.ToString().Length)
                {
                    TextValue = textValue + result.ToString();
                }

                // At full length, an out-of-range value reassigns the current value, which redraws
                // its text and drops the typed digits. In every case firstInsert is rearmed
                // afterwards.
                if (TextValue.Length == MaxValue.ToString().Length)
                {
                    int.TryParse(TextValue, NumberStyles.Integer, CultureInfo.CurrentCulture, out int val);
                    if (val > MaxValue)
                    {
                        CurrentValue = CurrentValue;
                    }
                    else if (val < MinValue)
                    {
                        CurrentValue = CurrentValue;
                    }
                    else
                    {
                        CurrentValue = val;
                        // With AutoJumpEnable set, a complete valid entry also switches the
                        // control to the Selected state.
                        if (AutoJumpEnable)
                        {
                            UpdateState(States.Selected);
                        }
                    }
                    firstInsert = true;
                }
            }
        }

        /// <summary>
        /// switch to enable state while reaching the current value from left to right.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public bool AutoJumpEnable { get; set; }


        private void UpDownEnable()
        {
            // Both directions start enabled and stay so while no current value is set. Once one is
            // set, a missing limit disables that direction and so does a reached limit: with min 0
            // and max 10, a value of 10 disables only Up and a value of 0 disables only Down.
            upEnable = true;
            downEnable = true;
            if (spinControlAttrs?.CurrentValue != null)
            {
                if (spinControlAttrs?.MaxValue != null)
                {
                    if (CurrentValue >= MaxValue)
                    {
                        upEnable = false;
                    }
                    else
                    {
                        upEnable = true;
                    }
                }
                else
                {
                    upEnable = false;//max no use
                }

                if (spinControlAttrs?.MinValue != null)
                {
                    if (CurrentValue <= MinValue)
                    {
                        downEnable = false;
                    }
                    else
                    {
                        downEnable = true;
                    }
                }
                else
                {
                    downEnable = false;//min no use
                }
            }

            // The arrow images are refreshed in every case, including when no current value is
            // set.
            UpdateArrowImageAttrs(upImage);
            UpdateArrowImageAttrs(downImage);
        }

        private void UpdateArrowImageAttrs(ImageView arrowImage)
        {
            if (arrowImage != null)
            {
                // Reapplies the current state's arrow image and then fades the arrow: a disabled
                // direction plays the dim-in motion, and an enabled one plays the dim-out motion
                // back to the original opacity.
                if (arrowImage == upImage)
                {
                    UpdateUpImageAttrs(CurrentState);
                    if (upEnable)
                    {
                        PlayArrowImageDimOutMotion(upImage);
                    }
                    else
                    {
                        PlayArrowImageDimInMotion(upImage);
                    }
                    // Raising keeps the arrow above the text labels after its attributes are
                    // reapplied.
                    this.upImage.RaiseToTop();
                }
                else if (arrowImage == downImage)
                {
                    UpdateDownImageAttrs(CurrentState);
                    if (downEnable)
                    {
                        PlayArrowImageDimOutMotion(downImage);
                    }
                    else
                    {
                        PlayArrowImageDimInMotion(downImage);
                    }
                    this.downImage.RaiseToTop();
                }

            }
        }



    private void StopPlayer(AnimationPlayer player)
    {
        // A player that is playing stops at its final values; a null or idle player is left alone.
        if (player != null)
        {
            if (player.State == AnimationPlayer.States.Playing)
            {
                player.Stop(AnimationPlayer.EndActions.StopFinal);
            }
        }
    }

    private void PlayUpImageMotion()
    {
        TNLog.D(" [------enter into SpinControl PlayUpImageMotion ------]");
        // Built once on first use: the arrow moves to (-14, -7) over the press duration and then
        // to (-14, -4) over the release duration. Any nudge still running jumps to its end before
        // the replay.
        if (upPressArrowAniPlayer == null)
        {
            upPressArrowAniPlayer = new AnimationPlayer(AnimatorType.NUIAnimator);

            upPressArrowAniPlayer.AnimateTo(upImage, "position", new Vector3(-14f, -7f, 0.0f), 0, Constants.DURATION_SPINCONTROL_PRESS, AnimationCurve.Linear);
            upPressArrowAniPlayer.AnimateTo(upImage, "position", new Vector3(-14f, -4f, 0.0f), Constants.DURATION_SPINCONTROL_PRESS, Constants.DURATION_SPINCONTROL_RELEASE, AnimationCurve.Linear);
        }

        StopPlayer(upPressArrowAniPlayer);
        upPressArrowAniPlayer.Play();
    }

    private void PlayDownImageMotion()
    {
        TNLog.D(" [------enter into SpinControl PlayDownImageMotion ------]");
        if (downPressArrowAniPlayer == null)
        {
            // Mirrors the up arrow with positive y values, moving to 7 and then back to 4.
            downPressArrowAniPlayer = new AnimationPlayer(downImage, TVMotionType.UserDefine, AnimatorType.NUIAnimator);

            downPressArrowAniPlayer.AnimateTo(downImage, "position", new Vector3(-14f, 7f, 0.0f), 0, Constants.DURATION_SPINCONTROL_PRESS, AnimationCurve.Linear);
            downPressArrowAniPlayer.AnimateTo(downImage, "position", new Vector3(-14f, 4f, 0.0f), Constants.DURATION_SPINCONTROL_PRESS, Constants.DURATION_SPINCONTROL_RELEASE, AnimationCurve.Linear);
        }

        StopPlayer(downPressArrowAniPlayer);
        downPressArrowAniPlayer.Play();
    }

    private void PlayUpTextMotion()
    {
        TNLog.D(" [------enter into SpinControl PlayUpTextMotion ------]");
        previousTextContent.PositionY = 0.0f;  //then textContent will be bottom
        previousTextContent.Text = previousTextValue;
        textContent.PositionY = -45.0f; //then textContent will be top

        StopPlayer(upPressTextAniPlayer);
        // Built on first use with fixed targets and end values: the new text goes to
        // ORIGIN_POSITIONY and the old text to SPINCONTROL_POSITIONY_OFFSET. Later presses only
        // replay it.
        if (upPressTextAniPlayer == null)
        {
            upPressTextAniPlayer = new AnimationPlayer(Constants.DURATION_20FRAME, AnimatorType.NUIAnimator);

            upPressTextAniPlayer.AnimateTo(textContent, "PositionY", Constants.ORIGIN_POSITIONY, AnimationCurve.Basic);
            upPressTextAniPlayer.AnimateTo(previousTextContent, "PositionY", Constants.SPINCONTROL_POSITIONY_OFFSET, AnimationCurve.Basic);
        }
        upPressTextAniPlayer.Play();
    }

    private void PlayDownTextMotion()
    {
        TNLog.D(" [------enter into SpinControl PlayDownTextMotion ------]");
        previousTextContent.PositionY = 0.0f;  //then textContent will be bottom
        previousTextContent.Text = previousTextValue;
        // Mirrors PlayUpTextMotion: the new text enters from y 45, and the old text leaves toward
        // the negated offset.
        textContent.PositionY = 45.0f; //then textContent will be bottom

        StopPlayer(downPressTextAniPlayer);
        if (downPressTextAniPlayer == null)
        {
            downPressTextAniPlayer = new AnimationPlayer(Constants.DURATION_20FRAME, AnimatorType.NUIAnimator);

            downPressTextAniPlayer.AnimateTo(textContent, "PositionY", Constants.ORIGIN_POSITIONY, AnimationCurve.Basic);
            downPressTextAniPlayer.AnimateTo(previousTextContent, "PositionY", -Constants.SPINCONTROL_POSITIONY_OFFSET, AnimationCurve.Basic);
        }
        downPressTextAniPlayer.Play();
    }

    private void PlayArrowImageDimInMotion(ImageView image)
    {
        // Both arrows share this player pair. Because UpDownEnable refreshes the up arrow and then
        // the down arrow, a fade still running on the up arrow jumps to its final opacity when the
        // down arrow's fade starts.
        StopPlayer(arrowDimOutAniPlayer);
        StopPlayer(arrowDimInAniPlayer);
        arrowDimInAniPlayer.Clear();
        arrowDimInAniPlayer.AnimateTo(image, "Opacity", Constants.OPACITY_DIM, 0, Constants.DURATION_DIM_IN, AnimationCurve.Basic);
        arrowDimInAniPlayer.Play();
    }

    private void PlayArrowImageDimOutMotion(ImageView image)
    {
        // Mirrors the dim-in case, fading to OPACITY_ORIGINAL over DURATION_DIM_OUT.
        StopPlayer(arrowDimInAniPlayer);
        StopPlayer(arrowDimOutAniPlayer);
        arrowDimOutAniPlayer.Clear();
        arrowDimOutAniPlayer.AnimateTo(image, "Opacity", Constants.OPACITY_ORIGINAL, 0, Constants.DURATION_DIM_OUT, AnimationCurve.Basic);
        arrowDimOutAniPlayer.Play();
    }

    private void Initialize()
    {
        // Both arrows start disabled until the first UpDownEnable call. Children are added in this
        // order: down image, up image, then the mask with the two value labels.
        previousTextValue = textValue;
        upEnable = false;
        downEnable = false;

        CreateDownImage();
        CreateUpImage();

        CreateTextContent();

        selectInAniPlayer = new AnimationPlayer(this, TVMotionType.SelectIn, AnimatorType.NUIAnimator);
        selectOutAniPlayer = new AnimationPlayer(this, TVMotionType.SelectOut, AnimatorType.NUIAnimator);

        List<View> tempViewList = new List<View>
        {
            textContent,
            upImage,
            downImage
        };
        // The temporary list first groups the value label with both arrows for the dim players; it
        // is cleared afterwards and refilled with just the arrows.
        dimInAniPlayer = new AnimationPlayer(tempViewList, TVMotionType.DimIn, AnimatorType.NUIAnimator);
        dimOutAniPlayer = new AnimationPlayer(tempViewList, TVMotionType.DimOut, AnimatorType.NUIAnimator);
        tempViewList.Clear();

        tempViewList.Add(upImage);
        tempViewList.Add(downImage);
        arrowDimInAniPlayer = new AnimationPlayer(tempViewList, TVMotionType.DimIn, AnimatorType.NUIAnimator);
        arrowDimOutAniPlayer = new AnimationPlayer(tempViewList, TVMotionType.DimOut, AnimatorType.NUIAnimator);
        tempViewList.Clear();
    }

    private void UpdateTextValue()
    {
        // Nothing is rendered until attributes exist; the cached values stay where they are.
        if (spinControlAttrs == null)
        {
            TNLog.D("spinControlAttrs is null.");
        }
        else
        {
            // The cached min, max and step go into the attributes first, so the clamping and
            // lookup below use limits set in code.
            if (minValue != null)
            {
                spinControlAttrs.MinValue = minValue; //Update outside setting if code changed it                
            }
            if (maxValue != null)
            {
                spinControlAttrs.MaxValue = maxValue;
            }
            if (stepValue != null)
            {
                spinControlAttrs.Step = stepValue;
            }

            // SpinTypes.NONE, or no type at all, leaves the text unchanged.
            switch (spinType)
            {
                case SpinTypes.Number:

                    if (spinControlAttrs.CurrentValue == null)
                    {
                        string defaultNumberValue = spinControlAttrs.DefaultNumberValue;
                        if (spinControlAttrs.MaxValue != null)
                        {
                            int ifMulTen = spinControlAttrs.MaxValue.Value;
                            // DefaultNumberValue is repeated once per digit of MaxValue, so "0"
                            // becomes "0000" for MaxValue 2000. Below 10 it stays as it is.
                            while (ifMulTen / 10 > 0)
                            {
                                defaultNumberValue += spinControlAttrs.DefaultNumberValue;
                                ifMulTen /= 10;
                            }
                        }
                        TNLog.D("DefaultNumberValue is " + defaultNumberValue);
                        TextValue = defaultNumberValue;//Pretend that there's no data , not know MaxValue
                    }
                    else //not pretend
                    {
                        //check currentvalue for safety, if CurrentValue < MinValue , CurrentValue = MinValue; else if CurrentValue > maxvalue CurrentValue = maxvalue;
                        if (spinControlAttrs.CurrentValue < MinValue)
                        {
                            spinControlAttrs.CurrentValue = MinValue;
                        }
                        else if (spinControlAttrs.CurrentValue > MaxValue)
                        {
                            spinControlAttrs.CurrentValue = MaxValue;
                        }
                        TextValue = spinControlAttrs.CurrentValue.Value.ToString(TextFormat);
                    }

                    break;

                case SpinTypes.Text:

                    // The current value is used as an index into the array: index 1 of {"Low",
                    // "Mid", "High"} shows "Mid", while index 3, a null value or a null array
                    // shows DefaultTextValue.
                    if (spinControlAttrs.CurrentValue != null && textArray != null && spinControlAttrs.CurrentValue.Value < textArray.Length)
                    {
                        TextValue = textArray[spinControlAttrs.CurrentValue.Value];
                    }

                    else
                    {
                        TextValue = spinControlAttrs.DefaultTextValue;
                    }
                    break;
            }
        }
    }
    }
}
