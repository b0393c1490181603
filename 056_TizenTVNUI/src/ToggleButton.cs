using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Toggle icon button for changing character icon.
    /// </summary>
    public class ToggleButton : Control
    {
        // Below enum should be synchronized with tvux_button_style_state_e.

        /// <summary>
        /// States
        /// </summary>
        public enum States
        {
            /// <summary>
            /// Normal state
            /// </summary>
            Normal,

            /// <summary>
            /// Focused state 
            /// </summary>
            Focused,

            /// <summary>
            /// Disabled state
            /// </summary>
            Disabled,

            /// <summary>
            /// Dimmed state
            /// </summary>
            Dimmed,

            /// <summary>
            /// Clicked state
            /// </summary>
            Clicked,

            /// <summary>
            /// All state
            /// </summary>
            StateAll
        };

        /// <summary>
        /// The position of tooltip
        /// </summary>
        public enum TooltipPosition
        {
            /// <summary>
            /// The position of tooltip is Top center
            /// </summary>            
            TopCenter,

            /// <summary>
            /// The position of tooltip is Bottom center
            /// </summary>      
            BottomCenter
        };

        /// <summary>
        /// Attribute class for ToggleButton.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// Control's background attribute.
            /// </summary>
            public ImageAttributes BackgroundAttrs;

            /// <summary>
            /// Tooltip attribute.
            /// </summary>
            public Tooltip.Attributes TooltipAttrs;

            /// <summary>
            /// The gap of tooltip and button
            /// </summary>
            public float? TooltipGapToButton = 24;

            /// <summary>
            /// Indexed by States. StateAll is the count, so it has no slot of its own.
            /// </summary>
            internal ImageAttributes[] BackgroundAttrsArry = new ImageAttributes[(int)States.StateAll];

            /// <summary>
            /// Constructor.
            /// </summary>
            public Attributes()
            {
            }

            /// <summary>
            /// Copy constructor.
            /// </summary>
            /// <param name="attrs">The Attributes object to copy attrubutes from.</param>
            public Attributes(ToggleButton.Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                    return;

                if (attrs.BackgroundAttrs != null)
                    BackgroundAttrs = attrs.BackgroundAttrs.Clone() as ImageAttributes;

                // Array.Clone is shallow, so the copy shares the per-state ImageAttributes objects
                // with the source.
                if (attrs.BackgroundAttrsArry != null)
                    BackgroundAttrsArry = attrs.BackgroundAttrsArry.Clone() as ImageAttributes[];

                if (attrs.TooltipAttrs != null)
                    TooltipAttrs = attrs.TooltipAttrs.Clone() as Tooltip.Attributes;

                TooltipGapToButton = attrs.TooltipGapToButton;
            }

            /// <summary>
            /// Clone method.
            /// </summary>
            /// <returns>The cloned object.</returns>
            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        /// <summary>
        /// CreateImages reads entries 0 and 1, so at least two URLs are expected.
        /// </summary>
        private string[] iconURLs;

        /// <summary>
        /// The tooltip texts.
        /// </summary>
        private string[] toolTipTexts = null;

        /// <summary>
        /// Index into toolTipTexts. It is reset to 0 whenever new texts are set.
        /// </summary>
        private int currenToolTipTextIndex = 0;

        /// <summary>
        /// The index of icon to set to.
        /// </summary>
        private int currentIconIndex = 0;

        /// <summary>
        /// Invoked when button is clicked.
        /// </summary>
        private EventHandler<View.KeyEventArgs> clickEventHandler;

        /// <summary>
        /// State change event
        /// </summary>
        private EventHandler<StatesChangeEventArgs> stateChangeEventHandler;

        /// <summary>
        /// Invoked when current icon is changed. The argument represents older icon index.
        /// </summary>
        private EventHandler<int> iconChangedEventHandler;

        // Key: pair of source state and target state.
        // Value: Action to invoke.
        private Dictionary<KeyValuePair<States, States>, Action> stateActionTable;

        /// <summary>
        /// Animation to apply when focus gained.
        /// </summary>
        private AnimationPlayer focusInAniPlayer = null;

        /// <summary>
        /// Animation to apply when focus lost.
        /// </summary>
        private AnimationPlayer focusOutAniPlayer = null;

        /// <summary>
        /// Animation to apply when icon is changed.
        /// </summary>
        private AnimationPlayer changeIconAni = null;

        /// <summary>
        /// Attributes to apply to background image.
        /// </summary>
        private ImageAttributes[] backgroundAttrsArray = new ImageAttributes[(int)States.StateAll];

        /// <summary>
        /// The current state.
        /// </summary>
        private States currentState = States.Normal;

        /// <summary>
        /// Boolean for determining if the control is disabled.
        /// </summary>
        private bool isEnable = true;

        /// <summary>
        /// The background image view (circle).
        /// </summary>
        private ImageView backgroundImage = null;

        /// <summary>
        /// The image view for current icon.
        /// </summary>
        private ImageView currentIconImage = null;

        /// <summary>
        /// The image view for next icon.
        /// </summary>
        private ImageView nextIconImage = null;

        /// <summary>
        /// The tooltip;
        /// </summary>
        private Tooltip toolTip = null;

        /// <summary>
        /// The gap of tooltip and button
        /// </summary>
        private float tooltipGapToBtn = 0.0f;

        /// <summary>
        /// The duration of tooltip
        /// </summary>
        private uint tooltipDuration = 0;

        /// <summary>
        /// The position of tooltip
        /// </summary>
        private TooltipPosition tooltipPosition = TooltipPosition.BottomCenter;

        private TapGestureDetector tapGestureDetector;

        /// <summary>
        /// Create a toggle button.
        /// </summary>
        /// <param name="iconURLs">Array of URLs for icons to toggle between.</param>
        /// <param name="attr">Attributes to apply.</param>
        public ToggleButton(string[] iconURLs, Attributes attr = null)
        {
            // Initialize must run first, because applying attributes needs backgroundImage and the
            // tooltip to exist.
            Initialize(iconURLs);
            if (attr != null)
            {
                SetAttributes(attr);
                // The constructor applies the Normal-state background directly, since no state
                // change has happened yet.
                ImageAttributes attrs = backgroundAttrsArray[(int)currentState];
                if (attrs != null)
                {
                   ApplyAttributes(backgroundImage, attrs);
                }
            }
        }

        /// <summary>
        /// A constructor to specify style.
        /// </summary>
        /// <param name="iconURLs">Array of URLs for icons to toggle between.</param>
        /// <param name="style">The style for the control.</param>
        public ToggleButton(string[] iconURLs, string style) : base(style)
        {
            this.style = style;
            Initialize(iconURLs);
        }


        /// <summary>
        /// Dispose ToggleButton.
        /// </summary>
        /// <param name="type">Dispose type.</param>
        protected override void Dispose(DisposeTypes type)
        {
            // Guards against a second Dispose, which would call into views that were already set
            // to null.
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.

                // Unsubscribe from events.
                KeyEvent -= OnKey;
                FocusGained -= OnFocusGained;
                FocusLost -= OnFocusLost;
                // The handler is detached before the detector is disposed, so no tap reaches a
                // half-disposed button.
                tapGestureDetector.Detected -= OnTapGestureDetected;
                tapGestureDetector.Detach(this);
                tapGestureDetector.Dispose();

                if (focusInAniPlayer != null)
                {
                    focusInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    focusInAniPlayer.Clear();
                    focusInAniPlayer.Dispose();
                    focusInAniPlayer = null;
                }

                if (focusOutAniPlayer != null)
                {
                    focusOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    focusOutAniPlayer.Clear();
                    focusOutAniPlayer.Dispose();
                    focusOutAniPlayer = null;
                }

                if (changeIconAni != null)
                {
                    // Unsubscribing before Stop keeps a late Finished from swapping image views
                    // that are about to be disposed.
                    changeIconAni.Finished -= OnIconChangeMotion;
                    changeIconAni.Stop(AnimationPlayer.EndActions.Cancel);
                    changeIconAni.Clear();
                    changeIconAni.Dispose();
                    changeIconAni = null;
                }

                // Each child is removed from the button before being disposed, so the native
                // parent does not keep a reference to it.
                Remove(backgroundImage);
                backgroundImage.Dispose();
                backgroundImage = null;

                Remove(currentIconImage);
                currentIconImage.Dispose();
                currentIconImage = null;

                Remove(nextIconImage);
                nextIconImage.Dispose();
                nextIconImage = null;
            }

            // Call base class Dispose().
            // You must call base class Dispose() to release objects created in native layer.
            base.Dispose(type);
        }

        /// <summary>
        /// Event raised when the control is clicked.
        /// </summary>
        public event EventHandler<View.KeyEventArgs> Click
        {
            add
            {
                clickEventHandler += value;
            }
            remove
            {
                clickEventHandler -= value;
            }
        }

        /// <summary>
        /// Event raised when icon is changed.
        /// </summary>
        public event EventHandler<int> IconChanged
        {
            add
            {
                iconChangedEventHandler += value;
            }
            remove
            {
                iconChangedEventHandler -= value;
            }
        }

        /// <summary>
        /// Event raised when control state is changed.
        /// </summary>
        public event EventHandler<StatesChangeEventArgs> StateChange
        {
            add
            {
                stateChangeEventHandler += value;
            }
            remove
            {
                stateChangeEventHandler -= value;
            }
        }

        /// <summary>
        /// Toggle button state enable attribute.
        /// </summary>
        public bool StateEnable
        {
            get
            {
                return isEnable;
            }

            set
            {
                // An enabled button maps to Focused or Normal. A disabled one maps to Dimmed when
                // focused and to Disabled otherwise. The same mapping is used by the focus
                // handlers.
                if (value == true)
                {
                    isEnable = true;
                    if (this.HasFocus())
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
                    if (this.HasFocus())
                    {
                        UpdateState(States.Dimmed);
                    }
                    else
                    {
                        UpdateState(States.Disabled);
                    }
                }
            }
        }

        /// <summary>
        /// Read-only. State changes only through focus, StateEnable and attribute updates.
        /// </summary>
        public States CurrentState
        {
            get
            {
                return currentState;
            }
        }

        /// <summary>
        /// Tooltip texts.
        /// </summary>
        public string[] TooltipTexts
        {
            get
            {
                // Returns a copy, so callers cannot change the stored hints through it.
                return toolTipTexts?.Clone() as string[];
            }

            set
            {
                if (value == null)
                    return;

                // Recreates the tooltip if it was removed, and keeps it hidden until focus
                // arrives.
                if (toolTip == null)
                {
                    CreateTooltip();
                    toolTip.Hide();
                    TNLog.D(" [------enter into toggle button TooltipsTexts  ------]");
                }
                // The array is kept by reference and the hint index restarts at the first text.
                toolTipTexts = value;
                currenToolTipTextIndex = 0;
                toolTip.Text = toolTipTexts[currenToolTipTextIndex];
                toolTip.IsNaturalWidth = true;
                TNLog.D("[------ enter into toggle button TooltipTexts ------]" + toolTip.Text);
                SetTooltipPosition(tooltipPosition);
            }
        }

        /// <summary>
        /// The position of tooltip, if this value not set, the position of tooltip is bottom center.
        /// </summary>
        public TooltipPosition ToolTipPosition
        {
            get
            {
                return tooltipPosition;
            }

            set
            {
                tooltipPosition = value;
                TNLog.D("[------ enter into toggle button TooltipsPosition ------]" + tooltipPosition.ToString());
                if (toolTip != null)
                    SetTooltipPosition(tooltipPosition);
            }
        }

        /// <summary>
        /// The duration that the tooltip showed, if this value set to 0, the tooltip will not autolly hide, need to call Hide API manually. If this value not set, the default value is 0.                                 
        /// </summary>
        public uint TooltipDuration
        {
            get 
            {
                return tooltipDuration;
            }
            set 
            {
                tooltipDuration = value;
                TNLog.D("[------ enter into toggle button TooltipDuration ------]" + tooltipDuration.ToString());
            }
        }

        /// <summary>
        /// Method to update by Attributes object.
        /// </summary>
        /// <param name="attrs">Attrubute to apply.</param>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            if (this.attrs == null)
            {
                this.attrs = attrs;
                SetAttributes(attrs as Attributes);
            }
            else
            {
                Attributes cstAttrs = this.attrs as Attributes;
                Attributes newAttrs = attrs as Attributes;

                // This is a reference comparison. Passing the same Attributes object again skips
                // SetAttributes, even if its fields were edited.
                if (newAttrs != null && cstAttrs != newAttrs)
                {
                    SetAttributes(newAttrs);
                }
            }
            // Reapplies the current state so the new background attributes show at once.
            UpdateState(currentState);
        }

        private void HideTooltip()
        {
            if (toolTip != null)
            {
                TNLog.D(" [------enter into toggle button HideTooltips ------]" + "toolTip hide");
                toolTip.Hide();
            }
        }

        private void ShowTooltip()
        {
            if (toolTip != null)
            {
                TNLog.D(" [------enter into toggle button ShowTooltips ------]" + "toolTip Show");
                // A duration of 0 keeps the tooltip shown until HideTooltip runs on focus loss.
                toolTip.Show(tooltipDuration, false);
            }
        }

        private void Initialize(string[] iconURLs)
        {
            currentIconIndex = 0;
            this.iconURLs = iconURLs;
            ParentOrigin = ParentOrigin.TopLeft;
            PivotPoint = PivotPoint.TopLeft;

            // Only these transitions animate; any other pair makes PlayMotion do nothing. Clicked
            // to Clicked lets repeated clicks each play the icon change.
            stateActionTable = new Dictionary<KeyValuePair<States, States>, Action>()
            {
                {new KeyValuePair<States, States>(States.Normal, States.Focused), PlayFocusInMotion},
                {new KeyValuePair<States, States>(States.Focused, States.Normal), PlayFocusOutMotion},
                {new KeyValuePair<States, States>(States.Focused, States.Clicked), PlayClickMotion},
                {new KeyValuePair<States, States>(States.Clicked, States.Clicked), PlayClickMotion},
                {new KeyValuePair<States, States>(States.Clicked, States.Normal), PlayFocusOutMotion}
            };

            CreateImages();
            // The 584 ms length matches the latest keyframe end set in PlayClickMotion (background
            // scale back, 168 to 584 ms), so the animation's span covers every step.
            changeIconAni = new AnimationPlayer(584, AnimatorType.NUIAnimator);
            changeIconAni.Finished += OnIconChangeMotion; // Listen for when the animation finished

            focusInAniPlayer = new AnimationPlayer(this, TVMotionType.FocusIn, AnimatorType.NUIAnimator);
            focusOutAniPlayer = new AnimationPlayer(this, TVMotionType.FocusOut, AnimatorType.NUIAnimator);

            KeyEvent += OnKey;
            FocusGained += OnFocusGained;
            FocusLost += OnFocusLost;

            tapGestureDetector = new TapGestureDetector();
            tapGestureDetector.Attach(this);
            tapGestureDetector.Detected += OnTapGestureDetected;

            //init tooltip
            CreateTooltip();
            toolTip.Hide();
        }

        private void CreateImages()
        {
            backgroundImage = new ImageView()
            {
                Name = "toggle button background",
                PivotPoint = PivotPoint.Center,
                PositionUsesPivotPoint = true,
            };

            currentIconImage = new ImageView()
            {
                Name = "toggle button icon",
                Scale = new Vector3(1.0f, 1.0f, 1.0f),
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center,
                PositionUsesPivotPoint = true,
                ResourceUrl = iconURLs[0]
            };

            // The next icon starts at scale zero, so it is invisible until the click animation
            // grows it.
            nextIconImage = new ImageView()
            {
                Name = "toggle button next icon",
                Scale = new Vector3(0.0f, 0.0f, 0.0f),
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center,
                PositionUsesPivotPoint = true,
                ResourceUrl = iconURLs[1]
            };

            // The background is added last, so the two RaiseToTop calls are needed to draw both
            // icons above it.
            Add(currentIconImage);
            Add(nextIconImage);
            Add(backgroundImage);
            currentIconImage.RaiseToTop();
            nextIconImage.RaiseToTop();
        }

        private void PlayMotion(States source, States target)
        {
            TNLog.D($"[play motion : {source} -> {target}]");

            KeyValuePair<States, States> pair = new KeyValuePair<States, States>(source, target);
            // Checking the key first keeps unlisted transitions from throwing
            // KeyNotFoundException.
            if (stateActionTable.ContainsKey(pair))
            {
                stateActionTable[pair]();
            }
        }

        private bool OnKey(object sender, View.KeyEventArgs e)
        {
            switch (e.Key.State)
            {
                case Key.StateType.Down:
                    if (e.Key.KeyPressedName == "Return" && isEnable)
                    {
                        // Play audio.
                        AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
                        // currentState is not changed here, so the pair looked up is usually
                        // Focused to Clicked. The click motion therefore plays only when the
                        // button is Focused or Clicked at that moment.
                        PlayMotion(currentState, States.Clicked);
                        clickEventHandler?.Invoke(this, e);

                    }
                    break;
                case Key.StateType.Up:
                    // Nothing.
                    break;
                default:
                    break;
            }
            // Returning false leaves the key unconsumed, so other handlers and focus navigation
            // still see it.
            return false;
        }

        private void OnFocusLost(object sender, EventArgs e)
        {
            if (isEnable)
            {
                UpdateState(States.Normal);
            }
            else
            {
                UpdateState(States.Disabled);
            }

            HideTooltip();
        }

        /// <summary>
        /// The navigation sound plays on every focus gain, even when the button is disabled.
        /// </summary>
        private void OnFocusGained(object sender, EventArgs e)
        {
            AudioFeedback.Instance.Play(AudioFeedback.Pattern.MoveNavigation);
            if (isEnable)
            {
                UpdateState(States.Focused);
            }
            else
            {
                UpdateState(States.Dimmed);
            };

            ShowTooltip();
        }

        /// <summary>
        /// Cancels the opposite motion first, so quick focus in and out do not run both animations
        /// on the same view.
        /// </summary>
        private void PlayFocusInMotion()
        {
            // Check if focusOutAni is playing
            if (focusOutAniPlayer != null && focusOutAniPlayer.State == AnimationPlayer.States.Playing)
            {
                // Stop it before start focusIn ani.
                focusOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }
            focusInAniPlayer.Play();
        }

        private void PlayFocusOutMotion()
        {
            // Check if focusIn is playing.
            if (focusInAniPlayer != null && focusInAniPlayer.State == AnimationPlayer.States.Playing)
            {
                // Stop it before start focusOut ani.
                focusInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }
            focusOutAniPlayer.Play();
        }

        private void PlayClickMotion()
        {
            // With fewer than two icons there is nothing to toggle, so no animation is built and
            // no icon change is reported.
            if (iconURLs.Length < 2)
            {
                return;
            }

            // A click during a running change animation restarts it instead of being dropped.
            if (changeIconAni.State == AnimationPlayer.States.Playing)
            {
                // Stop it before playing again.
                changeIconAni.Stop(AnimationPlayer.EndActions.StopFinal);
                // The icon swap is applied at once, so currentIconImage and nextIconImage point at
                // the right views and currentIconIndex has moved on before the new keyframes
                // target them. Without it, a fast second click would animate the same pair of
                // views again.
                OnIconChangeMotion(this, null);
            }
            // Clears keyframes from the previous click so they do not stack on the same
            // properties.
            changeIconAni.Clear();
            // Current icon animation.
            changeIconAni.AnimateTo(currentIconImage, "Scale", new Vector3(0.0f, 0.0f, 0.0f), 84, 334);
            // Next icon animation.
            changeIconAni.AnimateTo(nextIconImage, "Scale", new Vector3(1.0f, 1.0f, 1.0f), 168, 418);
            // Background animation
            changeIconAni.AnimateTo(backgroundImage, "Scale", new Vector3(0.9259259f, 0.9259259f, 1.0f), 0, 168);
            changeIconAni.AnimateTo(backgroundImage, "Scale", new Vector3(1.0f, 1.0f, 1.0f), 168, 584);

            // The hint only advances when texts exist. A null or empty array leaves the tooltip
            // text unchanged.
            if (toolTip != null && toolTipTexts != null && toolTipTexts.Length > 0)
            {
                // Cycles through the hints on each click. With 3 texts, index 2 wraps to 0.
                currenToolTipTextIndex = (currenToolTipTextIndex + 1) % toolTipTexts.Length;
                toolTip.Text = toolTipTexts[currenToolTipTextIndex];
                ShowTooltip();
            }

            changeIconAni.Play();
        }

        private void OnIconChangeMotion(object sender, EventArgs e)
        {
            // Swap the two icons internally and update attributes.
            ImageView swap = currentIconImage;
            currentIconImage = nextIconImage;
            nextIconImage = swap;

            int prevIconIndex = currentIconIndex;
            // Both indexes wrap around. With 3 icons and currentIconIndex 2, it becomes 0 and the
            // preloaded next icon is index 1.
            currentIconIndex = (currentIconIndex + 1) % iconURLs.Length;
            int nextIconIndex = (currentIconIndex + 1) % iconURLs.Length;
            // The view that just shrank to scale zero is reused as the next icon. Only its image
            // changes here, and it stays invisible until the next click animation grows it.
            nextIconImage.ResourceUrl = iconURLs[nextIconIndex];

            //Fire Icon Changed event
            iconChangedEventHandler?.Invoke(this, prevIconIndex);
        }

        private void OnStatesChange(object sender, StatesChangeEventArgs e)
        {
            if (stateChangeEventHandler != null)
            {
                TNLog.D("toggle button  StatesChangeHandler");
                stateChangeEventHandler(sender, e);
            }
        }

        /// <summary>
        /// Order matters: the state is stored first, then the background style for it is applied,
        /// then the transition motion plays, and only then are listeners notified.
        /// </summary>
        private void UpdateState(States targetState)
        {
            States orginalState = currentState;

            // Update state.
            currentState = targetState;

            // A null slot keeps whatever background was applied last instead of clearing it.
            if (backgroundAttrsArray[(int)targetState] != null)
            {
                ImageAttributes attrs = backgroundAttrsArray[(int)targetState];
                if (attrs != null)
                {
                    ApplyAttributes(backgroundImage, attrs);
                }
            }

            PlayMotion(orginalState, targetState);

            StatesChangeEventArgs eventArgs = new StatesChangeEventArgs
            {
                PreviousState = orginalState,
                CurrentState = targetState
            };

            OnStatesChange(this, eventArgs);
        }

        /// <summary>
        /// Set Attributes to the control.
        /// </summary>
        /// <param name="attrs">Attributes to set.</param>
        protected void SetAttributes(Attributes attrs)
        {
            if (attrs == null)
                return;

            // Each state gets its own background attributes when given. Otherwise it falls back to
            // the shared BackgroundAttrs, which may itself be null.
            for (int i = 0; i < (int)States.StateAll; i++)
            {
                backgroundAttrsArray[i] = new ImageAttributes();

                // Expects BackgroundAttrsArry to hold at least StateAll entries, since it is
                // indexed for every state.
                if (attrs.BackgroundAttrsArry[i] != null)
                {
                    backgroundAttrsArray[i] = attrs.BackgroundAttrsArry[i];
                }
                else
                {
                    backgroundAttrsArray[i] = attrs.BackgroundAttrs;
                }
            }

            // A gap set here replaces the default 24 from CreateTooltip. It only moves an existing
            // tooltip; otherwise it is used when one is positioned later.
            if (attrs != null && attrs.TooltipGapToButton.HasValue)
            {
                tooltipGapToBtn = attrs.TooltipGapToButton.Value;

                if (toolTip != null)
                {
                    SetTooltipPosition(tooltipPosition);
                }
            }

            if ((attrs != null) && (attrs.TooltipAttrs != null) && (toolTip != null))
            {
                toolTip.Update(attrs.TooltipAttrs);
            }
        }

        /// <summary>
        /// Create tooltip if necessary.
        /// </summary>
        private void CreateTooltip()
        {
            if (toolTip == null)
            {
                toolTip = new Tooltip()
                {
                    Name = "toggle button tooltip"
                };

                // Resets the gap to the default on every creation. A gap from attributes set
                // earlier is not kept.
                tooltipGapToBtn = 24f;

                TooltipStyle style = TooltipStyle.Instance;
                Tooltip.Attributes attrs = new Tooltip.Attributes();
                // The tooltip style is sized to the button's width at creation time with a fixed
                // height of 116. If the lookup fails, default attributes are used.
                attrs = style.GetAttr("C_Tooltip_White", new Size(this.Size.Width, 116f), false, this.EnlargeType) as Tooltip.Attributes;

                // If GetAttr fails to retrieve Attributes, ensure each item's attribute is default.
                if (attrs == null)
                {
                    attrs = new Tooltip.Attributes();
                }

                toolTip.IsNaturalWidth = true;
                toolTip.Update(attrs);
                
                // The tooltip is a child of the button, so its ParentOrigin and Position below are
                // relative to the button.
                Add(toolTip);
                toolTip.RaiseToTop();
                TNLog.D(" [------CreateTooltip end  ------]");
            }
        }

        private void DisposeTooltip()
        {
            if (toolTip != null)
            {
                Remove(toolTip);
                toolTip.Dispose();
                toolTip = null;
            }
        }

        private void SetTooltipPosition(TooltipPosition tooltipPos)
        {
            switch (tooltipPos)
            {
                case TooltipPosition.TopCenter:
                    toolTip.ArrowPosition = Tooltip.ArrowImagePosition.BottomCenter;
                    toolTip.PositionUsesPivotPoint = true;
                    toolTip.ParentOrigin = Tizen.NUI.ParentOrigin.TopCenter;
                    toolTip.PivotPoint = Tizen.NUI.PivotPoint.BottomCenter;
                    // A negative y places the tooltip's bottom edge tooltipGapToBtn pixels above
                    // the button's top edge.
                    toolTip.Position = new Position(0.0f, -tooltipGapToBtn, 0.0f);
                    break;
                case TooltipPosition.BottomCenter:
                    toolTip.ArrowPosition = Tooltip.ArrowImagePosition.TopCenter;
                    toolTip.PositionUsesPivotPoint = true;
                    toolTip.ParentOrigin = Tizen.NUI.ParentOrigin.BottomCenter;
                    toolTip.PivotPoint = Tizen.NUI.PivotPoint.TopCenter;
                    // A positive y places the tooltip's top edge the gap below the button's bottom
                    // edge.
                    toolTip.Position = new Position(0.0f, tooltipGapToBtn, 0.0f);
                    break;
                default:
                    break;
            };
        }


        private void OnTapGestureDetected(object source, TapGestureDetector.DetectedEventArgs e)
        {
            // Taps are ignored while StateEnable is false, so no sound, motion or Click is raised.
            if (!StateEnable)
                return;

            // Focus is requested before the motion. The click motion only plays if currentState is
            // Focused or Clicked when PlayMotion runs.
            TouchFocusManager.Instance.SetFocus(this);
            AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
            PlayMotion(currentState, States.Clicked);
            // Touch clicks pass null event args, so Click handlers must not assume a key event.
            clickEventHandler?.Invoke(this, null);
        }

        /// <summary>
        /// Data need to notify when the states property changed.
        /// </summary>
        public class StatesChangeEventArgs : EventArgs
        {
            /// <summary>
            /// The previous states of the control.
            /// </summary>
            public States PreviousState;

            /// <summary>
            /// The current state of the control.
            /// </summary>
            public States CurrentState;
        }
    }
}
