/*
 * Shows a focusable media tile that displays a thumbnail image until a main content view, often a
 * VideoCanvasView, is explicitly shown over it. Bindable properties forward each change to a
 * private property, which edits the children of the CMedia01 preset held in mediaComponentPreset.
 * Every real state transition calls HideMainContent, which pauses video and makes the thumbnail
 * opaque again, so callers must call ShowMainContent or the morphing variant after each change.
 * The morphing variant animates the video width and commits the final size in
 * OnMorphAnimationFinished. A common UI plate is attached to the root layout only while the state
 * is focused.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Tizen;
using Tizen.NUI;
using Tizen.NUI.Binding;

using Tizen.TV.System;
using SystemProperty = Tizen.TV.FLUX.SystemProperty;
using Tizen.TV.UIFW.UIConfig;
using static Tizen.TV.FLUX.ViewUtility;
namespace Tizen.TV.FLUX.Component
{
    public class MediaComponent : Tizen.TV.FLUX.Component.Component
    {
        #region BindableProperty
        #region MainContentViewProperty
        /// <summary>
        /// propertyChanged routes the value to privateMainContentView, and defaultValueCreator
        /// reads it back, so GetValue returns the view the component holds even if the value was
        /// never set through the binding.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainContentViewProperty =
            BindableProperty.Create(nameof(MainContentView), typeof(FluxView), typeof(MediaComponent), default(FluxView),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = (MediaComponent)bindable;
                    control.privateMainContentView = (FluxView)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    var control = (MediaComponent)bindable;
                    return control.privateMainContentView;
                });
        #endregion
        #region AlternativeResourceURLProperty
        /// <summary>
        /// The URL lives on the preset's thumbnail image, not in a field; when the preset has no
        /// thumbnail a set is dropped and the value reads back as null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AlternativeResourceURLProperty =
            BindableProperty.Create(nameof(AlternativeResourceURL), typeof(string), typeof(MediaComponent), default(string),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = (MediaComponent)bindable;
                    control.privateAlternativeResourceURL = (string)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    var control = (MediaComponent)bindable;
                    return control.privateAlternativeResourceURL;
                });
        #endregion
        #region UIPlateDisabledProperty
        /// <summary>
        /// Forwards to privateUIPlateDisabled, which creates or detaches the common UI plate at
        /// once rather than only storing the flag.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty UIPlateDisabledProperty =
            BindableProperty.Create(nameof(UIPlateDisabled), typeof(bool), typeof(MediaComponent), default(bool),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = (MediaComponent)bindable;
                    control.privateUIPlateDisabled = (bool)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    var control = (MediaComponent)bindable;
                    return control.privateUIPlateDisabled;
                });
        #endregion

        #region UIPlateEffectProperty
        /// <summary>
        /// Never assigned, so it stays null, and nothing in this class reads it.
        /// </summary>
        [Obsolete("UIPlateEffectProperty is deprecated. This effect was deleted in principle. So not work")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty UIPlateEffectProperty;
        #endregion
        #region AdditionalInfoProperty
        /// <summary>
        /// Reading through defaultValueCreator reaches privateAdditionalInfo, whose getter creates
        /// a default container on first read.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AdditionalInfoProperty =
            BindableProperty.Create(nameof(AdditionalInfo), typeof(Layout), typeof(MediaComponent), default(Layout),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = (MediaComponent)bindable;
                    control.privateAdditionalInfo = (Layout)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    var control = (MediaComponent)bindable;
                    return control.privateAdditionalInfo;
                });
        #endregion
        #region AdditionalInfoContentProperty
        /// <summary>
        /// Has no defaultValueCreator and the public property has no getter; each set appends
        /// another child to AdditionalInfo rather than replacing the last one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AdditionalInfoContentProperty =
            BindableProperty.Create(nameof(AdditionalInfoContent), typeof(ComponentBase), typeof(MediaComponent), default(ComponentBase),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var control = (MediaComponent)bindable;
                    control.privateAdditionalInfoContent = (ComponentBase)newValue;
                });
        #endregion
        #endregion
        #region Constructors
        /// <summary>
        /// mediaComponentPreset is assigned only in InitializeComponent, where a preset that is not
        /// a CMedia01 becomes null; construction stops here because almost every member
        /// dereferences it.
        /// </summary>
        public MediaComponent(string presetName = "C_Media_01") : base(presetName, null)
        {
            if (mediaComponentPreset == null)
            {
                throw new ArgumentNullException($"preset was wrong : {preset}");
            }
            // Initiailize runs before the state actions are registered, so its own HideMainContent
            // call does not go through OnStateChanged.
            Initiailize();
            // Both the all-states action and the long-press action go to OnStateChanged, so a long
            // press also hides the main content.
            State.AddStateAction(StateUtility.StateAll, OnStateChanged);
            State.AddStateAction(StateUtility.LongPressed, OnStateChanged);
            BackgroundColor = Color.Black;
        }

        public MediaComponent(string presetName, bool uIPlateDisabled) : base(presetName, null)
        {
            // The flag is set before Initiailize, so passing true means Initiailize never creates
            // a common UI plate.
            this.uIPlateDisabled = uIPlateDisabled;
            Initiailize();
            State.AddStateAction(StateUtility.StateAll, OnStateChanged);
            State.AddStateAction(StateUtility.LongPressed, OnStateChanged);
            BackgroundColor = Color.Black;
        }
        #endregion
        #region PublicFields
        /// <summary>
        /// Raised with null event args by onStateChangeAnimationFinished, except while a long key
        /// press is in progress.
        /// </summary>
        public event EventHandler StateChangeFinished;

        public FluxView MainContentView
        {
            set
            {
                SetValue(MainContentViewProperty, value);
            }
            get
            {
                return (FluxView)GetValue(MainContentViewProperty);
            }
        }
        public string AlternativeResourceURL
        {
            set
            {
                SetValue(AlternativeResourceURLProperty, value);
            }
            get
            {
                return (string)GetValue(AlternativeResourceURLProperty);
            }
        }
        /// <summary>
        /// Stored but never read in this class, so setting it changes nothing on screen.
        /// </summary>
        [Obsolete("UIPlateEffect is deprecated. This effect was deleted in principle. So not work")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string UIPlateEffect
        {
            get;set;
        } = "";
        public bool UIPlateDisabled
        {
            set
            {
                SetValue(UIPlateDisabledProperty, value);
            }
            get
            {
                return (bool)GetValue(UIPlateDisabledProperty);
            }
        }
        /// <summary>
        /// When false, ShowMainContent hides the thumbnail instantly by setting its opacity to 0
        /// instead of playing the fade-out.
        /// </summary>
        public bool EnableAlternativeResourceFadeMotion
        {
            get;set;
        } = true;

        public Layout AdditionalInfo
        {
            set
            {
                SetValue(AdditionalInfoProperty, value);
            }
            get
            {
                return (Layout)GetValue(AdditionalInfoProperty);
            }
        }
        /// <summary>
        /// Write-only: each assignment adds the component to the AdditionalInfo layout through
        /// privateAdditionalInfoContent.
        /// </summary>
        public ComponentBase AdditionalInfoContent
        {
            set
            {
                SetValue(AdditionalInfoContentProperty, value);
            }
        }
        #endregion

        #region PrivatePropertys
        private FluxView privateMainContentView
        {
            set
            {
                // Views are compared by ID, so assigning the view that is already shown is a no-op
                // and keeps it parented and playing.
                if (value != null && mainContentView != null && value.ID == mainContentView.ID)
                {
                    FluxLogger.DebugP("[%d1] --> [%s1],[%d2], [%s2].[%d3]-- Same Parent. Skip", d1: base.ID, d2: value.ID, d3: mainContentView.ID, s1: value.GetType()?.Name, s2: mainContentView.GetType()?.Name);
                    return;
                }

                FluxLogger.DebugP("[%d1] MainContentView, mainContentView:[%s1], value:[%s2], ", d1: base.ID, s1: mainContentView != null ? mainContentView.GetType()?.Name : "null", s2: value != null ? value.GetType()?.Name : "null");
                // Stops running fades or morphs without firing the morph finish handler, so the
                // old view is not resized or resumed while it is being replaced.
                StopAnimation();

                // Clearing the content pauses the outgoing video before it is unparented;
                // mainContentVisible is left as it was.
                if (value == null)
                {
                    var videoCanvasView = mainContentView as VideoCanvasView;
                    if (videoCanvasView != null && videoCanvasView.HasBody())
                    {
                        videoCanvasView.Pause();
                        FluxLogger.DebugP("[%s1],[%d1], videoCanvasView.Pause()", d1: videoCanvasView.ID, s1: videoCanvasView.GetType()?.Name);
                    }
                }

                if (mainContentView != null)
                {
                    // The old view is always detached before the new one is attached, so
                    // MainContents holds at most one view set through this property.
                    mainContentView.Unparent();
                    mainContentView = null;
                }

                if (value != null)
                {
                    mainContentView = value;
                    // FillToParent on both axes makes the view take the size of MainContents
                    // instead of keeping its own size.
                    mainContentView.LayoutParam = new LayoutItemParam()
                    {
                        HeightResizePolicy = ResizePolicyTypes.FillToParent,
                        WidthResizePolicy = ResizePolicyTypes.FillToParent
                    };

                    // If the preset has no MainContents, the view is stored but never parented.
                    mediaComponentPreset.MainContents?.Add(mainContentView);
                    UpdateLayout();
                    var videoCanvasView = mainContentView as VideoCanvasView;
                    if (videoCanvasView != null)
                    {
                        // An unfocused tile pauses new video and marks the content hidden, so a
                        // later ShowMainContent call is not skipped by its already-visible guard.
                        if (!HasFocus())
                        {
                            videoCanvasView.Pause();
                            FluxLogger.DebugP("[%s1],[%d1], videoCanvasView.Pause()", d1: videoCanvasView.ID, s1: videoCanvasView.GetType()?.Name);
                            mainContentVisible = false;
                        }
                    }
                }
            }
            get
            {
                return mainContentView;
            }
        }

        private string privateAlternativeResourceURL
        {
            set
            {
                // The corner radius is set before the URL so the new image appears with the
                // component's rounding: the size-type radius when rounding is enabled or forced,
                // otherwise 0.
                if (mediaComponentPreset.ThumbnailImage != null)
                {
                    mediaComponentPreset.ThumbnailImage.UnitCornerRadius = isRoundCornerEnabled || isRoundCornerForceEnabled ? Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType) : 0;
                    mediaComponentPreset.ThumbnailImage.ResourceUrl = value;
                }
            }
            get
            {
                return mediaComponentPreset.ThumbnailImage == null ? null : mediaComponentPreset.ThumbnailImage.ResourceUrl;
            }
        }

        private bool privateUIPlateDisabled
        {
            set
            {
                // Repeating the current value returns early, so the plate is not created or
                // detached twice.
                if (uIPlateDisabled == value) return;
                uIPlateDisabled = value;
                if (uIPlateDisabled == false)
                {
                    // CreateCommonUIPlate only builds the plate; ApplyComponentStateSpec then
                    // attaches it if the current state is focused.
                    CreateCommonUIPlate();
                    ApplyComponentStateSpec(State.CurrentState);
                }
                else
                {
                    // Only detaches a plate that is attached; commonUIplateAdded is reset either
                    // way so IsMyUIPlate turns false.
                    if (commonUIplate != null && commonUIplateAdded == true)
                    {
                        commonUIplate.Unparent();
                    }
                    commonUIplateAdded = false;
                }
            }
            get
            {
                return uIPlateDisabled;
            }
        }

        private Layout privateAdditionalInfo
        {
            set
            {
                // When the preset has no AdditionalInfo yet, a default one is created and added to
                // RootLayout before the field is set to the given value.
                if (mediaComponentPreset.AdditionalInfo == null)
                {
                    mediaComponentPreset.AdditionalInfo = mediaComponentPreset.CreateAdditionalInfo();

                    mediaComponentPreset.RootLayout?.Add(mediaComponentPreset.AdditionalInfo);
                }
                mediaComponentPreset.AdditionalInfo = value;
            }
            get
            {
                // Lazy creation on read means AdditionalInfo never returns null while the preset
                // exists, so privateAdditionalInfoContent always has a container to add to.
                if (mediaComponentPreset.AdditionalInfo == null)
                {
                    mediaComponentPreset.AdditionalInfo = mediaComponentPreset.CreateAdditionalInfo();

                    mediaComponentPreset.RootLayout?.Add(mediaComponentPreset.AdditionalInfo);
                }
                return mediaComponentPreset.AdditionalInfo;
            }
        }

        private ComponentBase privateAdditionalInfoContent
        {
            set
            {
                // Goes through the public AdditionalInfo getter, which falls back to
                // privateAdditionalInfo and creates the container on first use.
                AdditionalInfo.Add(value);
            }
        }
        #endregion PrivatePropertys
        #region OverrideFunctions
        /// <summary>
        /// The preset is cast with as, so any preset type other than CMedia01 leaves
        /// mediaComponentPreset null.
        /// </summary>
        internal override void InitializeComponent(PresetBase preset)
        {
            mediaComponentPreset = preset as CMedia01;
        }

        internal override void ApplyComponentStateSpec(string currentState, FluxAnimationPlayer animator = null)
        {
            // Matching uses Contains, so any state string that includes the focused name attaches
            // the plate, and every other state detaches it.
            if (currentState.Contains(StateUtility.Focused))
            {
                AddCommonUIPlate();
            }
            else
            {
                RemoveCommonUIPlate();
            }
            // Radius rule used throughout: the size-type radius when rounding is enabled or
            // forced, otherwise 0.
            UnitCornerRadius = isRoundCornerEnabled || isRoundCornerForceEnabled ? Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType) : 0;
            ApplyCommonStrokeViewStateSpec(currentState);

            base.ApplyComponentStateSpec(currentState, animator);
        }

        internal override Color GetPlaneColor()
        {
            // The plate's colour is used only while the plate is attached and not disabled;
            // otherwise the base colour applies.
            if (IsMyUIPlate)
            {
                return commonUIplate.PlaneColorInternal;
            }
            else return base.GetPlaneColor();
        }

        internal override void SetPlaneColor(Color color)
        {
            // Outside a focused state, or with no attached plate, the colour is silently ignored.
            if (State.CurrentState.Contains(StateUtility.Focused) && IsMyUIPlate)
            {
                commonUIplate.PlaneColorInternal = color;
            }
        }

        internal override void HandleHighcontrast(bool isHighcontrast)
        {
            // High contrast adds an inner line on top of the content; leaving high contrast
            // destroys it and clears the field through the ref argument.
            if (isHighcontrast == true)
            {
                CreateHighContrastInnerLine();
            }
            else
            {
                DestroyUtility.DestroyView<InnerLine>(ref innerLine);
            }
        }

        internal override int UpdateRoundCornerEnabledState(bool isRoundCornerEnabled)
        {
            // The radius computed by the base is copied to the thumbnail and the inner line so
            // they keep the same rounding as the component.
            int r = base.UpdateRoundCornerEnabledState(isRoundCornerEnabled);

            if (mediaComponentPreset.ThumbnailImage != null)
            {
                mediaComponentPreset.ThumbnailImage.UnitCornerRadius = r;
            }
            UpdateInnerLineCornerRadius(r);


            return r;
        }

        internal override void UpdateRoundCornerForceEnabledState(bool isRoundCornerForceEnabled)
        {
            // Only a true value has any effect, so once forcing is on, a later false call leaves
            // isRoundCornerForceEnabled and the radii unchanged.
            if (isRoundCornerForceEnabled == false) return;

            this.isRoundCornerForceEnabled = isRoundCornerForceEnabled;

            int unitRadius = Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType);
            this.UnitCornerRadius = unitRadius;
            if (mediaComponentPreset.ThumbnailImage != null)
            {
                mediaComponentPreset.ThumbnailImage.RoundCornerForceEnabled = isRoundCornerForceEnabled;
                mediaComponentPreset.ThumbnailImage.UnitCornerRadius = unitRadius;
            }
            UpdateInnerLineCornerRadius(unitRadius);
        }

        internal override void UpdateCommonStrokeViewSize()
        {
            // The stroke view gets fixed sizes so it follows GetCommonStrokeWidth and
            // GetCommonStrokeHeight instead of resizing with its parent.
            if (commonStrokeView == null) return;
            commonStrokeView.WidthResizePolicy = ResizePolicyType.Fixed;
            commonStrokeView.HeightResizePolicy = ResizePolicyType.Fixed;
            commonStrokeView.SizeWidth = GetCommonStrokeWidth();
            commonStrokeView.SizeHeight = GetCommonStrokeHeight();
        }

        internal override void UpdateStrokeEnabledState(bool isStrokeEnabled)
        {
            // The stroke view is created only when CheckStrokeEnabled accepts the new value.
            if (CheckStrokeEnabled(isStrokeEnabled) == false) return;
            CreateCommonStrokeView();
        }

        internal override UnitCornerRadiusSizeTypes UnitCornerRadiusSizeTypeInternal
        {
            set
            {
                // Repeating the same size type returns early, so no radii are recomputed.
                if (value == unitCornerRadiusSizeType) return;
                unitCornerRadiusSizeType = value;

                // Radii of the component, an attached plate and the inner line change only when
                // rounding is enabled or forced; the stroke view's type below is updated
                // regardless of rounding.
                if (isRoundCornerEnabled || isRoundCornerForceEnabled == true)
                {
                    UnitCornerRadius = Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType);

                    if (commonUIplate != null && commonUIplateAdded == true) commonUIplate.UnitRadius = Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType);
                    UpdateInnerLineCornerRadius(Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType));
                }
                if (isStrokeEnabled == true && commonStrokeView != null)
                {
                    commonStrokeView.CornerRadiusType = unitCornerRadiusSizeType;
                }
                 
            }
            get
            {
                return unitCornerRadiusSizeType;
            }
        }
#endregion OverrideFunctions
        #region PrivateFunctions  
        private void Initiailize()
        {
            // Touch, tap and hover input and the default focus and select motions are all enabled
            // for every instance.
            Focusable = true;
            InputEnabler["Touch"] = true;
            InputEnabler["Tap"] = true;
            InputEnabler["Hover"] = true;

            DefaultFocusMotionEnabled = true;
            DefaultSelectMotionEnabled = true;


            //Set current mainContentVisible to true, So following hide function is enable.
            mainContentVisible = true;
            // Leaves MainContents hidden and the thumbnail fully opaque, the starting look of
            // every instance.
            HideMainContent();

            // The inner line is created up front when high contrast is already on, since
            // HandleHighcontrast runs only on later changes.
            if (SystemProperty.Instance.HighContrast)
            {
                CreateHighContrastInnerLine();
            }

            if (uIPlateDisabled == false)
            {
                CreateCommonUIPlate();
            }

            // Stroke support is turned on while rounded corners start off; ApplyComponentStateSpec
            // and the radius overrides read these flags later.
            enableCommonStrokeView = true;
            RoundCornerEnabled = false;
        }
        private void CreateHighContrastInnerLine()
        {
            // Creates the inner line once; repeated calls with a live line do nothing.
            if (innerLine == null)
            {
                innerLine = new InnerLine() { Name="InnerLine", WidthResizePolicy = ResizePolicyType.KeepSizeFollowingParent, HeightResizePolicy = ResizePolicyType.KeepSizeFollowingParent};
                this.Add(innerLine);
                // The new line takes the current radius and state so it matches the component
                // immediately, and is raised to draw above the content.
                innerLine.UnitCornerRadius = isRoundCornerEnabled || isRoundCornerForceEnabled ? Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType) : 0;
                //apply states
                innerLine.PropagateState(State.CurrentState);
                innerLine.RaiseToTop();
            }
        }
        private void OnStateChanged(string from, string to)
        {
            FluxLogger.DebugP("StateChanged : [%s1].[%s2] [%s3] -> [%s4]", s1: this.GetTypeName(), s2: Name, s3: from, s4: to);

            // A transition to the same state is ignored; any real change hides the content, so
            // shown video does not carry into the new state.
            if (from.Equals(to)) return;

            HideMainContent();
        }
        internal override void onStateChangeAnimationFinished(object sender, EventArgs e)
        {
            base.onStateChangeAnimationFinished(sender, e);

            // During a long key press the finish event is withheld, so StateChangeFinished
            // listeners do not run on every repeated transition.
            if (RepeatKeyManager.Instance.LongPressed)
            {
                FluxLogger.DebugP("[%s1] LongPressed:[%d1]", d1: RepeatKeyManager.Instance.LongPressed ? 1 : 0, s1: sender.ToString());
                return;
            }

            FluxLogger.DebugP("[%s1]. [%s2]", s1: sender.ToString(), s2: State.CurrentState);

            if (StateChangeFinished != null)
            {
                StateChangeFinished(this, null);
            }
        }
        private void AddCommonUIPlate()
        {
            // The three checks keep the plate from being added twice or added while disabled.
            if (commonUIplate != null && commonUIplateAdded == false && uIPlateDisabled == false)
            {

                // Both shadows of the focused state follow enableUIPlateShadow, which is always
                // true.
                commonUIplate.UpdateStatePropertyInternal(StateUtility.Focused, "Shadow1Visible", enableUIPlateShadow);
                commonUIplate.UpdateStatePropertyInternal(StateUtility.Focused, "Shadow2Visible", enableUIPlateShadow);

                mediaComponentPreset.RootLayout?.Add(commonUIplate);
                commonUIplate.Show();
                UpdateRectUIPlateSize();
                // The plate is sized first and then lowered to the bottom, so it sits behind the
                // thumbnail and main content.
                commonUIplate.LowerToBottom();

                // The plate receives the current state and is flagged as added before its corner
                // radius is applied.
                commonUIplate.PropagateState(State.CurrentState);
                commonUIplateAdded = true;
                commonUIplate.UnitRadius = isRoundCornerEnabled || isRoundCornerForceEnabled == true ? Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType) : 0;
            }
        }
        private void RemoveCommonUIPlate()
        {
            // Only a plate this component attached and has not disabled is detached.
            if (IsMyUIPlate)
            {
                commonUIplate.Unparent();
                commonUIplateAdded = false;
            }
        }
        public void ShowMainContent()
        {
            ShowMainContentWithTime();
        }
        public void ShowMainContentWithTime(int startTime = 0, int endTime = 400)
        {
            // The delay must come before the end time: the defaults 0 and 400 pass, while 400 and
            // 400 throw.
            if(startTime >= endTime)
            {
                throw new InvalidOperationException($"delay : {startTime} should be smaller than duration {endTime}");
            }
            // Already visible content returns at once, so a repeated call neither restarts the
            // fade nor resumes the video again.
            if (mainContentVisible == true)
            {
                FluxLogger.DebugP("mainContentVisible:[%d1]", d1: mainContentVisible ? 1 : 0);
                return;
            }

            // The fade-out player is created on first use and reused, cleared before each new
            // fade.
            if (fadeoutAnimation == null)
            {
                fadeoutAnimation = new FluxAnimationPlayer(MotionTypes.FadeOut_03);
            }

            // Stops running animations without firing the morph finish handler.
            StopAnimation();

            if (mediaComponentPreset.ThumbnailImage != null)
            {
                if (EnableAlternativeResourceFadeMotion == true)
                {
                    fadeoutAnimation.Clear();

                    MotionSpec spec;
                    // The fade takes its property, target value and curve from the FadeOut_03 spec
                    // and runs between startTime and endTime; if the spec is missing, the player
                    // is played with no animations.
                    if (MotionSpec.specTable.TryGetValue(MotionTypes.FadeOut_03, out spec))
                    {
                        fadeoutAnimation.AnimateTo(mediaComponentPreset.ThumbnailImage,
                        spec.Property, spec.To, startTime, endTime, spec.Curve);
                    }
                    fadeoutAnimation.Play();
                }
                else
                {
                    mediaComponentPreset.ThumbnailImage.Opacity = 0;
                }
            }

            // MainContents is shown right away, under the fading thumbnail, so the content is
            // revealed as the thumbnail fades.
            mediaComponentPreset.MainContents?.Show();

            mediaComponentPreset.RootLayout?.UpdateLayout();

            // Video with a body gets the current corner radius before it resumes.
            var videoCanvasView = mainContentView as VideoCanvasView;
            if (videoCanvasView != null && videoCanvasView.HasBody())
            {
                videoCanvasView.UnitCornerRadius = isRoundCornerEnabled || isRoundCornerForceEnabled == true ? Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType) : 0;
                videoCanvasView.Resume();
                FluxLogger.DebugP("[%s1],[%d1]:Resume, Size:[%d2]x[%d3], [%d4]x[%d5]", d1: videoCanvasView.ID, d2: (int)videoCanvasView.SizeWidth, d3: (int)videoCanvasView.SizeHeight, d4: videoCanvasView.UnitSize.Width, d5: videoCanvasView.UnitSize.Height, s1: videoCanvasView.GetTypeName());
            }
            // Setting the flag last makes HideMainContent act on the next state change.
            mainContentVisible = true;

            innerLine?.RaiseToTop();
        }
        public void ShowMainContentWithMorphing(int morphUnitWidth)
        {
            ShowMainContentWithMorphingWithTime(morphUnitWidth);
        }

        public void ShowMainContentWithMorphingWithTime(int morphUnitWidth, int startTime = 0, int endTime = 400)
        {
            // Same timing rule as ShowMainContentWithTime; unlike it, this method has no
            // already-visible guard and always restarts the morph.
            if (startTime >= endTime)
            {
                throw new InvalidOperationException($"delay : {startTime} should be smaller than duration {endTime}");
            }
            if (fadeoutAnimation == null)
            {
                fadeoutAnimation = new FluxAnimationPlayer(MotionTypes.FadeOut_03);
            }
            // The finish handler is subscribed only when the morph player is created, so it is
            // attached once per player.
            if (morphAnimation == null)
            {
                morphAnimation = new FluxAnimationPlayer(MotionTypes.Basic_01);
                morphAnimation.Finished += OnMorphAnimationFinished;
            }

            StopAnimation();

            if (mediaComponentPreset.ThumbnailImage != null)
            {
                if(EnableAlternativeResourceFadeMotion == true)
                {
                    fadeoutAnimation.Clear();

                    MotionSpec spec;
                    if (MotionSpec.specTable.TryGetValue(MotionTypes.FadeOut_03, out spec))
                    {
                        fadeoutAnimation.AnimateTo(mediaComponentPreset.ThumbnailImage,
                        spec.Property, spec.To, startTime, endTime, spec.Curve);
                    }
                    fadeoutAnimation.Play();
                }
                else
                {
                    mediaComponentPreset.ThumbnailImage.Opacity = 0;
                }

                // The root layout anchoring is set only when a thumbnail exists; in right-to-left
                // layouts it is pinned to the top right.
                if (UIDirection == UIDirection.RTL)
                {
                    mediaComponentPreset.RootLayout.PositionUsesPivotPoint = true;
                    mediaComponentPreset.RootLayout.ParentOrigin = Tizen.NUI.PivotPoint.TopRight;
                    mediaComponentPreset.RootLayout.PivotPoint = Tizen.NUI.PivotPoint.TopRight;
                }
                else
                {
                    mediaComponentPreset.RootLayout.PositionUsesPivotPoint = false;
                    mediaComponentPreset.RootLayout.ParentOrigin = Tizen.NUI.PivotPoint.TopLeft;
                    mediaComponentPreset.RootLayout.PivotPoint = Tizen.NUI.PivotPoint.Center;
                }
            }
            // The plate and additional info are hidden during the morph and restored by
            // OnMorphAnimationFinished.
            if(IsMyUIPlate)
            {
                commonUIplate?.Hide();
            }

            // Remembers whether additional info was visible, so the finish handler shows it again
            // only in that case.
            additionalInfoVisible = mediaComponentPreset.AdditionalInfo != null? mediaComponentPreset.AdditionalInfo.Visibility : false;
            mediaComponentPreset.AdditionalInfo?.Hide();
            // The target width is given in units and converted to pixels; the finish handler also
            // uses it as the final root layout width.
            morphPixelWidth = DisplayMetrics.Instance.UnitToPixel(morphUnitWidth);

            var videoCanvasView = mainContentView as VideoCanvasView;
            if (videoCanvasView != null && videoCanvasView.HasBody())
            {
                // The video starts at the root layout's current size, and only its width is
                // animated to the target.
                videoCanvasView.SizeWidth = mediaComponentPreset.RootLayout.SizeWidth;
                videoCanvasView.SizeHeight = mediaComponentPreset.RootLayout.SizeHeight;

                videoCanvasView.UnitCornerRadius = isRoundCornerEnabled || isRoundCornerForceEnabled == true ? Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType) : 0;
                morphPixelWidth = DisplayMetrics.Instance.UnitToPixel(morphUnitWidth);

                morphAnimation.AnimateTo(videoCanvasView, "SizeWidth", (float)morphPixelWidth);
                // The stroke view morphs with the video only when strokes are enabled and the
                // state is hovered or focused, when the stroke is in use.
                if (isStrokeEnabled == true)
                {
                    if (State.CurrentState.Contains(StateUtility.Hovered) ||
                        State.CurrentState.Contains(StateUtility.Focused))
                    {
                        if (commonStrokeView != null)
                        {
                            morphAnimation.AnimateTo(commonStrokeView, "SizeWidth", morphPixelWidth);
                        }
                    }
                }
                
            }
            // Played even when nothing was queued, e.g. when the main content is not a video with
            // a body.
            morphAnimation.Play();

            mainContentVisible = true;

            innerLine?.RaiseToTop();
        }
        /// <summary>
        /// Holds the target width from the last morph so OnMorphAnimationFinished can commit it.
        /// </summary>
        private int morphPixelWidth = 0;
        /// <summary>
        /// Runs when the morph ends, or synchronously from StopAnimation(true); it makes the
        /// morphed width permanent.
        /// </summary>
        private void OnMorphAnimationFinished(object sender, EventArgs e)
        {
            FluxLogger.DebugP("morphPixelWidth: [%d1]", d1: morphPixelWidth);

            if (additionalInfoVisible == true && mediaComponentPreset.AdditionalInfo != null)
            {
                mediaComponentPreset.AdditionalInfo.Show();
            }

            if (IsMyUIPlate)
            {
                commonUIplate?.Show();
            }

            // The root layout takes the morph width, and the video and stroke view are then
            // matched to the root's laid-out size.
            mediaComponentPreset.RootLayout.SizeWidth = morphPixelWidth;

            mediaComponentPreset.MainContents?.Show();

            mediaComponentPreset.RootLayout?.UpdateLayout();

            VideoCanvasView videoCanvasView = mainContentView as VideoCanvasView;
            if (videoCanvasView != null && videoCanvasView.HasBody())
            {
                Layout rootLayoutItem = mediaComponentPreset.RootLayout;
                if (rootLayoutItem != null)
                {
                    videoCanvasView.SizeWidth = rootLayoutItem.SizeWidth;
                    videoCanvasView.SizeHeight = rootLayoutItem.SizeHeight;
                    videoCanvasView.UnitCornerRadius = isRoundCornerEnabled || isRoundCornerForceEnabled == true ? Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType) : 0;

                    if (isStrokeEnabled == true)
                    {
                        if ((State.CurrentState.Contains(StateUtility.Hovered)
                            || State.CurrentState.Contains(StateUtility.Focused))
                            && commonStrokeView != null)
                        {
                            commonStrokeView.SizeWidth = rootLayoutItem.SizeWidth;
                            commonStrokeView.SizeHeight = rootLayoutItem.SizeHeight;

                            commonStrokeView.UnitCornerRadius = isRoundCornerEnabled || isRoundCornerForceEnabled == true ? Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType) : 0;
                        }
                    }
                }

                // Video resumes only after its size and radius are final.
                videoCanvasView.Resume();
            }

        }

        /// <summary>
        /// Returns early when already hidden; Initiailize sets the flag true beforehand so the
        /// first call takes effect.
        /// </summary>
        public void HideMainContent()
        {
            FluxLogger.DebugP("[%s1].[%d1] mainContentVisible:[%d2]", d1: base.ID, d2: mainContentVisible ? 1 : 0, s1: this.GetTypeName());

            if (mainContentVisible == false)
            {
                return;
            }

            // Passing true finishes an interrupted morph through OnMorphAnimationFinished,
            // restoring the root width, additional info and plate; that handler resumes video,
            // which the pause below then undoes.
            StopAnimation(true);

            mediaComponentPreset.MainContents?.Hide();

            if (mediaComponentPreset.ThumbnailImage != null)
            {
                // The thumbnail is made fully opaque at once, undoing any fade, with the current
                // rounding.
                mediaComponentPreset.ThumbnailImage.Opacity = 1.0f;
                mediaComponentPreset.ThumbnailImage.UnitCornerRadius = isRoundCornerEnabled || isRoundCornerForceEnabled == true ? Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType) : 0;
            }

            var videoCanvasView = mainContentView as VideoCanvasView;
            if (videoCanvasView != null && videoCanvasView.HasBody())
            {
                videoCanvasView.Pause();
                FluxLogger.DebugP("[%s1],[%d1], videoCanvasView.Pause()", d1: videoCanvasView.ID, s1: videoCanvasView.GetType()?.Name);
            }

            mainContentVisible = false;

            innerLine?.RaiseToTop();
        }

        /// <summary>
        /// True only when a plate exists, is attached and is not disabled; plate colour, sizing and
        /// removal all depend on it.
        /// </summary>
        bool IsMyUIPlate { get { return commonUIplate != null && commonUIplateAdded == true && uIPlateDisabled == false; } }
        /// <summary>
        /// Only players that are playing are reset; the morph finish handler runs only when a morph
        /// was actually interrupted and the caller asks for it.
        /// </summary>
        private void StopAnimation(bool needFinishedCallback = false)
        {
            FluxLogger.DebugP("");

            if (fadeoutAnimation?.State == FluxAnimationPlayer.States.Playing)
            {
                fadeoutAnimation.Reset(FluxAnimationPlayer.EndActions.StopFinal);
            }
            if (morphAnimation?.State == FluxAnimationPlayer.States.Playing)
            {
                morphAnimation.Reset(FluxAnimationPlayer.EndActions.StopFinal);
                if (needFinishedCallback == true)
                {
                    OnMorphAnimationFinished(this, new EventArgs());
                }
            }
        }

        public override void UpdateLayout()
        {
            // After the base layout, an attached plate is resized to the new bounds and the inner
            // line is kept above everything.
            base.UpdateLayout();
            if (IsMyUIPlate)
            {
                UpdateRectUIPlateSize();
            }
            innerLine?.RaiseToTop();
        }

        private void UpdateInnerLineCornerRadius(int unitCornerRadius)
        {
            if (innerLine == null) return;
            innerLine.UnitCornerRadius = unitCornerRadius;
        }

        protected override void Dispose(DisposeTypes type)
        {
            // A second Dispose returns without touching the already cleared fields.
            if (disposed) return;
            if (type == DisposeTypes.Explicit)
            {
                //Called by User
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.
                if (mainContentView != null)
                {
                    mainContentView.Unparent();
                    mainContentView = null;
                }

                if(null != morphAnimation)
                {
                    // The handler is removed before the player is destroyed, so a late finish
                    // cannot run on a disposed component.
                    morphAnimation.Finished -= OnMorphAnimationFinished;
                }

                DestroyUtility.DestroyView<InnerLine>(ref innerLine);
                DestroyUtility.DestroyFluxAnimationPlayer<FluxAnimationPlayer>(ref fadeoutAnimation);
                DestroyUtility.DestroyFluxAnimationPlayer<FluxAnimationPlayer>(ref morphAnimation);
                // Detaches the plate while mediaComponentPreset is still set; the preset reference
                // is dropped last.
                RemoveCommonUIPlate();

                mediaComponentPreset = null;
            }

            //You must call base.Dispose(type) just before you leave from Dispose(DisposeTypes type) method.
            //The base.Dispose(type) should be called when the object is not disposed.
            base.Dispose(type);
        }
        #endregion
        #region Properties  
        /// <summary>
        /// Holds the preset's layout parts such as RootLayout, MainContents, ThumbnailImage and
        /// AdditionalInfo; nearly every member reads it.
        /// </summary>
        MediaPresetBase mediaComponentPreset;
        FluxView mainContentView;
        bool uIPlateDisabled = false;

        FluxAnimationPlayer fadeoutAnimation;
        FluxAnimationPlayer morphAnimation;

        /// <summary>
        /// Guards ShowMainContentWithTime and HideMainContent so each acts only on a real
        /// visibility change.
        /// </summary>
        bool mainContentVisible = false;
        /// <summary>
        /// Records additional info visibility across a morph, since the morph hides it.
        /// </summary>
        bool additionalInfoVisible = false;

        InnerLine innerLine = null;

        /// <summary>
        /// Always true, so both focused-state plate shadows are always shown.
        /// </summary>
        private readonly bool enableUIPlateShadow = true;
        #endregion
    }
}
