/*
 * Shows a focusable banner that presents one item at a time in a FullBannerView. Items live in a
 * BasicBannerBridge, and the same bridge instance is handed to the view. Focus moves come from
 * Left/Right keys, the arrow buttons, horizontal pans and an auto-scroll timer. Every accepted
 * move runs the same sequence: move focus in the view, refresh arrow visibility, refresh
 * pagination, then raise FocusChangedEvent. Bindable property callbacks forward values to private
 * setters that hold the real logic. An optional floating header is created lazily on its own
 * window layer, and arrows fade out through a shared animator before they are hidden.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.NUI.Binding;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// FullBanner is a prepared component which is used to show the contents  and allow the user to select single item.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public class FullBanner : BannerBase
    {
        /// <summary>
        /// The header layer, the root layout placed on it and the header itself are created
        /// together in CreatefloatingHeader and destroyed together in Dispose.
        /// </summary>
        private RootLayout headerRootLayout = null;
        private Header floatingHeader = null;
        private Layer headerLayer = null;
        /// <summary>
        /// arrowEnabled holds the user setting; forceArrowEnabled is raised while a hover pointer
        /// is down or moving over the banner, so arrows can appear even when arrowEnabled is false.
        /// </summary>
        private bool arrowEnabled = true;
        private bool forceArrowEnabled = false;

        /// <summary>
        /// The interval is in milliseconds; the timer stays null until SetAutoScrollTimer runs
        /// while auto scroll is enabled, and it is reused after that.
        /// </summary>
        private bool enableAutoScroll;
        private uint autoScrollTimerInterval = 3000;
        private Timer autoScrollTimer;

        /// <summary>
        /// Read-only and passed to FullBannerView in Initialize, so item counts read here always
        /// describe the same list the view lays out.
        /// </summary>
        private readonly BasicBannerBridge bannerBridge = new BasicBannerBridge();
        private FullBannerView bannerView = null;
        /// <summary>
        /// Set only by the looping constructor; when true, UpdateArrowVisible does nothing and
        /// CanMoveFocus allows every move.
        /// </summary>
        private readonly bool loopingMode = false;

        /// <summary>
        /// Each arrow stays null if the preset has no "ArrowLeft" or "ArrowRight" element, and
        /// every use below checks for that.
        /// </summary>
        private FrameImageBox arrowLeft = null;
        private FrameImageBox arrowRight = null;
        /// <summary>
        /// Arrows whose fade-out is in progress; a set, so an arrow queued twice before the
        /// animation ends is hidden only once.
        /// </summary>
        private HashSet<Component> arrowsToHide = null;
        private FluxAnimationPlayer arrowAnimator = null;

        /// <summary>
        /// Backing delegate for FocusChangedEvent, invoked with the new focused index.
        /// </summary>
        private EventHandler<int> focusChangedEventHandler;


        #region BindableProperty
        /// <summary>
        /// The ArrowEnabled bindable property
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ArrowEnabledProperty = BindableProperty.Create(nameof(ArrowEnabled), typeof(bool), typeof(FullBanner), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Every propertyChanged callback in this region only casts and forwards the new value
            // to a private property of the same name, where the side effects happen.
            FullBanner demoClass = (FullBanner)bindable;
            demoClass.privateArrowEnabled = (bool)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            // The default is read from the live field, so ArrowEnabled starts out reporting true,
            // the field's initial value, rather than default(bool).
            FullBanner demoClass = (FullBanner)bindable;
            return demoClass.privateArrowEnabled;
        });

        /// <summary>
        /// The FullBannerItemList bindable property
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty FullBannerItemListProperty = BindableProperty.Create(nameof(FullBannerItemList), typeof(List<ComponentBase>), typeof(FullBanner), default(List<ComponentBase>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            FullBanner demoClass = (FullBanner)bindable;
            demoClass.privateFullBannerItemList = (List<ComponentBase>)newValue;
        });

        /// <summary>
        /// The FullBannerLayoutItemGap bindable property
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty FullBannerLayoutItemGapProperty = BindableProperty.Create(nameof(FullBannerLayoutItemGap), typeof(int), typeof(FullBanner), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            FullBanner demoClass = (FullBanner)bindable;
            demoClass.privateFullBannerLayoutItemGap = (int)newValue;
        });

        /// <summary>
        /// The FullBannerLayoutAlignment bindable property
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty FullBannerLayoutAlignmentProperty = BindableProperty.Create(nameof(FullBannerLayoutAlignment), typeof(Aligns), typeof(FullBanner), default(Aligns), propertyChanged: (bindable, oldValue, newValue) =>
        {
            FullBanner demoClass = (FullBanner)bindable;
            demoClass.privateFullBannerLayoutAlignment = (Aligns)newValue;
        });

        /// <summary>
        /// The FullBannerLayoutPadding bindable property
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty FullBannerLayoutPaddingProperty = BindableProperty.Create(nameof(FullBannerLayoutPadding), typeof(Padding), typeof(FullBanner), default(Padding), propertyChanged: (bindable, oldValue, newValue) =>
        {
            FullBanner demoClass = (FullBanner)bindable;
            demoClass.privateFullBannerLayoutPadding = (Padding)newValue;
        });

        /// <summary>
        /// The FloatingHeaderText bindable property
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty FloatingHeaderTextProperty = BindableProperty.Create(nameof(FloatingHeaderText), typeof(string), typeof(FullBanner), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            FullBanner demoClass = (FullBanner)bindable;
            demoClass.privateFloatingHeaderText = (string)newValue;
        });

        /// <summary>
        /// The FloatingHeaderPropertyMap bindable property
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty FloatingHeaderPropertyMapProperty = BindableProperty.Create(nameof(FloatingHeaderPropertyMap), typeof(Dictionary<string, object>), typeof(FullBanner), default(Dictionary<string, object>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            FullBanner demoClass = (FullBanner)bindable;
            demoClass.privateFloatingHeaderPropertyMap = (Dictionary<string, object>)newValue;
        });

        /// <summary>
        /// The EnableAutoScroll bindable property
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty EnableAutoScrollProperty = BindableProperty.Create(nameof(EnableAutoScroll), typeof(bool), typeof(FullBanner), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
        {
            FullBanner demoClass = (FullBanner)bindable;
            demoClass.privateEnableAutoScroll = (bool)newValue;
        },
        defaultValueCreator: (bindable) =>
        {
            FullBanner demoClass = (FullBanner)bindable;
            return demoClass.privateEnableAutoScroll;
        });

        /// <summary>
        /// The FocusedItemIndex bindable property
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty FocusedItemIndexProperty = BindableProperty.Create(nameof(FocusedItemIndex), typeof(uint), typeof(FullBanner), default(uint), propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Forwards to privateFocusedItemIndex, which applies the index to the banner view and
            // raises the focus-changed side effects.
            FullBanner demoClass = (FullBanner)bindable;
            demoClass.privateFocusedItemIndex = (uint)newValue;
        },
        defaultValueCreator: (bindable) =>
        {
            // The default comes from the banner view's current focused index rather than a fixed
            // value.
            FullBanner demoClass = (FullBanner)bindable;
            return demoClass.privateFocusedItemIndex;
        });

        /// <summary>
        /// The AutoScrollTimerInterval bindable property
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AutoScrollTimerIntervalProperty = BindableProperty.Create(nameof(AutoScrollTimerInterval), typeof(uint), typeof(FullBanner), default(uint), propertyChanged: (bindable, oldValue, newValue) =>
        {
            FullBanner demoClass = (FullBanner)bindable;
            demoClass.privateAutoScrollTimerInterval = (uint)newValue;
        },
            defaultValueCreator: (bindable) =>
            {
                FullBanner demoClass = (FullBanner)bindable;
                return demoClass.privateAutoScrollTimerInterval;
            });
        #endregion

        #region Set / Get
        /// <summary>
        /// Gets or sets the value of visibility of arrows.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public bool ArrowEnabled
        {
            get => (bool)GetValue(ArrowEnabledProperty);
            set => SetValue(ArrowEnabledProperty, value);
        }

        /// <summary>
        /// Adds a List of components to the FullBanner.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public List<ComponentBase> FullBannerItemList
        {
            // Write-only; assigning a list appends its items through AddItem and keeps any items
            // already present.
            set => SetValue(FullBannerItemListProperty, value);
        }

        /// <summary>
        /// Sets the value of gap between components in FullBanner layout.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public int FullBannerLayoutItemGap
        {
            // The three layout setters below take effect only if the preset contains a Layout
            // named "FullBannerLayout"; the value is not stored anywhere else.
            set => SetValue(FullBannerLayoutItemGapProperty, value);
        }

        /// <summary>
        /// Sets the alignment of the FullBanner Layout.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public Aligns FullBannerLayoutAlignment
        {
            set => SetValue(FullBannerLayoutAlignmentProperty, value);
        }

        /// <summary>
        /// Sets padding to the FullBanner layout.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public Padding FullBannerLayoutPadding
        {
            set => SetValue(FullBannerLayoutPaddingProperty, value);
        }

        /// <summary>
        /// Sets the text to be displyed on the floating header.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public string FloatingHeaderText
        {
            set => SetValue(FloatingHeaderTextProperty, value);
        }

        /// <summary>
        /// Sets the dictionary to be added as a property to the floating header.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public Dictionary<string, object> FloatingHeaderPropertyMap
        {
            set => SetValue(FloatingHeaderPropertyMapProperty, value);
        }

        /// <summary>
        /// Enables or disables auto scrolling of items in the banner.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public bool EnableAutoScroll
        {
            get => (bool)GetValue(EnableAutoScrollProperty);
            set => SetValue(EnableAutoScrollProperty, value);
        }

        /// <summary>
        /// Gets or sets the currently focused item index.
        /// In the case of invalid value setting, it will be set to default value.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public uint FocusedItemIndex
        {
            get => (uint)GetValue(FocusedItemIndexProperty);
            set => SetValue(FocusedItemIndexProperty, value);
        }

        /// <summary>
        /// Gets the floating header.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public Header FloatingHeader
        {
            get
            {
                // Created on first read; it can still be null afterwards, because
                // CreatefloatingHeader builds a header only for PFullBanner01 presets.
                if (floatingHeader == null)
                {
                    CreatefloatingHeader();
                }

                return floatingHeader;
            }
        }

        /// <summary>
        /// Gets the total number of items in the FullBanner.
        /// </summary>
        /// <returns>It returns the total count of items. </returns>
        /// <remarks> If, it returns -1, that states that banner view does not exit.</remarks>
        /// <since_tizen> 6 </since_tizen>
        public int ItemCount
        {
            get
            {
                // -1 marks that no banner view exists; otherwise the count comes from the bridge,
                // not the view.
                if (bannerView != null)
                {
                    return bannerBridge.GetItemCount();
                }

                return -1;
            }
        }

        /// <summary>
        /// Sets the timer interval for auto scroll functionality.
        /// </summary>
        /// <remarks> Default interval is 3000 milliseconds.</remarks>
        /// <since_tizen> 6 </since_tizen>
        public uint AutoScrollTimerInterval
        {
            // Changes reach a running timer immediately through privateAutoScrollTimerInterval.
            get => (uint)GetValue(AutoScrollTimerIntervalProperty);
            set => SetValue(AutoScrollTimerIntervalProperty, value);
        }
        #endregion

        #region private property
        private bool privateArrowEnabled
        {
            get => arrowEnabled;
            set
            {
                // Skipping unchanged values avoids re-running UpdateArrowVisible, which can start
                // fade animations and a relayout.
                if (arrowEnabled == value)
                {
                    return;
                }

                arrowEnabled = value;
                UpdateArrowVisible();
            }
        }

        private List<ComponentBase> privateFullBannerItemList
        {
            set
            {
                // A null list is ignored; items are appended one by one, so each item gets the
                // same focus treatment as a direct AddItem call.
                if (value == null)
                {
                    return;
                }

                foreach (var item in value)
                {
                    AddItem(item);
                }
            }
        }

        private int privateFullBannerLayoutItemGap
        {
            set
            {
                // If the element is missing or is not a Layout, the gap is dropped without error.
                var view = GetElement("FullBannerLayout") as Layout;
                if (view != null)
                {
                    view.LayoutParam.ItemGap = value;
                }
            }
        }

        private Aligns privateFullBannerLayoutAlignment
        {
            set
            {
                var view = GetElement("FullBannerLayout") as Layout;
                if (view != null)
                {
                    view.LayoutParam.Align = value;
                }
            }
        }

        private Padding privateFullBannerLayoutPadding
        {
            set
            {
                var view = GetElement("FullBannerLayout") as Layout;
                if (view != null)
                {
                    view.LayoutParam.Padding = value;
                }
            }
        }

        private string privateFloatingHeaderText
        {
            set
            {
                // Setting the text is enough to create the header; for presets that cannot build
                // one, the text is discarded.
                if (floatingHeader == null)
                {
                    CreatefloatingHeader();
                }

                if (floatingHeader != null)
                {
                    floatingHeader.Text = value;
                }
            }
        }

        private Dictionary<string, object> privateFloatingHeaderPropertyMap
        {
            set
            {
                // Reading FloatingHeader here may create the header as a side effect, before its
                // properties are applied.
                if (value == null || FloatingHeader == null)
                {
                    return;
                }

                FloatingHeader.SetProperty(value);
            }
        }

        private bool privateEnableAutoScroll
        {
            get => enableAutoScroll;
            set
            {
                // The timer is started or stopped only when the flag actually changes.
                if (enableAutoScroll != value)
                {
                    this.enableAutoScroll = value;
                    SetAutoScrollTimer();
                }
            }
        }

        private uint privateFocusedItemIndex
        {
            get
            {
                // Reads the focused index straight from the banner view; nothing is cached in this
                // class.
                return (uint)bannerView?.FocusedIndex;
            }
            set
            {
                // Requesting the index that is already focused does no work and raises no event.
                if (value == bannerView?.FocusedIndex)
                {
                    return;
                }
                if (bannerView != null)
                {
                    // Values above the view's item count are ignored; with itemCount 5, a request
                    // for 6 leaves focus unchanged.
                    if (bannerView.itemCount < value)
                    {
                        return;
                    }

                    // The old index is compared after UpdateLayout, so arrows, pagination and the
                    // event are refreshed only when the view ends up on a different index.
                    int oldIndex = bannerView.FocusedIndex;
                    bannerView.FocusedIndex = (int)value;
                    bannerView.UpdateLayout();
                    if (bannerView.FocusedIndex != oldIndex)
                    {
                        UpdateArrowVisible();
                        UpdatePagination();
                        SendFocusChangedEvent();
                    }
                }
            }
        }

        private uint privateAutoScrollTimerInterval
        {
            get => autoScrollTimerInterval;
            set
            {
                // The interval is always stored; a live timer gets it directly, otherwise
                // SetAutoScrollTimer creates and starts a timer with it if auto scroll is on, or
                // does nothing if it is off.
                this.autoScrollTimerInterval = value;
                if (this.autoScrollTimer != null)
                {
                    this.autoScrollTimer.Interval = this.autoScrollTimerInterval;
                }
                else
                {
                    SetAutoScrollTimer();
                }
            }
        }
        #endregion


        /// <summary>
        /// Initializes the new instance of the <see cref="FullBanner"/> class.
        /// </summary>
        /// <param name="preset">The preset name of the component. [Non-Public member]</param>
        /// <remarks> <paramref name="preset"/> is non-public member.</remarks>
        /// <since_tizen> 6 </since_tizen>
        public FullBanner(string preset = "P_FullBanner_01") : base(preset)
        {
            // Builds the non-looping banner; Initialize requires the preset to contain a
            // "BannerView" layout and throws if it is absent.
            Initialize();
        }

        /// <summary>
        /// Initializes the new instance of the <see cref="FullBanner"/> class.
        /// </summary>
        /// <param name="looping">Enables or disables looping behavior for the banner.
        /// If set to 'true', the FullBanner component will be looping .
        /// If set to 'false', the FullBanner component will not be looping .</param>
        /// <param name="preset">The preset name of the component. [Non-Public member]</param>
        /// <remarks> <paramref name="looping"/> parameter is considered only if <paramref name="preset"/> is set to Non-Public member.</remarks>
        /// <since_tizen> 6 </since_tizen>
        public FullBanner(bool looping, string preset = "P_FullBanner_01") : base(preset)
        {
            // loopingMode is assigned before Initialize runs, so the FullBannerView built inside
            // it receives the requested mode; a readonly field can be set here because this is a
            // constructor.
            loopingMode = looping;
            Initialize();
        }

        /// <summary>
        /// Raised after every accepted move, whether from a key, an arrow button, a pan, the
        /// auto-scroll timer or a FocusedItemIndex change, with the new focused index.
        /// </summary>
        public event EventHandler<int> FocusChangedEvent
        {
            add
            {
                focusChangedEventHandler += value;
            }
            remove
            {
                focusChangedEventHandler -= value;
            }
        }

        /// <summary>
        /// Created and attached in Initialize; detached and disposed only on explicit dispose.
        /// </summary>
        PanGestureDetector panGestureDetector;

        #region Override Method
        /// <summary>
        /// Disposes of any managed resources associated with this FullBanner instance.
        /// </summary>
        /// <param name="type">Dispose type</param>
        /// <since_tizen> 6 </since_tizen>
        protected override void Dispose(DisposeTypes type)
        {
            // A second Dispose call returns here, so handlers are never unsubscribed twice.
            if (disposed)
            {
                return;
            }

            // Handlers attached in Initialize are removed here so the detector, timer, arrows and
            // animator stop calling back into a disposed banner.
            if (type == DisposeTypes.Explicit)
            {
                // Call Dispose of members which you want
                if(panGestureDetector != null)
                {
                    panGestureDetector.Detected -= OnPanGestureDetected;
                    panGestureDetector.Detach(this);
                    panGestureDetector.Dispose();
                    panGestureDetector = null;
                }

                // The header, its root layout and its layer are created together, so they are
                // destroyed together; the layer was added to the window in CreatefloatingHeader.
                if (floatingHeader != null && floatingHeader.HasBody())
                {
                    DestroyUtility.DestroyView(ref floatingHeader);
                    DestroyUtility.DestroyView(ref headerRootLayout);
                    DestroyUtility.DestroyLayer(ref headerLayer);
                }

                if (autoScrollTimer != null)
                {
                    // The Tick handler is detached before the timer is destroyed.
                    autoScrollTimer.Tick -= OnAutoScrollTimerTick;
                    DestroyUtility.DestroyTimer(ref autoScrollTimer);
                }

                DestroyUtility.DestroyView(ref bannerView);
                FocusGained -= OnFocusGained;
                FocusLost -= OnFocusLost;
                this.SizeChanged -= BannerSizeChanged;

                // Either arrow may be missing if the preset did not supply "ArrowLeft" or "ArrowRight".
                if (arrowLeft != null)
                {
                    arrowLeft.Execute -= ArrowLeftExecute;
                }
                if (arrowRight != null)
                {
                    arrowRight.Execute -= ArrowRightExecute;
                }
                this.UIDirectionChangedEvent -= ChangedUIDirection;

                // Reverses the hover input enabled in Initialize.
                InputEnabler["Hover"] = false;

                if (arrowAnimator != null)
                {
                    // HideAfterAnimation is detached first so a finishing animation cannot touch
                    // arrowsToHide after it is cleared.
                    arrowAnimator.Finished -= HideAfterAnimation;
                    DestroyUtility.DestroyFluxAnimationPlayer(ref arrowAnimator);
                }

                arrowsToHide.Clear();
                arrowsToHide = null;
            }

            // Call Dispose of base class
            base.Dispose(type);
        }
        #endregion

        #region UI Initialization
        /// <summary>
        /// Order matters: the arrows are looked up before FullBannerView is built because the view
        /// receives them, and the view must be added to the "BannerView" layout before gestures are
        /// attached.
        /// </summary>
        private void Initialize()
        {
            Name = "Banner";
            Focusable = true;
            FocusGained += OnFocusGained;
            FocusLost += OnFocusLost;
            this.SizeChanged += BannerSizeChanged;
            this.UIDirectionChangedEvent += ChangedUIDirection;
            // Hover input drives OnHovered, which forces arrows visible while a pointer is over
            // the banner.
            InputEnabler["Hover"] = true;
            EnablePropagateState = false;
            // Children are clipped to the banner bounds, so item content extending past the edges
            // is not drawn outside the banner.
            this.ClippingMode = ClippingModeType.ClipChildren;
            arrowsToHide = new HashSet<Component>();
            // One animator is shared by both arrows; ShowArrow and HideArrow queue fades on it,
            // and UpdateArrowVisible plays them.
            arrowAnimator = new FluxAnimationPlayer(MotionTypes.Basic_01);
            enableAutoScroll = false;

            var arrowLeftTmp = GetElement("ArrowLeft") as FrameImageBox;
            if (arrowLeftTmp != null)
            {
                arrowLeft = arrowLeftTmp;
                arrowLeft.Execute += ArrowLeftExecute;
            }

            var arrowRightTmp = GetElement("ArrowRight") as FrameImageBox;
            if (arrowRightTmp != null)
            {
                arrowRight = arrowRightTmp;
                arrowRight.Execute += ArrowRightExecute;
            }

            bannerView = new FullBannerView(bannerBridge, loopingMode, arrowLeft, arrowRight);

            var bannerViewLayout = GetElement("BannerView") as Layout;
            if (bannerViewLayout != null)
            {
                bannerView.Name = "buttonBannerView";
                // Zero unit sizes with FillToParent let the view take its size from the
                // "BannerView" layout rather than from fixed units.
                bannerView.UnitSizeWidth = 0;
                bannerView.UnitSizeHeight = 0;
                bannerView.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                bannerView.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                bannerViewLayout.Add(bannerView);
            }
            else
            {
                // Without the host layout the banner has no place to show items, so construction
                // fails here.
                throw new ArgumentNullException(" BannerViewLayout is null. please check banner style ...");
            }

            panGestureDetector = new PanGestureDetector();
            panGestureDetector.Attach(this);
            panGestureDetector.Detected += OnPanGestureDetected;
        }
        /// <summary>
        /// pangestureStartX accumulates horizontal displacement over the whole gesture, and its
        /// sign picks the direction; pangestureStartScreenX stores the start position used for the
        /// distance threshold.
        /// </summary>
        float pangestureStartX = 0;
        float pangestureStartScreenX = 0;
        private void OnPanGestureDetected(object source, PanGestureDetector.DetectedEventArgs e)
        {
            // Pans are handled for touch sources, or for any source when the FLICK_ENABLE
            // environment variable is exactly "1"; an unset variable does not match.
            string envValue = Environment.GetEnvironmentVariable("FLICK_ENABLE");

            if (e.PanGesture.Source == Gesture.SourceType.Touch || string.CompareOrdinal(envValue, "1") == 0)
            {
                if (e.PanGesture.State == Gesture.StateType.Started)
                {
                    // Auto scroll is paused while the user drags, and it is restarted through
                    // SetAutoScrollTimer when the gesture finishes.
                    autoScrollTimer?.Stop();
                    pangestureStartX = 0;
                    pangestureStartScreenX = e.PanGesture.ScreenPosition.X;
                }
                else if (e.PanGesture.State == Gesture.StateType.Continuing)
                {
                    pangestureStartX += e.PanGesture.ScreenDisplacement.X;
                }
                else if (e.PanGesture.State == Gesture.StateType.Finished)
                {
                    pangestureStartX += e.PanGesture.ScreenDisplacement.X;

                    // Distance comes from the start and end screen positions; direction comes from
                    // the summed displacement. For example, a drag starting at X 500 and ending at
                    // X 440 gives distance 60, which is above 30, with a negative sum, so the
                    // banner moves "Right". A drag of 30 or less moves nothing.
                    float movingDistance = Math.Abs(pangestureStartScreenX - e.PanGesture.ScreenPosition.X);

                    FluxLogger.InfoP("pangestureStartScreenX : %d1, e.PanGesture.ScreenPosition.X : %d2, movingDistance: %d3", (int)pangestureStartScreenX, (int)e.PanGesture.ScreenPosition.X, (int)movingDistance);

                    if (movingDistance > 30.0f)
                    {
                        if (pangestureStartX < 0.0f)
                        {
                            MoveBannerItem("Right");
                        }
                        else if (pangestureStartX > 0.0f)
                        {
                            MoveBannerItem("Left");
                        }
                    }
                    // The timer is restarted even when the drag was too short to move an item.
                    SetAutoScrollTimer();
                }
            }
        }

        /// <summary>
        /// A layout direction change swaps which arrow means "previous", so items are flagged as
        /// changed and the layout, arrows and pagination are recomputed.
        /// </summary>
        private void ChangedUIDirection(object sender, DirectionChangedEventArgs e)
        {
            this.bannerView.ItemChanged = true;
            UpdateLayout();
        }

        private void CreatefloatingHeader()
        {
            // The header exists only for PFullBanner01 presets; for any other preset the header
            // fields stay null, and the header-dependent setters and padding do nothing.
            var preset01 = this.preset as PFullBanner01;
            if (preset01 != null)
            {
                headerLayer = new Layer();
                // The header gets its own layer on the window, so it floats above the banner's
                // content instead of scrolling with it.
                Tizen.NUI.Window.Instance.AddLayer(headerLayer);
                headerRootLayout = new RootLayout(headerLayer);
                floatingHeader = preset01.CreateHeader("0", "C_Header_01");

                headerRootLayout.Add(floatingHeader);

                // The layer is set not to consume touch or hover, so input over the header area is
                // not swallowed by it.
                headerLayer.SetTouchConsumed(false);
                headerLayer.SetHoverConsumed(false);
            }
        }

        private void ArrowRightExecute(object sender, ExecuteEventArgs e)
        {
            // Arrow buttons go through MoveBannerItem, so they obey the same edge checks as keys
            // and update arrows, pagination and the event.
            MoveBannerItem("Right");
        }

        private void ArrowLeftExecute(object sender, ExecuteEventArgs e)
        {
            MoveBannerItem("Left");
        }

        private void BannerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A size change invalidates item sizes, so the view is told its items changed before
            // the relayout pushes the new size to the bridge.
            this.bannerView.ItemChanged = true;
            UpdateLayout();
        }
        #endregion


        #region Layout

        /// <summary>
        /// Does nothing without a "Pagination" element; otherwise the total number of steps is the
        /// item count and the current step is the focused index.
        /// </summary>
        private void UpdatePagination()
        {
            var pagination = GetElement("Pagination") as Pagination;
            if (pagination != null)
            {
                pagination.TotalStep = bannerBridge.GetItemCount();
                pagination.CurrentStep = bannerView.FocusedIndex;
            }
        }

        /// <summary>
        /// Arrows are not managed in looping mode or when either arrow is missing. Both are hidden
        /// at once when arrows are disabled (and no hover forces them) or when there is exactly one
        /// item. Otherwise each arrow depends on the focused position: with 3 items in LTR, index 0
        /// hides the left arrow and shows the right one, and index 2 does the reverse; RTL swaps
        /// the arrows' roles.
        /// </summary>
        private void UpdateArrowVisible(bool reLayoutRequired = true)
        {
            if ((loopingMode == true || arrowLeft == null) || arrowRight == null)
            {
                return;
            }

            if (forceArrowEnabled == false && (arrowEnabled == false || bannerBridge.GetItemCount() == 1))
            {
                arrowLeft.Hide();
                arrowRight.Hide();
                return;
            }

            // In RTL the right arrow points to earlier items, so it takes the role the left arrow
            // has in LTR.
            Component activedArrow = UIDirection == UIDirection.RTL ? arrowRight : arrowLeft;
            Component inactivedArrow = UIDirection == UIDirection.RTL ? arrowLeft : arrowRight;
            bool animationIsPlay = false;

            if (bannerView.FocusedIndex == 0)
            {
                animationIsPlay |= HideArrow(activedArrow);
            }
            else
            {
                animationIsPlay |= ShowArrow(activedArrow);
            }

            if (bannerView.FocusedIndex == bannerBridge.GetItemCount() - 1)
            {
                animationIsPlay |= HideArrow(inactivedArrow);
            }
            else
            {
                animationIsPlay |= ShowArrow(inactivedArrow);
            }

            // Plays any fades queued by ShowArrow or HideArrow above; it is called even when
            // nothing was queued.
            arrowAnimator?.Play();

            // Relayout happens only if an arrow changed state and the caller allows it;
            // UpdateLayout passes false to avoid calling itself again.
            if (animationIsPlay && reLayoutRequired)
            {
                UpdateLayout();
            }
        }

        /// <summary>
        /// Returns true only when a hidden arrow was shown; the arrow becomes visible at once and
        /// then fades in on the shared animator.
        /// </summary>
        private bool ShowArrow(Component arrow)
        {
            if (arrow == null || arrow.Visibility)
            {
                return false;
            }

            arrow.Show();
            arrowAnimator?.AnimateTo(arrow, MotionTypes.FadeIn_01);
            return true;
        }

        /// <summary>
        /// Returns true only when a visible arrow starts hiding. With an animator present, the
        /// arrow stays visible during its fade-out and is hidden later by HideAfterAnimation.
        /// </summary>
        private bool HideArrow(Component arrow)
        {
            if (arrow == null || arrow.Visibility == false)
            {
                return false;
            }

            if (arrowAnimator == null)
            {
                arrow.Hide();
                return true;
            }

            // Removing before adding keeps exactly one Finished subscription, even when both
            // arrows are queued in the same pass.
            arrowAnimator.Finished -= HideAfterAnimation;
            arrowAnimator.AnimateTo(arrow, MotionTypes.FadeOut_01);
            arrowsToHide.Add(arrow);
            arrowAnimator.Finished += HideAfterAnimation;
            return true;
        }

        private void HideAfterAnimation(object sender, EventArgs e)
        {
            // Runs when the shared animation finishes: it clears queued animations, detaches
            // itself so later fade-ins cannot trigger it, and hides every queued arrow.
            arrowAnimator.Clear();
            arrowAnimator.Finished -= HideAfterAnimation;
            foreach (var arrow in arrowsToHide)
            {
                arrow.Hide();
            }
            arrowsToHide.Clear();
        }

        #endregion

        #region Hover Event

        /// <summary>
        /// Only key-down events move items; the key name goes straight to MoveBannerItem, and its
        /// result tells the caller whether the key was consumed.
        /// </summary>
        internal override bool OnKeyEvent(object sender, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                return MoveBannerItem(e.Key.KeyPressedName);
            }

            return false;
        }

        /// <summary>
        /// Decides whether a move in the given direction is allowed. Looping allows every move, and
        /// fewer than 2 items allows none. Otherwise moves past either end are blocked: with 4
        /// items in LTR at index 3, "Right" is refused and "Left" is allowed. In RTL, "Right" is
        /// refused at index 0 and "Left" at the last index.
        /// </summary>
        private bool CanMoveFocus(string keyName)
        {
            if (loopingMode)
            {
                return true;
            }

            if (bannerBridge.GetItemCount() < 2)
            {
                return false;
            }

            if (UIDirection == UIDirection.RTL)
            {
                if (bannerView.FocusedIndex == 0 &&
                    keyName == "Right")
                {
                    return false;
                }

                if (bannerView.FocusedIndex == bannerBridge.GetItemCount() - 1 &&
                    keyName == "Left")
                {
                    return false;
                }
            }
            else
            {
                if (bannerView.FocusedIndex == 0 &&
                    keyName == "Left")
                {
                    return false;
                }

                if (bannerView.FocusedIndex == bannerBridge.GetItemCount() - 1 &&
                    keyName == "Right")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false for keys other than "Left" and "Right" and for blocked moves, so those
        /// keys are left for other handlers; true means the key was consumed.
        /// </summary>
        private bool MoveBannerItem(string direction)
        {
            if (direction != "Left" && direction != "Right")
            {
                return false;
            }

            if (!CanMoveFocus(direction))
            {
                return false;
            }

            // The view moves first, so the arrow, pagination and event updates that follow read
            // the new focused index.
            bannerView?.MoveFocus(direction);
            UpdateArrowVisible();
            UpdatePagination();
            SendFocusChangedEvent();
            return true;
        }
        #endregion

        #region Focus Event

        private void OnFocusGained(object sender, EventArgs e)
        {
            // Gaining focus restarts auto scroll if it is enabled, and plays the focused animation
            // on the current item.
            if (bannerView != null)
            {
                SetAutoScrollTimer();
                bannerView.AddFocusedAnimation(bannerView.FocusedIndex, true);
                bannerView.PlayFocusedAnimation();
            }
        }

        private void OnFocusLost(object sender, EventArgs e)
        {
            if (bannerView != null)
            {
                // SetAutoScrollTimer starts the timer whenever auto scroll is enabled, so
                // scrolling continues after focus is lost; only the item's visual state changes.
                SetAutoScrollTimer();
                bannerView.AddUnFocusedAnimation(bannerView.FocusedIndex, false);
                bannerView.PlayUnFocusedAnimation();
            }
        }

        /// <summary>
        /// The timer is created once and reused, so its Tick handler is attached only once.
        /// Disabling auto scroll only stops the timer.
        /// </summary>
        private void SetAutoScrollTimer()
        {
            if (enableAutoScroll)
            {
                if (autoScrollTimer == null)
                {
                    autoScrollTimer = new Timer(autoScrollTimerInterval);
                    autoScrollTimer.Tick += OnAutoScrollTimerTick;
                }
                autoScrollTimer?.Start();
            }
            else
            {
                autoScrollTimer?.Stop();
            }
        }

        /// <summary>
        /// Returning true keeps the timer repeating. Without looping, the tick reaching the last
        /// item returns false, and ticking stops until SetAutoScrollTimer runs again (on focus
        /// change, pan end or a property change).
        /// </summary>
        private bool OnAutoScrollTimerTick(object source, EventArgs e)
        {
            if (bannerView == null)
            {
                return false;
            }

            // The timer always steps "Right", under the same edge checks as a key press.
            if (enableAutoScroll && CanMoveFocus("Right"))
            {
                bannerView.MoveFocus("Right");

                UpdateArrowVisible();
                UpdatePagination();
                SendFocusChangedEvent();
                return true;
            }
            return false;
        }

        private void SendFocusChangedEvent()
        {
            // Nothing is sent without a view, because the event carries the view's focused index.
            if (bannerView == null)
            {
                return;
            }

            if (focusChangedEventHandler != null)
            {
                focusChangedEventHandler(this, bannerView.FocusedIndex);
            }
        }

        #endregion

        #region Unused View Interface
        /// <summary>
        /// Reacts to hover only to force arrows visible while a pointer is over the banner. It
        /// always returns false, so the hover is not consumed.
        /// </summary>
        internal override bool OnHovered(object source, View.HoverEventArgs e)
        {
            if (NeedHover() == false)
            {
                return false;
            }

            // Up or Leave reported while the pointer is still inside the banner is ignored, so the
            // forced arrows are not hidden before the pointer actually leaves.
            if ((e.Hover.GetState(0) == PointStateType.Leave || e.Hover.GetState(0) == PointStateType.Up) && IsInsidePosition(e.Hover.GetScreenPosition(0)))
            {
                return false;
            }

            base.OnHovered(source, e);

            switch (e.Hover.GetState(0))
            {
                case PointStateType.Down:
                case PointStateType.Motion:
                    // forceArrowEnabled is set only when arrows are disabled, so hovering over a
                    // banner whose arrows are already enabled changes nothing.
                    if (arrowEnabled == false && forceArrowEnabled == false)
                    {
                        forceArrowEnabled = true;
                        UpdateArrowVisible();
                    }
                    break;
                case PointStateType.Up:
                case PointStateType.Leave:
                case PointStateType.Interrupted:
                    // Clears the forced state and re-evaluates the arrows, hiding them again
                    // because arrowEnabled is false.
                    if (arrowEnabled == false)
                    {
                        forceArrowEnabled = false;
                        UpdateArrowVisible();
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// Returns 0 without a view. Otherwise the height is the item height plus 4 scaled pixels,
        /// converted to units, plus the root layout gap and the pagination height, converted back
        /// to pixels. As a side effect, the "BannerView" layout's height is fixed to that item
        /// height.
        /// </summary>
        internal override int GetHeightByWidth()
        {
            if (bannerView == null)
            {
                return 0;
            }

            // For example, an item height of 300 pixels with ScaleFactor 1.5 adds 6 pixels, so 306
            // pixels are converted to units.
            int itemHeight = DisplayMetrics.Instance.PixelToUnit(bannerView.ItemRealHeight() + (int)(4 * DisplayMetrics.Instance.ScaleFactor));
            var bannerViewLayout = GetElement("BannerView") as Layout;
            if (bannerViewLayout != null)
            {
                bannerViewLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
                bannerViewLayout.UnitSizeHeight = itemHeight;
            }

            int rootLayoutItemGap = 0;
            var rootLayout = GetElement("RootLayout") as Layout;
            if (rootLayout != null)
            {
                rootLayoutItemGap = rootLayout.LayoutParam.ItemGap;
            }

            int paginationHeight = 0;
            var pagination = GetElement("Pagination") as Pagination;
            if (pagination != null)
            {
                paginationHeight = pagination.UnitSizeHeight;
            }

            return DisplayMetrics.Instance.UnitToPixel(itemHeight + rootLayoutItemGap + paginationHeight);
        }

        /// <summary>
        /// Items are made non-focusable, as are the buttons of IBannerItem items, so focus stays on
        /// the banner and keys reach OnKeyEvent. ItemChanged tells the view to rebuild on the next
        /// layout.
        /// </summary>
        public override void AddItem(ComponentBase item)
        {
            if (bannerView == null || bannerBridge == null)
            {
                return;
            }

            if (item is IBannerItem bannerItem)
            {
                var itemBtn = bannerItem.GetButton();
                if (itemBtn != null)
                {
                    itemBtn.Focusable = false;
                }
            }
            item.Focusable = false;
            bannerBridge.AddItem(item);
            bannerView.ItemChanged = true;
        }

        /// <summary>
        /// A negative index is ignored, and an index past the end appends. With 3 items, index 5
        /// goes to AddItem while index 3 goes to the bridge's InsertItem.
        /// </summary>
        public void InsertItem(int index, ComponentBase item)
        {
            if (bannerView == null || bannerBridge == null || index < 0)
            {
                return;
            }

            if (index > bannerBridge.GetItemCount())
            {
                AddItem(item);
                return;
            }

            if (item is IBannerItem bannerItem)
            {
                var itemBtn = bannerItem.GetButton();
                if (itemBtn != null)
                {
                    itemBtn.Focusable = false;
                }
            }
            item.Focusable = false;
            bannerBridge.InsertItem(index, item);
            bannerView.ItemChanged = true;
        }

        /// <summary>
        /// Removal happens only when the item sits inside a BannerItem through one intermediate
        /// component; the BannerItem's ItemIndex identifies the slot in the view. Any other item is
        /// ignored.
        /// </summary>
        public override void RemoveItem(ComponentBase item)
        {
            if (bannerView == null || bannerBridge == null)
            {
                return;
            }

            if (item.GetParent() is Component layouter &&
                layouter.GetParent() is BannerItem bannerItem)
            {
                bannerBridge.RemoveItem(item);
                bannerView.RemoveItem(bannerItem.ItemIndex);
                bannerView.ItemChanged = true;
            }
        }
        #endregion

        #region Hide Line

        /// <summary>
        /// Arrows are refreshed with relayout disabled, so this method does not recurse. After the
        /// base layout, the banner's current size becomes the item size in the bridge and the item
        /// width in the view.
        /// </summary>
        public override void UpdateLayout()
        {
            UpdateArrowVisible(false);
            UpdatePagination();

            base.UpdateLayout();
            bannerBridge.ItemSize2D = new Size2D(Size2D.Width, Size2D.Height);
            bannerView.BannerItemWidth = this.UnitSizeWidth;

            var layout = GetElement("FullBannerLayout") as Layout;
            if (layout != null)
            {
                // When a floating header exists and is no taller than the banner, the top padding
                // reserves its height so items start below it; otherwise the padding is reset to
                // 0.
                if (floatingHeader != null && floatingHeader.UnitSizeHeight <= this.UnitSizeHeight)
                {
                    layout.LayoutParam.Padding.Top = floatingHeader.UnitSizeHeight;
                    headerRootLayout?.UpdateLayout();
                }
                else
                {
                    layout.LayoutParam.Padding.Top = 0;
                }
                layout.UpdateLayout();
            }
        }
        #endregion

    }
}
