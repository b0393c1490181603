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
    /// ProgressCircle Component.<br />
    /// </summary>
    public class ProgressCircle : Component
    {
        /// <summary>
        /// The accepted range for CurrentValue; values outside it are dropped, not clamped.
        /// </summary>
        private const int PROGRESS_MIN = 0;
        private const int PROGRESS_MAX = 100;
        /// <summary>
        /// ProgressCircle size option type.<br />
        /// </summary>
        public enum SizeType
        {
            /// <summary>
            /// The small size type of ProgressCircle.<br />
            /// </summary>
            Small,
            /// <summary>
            /// The basic type of the ProgressCircle.<br />
            /// </summary>
            Medium,
            /// <summary>
            /// The big size type of the ProgressCircle.<br />
            /// </summary>
            Large
        };
        /// <summary>
        /// The circle keeps its own copy of the value because, unlike the wide bar, it reads
        /// nothing back from the preset.
        /// </summary>
        private int currentValue = 0;
        private string currentValueText = "";
        /// <summary>
        /// Assigned by InitializeComponent from the base constructor, before Initialize runs in
        /// this class's constructor body.
        /// </summary>
        private CProgressCircle01 progressCirclePreset = null;

        /// <summary>
        /// ThemeColor property for progress circle current label color.<br />
        /// </summary>
        public const string CurrentLabelTextThemeColor = "CurrentLabelTextColorInternal";

        /// <summary>
        /// Constructor.<br />
        /// Create a ProgressCircle instance.<br />
        /// </summary>
        /// <param name="preset">Preset name.<br /></param>
        public ProgressCircle(string preset = "C_ProgressCircle_01") : base(preset)
        {
            // The default size is Medium.
            Initialize(SizeType.Medium);
        }

        /// <summary>
        /// Constructor.<br />
        /// Create a ProgressCircle instance.<br />
        /// </summary>
        /// <param name="sizeType">Size of component.<br /></param>
        /// <param name="preset">Preset name.<br /></param>
        public ProgressCircle(SizeType sizeType, string preset = "C_ProgressCircle_01") : base(preset)
        {
            Initialize(sizeType);
        }

        /// <summary>
        /// UpdateLayout.
        /// When Component use missing preset this function doing a similar FLUX SPEC.<br />
        /// If not, call internal API.<br />
        /// </summary>
        public override void UpdateLayout()
        {
            // The circle has no inner element that needs its own layout pass, so only the base
            // layout runs.
            base.UpdateLayout();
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
            bool ret = false;

            switch (property)
            {
                case CurrentLabelTextThemeColor:
                    CurrentLabelTextColorInternal = color;
                    ret = true;
                    break;
                default:
                    ret = base.SetColorByPropertyInternal(property, color);
                    break;
            }

            return ret;
        }

        /// @cond PRIVATE
        /// <summary>
        /// Dispose ProgressCircle and all children on it.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        /// <param name="type">Dispose type.</param>
        protected override void Dispose(DisposeTypes type)
        {
            // Guards against repeated disposal; there is no shared utility to release here.
            if (disposed)
            {
                return;
            }

            base.Dispose(type);
            progressCirclePreset = null;
        }
        /// @endcond

        #region bindable property
        /// <summary>
        /// A property for the progress circle current value.<br />
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentValueProperty =
            BindableProperty.Create(nameof(CurrentValue), typeof(int), typeof(ProgressCircle), default(int),
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ProgressCircle view = (ProgressCircle)bindable;
                    view.privateCurrentValue = (int)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    // Gives the bindable property its initial value of 0 from the field before
                    // anything has been set.
                    ProgressCircle view = (ProgressCircle)bindable;
                    return view.privateCurrentValue;
                });

        /// <summary>
        /// Gets or sets the current progress value.
        /// The value range has to be set between 0 and 100, inclusive.
        /// Values outside this range are ignored.<br />
        /// </summary>
        /// <example>
        /// This sample code shows how to set current value of ProgressCircle.
        /// <code>
        /// ProgressCircle progressCircle = new ProgressCircle(ProgressCircle.SizeType.Small);
        ///
        /// progressCircle.CurrentValue = 10;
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

        private int privateCurrentValue
        {
            get => currentValue;
            set
            {
                // Out-of-range values leave both the field and the frame untouched, so the
                // bindable property and the shown frame can then disagree.
                if (value < PROGRESS_MIN || value > PROGRESS_MAX)
                {
                    return;
                }

                currentValue = value;
                // The indicator element may be absent in a preset, so the frame update is skipped
                // and only the value is stored.
                if (progressCirclePreset.Indicator != null)
                {
                    // Frames are indexed from zero: value 1 selects frame 0 and 100 selects frame
                    // 99, and 0 also shows frame 0.
                    progressCirclePreset.Indicator.CurrentFrameIndex = Math.Max(currentValue - 1, 0);
                }
            }
        }

        /// @cond DEPRECATED_1.3.0
        [global::System.Obsolete("CurrentValueThemeTextColorChip is deprecated. Please use ThemeColor[ProgressCircle.CurrentLabelTextThemeColor].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string CurrentValueThemeTextColorChip
        {
            get
            {
                // Returns an empty string when the preset has no label, not null.
                if (progressCirclePreset.CurrentValue != null)
                {
                    return progressCirclePreset.CurrentValue.ThemeTextColorChip;
                }
                return string.Empty;
            }
            set
            {
                if (progressCirclePreset.CurrentValue != null)
                {
                    progressCirclePreset.CurrentValue.ThemeTextColorChip = value;
                }
            }
        }
        /// @endcond

        internal Color CurrentLabelTextColorInternal
        {
            get
            {
                // Returns null when there is no label.
                return progressCirclePreset.CurrentValue?.TextColor;
            }
            set
            {
                if (progressCirclePreset.CurrentValue != null)
                {
                    progressCirclePreset.CurrentValue.TextColor = value;
                }
            }
        }

        /// <summary>
        /// A property for the progress circle current label switch.<br />
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentValueTextProperty =
            BindableProperty.Create(nameof(CurrentValueText), typeof(string), typeof(ProgressCircle), default(string),
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ProgressCircle view = (ProgressCircle)bindable;
                    view.privateCurrentValueText = (string)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    ProgressCircle view = (ProgressCircle)bindable;
                    return view.privateCurrentValueText;
                });

        /// <summary>
        /// Gets or sets the current label text value.<br />
        /// The center label is a user can define character value.<br />
        /// You can add the text what you want.<br />
        /// </summary>
        /// <example>
        /// This sample code shows how to set current value text of ProgressCircle.
        /// <code>
        /// ProgressCircle progressCircle = new ProgressCircle(ProgressCircle.SizeType.Small);
        ///
        /// progressCircle.CurrentValueText = "100";
        /// </code>
        /// </example>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string CurrentValueText
        {
            get
            {
                return (string)GetValue(CurrentValueTextProperty);
            }
            set
            {
                SetValue(CurrentValueTextProperty, value);
            }
        }

        private string privateCurrentValueText
        {
            get => currentValueText;
            set
            {
                // The text is stored even when there is no label, so a later read still returns
                // it.
                if (progressCirclePreset.CurrentValue != null)
                {
                    progressCirclePreset.CurrentValue.Text = value;
                }
                currentValueText = value;
            }
        }

        /// <summary>
        /// A property for the progress circle current label text Alignment.<br />
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextLayoutAlignmentProperty =
            BindableProperty.Create(nameof(TextLayoutAlignment), typeof(Aligns), typeof(ProgressCircle), default(Aligns),
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ProgressCircle view = (ProgressCircle)bindable;
                    view.privateTextLayoutAlignment = (Aligns)newValue;
                });

        private Aligns privateTextLayoutAlignment
        {
            set
            {
                // Does nothing if the preset has no "TextLayout" element or it is not a Layout.
                if (GetElement("TextLayout") is Layout layout)
                {
                    layout.LayoutParam.Align = value;
                }
            }
        }

        /// <summary>
        /// Sets the current label text alignment.<br />
        /// If you set the current label text alignment, the location of current label is set.<br />
        /// </summary>
        /// <example>
        /// This sample code shows how to set TextLayout Alignment of ProgressCircle.
        /// <code>
        /// ProgressCircle progressCircle = new ProgressCircle(ProgressCircle.SizeType.Small);
        ///
        /// progressCircle.TextLayoutAlignment = Aligns.Center;
        /// </code>
        /// </example>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Aligns TextLayoutAlignment
        {
            set
            {
                SetValue(TextLayoutAlignmentProperty, value);
            }
        }

        /// <summary>
        /// A property for the property map of the current label text.<br />
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentValuePropertyMapProperty =
            BindableProperty.Create(nameof(CurrentValuePropertyMap), typeof(Dictionary<string, object>), typeof(ProgressCircle), default(Dictionary<string, object>),
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ProgressCircle view = (ProgressCircle)bindable;
                    view.privateCurrentValuePropertyMap = (Dictionary<string, object>)newValue;
                });

        /// <summary>
        /// Set the property map describing all current value's attributes and values.<br />
        /// Entries that the current label does not allow to be changed are removed from the map before it is applied.<br />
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
                // A null map is ignored.
                if (value == null)
                {
                    return;
                }

                if (progressCirclePreset.CurrentValue != null)
                {
                    // Removing keys from the dictionary while iterating over it makes the
                    // enumerator throw on the next step, so at most one key can be removed in a
                    // single pass.
                    foreach (var entry in value)
                    {
                        // Only keys that the label allows to be changed should reach SetProperty.
                        if (!progressCirclePreset.CurrentValue.CanBeChanged(entry.Key))
                        {
                            // This changes the caller's own dictionary, not a copy.
                            value.Remove(entry.Key);
                        }
                    }

                    progressCirclePreset.CurrentValue.SetProperty(value);
                }
            }
        }
        #endregion
        /// @cond PRIVATE

        /// <summary>
        /// Initialize ProgressCircle Component with PresetBase.
        /// </summary>
        /// <param name="preset">Preset instance.</param>
        internal override void InitializeComponent(PresetBase preset)
        {
            progressCirclePreset = preset as CProgressCircle01;
            if (progressCirclePreset == null)
            {
                throw new ArgumentNullException($"preset was wrong : {preset}");
            }
        }

        /// <summary>
        /// Relies on the preset already being set by the base constructor; the size name comes from
        /// the enum name, for example "Small".
        /// </summary>
        private void Initialize(SizeType sizeType = SizeType.Medium)
        {
            progressCirclePreset.UpdateResource(sizeType.ToString());
            int size = progressCirclePreset.GetSize(sizeType.ToString());
            // A size of zero or less leaves the unit size from the base class unchanged.
            if (size > 0)
            {
                // The circle is always square: the same size is used for width and height.
                UnitSizeWidth = size;
                UnitSizeHeight = size;
            }
        }
    }
}
