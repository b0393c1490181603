using System;
using System.Collections.Generic;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The class for Button.
    /// </summary>
    /// <code>
    /// using Tizen.TV.NUI;
    /// 
    /// Button button = new Button();
    /// button.Text = "button";
    /// button.ClickedEvent += OnClickEvent;
    /// </code>
    public partial class Button : Control
    {
        /// <summary>
        /// Backing delegate for ClickedEvent. ClickHandler invokes it only when at least one
        /// handler is attached.
        /// </summary>
        private EventHandler<ClickEventArgs> clickCallbacks;
        private EventHandler<StatesChangeEventArgs> statesChangeHandler;
        private bool isRTL;
        /// <summary>
        /// Maps a (previous state, new state) pair to the motion played for that transition. Pairs
        /// missing from the table, such as Normal to Selected, change state without any animation.
        /// </summary>
        private Dictionary<KeyValuePair<States, States>, Action> stateActionTable;
        private AnimationPlayer focusInAniPlayer;
        private AnimationPlayer focusOutAniPlayer;
        private AnimationPlayer dimInAniPlayer;
        private AnimationPlayer dimOutAniPlayer;
        private AnimationPlayer pressFeedbackAniPlayer;
        private Tizen.NUI.TapGestureDetector tapGestureDetector;
        /// <summary>
        /// These per-state arrays are indexed by (int)States, so StateAll is their length and is
        /// never a valid index. SetAttributes fills every slot.
        /// </summary>
        private ImageAttributes[] bgAttrsArry = new ImageAttributes[(int)States.StateAll];
        private TextAttributes[] textAttrsArry = new TextAttributes[(int)States.StateAll];
        private ImageAttributes[] iconAttrsArry = new ImageAttributes[(int)States.StateAll];
        private States currentState = States.Normal;
        private bool isEnable = true;
        private bool isShowTooltip = false;
        private Tizen.NUI.BaseComponents.ImageView bgImage = null;
        private Tizen.NUI.BaseComponents.ImageView btnIcon = null;
        private Tizen.NUI.BaseComponents.TextLabel btnText = null;
        private Tooltip toolTip = null;
        /// <summary>
        /// Vertical gap between the button edge and the tooltip. It stays 0 until an Attributes
        /// object supplies TooltipGapToButton.
        /// </summary>
        private float tooltipGapToBtn = 0.0f;
        private uint tooltipDuration = 0;
        private TooltipPosition tooltipPosition = TooltipPosition.BottomCenter;

        /// <summary>
        /// Create a new button.
        /// </summary>
        public Button()
        {
            // The parameterless constructor and Button(Attributes attrs = null) both accept a call
            // with no arguments. An argument-free call binds to this one, because the other needs
            // its optional parameter filled in.
            Initialize();
        }

        /// <summary>
        /// Create a new button with the given attributes.
        /// </summary>
        /// <param name="attrs">The attributes of the button.</param>
        public Button(Attributes attrs = null) : base(attrs, null)
        {
            TNLog.I($"[{this.Name}] [------enter into button constructor with attribute parameter");
            Initialize();
        }

        /// <summary>
        /// Create a new button with the given style.
        /// </summary>
        /// <param name="style">The style of the button.</param>
        public Button(string style) : base(style, null)
        {
            TNLog.I($"[{this.Name}] [------enter into button constructor with style : " + style);
            Initialize();
        }

        /// <summary>
        /// The event raised when the button is clicked by key or touch.
        /// </summary>
        public event EventHandler<ClickEventArgs> ClickedEvent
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
        /// The event raised when the state of the button changes.
        /// </summary>
        public event EventHandler<StatesChangeEventArgs> StateChangedEvent
        {
            add
            {
                statesChangeHandler += value;
            }
            remove
            {
                statesChangeHandler -= value;
            }
        }

        /// <summary>
        /// Whether the button is enabled.
        /// </summary>
        public bool StateEnable
        {
            get
            {
                return isEnable;
            }
            set
            {
                // Enabling or disabling keeps the current focus. Each path picks the matching
                // focused or unfocused variant, so the Focused/Disabled_focused motions in the
                // transition table are used.
                if (value)
                {
                    isEnable = true;
                    if (IsFocused)
                    {
                        UpdateState(States.Focused);
                    }
                    else
                    {
                        UpdateState(States.Normal);
                    }
                }
                else
                {
                    isEnable = false;
                    if (IsFocused)
                    {
                        UpdateState(States.Disabled_focused);
                    }
                    else
                    {
                        UpdateState(States.Disabled);
                    }
                }
            }
        }

        /// <summary>
        /// The current state of the button.
        /// </summary>
        public States CurrentState
        {
            get
            {
                return currentState;
            }
        }

        /// <summary>
        /// The text of the button.
        /// </summary>
        public string Text
        {
            get
            {
                // Unlike the setter, the getter does not check btnText for null, so it throws
                // after Dispose.
                return btnText.Text;
            }
            set
            {
                if (btnText != null)
                {
                    btnText.Text = value;
                    // Re-applies the current state's text attributes so that the new text is
                    // copied into them. Otherwise the next state change would restore the old text
                    // from the attribute object.
                    UpdateTextAttrsArry(currentState);
                    // Keeps the voice text in step with the visible label.
                    VoiceTexts = new string[] { value };
                }
            }
        }

        /// <summary>
        /// Whether markup is enabled for the text of the button.
        /// </summary>
        public bool EnableTextMarkup
        {
            get
            {
                return btnText.EnableMarkup;
            }
            set
            {
                if (btnText != null)
                {
                    btnText.EnableMarkup = value;
                }
            }
        }

        /// <summary>
        /// The translatable text of the button.
        /// </summary>
        public string TranslatableText
        {
            get
            {
                return btnText.TranslatableText;
            }
            set
            {
                btnText.TranslatableText = value;
            }
        }

        /// <summary>
        /// The resource url of the icon.
        /// </summary>
        public string IconURL
        {
            get
            {
                return btnIcon.ResourceUrl;
            }
            set
            {
                if (btnIcon != null)
                {
                    btnIcon.ResourceUrl = value;
                }
            }
        }

        /// <summary>
        /// The size of the icon.
        /// </summary>
        public Tizen.NUI.Size IconSize
        {
            get
            {
                return btnIcon.Size;
            }
            set
            {
                // Null is rejected with an exception here. A null value is not ignored as it is in
                // the other setters.
                if (value is null)
                {
                    TNLog.E("Set null value to the size of icon!");
                    throw new InvalidOperationException("Wrong size value of icon. It should be a not-null value!");
                }

                if (btnIcon != null)
                {
                    // Depth is forced to 0. The value is copied, so the caller's Size object is
                    // not shared with the icon.
                    btnIcon.Size = new Tizen.NUI.Size(value.Width, value.Height, 0);
                    TNLog.I($"[{this.Name}] UpdateState TextAttr  btnIcon.SizeHeight : {btnIcon.SizeHeight}  btnIcon.SizeWidth : {btnIcon.SizeWidth}");
                }
            }
        }

        /// <summary>
        /// The text of the tooltip. An empty text removes the tooltip.
        /// </summary>
        public string TooltipsText
        {
            get
            {
                if (toolTip != null)
                {
                    return toolTip.Text;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (toolTip != null)
                {
                    // Setting the same text again does nothing, so the tooltip is not
                    // repositioned.
                    if (toolTip.Text == value)
                    {
                        return;
                    }

                    // A null or empty text destroys the existing tooltip. It does not keep an
                    // empty one.
                    if (value == "" || value == null)
                    {
                        DisposeTooltip();
                        return;
                    }
                }
                else
                {
                    // Clearing text when no tooltip exists is a no-op, and no tooltip is created.
                    if (value == "" || value == null)
                    {
                        return;
                    }

                    // A newly created tooltip starts hidden. It appears only through focus
                    // (ShowTooltips) or ShowTooltip.
                    CreateTooltip();
                    toolTip?.Hide(false);
                    TNLog.I($"[{this.Name}] enter into button TooltipsText");
                }

                toolTip.Text = value;
                toolTip.IsNaturalWidth = true;
                TNLog.I($"[{this.Name}] enter into button TooltipText toolTip.Text : {toolTip.Text}");
                // Positioning uses the tooltip's height, so it is done after the text and natural
                // width are set.
                SetTooltipPosition(tooltipPosition);
            }
        }

        /// <summary>
        /// The position of the tooltip.
        /// </summary>
        public TooltipPosition TooltipsPosition
        {
            get
            {
                return tooltipPosition;
            }
            set
            {
                tooltipPosition = value;
                TNLog.I($"[{this.Name}] enter into button TooltipsPosition tooltipPosition : {tooltipPosition}");
                // Without a tooltip only the value is stored. It is applied when a tooltip is
                // later created by TooltipsText.
                if (toolTip != null)
                {
                    SetTooltipPosition(tooltipPosition);
                }
            }
        }

        /// <summary>
        /// The duration of the tooltip.
        /// </summary>
        public uint TooltipDuration
        {
            get
            {
                return tooltipDuration;
            }
            set
            {
                // Read by ShowTooltips when the tooltip is shown on focus. It does not affect a
                // tooltip that is already visible.
                tooltipDuration = value;
                TNLog.I($"[{this.Name}] enter into button  tooltipDuration : {tooltipDuration}");
            }
        }

        /// <summary>
        /// The enlarge type of the button and its tooltip.
        /// </summary>
        public new EnlargeType EnlargeType
        {
            get
            {
                return base.EnlargeType;
            }
            set
            {
                base.EnlargeType = value;
                // Keeps the tooltip's enlarge behaviour in step with the button's.
                if (toolTip != null)
                {
                    toolTip.EnlargeType = value;
                }
            }
        }

        /// <summary>
        /// Show the tooltip and keep it shown.
        /// </summary>
        public void ShowTooltip()
        {
            if (toolTip != null)
            {
                // This flag makes HideTooltips and ShowTooltips skip their work, so focus changes
                // neither hide nor re-show a tooltip that was pinned here.
                isShowTooltip = true;
                toolTip.Show(0, false, 0);
            }
        }

        /// <summary>
        /// Hide the tooltip.
        /// </summary>
        public void HideTooltip()
        {
            if (toolTip != null)
            {
                // Clears the pinned flag, so focus-driven show and hide resume.
                isShowTooltip = false;
                toolTip.Hide(false);
            }
        }

        /// <summary>
        /// Called when the button loses the focus.
        /// </summary>
        public override void OnFocusLost()
        {
            TNLog.I($"[{this.Name}] enter into button OnFocusLost");
            // The button always leaves focus into Normal or Disabled, even if it was Selected.
            if (isEnable)
            {
                UpdateState(States.Normal);
            }
            else
            {
                UpdateState(States.Disabled);
            }

            // Does nothing while the tooltip is pinned by ShowTooltip.
            HideTooltips();
        }

        /// <summary>
        /// Called when the button gains the focus.
        /// </summary>
        public override void OnFocusGained()
        {
            TNLog.I($"[{this.Name}] enter into button OnFocusGained");
            // The navigation sound plays even when the button is disabled.
            AudioFeedback.Instance.Play(AudioFeedback.Pattern.MoveNavigation);
            if (isEnable)
            {
                UpdateState(States.Focused);
            }
            else
            {
                UpdateState(States.Disabled_focused);
            }

            ShowTooltips();
        }

        /// <summary>
        /// Called when a key event is received.
        /// </summary>
        /// <param name="key">The key event.</param>
        /// <returns>Whether the key event is consumed.</returns>
        public override bool OnKey(Tizen.NUI.Key key)
        {
            TNLog.I($"[{this.Name}] enter into button OnKey");
            if (key.State == Tizen.NUI.Key.StateType.Down)
            {
                // Both the main Return key and the keypad Enter key count as a click.
                if (key.KeyPressedName == "Return" || key.LogicalKey == "KP_Enter")
                {
                    TNLog.I($"[{this.Name}] enter into button OnKey Return");
                    // Only an enabled, focused button clicks. Disabled_focused and Selected ignore
                    // Enter.
                    if (currentState == States.Focused)
                    {
                        OnEnterKey(currentState);
                        ClickEventArgs eventArgs = new ClickEventArgs()
                        {
                            EventKey = key,
                            clickType = ClickType.Key
                        };
                        ClickHandler(eventArgs);
                    }
                }
            }

            // The key is never reported as consumed, so it keeps propagating even after a click.
            return false;
        }

        /// <summary>
        /// Called when the button is added to the window.
        /// </summary>
        public void OnWindowConnection(object sender, EventArgs e)
        {
            TNLog.I($"[{this.Name}] enter into button OnStageConnection");
            // The tooltip is a sibling of the button, not a child. This lets it be drawn outside
            // the button's bounds, and it can only be attached once the button has a parent.
            Tizen.NUI.Container parent = this.GetParent();
            if (parent == null)
            {
                TNLog.E($"[{this.Name}] parent is null, abnormal!!");
            }
            else if (toolTip != null)
            {
                parent.Add(toolTip);
            }
        }

        /// <summary>
        /// Set the resources of the hover state.
        /// </summary>
        public virtual void SetHoverStateResource(string bgImagePath, string colorChip, string iconPath, bool isHovered)
        {
            if (bgImage != null && bgImagePath != null)
            {
                // The background is resized to the current button size before the new image is
                // applied.
                bgImage.Size = new Tizen.NUI.Size(this.Size.Width, this.Size.Height, 0);
                bgImage.ResourceUrl = bgImagePath;
            }

            // Each argument that is null leaves its part unchanged. This lets a caller update only
            // some parts.
            if (btnText != null && colorChip != null)
            {
                Tizen.TV.UIFW.UIConfig.ThemeHelper.Instance.MapColorChip(btnText, "TextColor", colorChip);
            }

            if (btnIcon != null && iconPath != null)
            {
                btnIcon.ResourceUrl = iconPath;
            }
        }

        /// <summary>
        /// These states are used to define the details of the button.
        /// Using these states can change different attributes for different states.
        /// Used in the function of AddAttributes and SetAttributes to update different states.
        /// </summary>
        public enum States
        {
            /// <summary>
            /// Normal state of the button which indicates that the button is in normal state.
            /// </summary>
            Normal,
            /// <summary>
            /// Focus state of the button which indicates that the button is focused.
            /// </summary>
            Focused,
            /// <summary>
            /// Disabled state of the button which indicates that the button is disabled.
            /// </summary>
            Disabled,
            /// <summary>
            /// State after enabling focus of the Disabled which indicates that the button is disabled and focused.
            /// </summary>
            Disabled_focused,
            /// <summary>
            /// State after enabling the button. Usually a Selected button Used with a Toggle button.
            /// </summary>
            Selected,
            /// <summary>
            /// All of the states listed above.
            /// </summary>
            StateAll
        }

        /// <summary>
        /// These states are used to define the different tooltip position of the button.
        /// </summary>
        public enum TooltipPosition
        {
            /// <summary>
            /// The tooltip shows in the upper middle position of the button.
            /// </summary>
            TopCenter,
            /// <summary>
            /// The tooltip shows in the bottom middle position of the button.
            /// </summary>
            BottomCenter
        }

        /// <summary>
        /// This class is used to describe the event status of the button click event.
        /// It can get the information about KeyEvent or TapEvent.
        /// </summary>
        public class ClickEventArgs : EventArgs
        {
            /// <summary>
            /// The member variable represents the details of a KeyEvent.
            /// It can get the information about the key value.
            /// </summary>
            public Tizen.NUI.Key EventKey;
            /// <summary>
            /// Internal, so only this library sets whether a click came from a key or a touch.
            /// </summary>
            internal ClickType clickType;
        }

        /// <summary>
        /// This class is used to describe the event status of the button State Change event.
        /// </summary>
        public class StatesChangeEventArgs : EventArgs
        {
            /// <summary>
            /// The member variable represents the previous state before 'State Change'.
            /// </summary>
            public States PreviousState;
            /// <summary>
            /// The member variable represents the current state after 'State Change'.
            /// </summary>
            public States CurrentState;
        }

        /// <summary>
        /// This class is used to describe the button Attribute.
        /// </summary>
        public new class Attributes : Control.Attributes
        {
            /// <summary>
            /// Create a new blank Attributes.
            /// </summary>
            public Attributes() : base() { }

            public Attributes(Attributes attrs) : base(attrs) 
            {
                // A null source gives blank attributes, the same as the parameterless constructor.
                if (attrs == null) return;

                if (attrs.BGAttrs != null)
                {
                    // The Clone calls give this copy its own attribute objects, so editing the
                    // copy does not change the source.
                    BGAttrs = attrs.BGAttrs.Clone() as ImageAttributes;
                }

                if (attrs.TextAttrs != null)
                {
                    TextAttrs = attrs.TextAttrs.Clone() as TextAttributes;
                }

                if (attrs.IconAttrs != null)
                {
                    IconAttrs = attrs.IconAttrs.Clone() as ImageAttributes;
                }

                if (attrs.TooltipAttrs != null)
                {
                    TooltipAttrs = attrs.TooltipAttrs.Clone() as Tooltip.Attributes;
                }

                // Copied even when null. Null means "not set", and SetAttributes then keeps the
                // current gap.
                TooltipGapToButton = attrs.TooltipGapToButton;

                if (attrs.BGAttrsArry != null)
                {
                    // Array.Clone is shallow. The copied arrays still share their per-state
                    // attribute objects with the source.
                    BGAttrsArry = attrs.BGAttrsArry.Clone() as ImageAttributes[];
                }

                if(attrs.TextAttrsArry != null)
                {
                    TextAttrsArry = attrs.TextAttrsArry.Clone() as TextAttributes[];
                }
                
                if(attrs.IconAttrsArry != null)
                {
                    IconAttrsArry = attrs.IconAttrsArry.Clone() as ImageAttributes[];
                }
                
            }

            /// <summary>
            /// The member variable represents a background image attribute struct containing attributes of the background.
            /// </summary>
            public ImageAttributes BGAttrs;

            /// <summary>
            /// The member variable represents a text attribute struct containing attributes of the text.
            /// </summary>
            public TextAttributes TextAttrs;

            /// <summary>
            /// The member variable represents a icon attribute struct containing attributes of the icon.
            /// </summary>
            public ImageAttributes IconAttrs;

            /// <summary>
            /// The member variable represents a tooltip attribute struct containing attributes of the tooltip.
            /// </summary>
            public Tooltip.Attributes TooltipAttrs;

            /// <summary>
            /// The member variable represents the distance between the top left corner of the tooltip and the top left corner of the button .
            /// </summary>
            public float? TooltipGapToButton;

            /// <summary>
            /// This is a member of the array variable, which stores members with the same properties.
            /// Using internal acces allows this variable to be shared with this class and the button class.
            /// It is used to store the general attributes of different states.
            /// </summary>
            internal ImageAttributes[] BGAttrsArry = new ImageAttributes[(int)States.StateAll];

            /// <summary>
            /// This is a member of the array variable, which stores members with the same properties.
            /// Using internal acces allows this variable to be shared with this class and the button class.
            /// It is used to store the text attributes of different states.
            /// </summary>
            internal TextAttributes[] TextAttrsArry = new TextAttributes[(int)States.StateAll];
            /// <summary>
            /// This is a member of the array variable, which stores members with the same properties.
            /// Using internal acces allows this variable to be shared with this class and the button class.
            /// It is used to store the icon attributes of different states.
            /// </summary>
            internal ImageAttributes[] IconAttrsArry = new ImageAttributes[(int)States.StateAll];

            /// <summary>
            /// Clone the button attributes.
            /// </summary>
            /// <returns>A clone of the attributes.</returns>
            public override Control.Attributes Clone()
            {
                // Cloning goes through the copy constructor, so the deep and shallow copy rules
                // above apply.
                return new Attributes(this);
            }
        }
    }
}
