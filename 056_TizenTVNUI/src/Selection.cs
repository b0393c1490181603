using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Object of selection control
    /// </summary>
    public abstract partial class Selection : Control
    {
        /// <summary>
        /// State of selection item
        /// </summary>
        public enum States
        {
            /// <summary>
            /// The first four values index the per-state arrays for text, background and sprit
            /// sizes. All equals 4, the count of real states, and is not a state an item shows.
            /// </summary>
            Normal, Focused, Disabled, DisabledFocused, All
        }

        /// <summary>
        /// Events indicate what the corresponding actions of selection item
        /// </summary>
        public enum SelectionEventType
        {
            /// <summary>
            /// Only one type is sent per update, and CheckChanged wins when the check state and the
            /// state both change.
            /// </summary>
            CheckChanged,
            StateChanged
        }

        /// <summary>
        /// The state changed event argument of selection item.
        /// </summary>
        public class StateChangeEventArgs : global::System.EventArgs
        {
            /// <summary>
            /// Event type of selection item.
            /// </summary>
            public SelectionEventType EventType;

            /// <summary>
            /// Id of selection item.
            /// </summary>
            public int Id;

            /// <summary>
            /// Check state of selection item.
            /// </summary>
            public bool CheckState;

            /// <summary>
            /// Current state of selection item type of <see cref="States"/> .
            /// </summary>
            public States CurrentState;

            /// <summary>
            /// Create an instance of <see cref="StateChangeEventArgs" />
            /// </summary>
            /// <param name="checkControl"><see cref="Selection" /> used.</param>
            public StateChangeEventArgs(Selection checkControl)
            {
                // Values are copied when the arguments are created, so they reflect the item at
                // the time the event is raised.
                Id = checkControl.Id;
                CheckState = checkControl.CheckState;
                CurrentState = checkControl.CurrentState;
            }
        }

        /// <summary>
        /// The attributes of selection item. It is inherit <see cref="Control.Attributes"/> class.
        /// </summary>
        /// <remarks>
        /// <para>The attributes are helped to define selection item applied.</para>
        /// <para>The xml style file can declare with attributes.</para>
        /// <para>All size related attributes will not changed by configured system font size.</para>
        /// <example>For Example,
        /// <code>
        /// &lt;!-- Declare style named check with Selection attributes --&gt;
        /// &lt;Style name="check" type="Tizen.TV.NUI.Selection+Attributes"&gt;
        ///     &lt;Property name="Size"&gt;100 100&lt;/Property&gt;&lt;!-- Default control size as 100 x 100 --&gt;
        ///     &lt;Property name="BoxSize"&gt;100 100&lt;/Property&gt;&lt;!-- Box size as 100 x 100 --&gt;
        ///     &lt;Property name="ScaleFactor"&gt;1.0 1.0&lt;/Property&gt;&lt;!-- Scale factor is 1.0 --&gt;
        ///     &lt;Property name="BackgroundImageAttributes"&gt;...&lt;/Property&gt;&lt;!-- The attributes of background image data --&gt;
        ///     &lt;Property name="TextAttributes"&gt;...&lt;/Property&gt;&lt;!-- The attributes of selection text data --&gt;
        /// &lt;/Style&gt;
        /// </code>
        /// 
        /// <code>
        /// &lt;!-- Declare style named radio with Selection attributes --&gt;
        /// &lt;Style name="radio" type="Tizen.TV.NUI.Selection+Attributes"&gt;
        ///     &lt;Property name="Size"&gt;100 100&lt;/Property&gt;&lt;!-- Default control size as 100 x 100 --&gt;
        ///     &lt;Property name="BoxSize"&gt;100 100&lt;/Property&gt;&lt;!-- Box size as 100 x 100 --&gt;
        ///     &lt;Property name="ScaleFactor"&gt;1.0 1.0&lt;/Property&gt;&lt;!-- Scale factor is 1.0 --&gt;
        ///     &lt;Property name="BackgroundImageAttributes"&gt;...&lt;/Property&gt;&lt;!-- The attributes of background image data --&gt;
        ///     &lt;Property name="TextAttributes"&gt;...&lt;/Property&gt;&lt;!-- The attributes of selection text data --&gt;
        /// &lt;/Style&gt;
        /// </code>
        /// </example>
        /// </remarks>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// Background color of <see cref="Selection"/>.
            /// </summary>
            public Color BackgroundColor;

            /// <summary>
            /// Box size of <see cref="Selection"/>.
            /// </summary>
            public Size BoxSize;

            /// <summary>
            /// Duration of focus lost animation for selection.
            /// The value must be larger than 0.
            /// </summary>
            /// <remarks>This value is deprecated from API version 4 (TV.4.4.0). This value is moved on AnimationAttributes.</remarks>
            public int FocusOutOpacityDuration;

            /// <summary>
            /// Duration of scale down animation for click.
            /// The value must be larger than 0.
            /// </summary>
            /// <remarks>This value is deprecated from API version 4 (TV.4.4.0). This value is moved on AnimationAttributes.</remarks>
            public int ClickScaleDownDuration;

            /// <summary>
            /// Duration of scale up animation for click.
            /// The value must be larger than 0.
            /// </summary>
            /// <remarks>This value is deprecated from API version 4 (TV.4.4.0). This value is moved on AnimationAttributes.</remarks>
            public int ClickScaleUpDuration;

            /// <summary>
            /// The attributes of <see cref="Tizen.NUI.BaseComponents.TextLabel"/> data.　
            /// </summary>
            /// <remarks>
            /// Total numbers of arrays must matched with <see cref="States.All"/>.
            /// If the value of <see cref="States.All"/> is null. The others value of <see cref="TextAttributes"/>　is used.
            /// If the value of indexed States is null. The value of <see cref="States.Normal"/> is used.
            /// </remarks>
            public TextAttributes[] TextAttributes = null;

            /// <summary>
            /// The attribute of <see cref="Tizen.NUI.BaseComponents.TextLabel"/> in each states.
            /// If the flag is false. The <see cref="TextAttributes.MultiLine"/>, <see cref="TextAttributes.LineSpacing"/>of <see cref="Attributes.TextAttributes"/> will be set to the value of <see cref="States.Normal"/> State.
            /// If the flag is true. The <see cref="TextAttributes.MultiLine"/>, <see cref="TextAttributes.LineSpacing"/>of <see cref="Attributes.TextAttributes"/> will be set to each Sate.
            /// </summary>
            public bool EnableMultilineTextState = false;

            /// <summary>
            /// The attribute of <see cref="Tizen.NUI.BaseComponents.TextLabel"/>, default as null.
            /// </summary>
            public Tizen.NUI.Position TextPosition = null;

            /// <summary>
            /// The attribute of <see cref="ImageView"/> of check icon
            /// </summary>
            public ImageAttributes CheckImageAttributes = null;

            /// <summary>
            /// The attribute of <see cref="ImageView"/> of uncheck icon
            /// </summary>
            public ImageAttributes UnCheckImageAttributes = null;

            /// <summary>
            /// The attribute of <see cref="ImageView"/> of disabled check icon
            /// </summary>
            public ImageAttributes DisabledCheckImageAttributes = null;

            /// <summary>
            /// The attribute of <see cref="ImageView"/> of disabled uncheck icon
            /// </summary>
            public ImageAttributes DisabledUnCheckImageAttributes = null;

            /// <summary>
            /// The attribute of background images.
            /// Total numbers of arrays must matched with <see cref="States.All"/>.
            /// </summary>
            public ImageAttributes[] BackgroundImageAttributes = null;

            /// <summary>
            /// The sprit size of background images [left][right][top][bottom].
            /// Total numbers of arrays must matched with <see cref="States.All"/>.
            /// </summary>
            public float[][] BackgroundImageSpritSize = null;

            /// <summary>
            /// Frame images played when the item becomes checked. When null, the static check icon
            /// is shown instead.
            /// </summary>
            public string[] CheckInImageArray = null;

            /// <summary>
            /// Frame images played when the item becomes unchecked. When null, the static uncheck
            /// icon is shown instead.
            /// </summary>
            public string[] CheckOutImageArray = null;

            /// <summary>
            /// padding of the content at Left, Right, Top and Bottom
            /// </summary>
            public float[] Padding = new float[4] { 0.0f, 0.0f, 0.0f, 0.0f };

            /// <summary>
            /// Spacing between the check/uncheck icon and the text.
            /// </summary>
            public float Spacing = 0.0f;

            public Size ScaleFactor = null;

            [global::System.Obsolete("Use Attributes.FocusInAnimationAttributes.ScaleAnimationAttributes instead.")]
            public AnimationAttributes FocusInScaleAnimationAttributes = null;

            [global::System.Obsolete("Use Attributes.FocusInAnimationAttributes.OpacityAnimationAttributes instead.")]
            public AnimationAttributes FocusInOpacityAnimationAttributes = null;

            [global::System.Obsolete("Use Attributes.FocusOutAnimationAttributes.ScaleAnimationAttributes instead.")]
            public AnimationAttributes FocusOutScaleAnimationAttributes = null;

            [global::System.Obsolete("Use Attributes.FocusOutAnimationAttributes.OpacityAnimationAttributes instead.")]
            public AnimationAttributes FocusOutOpacityAnimationAttributes = null;

            [global::System.Obsolete("Use Attributes.PressFeedbackAnimationAttributes instead.")]
            public AnimationAttributes ClickAnimationAttributes = null;

            protected Attributes()
                : base()
            { }
            protected Attributes(Selection.Attributes attrs)
                : base(attrs)
            { }
        }

        #region private values
        private Tizen.NUI.Size boxSize;
        private Color bgColor;
        private int id;

        private StateChangeEventArgs eventArgs;
        private TapGestureDetector tapGestrueDector;
        protected SelectionGroup itemGroup = null;
        /// <summary>
        /// Starts as four null entries, one per real state, so no text attributes are applied until
        /// attributes supply them. Because it is never null, a text label is always created.
        /// </summary>
        private TextAttributes[] textAttr = new TextAttributes[4];
        /// <summary>
        /// The icon attributes default to empty objects so the icon update always has something to
        /// apply. With no size or resource set, the icon keeps its previous values.
        /// </summary>
        private ImageAttributes checkImgAttr = new ImageAttributes();
        private ImageAttributes unCheckImgAttr = new ImageAttributes();
        private ImageAttributes disabledCheckImgAttr = new ImageAttributes();
        private ImageAttributes disabledUnCheckImgAttr = new ImageAttributes();
        /// <summary>
        /// Stays null when no background attributes are given, and no background view is created
        /// then.
        /// </summary>
        private ImageAttributes[] bgImgAttr = null;
        private float[][] bgImgSpritSize = null;
        private string[] checkInAniImgsUrl = null;
        private string[] checkOutAniImgsUrl = null;
        /// <summary>
        /// The order is left, right, top, bottom.
        /// </summary>
        private float[] padding = new float[4];
        private float spacing = 0.0f;
        private bool enableMultiline = false;
        
        private ImageView bgImg = null;
        private TextLabel selectionText = null;
        private ImageView selectionImg = null;
        private ImageView frameImg = null;

        private States currentState = States.Normal;
        private bool isFocused = false;
        private bool isChecked = false;
        /// <summary>
        /// The old check and enable values are the baselines UpdateState compares against to decide
        /// on events and icon changes.
        /// </summary>
        private bool oldCheckState = false;
        private bool isEnable = true;
        private bool oldStateEnable = true;
        global::System.EventHandler<StateChangeEventArgs> stateChangeHandlers = null;

        private FrameAnimation frameAni = null;
        private AnimationPlayer focusInAniPlayer = null;
        private AnimationPlayer focusOutAniPlayer = null;
        private AnimationPlayer pressFeedbackAniPlayer = null;

        private Size scaleFactor = null;
        private UIDirection uiDirection = UIDirection.LTR;
        #endregion

        /// <summary>
        /// Only defaults apply here, since no attributes are read.
        /// </summary>
        protected Selection()
        {
            TNLog.I("Selection create with null");
            Initialize();
        }

        protected Selection(Attributes attrs = null, string name = null)
            : base(attrs, name)
        {
            TNLog.I("Selection create with attributes");

            // Attributes must be read before Initialize, which decides from them which child views
            // to create and the initial size.
            InitialAttributes(attrs);
            Initialize();
        }

        protected Selection(string style, string name = null)
            : base(style, name)
        {
            TNLog.I("Selection create with sytle " + style);

            // A missing style, or one of another type, gives null, and the defaults stay.
            InitialAttributes(StyleSet.GetAttribute(style) as Attributes);
            Initialize();
        }

        /// <summary>
        /// Hides the base Size, so only assignments through a Selection reference lay out the
        /// content again. An equal size is ignored.
        /// </summary>
        public new Tizen.NUI.Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                if (null == value)
                {
                    TNLog.I("Error! Size is null");
                    return;
                }

                if (base.Size.NotEqualTo(value))
                {
                    base.Size = value;
                    TNLog.I("size is changed");

                    // Lays out again in the current state without a forced icon refresh.
                    UpdateState(currentState, false, true);
                }
            }
        }

        /// <summary>
        /// The id of this Radio Button
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Get index of current item.
        /// Need to get index of item, This item has to be a member of <see cref="SelectionGroup"/>.
        /// </summary>
        /// <returns>Index of current item. Return -1 if this item doesn't belong to a <see cref="SelectionGroup"/>.</returns>
        public int Index
        {
            get
            {
                if (itemGroup != null)
                {
                    return itemGroup.GetIndex(this);
                }
                return -1;
            }
        }

        /// <summary>
        /// The state of this Selection. It could be checked or not. Only valid in Radio and Check Button.
        /// </summary>
        public bool CheckState
        {
            get { return isChecked; }
            set
            {
                // A disabled item ignores check changes.
                if (isEnable == true)
                {
                    // Keeping the previous value lets the update detect the change, animate the
                    // icon and raise CheckChanged. Setting the same value raises nothing.
                    oldCheckState = isChecked;
                    isChecked = value;

                    UpdateState(currentState);
                }
            }
        }

        /// <summary>
        /// Set the enable state of this Selection.
        /// </summary>
        public bool StateEnable
        {
            get { return isEnable; }
            set
            {
                // The previous value lets the check icon switch between its enabled and disabled
                // images.
                oldStateEnable = isEnable;
                isEnable = value;
                // The target state combines the enable flag with focus.
                if (!isEnable)
                {
                    if (!isFocused)
                    {
                        UpdateState(States.Disabled, false, true);
                    }
                    else
                    {
                        UpdateState(States.DisabledFocused, false, true);
                    }
                }
                else
                {
                    if (!isFocused)
                    {
                        UpdateState(States.Normal, false, true);
                    }
                    else
                    {
                        UpdateState(States.Focused, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Get and set the current state. States maybe is <see cref="States.Normal"/> or <see cref="States.Focused"/> or <see cref="States.Disabled"/> or <see cref="States.DisabledFocused"/>.
        /// </summary>
        public States CurrentState
        {
            get { return currentState; }
            // The setter only stores the value; it refreshes no visuals and raises no event.
            set { currentState = value; }
        }

        /// <summary>
        /// Text displayed. This value is nullable if the Selection control does not have text.
        /// </summary>
        public string Text
        {
            get
            {
                if(selectionText != null)
                {
                    return selectionText.Text;
                }
                else
                {
                    TNLog.W("Fail to get text.");
                    return null;
                }
            }
            set
            {
                if (selectionText != null)
                {
                    selectionText.Text = value;
                    // The current state's text attributes are reapplied and the label laid out
                    // again, since its height depends on the text.
                    UpdateText(selectionText, textAttr[ (int) currentState ]);
                    UpdateTextPosSize();

                    // The voice text is replaced with the new text.
                    VoiceTexts = new string[]{ value };
                }
                else
                {
                    TNLog.W("Text label is not initialized");
                }
            }
        }

        /// <summary>
        /// Gets and sets the TranslatableText of the selection text. Multilingual supporting required by project should be managed by application.
        /// </summary>
        public string TranslatableText
        {
            get
            {
                if(selectionText == null)
                {
                    // Returns an empty string without a label, whereas Text returns null.
                    return string.Empty;
                }
                return selectionText.TranslatableText;
            }

            set
            {
                if(selectionText != null)
                {
                    selectionText.TranslatableText = value;
                }
            }
        }

        /// <summary>
        /// draw hover background image or change color chip. buttonType is FocusStaticTextOnly.
        /// If hover state is true then use current setting and false then use native initial setting.
        /// </summary>
        /// <param name="bgImagePath">hover background image path</param>
        /// <param name="colorChip">hover colorChip aliase of text label</param>
        /// <param name="isHovered">hover state is true or not</param>
        public void SetHoverStateResource(string bgImagePath, string colorChip, bool isHovered)
        {
            if (bgImg != null && bgImagePath != null)
            {
                bgImg.ResourceUrl = bgImagePath;
                // Shows or hides the background at once, without the focus animation.
                bgImg.Opacity = isHovered ? 1 : 0;
                UpdateBgPosSize();
            }

            if (selectionText != null && colorChip != null)
            {
                ThemeHelper.Instance.MapColorChip(selectionText, "TextColor", colorChip);
            }
        }

        /// <summary>
        /// Event when state is changed.
        /// </summary>
        public event global::System.EventHandler<StateChangeEventArgs> StateChangeEvent
        {
            add
            {
                stateChangeHandlers += value;
            }
            remove
            {
                stateChangeHandlers -= value;
            }
        }
    }
}
