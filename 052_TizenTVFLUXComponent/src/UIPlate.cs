/*
 * Builds a plate component as child views: a main PlateShape, up to two offset shadow PlateShapes
 * behind it, and an optional vector inner-shadow band along the top edge. Each bindable property
 * hands its new value to a private property, which updates a backing field and pushes the change
 * to whichever child plates exist. InitializeComponent creates the plates from a UIPlatePreset,
 * and UpdateLayout resizes every child to the component size plus per-plate pixel offsets. High
 * contrast hides the shadows and forces the stroke on. State changes replay per-state property
 * lists onto the plates. Theme color keys are routed to the matching plate by
 * SetColorByPropertyInternal.
 */
using System;
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.Components;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A component consisting of a plate and shadows behind it.<br/>
    /// UIPlate<br/>
    /// ┌─────────────────────┐<br/>
    /// │Main                 │<br/>
    /// │                     │<br/>
    /// │                     │<br/>
    /// │                     │<br/>
    /// │                     │<br/>
    /// └─────────────────────┘<br/>
    ///             ┌─────────────────────┐<br/>
    ///             │Shadow1              │<br/>
    ///             │                     │<br/>
    ///             │                     │<br/>
    ///             │                     │<br/>
    ///             │                     │<br/>
    ///             └─────────────────────┘<br/>
    ///                         ┌─────────────────────┐<br/>
    ///                         │Shadow2              │<br/>
    ///                         │                     │<br/>
    ///                         │                     │<br/>
    ///                         │                     │<br/>
    ///                         │                     │<br/>
    ///                         └─────────────────────┘<br/>
    /// </summary>
    public class UIPlate : Component
    {
        /// <summary>
        /// Theme color of shadow1 plane
        /// </summary>
        public const string Shadow1ThemeColor = "Shadow1PlaneColor";

        /// <summary>
        /// Theme color of shadow2 plane
        /// </summary>
        public const string Shadow2ThemeColor = "Shadow2PlaneColor";

        /// <summary>
        /// Theme color of stroke
        /// </summary>
        public const string StrokeThemeColor = "BackgroundStrokeColor";

        /// <summary>
        /// Theme color of inner shadow
        /// </summary>
        public const string InnerShadowThemeColor = "InnerShadowColor";

        /// <summary>
        /// Whether stroke color is visible.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty BackgroundStrokeColorVisibleProperty = BindableProperty.Create(nameof(BackgroundStrokeColorVisible), typeof(bool), typeof(UIPlate), default(bool), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // All side effects live in the private property, so this callback only casts and
            // forwards; the cast expects the property to be set on a UIPlate.
            UIPlate view = (UIPlate)bindable;
            view.privateBackgroundStrokeColorVisible = (bool)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            // Returns the live backing field rather than the registered default, so a GetValue
            // before any set reports the field's initial state, here strokeEnabled, which starts
            // false.
            UIPlate view = (UIPlate)bindable;
            return view.privateBackgroundStrokeColorVisible;
        });

        /// <summary>
        /// Whether UIPlate Shadow1 is enabled.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty Shadow1EnableProperty = BindableProperty.Create(nameof(Shadow1Enable), typeof(bool), typeof(UIPlate), default(bool), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            UIPlate view = (UIPlate)bindable;
            // Setting false destroys shadow1Plate through the private setter; setting true
            // rebuilds it from the current preset.
            view.privateShadow1Enable = (bool)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            // shadow1Enable starts true, so an unset Shadow1Enable reads true even though
            // default(bool) is false; InitializeComponent may already have cleared it in InScene
            // pointing mode.
            UIPlate view = (UIPlate)bindable;
            return view.privateShadow1Enable;
        });

        /// <summary>
        /// Whether UIPlate Shadow2 is enabled.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty Shadow2EnableProperty = BindableProperty.Create(nameof(Shadow2Enable), typeof(bool), typeof(UIPlate), default(bool), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            UIPlate view = (UIPlate)bindable;
            // Same create-or-destroy behaviour as Shadow1Enable, but a new shadow2 plate is pushed
            // to the bottom of the child order.
            view.privateShadow2Enable = (bool)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            UIPlate view = (UIPlate)bindable;
            return view.privateShadow2Enable;
        });

        /// <summary>
        /// Whether Shadow1 is visible.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty Shadow1VisibleProperty = BindableProperty.Create(nameof(Shadow1Visible), typeof(bool), typeof(UIPlate), default(bool), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            UIPlate view = (UIPlate)bindable;
            // The stored flag survives while the plate is disabled; UpdateShadowProperty applies
            // it when the plate is created later.
            view.privateShadow1Visible = (bool)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            UIPlate view = (UIPlate)bindable;
            return view.privateShadow1Visible;
        });

        /// <summary>
        /// Whether Shadow2 is visible.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty Shadow2VisibleProperty = BindableProperty.Create(nameof(Shadow2Visible), typeof(bool), typeof(UIPlate), default(bool), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            UIPlate view = (UIPlate)bindable;
            view.privateShadow2Visible = (bool)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            UIPlate view = (UIPlate)bindable;
            return view.privateShadow2Visible;
        });

        /// <summary>
        /// Specified plate type, Shape: Rect (default), Round, RoundRect.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty PlateTypeProperty = BindableProperty.Create(nameof(PlateType), typeof(string), typeof(UIPlate), default(string), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            UIPlate view = (UIPlate)bindable;
            // The private setter may downgrade "RoundRect" to "Rect", so the bindable can hold the
            // requested string while plateType holds the shape actually drawn.
            view.privatePlateType = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            UIPlate view = (UIPlate)bindable;
            return view.privatePlateType;
        });

        /// <summary>
        /// URL of the Plane's image resource, if exist.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty PlaneImageResourceURLProperty = BindableProperty.Create(nameof(PlaneImageResourceURL), typeof(string), typeof(UIPlate), default(string), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            UIPlate view = (UIPlate)bindable;
            // Reaches the main plate only if it already exists; the value is also kept in
            // planeImageResourceURL, which ApplyStateProperty checks when applying pressed
            // opacity.
            view.privatePlaneImageResourceURL = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            UIPlate view = (UIPlate)bindable;
            return view.privatePlaneImageResourceURL;
        });

        /// <summary>
        /// The unit Radius of UIPlate.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty UnitRadiusProperty = BindableProperty.Create(nameof(UnitRadius), typeof(int), typeof(UIPlate), default(int), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            UIPlate view = (UIPlate)bindable;
            // The private setter ignores this value unless plateType is already "RoundRect", so
            // PlateType must be set first.
            view.privateUnitRadius = (int)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            UIPlate view = (UIPlate)bindable;
            return view.privateUnitRadius;
        });

        /// <summary>
        /// Indicates whether stroke color is visible.
        /// </summary>
        public bool BackgroundStrokeColorVisible
        {
            get
            {
                // Reads go through the binding store; the matching private property does the
                // actual work on set.
                return (bool)GetValue(BackgroundStrokeColorVisibleProperty);
            }

            set
            {
                SetValue(BackgroundStrokeColorVisibleProperty, value);
            }
        }

        /// <summary>
        /// Indicates whether shadow1 is enabled.
        /// </summary>
        public bool Shadow1Enable
        {
            get
            {
                return (bool)GetValue(Shadow1EnableProperty);
            }

            set
            {
                SetValue(Shadow1EnableProperty, value);
            }
        }

        /// <summary>
        /// Indicates whether shadow2 is enabled.
        /// </summary>
        public bool Shadow2Enable
        {
            get
            {
                return (bool)GetValue(Shadow2EnableProperty);
            }

            set
            {
                SetValue(Shadow2EnableProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether shadow1 is visible.
        /// </summary>
        public bool Shadow1Visible
        {
            get
            {
                return (bool)GetValue(Shadow1VisibleProperty);
            }

            set
            {
                SetValue(Shadow1VisibleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether shadow2 is visible.
        /// </summary>
        public bool Shadow2Visible
        {
            get
            {
                return (bool)GetValue(Shadow2VisibleProperty);
            }

            set
            {
                SetValue(Shadow2VisibleProperty, value);
            }
        }

        /// <summary>
        /// Specified plate type, Shape: Rect (default), Round, RoundRect.
        /// </summary>
        public string PlateType
        {
            get
            {
                return (string)GetValue(PlateTypeProperty);
            }

            set
            {
                SetValue(PlateTypeProperty, value);
            }
        }

        /// <summary>
        ///  URL of the Plane's image resource, if exist.
        /// </summary>
        public string PlaneImageResourceURL
        {
            get
            {
                return (string)GetValue(PlaneImageResourceURLProperty);
            }

            set
            {
                SetValue(PlaneImageResourceURLProperty, value);
            }
        }

        /// <summary>
        /// Specified unit radius, effective only when PlateType is RoundRect.
        /// </summary>
        public int UnitRadius
        {
            get
            {
                return (int)GetValue(UnitRadiusProperty);
            }

            set
            {
                SetValue(UnitRadiusProperty, value);
            }
        }

        /// <summary>
        /// Has no equality check, so assigning the current value still recomputes stroke
        /// visibility.
        /// </summary>
        private bool privateBackgroundStrokeColorVisible
        {
            get
            {
                return strokeEnabled;
            }

            set
            {
                strokeEnabled = value;
                UpdateHighcontrastVisual();
            }
        }

        private bool privateShadow1Enable
        {
            get
            {
                return shadow1Enable;
            }

            set
            {
                // Without this guard a second true would create another plate and replace the
                // reference to the first one.
                if (shadow1Enable == value)
                {
                    return;
                }

                shadow1Enable = value;
                // A plate is only built when the preset is a UIPlatePreset; with any other preset
                // the flag still becomes true but no plate exists.
                if (shadow1Enable && preset is UIPlatePreset platePreset)
                {
                    // CreateShadow adds the plate above the existing children, so the main plate
                    // and the inner shadow are raised again afterwards to keep shadow1 behind
                    // them.
                    shadow1Plate = CreateShadow(platePreset, "shadow1Plate");
                    UpdateShadowProperty(shadow1Plate, shadow1Visible);
                    mainPlate.RaiseToTop();
                    innerShadowView?.RaiseToTop();
                }
                else
                {
                    // Also reached when enabling without a UIPlatePreset, in which case there may
                    // be no plate to destroy.
                    DestroyUtility.DestroyView(ref shadow1Plate);
                }
            }
        }

        private bool privateShadow2Enable
        {
            get
            {
                return shadow2Enable;
            }

            set
            {
                if (shadow2Enable == value)
                {
                    return;
                }

                shadow2Enable = value;
                if (shadow2Enable && preset is UIPlatePreset platePreset)
                {
                    // After creation the plate gets offsets, geometry, visibility and the current
                    // state spec from UpdateShadowProperty.
                    shadow2Plate = CreateShadow(platePreset, "shadow2Plate");
                    UpdateShadowProperty(shadow2Plate, shadow2Visible);
                    // Lowering to the bottom puts shadow2 behind both shadow1 and the main plate,
                    // then the theme color state is refreshed for the new child.
                    shadow2Plate.LowerToBottom();
                    ThemeColor.UpdateState();
                }
                else
                {
                    DestroyUtility.DestroyView(ref shadow2Plate);
                }
            }
        }

        private bool privateShadow1Visible
        {
            get
            {
                return shadow1Visible;
            }

            set
            {
                shadow1Visible = value;
                // UpdateShadowVisible returns at once while shadow1Plate is null, so only the flag
                // changes in that case.
                UpdateShadowVisible(shadow1Plate, shadow1Visible);
            }
        }

        private bool privateShadow2Visible
        {
            get
            {
                return shadow2Visible;
            }

            set
            {
                shadow2Visible = value;
                UpdateShadowVisible(shadow2Plate, shadow2Visible);
            }
        }

        private string privatePlateType
        {
            get
            {
                return plateType;
            }

            set
            {
                string returnType = value;
                // Example: "RoundRect" with IsSupportRoundCorner false and
                // KeepRoundRectEffectInLite false becomes "Rect"; if plateType is already "Rect"
                // the setter then returns without any redraw.
                if (returnType == "RoundRect" && !FeatureManager.IsSupportRoundCorner && !KeepRoundRectEffectInLite)
                {
                    returnType = "Rect";
                }

                if (plateType == returnType)
                {
                    return;
                }

                plateType = returnType;
                // Every existing plate gets the same type so main and shadows stay the same shape.
                mainPlate.PlateType = plateType;
                if (shadow1Plate != null)
                {
                    shadow1Plate.PlateType = plateType;
                }

                if (shadow2Plate != null)
                {
                    shadow2Plate.PlateType = plateType;
                }

                // Offsets depend on whether the type is "Round", and RedrawShape reads those
                // offsets, so this order is required.
                UpdateShadowOffset();
                RedrawShape();
            }
        }

        private string privatePlaneImageResourceURL
        {
            get
            {
                return planeImageResourceURL;
            }

            set
            {
                planeImageResourceURL = value;
                // mainPlate stays null until InitializeComponent has run.
                if (mainPlate != null)
                {
                    mainPlate.BackgroundResourceURL = planeImageResourceURL;
                }
            }
        }

        private int privateUnitRadius
        {
            get
            {
                return plateRadius;
            }

            set
            {
                // The comparison uses the raw value before clamping, so repeating a negative value
                // passes the guard again and is clamped again to minRadius.
                if (plateRadius == value || plateType != "RoundRect")
                {
                    return;
                }

                plateRadius = value;
                // Clamping keeps the uint casts below non-negative; for example -4 becomes 0, so
                // every plate gets radius 0.
                if (plateRadius < minRadius)
                {
                    plateRadius = minRadius;
                }

                mainPlate.UnitRadius = (uint)plateRadius;
                if (shadow1Plate != null)
                {
                    shadow1Plate.UnitRadius = (uint)plateRadius;
                }

                if (shadow2Plate != null)
                {
                    shadow2Plate.UnitRadius = (uint)plateRadius;
                }
            }
        }

        /// <summary>
        /// Static and shared by every instance; only the internal constructor changes it, and it
        /// sets it back to true once its base constructor has finished.
        /// </summary>
        internal static bool ShaderRoundCorner  = true;

        private VectorPrimitiveView innerShadowView;
        private bool enableInnerShadow;
        /// <summary>
        /// Initial shape before a preset supplies one; InitializeComponent overwrites it directly,
        /// without the RoundRect downgrade.
        /// </summary>
        private string plateType = "Rect";
        private PlateShape mainPlate = null;
        private string planeImageResourceURL = null;
        /// <summary>
        /// Used both for plate corners and, scaled by FloatPPU, for the inner-shadow arcs whenever
        /// the type is not "Rect".
        /// </summary>
        private int plateRadius = UIConfig.UIRadius;
        private bool strokeEnabled = false;
        /// <summary>
        /// Gates the focused-state stroke, which is shown only when the basic stroke is also on.
        /// </summary>
        private bool focusedStateStrokeEnabled = false;
        private readonly int minRadius = 0;
        private PlateShape shadow1Plate = null;
        private PlateShape shadow2Plate = null;
        private bool shadow1Visible = false;
        private bool shadow2Visible = false;
        /// <summary>
        /// Both shadows start enabled; InitializeComponent turns both off when pointing mode is
        /// InScene.
        /// </summary>
        private bool shadow1Enable = true;
        private bool shadow2Enable = true;
        private bool uIEffectShadowEnable = true;
        /// <summary>
        /// UpdateGeometry adds the size offset to the component size and uses the position offset
        /// as the child position: a 200 by 100 rect plate gets shadow1 at 203 by 100 placed at (0,
        /// 5), and shadow2 at 206 by 105 placed at (0, 5).
        /// </summary>
        private readonly Vector2 shadow1SizeOffset = new Vector2(3.0f, 0.0f);
        private readonly Vector2 shadow1PositionOffset = new Vector2(0, 5f);
        private readonly Vector2 shadow2SizeOffset = new Vector2(6, 5f);
        private readonly Vector2 shadow2PositionOffset = new Vector2(0, 5);

        /// <summary>
        /// Used only when the type is "Round": a 200 by 100 plate gets shadow1 at 203 by 103 placed
        /// at (0, 3), and shadow2 at 207 by 107 placed at (0, 4).
        /// </summary>
        private readonly Vector2 shadow1SizeOffsetRound = new Vector2(3.0f, 3.0f);
        private readonly Vector2 shadow1PositionOffsetRound = new Vector2(0, 3);
        private readonly Vector2 shadow2SizeOffsetRound = new Vector2(7.0f, 7.0f);
        private readonly Vector2 shadow2PositionOffsetRound = new Vector2(0, 4);

        private bool innerShadowVisible = true;
        /// <summary>
        /// One degree in radians; angles in UpdateInnerShadow are written in degrees and multiplied
        /// by this value.
        /// </summary>
        private readonly float innerShadowDegrees = 0.017453292f;
        /// <summary>
        /// Vertical thickness of the inner-shadow band drawn along the top edge.
        /// </summary>
        private readonly int innerShadowOffset = 3;
        /// <summary>
        /// Null until a color arrives through InnerShadowColor or the inner-shadow theme key;
        /// UpdateInnerShadow fills the band with it.
        /// </summary>
        private Color innerShadowColor = null;

        /// <summary>
        /// Default constructor of UIPlate. Initilize it.
        /// </summary>
        public UIPlate() : base("I_UIPlate")
        {
            // Runs after the base constructor, so focus and high-contrast settings are applied
            // once the preset has been processed by the base.
            Initialize();
        }

        /// <summary>
        /// This constructor creates a UIPlate instance based on the given preset name.
        /// Mainly, Naviframe use this.
        /// </summary>
        /// <param name="presetName">The name of the preset.</param>
        /// <param name="shaderRoundCorner">Should round corner be supported?</param>
        internal UIPlate(string presetName, bool shaderRoundCorner = false) : base(SetShaderRoundCorner(presetName, shaderRoundCorner))
        {
            // The base constructor receives the preset name through SetShaderRoundCorner, which
            // sets the static flag before base initialization runs.
            FluxLogger.InfoP(" Start ");
            Initialize();
            // Restoring the static default keeps this constructor's argument from leaking into
            // UIPlates created later.
            ShaderRoundCorner = true;
            FluxLogger.InfoP(" End ");
        }

        /// <summary>
        /// Read only when PlateType is set, so changing it afterwards does not re-evaluate an
        /// already downgraded type.
        /// </summary>
        internal bool KeepRoundRectEffectInLite { get; set; }

        internal bool FocusedStateStrokeEnabled
        {
            get
            {
                return focusedStateStrokeEnabled;
            }

            set
            {
                // Recomputes both stroke states at once, since the focused stroke depends on the
                // basic one.
                focusedStateStrokeEnabled = value;
                UpdateHighcontrastVisual();
            }
        }

        internal bool EnableInnerShadow
        {
            get
            {
                return enableInnerShadow;
            }

            set
            {
                // CreateInnerShadow only ever creates the view; setting false keeps an existing
                // view, and UpdateInnerShadow then stops reshaping it.
                enableInnerShadow = value;
                CreateInnerShadow();
            }
        }

        internal bool InnerShadowVisible
        {
            get
            {
                // Reports false while no view exists, even when the stored flag is true.
                return innerShadowView == null ? false : innerShadowVisible;
            }

            set
            {
                innerShadowVisible = value;
                // The flag is kept, so a view created later starts with this visibility.
                innerShadowView?.SetVisible(value);
            }
        }

        internal bool StrokeVisible
        {
            get
            {
                // Named by nameof in UpdateStrokeVisible as a per-state property, so state changes
                // set it through the state system.
                return mainPlate == null ? false : mainPlate.StrokeOn;
            }

            set
            {
                if (mainPlate != null)
                {
                    mainPlate.StrokeOn = value;
                }
            }
        }

        internal uint NormalStrokeWidth
        {
            get
            {
                // Reads as 0 before the main plate exists.
                int strokeWidth = mainPlate == null ? 0 : (int)mainPlate.NormalStrokeWidth;

                return (uint)strokeWidth;
            }

            set
            {
                if (mainPlate != null)
                {
                    mainPlate.NormalStrokeWidth = value;
                }
            }
        }

        /// <summary>
        /// Theme color preset of background plane
        /// </summary>
        [Obsolete("@Deprecated ThemeBackgroundPlaneColorPreset is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset"), EditorBrowsable(EditorBrowsableState.Never)]
        public string ThemeBackgroundPlaneColorPreset
        {
            // These deprecated accessors map onto ThemeColor entries keyed by the theme color
            // names.
            get => ThemeColor[PlaneThemeColor].ColorPreset;
            set => ThemeColor[PlaneThemeColor].ColorPreset = value;
        }

        /// <summary>
        /// Theme color chip of background plane
        /// </summary>
        [Obsolete("@Deprecated ThemeBackgroundPlaneColorChip is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset"), EditorBrowsable(EditorBrowsableState.Never)]
        public string ThemeBackgroundPlaneColorChip
        {
            get => ThemeColor[PlaneThemeColor].ColorChip;
            set => ThemeColor[PlaneThemeColor].ColorChip = value;
        }

        /// <summary>
        /// Theme color of stroke
        /// </summary>
        [Obsolete("@Deprecated ThemeBackgroundStrokeColorChip is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset"), EditorBrowsable(EditorBrowsableState.Never)]
        public string ThemeBackgroundStrokeColorChip
        {
            get => ThemeColor[StrokeThemeColor].ColorChip;
            set => ThemeColor[StrokeThemeColor].ColorChip = value;
        }

        /// <summary>
        /// Theme color of shadow1 plane
        /// </summary>
        [Obsolete("@Deprecated ThemeShadow1PlaneColorChip is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset"), EditorBrowsable(EditorBrowsableState.Never)]
        public string ThemeShadow1PlaneColorChip
        {
            get => ThemeColor[Shadow1ThemeColor].ColorChip;
            set => ThemeColor[Shadow1ThemeColor].ColorChip = value;
        }

        /// <summary>
        /// Theme color of shadow2 plane
        /// </summary>
        [Obsolete("@Deprecated ThemeShadow2PlaneColorChip is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset"), EditorBrowsable(EditorBrowsableState.Never)]
        public string ThemeShadow2PlaneColorChip
        {
            get => ThemeColor[Shadow2ThemeColor].ColorChip;
            set => ThemeColor[Shadow2ThemeColor].ColorChip = value;
        }

        /// <summary>
        /// Theme color of inner shadow
        /// </summary>
        [Obsolete("@Deprecated InnerShadowColor is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset"), EditorBrowsable(EditorBrowsableState.Never)]
        public Color InnerShadowColor
        {
            get
            {
                return innerShadowColor;
            }

            set
            {
                innerShadowColor = value;
                // The color is baked into the vector shape, so the band has to be rebuilt to show
                // a new one.
                UpdateInnerShadow();
            }
        }

        /// <summary>
        /// Gets and Sets the color of shadow1's plate, This value change when you call SetPlaneColorPreset method
        /// </summary>
        [Obsolete("@Deprecated Shadow1PlaneColor is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset"), EditorBrowsable(EditorBrowsableState.Never)]
        public Color Shadow1PlaneColor
        {
            get
            {
                // Null while shadow1 is disabled; the setter silently drops the value in that
                // case.
                return shadow1Plate?.PlaneColor;
            }

            set
            {
                if (shadow1Plate != null)
                {
                    shadow1Plate.PlaneColor = value;
                }
            }
        }

        /// <summary>
        /// Gets and Sets the color of shadow2's plate, This value change when you call SetColorPreset method
        /// </summary>
        [Obsolete("@Deprecated Shadow2PlaneColor is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset"), EditorBrowsable(EditorBrowsableState.Never)]
        public Color Shadow2PlaneColor
        {
            get
            {
                return shadow2Plate?.PlaneColor;
            }

            set
            {
                if (shadow2Plate != null)
                {
                    shadow2Plate.PlaneColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or Sets the color of UIPlate's plate, This value change when you call SetProperty method
        /// </summary>
        [Obsolete("@Deprecated BackgroundPlaneColor is deprecated. Please use Please use ThemeColor[**].ColorChip or ColorPreset"), EditorBrowsable(EditorBrowsableState.Never)]
        public Color BackgroundPlaneColor
        {
            get
            {
                // Forwards to the base class's plane color, which reaches the main plate through
                // GetPlaneColor and SetPlaneColor.
                return PlaneColorInternal;
            }

            set
            {
                PlaneColorInternal = value;
            }
        }

        /// <summary>
        /// Gets or Sets the color of UIPlate's stroke, This value change when you call SetProperty method
        /// </summary>
        [Obsolete("@Deprecated BackgroundStrokeColor is deprecated. ThemeColor[**].ColorChip or ColorPreset"), EditorBrowsable(EditorBrowsableState.Never)]
        public Color BackgroundStrokeColor
        {
            get
            {
                // Null before the main plate exists; the setter drops the value in that case.
                return mainPlate?.StrokeColor;
            }

            set
            {
                if (mainPlate != null)
                {
                    mainPlate.StrokeColor = value;
                }
            }
        }

        /// <summary>
        /// Gets whether property can be changed or not.
        /// </summary>
        /// <param name="key">The key of the properties to get.</param>
        /// <returns>Whether property can be changed or not.</returns>
        internal override bool CanBeChanged(string key)
        {
            // Keys matching these property names are always changeable; any other key, such as
            // "Foo", is decided by the base class.
            string[] keywordList =
            {
                nameof(BackgroundStrokeColorVisible),
                nameof(Shadow1Enable),
                nameof(Shadow2Enable),
                nameof(Shadow1Visible),
                nameof(Shadow2Visible),
                nameof(PlateType),
                nameof(PlaneImageResourceURL),
                nameof(UnitRadius)
            };

            foreach (var item in keywordList)
            {
                if (key == item)
                {
                    return true;
                }
            }

            return base.CanBeChanged(key);
        }

        /// <summary>
        /// Works only for a UIPlatePreset: copies the static round-corner flag into the preset,
        /// takes plateType straight from the preset, clears both shadow flags in InScene pointing
        /// mode, then adds shadow2, shadow1 and main in that order so later plates sit above
        /// earlier ones. CreateShadow reads PlateType, which before any set returns the
        /// just-assigned plateType through its default value creator. Offsets are applied only
        /// after all plates exist, then the plane preset and both shadow color chips are taken from
        /// the preset.
        /// </summary>
        internal override void InitializeComponent(PresetBase preset)
        {
            if (preset is UIPlatePreset platePreset)
            {
                platePreset.ShaderRoundCorner = ShaderRoundCorner;
                plateType = platePreset.PlateType;
                if (UIConfig.SupportPointingMode == UIConfig.PointingMode.InScene)
                {
                    shadow1Enable = false;
                    shadow2Enable = false;
                }

                if (shadow2Enable)
                {
                    // Generate shadow2 instance only if the component has shadow2
                    shadow2Plate = CreateShadow(platePreset, "shadow2Plate");
                }

                if (shadow1Enable)
                {
                    // Generate shadow1 instance only if the component has shadow1
                    shadow1Plate = CreateShadow(platePreset, "shadow1Plate");
                }

                mainPlate = CreateShadow(platePreset, "mainPlate");
                UpdateShadowOffset();
                ThemeColor[PlaneThemeColor].ColorPreset = platePreset.PlaneColorPreset;
                ThemeColor[Shadow1ThemeColor].ColorChip = platePreset.Shadow1ColorChip;
                ThemeColor[Shadow2ThemeColor].ColorChip = platePreset.Shadow2ColorChip;
            }
        }

        /// <inheritdoc/>
        public override void UpdateLayout()
        {
            // Layout changes resize every plate and rebuild the inner shadow from the current
            // size.
            RedrawShape();
        }

        /// <inheritdoc/>
        internal override void ApplyStateProperty(string changeState, FluxAnimationPlayer animator = null)
        {
            // Without a state machine or a current state property there is nothing to apply, so
            // the call logs and stops.
            if (State == null)
            {
                FluxLogger.FatalP("State is null");
                return;
            }

            var stateProperty = State.GetCurrentStateProperty();
            if (stateProperty == null)
            {
                FluxLogger.FatalP("Property of state :%s1 is null", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, changeState);
                return;
            }

            // Animatable values go through the boosted setter and the rest through the plain one;
            // empty lists are skipped.
            if (stateProperty.animatable.Count != 0)
            {
                SetPropertyBoost(stateProperty.animatable);
            }

            if (stateProperty.unanimatable.Count != 0)
            {
                SetProperty(stateProperty.unanimatable);
            }

            // Only image-backed plates dim while pressed, by matching StateUtility.Pressed inside
            // the state string.
            if (planeImageResourceURL != null)
            {
                mainPlate.Opacity = changeState.Contains(StateUtility.Pressed) ? Constant.OPACITY_PRESSED : Constant.OPACITY_ORIGINAL;
            }

            FluxLogger.DebugP("ApplyStateProperty done animtable [%d1] unanimatable [%d2] ", stateProperty.animatable.Count, stateProperty.unanimatable.Count);
        }

        internal override Color GetPlaneColor()
        {
            // Both plane-color overrides treat a missing main plate as no color.
            return mainPlate?.PlaneColor;
        }

        internal override void SetPlaneColor(Color color)
        {
            if (mainPlate != null)
            {
                mainPlate.PlaneColor = color;
            }
        }

        /// <summary>
        /// A third condition on shadow visibility, alongside high contrast and the per-shadow
        /// flags.
        /// </summary>
        internal bool UIEffectShadowEnable
        {
            get
            {
                return uIEffectShadowEnable;
            }

            set
            {
                uIEffectShadowEnable = value;
                // Re-evaluates both shadows with the new flag; disabled shadows are skipped inside
                // UpdateShadowVisible.
                UpdateShadowVisible(shadow1Plate, Shadow1Visible);
                UpdateShadowVisible(shadow2Plate, Shadow2Visible);
            }
        }

        /// <inheritdoc/>
        protected override void Dispose(DisposeTypes type)
        {
            // Guards against a second disposal.
            if (disposed)
            {
                return;
            }

            // Child plates are destroyed only on explicit disposal, before the base releases the
            // component itself.
            if (type == DisposeTypes.Explicit)
            {
                DestroyUtility.DestroyView(ref mainPlate);
                DestroyUtility.DestroyView(ref shadow1Plate);
                DestroyUtility.DestroyView(ref shadow2Plate);
                DestroyUtility.DestroyView(ref innerShadowView);
            }

            base.Dispose(type);
        }

        /// <inheritdoc/>
        protected override void OnHighContrastChanged(object sender, EventArgs e)
        {
            // Visuals are recomputed before the base handler runs.
            UpdateHighcontrastVisual();
            base.OnHighContrastChanged(sender, e);
        }

        /// <inheritdoc/>
        protected override void OnUpdate()
        {
        }

        /// <inheritdoc/>
        public override bool SetColorByPropertyInternal(string property, Color color)
        {
            // Each theme key goes to its own plate setter and reports handled even when that plate
            // is missing; unknown keys fall to the base, and false is returned only if the base
            // also declines.
            switch (property)
            {
                case Shadow1ThemeColor:
                    Shadow1PlaneColor = color;
                    return true;
                case Shadow2ThemeColor:
                    Shadow2PlaneColor = color;
                    return true;
                case StrokeThemeColor:
                    BackgroundStrokeColor = color;
                    return true;
                case InnerShadowThemeColor:
                    InnerShadowColor = color;
                    return true;
                default:
                    if (base.SetColorByPropertyInternal(property, color))
                    {
                        return true;
                    }

                    break;
            }

            return false;
        }

        /// <summary>
        /// Static so it can run inside the constructor initializer, before any instance state
        /// exists.
        /// </summary>
        private static string SetShaderRoundCorner(string presetName, bool shaderRoundCorner)
        {
            // This runs before the base constructor receives the preset name, so the static flag
            // already holds the shaderRoundCorner argument during base initialization.
            ShaderRoundCorner = shaderRoundCorner;
            return presetName;
        }

        private void Initialize()
        {
            // A plate takes no focus unless its owner makes it focusable.
            Focusable = false;
            // The inner shadow stays off until EnableInnerShadow is set.
            enableInnerShadow = false;
            UpdateHighcontrastVisual();
        }

        private void UpdateShadowOffset()
        {
            // Only "Round" uses the round offsets; "Rect" and "RoundRect" share the rect offsets.
            if (plateType == "Round")
            {
                if (shadow1Plate != null)
                {
                    shadow1Plate.PixelPositionOffset.X = shadow1PositionOffsetRound.X;
                    shadow1Plate.PixelPositionOffset.Y = shadow1PositionOffsetRound.Y;
                    shadow1Plate.PixelSizeOffset.X = shadow1SizeOffsetRound.X;
                    shadow1Plate.PixelSizeOffset.Y = shadow1SizeOffsetRound.Y;
                }

                if (shadow2Plate != null)
                {
                    shadow2Plate.PixelPositionOffset.X = shadow2PositionOffsetRound.X;
                    shadow2Plate.PixelPositionOffset.Y = shadow2PositionOffsetRound.Y;
                    shadow2Plate.PixelSizeOffset.X = shadow2SizeOffsetRound.X;
                    shadow2Plate.PixelSizeOffset.Y = shadow2SizeOffsetRound.Y;
                }
            }
            else
            {
                if (shadow1Plate != null)
                {
                    shadow1Plate.PixelPositionOffset.X = shadow1PositionOffset.X;
                    shadow1Plate.PixelPositionOffset.Y = shadow1PositionOffset.Y;
                    shadow1Plate.PixelSizeOffset.X = shadow1SizeOffset.X;
                    shadow1Plate.PixelSizeOffset.Y = shadow1SizeOffset.Y;
                }

                if (shadow2Plate != null)
                {
                    shadow2Plate.PixelPositionOffset.X = shadow2PositionOffset.X;
                    shadow2Plate.PixelPositionOffset.Y = shadow2PositionOffset.Y;
                    shadow2Plate.PixelSizeOffset.X = shadow2SizeOffset.X;
                    shadow2Plate.PixelSizeOffset.Y = shadow2SizeOffset.Y;
                }
            }
        }

        private void RedrawShape()
        {
            // Null plates are skipped, so disabled shadows cost nothing here.
            UpdateGeometry(mainPlate);
            UpdateGeometry(shadow1Plate);
            UpdateGeometry(shadow2Plate);

            UpdateInnerShadow();
        }

        private void UpdateGeometry(PlateShape shape)
        {
            if (shape != null)
            {
                // Position is set to the offset itself, relative to the UIPlate, not added to any
                // earlier position.
                shape.SizeWidth = SizeWidth + shape.PixelSizeOffset.Width;
                shape.SizeHeight = SizeHeight + shape.PixelSizeOffset.Height;
                shape.PositionX = shape.PixelPositionOffset.X;
                shape.PositionY = shape.PixelPositionOffset.Y;
            }
        }

        private void UpdateHighcontrastVisual()
        {
            Shadow1Visible = shadow1Visible;
            Shadow2Visible = shadow2Visible;
            // Sampled once so the plate flag and the stroke decision below agree.
            var hightContrast = SystemProperty.Instance.HighContrast;
            if (mainPlate != null)
            {
                mainPlate.IsHighContrast = hightContrast;
            }

            // Example: high contrast on, strokeEnabled false and focusedStateStrokeEnabled true
            // gives basic true and focused true; with high contrast off and strokeEnabled false,
            // both are false whatever the focused flag is.
            UpdateStrokeVisible(hightContrast || strokeEnabled, (hightContrast || strokeEnabled) && focusedStateStrokeEnabled);
        }

        private void UpdateStrokeVisible(bool basic, bool focused)
        {
            if (basic || focused)
            {
                // The stroke preset is filled from the plate preset only once, when none is set
                // yet and some stroke is about to be shown.
                if (ThemeColor[StrokeThemeColor].ColorPreset == null && preset is UIPlatePreset platePreset)
                {
                    ThemeColor[StrokeThemeColor].ColorPreset = platePreset.StrokeColorPreset;

                    // Use ColorPreset value directly. default PlateStrokeColor and HighContrastStrokeColor are ColorPreset.
                }
            }

            // Stored into the basic and focused state property lists, so the choice takes effect
            // when those states are applied.
            UpdateStateProperty(StateUtility.Basic, nameof(StrokeVisible), basic);
            UpdateStateProperty(StateUtility.Focused, nameof(StrokeVisible), focused);
        }

        private void UpdateShadowVisible(PlateShape shadow, bool visible)
        {
            if (shadow == null)
            {
                return;
            }

            // A shadow shows only without high contrast, when requested, and while
            // UIEffectShadowEnable is on; geometry is refreshed so a shown shadow has the current
            // size.
            shadow.SetVisible(!SystemProperty.Instance.HighContrast && visible && UIEffectShadowEnable);
            UpdateGeometry(shadow);
        }

        private PlateShape CreateShadow(UIPlatePreset platePreset, string name)
        {
            // Used for the main plate as well as the shadows; the name only labels the child.
            var plane = platePreset.GetPlate;
            plane.PlateType = PlateType;
            plane.Name = name;
            Add(plane);
            return plane;
        }

        private void UpdateShadowProperty(PlateShape shadowPlate, bool visible)
        {
            // Offsets are recomputed for every shadow, then geometry and visibility for this one;
            // the current state spec is reapplied so state properties reach the new plate, which
            // needs State to be non-null.
            UpdateShadowOffset();
            UpdateGeometry(shadowPlate);
            shadowPlate.SetVisible(!SystemProperty.Instance.HighContrast && visible);
            ApplyComponentStateSpec(State.CurrentState);
        }

        private void CreateInnerShadow()
        {
            // The view is created once; the fixed color chip assigned here goes through the theme
            // color system.
            if (enableInnerShadow && innerShadowView == null)
            {
                innerShadowView = new VectorPrimitiveView();
                Add(innerShadowView);
                ThemeColor[InnerShadowThemeColor].ColorChip = "CC_Basic210";
                innerShadowView?.SetVisible(innerShadowVisible);
            }
        }

        private void UpdateInnerShadow()
        {
            if (enableInnerShadow && innerShadowView != null)
            {
                innerShadowView.SizeWidth = SizeWidth;
                innerShadowView.SizeHeight = SizeHeight;
                // Corner radius in pixels: plateRadius 12 with FloatPPU 1.5 gives 18, while "Rect"
                // gives 0, so the arcs collapse onto the corners.
                int round = plateType == "Rect" ? 0 : (int)(plateRadius * DisplayMetrics.Instance.FloatPPU);
                var shape = new CustomShape(null, new Fill(new SolidColor(innerShadowColor), Fill.PathFillType.Winding))
                {
                    FillStyle = new Fill(new SolidColor(innerShadowColor), Fill.PathFillType.Winding),
                };

                // The first two arcs follow the top edge and the last two return along a copy
                // shifted down by innerShadowOffset; with width 200 and round 18 the end points
                // are (182, 18), (18, 18), (18, 21) and (182, 21).
                shape.ArcTo(new Vector2((int)SizeWidth - round, round), round, round, 0 * innerShadowDegrees, -90 * innerShadowDegrees, false);
                shape.ArcTo(new Vector2(round, round), round, round, 270 * innerShadowDegrees, 180 * innerShadowDegrees, false);
                shape.ArcTo(new Vector2(round, innerShadowOffset + round), round, round, 180 * innerShadowDegrees, 270 * innerShadowDegrees, true);
                shape.ArcTo(new Vector2((int)SizeWidth - round, innerShadowOffset + round), round, round, -90 * innerShadowDegrees, 0 * innerShadowDegrees, true);
                shape.Close();
                // Replaces the previous shape, so each call draws a single band matching the
                // current size.
                innerShadowView.SetShape(shape);
            }
        }
    }
}
