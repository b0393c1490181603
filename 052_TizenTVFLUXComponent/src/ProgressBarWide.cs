using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Component = Tizen.TV.FLUX.Component.Component;
using Color = Tizen.NUI.Color;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// ProgressBarWide Component.<br />
    /// </summary>
    public class ProgressBarWide : Component
    {
        /// <summary>
        /// Set once by InitializeComponent and cleared on dispose; every property below
        /// dereferences it without a null check, so none of them may run before initialization or
        /// after disposal.
        /// </summary>
        private CProgressBarWide01 progressBarWidePreset = null;

        /// <summary>
        /// ThemeColor property for ProgressBarWide's CurrentValue color.<br />
        /// </summary>
        public const string CurrentLabelTextThemeColor = "CurrentLabelTextColorInternal";

        /// <summary>
        /// ThemeColor property for ProgressBarWide's TotalValue color.<br />
        /// </summary>
        public const string TotalLabelTextThemeColor = "TotalLabelTextColorInternal";

        /// <summary>
        /// ThemeColor property for ProgressBarWide's Indicator color.<br />
        /// </summary>
        public const string IndicatorThemeColor = "IndicatorColorInternal";

        /// <summary>
        /// ThemeColor property for ProgressBarWide's Track color.<br />
        /// </summary>
        public const string TrackThemeColor = "TrackColorInternal";

        /// <summary>
        /// Constructor.<br />
        /// Create a ProgressBarWide instance.<br />
        /// </summary>
        /// <param name="preset">Preset name.<br /></param>
        public ProgressBarWide(string preset = "C_ProgressBarWide_01") : base(preset)
        {

        }

        /// <summary>
        /// UpdateLayout.
        /// When Component use missing preset this function doing a similar FLUX SPEC.<br />
        /// If not, call internal API.<br />
        /// </summary>
        public override void UpdateLayout()
        {
            // The base layout pass runs first so the inner progress bar lays itself out against
            // the already updated outer geometry.
            base.UpdateLayout();
            // The null-conditional covers a preset whose ProgressBar element is absent, but
            // progressBarWidePreset itself must already be set.
            progressBarWidePreset.ProgressBar?.UpdateLayout();
        }

        /// <summary>
        /// Set the theme color of the component. This color value is defined in the Theme.<br />
        /// (This is an advanced function. Refer to FluxSample.)
        /// </summary>
        /// <returns>
        /// True if you set changes.
        /// </returns>
        /// <param name="property">The key for the target property for apply color.<br /></param>
        /// <param name="color">The target color.<br /></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool SetColorByPropertyInternal(string property, Color color)
        {
            // Stays false only if the base class does not recognise the key either; known keys
            // here always report true.
            bool ret = false;

            // The keys match the names of the internal colour properties, so a theme entry maps
            // straight onto the setter of the same name.
            switch (property)
            {
                case CurrentLabelTextThemeColor:
                    CurrentLabelTextColorInternal = color;
                    ret = true;
                    break;
                case TotalLabelTextThemeColor:
                    TotalLabelTextColorInternal = color;
                    ret = true;
                    break;
                case IndicatorThemeColor:
                    IndicatorColorInternal = color;
                    ret = true;
                    break;
                case TrackThemeColor:
                    TrackColorInternal = color;
                    ret = true;
                    break;
                // Unknown keys go to the base class so shared component colours still apply.
                default:
                    ret = base.SetColorByPropertyInternal(property, color);
                    break;
            }

            return ret;
        }

        /// @cond PRIVATE
        /// <summary>
        /// Dispose ProgressBarWide and all children on it.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <param name="type">Dispose type.</param>
        protected override void Dispose(DisposeTypes type)
        {
            // Guards against a second dispose, which would otherwise run the shared cleanup and
            // the base dispose twice.
            if (disposed)
            {
                return;
            }

            // The shared utility is released only on explicit disposal; a finalizer-driven dispose
            // skips it.
            if (type == DisposeTypes.Explicit)
            {
                ProgressBarCommonUtility.Dispose();
            }

            // The preset reference is dropped after the base dispose, so base cleanup can still
            // reach the preset's views.
            base.Dispose(type);
            progressBarWidePreset = null;
        }
        /// @endcond
        #region bindable property

        /// <summary>
        /// A property for min value setting.<br />
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MinValueProperty =
            BindableProperty.Create(nameof(MinValue), typeof(int), typeof(ProgressBarWide), default(int),
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    // The new value is forwarded to the inner progress bar; the control keeps no
                    // copy of its own.
                    ProgressBarWide view = (ProgressBarWide)bindable;
                    view.privateMinValue = (int)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    // With no stored value, a read is answered from whatever the inner progress
                    // bar currently holds.
                    ProgressBarWide view = (ProgressBarWide)bindable;
                    return view.privateMinValue;
                });

        /// <summary>
        /// Gets or sets current min value of ProgressBarWide.<br />
        /// The range of min-value is from negative to positive.<br />
        /// </summary>
        /// <example>
        /// This sample code shows how to set ProgressBarWide min value.
        /// <code>
        /// ProgressBarWide progressBarWide = new ProgressBarWide();
        ///
        /// progressBarWide.MinValue = 0;
        /// progressBarWide.MaxValue = 100;
        /// progressBarWide.CurrentValue = 20;
        /// </code>
        /// </example>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int MinValue
        {
            get
            {
                return (int)GetValue(MinValueProperty);
            }
            set
            {
                SetValue(MinValueProperty, value);
            }
        }

        /// <summary>
        /// Reads and writes go through the shared utility by property name, so the name string must
        /// match the inner progress bar's property.
        /// </summary>
        int privateMinValue
        {
            get
            {
                return ProgressBarCommonUtility.Instance.GetNumberValue(progressBarWidePreset.ProgressBar, "MinValue");
            }
            set
            {
                ProgressBarCommonUtility.Instance.SetNumberValue(progressBarWidePreset.ProgressBar, value, "MinValue");
            }
        }

        /// <summary>
        /// A property for max value setting.<br />
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MaxValueProperty =
            BindableProperty.Create(nameof(MaxValue), typeof(int), typeof(ProgressBarWide), default(int),
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    // Min and max are forwarded independently, with no check here that min stays
                    // below max.
                    ProgressBarWide view = (ProgressBarWide)bindable;
                    view.privateMaxValue = (int)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    ProgressBarWide view = (ProgressBarWide)bindable;
                    return view.privateMaxValue;
                });

        /// <summary>
        /// Gets or sets current max value of ProgressBarWide.<br />
        /// The range of max-value is from negative to positive.<br />
        /// </summary>
        /// <example>
        /// This sample code shows how to set ProgressBarWide max value.
        /// <code>
        /// ProgressBarWide progressBarWide = new ProgressBarWide();
        ///
        /// progressBarWide.MinValue = 0;
        /// progressBarWide.MaxValue = 100;
        /// progressBarWide.CurrentValue = 20;
        /// </code>
        /// </example>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int MaxValue
        {
            get
            {
                return (int)GetValue(MaxValueProperty);
            }
            set
            {
                SetValue(MaxValueProperty, value);
            }
        }

        /// <summary>
        /// Same name-based pass-through as privateMinValue, keyed on "MaxValue".
        /// </summary>
        int privateMaxValue
        {
            get
            {
                return ProgressBarCommonUtility.Instance.GetNumberValue(progressBarWidePreset.ProgressBar, "MaxValue");
            }
            set
            {
                ProgressBarCommonUtility.Instance.SetNumberValue(progressBarWidePreset.ProgressBar, value, "MaxValue");
            }
        }

        /// <summary>
        /// A property for current value setting.<br />
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentValueProperty =
            BindableProperty.Create(nameof(CurrentValue), typeof(int), typeof(ProgressBarWide), default(int),
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    // No range clamping happens here; any limiting against min and max is left to
                    // the inner progress bar.
                    ProgressBarWide view = (ProgressBarWide)bindable;
                    view.privateCurrentValue = (int)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    ProgressBarWide view = (ProgressBarWide)bindable;
                    return view.privateCurrentValue;
                });

        /// <summary>
        /// Gets or sets current progress value of ProgressBarWide.<br />
        /// It indicates the current progress and Indicator size changes according to this value.<br />
        /// </summary>
        /// <example>
        /// This sample code shows how to set ProgressBarWide current value.
        /// <code>
        /// ProgressBarWide progressBarWide = new ProgressBarWide();
        ///
        /// progressBarWide.MinValue = 0;
        /// progressBarWide.MaxValue = 100;
        /// progressBarWide.CurrentValue = 20;
        /// </code>
        /// </example>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int CurrentValue
        {
            get
            {
                return (int)GetValue(CurrentValueProperty);
            }
            set
            {
                SetValue(CurrentValueProperty, value);
            }
        }

        /// <summary>
        /// The indicator length follows this value relative to MinValue and MaxValue, for example
        /// 20 on a 0 to 100 range.
        /// </summary>
        int privateCurrentValue
        {
            get
            {
                return ProgressBarCommonUtility.Instance.GetNumberValue(progressBarWidePreset.ProgressBar, "CurrentValue");
            }
            set
            {
                ProgressBarCommonUtility.Instance.SetNumberValue(progressBarWidePreset.ProgressBar, value, "CurrentValue");
            }
        }

        /// @cond DEPRECATED_1.3.0
        [global::System.Obsolete("CurrentLabelThemeTextColorChip is deprecated. Please use ThemeColor[ProgressBarWide.CurrentLabelTextThemeColor].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string CurrentLabelThemeTextColorChip
        {
            get
            {
                // The "CurrentValue" preset element here is the left text label, not the numeric
                // progress value.
                return ProgressBarCommonUtility.Instance.GetLabelThemeTextColorChip(progressBarWidePreset.CurrentValue);
            }
            set
            {
                ProgressBarCommonUtility.Instance.SetLabelThemeTextColorChip(progressBarWidePreset.CurrentValue, value);
            }
        }
        /// @endcond

        internal Color CurrentLabelTextColorInternal
        {
            get
            {
                // This is the target of the CurrentLabelTextThemeColor key in
                // SetColorByPropertyInternal.
                return ProgressBarCommonUtility.Instance.GetLabelTextColor(progressBarWidePreset.CurrentValue);
            }
            set
            {
                ProgressBarCommonUtility.Instance.SetLabelTextColor(progressBarWidePreset.CurrentValue, value);
            }
        }
        /// <summary>
        /// A property for currnet label text setting.<br />
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentValueTextProperty =
            BindableProperty.Create(nameof(CurrentValueText), typeof(string), typeof(ProgressBarWide), default(string),
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    // The property has no getter or defaultValueCreator, so the text can only be
                    // pushed to the label and never read back.
                    ProgressBarWide view = (ProgressBarWide)bindable;
                    view.privateCurrentValueText = (string)newValue;
                });

        /// <summary>
        /// Sets text of current CurrentValue of ProgressBarWide.<br />
        /// CurrentValue of ProgressBarWide is the left text of bottom layout.<br />
        /// CurrentValue indicates the current value of current progress.<br />
        /// If you want to show the tiem of the media you can bind the value to change.<br />
        /// </summary>
        /// <example>
        /// This sample code shows how to set current label text of ProgressBarWide.
        /// <code>
        /// ProgressBarWide progressBarWide = new ProgressBarWide();
        /// progressBarWide.CurrentValueText = "00:00";
        /// </code>
        /// </example>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string CurrentValueText
        {
            set
            {
                SetValue(CurrentValueTextProperty, value);
            }
        }

        string privateCurrentValueText
        {
            set
            {
                // The root layout is passed as well, so the utility can relayout the row when the
                // label text changes its width.
                ProgressBarCommonUtility.Instance.SetTextValue(progressBarWidePreset.CurrentValue, value, progressBarWidePreset.RootLayout);
            }
        }

        /// @cond DEPRECATED_1.3.0
        [global::System.Obsolete("TotalLabelThemeTextColorChip is deprecated. Please use ThemeColor[ProgressBarWide.TotalLabelTextThemeColor].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TotalLabelThemeTextColorChip
        {
            get
            {
                // "TotalValue" is the right text label of the bottom row.
                return ProgressBarCommonUtility.Instance.GetLabelThemeTextColorChip(progressBarWidePreset.TotalValue);
            }
            set
            {
                ProgressBarCommonUtility.Instance.SetLabelThemeTextColorChip(progressBarWidePreset.TotalValue, value);
            }
        }
        /// @endcond

        internal Color TotalLabelTextColorInternal
        {
            get
            {
                // This is the target of the TotalLabelTextThemeColor key.
                return ProgressBarCommonUtility.Instance.GetLabelTextColor(progressBarWidePreset.TotalValue);
            }
            set
            {
                ProgressBarCommonUtility.Instance.SetLabelTextColor(progressBarWidePreset.TotalValue, value);
            }
        }

        /// <summary>
        /// A property for total label text setting.<br />
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TotalValueTextProperty =
            BindableProperty.Create(nameof(TotalValueText), typeof(string), typeof(ProgressBarWide), default(string),
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    // Write-only, like CurrentValueText.
                    ProgressBarWide view = (ProgressBarWide)bindable;
                    view.privateTotalValueText = (string)newValue;
                });

        /// <summary>
        /// Sets text of total TotalValue of ProgressBarWide.<br />
        /// TotalValue of ProgressBarWide is the right text of bottom layout.<br />
        /// TotalValue indicates the total value of current Component.<br />
        /// If you want to show the duration of the media you can bind the value to change.<br />
        /// </summary>
        /// <example>
        /// This sample code shows how to set total label text of ProgressBarWide.
        /// <code>
        /// ProgressBarWide progressBarWide = new ProgressBarWide();
        /// progressBarWide.TotalValueText = "10:00";
        /// </code>
        /// </example>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TotalValueText
        {
            set
            {
                SetValue(TotalValueTextProperty, value);
            }
        }

        string privateTotalValueText
        {
            set
            {
                // The root layout is passed in for the same reason as with the current label text.
                ProgressBarCommonUtility.Instance.SetTextValue(progressBarWidePreset.TotalValue, value, progressBarWidePreset.RootLayout);
            }
        }

        /// <summary>
        /// A property for root layout padding setting.<br />
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty RootLayoutPaddingProperty =
            BindableProperty.Create(nameof(RootLayoutPadding), typeof(Padding), typeof(ProgressBarWide),default(Padding),
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    // The cast is unboxing, so a null newValue would throw here.
                    ProgressBarWide view = (ProgressBarWide)bindable;
                    view.privateRootLayoutPadding = (Padding)newValue;
                });

        Padding privateRootLayoutPadding
        {
            set
            {
                // Left and right padding move the start and end points of the whole label and
                // track row.
                ProgressBarCommonUtility.Instance.SetLayoutPadding(progressBarWidePreset.RootLayout, value);
            }
        }

        /// <summary>
        /// Sets RootLayoutPadding of the ProgressBarWide.<br />
        /// ProgressBarWide has CurrentValue and TotalValue as a label on the left and right when CurrentValueText and TotalValueText are being set.<br />
        /// RootLayout indicates the LinearLayout containing them.<br />
        /// You can control the start and end points of CurrentValue,ProgressBar(Track) and TotalValue through RootLayout.<br />
        /// If you want to set to start with animation from the center, you can set RootLayoutPadding setting as left padding and right padding.<br />
        /// </summary>
        /// <example>
        /// This sample code shows how to set RootLayoutPadding setting of ProgressBarWide.
        /// <code>
        /// ProgressBarWide progressBar = new ProgressBarWide();
        /// progressBar.RootLayoutPadding = new Padding(800, 800, 0, 0);
        /// </code>
        /// </example>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Padding RootLayoutPadding
        {
            set
            {
                SetValue(RootLayoutPaddingProperty, value);
            }
        }

        /// <summary>
        /// A property for root layout item gap setting.<br />
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty RootLayoutItemGapProperty =
            BindableProperty.Create(nameof(RootLayoutItemGap), typeof(int), typeof(ProgressBarWide), default(int),
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ProgressBarWide view = (ProgressBarWide)bindable;
                    view.privateRootLayoutItemGap = (int)newValue;
                });

        int privateRootLayoutItemGap
        {
            set
            {
                // The gap applies between each pair of neighbours in the row: current label,
                // track, total label.
                ProgressBarCommonUtility.Instance.SetLayoutItemGap(progressBarWidePreset.RootLayout, value);
            }
        }

        /// <summary>
        /// Sets RootLayoutItemGap of the ProgressBarWide.<br />
        /// ItemGap indicates the distance between CurrentValue, ProgressBar(Track), TotalValue.<br />
        /// </summary>
        /// <example>
        /// This sample code shows how to set RootLayoutItemGap setting of ProgressBarWide.
        /// <code>
        /// ProgressBarWide progressBar = new ProgressBarWide();
        /// progressBar.RootLayoutItemGap = 10;
        /// </code>
        /// </example>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int RootLayoutItemGap
        {
            set
            {
                SetValue(RootLayoutItemGapProperty, value);
            }
        }

        /// <summary>
        /// A property for root layout alignment setting.<br />
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty RootLayoutAlignmentProperty =
            BindableProperty.Create(nameof(RootLayoutAlignment), typeof(Aligns), typeof(ProgressBarWide), default(Aligns),
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ProgressBarWide view = (ProgressBarWide)bindable;
                    view.privateRootLayoutAlignment = (Aligns)newValue;
                });


        Aligns privateRootLayoutAlignment
        {
            set
            {
                // Aligns the whole row within the control, not each item within the row.
                ProgressBarCommonUtility.Instance.SetLayoutAlignment(progressBarWidePreset.RootLayout, value);
            }
        }

        /// <summary>
        /// Sets RootLayoutAlignment of the ProgressBarWide.<br />
        /// Alignment of ProgressBarWide indicates the position of layout align.<br />
        /// Layout has left-top, left-center, left-bottom, center-top, center, center-bottom, right-top, right-center, right-bottom alignment.<br />
        /// </summary>
        /// <example>
        /// This sample code shows how to set RootLayout Alignment setting of ProgressBarWide.
        /// <code>
        /// ProgressBarWide progressBar = new ProgressBarWide();
        /// progressBar.RootLayoutAlignment = Aligns.LeftCenter;
        /// </code>
        /// </example>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Aligns RootLayoutAlignment
        {
            set
            {
                SetValue(RootLayoutAlignmentProperty, value);
            }
        }

        /// <summary>
        /// A property for CurrentValue's Label Property Map setting.<br />
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentValuePropertyMapProperty =
            BindableProperty.Create(nameof(CurrentValuePropertyMap), typeof(Dictionary<string, object>), typeof(ProgressBarWide), default(Dictionary<string, object>),
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ProgressBarWide view = (ProgressBarWide)bindable;
                    view.privateCurrentValuePropertyMap = (Dictionary<string, object>)newValue;
                });

        /// <summary>
        /// Set the property map describing all CurrentValue's attributes and values.<br />
        /// A null map is ignored.<br />
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Dictionary<string, object> CurrentValuePropertyMap
        {
            set
            {
                SetValue(CurrentValuePropertyMapProperty, value);
            }
        }

        private Dictionary<string, object> privateCurrentValuePropertyMap
        {
            set
            {
                // A null map is ignored and leaves the label's previous properties unchanged.
                if (value == null)
                {
                    return;
                }

                // The map goes to the label as it is; unlike ProgressCircle, no keys are filtered
                // out first.
                ProgressBarCommonUtility.Instance.SetLabelProperty(progressBarWidePreset.CurrentValue, value);
            }
        }

        /// <summary>
        /// A property for total label property map setting.<br />
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TotalValuePropertyMapProperty =
            BindableProperty.Create(nameof(TotalValuePropertyMap), typeof(Dictionary<string, object>), typeof(ProgressBarWide), default(Dictionary<string, object>),
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ProgressBarWide view = (ProgressBarWide)bindable;
                    view.privateTotalValuePropertyMap = (Dictionary<string, object>)newValue;
                });

        /// <summary>
        /// Set the property map describing all TotalValue's attributes and values.<br />
        /// A null map is ignored.<br />
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Dictionary<string, object> TotalValuePropertyMap
        {
            set
            {
                SetValue(TotalValuePropertyMapProperty, value);
            }
        }

        private Dictionary<string, object> privateTotalValuePropertyMap
        {
            set
            {
                // A null map is ignored here as well.
                if (value == null)
                {
                    return;
                }

                ProgressBarCommonUtility.Instance.SetLabelProperty(progressBarWidePreset.TotalValue, value);
            }
        }
        #endregion
        /// @cond PRIVATE

        /// <summary>
        /// Gets or sets Color for Indicator of ProgressBarWide.<br />
        /// You can understand it as the color of the current bar in ProgressBarWide.<br />
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <value>
        /// The indicator color of ProgressBarWide.<br />
        /// </value>
        internal Color IndicatorColorInternal
        {
            get
            {
                // This is the target of the IndicatorThemeColor key.
                return ProgressBarCommonUtility.Instance.GetIndicatorColor(progressBarWidePreset.ProgressBar);
            }
            set
            {
                ProgressBarCommonUtility.Instance.SetIndicatorColor(progressBarWidePreset.ProgressBar, value);
            }
        }

        /// <summary>
        /// Gets or sets Color for Track of ProgressBarWide.<br />
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <value>
        /// The track color of ProgressBarWide.<br />
        /// </value>
        internal Color TrackColorInternal
        {
            get
            {
                // This is the target of the TrackThemeColor key.
                return ProgressBarCommonUtility.Instance.GetTrackColor(progressBarWidePreset.ProgressBar);
            }
            set
            {
                ProgressBarCommonUtility.Instance.SetTrackColor(progressBarWidePreset.ProgressBar, value);
            }
        }
        /// @endcond

        /// <summary>
        /// Initialize ProgressBarWide Component with PresetBase.
        /// </summary>
        /// <param name="preset">Preset instance.</param>
        internal override void InitializeComponent(PresetBase preset)
        {
            var converted = preset as CProgressBarWide01;
            if (converted == null)
            {
                throw new ArgumentNullException($"preset was wrong : {preset}");
            }

            if (progressBarWidePreset != null)
            {
                return;
            }

            progressBarWidePreset = converted;
        }
    }
}
