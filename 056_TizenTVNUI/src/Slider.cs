/*
 * Builds a TV slider control out of NUI views: a track root that holds background, loading and
 * filled tracks, a draggable thumb, a value tooltip and up to four corner captions, plus a low and
 * a high indicator (image or text) at the two ends. Configuration arrives as an Attributes object
 * that OnUpdate merges into sliderAttrs; ApplyComponents then lays out every part, and UpdateValue
 * turns the current, minimum, maximum and loading values into track lengths and thumb and tooltip
 * positions. Most public setters store a per-instance override that wins over the attribute value,
 * then re-run only the layout step it affects. Touches on the background track and pans on the
 * thumb map pixel offsets back to values through the shared currentSlidedOffset field, and pans
 * are reported through PanGestureEvent. Focus and hover swap the thumb image or play a frame
 * animation built from focus-in and focus-out image lists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;


namespace Tizen.TV.NUI
{
    /// <summary>
    /// Represents slider.
    /// </summary>
    /// <since_tizen> 5 </since_tizen>
    public class Slider : Control
    {
        /// <summary>
        /// Get static instance.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        static private Slider CreateInstance()
        {
            // The cast selects the Attributes constructor. Both public constructors take a
            // reference-type argument, so a bare null would be ambiguous between them and would
            // not compile. Each call builds a new slider with no attributes passed in.
            return new Slider((Attributes)null);
        }

        /// <summary>
        /// Parent of the background, loading and filled tracks, the thumb, the tooltip and the
        /// corner captions. It spans the slider minus the two indicator areas, so every offset
        /// inside it is measured from the end where the low indicator sits: the left edge when
        /// horizontal, the bottom edge when vertical.
        /// </summary>
        View trackRootView = null;
        /// <summary>
        /// Full-length track. It is the only track given a fixed length in
        /// UpdateTrackComponentObject, and the only view with a touch handler; ChangeValueByTouch
        /// turns the local touch position on it into a value.
        /// </summary>
        ImageView bgTrack = null;
        /// <summary>
        /// Filled part of the track. UpdateValue, CalculateCurrentValue and ChangeValueByTouch set
        /// its length to the offset of the current value, and a pan start reads that length back as
        /// the offset the drag begins from.
        /// </summary>
        ImageView slidedTrack = null;
        /// <summary>
        /// Second partial track, sized from LoadingValue. UpdateValue resizes it only when the
        /// loading value lies inside the minimum-maximum range; otherwise it keeps whatever length
        /// it had before.
        /// </summary>
        ImageView loadingTrack = null;

        /// <summary>
        /// Low-end indicator. The root is a direct child of the slider, not of the track root, and
        /// holds either an image view or a text label, which UpdateIndicatorComponents creates on
        /// demand depending on the indicator style.
        /// </summary>
        View lowIndicatorRootView = null;
        ImageView lowIndicatorImageView = null;
        TextLabel lowIndicatorTextView = null;

        /// <summary>
        /// High-end counterpart of the low indicator, positioned so that it ends flush with the far
        /// edge of the slider.
        /// </summary>
        View highIndicatorRootView = null;
        ImageView highIndicatorImageView = null;
        TextLabel highIndicatorTextView = null;

        /// <summary>
        /// Value bubble kept centred on the thumb's line along the track. Its text is the current
        /// value, unless customised text mode is on, in which case it shows TooltipText.
        /// </summary>
        Tooltip tooltip = null;

        /// <summary>
        /// Frame animation attached to the thumb only while a focus-in or focus-out image list
        /// plays. Its FPS and looping settings come from the attributes through
        /// UpdateAnimationAttrs.
        /// </summary>
        FrameAnimation thumbAni = null;
        /// <summary>
        /// Draggable knob. The pan detector is attached to it, so drags start only on the thumb,
        /// while single touches are handled on the background track.
        /// </summary>
        ImageView thumbImage = null;

        /// <summary>
        /// Optional captions at the four corners of the track. Each is created lazily the first
        /// time its matching sub-text string is applied while non-null, and all four are children
        /// of the track root.
        /// </summary>
        TextLabel textTopLeft = null;
        TextLabel textTopRight = null;
        TextLabel textBottomLeft = null;
        TextLabel textBottomRight = null;

        /// <summary>
        /// Created once in Initialize and attached to the thumb. ApplyPanGestureDetectorDirection
        /// adds the pan axis that matches the slider direction each time ApplyComponents runs.
        /// </summary>
        PanGestureDetector panGestureDetector;
        /// <summary>
        /// Private delegate behind PanGestureEvent. OnPanGestureEvent invokes it with the value
        /// computed for each started or continuing pan.
        /// </summary>
        EventHandler<PanGestureEventArgs> panGestureEventHandler;

        /// <summary>
        /// Implement pan gesture event argument.
        /// </summary>
        public class PanGestureEventArgs : EventArgs
        {
            /// <summary>
            /// current value.
            /// </summary>
            public int currentValue;
        }

        /// <summary>
        /// Pan gesture event.
        /// </summary>
        public event EventHandler<PanGestureEventArgs> PanGestureEvent
        {
            add
            {
                panGestureEventHandler += value;
            }
            remove
            {
                panGestureEventHandler -= value;
            }
        }

        /// <summary>
        /// Length in pixels of the filled part along the track, measured from the track start.
        /// UpdateValue writes it after drawing, a pan start reloads it from the filled track, pan
        /// moves add displacements to it and a touch replaces it, before each is converted back to
        /// a value.
        /// </summary>
        float currentSlidedOffset = 0.0f;

        /// <summary>
        /// These stay null until their property is set. UpdateValue draws nothing until current,
        /// minimum and maximum all have a value; an unset loading value is treated as zero.
        /// </summary>
        int? curValue = null;
        int? loadingValue = null;
        int? minValue = null;
        int? maxValue = null;

        /// <summary>
        /// Kind of content placed in both indicator roots. Null, which is also what
        /// CurrentIndicatorStyle returns when the attributes name none, still gets image views, but
        /// UpdateIndicatorImageURL sets images only for Image; Text gets labels.
        /// </summary>
        internal enum IndicatorStyle
        {
            Null = 0,
            Image = 1,
            Text = 2,
        }

        /// <summary>
        /// Named slider styles. Within this class only Slider_WhiteH_Expand changes behaviour: it
        /// lets the per-instance thumb and track image URLs and the per-instance focus image arrays
        /// take part.
        /// </summary>
        internal enum StyleType
        {
            None = 0,
            Slider_WhiteH = 1,
            SliderPlayback_White = 2,
            Slider_WhiteFull = 3,
            Slider_WhiteV = 4,
            Slider_WhiteH_Expand = 5,
        }

        /// <summary>
        /// Direction of slider.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public enum DirectionType
        {
            /// <summary>
            /// Slider is horizontal.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            Horizontal = 0,
            /// <summary>
            /// Slider is vertical.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            Vertical = 1,
        }

        /// <summary>
        /// Currently support only 2 types.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public enum IndicatorTypes
        {
            /// <summary>
            /// Indicator is Arrow type
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            Arrow = 0,
            /// <summary>
            /// Indicator is Sign type
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            Sign = 1,
        }

        /// <summary>
        /// Where the tooltip displayed accord to thumb.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public enum TooltipPosition
        {
            /// <summary>
            /// Tooltip above thumb
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            Top = 0,
            /// <summary>
            /// Tooltip under thumb
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            Bottom = 1,
            /// <summary>
            /// Tooltip left of thumb
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            Left = 2,
            /// <summary>
            /// Tooltip right of thumb
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            Right = 3,
        }

        /// <summary>
        /// Attributes for slider.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public new class Attributes : Control.Attributes
        {
            /// <summary>
            /// Slider direction.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public DirectionType? Direction = null;
            /// <summary>
            /// Indicator size.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public Tizen.NUI.Size IndicatorSize = null;
            /// <summary>
            /// Indicator types.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public IndicatorTypes? IndicatorType = null;
            /// <summary>
            /// Thumb size.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public Tizen.NUI.Size ThumbSize = null;
            /// <summary>
            /// Tooltip position.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public TooltipPosition? TooltipPos = null;
            /// <summary>
            /// Thickness of Track.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public float? TrackThick = null;
            /// <summary>
            /// Space between track and indicator.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public float? SpaceBetweenTrackAndIndicator = null;

            /// <summary>
            /// Low Indicator arrow image URL.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public string IndicatorLowArrowImageURL = null;
            /// <summary>
            /// High Indicator arrow image URL.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public string IndicatorHighArrowImageURL = null;
            /// <summary>
            /// Low Indicator sign image URL.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public string IndicatorLowSignImageURL = null;
            /// <summary>
            /// High Indicator sign image URL.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public string IndicatorHighSignImageURL = null;

            /// <summary>
            /// Text attribute.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public TextAttributes IndicatorTextAttrs = null;

            /// <summary>
            /// Background color of track.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public Tizen.NUI.Color BgTrackColor = null;
            /// <summary>
            /// Slided color of track.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public Tizen.NUI.Color SlidedTrackColor = null;
            /// <summary>
            /// Loading color of track.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public Tizen.NUI.Color LoadingTrackColor = null;

            /// <summary>
            /// recorded image path list of Focus-In state.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public string[] FocusInImagePathList = null;
            /// <summary>
            /// recorded image path list of Focus-Out state.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public string[] FocusOutImagePathList = null;

            /// <summary>
            /// Internal fields can be set only by code in the same assembly; as with the public
            /// ones, null means unset. They select the tooltip and text styles and the enlarge and
            /// high-contrast variants used when looking those styles up.
            /// </summary>
            internal StyleType? style = null;
            internal string textStyle = null;
            internal bool? enlargeState = null;
            internal bool? highContrastState = null;
            internal string tooltipStyle = null;

            /// <summary>
            /// Thumb animation timing; UpdateAnimationAttrs copies each value to the frame
            /// animation only when it is present.
            /// </summary>
            internal int? animationFPS = null;
            internal bool? animationLooping = null;

            /// <summary>
            /// Gap between thumb and tooltip, and gap between the track's centre line and the
            /// corner captions; both default to zero in the helpers that read them.
            /// </summary>
            internal float? spaceBetweenThumbAndTooltip = null;
            internal float? spaceBetweenTrackAndSubText = null;

            /// <summary>
            /// Indicator content kind; CurrentIndicatorStyle treats an unset value as
            /// IndicatorStyle.Null.
            /// </summary>
            internal IndicatorStyle? indicatorStyle = null;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public Attributes() : base()
            {
            }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="attrs">the input attributes.</param>
            /// <since_tizen> 5 </since_tizen>
            public Attributes(Attributes attrs) : base(attrs)
            {
                // A null source leaves every field null, giving the same result as the
                // parameterless constructor.
                if (null == attrs)
                {
                    return;
                }
                // Only non-null fields are copied, which on this fresh instance amounts to a full
                // copy. Text attributes and the two image path arrays are cloned, while sizes,
                // colours and strings are assigned by reference and so are shared with the source.
                SetAttributesForPositionRelated(attrs);
                SetAttributesForURLAndColor(attrs);
                SetAttributesForStyleAndState(attrs);
            }

            /// <summary>
            /// Clone itself.
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public override Control.Attributes Clone()
            {
                // Goes through the copy constructor, so the clone and this instance do not share
                // text attributes or path arrays, but do share Size and Color objects.
                return new Attributes(this);
            }

            /// <summary>
            /// Every assignment below is guarded by a null test, so an unset field in the source
            /// never overwrites a value this instance already holds.
            /// </summary>
            private void SetAttributesForPositionRelated(Attributes attrs)
            {
                if (attrs.Direction != null)
                {
                    this.Direction = attrs.Direction;
                }
                if (attrs.IndicatorSize != null)
                {
                    IndicatorSize = attrs.IndicatorSize;
                }
                if (attrs.IndicatorType != null)
                {
                    IndicatorType = attrs.IndicatorType;
                }
                if (attrs.ThumbSize != null)
                {
                    ThumbSize = attrs.ThumbSize;
                }
                if (attrs.TooltipPos != null)
                {
                    TooltipPos = attrs.TooltipPos;
                }
                if (attrs.TrackThick != null)
                {
                    TrackThick = attrs.TrackThick;
                }
                if (attrs.SpaceBetweenTrackAndIndicator != null)
                {
                    SpaceBetweenTrackAndIndicator = attrs.SpaceBetweenTrackAndIndicator;
                }
            }

            private void SetAttributesForURLAndColor(Attributes attrs)
            {
                if (attrs.IndicatorLowArrowImageURL != null)
                {
                    IndicatorLowArrowImageURL = attrs.IndicatorLowArrowImageURL;
                }
                if (attrs.IndicatorHighArrowImageURL != null)
                {
                    IndicatorHighArrowImageURL = attrs.IndicatorHighArrowImageURL;
                }
                if (attrs.IndicatorLowSignImageURL != null)
                {
                    IndicatorLowSignImageURL = attrs.IndicatorLowSignImageURL;
                }
                if (attrs.IndicatorHighSignImageURL != null)
                {
                    IndicatorHighSignImageURL = attrs.IndicatorHighSignImageURL;
                }
                if (attrs.IndicatorTextAttrs != null)
                {
                    // Cloned so that later edits to the source's text attributes do not reach this
                    // copy.
                    IndicatorTextAttrs = attrs.IndicatorTextAttrs.Clone() as TextAttributes;
                }
                if (attrs.BgTrackColor != null)
                {
                    BgTrackColor = attrs.BgTrackColor;
                }
                if (attrs.SlidedTrackColor != null)
                {
                    SlidedTrackColor = attrs.SlidedTrackColor;
                }
                if (attrs.LoadingTrackColor != null)
                {
                    LoadingTrackColor = attrs.LoadingTrackColor;
                }
                if (attrs.FocusInImagePathList != null)
                {
                    // Array.Clone gives a new array holding the same path strings, so replacing
                    // entries in the source list leaves this list unchanged.
                    FocusInImagePathList = (string[])attrs.FocusInImagePathList.Clone();
                }
                if (attrs.FocusOutImagePathList != null)
                {
                    FocusOutImagePathList = (string[])attrs.FocusOutImagePathList.Clone();
                }
            }

            /// <summary>
            /// Style and state fields follow the same rule: copied only when the source holds a
            /// value.
            /// </summary>
            private void SetAttributesForStyleAndState(Attributes attrs)
            {
                if (attrs.textStyle != null)
                {
                    textStyle = attrs.textStyle;
                }
                if (attrs.enlargeState != null)
                {
                    enlargeState = attrs.enlargeState;
                }
                if (attrs.highContrastState != null)
                {
                    highContrastState = attrs.highContrastState;
                }
                if (attrs.tooltipStyle != null)
                {
                    tooltipStyle = attrs.tooltipStyle;
                }

                if (attrs.animationFPS != null)
                {
                    animationFPS = attrs.animationFPS;
                }
                if (attrs.animationLooping != null)
                {
                    animationLooping = attrs.animationLooping;
                }

                if (attrs.spaceBetweenThumbAndTooltip != null)
                {
                    spaceBetweenThumbAndTooltip = attrs.spaceBetweenThumbAndTooltip;
                }
                if (attrs.spaceBetweenTrackAndSubText != null)
                {
                    spaceBetweenTrackAndSubText = attrs.spaceBetweenTrackAndSubText;
                }

                if (attrs.indicatorStyle != null)
                {
                    indicatorStyle = attrs.indicatorStyle;
                }
                if (attrs.style != null)
                {
                    style = attrs.style;
                }
            }
        }

        /// <summary>
        /// Created via style or attribute.
        /// </summary>
        /// <param name="attrs">the style of slider</param>
        /// <since_tizen> 5 </since_tizen>
        public Slider(Attributes attrs = null) : base(attrs, "Slider")
        {
            TNLog.D($"Create with attributes");

            // If sliderAttrs is still null after the base constructor, it gets an empty instance
            // here, so later merges in UpdateAttributes always have a target to write into.
            if (null == sliderAttrs)
            {
                sliderAttrs = new Attributes();
            }

            // Initialize only creates and wires the child views; sizes, colours and positions are
            // set later, when OnUpdate runs ApplyComponents and UpdateValue.
            Initialize();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="style">the style of slider</param>
        /// <since_tizen> 5 </since_tizen>
        public Slider(string style) : base(style, "Slider")
        {
            // Same setup as the attribute constructor; the style name is only passed on to the
            // base class here.
            TNLog.D($"Create with sytle, style = {style}");

            if (null == sliderAttrs)
            {
                sliderAttrs = new Attributes();
            }

            Initialize();
        }

        /// <summary>
        /// Would override the OnUpdate function in the attribute.
        /// </summary>
        /// <param name="attrs">the new attribute of slider default nullptr.</param>
        /// <returns></returns>
        /// <since_tizen> 5 </since_tizen>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            // The pattern variable shadows the field of the same name: the incoming attributes are
            // merged into the field, every part is laid out again, and only then are value
            // positions recomputed, because UpdateValue reads the sizes and gaps the merge may
            // have changed. Attributes of any other type are ignored.
            if (attrs is Attributes sliderAttrs)
            {
                TNLog.D("update with attributes");
                UpdateAttributes(sliderAttrs);
                ApplyComponents();
                UpdateValue();
            }
        }

        /// <summary>
        /// Call the function when dispose test cast.
        /// </summary>
        /// <param name="type">dispose type</param>
        /// <returns></returns>
        /// <since_tizen> 5 </since_tizen>
        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            /// Release your own unmanaged resources here.
            /// You should not access any managed member here except static instance.
            /// because the execution order of Finalizes is non-deterministic.
            if (disposed)
            {
                // Once the disposed flag is set, a repeated call returns without touching any
                // view.
                return;
            }

            // Child views are torn down only on explicit disposal; other dispose types go straight
            // to the base class.
            if (type == DisposeTypes.Explicit)
            {
                //Called by User
                //Release your own managed resources here.

                if (thumbImage != null)
                {
                    // The detector is detached from the thumb and its handler removed before the
                    // thumb itself is disposed further down.
                    panGestureDetector.Detach(thumbImage);
                }

                panGestureDetector.Detected -= OnPanGestureDetected;
                panGestureDetector.Dispose();

                if (thumbAni != null)
                {
                    // Cancel stops the frame animation before it is detached from the thumb and
                    // dropped.
                    thumbAni.Stop(Tizen.NUI.Animation.EndActions.Cancel);
                    thumbAni.Detach();
                    thumbAni = null;
                }

                if (bgTrack != null)
                {
                    // Each track child is removed from trackRootView before being disposed;
                    // trackRootView itself survives until DisposeView, which runs after all of its
                    // children are gone.
                    bgTrack.TouchEvent -= OnTouchEvent;

                    trackRootView.Remove(bgTrack);
                    bgTrack.Dispose();
                    bgTrack = null;
                }

                if (loadingTrack != null)
                {
                    trackRootView.Remove(loadingTrack);
                    loadingTrack.Dispose();
                    loadingTrack = null;
                }

                if (slidedTrack != null)
                {
                    trackRootView.Remove(slidedTrack);
                    slidedTrack.Dispose();
                    slidedTrack = null;
                }

                if (thumbImage != null)
                {
                    trackRootView.Remove(thumbImage);
                    thumbImage.Dispose();
                    thumbImage = null;
                }

                if (tooltip != null)
                {
                    trackRootView.Remove(tooltip);
                    tooltip.Dispose();
                    tooltip = null;
                }

                if (textTopLeft != null)
                {
                    trackRootView.Remove(textTopLeft);
                    textTopLeft.Dispose();
                    textTopLeft = null;
                }

                if (textTopRight != null)
                {
                    trackRootView.Remove(textTopRight);
                    textTopRight.Dispose();
                    textTopRight = null;
                }

                if (textBottomLeft != null)
                {
                    trackRootView.Remove(textBottomLeft);
                    textBottomLeft.Dispose();
                    textBottomLeft = null;
                }

                if (textBottomRight != null)
                {
                    trackRootView.Remove(textBottomRight);
                    textBottomRight.Dispose();
                    textBottomRight = null;
                }

                // The handlers added in Initialize are removed before DisposeView releases the
                // remaining containers.
                HoverEvent -= OnHoverEvent;
                FocusGained -= OnFocusGained;
                FocusLost -= OnFocusLost;
                UIDirectionChangedEvent -= OnUIDirectionChangedEvent;

                DisposeView();
            } //release managed resources

            base.Dispose(type);
        }

        /// <summary>
        /// Releases the containers in child-before-parent order: the track root from the slider,
        /// then each indicator image or label from its root before that root is removed from the
        /// slider. Views that were never created are skipped by the null checks.
        /// </summary>
        private void DisposeView()
        {
            if (trackRootView != null)
            {
                Remove(trackRootView);
                trackRootView.Dispose();
                trackRootView = null;
            }

            if (lowIndicatorImageView != null)
            {
                lowIndicatorRootView.Remove(lowIndicatorImageView);
                lowIndicatorImageView.Dispose();
                lowIndicatorImageView = null;
            }

            if (lowIndicatorTextView != null)
            {
                lowIndicatorRootView.Remove(lowIndicatorTextView);
                lowIndicatorTextView.Dispose();
                lowIndicatorTextView = null;
            }

            if (lowIndicatorRootView != null)
            {
                Remove(lowIndicatorRootView);
                lowIndicatorRootView.Dispose();
                lowIndicatorRootView = null;
            }

            if (highIndicatorImageView != null)
            {
                highIndicatorRootView.Remove(highIndicatorImageView);
                highIndicatorImageView.Dispose();
                highIndicatorImageView = null;
            }

            if (highIndicatorTextView != null)
            {
                highIndicatorRootView.Remove(highIndicatorTextView);
                highIndicatorTextView.Dispose();
                highIndicatorTextView = null;
            }

            if (highIndicatorRootView != null)
            {
                Remove(highIndicatorRootView);
                highIndicatorRootView.Dispose();
                highIndicatorRootView = null;
            }
        }

        public DirectionType Direction
        {
            get
            {
                // Reads the attribute value directly, so it throws InvalidOperationException while
                // no direction has been supplied; layout code calls CurrentDirection instead,
                // which defaults to horizontal.
                return sliderAttrs.Direction.Value;
            }
        }

        IndicatorTypes? indicatorType = null;
        public IndicatorTypes IndicatorType
        {
            get
            {
                // A value set through this property wins over the attribute; with neither set,
                // reading Value throws.
                if (indicatorType.HasValue)
                {
                    return indicatorType.Value;
                }
                else
                {
                    return sliderAttrs.IndicatorType.Value;
                }
            }
            set
            {
                TNLog.D($"value = {value}");
                indicatorType = value;
                // Refreshes both indicator images so they switch between the arrow and sign URLs;
                // URLs set through LowIndicatorImageURL or HighIndicatorImageURL still take
                // precedence over either.
                UpdateIndicatorImageURL(true, true);
            }
        }

        bool stateTooltipEnabled = true;
        public bool StateTooltipEnabled
        {
            get
            {
                return stateTooltipEnabled;
            }
            set
            {
                TNLog.D($"value = {value}");
                // Shares its backing field with StateTooltipEnable. Showing also raises the
                // tooltip above its siblings; OnFocusGained and OnFocusLost later show or hide it
                // only while this flag is true.
                stateTooltipEnabled = value;
                if (tooltip != null)
                {
                    if (stateTooltipEnabled)
                    {
                        tooltip.RaiseToTop();
                        tooltip.Show();
                    }
                    else
                    {
                        tooltip.Hide();
                    }
                }
            }
        }

        TooltipPosition? tooltipPos = null;
        public TooltipPosition TooltipPos
        {
            get
            {
                // The per-instance value wins, then the attribute value, with no default here,
                // unlike CurrentTooltipPosition, which falls back to Top.
                if (tooltipPos.HasValue)
                {
                    return tooltipPos.Value;
                }
                else
                {
                    return sliderAttrs.TooltipPos.Value;
                }
            }
            set
            {
                TNLog.D($"value = {value}");
                tooltipPos = value;
                // The arrow side is set first, then UpdateValue moves the tooltip to the matching
                // side of the thumb.
                UpdateTooltipPosition();
                UpdateValue();
            }
        }

        bool stateTooltipTextCustomizedEnabled = false;
        public bool StateTooltipTextCustomizedEnabled
        {
            get
            {
                return stateTooltipTextCustomizedEnabled;
            }
            set
            {
                TNLog.D($"value = {value}");
                stateTooltipTextCustomizedEnabled = value;
                // The flag decides, in every value update, whether the tooltip shows the number or
                // TooltipText, and the tooltip's IsNaturalWidth is switched along with it.
                if (stateTooltipTextCustomizedEnabled)
                {
                    tooltip.IsNaturalWidth = true;
                }
                else
                {
                    tooltip.IsNaturalWidth = false;
                }
                // UpdateValue rewrites the tooltip text for the new mode; if the values are not
                // all set yet, the text is not updated until they are.
                UpdateValue();
            }
        }

        string tooltipText = null;
        public string TooltipText
        {
            get
            {
                return tooltipText;
            }
            set
            {
                TNLog.D($"value = {value}");
                tooltipText = value;
                // A null text leaves the tooltip's current text in place here; the following
                // UpdateValue then shows an empty string only when customised text mode is on.
                if (tooltip != null && tooltipText != null)
                {
                    tooltip.Text = tooltipText;
                }
                UpdateValue();
            }
        }

        float? spaceBetweenTrackAndIndicator = null;
        public float Space
        {
            get
            {
                // Space and Spacing share this field; Spacing returns it truncated to an integer,
                // so a gap of 12.7 reads back as 12 there.
                if (spaceBetweenTrackAndIndicator.HasValue)
                {
                    return spaceBetweenTrackAndIndicator.Value;
                }
                else
                {
                    return sliderAttrs.SpaceBetweenTrackAndIndicator.Value;
                }
            }
            set
            {
                TNLog.D($"value = {value}");
                spaceBetweenTrackAndIndicator = value;
                // The track length loses twice this gap, so the track is laid out again before
                // thumb and tooltip positions are recomputed from the new length.
                UpdateTrackComponentObject();
                UpdateValue();
            }
        }

        public int CurrentValue
        {
            get
            {
                // Reading Value throws until the property has been set at least once.
                return curValue.Value;
            }
            set
            {
                TNLog.D($"value = {value}");
                // No range check happens here; UpdateValue logs and skips the redraw when the
                // value falls outside the minimum-maximum range, but the stored value is kept.
                curValue = value;
                UpdateValue();
            }
        }

        public int LoadingValue
        {
            get
            {
                return loadingValue.Value;
            }
            set
            {
                TNLog.D($"value = {value}");
                // UpdateValue resizes the loading track only when this value lies inside the
                // range; otherwise the track keeps its previous length.
                loadingValue = value;
                UpdateValue();
            }
        }

        public int MinValue
        {
            get
            {
                return minValue.Value;
            }
            set
            {
                TNLog.D($"value = {value}");
                // Setting the bounds one at a time can pass through a state where the minimum is
                // not below the maximum, in which case UpdateValue logs and draws nothing until
                // the other bound is set. Example: moving from 0..100 to 200..300 by setting
                // MinValue first gives 200..100 for that one update.
                minValue = value;
                UpdateValue();
            }
        }

        public int MaxValue
        {
            get
            {
                return maxValue.Value;
            }
            set
            {
                TNLog.D($"value = {value}");
                maxValue = value;
                UpdateValue();
            }
        }

        Size2D indicatorSize = null;
        public Tizen.NUI.Size IndicatorSize
        {
            get
            {
                if (indicatorSize != null)
                {
                    // Returns a new Size with depth zero each time, so editing the returned object
                    // changes nothing on the slider.
                    return new Tizen.NUI.Size(indicatorSize.Width, indicatorSize.Height, 0);
                }
                else
                {
                    return sliderAttrs.IndicatorSize;
                }
            }
            set
            {
                TNLog.D($"width = {value.Width}, height = {value.Height}");
                // Width and height are truncated to integers, so 40.9 becomes 40.
                indicatorSize = new Size2D((int)value.Width, (int)value.Height);
                // Order matters: the track root length is derived from the indicator size, then
                // the indicator roots are resized, and finally thumb and tooltip are repositioned
                // along the new track.
                UpdateTrackComponentObject();
                UpdateIndicatorRootViewSize();
                UpdateValue();
            }
        }

        Size2D subTextSize = null;
        public Tizen.NUI.Size SubTextSize
        {
            get
            {
                return new Tizen.NUI.Size(subTextSize.Width, subTextSize.Height, 0);
            }
            set
            {
                TNLog.D($"width = {value.Width}, height = {value.Height}");
                // Truncated to integers and applied to each caption that already exists; captions
                // created later pick the size up when their text is first applied.
                subTextSize = new Size2D((int)value.Width, (int)value.Height);
                UpdateTopLeftTextSizePosition();
                UpdateTopRightTextSizePos();
                UpdateBottomLeftTextSizePos();
                UpdateBottomRightTextSizePos();
            }
        }

        Size2D thumbSize = null;
        public Tizen.NUI.Size ThumbSize
        {
            get
            {
                if (thumbSize != null)
                {
                    return new Tizen.NUI.Size(thumbSize.Width, thumbSize.Height, 0);
                }
                else
                {
                    return sliderAttrs.ThumbSize;
                }
            }
            set
            {
                TNLog.D($"width = {value.Width}, height = {value.Height}");
                // Stored as integers; UpdateValue then repositions thumb and tooltip, because both
                // offsets use half the thumb size.
                thumbSize = new Size2D((int)value.Width, (int)value.Height);
                UpdateThumbSize();
                UpdateValue();
            }
        }

        Color bgTrackColor = null;
        public Tizen.NUI.Color BackgroundTrackColor
        {
            get
            {
                if (bgTrackColor != null)
                {
                    // The override object itself is returned, not a copy.
                    return bgTrackColor;
                }
                else
                {
                    return sliderAttrs.BgTrackColor;
                }
            }
            set
            {
                // The components are copied into a new Color, so later changes to the caller's
                // object do not reach the slider; the colour is applied to the background track at
                // once.
                float r = value.R;
                float g = value.G;
                float b = value.B;
                float a = value.A;
                TNLog.D($"r = {r}, g = {g}, b = {b}, a = {a}");
                bgTrackColor = new Color(r, g, b, a);
                UpdateBgTrackColor();
            }
        }

        Color slidedTrackColor = null;
        public Tizen.NUI.Color SlidedTrackColor
        {
            get
            {
                if (slidedTrackColor != null)
                {
                    return slidedTrackColor;
                }
                else
                {
                    return sliderAttrs.SlidedTrackColor;
                }
            }
            set
            {
                // Same copy as BackgroundTrackColor; the new colour is applied to the filled track
                // at once.
                float r = value.R;
                float g = value.G;
                float b = value.B;
                float a = value.A;
                TNLog.D($"r = {r}, g = {g}, b = {b}, a = {a}");
                slidedTrackColor = new Color(r, g, b, a);
                UpdateSlidedTrackColor();
            }
        }

        Color loadingTrackColor = null;
        public Tizen.NUI.Color LoadingTrackColor
        {
            get
            {
                if (loadingTrackColor != null)
                {
                    return loadingTrackColor;
                }
                else
                {
                    return sliderAttrs.LoadingTrackColor;
                }
            }
            set
            {
                // Same copy; applied to the loading track at once.
                float r = value.R;
                float g = value.G;
                float b = value.B;
                float a = value.A;
                TNLog.D($"r = {r}, g = {g}, b = {b}, a = {a}");
                loadingTrackColor = new Color(r, g, b, a);
                UpdateLoadingTrackColor();
            }
        }

        string lowIndicatorText = null;
        public string LowIndicatorText
        {
            get
            {
                return lowIndicatorText;
            }
            set
            {
                TNLog.D($"value = {value}");
                // Shares its field with BottomIndicatorText. The label is updated only when the
                // indicator style is Text and the label exists; otherwise the string waits for the
                // next ApplyComponents.
                lowIndicatorText = value;
                UpdateIndicatorTextContent();
            }
        }

        string highIndicatorText = null;
        public string HighIndicatorText
        {
            get
            {
                return highIndicatorText;
            }
            set
            {
                TNLog.D($"value = {value}");
                // Shares its field with UpperIndicatorText, under the same Text-style rule.
                highIndicatorText = value;
                UpdateIndicatorTextContent();
            }
        }

        string strTopLeft = null;
        public string TopLeftSubText
        {
            get
            {
                return strTopLeft;
            }
            set
            {
                TNLog.D($"value = {value}");
                // The top-left caption is created on the first non-null value; setting null later
                // leaves the existing caption and its text untouched.
                strTopLeft = value;
                ApplyTopLeftSubText();
            }
        }

        string strTopRight = null;
        public string TopRightSubText
        {
            get
            {
                return strTopRight;
            }
            set
            {
                TNLog.D($"value = {value}");
                // Same lazy creation and null rule for the top-right caption.
                strTopRight = value;
                ApplyTopRightSubText();
            }
        }

        string strBottomLeft = null;
        public string BottomLeftSubText
        {
            get
            {
                return strBottomLeft;
            }
            set
            {
                TNLog.D($"value = {value}");
                // Same lazy creation and null rule for the bottom-left caption.
                strBottomLeft = value;
                ApplyBottomLeftSubText();
            }
        }

        string strBottomRight = null;
        public string BottomRightSubText
        {
            get
            {
                return strBottomRight;
            }
            set
            {
                TNLog.D($"value = {value}");
                // Same lazy creation and null rule for the bottom-right caption.
                strBottomRight = value;
                ApplyBottomRightSubText();
            }
        }

        public string BottomIndicatorText
        {
            get
            {
                return lowIndicatorText;
            }
            set
            {
                TNLog.D($"value = {value}");
                // Writes the same field as LowIndicatorText.
                lowIndicatorText = value;
                UpdateIndicatorTextContent();
            }
        }

        public string UpperIndicatorText
        {
            get
            {
                return highIndicatorText;
            }
            set
            {
                TNLog.D($"value = {value}");
                // Writes the same field as HighIndicatorText.
                highIndicatorText = value;
                UpdateIndicatorTextContent();
            }
        }

        public bool StateLoadingTrackEnable { set; get; }

        public int Spacing
        {
            get
            {
                if (spaceBetweenTrackAndIndicator.HasValue)
                {
                    return (int)spaceBetweenTrackAndIndicator.Value;
                }
                else
                {
                    return (int)sliderAttrs.SpaceBetweenTrackAndIndicator.Value;
                }
            }
            set
            {
                TNLog.D($"value = {value}");
                // The integer is stored in the same float field that Space uses, so both
                // properties always agree.
                spaceBetweenTrackAndIndicator = value;
                UpdateTrackComponentObject();
                UpdateValue();
            }
        }

        public bool StateTooltipEnable
        {
            get
            {
                return stateTooltipEnabled;
            }
            set
            {
                TNLog.D($"value = {value}");
                // Writes the same flag as StateTooltipEnabled, with the same show and hide
                // behaviour.
                stateTooltipEnabled = value;
                if (tooltip != null)
                {
                    if (stateTooltipEnabled)
                    {
                        tooltip.RaiseToTop();
                        tooltip.Show();
                    }
                    else
                    {
                        tooltip.Hide();
                    }
                }
            }
        }

        string[] focusInImageArray = null;
        public string[] FocusInImageArray
        {
            get
            {
                // Returns a copy, or null when unset, so callers cannot edit the stored list
                // through the result.
                return (string[])focusInImageArray?.Clone();
            }
            set
            {
                if (value != null)
                {
                    // Copied element by element into a fresh array; null clears the list, so the
                    // attribute lists take over again.
                    int length = value.Length;
                    TNLog.I($"length = {length}");
                    focusInImageArray = new string[length];
                    for (int i = 0; i < length; i++)
                    {
                        focusInImageArray[i] = value[i];
                    }
                }
                else
                {
                    focusInImageArray = null;
                }

                // Refreshes the thumb's static image for the current focus state; in the expand
                // style this list is also what the focus-in animation plays.
                UpdateThumbImage();
            }
        }

        string[] focusOutImageArray = null;
        public string[] FocusOutImageArray
        {
            get
            {
                return focusOutImageArray;
            }
            set
            {
                if (value != null)
                {
                    int length = value.Length;
                    TNLog.I($"length = {length}");
                    focusOutImageArray = new string[length];
                    for (int i = 0; i < length; i++)
                    {
                        focusOutImageArray[i] = value[i];
                    }
                }
                else
                {
                    focusOutImageArray = null;
                }

                // Refreshes the thumb's static image, which uses this list when the slider is
                // unfocused in the expand style.
                UpdateThumbImage();
            }
        }

        /// <summary>
        /// Layout direction of the UI, read from the system at start and kept current by
        /// OnUIDirectionChangedEvent; within this class it only mirrors the side of the vertical
        /// tooltip.
        /// </summary>
        UIDirection uiDirection = UIDirection.LTR;

        string thumbImageURL = null;
        public string ThumbImageURL
        {
            get
            {
                return thumbImageURL;
            }
            set
            {
                // In the Slider_WhiteH_Expand style this URL wins over both image lists and also
                // stops focus animations from playing; focus handling in other styles ignores it.
                thumbImageURL = value;
                UpdateThumbImage();
            }
        }

        string backgroundTrackImageURL = null;
        public string BackgroundTrackImageURL
        {
            get
            {
                return backgroundTrackImageURL;
            }
            set
            {
                // Applied only in the Slider_WhiteH_Expand style; otherwise the URL is stored but
                // not shown.
                backgroundTrackImageURL = value;
                UpdateBgTrackImageURL();
            }
        }

        string slidedTrackImageURL = null;
        public string SlidedTrackImageURL
        {
            get
            {
                return slidedTrackImageURL;
            }
            set
            {
                // Applied to the filled track only in the Slider_WhiteH_Expand style.
                slidedTrackImageURL = value;
                UpdateSlidedTrackImageURL();
            }
        }

        string loadingTrackImageURL = null;
        public string LoadingTrackImageURL
        {
            get
            {
                return loadingTrackImageURL;
            }
            set
            {
                // Applied to the loading track only in the Slider_WhiteH_Expand style.
                loadingTrackImageURL = value;
                UpdateLoadingTrackImageURL();
            }
        }

        string lowIndicatorImageURL = null;
        public string LowIndicatorImageURL
        {
            get
            {
                return lowIndicatorImageURL;
            }
            set
            {
                // Refreshes only the low indicator; this URL wins over the arrow or sign attribute
                // URL, but is shown only when the indicator style is Image.
                lowIndicatorImageURL = value;
                UpdateIndicatorImageURL(true, false);
            }
        }

        string highIndicatorImageURL = null;
        public string HighIndicatorImageURL
        {
            get
            {
                return highIndicatorImageURL;
            }
            set
            {
                // Refreshes only the high indicator, under the same precedence and Image-style
                // rule.
                highIndicatorImageURL = value;
                UpdateIndicatorImageURL(false, true);
            }
        }

        /// <summary>
        /// Merged attributes for this slider. Each UpdateAttributes call copies in the non-null
        /// fields of an update, and the per-instance property fields above take precedence over it
        /// wherever both exist.
        /// </summary>
        Attributes sliderAttrs = null;

        /// <summary>
        /// Sizes are rebuilt from their width and height rather than stored, so the caller's Size
        /// objects are not kept.
        /// </summary>
        void UpdateAttributesForPositionRelated(Attributes attrs)
        {
            if (attrs.Direction != null)
            {
                sliderAttrs.Direction = attrs.Direction;
            }
            if (attrs.IndicatorSize != null)
            {
                float width = attrs.IndicatorSize.Width;
                float height = attrs.IndicatorSize.Height;
                sliderAttrs.IndicatorSize = new Tizen.NUI.Size(width, height, 0);
            }
            if (attrs.IndicatorType != null)
            {
                sliderAttrs.IndicatorType = attrs.IndicatorType;
            }
            if (attrs.ThumbSize != null)
            {
                float width = attrs.ThumbSize.Width;
                float height = attrs.ThumbSize.Height;
                sliderAttrs.ThumbSize = new Tizen.NUI.Size(width, height, 0);
            }
            if (attrs.TooltipPos != null)
            {
                sliderAttrs.TooltipPos = attrs.TooltipPos;
            }
            if (attrs.TrackThick != null)
            {
                sliderAttrs.TrackThick = attrs.TrackThick;
            }
            if (attrs.SpaceBetweenTrackAndIndicator != null)
            {
                sliderAttrs.SpaceBetweenTrackAndIndicator = attrs.SpaceBetweenTrackAndIndicator;
            }
        }
        void UpdateAttributesForURLAndColor(Attributes attrs)
        {
            if (attrs.IndicatorLowArrowImageURL != null)
            {
                sliderAttrs.IndicatorLowArrowImageURL = attrs.IndicatorLowArrowImageURL;
            }
            if (attrs.IndicatorHighArrowImageURL != null)
            {
                sliderAttrs.IndicatorHighArrowImageURL = attrs.IndicatorHighArrowImageURL;
            }
            if (attrs.IndicatorLowSignImageURL != null)
            {
                sliderAttrs.IndicatorLowSignImageURL = attrs.IndicatorLowSignImageURL;
            }
            if (attrs.IndicatorHighSignImageURL != null)
            {
                sliderAttrs.IndicatorHighSignImageURL = attrs.IndicatorHighSignImageURL;
            }
            // Text attributes are merged field by field into the stored set, so an update that
            // names only a point size keeps an earlier font family, colour and alignment.
            if (attrs.IndicatorTextAttrs != null)
            {
                TNLog.D("update IndicatorTextAttrs");
                if (sliderAttrs.IndicatorTextAttrs == null)
                {
                    sliderAttrs.IndicatorTextAttrs = new TextAttributes();
                }

                if (attrs.IndicatorTextAttrs.FontFamily != null)
                {
                    sliderAttrs.IndicatorTextAttrs.FontFamily = attrs.IndicatorTextAttrs.FontFamily;
                }
                if (attrs.IndicatorTextAttrs.PointSize != null)
                {
                    sliderAttrs.IndicatorTextAttrs.PointSize = attrs.IndicatorTextAttrs.PointSize;
                }
                if (attrs.IndicatorTextAttrs.TextColor != null)
                {
                    sliderAttrs.IndicatorTextAttrs.TextColor = attrs.IndicatorTextAttrs.TextColor;
                }
                if (attrs.IndicatorTextAttrs.HorizontalAlignment != null)
                {
                    sliderAttrs.IndicatorTextAttrs.HorizontalAlignment = attrs.IndicatorTextAttrs.HorizontalAlignment.Value;
                }
                if (attrs.IndicatorTextAttrs.VerticalAlignment != null)
                {
                    sliderAttrs.IndicatorTextAttrs.VerticalAlignment = attrs.IndicatorTextAttrs.VerticalAlignment.Value;
                }
            }
            // Colours are rebuilt from their components, so the stored colour is independent of
            // the update's object.
            if (attrs.BgTrackColor != null)
            {
                float r = attrs.BgTrackColor.R;
                float g = attrs.BgTrackColor.G;
                float b = attrs.BgTrackColor.B;
                float a = attrs.BgTrackColor.A;
                sliderAttrs.BgTrackColor = new Color(r, g, b, a);
            }
            if (attrs.SlidedTrackColor != null)
            {
                float r = attrs.SlidedTrackColor.R;
                float g = attrs.SlidedTrackColor.G;
                float b = attrs.SlidedTrackColor.B;
                float a = attrs.SlidedTrackColor.A;
                sliderAttrs.SlidedTrackColor = new Color(r, g, b, a);
            }
            if (attrs.LoadingTrackColor != null)
            {
                float r = attrs.LoadingTrackColor.R;
                float g = attrs.LoadingTrackColor.G;
                float b = attrs.LoadingTrackColor.B;
                float a = attrs.LoadingTrackColor.A;
                sliderAttrs.LoadingTrackColor = new Color(r, g, b, a);
            }
            // Path lists are cloned into new arrays.
            if (attrs.FocusInImagePathList != null)
            {
                sliderAttrs.FocusInImagePathList = (string[])attrs.FocusInImagePathList.Clone();
            }
            if (attrs.FocusOutImagePathList != null)
            {
                sliderAttrs.FocusOutImagePathList = (string[])attrs.FocusOutImagePathList.Clone();
            }
        }
        void UpdateAttributesForStyleAndState(Attributes attrs)
        {
            if (attrs.textStyle != null)
            {
                sliderAttrs.textStyle = attrs.textStyle;
            }
            if (attrs.enlargeState != null)
            {
                sliderAttrs.enlargeState = attrs.enlargeState;
            }
            if (attrs.highContrastState != null)
            {
                sliderAttrs.highContrastState = attrs.highContrastState;
            }
            if (attrs.tooltipStyle != null)
            {
                sliderAttrs.tooltipStyle = attrs.tooltipStyle;
            }

            if (attrs.animationFPS != null)
            {
                sliderAttrs.animationFPS = attrs.animationFPS;
            }
            if (attrs.animationLooping != null)
            {
                sliderAttrs.animationLooping = attrs.animationLooping;
            }

            if (attrs.spaceBetweenThumbAndTooltip != null)
            {
                sliderAttrs.spaceBetweenThumbAndTooltip = attrs.spaceBetweenThumbAndTooltip;
            }
            if (attrs.spaceBetweenTrackAndSubText != null)
            {
                sliderAttrs.spaceBetweenTrackAndSubText = attrs.spaceBetweenTrackAndSubText;
            }

            if (attrs.indicatorStyle != null)
            {
                sliderAttrs.indicatorStyle = attrs.indicatorStyle;
            }
            if (attrs.style != null)
            {
                sliderAttrs.style = attrs.style;
            }
        }
        /// <summary>
        /// Merges in three groups. A null update is ignored, and because every field is guarded by
        /// a null test, no update can reset a stored field back to null.
        /// </summary>
        void UpdateAttributes(Attributes attrs)
        {
            TNLog.D($"update Attributes");
            if (null == attrs)
            {
                return;
            }
            UpdateAttributesForPositionRelated(attrs);
            UpdateAttributesForURLAndColor(attrs);
            UpdateAttributesForStyleAndState(attrs);
        }

        /// <summary>
        /// Sets the thumb's static image for the focused state from the last entry of an image
        /// list. In the Slider_WhiteH_Expand style the sources are tried in the order
        /// ThumbImageURL, FocusInImageArray, attribute FocusInImagePathList, and the method returns
        /// without falling through; every other style uses only the attribute list. A missing or
        /// empty list leaves the current image.
        /// </summary>
        void UpdateFocusGainedImage()
        {
            if (null == sliderAttrs || null == thumbImage)
            {
                return;
            }

            if (sliderAttrs.style != null)
            {
                if (StyleType.Slider_WhiteH_Expand == sliderAttrs.style)
                {
                    if (thumbImageURL != null)
                    {
                        thumbImage.ResourceUrl = thumbImageURL;
                    }
                    else if (focusInImageArray != null)
                    {
                        int length = focusInImageArray.Length;
                        TNLog.D($"focusInImageArray, length = {length}");
                        if (length > 0)
                        {
                            // Example: a list of 66 paths puts the entry at index 65, the last
                            // one, on the thumb.
                            thumbImage.ResourceUrl = focusInImageArray[length - 1];
                        }
                    }
                    else if (sliderAttrs.FocusInImagePathList != null)
                    {
                        int length = sliderAttrs.FocusInImagePathList.Length;
                        TNLog.D($"sliderAttrs.FocusInImagePathList, length = {length}");
                        if (length > 0)
                        {
                            thumbImage.ResourceUrl = sliderAttrs.FocusInImagePathList[length - 1];
                        }
                    }
                    return;
                }
            }

            if (sliderAttrs.FocusInImagePathList != null)
            {
                int length = sliderAttrs.FocusInImagePathList.Length;
                TNLog.D($"sliderAttrs.FocusInImagePathList, length = {length}");
                if (length > 0)
                {
                    thumbImage.ResourceUrl = sliderAttrs.FocusInImagePathList[length - 1];
                }
            }
        }

        /// <summary>
        /// Mirror of UpdateFocusGainedImage for the unfocused state, drawing on the focus-out lists
        /// in the same order and with the same expand-style rule.
        /// </summary>
        void UpdateFocusLostImage()
        {
            if (null == sliderAttrs || null == thumbImage)
            {
                return;
            }

            if (sliderAttrs.style != null)
            {
                if (StyleType.Slider_WhiteH_Expand == sliderAttrs.style)
                {
                    if (thumbImageURL != null)
                    {
                        thumbImage.ResourceUrl = thumbImageURL;
                    }
                    else if (focusOutImageArray != null)
                    {
                        int length = focusOutImageArray.Length;
                        TNLog.D($"focusOutImageArray, length = {length}");
                        if (length > 0)
                        {
                            thumbImage.ResourceUrl = focusOutImageArray[length - 1];
                        }
                    }
                    else if (sliderAttrs.FocusOutImagePathList != null)
                    {
                        int length = sliderAttrs.FocusOutImagePathList.Length;
                        TNLog.D($"sliderAttrs.FocusOutImagePathList, length = {length}");
                        if (length > 0)
                        {
                            thumbImage.ResourceUrl = sliderAttrs.FocusOutImagePathList[length - 1];
                        }
                    }
                    return;
                }
            }

            if (sliderAttrs.FocusOutImagePathList != null)
            {
                int length = sliderAttrs.FocusOutImagePathList.Length;
                TNLog.D($"sliderAttrs.FocusOutImagePathList, length = {length}");
                if (length > 0)
                {
                    thumbImage.ResourceUrl = sliderAttrs.FocusOutImagePathList[length - 1];
                }
            }
        }

        /// <summary>
        /// Plays the focus-in frames on the thumb, choosing the list with the same priority as
        /// UpdateFocusGainedImage; in the expand style a fixed ThumbImageURL means no animation at
        /// all.
        /// </summary>
        void PlayFocusGainedAnimation()
        {
            if (null == sliderAttrs || null == thumbAni || null == thumbImage)
            {
                return;
            }

            if (sliderAttrs.style != null)
            {
                if (StyleType.Slider_WhiteH_Expand == sliderAttrs.style)
                {
                    if (thumbImageURL != null)
                    {
                        return;
                    }
                    else if (focusInImageArray != null)
                    {
                        if (focusInImageArray.Count() > 0)
                        {
                            // The animation is detached before its image list is replaced and
                            // attached to the thumb again before playing, so the new frames run on
                            // the thumb.
                            thumbAni.Detach();
                            thumbAni.ImageArray = focusInImageArray;
                            thumbAni.Attach(thumbImage);
                            thumbAni.Play();
                        }
                    }
                    else if (sliderAttrs.FocusInImagePathList != null)
                    {
                        if (sliderAttrs.FocusInImagePathList.Count() > 0)
                        {
                            thumbAni.Detach();
                            thumbAni.ImageArray = sliderAttrs.FocusInImagePathList;
                            thumbAni.Attach(thumbImage);
                            thumbAni.Play();
                        }
                    }
                    return;
                }
            }

            if (sliderAttrs.FocusInImagePathList != null)
            {
                if (sliderAttrs.FocusInImagePathList.Count() > 0)
                {
                    thumbAni.Detach();
                    thumbAni.ImageArray = sliderAttrs.FocusInImagePathList;
                    thumbAni.Attach(thumbImage);
                    thumbAni.Play();
                }
            }
        }

        /// <summary>
        /// Same list selection and detach, replace, attach, play sequence, using the focus-out
        /// lists.
        /// </summary>
        void PlayFocusLostAnimation()
        {
            if (null == sliderAttrs || null == thumbAni || null == thumbImage)
            {
                return;
            }

            if (sliderAttrs.style != null)
            {
                if (StyleType.Slider_WhiteH_Expand == sliderAttrs.style)
                {
                    if (thumbImageURL != null)
                    {
                        return;
                    }
                    else if (focusOutImageArray != null)
                    {
                        if (focusOutImageArray.Count() > 0)
                        {
                            thumbAni.Detach();
                            thumbAni.ImageArray = focusOutImageArray;
                            thumbAni.Attach(thumbImage);
                            thumbAni.Play();
                        }
                    }
                    else if (sliderAttrs.FocusOutImagePathList != null)
                    {
                        if (sliderAttrs.FocusOutImagePathList.Count() > 0)
                        {
                            thumbAni.Detach();
                            thumbAni.ImageArray = sliderAttrs.FocusOutImagePathList;
                            thumbAni.Attach(thumbImage);
                            thumbAni.Play();
                        }
                    }
                    return;
                }
            }

            if (sliderAttrs.FocusOutImagePathList != null)
            {
                if (sliderAttrs.FocusOutImagePathList.Count() > 0)
                {
                    thumbAni.Detach();
                    thumbAni.ImageArray = sliderAttrs.FocusOutImagePathList;
                    thumbAni.Attach(thumbImage);
                    thumbAni.Play();
                }
            }
        }

        /// <summary>
        /// Must run after thumbImage exists, since the detector is attached to it; the offset
        /// starts at zero until UpdateValue sets it.
        /// </summary>
        void InitializePanGestureDetector()
        {
            panGestureDetector = new PanGestureDetector();
            panGestureDetector.Attach(thumbImage);
            panGestureDetector.Detected += OnPanGestureDetected;

            currentSlidedOffset = 0.0f;
        }

        void ApplyPanGestureDetectorDirection()
        {
            if (null == panGestureDetector)
            {
                return;
            }

            // Adds the axis for the current direction to the detector; this runs at the end of
            // each ApplyComponents.
            DirectionType curDirection = CurrentDirection();
            TNLog.I($"panGestureDetector.AddDirection = {curDirection}");
            if (curDirection == DirectionType.Horizontal)
            {
                panGestureDetector.AddDirection(PanGestureDetector.DirectionHorizontal);
            }
            else
            {
                panGestureDetector.AddDirection(PanGestureDetector.DirectionVertical);
            }
        }

        /// <summary>
        /// Turns pan motion on the thumb into a value. Only the Started and Continuing states
        /// produce an event; every other state is ignored.
        /// </summary>
        void OnPanGestureDetected(object source, PanGestureDetector.DetectedEventArgs e)
        {
            DirectionType curDirection = CurrentDirection();

            if (e.PanGesture.State == Gesture.StateType.Continuing)
            {
                PanGestureEventArgs args = null;
                args = new PanGestureEventArgs();

                if (curDirection == DirectionType.Horizontal)
                {
                    // Horizontal drags use the X displacement; vertical drags use Y, which
                    // CalculateCurrentValue subtracts because the vertical track grows upward.
                    args.currentValue = CalculateCurrentValue(e.PanGesture.Displacement.X);
                }
                else
                {
                    args.currentValue = CalculateCurrentValue(e.PanGesture.Displacement.Y);
                }

                OnPanGestureEvent(this, args);
            }

            if (e.PanGesture.State == Gesture.StateType.Started)
            {
                PanGestureEventArgs args = null;
                args = new PanGestureEventArgs();

                if (curDirection == DirectionType.Horizontal)
                {
                    // A drag restarts from the filled track's length, which is the offset last
                    // drawn, before the first displacement is added; this drops any excess that
                    // the previous drag left in currentSlidedOffset beyond either end.
                    currentSlidedOffset = slidedTrack.SizeWidth;
                    args.currentValue = CalculateCurrentValue(e.PanGesture.Displacement.X);
                }
                else
                {
                    currentSlidedOffset = slidedTrack.SizeHeight;
                    args.currentValue = CalculateCurrentValue(e.PanGesture.Displacement.Y);
                }

                OnPanGestureEvent(this, args);
            }
        }

        /// <summary>
        /// Creates the child views and wiring once per slider; all sizing and placement is left to
        /// ApplyComponents and UpdateValue.
        /// </summary>
        void Initialize()
        {
            TNLog.D($"initial components");

            trackRootView = new View();
            Add(trackRootView);

            // The tracks are added to the track root in the order background, loading, filled,
            // followed by the thumb and, further down, the tooltip.
            bgTrack = new ImageView();
            trackRootView.Add(bgTrack);
            bgTrack.TouchEvent += OnTouchEvent;

            loadingTrack = new ImageView();
            trackRootView.Add(loadingTrack);

            slidedTrack = new ImageView();
            trackRootView.Add(slidedTrack);

            thumbImage = new ImageView();
            trackRootView.Add(thumbImage);

            lowIndicatorRootView = new View();
            Add(lowIndicatorRootView);

            highIndicatorRootView = new View();
            Add(highIndicatorRootView);

            tooltip = new Tooltip();
            trackRootView.Add(tooltip);

            thumbAni = new FrameAnimation();

            // Focusable is set before hooking FocusGained and FocusLost, which drive tooltip
            // visibility and the thumb animations.
            Focusable = true;
            FocusGained += OnFocusGained;
            FocusLost += OnFocusLost;
            UIDirectionChangedEvent += OnUIDirectionChangedEvent;
            uiDirection = SystemProperty.Instance.UIDirection;

            // The pan detector is attached to the thumb, so it is created only after the thumb
            // exists.
            InitializePanGestureDetector();

            HoverEvent += OnHoverEvent;
            // LeaveRequired asks for hover Leave events as well, which OnHoverEvent uses to
            // restore the thumb image.
            LeaveRequired = true;
        }

        /// <summary>
        /// Shows the tooltip on focus only while it is enabled, then starts the focus-in animation.
        /// </summary>
        void OnFocusGained(object sender, EventArgs e)
        {
            TNLog.D($"focus in");
            if (tooltip != null)
            {
                if (stateTooltipEnabled)
                {
                    tooltip.RaiseToTop();
                    tooltip.Show();
                }
            }
            PlayFocusGainedAnimation();
        }

        /// <summary>
        /// Hides the tooltip when it is enabled and starts the focus-out animation.
        /// </summary>
        void OnFocusLost(object sender, EventArgs e)
        {
            TNLog.D($"focus out");
            if (tooltip != null)
            {
                if (stateTooltipEnabled)
                {
                    tooltip.Hide();
                }
            }
            PlayFocusLostAnimation();
        }

        /// <summary>
        /// Only records the new direction; nothing moves until the next UpdateValue, which then
        /// mirrors the vertical tooltip for right-to-left layouts.
        /// </summary>
        void OnUIDirectionChangedEvent(object sender, DirectionChangedEventArgs e)
        {
            if (uiDirection == e.ParentUIDirection)
            {
                return;
            }
            uiDirection = e.ParentUIDirection;
            TNLog.D($"UIDirection callback, uiDirection = {uiDirection}");
        }

        /// <summary>
        /// Uses only the first hover point. Down and Motion show the focused thumb image, taken
        /// from the last entry of FocusInImageArray or from a common resource; Up, Leave and
        /// Interrupted restore the image for the current focus state. The event is always reported
        /// as consumed.
        /// </summary>
        bool OnHoverEvent(object source, View.HoverEventArgs e)
        {
            PointStateType type = e.Hover.GetState(0);
            if (source is Slider slider)
            {
                switch (type)
                {
                    case PointStateType.Down:
                    case PointStateType.Motion:
                        if (FocusInImageArray != null)
                        {
                            thumbImage.ResourceUrl = FocusInImageArray[FocusInImageArray.Length - 1];
                        }
                        else
                        {
                            thumbImage.ResourceUrl = ResourceUtility.GetCommonResourcePath("component/c_slider/focused/c_slider_white_focused_65.png");
                        }
                        break;
                    case PointStateType.Interrupted:
                    case PointStateType.Up:
                    case PointStateType.Leave:
                        SetHoverLeaveResource(slider);
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Chooses the thumb image after hover ends from the slider's State: focused uses the last
        /// entry of the focus-in array, unfocused the last entry of the focus-out array, each
        /// falling back to a common resource.
        /// </summary>
        private void SetHoverLeaveResource(Slider slider)
        {
            if (slider.State == States.Focused)
            {
                if (FocusInImageArray != null)
                {
                    thumbImage.ResourceUrl = FocusInImageArray[FocusInImageArray.Length - 1];
                }
                else
                {
                    thumbImage.ResourceUrl = ResourceUtility.GetCommonResourcePath("component/c_slider/focused/c_slider_white_focused_65.png");
                }
            }
            else
            {
                if (FocusOutImageArray != null)
                {
                    thumbImage.ResourceUrl = FocusOutImageArray[FocusOutImageArray.Length - 1];
                }
                else
                {
                    thumbImage.ResourceUrl = ResourceUtility.GetCommonResourcePath("component/c_slider/focused/c_slider_white_focused_00.png");
                }
            }
        }

        /// <summary>
        /// Full layout in a fixed order: tracks, indicators, animation settings, thumb, tooltip,
        /// corner captions, pan axis. It does not place the thumb or tooltip along the track; that
        /// is left to UpdateValue.
        /// </summary>
        void ApplyComponents()
        {
            TNLog.D($"apply components");

            ApplyTrackComponents();
            ApplyIndicatorComponents();
            ApplyAnimation();
            ///Should before Tooltip ApplyTooltip()
            ApplyThumbImage();
            ApplyTooltip();
            ApplySubText();
            ApplyPanGestureDetectorDirection();
        }

        /// <summary>
        /// Lays out the tracks, then applies colours, then image URLs; the URLs take effect only in
        /// the expand style.
        /// </summary>
        void ApplyTrackComponents()
        {
            TNLog.D($"apply track components");

            UpdateTrackComponentObject();
            UpdateBgTrackColor();
            UpdateLoadingTrackColor();
            UpdateSlidedTrackColor();
            UpdateBgTrackImageURL();
            UpdateSlidedTrackImageURL();
            UpdateLoadingTrackImageURL();
        }

        /// <summary>
        /// Sizes the track root to the slider minus both indicator areas, then the background track
        /// to that minus twice the gap. Example, horizontal: a slider 600 wide with 40-wide
        /// indicators and a gap of 10 gives a track root 520 wide at x 40 and a background track
        /// 500 long at x 10 inside it. The loading and filled tracks only get anchors and the same
        /// start here; their lengths come from UpdateValue.
        /// </summary>
        void UpdateTrackComponentObject()
        {
            Size2D indicatorRootViewSize = CurrentIndicatorSize();
            float curSpaceBetweenTrackAndIndicator = CurrentSpaceBetweenTrackAndIndicator();
            float thick = CurrentTrackThick();
            DirectionType curDirection = CurrentDirection();
            TNLog.D($"direction = {curDirection}, indicatorWidth = {indicatorRootViewSize.Width}, indicatorHeight = {indicatorRootViewSize.Height}, spaceBetweenTrackAndIndicator = {curSpaceBetweenTrackAndIndicator}, curTrackThick = {thick}");

            if (curDirection == DirectionType.Horizontal)
            {
                trackRootView.PositionUsesPivotPoint = true;
                trackRootView.PivotPoint = Tizen.NUI.PivotPoint.CenterLeft;
                trackRootView.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                int width = Size2D.Width - indicatorRootViewSize.Width * 2;
                trackRootView.Size2D = new Size2D(width, Size2D.Height);
                // Shifts the root past the low indicator, which occupies the first indicator width
                // of the slider.
                trackRootView.Position = new Position(indicatorRootViewSize.Width, 0, 0);

                int trackWidth = width - (int)(curSpaceBetweenTrackAndIndicator * 2);
                bgTrack.PositionUsesPivotPoint = true;
                bgTrack.PivotPoint = Tizen.NUI.PivotPoint.CenterLeft;
                bgTrack.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                bgTrack.Size2D = new Size2D(trackWidth, (int)thick);
                bgTrack.Position = new Position(curSpaceBetweenTrackAndIndicator, 0, 0);

                loadingTrack.PositionUsesPivotPoint = true;
                loadingTrack.PivotPoint = Tizen.NUI.PivotPoint.CenterLeft;
                loadingTrack.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                loadingTrack.Position = new Position(curSpaceBetweenTrackAndIndicator, 0, 0);

                slidedTrack.PositionUsesPivotPoint = true;
                slidedTrack.PivotPoint = Tizen.NUI.PivotPoint.CenterLeft;
                slidedTrack.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                slidedTrack.Position = new Position(curSpaceBetweenTrackAndIndicator, 0, 0);
            }
            else if (curDirection == DirectionType.Vertical)
            {
                trackRootView.PositionUsesPivotPoint = true;
                trackRootView.PivotPoint = Tizen.NUI.PivotPoint.BottomCenter;
                trackRootView.ParentOrigin = Tizen.NUI.ParentOrigin.BottomCenter;
                int height = Size2D.Height - indicatorRootViewSize.Height * 2;
                trackRootView.Size2D = new Size2D(Size2D.Width, height);
                // Negative Y moves the root up, so it starts just above the low indicator at the
                // bottom edge.
                trackRootView.Position = new Position(0, -indicatorRootViewSize.Height, 0);

                int trackHeight = height - (int)(curSpaceBetweenTrackAndIndicator * 2);
                bgTrack.PositionUsesPivotPoint = true;
                bgTrack.PivotPoint = Tizen.NUI.PivotPoint.BottomCenter;
                bgTrack.ParentOrigin = Tizen.NUI.ParentOrigin.BottomCenter;
                bgTrack.Size2D = new Size2D((int)thick, trackHeight);
                // Positions are negative on Y so the tracks start the gap above the root's bottom,
                // and with a bottom-centre pivot they grow upward as their height increases.
                bgTrack.Position = new Position(0, -curSpaceBetweenTrackAndIndicator, 0);

                loadingTrack.PositionUsesPivotPoint = true;
                loadingTrack.PivotPoint = Tizen.NUI.PivotPoint.BottomCenter;
                loadingTrack.ParentOrigin = Tizen.NUI.ParentOrigin.BottomCenter;
                loadingTrack.Position = new Position(0, -curSpaceBetweenTrackAndIndicator, 0);

                slidedTrack.PositionUsesPivotPoint = true;
                slidedTrack.PivotPoint = Tizen.NUI.PivotPoint.BottomCenter;
                slidedTrack.ParentOrigin = Tizen.NUI.ParentOrigin.BottomCenter;
                slidedTrack.Position = new Position(0, -curSpaceBetweenTrackAndIndicator, 0);
            }
        }

        /// <summary>
        /// Colour source is the BackgroundTrackColor override, else the attribute colour; with
        /// neither, the track's colour is left as it is. A fresh Color is built on every call.
        /// </summary>
        void UpdateBgTrackColor()
        {
            if (null == bgTrack)
            {
                return;
            }

            if (bgTrackColor != null)
            {
                float r = bgTrackColor.R;
                float g = bgTrackColor.G;
                float b = bgTrackColor.B;
                float a = bgTrackColor.A;
                bgTrack.BackgroundColor = new Color(r, g, b, a);
            }
            else if (sliderAttrs != null)
            {
                if (sliderAttrs.BgTrackColor != null)
                {
                    float r = sliderAttrs.BgTrackColor.R;
                    float g = sliderAttrs.BgTrackColor.G;
                    float b = sliderAttrs.BgTrackColor.B;
                    float a = sliderAttrs.BgTrackColor.A;
                    bgTrack.BackgroundColor = new Color(r, g, b, a);
                }
            }
        }

        /// <summary>
        /// Same source order for the loading track: override, then attribute, else unchanged.
        /// </summary>
        void UpdateLoadingTrackColor()
        {
            if (null == loadingTrack)
            {
                return;
            }

            if (loadingTrackColor != null)
            {
                float r = loadingTrackColor.R;
                float g = loadingTrackColor.G;
                float b = loadingTrackColor.B;
                float a = loadingTrackColor.A;
                loadingTrack.BackgroundColor = new Color(r, g, b, a);
            }
            else if (sliderAttrs != null)
            {
                if (sliderAttrs.LoadingTrackColor != null)
                {
                    float r = sliderAttrs.LoadingTrackColor.R;
                    float g = sliderAttrs.LoadingTrackColor.G;
                    float b = sliderAttrs.LoadingTrackColor.B;
                    float a = sliderAttrs.LoadingTrackColor.A;
                    loadingTrack.BackgroundColor = new Color(r, g, b, a);
                }
            }
        }

        /// <summary>
        /// Same source order for the filled track.
        /// </summary>
        void UpdateSlidedTrackColor()
        {
            if (null == slidedTrack)
            {
                return;
            }

            if (slidedTrackColor != null)
            {
                float r = slidedTrackColor.R;
                float g = slidedTrackColor.G;
                float b = slidedTrackColor.B;
                float a = slidedTrackColor.A;
                slidedTrack.BackgroundColor = new Color(r, g, b, a);
            }
            else if (sliderAttrs != null)
            {
                if (sliderAttrs.SlidedTrackColor != null)
                {
                    float r = sliderAttrs.SlidedTrackColor.R;
                    float g = sliderAttrs.SlidedTrackColor.G;
                    float b = sliderAttrs.SlidedTrackColor.B;
                    float a = sliderAttrs.SlidedTrackColor.A;
                    slidedTrack.BackgroundColor = new Color(r, g, b, a);
                }
            }
        }

        /// <summary>
        /// Per-instance track images are used only in the Slider_WhiteH_Expand style, and a null
        /// URL leaves the current image in place.
        /// </summary>
        void UpdateBgTrackImageURL()
        {
            if (null == bgTrack || null == sliderAttrs)
            {
                return;
            }
            if (sliderAttrs.style != null)
            {
                if (StyleType.Slider_WhiteH_Expand == sliderAttrs.style)
                {
                    if (backgroundTrackImageURL != null)
                    {
                        bgTrack.ResourceUrl = backgroundTrackImageURL;
                    }
                }
            }
        }

        void UpdateSlidedTrackImageURL()
        {
            if (null == slidedTrack || null == sliderAttrs)
            {
                return;
            }
            if (sliderAttrs.style != null)
            {
                if (StyleType.Slider_WhiteH_Expand == sliderAttrs.style)
                {
                    if (slidedTrackImageURL != null)
                    {
                        slidedTrack.ResourceUrl = slidedTrackImageURL;
                    }
                }
            }
        }

        void UpdateLoadingTrackImageURL()
        {
            if (null == loadingTrack || null == sliderAttrs)
            {
                return;
            }
            if (sliderAttrs.style != null)
            {
                if (StyleType.Slider_WhiteH_Expand == sliderAttrs.style)
                {
                    if (loadingTrackImageURL != null)
                    {
                        loadingTrack.ResourceUrl = loadingTrackImageURL;
                    }
                }
            }
        }

        /// <summary>
        /// Sizes and places the indicator roots before filling them, so image views and labels that
        /// fill their parent get the final size.
        /// </summary>
        void ApplyIndicatorComponents()
        {
            TNLog.D($"apply indicator components");
            UpdateIndicatorRootViewSize();
            UpdateIndicatorComponents();
        }

        /// <summary>
        /// Gives both indicator roots the indicator size and pins them to the two ends of the
        /// slider.
        /// </summary>
        void UpdateIndicatorRootViewSize()
        {
            Size2D indicatorRootViewSize = CurrentIndicatorSize();
            DirectionType curDirection = CurrentDirection();
            TNLog.D($"direction = {curDirection}, indicatorWidth = {indicatorRootViewSize.Width}, indicatorHeight = {indicatorRootViewSize.Height}");

            if (curDirection == DirectionType.Horizontal)
            {
                lowIndicatorRootView.PositionUsesPivotPoint = true;
                lowIndicatorRootView.PivotPoint = Tizen.NUI.PivotPoint.CenterLeft;
                lowIndicatorRootView.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                lowIndicatorRootView.Size2D = new Size2D(indicatorRootViewSize.Width, indicatorRootViewSize.Height);
                lowIndicatorRootView.Position = new Position(0, 0, 0);
                highIndicatorRootView.PositionUsesPivotPoint = true;
                highIndicatorRootView.PivotPoint = Tizen.NUI.PivotPoint.CenterLeft;
                highIndicatorRootView.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                highIndicatorRootView.Size2D = new Size2D(indicatorRootViewSize.Width, indicatorRootViewSize.Height);
                // Example: a 600-wide slider with 40-wide indicators puts the high root at x 560,
                // flush with the right edge.
                highIndicatorRootView.Position = new Position(Size2D.Width - indicatorRootViewSize.Width, 0, 0);
            }
            else
            {
                lowIndicatorRootView.PositionUsesPivotPoint = true;
                lowIndicatorRootView.PivotPoint = Tizen.NUI.PivotPoint.BottomCenter;
                lowIndicatorRootView.ParentOrigin = Tizen.NUI.ParentOrigin.BottomCenter;
                lowIndicatorRootView.Size2D = new Size2D(indicatorRootViewSize.Width, indicatorRootViewSize.Height);
                lowIndicatorRootView.Position = new Position(0, 0, 0);
                highIndicatorRootView.PositionUsesPivotPoint = true;
                highIndicatorRootView.PivotPoint = Tizen.NUI.PivotPoint.BottomCenter;
                highIndicatorRootView.ParentOrigin = Tizen.NUI.ParentOrigin.BottomCenter;
                highIndicatorRootView.Size2D = new Size2D(indicatorRootViewSize.Width, indicatorRootViewSize.Height);
                // Example: a 400-high slider with 40-high indicators puts the high root at y -360,
                // so its bottom sits 360 above the slider's bottom and its top meets the top edge.
                highIndicatorRootView.Position = new Position(0, -(Size2D.Height - indicatorRootViewSize.Height), 0);
            }
        }

        /// <summary>
        /// Cancels any running frame animation before new timing attributes are applied.
        /// </summary>
        void ApplyAnimation()
        {
            TNLog.D($"apply animation");
            thumbAni.Stop(Tizen.NUI.Animation.EndActions.Cancel);

            UpdateAnimationAttrs();
        }

        /// <summary>
        /// FPS and looping change only when the attributes hold a value for them; otherwise the
        /// animation keeps its current settings.
        /// </summary>
        void UpdateAnimationAttrs()
        {
            if (null == sliderAttrs)
            {
                return;
            }

            if (sliderAttrs.animationFPS != null)
            {
                thumbAni.FPS = sliderAttrs.animationFPS.Value;
            }

            if (sliderAttrs.animationLooping != null)
            {
                thumbAni.Looping = sliderAttrs.animationLooping.Value;
            }
        }

        /// <summary>
        /// Anchors are set before size and image, so UpdateValue later positions the thumb against
        /// the same edge as the tracks.
        /// </summary>
        void ApplyThumbImage()
        {
            TNLog.D($"apply thumb");

            UpdateThumbAnchorAttrs();
            UpdateThumbSize();
            UpdateThumbImage();
        }

        /// <summary>
        /// Anchors match the tracks: left-centre when horizontal, bottom-centre when vertical, so
        /// the offsets computed in UpdateValue are measured from the same edge.
        /// </summary>
        void UpdateThumbAnchorAttrs()
        {
            DirectionType curDirection = CurrentDirection();
            if (curDirection == DirectionType.Horizontal)
            {
                thumbImage.PositionUsesPivotPoint = true;
                thumbImage.PivotPoint = Tizen.NUI.PivotPoint.CenterLeft;
                thumbImage.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
            }
            else
            {
                thumbImage.PositionUsesPivotPoint = true;
                thumbImage.PivotPoint = Tizen.NUI.PivotPoint.BottomCenter;
                thumbImage.ParentOrigin = Tizen.NUI.ParentOrigin.BottomCenter;
            }
        }

        /// <summary>
        /// A copy of the current thumb size is applied, so later edits to the override object do
        /// not resize the thumb by themselves.
        /// </summary>
        void UpdateThumbSize()
        {
            if (null == thumbImage)
            {
                return;
            }

            Size2D curThumbSize = CurrentThumbSize();
            thumbImage.Size2D = new Size2D(curThumbSize.Width, curThumbSize.Height);
        }

        /// <summary>
        /// Override first, then the attribute truncated to integers, else 0 by 0. When the override
        /// is set, the object itself is returned rather than a copy.
        /// </summary>
        Size2D CurrentThumbSize()
        {
            Size2D curThumbSize = new Size2D(0, 0);
            if (thumbSize != null)
            {
                curThumbSize = thumbSize;
            }
            else if (sliderAttrs != null)
            {
                if (sliderAttrs.ThumbSize != null)
                {
                    curThumbSize.Width = (int)sliderAttrs.ThumbSize.Width;
                    curThumbSize.Height = (int)sliderAttrs.ThumbSize.Height;
                }
            }
            return curThumbSize;
        }

        /// <summary>
        /// Chooses between the focused and unfocused static thumb image from IsFocused.
        /// </summary>
        void UpdateThumbImage()
        {
            if (IsFocused)
            {
                UpdateFocusGainedImage();
            }
            else
            {
                UpdateFocusLostImage();
            }
        }

        /// <summary>
        /// Restyles the tooltip from its style name and the enlarge and high-contrast flags,
        /// anchors it to the track root's start edge, sets its visibility, and finally sets the
        /// arrow side.
        /// </summary>
        void ApplyTooltip()
        {
            TNLog.D($"apply tooltip");

            if (null == tooltip || null == sliderAttrs)
            {
                return;
            }

            /// Update atrribute
            string curStyle = string.Empty;
            if (sliderAttrs.tooltipStyle != null)
            {
                curStyle = sliderAttrs.tooltipStyle;
            }

            bool curEnlargeState = false;
            if (sliderAttrs.enlargeState != null)
            {
                curEnlargeState = sliderAttrs.enlargeState.Value;
            }

            bool curHighContrastState = false;
            if (sliderAttrs.highContrastState != null)
            {
                curHighContrastState = sliderAttrs.highContrastState.Value;
            }

            Tooltip.Attributes tAttrs = StyleSet.GetAttribute(curStyle, null,
                                                              curEnlargeState, EnlargeType.All, curHighContrastState) as Tooltip.Attributes;
            // The looked-up attributes are cast with as, so a lookup of another type reaches
            // Update as null.
            tooltip.Update(tAttrs);

            DirectionType curDirection = CurrentDirection();

            if (curDirection == DirectionType.Horizontal)
            {
                tooltip.PositionUsesPivotPoint = true;
                tooltip.PivotPoint = Tizen.NUI.PivotPoint.Center;
                // The pivot is the tooltip's centre, so the offsets in UpdateValue put the
                // tooltip's centre on the thumb's line along the track.
                tooltip.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
            }
            else
            {
                tooltip.PositionUsesPivotPoint = true;
                tooltip.PivotPoint = Tizen.NUI.PivotPoint.Center;
                tooltip.ParentOrigin = Tizen.NUI.ParentOrigin.BottomCenter;
            }

            // Only show focus to tooltip
            if (stateTooltipEnabled)
            {
                // Visible only while enabled and focused; in every other case it is hidden.
                if (IsFocused)
                {
                    tooltip.RaiseToTop();
                    tooltip.Show();
                }
                else
                {
                    tooltip.Hide(false, false);
                }
            }
            else
            {
                tooltip.Hide(false, false);
            }
            UpdateTooltipPosition();
        }

        /// <summary>
        /// Sets only the side the arrow points from. Horizontally, Bottom puts the arrow on top,
        /// while Top, Left and Right put it underneath. Vertically, Left puts it on the right,
        /// while Right, Top and Bottom put it on the left; these match the side UpdateValue places
        /// the tooltip on.
        /// </summary>
        void UpdateTooltipPosition()
        {
            DirectionType curDirection = CurrentDirection();
            TooltipPosition curTooltipPos = CurrentTooltipPosition();

            if (curDirection == DirectionType.Horizontal)
            {
                if (curTooltipPos == TooltipPosition.Top)
                {
                    tooltip.ArrowPosition = Tooltip.ArrowImagePosition.BottomCenter;
                }
                else if (curTooltipPos == TooltipPosition.Bottom)
                {
                    tooltip.ArrowPosition = Tooltip.ArrowImagePosition.TopCenter;
                }
                else
                {
                    tooltip.ArrowPosition = Tooltip.ArrowImagePosition.BottomCenter;
                }
            }
            else
            {
                if (curTooltipPos == TooltipPosition.Left)
                {
                    tooltip.ArrowPosition = Tooltip.ArrowImagePosition.RightCenter;
                }
                else if (curTooltipPos == TooltipPosition.Right)
                {
                    tooltip.ArrowPosition = Tooltip.ArrowImagePosition.LeftCenter;
                }
                else
                {
                    tooltip.ArrowPosition = Tooltip.ArrowImagePosition.LeftCenter;
                }
            }
        }

        /// <summary>
        /// Override, then attribute, else Top.
        /// </summary>
        TooltipPosition CurrentTooltipPosition()
        {
            TooltipPosition curTooltipPos = TooltipPosition.Top;
            if (tooltipPos.HasValue)
            {
                curTooltipPos = tooltipPos.Value;
            }
            else
            {
                if (sliderAttrs.TooltipPos.HasValue)
                {
                    curTooltipPos = sliderAttrs.TooltipPos.Value;
                }
            }
            return curTooltipPos;
        }

        /// <summary>
        /// Returns a new Size2D; with neither source set it is 0 by 0, and the track then spans the
        /// whole slider.
        /// </summary>
        Size2D CurrentIndicatorSize()
        {
            Size2D curIndicatorRootViewSize = new Size2D(0, 0);
            if (indicatorSize != null)
            {
                curIndicatorRootViewSize.Width = indicatorSize.Width;
                curIndicatorRootViewSize.Height = indicatorSize.Height;
            }
            else if (sliderAttrs != null)
            {
                if (sliderAttrs.IndicatorSize != null)
                {
                    curIndicatorRootViewSize.Width = (int)sliderAttrs.IndicatorSize.Width;
                    curIndicatorRootViewSize.Height = (int)sliderAttrs.IndicatorSize.Height;
                }
            }
            return curIndicatorRootViewSize;
        }

        /// <summary>
        /// Override, then attribute, else zero; the track and value placement both read this same
        /// gap.
        /// </summary>
        float CurrentSpaceBetweenTrackAndIndicator()
        {
            float curSpaceBetweenTrackAndIndicator = 0.0f;
            if (spaceBetweenTrackAndIndicator != null)
            {
                curSpaceBetweenTrackAndIndicator = spaceBetweenTrackAndIndicator.Value;
            }
            else if (sliderAttrs != null)
            {
                if (sliderAttrs.SpaceBetweenTrackAndIndicator != null)
                {
                    curSpaceBetweenTrackAndIndicator = sliderAttrs.SpaceBetweenTrackAndIndicator.Value;
                }
            }
            return curSpaceBetweenTrackAndIndicator;
        }

        /// <summary>
        /// Attribute only, else zero, in which case the tooltip touches the thumb.
        /// </summary>
        float CurrentSpaceBetweenThumbAndTooltip()
        {
            float curSpaceBetweenThumbAndTooltip = 0.0f;
            if (sliderAttrs != null)
            {
                if (sliderAttrs.spaceBetweenThumbAndTooltip != null)
                {
                    curSpaceBetweenThumbAndTooltip = sliderAttrs.spaceBetweenThumbAndTooltip.Value;
                }
            }
            return curSpaceBetweenThumbAndTooltip;
        }

        /// <summary>
        /// Attribute only, else zero, which gives tracks of zero thickness.
        /// </summary>
        float CurrentTrackThick()
        {
            float curThickness = 0.0f;
            if (sliderAttrs != null)
            {
                if (sliderAttrs.TrackThick != null)
                {
                    curThickness = sliderAttrs.TrackThick.Value;
                }
            }
            return curThickness;
        }

        /// <summary>
        /// Attribute only, else horizontal.
        /// </summary>
        DirectionType CurrentDirection()
        {
            DirectionType curDirection = DirectionType.Horizontal;
            if (sliderAttrs != null)
            {
                if (sliderAttrs.Direction != null)
                {
                    curDirection = sliderAttrs.Direction.Value;
                }
            }
            return curDirection;
        }

        /// <summary>
        /// Arrow when neither the override nor the attribute names a type.
        /// </summary>
        IndicatorTypes CurrentIndicatorType()
        {
            var curIndicatorType = IndicatorTypes.Arrow;
            if (indicatorType.HasValue)
            {
                curIndicatorType = indicatorType.Value;
            }
            else if (sliderAttrs != null)
            {
                if (sliderAttrs.IndicatorType != null)
                {
                    curIndicatorType = sliderAttrs.IndicatorType.Value;
                }
            }
            return curIndicatorType;
        }

        /// <summary>
        /// Attribute only, else IndicatorStyle.Null.
        /// </summary>
        IndicatorStyle CurrentIndicatorStyle()
        {
            var curIndicatorStyle = IndicatorStyle.Null;
            if (sliderAttrs != null)
            {
                if (sliderAttrs.indicatorStyle != null)
                {
                    curIndicatorStyle = sliderAttrs.indicatorStyle.Value;
                }
            }
            return curIndicatorStyle;
        }

        /// <summary>
        /// Text style creates the labels and fills their attributes and text; any other style
        /// creates image views and requests URLs, which are set only for the Image style.
        /// </summary>
        void UpdateIndicatorComponents()
        {
            IndicatorStyle curStyle = CurrentIndicatorStyle();
            if (curStyle == IndicatorStyle.Text)
            {
                CreateIndicatorTextView();
                UpdateIndicatorTextAttrs();
                UpdateIndicatorTextContent();
            }
            else
            {
                CreateIndicatorImageView();
                UpdateIndicatorImageURL();
            }
        }

        /// <summary>
        /// The two flags choose which side to refresh. For each side a member URL wins; otherwise
        /// the attribute URL for the current indicator type, arrow or sign, is used. Example: with
        /// type Sign and only HighIndicatorImageURL set, the high view shows that URL and the low
        /// view shows IndicatorLowSignImageURL.
        /// </summary>
        void UpdateIndicatorImageURL(bool needUpdateLowIndicatorImageURL = true, bool needUpdateHighIndicatorImageURL = true)
        {
            if ((lowIndicatorImageView == null) || (highIndicatorImageView == null) || sliderAttrs == null)
            {
                return;
            }

            IndicatorStyle curStyle = CurrentIndicatorStyle();
            if (curStyle != IndicatorStyle.Image)
            {
                return;
            }

            bool setByMember = false;
            if (lowIndicatorImageURL != null && needUpdateLowIndicatorImageURL)
            {
                TNLog.I($"lowIndicatorImageURL = {lowIndicatorImageURL}");
                lowIndicatorImageView.ResourceUrl = lowIndicatorImageURL;
                setByMember = true;
            }

            bool setByMsgr = false;
            if (highIndicatorImageURL != null && needUpdateHighIndicatorImageURL)
            {
                TNLog.I($"highIndicatorImageURL = {highIndicatorImageURL}");
                highIndicatorImageView.ResourceUrl = highIndicatorImageURL;
                setByMsgr = true;
            }

            IndicatorTypes curIndicatorType = CurrentIndicatorType();
            if (curIndicatorType == IndicatorTypes.Arrow)
            {
                if (sliderAttrs.IndicatorLowArrowImageURL != null && !setByMember && needUpdateLowIndicatorImageURL)
                {
                    lowIndicatorImageView.ResourceUrl = sliderAttrs.IndicatorLowArrowImageURL;
                }

                if (sliderAttrs.IndicatorHighArrowImageURL != null && !setByMsgr && needUpdateHighIndicatorImageURL)
                {
                    highIndicatorImageView.ResourceUrl = sliderAttrs.IndicatorHighArrowImageURL;
                }
            }
            else if (curIndicatorType == IndicatorTypes.Sign)
            {
                if (sliderAttrs.IndicatorLowSignImageURL != null && !setByMember && needUpdateLowIndicatorImageURL)
                {
                    lowIndicatorImageView.ResourceUrl = sliderAttrs.IndicatorLowSignImageURL;
                }

                if (sliderAttrs.IndicatorHighSignImageURL != null && !setByMsgr && needUpdateHighIndicatorImageURL)
                {
                    highIndicatorImageView.ResourceUrl = sliderAttrs.IndicatorHighSignImageURL;
                }
            }
        }

        /// <summary>
        /// Text is set only in the Text style and only when both the label and its string exist; a
        /// null string keeps the label's current text.
        /// </summary>
        void UpdateIndicatorTextContent()
        {
            IndicatorStyle indicatorStyle = CurrentIndicatorStyle();
            if (indicatorStyle != IndicatorStyle.Text)
            {
                return;
            }
            if (lowIndicatorTextView != null && lowIndicatorText != null)
            {
                lowIndicatorTextView.Text = lowIndicatorText;
            }

            if (highIndicatorTextView != null && highIndicatorText != null)
            {
                highIndicatorTextView.Text = highIndicatorText;
            }
        }

        /// <summary>
        /// Needs both labels and IndicatorTextAttrs; without IndicatorTextAttrs nothing is applied,
        /// even when a text style is named. Alignment always comes from IndicatorTextAttrs, while
        /// font, size and colour come from the text style when one is named, else from
        /// IndicatorTextAttrs.
        /// </summary>
        void UpdateIndicatorTextAttrs()
        {
            if (null == sliderAttrs || null == lowIndicatorTextView || null == highIndicatorTextView)
            {
                return;
            }
            TNLog.D($"update indicator text attributes");

            if (null == sliderAttrs.IndicatorTextAttrs)
            {
                return;
            }

            if (sliderAttrs.IndicatorTextAttrs.HorizontalAlignment != null)
            {
                lowIndicatorTextView.HorizontalAlignment = sliderAttrs.IndicatorTextAttrs.HorizontalAlignment.Value;
                highIndicatorTextView.HorizontalAlignment = sliderAttrs.IndicatorTextAttrs.HorizontalAlignment.Value;
            }
            else
            {
                // Default alignment puts the low label's text at its end and the high label's at
                // its start, which in a horizontal left-to-right layout places both next to the
                // track.
                lowIndicatorTextView.HorizontalAlignment = HorizontalAlignment.End;
                highIndicatorTextView.HorizontalAlignment = HorizontalAlignment.Begin;
            }

            if (sliderAttrs.IndicatorTextAttrs.VerticalAlignment != null)
            {
                lowIndicatorTextView.VerticalAlignment = sliderAttrs.IndicatorTextAttrs.VerticalAlignment.Value;
                highIndicatorTextView.VerticalAlignment = sliderAttrs.IndicatorTextAttrs.VerticalAlignment.Value;
            }

            if (sliderAttrs.textStyle != null)
            {
                UpdateIndicatorTextAttrsWithStyle();
            }
            else
            {
                if (sliderAttrs.IndicatorTextAttrs.FontFamily != null)
                {
                    lowIndicatorTextView.FontFamily = sliderAttrs.IndicatorTextAttrs.FontFamily;
                    highIndicatorTextView.FontFamily = sliderAttrs.IndicatorTextAttrs.FontFamily;
                }
                if (sliderAttrs.IndicatorTextAttrs.PointSize != null)
                {
                    lowIndicatorTextView.PointSize = sliderAttrs.IndicatorTextAttrs.PointSize.Value;
                    highIndicatorTextView.PointSize = sliderAttrs.IndicatorTextAttrs.PointSize.Value;
                }
                if (sliderAttrs.IndicatorTextAttrs.TextColor != null)
                {
                    lowIndicatorTextView.TextColor = sliderAttrs.IndicatorTextAttrs.TextColor;
                    highIndicatorTextView.TextColor = sliderAttrs.IndicatorTextAttrs.TextColor;
                }
            }
        }

        /// <summary>
        /// Looks up the Normal variant of the text style with the enlarge and high-contrast flags,
        /// scaling text only, and applies whichever of font, size and colour the lookup supplies.
        /// </summary>
        void UpdateIndicatorTextAttrsWithStyle()
        {
            if (null == sliderAttrs || null == lowIndicatorTextView || null == highIndicatorTextView)
            {
                return;
            }
            if (sliderAttrs.textStyle == null)
            {
                return;
            }
            bool curEnlargeState = false;
            if (sliderAttrs.enlargeState != null)
            {
                curEnlargeState = sliderAttrs.enlargeState.Value;
            }

            bool curHighContrastState = false;
            if (sliderAttrs.highContrastState != null)
            {
                curHighContrastState = sliderAttrs.highContrastState.Value;
            }
            string curStyle = sliderAttrs.textStyle;
            TNLog.D($"update indicator text attributes with style, style = {curStyle}, enlargeState = {curEnlargeState}, highContrastState = {curHighContrastState}");

            TextAttributes tAttrs = new TextAttributes();
            tAttrs = FontStyle.GetAttribute(curStyle, "Normal", curEnlargeState, EnlargeType.TextOnly, curHighContrastState);

            if (tAttrs.FontFamily != null)
            {
                lowIndicatorTextView.FontFamily = tAttrs.FontFamily;
                highIndicatorTextView.FontFamily = tAttrs.FontFamily;
            }
            if (tAttrs.PointSize != null)
            {
                lowIndicatorTextView.PointSize = tAttrs.PointSize.Value;
                highIndicatorTextView.PointSize = tAttrs.PointSize.Value;
            }
            if (tAttrs.TextColor != null)
            {
                float r = tAttrs.TextColor.R;
                float g = tAttrs.TextColor.G;
                float b = tAttrs.TextColor.B;
                float a = tAttrs.TextColor.A;
                lowIndicatorTextView.TextColor = new Color(r, g, b, a);
                highIndicatorTextView.TextColor = tAttrs.TextColor;
            }
        }

        /// <summary>
        /// Image views fill their root, so they follow the indicator size given to the roots; views
        /// that already exist are reused.
        /// </summary>
        void CreateIndicatorImageView()
        {
            if (lowIndicatorImageView == null)
            {
                lowIndicatorImageView = new ImageView
                {
                    WidthResizePolicy = ResizePolicyType.FillToParent,
                    HeightResizePolicy = ResizePolicyType.FillToParent,
                };
                lowIndicatorRootView.Add(lowIndicatorImageView);
            }

            if (highIndicatorImageView == null)
            {
                highIndicatorImageView = new ImageView
                {
                    WidthResizePolicy = ResizePolicyType.FillToParent,
                    HeightResizePolicy = ResizePolicyType.FillToParent,
                };
                highIndicatorRootView.Add(highIndicatorImageView);
            }
        }

        /// <summary>
        /// Labels also fill their root and are reused once created.
        /// </summary>
        void CreateIndicatorTextView()
        {
            if (lowIndicatorTextView == null)
            {
                lowIndicatorTextView = new TextLabel
                {
                    WidthResizePolicy = ResizePolicyType.FillToParent,
                    HeightResizePolicy = ResizePolicyType.FillToParent,
                };
                lowIndicatorRootView.Add(lowIndicatorTextView);
            }

            if (highIndicatorTextView == null)
            {
                highIndicatorTextView = new TextLabel
                {
                    WidthResizePolicy = ResizePolicyType.FillToParent,
                    HeightResizePolicy = ResizePolicyType.FillToParent,
                };
                highIndicatorRootView.Add(highIndicatorTextView);
            }
        }

        /// <summary>
        /// Captions whose string is still null are skipped, not created.
        /// </summary>
        void ApplySubText()
        {
            TNLog.D($"apply subText");
            ApplyTopLeftSubText();
            ApplyTopRightSubText();
            ApplyBottomLeftSubText();
            ApplyBottomRightSubText();
        }

        /// <summary>
        /// Creates the caption once, anchored by its bottom-left corner to the track root's
        /// left-centre, then applies text, text attributes and placement.
        /// </summary>
        void ApplyTopLeftSubText()
        {
            TNLog.D($"apply subText in TopLeft");
            if (strTopLeft == null)
            {
                return;
            }

            if (textTopLeft == null)
            {
                textTopLeft = new TextLabel();
                trackRootView.Add(textTopLeft);
                textTopLeft.PositionUsesPivotPoint = true;
                textTopLeft.PivotPoint = Tizen.NUI.PivotPoint.BottomLeft;
                textTopLeft.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
            }
            textTopLeft.Text = strTopLeft;

            UpdateTopLeftTextAttrs();
            UpdateTopLeftTextSizePosition();
        }

        /// <summary>
        /// Same rules as the indicator labels: nothing without IndicatorTextAttrs, alignment from
        /// it with Begin as the default, and font, size and colour from the text style when one is
        /// named.
        /// </summary>
        void UpdateTopLeftTextAttrs()
        {
            if (null == sliderAttrs || null == textTopLeft)
            {
                return;
            }

            if (null == sliderAttrs.IndicatorTextAttrs)
            {
                return;
            }
            if (sliderAttrs.IndicatorTextAttrs.HorizontalAlignment != null)
            {
                textTopLeft.HorizontalAlignment = sliderAttrs.IndicatorTextAttrs.HorizontalAlignment.Value;
            }
            else
            {
                textTopLeft.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            if (sliderAttrs.IndicatorTextAttrs.VerticalAlignment != null)
            {
                textTopLeft.VerticalAlignment = sliderAttrs.IndicatorTextAttrs.VerticalAlignment.Value;
            }

            if (sliderAttrs.textStyle != null)
            {
                UpdateTopLeftTextAttrsWithStyle();
            }
            else
            {
                if (sliderAttrs.IndicatorTextAttrs.FontFamily != null)
                {
                    textTopLeft.FontFamily = sliderAttrs.IndicatorTextAttrs.FontFamily;
                }
                if (sliderAttrs.IndicatorTextAttrs.PointSize != null)
                {
                    textTopLeft.PointSize = sliderAttrs.IndicatorTextAttrs.PointSize.Value;
                }
                if (sliderAttrs.IndicatorTextAttrs.TextColor != null)
                {
                    textTopLeft.TextColor = sliderAttrs.IndicatorTextAttrs.TextColor;
                }
            }
        }

        /// <summary>
        /// Same style lookup as the indicator labels, applied to the top-left caption only.
        /// </summary>
        void UpdateTopLeftTextAttrsWithStyle()
        {
            if (null == sliderAttrs || null == textTopLeft)
            {
                return;
            }
            if (sliderAttrs.textStyle == null)
            {
                return;
            }
            bool curEnlargeState = false;
            if (sliderAttrs.enlargeState != null)
            {
                curEnlargeState = sliderAttrs.enlargeState.Value;
            }

            bool curHighContrastState = false;
            if (sliderAttrs.highContrastState != null)
            {
                curHighContrastState = sliderAttrs.highContrastState.Value;
            }
            string curStyle = sliderAttrs.textStyle;

            TextAttributes tAttrs = new TextAttributes();
            tAttrs = FontStyle.GetAttribute(curStyle, "Normal", curEnlargeState, EnlargeType.TextOnly, curHighContrastState);
            if (tAttrs.FontFamily != null)
            {
                textTopLeft.FontFamily = tAttrs.FontFamily;
            }
            if (tAttrs.PointSize != null)
            {
                textTopLeft.PointSize = tAttrs.PointSize.Value;
            }
            if (tAttrs.TextColor != null)
            {
                textTopLeft.TextColor = tAttrs.TextColor;
            }
        }

        /// <summary>
        /// Size is SubTextSize, else the attribute IndicatorSize, else left unchanged. Position
        /// moves right by the attribute's track-to-indicator gap, so the left edge lines up with
        /// the background track start, and up by the track-to-caption gap. Example: gaps 10 and 8
        /// give (10, -8), putting the caption's bottom 8 above the track's centre line.
        /// </summary>
        void UpdateTopLeftTextSizePosition()
        {
            if (null == textTopLeft || null == sliderAttrs)
            {
                return;
            }

            if (subTextSize != null)
            {
                float width = subTextSize.Width;
                float height = subTextSize.Height;
                textTopLeft.Size2D = new Size2D((int)width, (int)height);
            }
            else if (sliderAttrs.IndicatorSize != null)
            {
                float width = sliderAttrs.IndicatorSize.Width;
                float height = sliderAttrs.IndicatorSize.Height;
                textTopLeft.Size2D = new Size2D((int)width, (int)height);
            }

            float curSpaceBetweenTrackAndSubText = 0.0f;
            if (sliderAttrs.spaceBetweenTrackAndSubText != null)
            {
                curSpaceBetweenTrackAndSubText = sliderAttrs.spaceBetweenTrackAndSubText.Value;
            }

            float curSpaceBetweenTrackAndIndicator = 0.0f;
            if (sliderAttrs.SpaceBetweenTrackAndIndicator != null)
            {
                curSpaceBetweenTrackAndIndicator = sliderAttrs.SpaceBetweenTrackAndIndicator.Value;
            }

            textTopLeft.Position = new Position(curSpaceBetweenTrackAndIndicator, -curSpaceBetweenTrackAndSubText, 0);
        }

        /// <summary>
        /// Anchored by its bottom-right corner to the right-centre, so the negative X gap lines its
        /// right edge up with the end of the background track.
        /// </summary>
        void ApplyTopRightSubText()
        {
            TNLog.D($"apply subText in TopRight");
            if (strTopRight == null)
            {
                return;
            }

            if (textTopRight == null)
            {
                textTopRight = new TextLabel();
                trackRootView.Add(textTopRight);
                textTopRight.PositionUsesPivotPoint = true;
                textTopRight.PivotPoint = Tizen.NUI.PivotPoint.BottomRight;
                textTopRight.ParentOrigin = Tizen.NUI.ParentOrigin.CenterRight;
            }
            textTopRight.Text = strTopRight;

            UpdateTopRightTextAttrs();
            UpdateTopRightTextSizePos();
        }

        /// <summary>
        /// Same rules as the top-left caption, but the default alignment is End so the text hugs
        /// the right edge.
        /// </summary>
        void UpdateTopRightTextAttrs()
        {
            if (null == sliderAttrs || null == textTopRight)
            {
                return;
            }

            if (null == sliderAttrs.IndicatorTextAttrs)
            {
                return;
            }
            if (sliderAttrs.IndicatorTextAttrs.HorizontalAlignment != null)
            {
                textTopRight.HorizontalAlignment = sliderAttrs.IndicatorTextAttrs.HorizontalAlignment.Value;
            }
            else
            {
                textTopRight.HorizontalAlignment = HorizontalAlignment.End;
            }

            if (sliderAttrs.IndicatorTextAttrs.VerticalAlignment != null)
            {
                textTopRight.VerticalAlignment = sliderAttrs.IndicatorTextAttrs.VerticalAlignment.Value;
            }

            if (sliderAttrs.textStyle != null)
            {
                UpdateTopRightTextAttrsWithStyle();
            }
            else
            {
                if (sliderAttrs.IndicatorTextAttrs.FontFamily != null)
                {
                    textTopRight.FontFamily = sliderAttrs.IndicatorTextAttrs.FontFamily;
                }
                if (sliderAttrs.IndicatorTextAttrs.PointSize != null)
                {
                    textTopRight.PointSize = sliderAttrs.IndicatorTextAttrs.PointSize.Value;
                }
                if (sliderAttrs.IndicatorTextAttrs.TextColor != null)
                {
                    textTopRight.TextColor = sliderAttrs.IndicatorTextAttrs.TextColor;
                }
            }
        }

        void UpdateTopRightTextAttrsWithStyle()
        {
            if (null == sliderAttrs || null == textTopRight)
            {
                return;
            }
            if (sliderAttrs.textStyle == null)
            {
                return;
            }
            bool curEnlargeState = false;
            if (sliderAttrs.enlargeState != null)
            {
                curEnlargeState = sliderAttrs.enlargeState.Value;
            }

            bool curHighContrastState = false;
            if (sliderAttrs.highContrastState != null)
            {
                curHighContrastState = sliderAttrs.highContrastState.Value;
            }
            string curStyle = sliderAttrs.textStyle;

            TextAttributes tAttrs = new TextAttributes();
            tAttrs = FontStyle.GetAttribute(curStyle, "Normal", curEnlargeState, EnlargeType.TextOnly, curHighContrastState);

            if (tAttrs.FontFamily != null)
            {
                textTopRight.FontFamily = tAttrs.FontFamily;
            }
            if (tAttrs.PointSize != null)
            {
                textTopRight.PointSize = tAttrs.PointSize.Value;
            }
            if (tAttrs.TextColor != null)
            {
                textTopRight.TextColor = tAttrs.TextColor;
            }
        }

        /// <summary>
        /// Same size rule; X is negative because the caption is anchored at the right edge.
        /// </summary>
        void UpdateTopRightTextSizePos()
        {
            if (null == textTopRight || null == sliderAttrs)
            {
                return;
            }

            if (subTextSize != null)
            {
                float width = subTextSize.Width;
                float height = subTextSize.Height;
                textTopRight.Size2D = new Size2D((int)width, (int)height);
            }
            else if (sliderAttrs.IndicatorSize != null)
            {
                float width = sliderAttrs.IndicatorSize.Width;
                float height = sliderAttrs.IndicatorSize.Height;
                textTopRight.Size2D = new Size2D((int)width, (int)height);
            }

            float curSpaceBetweenTrackAndSubText = 0.0f;
            if (sliderAttrs.spaceBetweenTrackAndSubText != null)
            {
                curSpaceBetweenTrackAndSubText = sliderAttrs.spaceBetweenTrackAndSubText.Value;
            }

            float curSpaceBetweenTrackAndIndicator = 0.0f;
            if (sliderAttrs.SpaceBetweenTrackAndIndicator != null)
            {
                curSpaceBetweenTrackAndIndicator = sliderAttrs.SpaceBetweenTrackAndIndicator.Value;
            }

            textTopRight.Position = new Position(-curSpaceBetweenTrackAndIndicator, -curSpaceBetweenTrackAndSubText, 0);
        }

        /// <summary>
        /// Anchored by its top-left corner, so the positive Y gap places the caption below the
        /// track's centre line.
        /// </summary>
        void ApplyBottomLeftSubText()
        {
            TNLog.D($"apply subText in BottomLeft");
            if (strBottomLeft == null)
            {
                return;
            }

            if (textBottomLeft == null)
            {
                textBottomLeft = new TextLabel();
                trackRootView.Add(textBottomLeft);
                textBottomLeft.PositionUsesPivotPoint = true;
                textBottomLeft.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
                textBottomLeft.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
            }
            textBottomLeft.Text = strBottomLeft;

            UpdateBottomLeftTextAttrs();
            UpdateBottomLeftTextSizePos();
        }

        /// <summary>
        /// Same rules as the top-left caption, with Begin as the default alignment.
        /// </summary>
        void UpdateBottomLeftTextAttrs()
        {
            if (null == sliderAttrs || null == textBottomLeft)
            {
                return;
            }

            if (null == sliderAttrs.IndicatorTextAttrs)
            {
                return;
            }

            if (sliderAttrs.IndicatorTextAttrs.HorizontalAlignment != null)
            {
                textBottomLeft.HorizontalAlignment = sliderAttrs.IndicatorTextAttrs.HorizontalAlignment.Value;
            }
            else
            {
                textBottomLeft.HorizontalAlignment = HorizontalAlignment.Begin;
            }

            if (sliderAttrs.IndicatorTextAttrs.VerticalAlignment != null)
            {
                textBottomLeft.VerticalAlignment = sliderAttrs.IndicatorTextAttrs.VerticalAlignment.Value;
            }

            if (sliderAttrs.textStyle != null)
            {
                UpdateBottomLeftTextAttrsWithStyle();
            }
            else
            {
                if (sliderAttrs.IndicatorTextAttrs.FontFamily != null)
                {
                    textBottomLeft.FontFamily = sliderAttrs.IndicatorTextAttrs.FontFamily;
                }
                if (sliderAttrs.IndicatorTextAttrs.PointSize != null)
                {
                    textBottomLeft.PointSize = sliderAttrs.IndicatorTextAttrs.PointSize.Value;
                }
                if (sliderAttrs.IndicatorTextAttrs.TextColor != null)
                {
                    textBottomLeft.TextColor = sliderAttrs.IndicatorTextAttrs.TextColor;
                }
            }
        }

        void UpdateBottomLeftTextAttrsWithStyle()
        {
            if (null == sliderAttrs || null == textBottomLeft)
            {
                return;
            }
            if (sliderAttrs.textStyle == null)
            {
                return;
            }
            bool curEnlargeState = false;
            if (sliderAttrs.enlargeState != null)
            {
                curEnlargeState = sliderAttrs.enlargeState.Value;
            }

            bool curHighContrastState = false;
            if (sliderAttrs.highContrastState != null)
            {
                curHighContrastState = sliderAttrs.highContrastState.Value;
            }
            string curStyle = sliderAttrs.textStyle;

            TextAttributes tAttrs = new TextAttributes();
            tAttrs = FontStyle.GetAttribute(curStyle, "Normal", curEnlargeState, EnlargeType.TextOnly, curHighContrastState);

            if (tAttrs.FontFamily != null)
            {
                textBottomLeft.FontFamily = tAttrs.FontFamily;
            }
            if (tAttrs.PointSize != null)
            {
                textBottomLeft.PointSize = tAttrs.PointSize.Value;
            }
            if (tAttrs.TextColor != null)
            {
                textBottomLeft.TextColor = tAttrs.TextColor;
            }
        }

        /// <summary>
        /// Same size rule; both offsets are positive, moving the caption right and down from the
        /// left-centre.
        /// </summary>
        void UpdateBottomLeftTextSizePos()
        {
            if (null == textBottomLeft || null == sliderAttrs)
            {
                return;
            }

            if (subTextSize != null)
            {
                float width = subTextSize.Width;
                float height = subTextSize.Height;
                textBottomLeft.Size2D = new Size2D((int)width, (int)height);
            }
            else if (sliderAttrs.IndicatorSize != null)
            {
                float width = sliderAttrs.IndicatorSize.Width;
                float height = sliderAttrs.IndicatorSize.Height;
                textBottomLeft.Size2D = new Size2D((int)width, (int)height);
            }

            float curSpaceBetweenTrackAndSubText = 0.0f;
            if (sliderAttrs.spaceBetweenTrackAndSubText != null)
            {
                curSpaceBetweenTrackAndSubText = sliderAttrs.spaceBetweenTrackAndSubText.Value;
            }

            float curSpaceBetweenTrackAndIndicator = 0.0f;
            if (sliderAttrs.SpaceBetweenTrackAndIndicator != null)
            {
                curSpaceBetweenTrackAndIndicator = sliderAttrs.SpaceBetweenTrackAndIndicator.Value;
            }

            textBottomLeft.Position = new Position(curSpaceBetweenTrackAndIndicator, curSpaceBetweenTrackAndSubText, 0);
        }

        /// <summary>
        /// Top-right corner anchored at the right-centre; the caption is inset from the right and
        /// placed below by the same two gaps.
        /// </summary>
        void ApplyBottomRightSubText()
        {
            TNLog.D($"apply subText in BottomRight");
            if (strBottomRight == null)
            {
                return;
            }

            if (textBottomRight == null)
            {
                textBottomRight = new TextLabel();
                trackRootView.Add(textBottomRight);
                textBottomRight.PositionUsesPivotPoint = true;
                textBottomRight.PivotPoint = Tizen.NUI.PivotPoint.TopRight;
                textBottomRight.ParentOrigin = Tizen.NUI.ParentOrigin.CenterRight;
            }
            textBottomRight.Text = strBottomRight;

            UpdateBottomRightTextAttrs();
            UpdateBottomRightTextSizePos();
        }

        /// <summary>
        /// Same rules, with End as the default alignment.
        /// </summary>
        void UpdateBottomRightTextAttrs()
        {
            if (null == sliderAttrs || null == textBottomRight)
            {
                return;
            }

            if (null == sliderAttrs.IndicatorTextAttrs)
            {
                return;
            }

            if (sliderAttrs.IndicatorTextAttrs.HorizontalAlignment != null)
            {
                textBottomRight.HorizontalAlignment = sliderAttrs.IndicatorTextAttrs.HorizontalAlignment.Value;
            }
            else
            {
                textBottomRight.HorizontalAlignment = HorizontalAlignment.End;
            }

            if (sliderAttrs.IndicatorTextAttrs.VerticalAlignment != null)
            {
                textBottomRight.VerticalAlignment = sliderAttrs.IndicatorTextAttrs.VerticalAlignment.Value;
            }

            if (sliderAttrs.textStyle != null)
            {
                UpdateBottomRightTextAttrsWithStyle();
            }
            else
            {
                if (sliderAttrs.IndicatorTextAttrs.FontFamily != null)
                {
                    textBottomRight.FontFamily = sliderAttrs.IndicatorTextAttrs.FontFamily;
                }
                if (sliderAttrs.IndicatorTextAttrs.PointSize != null)
                {
                    textBottomRight.PointSize = sliderAttrs.IndicatorTextAttrs.PointSize.Value;
                }
                if (sliderAttrs.IndicatorTextAttrs.TextColor != null)
                {
                    textBottomRight.TextColor = sliderAttrs.IndicatorTextAttrs.TextColor;
                }
            }
        }

        void UpdateBottomRightTextAttrsWithStyle()
        {
            if (null == sliderAttrs || null == textBottomRight)
            {
                return;
            }
            if (sliderAttrs.textStyle == null)
            {
                return;
            }
            bool curEnlargeState = false;
            if (sliderAttrs.enlargeState != null)
            {
                curEnlargeState = sliderAttrs.enlargeState.Value;
            }

            bool curHighContrastState = false;
            if (sliderAttrs.highContrastState != null)
            {
                curHighContrastState = sliderAttrs.highContrastState.Value;
            }
            string curStyle = sliderAttrs.textStyle;

            TextAttributes tAttrs = new TextAttributes();
            tAttrs = FontStyle.GetAttribute(curStyle, "Normal", curEnlargeState, EnlargeType.TextOnly, curHighContrastState);

            if (tAttrs.FontFamily != null)
            {
                textBottomRight.FontFamily = tAttrs.FontFamily;
            }
            if (tAttrs.PointSize != null)
            {
                textBottomRight.PointSize = tAttrs.PointSize.Value;
            }
            if (tAttrs.TextColor != null)
            {
                textBottomRight.TextColor = tAttrs.TextColor;
            }
        }

        void UpdateBottomRightTextSizePos()
        {
            if (null == textBottomRight || null == sliderAttrs)
            {
                return;
            }

            if (subTextSize != null)
            {
                float width = subTextSize.Width;
                float height = subTextSize.Height;
                textBottomRight.Size2D = new Size2D((int)width, (int)height);
            }
            else if (sliderAttrs.IndicatorSize != null)
            {
                float width = sliderAttrs.IndicatorSize.Width;
                float height = sliderAttrs.IndicatorSize.Height;
                textBottomRight.Size2D = new Size2D((int)width, (int)height);
            }

            float curSpaceBetweenTrackAndSubText = 0.0f;
            if (sliderAttrs.spaceBetweenTrackAndSubText != null)
            {
                curSpaceBetweenTrackAndSubText = sliderAttrs.spaceBetweenTrackAndSubText.Value;
            }

            float curSpaceBetweenTrackAndIndicator = 0.0f;
            if (sliderAttrs.SpaceBetweenTrackAndIndicator != null)
            {
                curSpaceBetweenTrackAndIndicator = sliderAttrs.SpaceBetweenTrackAndIndicator.Value;
            }

            textBottomRight.Position = new Position(-curSpaceBetweenTrackAndIndicator, curSpaceBetweenTrackAndSubText, 0);
        }

        /// <summary>
        /// Maps the value to a pixel offset along the track and places the filled track, thumb,
        /// tooltip and loading track from it. Example: a 600-wide slider with 40-wide indicators
        /// and a gap of 10 gives a 500 track; value 30 in 0..100 gives (int)(0.3 × 500 + 0.5) =
        /// 150, so the filled track is 150 long and a 30-wide thumb sits at x 145 with its centre
        /// at 160.
        /// </summary>
        void UpdateValueForOnHorizontal(Size2D indicatorRootViewSize,
            float curSpaceBetweenTrackAndIndicator, float curSpaceBetweenThumbAndTooltip,
            Size2D curThumbSize, int curVal, int minVal, int maxVal, int loadingVal, bool isLoadingValueValid, float thick)
        {
            float trackWidth = Size2D.Width - indicatorRootViewSize.Width * 2.0f - curSpaceBetweenTrackAndIndicator * 2.0f;
            float curOffsetX;
            // The ends use the exact track length, so no rounding can leave a gap at the minimum
            // or maximum.
            if (curVal == minVal)
            {
                curOffsetX = 0.0f;
            }
            else if (curVal == maxVal)
            {
                curOffsetX = trackWidth;
            }
            else
            {
                float percent = Math.Abs((float)(curVal - minVal) / (float)(maxVal - minVal));
                curOffsetX = (int)(percent * trackWidth + 0.5f);
            }
            // Kept in the shared offset to which CalculateCurrentValue adds pan displacements.
            currentSlidedOffset = curOffsetX;

            if (slidedTrack != null)
            {
                TNLog.D($"slidedTrack, width = {curOffsetX}, height = {thick}");
                slidedTrack.Size2D = new Size2D((int)curOffsetX, (int)thick);
            }

            if (thumbImage != null)
            {
                // Subtracting half the thumb width centres the thumb on the end of the filled
                // track, and adding the gap accounts for the track starting that far into the
                // root.
                thumbImage.Position = new Position(curOffsetX - curThumbSize.Width / 2.0f + curSpaceBetweenTrackAndIndicator, 0, 0);
            }

            if (tooltip != null)
            {
                // Numeric text by default, TooltipText in customised mode, and an empty string
                // when that text is null.
                if (!stateTooltipTextCustomizedEnabled)
                {
                    tooltip.Text = curVal.ToString();
                }
                else
                {
                    if (tooltipText != null)
                    {
                        tooltip.Text = tooltipText;
                    }
                    else
                    {
                        tooltip.Text = string.Empty;
                    }
                }
                TooltipPosition curTooltipPos = CurrentTooltipPosition();
                float tooltipWidth = tooltip.SizeWidth;
                float tooltipHeight = tooltip.SizeHeight;
                TNLog.D($"tooltipWidth = {tooltipWidth}, tooltipHeight = {tooltipHeight}");
                float posX = curOffsetX + curSpaceBetweenTrackAndIndicator;
                float posY = 0.0f;
                if (curTooltipPos == TooltipPosition.Bottom)
                {
                    // Bottom puts the tooltip's centre below the thumb by half the tooltip height,
                    // the gap and half the thumb height; every other position puts it above by the
                    // same amount. Example: a tooltip 50 high, gap 6 and thumb 30 give Y -46
                    // above, or 46 below.
                    posY = tooltipHeight / 2.0f + curSpaceBetweenThumbAndTooltip + curThumbSize.Height / 2.0f;
                }
                else
                {
                    posY = -tooltipHeight / 2.0f - curSpaceBetweenThumbAndTooltip - curThumbSize.Height / 2.0f;
                }
                tooltip.Position = new Position((int)posX, (int)posY, 0);
            }

            // The loading track uses the same mapping; with an out-of-range loading value it keeps
            // its previous length.
            if (isLoadingValueValid)
            {
                float curOffsetX2;
                if (loadingVal == minVal)
                {
                    curOffsetX2 = 0.0f;
                }
                else if (loadingVal == maxVal)
                {
                    curOffsetX2 = trackWidth;
                }
                else
                {
                    float percent_2 = Math.Abs((float)(loadingVal - minVal) / (float)(maxVal - minVal));
                    curOffsetX2 = (int)(percent_2 * trackWidth + 0.5f);
                }
                if (loadingTrack != null)
                {
                    loadingTrack.Size2D = new Size2D((int)curOffsetX2, (int)thick);
                }
            }
        }

        /// <summary>
        /// Vertical counterpart: the offset grows upward from the track's bottom, so Y positions
        /// are negated. Example: a 400-high slider with 40-high indicators and a gap of 10 gives a
        /// 300 track; value 25 in 0..100 gives offset 75, and a 30-high thumb at Y -(75 - 15 + 10)
        /// = -70, its centre 85 above the root's bottom.
        /// </summary>
        void UpdateValueForOtherDirection(Size2D indicatorRootViewSize,
            float curSpaceBetweenTrackAndIndicator, float curSpaceBetweenThumbAndTooltip,
            Size2D curThumbSize, int curVal, int minVal, int maxVal, int loadingVal, bool isLoadingValueValid, float thick)
        {
            float trackHeight = Size2D.Height - indicatorRootViewSize.Height * 2.0f - curSpaceBetweenTrackAndIndicator * 2.0f;
            float curOffsetY;

            if (curVal == minVal)
            {
                curOffsetY = 0.0f;
            }
            else if (curVal == maxVal)
            {
                curOffsetY = trackHeight;
            }
            else
            {
                float percent = Math.Abs((float)(curVal - minVal) / (float)(maxVal - minVal));
                curOffsetY = (int)(percent * trackHeight + 0.5f);
            }
            currentSlidedOffset = curOffsetY;

            if (slidedTrack != null)
            {
                TNLog.D($"slidedTrack, width = {thick}, height = {curOffsetY}");
                slidedTrack.Size2D = new Size2D((int)thick, (int)curOffsetY);
            }

            if (thumbImage != null)
            {
                thumbImage.Position = new Position(0, -(curOffsetY - curThumbSize.Height / 2.0f + curSpaceBetweenTrackAndIndicator), 0);
            }

            if (tooltip != null)
            {
                if (!stateTooltipTextCustomizedEnabled)
                {
                    tooltip.Text = curVal.ToString();
                }
                else
                {
                    if (tooltipText != null)
                    {
                        tooltip.Text = tooltipText;
                    }
                    else
                    {
                        tooltip.Text = string.Empty;
                    }
                }
                TooltipPosition curTooltipPos = CurrentTooltipPosition();
                float tooltipWidth = tooltip.SizeWidth;
                float tooltipHeight = tooltip.SizeHeight;
                TNLog.D($"tooltipWidth = {tooltipWidth}, tooltipHeight = {tooltipHeight}");
                float posX = 0.0f;
                float posY = -(curOffsetY + curSpaceBetweenTrackAndIndicator);
                if (curTooltipPos == TooltipPosition.Left)
                {
                    // Left puts the tooltip's centre left of the thumb by half the tooltip width,
                    // the gap and half the thumb width; any other position puts it on the right.
                    posX = -tooltipWidth / 2.0f - curSpaceBetweenThumbAndTooltip - curThumbSize.Width / 2.0f;
                }
                else
                {
                    posX = tooltipWidth / 2.0f + curSpaceBetweenThumbAndTooltip + curThumbSize.Width / 2.0f;
                }
                if (uiDirection == UIDirection.RTL)
                {
                    TNLog.D($"uiDirection == UIDirection.RTL, tooltip posX should reverse");
                    // Right-to-left layouts mirror the side, so Left in such a layout places the
                    // tooltip to the right of the thumb.
                    posX = -posX;
                }
                tooltip.Position = new Position((int)posX, (int)posY, 0);
            }

            if (isLoadingValueValid)
            {
                float curOffsetY2;
                if (loadingVal == minVal)
                {
                    curOffsetY2 = 0.0f;
                }
                else if (loadingVal == maxVal)
                {
                    curOffsetY2 = trackHeight;
                }
                else
                {
                    float percent_2 = Math.Abs((float)(loadingVal - minVal) / (float)(maxVal - minVal));
                    curOffsetY2 = (int)(percent_2 * trackHeight + 0.5f);
                }
                if (loadingTrack != null)
                {
                    loadingTrack.Size2D = new Size2D((int)thick, (int)curOffsetY2);
                }
            }
        }

        /// <summary>
        /// Validates the values and hands off to horizontal or vertical placement. It logs and
        /// returns early when current, minimum or maximum is unset, when the minimum is not below
        /// the maximum, when the current value is outside the range, or when no attributes exist.
        /// </summary>
        void UpdateValue()
        {
            TNLog.D($"update value");
            if (!curValue.HasValue || !minValue.HasValue || !maxValue.HasValue)
            {
                TNLog.E($"Error! value is null.");
                return;
            }
            int curVal = curValue.Value;
            int minVal = minValue.Value;
            int maxVal = maxValue.Value;
            // An unset loading value counts as 0, which is valid only when 0 lies in the range.
            // Example: range 10..50 with no loading value logs an error and leaves the loading
            // track alone; range 0..100 draws it with zero length.
            int loadingVal = 0;
            if (loadingValue.HasValue)
            {
                loadingVal = loadingValue.Value;
            }
            TNLog.D($"maxVal = {maxVal}, minVal = {minVal}");
            TNLog.D($"curVal = {curVal}, loadingVal = {loadingVal}");

            if (minVal >= maxVal)
            {
                TNLog.E($"Error! min/max value is wrong.");
                return;
            }

            if (curVal < minVal || curVal > maxVal)
            {
                TNLog.E($"Error! current value is wrong.");
                return;
            }

            if (sliderAttrs == null)
            {
                TNLog.D($"slider attributes is null.");
                return;
            }

            /// Loading value could be omitted.
            bool isLoadingValueValid = false;
            // A bad loading value is logged but does not stop the rest of the update.
            if (loadingVal < minVal || loadingVal > maxVal)
            {
                TNLog.E($"Error! loading value is wrong.");
            }
            else
            {
                isLoadingValueValid = true;
            }

            Size2D curIndicatorSize = CurrentIndicatorSize();
            Size2D curThumbSize = CurrentThumbSize();
            float curSpaceBetweenTrackAndIndicator = CurrentSpaceBetweenTrackAndIndicator();
            float curSpaceBetweenThumbAndTooltip = CurrentSpaceBetweenThumbAndTooltip();
            float thick = CurrentTrackThick();

            DirectionType curDirection = CurrentDirection();
            if (curDirection == DirectionType.Horizontal)
            {
                UpdateValueForOnHorizontal(curIndicatorSize, curSpaceBetweenTrackAndIndicator,
                    curSpaceBetweenThumbAndTooltip, curThumbSize, curVal, minVal, maxVal, loadingVal, isLoadingValueValid, thick);
            }
            else
            {
                UpdateValueForOtherDirection(curIndicatorSize, curSpaceBetweenTrackAndIndicator,
                    curSpaceBetweenThumbAndTooltip, curThumbSize, curVal, minVal, maxVal, loadingVal, isLoadingValueValid, thick);
            }
        }

        /// <summary>
        /// Adds a pan displacement to the shared offset, places the thumb, filled track and tooltip
        /// within the track, and stores the value in CurrentValue's backing field without calling
        /// UpdateValue. Example: track 500, range 0..100 and offset 150 plus a displacement of 52
        /// give 202, so the value is (int)(202 / 500 × 100 + 0.5) = 40.
        /// </summary>
        int CalculateCurrentValue(float offsetX)
        {
            float curSpaceBetweenTrackAndIndicator = CurrentSpaceBetweenTrackAndIndicator();
            Size2D curIndicatorSize = CurrentIndicatorSize();
            DirectionType curDirection = CurrentDirection();

            if (curDirection == DirectionType.Horizontal)
            {
                // The offset itself is not clamped, so after dragging 30 past the end the thumb
                // stays at the end until the drag comes back by those 30.
                currentSlidedOffset += offsetX;

                float trackWidth = Size2D.Width - curIndicatorSize.Width * 2.0f - curSpaceBetweenTrackAndIndicator * 2.0f;
                float halfOfThumbImageWidth = thumbImage.Size2D.Width / 2.0f;
                if (currentSlidedOffset < 0.0f)
                {
                    thumbImage.PositionX = curSpaceBetweenTrackAndIndicator - halfOfThumbImageWidth;
                    slidedTrack.SizeWidth = 0.0f;
                    // Below the start the value becomes the minimum and the thumb is centred on
                    // the track start.
                    curValue = minValue;
                }
                else if (currentSlidedOffset > trackWidth)
                {
                    thumbImage.PositionX = trackWidth + curSpaceBetweenTrackAndIndicator - halfOfThumbImageWidth;
                    slidedTrack.SizeWidth = trackWidth;
                    curValue = maxValue;
                }
                else
                {
                    thumbImage.PositionX = currentSlidedOffset + curSpaceBetweenTrackAndIndicator - halfOfThumbImageWidth;
                    slidedTrack.SizeWidth = (int)currentSlidedOffset;
                    // Adding 0.5 before truncation rounds to the nearest value; the nullable ints
                    // lift the arithmetic, and the cast back to int needs both bounds to be set.
                    curValue = (int)(((currentSlidedOffset / trackWidth) * (maxValue - minValue + 0f) + 0.5f) + minValue);
                }

                if (tooltip != null)
                {
                    if (!stateTooltipTextCustomizedEnabled)
                    {
                        tooltip.Text = curValue.Value.ToString();
                    }
                    else
                    {
                        if (tooltipText != null)
                        {
                            tooltip.Text = tooltipText;
                        }
                        else
                        {
                            tooltip.Text = string.Empty;
                        }
                    }
                    // The tooltip follows the same three cases as the thumb, so its centre stays
                    // on the thumb's line.
                    if (currentSlidedOffset < 0.0f)
                    {
                        tooltip.PositionX = curSpaceBetweenTrackAndIndicator;
                    }
                    else if (currentSlidedOffset > trackWidth)
                    {
                        tooltip.PositionX = 0.0f + trackWidth + curSpaceBetweenTrackAndIndicator;
                    }
                    else
                    {
                        tooltip.PositionX = currentSlidedOffset + curSpaceBetweenTrackAndIndicator;
                    }
                }
            }
            else
            {
                // Screen Y grows downward while the filled track grows upward, so a drag up by 20
                // (a Y displacement of -20) lengthens the offset by 20.
                currentSlidedOffset -= offsetX;

                float trackHeight = Size2D.Height - curIndicatorSize.Height * 2.0f - curSpaceBetweenTrackAndIndicator * 2.0f;
                float halfOfThumbImageHeight = thumbImage.Size2D.Height / 2.0f;
                if (currentSlidedOffset < 0.0f)
                {
                    thumbImage.PositionY = -(curSpaceBetweenTrackAndIndicator - halfOfThumbImageHeight);
                    slidedTrack.SizeHeight = 0.0f;
                    curValue = minValue;
                }
                else if (currentSlidedOffset > trackHeight)
                {
                    thumbImage.PositionY = -(0.0f + trackHeight + curSpaceBetweenTrackAndIndicator - halfOfThumbImageHeight);
                    slidedTrack.SizeHeight = trackHeight;
                    curValue = maxValue;
                }
                else
                {
                    thumbImage.PositionY = -(currentSlidedOffset - halfOfThumbImageHeight + curSpaceBetweenTrackAndIndicator);
                    slidedTrack.SizeHeight = (int)currentSlidedOffset;
                    // Same rounding as the horizontal case, using the track height.
                    curValue = (int)(((currentSlidedOffset / trackHeight) * (maxValue - minValue + 0f) + 0.5f) + minValue);
                }

                if (tooltip != null)
                {
                    if (!stateTooltipTextCustomizedEnabled)
                    {
                        tooltip.Text = curValue.Value.ToString();
                    }
                    else
                    {
                        if (tooltipText != null)
                        {
                            tooltip.Text = tooltipText;
                        }
                        else
                        {
                            tooltip.Text = string.Empty;
                        }
                    }
                    // The tooltip's Y follows the thumb's centre, negated because the vertical
                    // track grows upward from the bottom.
                    if (currentSlidedOffset < 0.0f)
                    {
                        tooltip.PositionY = -curSpaceBetweenTrackAndIndicator;
                    }
                    else if (currentSlidedOffset > trackHeight)
                    {
                        tooltip.PositionY = -trackHeight - curSpaceBetweenTrackAndIndicator;
                    }
                    else
                    {
                        tooltip.PositionY = -currentSlidedOffset - curSpaceBetweenTrackAndIndicator;
                    }
                }
            }

            return curValue.Value;
        }

        /// <summary>
        /// Raises PanGestureEvent; with no subscribers nothing happens.
        /// </summary>
        void OnPanGestureEvent(object sender, PanGestureEventArgs e)
        {
            TNLog.I($"on pan gesture move event");
            panGestureEventHandler?.Invoke(sender, e);
        }

        /// <summary>
        /// Only a Down of the first touch point on the background track moves the value, and the
        /// local position is relative to that track. Returning false reports the touch as not
        /// consumed.
        /// </summary>
        bool OnTouchEvent(object source, View.TouchEventArgs e)
        {
            PointStateType state = e.Touch.GetState(0);
            if (state == PointStateType.Down)
            {
                Vector2 curPositon = e.Touch.GetLocalPosition(0);
                if (null != curPositon)
                {
                    ChangeValueByTouch(curPositon);
                }
            }
            return false;
        }

        /// <summary>
        /// Jumps the thumb to the touched point and stores the new value directly, without raising
        /// PanGestureEvent or calling UpdateValue. Horizontal example: track 500, range 0..100 and
        /// a touch at local X 123 give offset 123 and value (int)(24.6 + 0.5) = 25.
        /// </summary>
        void ChangeValueByTouch(Vector2 pos)
        {
            DirectionType curDirection = CurrentDirection();
            float curSpaceBetweenTrackAndIndicator = CurrentSpaceBetweenTrackAndIndicator();
            Size2D curIndicatorSize = CurrentIndicatorSize();
            TNLog.I($"pos.X = {pos.X}, pos.Y = {pos.Y}, direction = {curDirection}");

            if (curDirection == DirectionType.Horizontal)
            {
                float thumbImageWidth = thumbImage.Size2D.Width / 2.0f;
                currentSlidedOffset = pos.X;
                thumbImage.PositionX = currentSlidedOffset + curSpaceBetweenTrackAndIndicator - thumbImageWidth;
                slidedTrack.SizeWidth = (int)currentSlidedOffset;
                float trackWidth = Size2D.Width - curIndicatorSize.Width * 2.0f - curSpaceBetweenTrackAndIndicator * 2.0f;
                curValue = (int)(((currentSlidedOffset / trackWidth) * (maxValue - minValue + 0f) + 0.5f) + minValue);
                if (tooltip != null)
                {
                    if (!stateTooltipTextCustomizedEnabled)
                    {
                        tooltip.Text = curValue.ToString();
                    }
                    else
                    {
                        if (tooltipText != null)
                        {
                            tooltip.Text = tooltipText;
                        }
                        else
                        {
                            tooltip.Text = string.Empty;
                        }
                    }
                    // The tooltip's centre is moved to the touched point, in line with the thumb's
                    // centre.
                    tooltip.PositionX = currentSlidedOffset + curSpaceBetweenTrackAndIndicator;
                }
            }
            else
            {
                float thumbImageHeight = thumbImage.Size2D.Height / 2.0f;
                float trackHeight = Size2D.Height - curIndicatorSize.Height * 2.0f - curSpaceBetweenTrackAndIndicator * 2.0f;
                // Local Y counts down from the track's top, so the filled length is the track
                // height minus it. Example: a track 300 high touched at Y 90 gives offset 210 and,
                // for 0..100, value (int)(70 + 0.5) = 70.
                currentSlidedOffset = trackHeight - pos.Y;
                thumbImage.PositionY = -(currentSlidedOffset - thumbImageHeight + curSpaceBetweenTrackAndIndicator);
                slidedTrack.SizeHeight = (int)currentSlidedOffset;
                curValue = (int)(((currentSlidedOffset / trackHeight) * (maxValue - minValue + 0f) + 0.5f) + minValue);
                if (tooltip != null)
                {
                    if (!stateTooltipTextCustomizedEnabled)
                    {
                        tooltip.Text = curValue.ToString();
                    }
                    else
                    {
                        if (tooltipText != null)
                        {
                            tooltip.Text = tooltipText;
                        }
                        else
                        {
                            tooltip.Text = string.Empty;
                        }
                    }
                    // Negated like the thumb, so the tooltip's centre sits at the new offset above
                    // the gap.
                    tooltip.PositionY = -(currentSlidedOffset + curSpaceBetweenTrackAndIndicator);
                }
            }
        }

        /// <summary>The slider's states: normal, or focused.</summary>
        public enum States
        {
            /// <summary>
            /// Reported while the slider lacks focus; SetHoverLeaveResource reads State to choose
            /// between the focused and unfocused thumb image.
            /// </summary>
            Normal,
            Focused,
        }

        /// <summary>The slider's state: focused while it has the focus.</summary>
        public States State => IsFocused ? States.Focused : States.Normal;
    }
}
