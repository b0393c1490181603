using Tizen.NUI;
using Tizen.NUI.Binding;
using System.ComponentModel;
using System;
using Tizen.TV.FLUX;
using System.Collections.Generic;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A 'ProgressBar' component which allows users to see how much work has progressed.
    /// Two values are set to display one label each for the current progress value and the total progress value.
    /// </summary>
    public class ProgressBarStack : Component
    {
        /// <summary>
        /// ThemeColor: Text color of CurrentValue1 label. See more details on <see cref="Component.ThemeColor"/>
        /// </summary>
        public const string CurrentLabel1TextThemeColor = "CurrentLabel1TextColorInternal";
        /// <summary>
        /// ThemeColor: Text color of CurrentValue2 label. See more details on <see cref="Component.ThemeColor"/>
        /// </summary>
        public const string CurrentLabel2TextThemeColor = "CurrentLabel2TextColorInternal";
        /// <summary>
        /// ThemeColor: Text color of TotalValue1 label. See more details on <see cref="Component.ThemeColor"/>
        /// </summary>
        public const string TotalLabel1TextThemeColor = "TotalLabel1TextColorInternal";
        /// <summary>
        /// ThemeColor: Text color of TotalValue2 label. See more details on <see cref="Component.ThemeColor"/>
        /// </summary>
        public const string TotalLabel2TextThemeColor = "TotalLabel2TextColorInternal";
        /// <summary>
        /// ThemeColor: Indicator color of ProgressBar. See more details on <see cref="Component.ThemeColor"/>
        /// </summary>
        public const string IndicatorThemeColor = "IndicatorColorInternal";
        /// <summary>
        /// ThemeColor: Track color of ProgressBar. See more details on <see cref="Component.ThemeColor"/>
        /// </summary>
        public const string TrackThemeColor = "TrackColorInternal";

        /// <summary>
        /// Assigned only by InitializeComponent, and only while still null, so the first
        /// CProgressBarStack01 passed in stays for the life of the component. Dispose sets it back
        /// to null. Every accessor below reads through this field, so none of them may run before
        /// InitializeComponent has stored a preset or after Dispose has cleared it.
        /// </summary>
        CProgressBarStack01 progressBarStackPreset = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="preset">Theme preset name which user want to use, or leave empty to use default Preset.</param>
        public ProgressBarStack(string preset = "C_ProgressBarStack_01")
            : base(preset, null)
        {
        }

        /// <summary>
        /// This API will forcly update the layout regardless of current visibility state.
        /// </summary>
        public override void UpdateLayout()
        {
            // The base layout runs first, then the inner bar is updated. The null-conditional
            // guards only a missing ProgressBar, not a missing preset.
            base.UpdateLayout();
            progressBarStackPreset.ProgressBar?.UpdateLayout();
        }

        /// <summary>
        /// Set the value of Color Property or Color Style Property.
        /// </summary>
        /// <remarks>
        /// This API is for internal purpose to give minimum functionality to the Property for Output Analyzer.
        /// Minimum range check is done, but cannot guarantee the clipping of value due to theme has different range in their use cases.
        /// In theme side, It is okay to optimize this code with removing range check for performance optimization or
        /// for support program specific other limitation using overriding this API.
        /// </remarks>
        /// <param name="property">Color Property or Color Style Property Name to set</param>
        /// <param name="color">Color to set</param>
        /// <returns>Whether the color set properly</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool SetColorByPropertyInternal(string property, Color color)
        {
            // Each case label is one of the public constants above, so the keys the theme uses
            // must match those strings exactly.
            switch (property)
            {
                case CurrentLabel1TextThemeColor:
                    CurrentLabel1TextColorInternal = color;
                    return true;
                case CurrentLabel2TextThemeColor:
                    CurrentLabel2TextColorInternal = color;
                    return true;
                case TotalLabel1TextThemeColor:
                    TotalLabel1TextColorInternal = color;
                    return true;
                case TotalLabel2TextThemeColor:
                    TotalLabel2TextColorInternal = color;
                    return true;
                case IndicatorThemeColor:
                    IndicatorColorInternal = color;
                    return true;
                case TrackThemeColor:
                    TrackColorInternal = color;
                    return true;
                default:
                    // Keys this class does not know fall through to the base, which handles the
                    // colours common to all components. The method returns false only when neither
                    // this class nor the base accepts the key.
                    if (base.SetColorByPropertyInternal(property, color))
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Dispose pattern
        /// </summary>
        /// <param name="type">DisposeTypes</param>
        protected override void Dispose(DisposeTypes type)
        {
            // This guard makes a repeated Dispose a no-op, so the utility is not disposed twice.
            if (disposed)
            {
                return;
            }

            // The shared utility is released only on explicit disposal, not on the implicit path.
            if (type == DisposeTypes.Explicit)
            {
                ProgressBarCommonUtility.Dispose();
            }

            // The base Dispose runs before the preset reference is cleared, so base cleanup can
            // still reach preset elements through overrides.
            base.Dispose(type);

            // After this line every property accessor of this component dereferences null.
            progressBarStackPreset = null;
        }

        /// <summary>
        /// Bindable property to show minimum value of the ProgressBar stack.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MinValueProperty = BindableProperty.Create(nameof(MinValue), typeof(int), typeof(ProgressBarStack), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            // This handler is the only path from the bindable store to the visual ProgressBar.
            // SetValue records the number, and this pushes it to the bar under the key "MinValue".
            // Without it, MinValue would change in the store while the bar kept showing the old
            // range.
            var control = ((ProgressBarStack)bindable);
            control.privateMinValue = (int)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            // The first read of MinValue, before any set, goes through this creator. It returns
            // the number the bar already holds, such as one applied by the theme preset, instead
            // of default(int). This only holds if the preset is stored before the first read.
            var control = ((ProgressBarStack)bindable);
            return control.privateMinValue;
        });
        /// <summary>
        /// The minimum value of the ProgressBar stack.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack"/>
        public int MinValue
        {
            get { return (int)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }
        private int privateMinValue
        {
            // The string passed here comes from nameof, so renaming the public MinValue property
            // also changes the key sent to the bar. The getter and setter must keep using the same
            // key.
            get { return ProgressBarCommonUtility.Instance.GetNumberValue(progressBarStackPreset.ProgressBar, nameof(MinValue)); }
            set { ProgressBarCommonUtility.Instance.SetNumberValue(progressBarStackPreset.ProgressBar, value, nameof(MinValue)); }
        }

        /// <summary>
        /// Bindable property to get and set the maximum value of the ProgressBar stack.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(nameof(MaxValue), typeof(int), typeof(ProgressBarStack), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            // This mirrors MinValue. The new maximum goes to the bar under the key "MaxValue".
            // Nothing here checks it against MinValue or CurrentValue, so any ordering between
            // them is left to ProgressBarCommonUtility.
            var control = ((ProgressBarStack)bindable);
            control.privateMaxValue = (int)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            // The initial maximum is read from the bar, so a preset maximum shows through until
            // the caller sets one.
            var control = ((ProgressBarStack)bindable);
            return control.privateMaxValue;
        });
        /// <summary>
        /// The maximum value of the ProgressBar stack.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack"/>
        public int MaxValue
        {
            get { return (int)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }
        private int privateMaxValue
        {
            // The key comes from nameof(MaxValue), so it must stay equal to the public property
            // name.
            get { return ProgressBarCommonUtility.Instance.GetNumberValue(progressBarStackPreset.ProgressBar, nameof(MaxValue)); }
            set { ProgressBarCommonUtility.Instance.SetNumberValue(progressBarStackPreset.ProgressBar, value, nameof(MaxValue)); }
        }

        /// <summary>
        /// Bindable property to get and set the current value of the ProgressBar stack.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentValueProperty = BindableProperty.Create(nameof(CurrentValue), typeof(int), typeof(ProgressBarStack), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            // The current value is forwarded unchanged. No clamping to MinValue..MaxValue happens
            // in this class, so 150 with a range of 0..100 reaches the utility as 150.
            var control = ((ProgressBarStack)bindable);
            control.privateCurrentValue = (int)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            // The initial CurrentValue comes from the bar, not from the bindable default of 0.
            var control = ((ProgressBarStack)bindable);
            return control.privateCurrentValue;
        });
        /// <summary>
        /// The current value of the ProgressBar stack.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack"/>
        public int CurrentValue
        {
            get { return (int)GetValue(CurrentValueProperty); }
            set { SetValue(CurrentValueProperty, value); }
        }
        private int privateCurrentValue
        {
            // The key comes from nameof(CurrentValue), so it must stay equal to the public
            // property name.
            get { return ProgressBarCommonUtility.Instance.GetNumberValue(progressBarStackPreset.ProgressBar, nameof(CurrentValue)); }
            set { ProgressBarCommonUtility.Instance.SetNumberValue(progressBarStackPreset.ProgressBar, value, nameof(CurrentValue)); }
        }

        /// <summary>
        /// Bindable property to get and set the CurrentValue1Text label of the ProgressBar stack.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentValue1TextProperty = BindableProperty.Create(nameof(CurrentValue1Text), typeof(string), typeof(ProgressBarStack), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            // The text labels have no defaultValueCreator. Their stored value starts as null and
            // is only pushed to the label once the value actually changes.
            var control = ((ProgressBarStack)bindable);
            control.privateCurrentValue1Text = (string)newValue;
        });
        /// <summary>
        /// The text for CurrentValue1 label in PoressBarStack.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack"/>
        public string CurrentValue1Text
        {
            set { SetValue(CurrentValue1TextProperty, value); }
        }
        private string privateCurrentValue1Text
        {
            // RootLayout is passed together with the label, so changing the text can also touch
            // the root layout the labels sit in, for example when the label size changes.
            set { ProgressBarCommonUtility.Instance.SetTextValue(progressBarStackPreset.CurrentValue1, value, progressBarStackPreset.RootLayout); }
        }

        /// <summary>
        /// Bindable property to get and set the TotalValue1Text label of the ProgressBar stack.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TotalValue1TextProperty = BindableProperty.Create(nameof(TotalValue1Text), typeof(string), typeof(ProgressBarStack), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var control = ((ProgressBarStack)bindable);
            control.privateTotalValue1Text = (string)newValue;
        });
        /// <summary>
        /// The text for TotalValue1 label in PoressBarStack.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack"/>
        public string TotalValue1Text
        {
            // Unlike the other text properties, this one has a getter. It returns the value held
            // in the bindable store, which is the last text set through this property, not text
            // read back from the label.
            get { return (string)GetValue(TotalValue1TextProperty); }
            set { SetValue(TotalValue1TextProperty, value); }
        }
        private string privateTotalValue1Text
        {
            // Text for the second label of the first row goes through the same path as
            // CurrentValue1, with RootLayout supplied as well.
            set { ProgressBarCommonUtility.Instance.SetTextValue(progressBarStackPreset.TotalValue1, value, progressBarStackPreset.RootLayout); }
        }

        /// <summary>
        /// Bindable property to get and set the CurrentValue2Text label of the ProgressBar stack.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentValue2TextProperty = BindableProperty.Create(nameof(CurrentValue2Text), typeof(string), typeof(ProgressBarStack), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var control = ((ProgressBarStack)bindable);
            control.privateCurrentValue2Text = (string)newValue;
        });
        /// <summary>
        /// The text for CurrentValue2 label in PoressBarStack.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack"/>
        public string CurrentValue2Text
        {
            set { SetValue(CurrentValue2TextProperty, value); }
        }
        private string privateCurrentValue2Text
        {
            // Text for the first label of the second row goes through the same path, with
            // RootLayout supplied as well.
            set { ProgressBarCommonUtility.Instance.SetTextValue(progressBarStackPreset.CurrentValue2, value, progressBarStackPreset.RootLayout); }
        }

        /// <summary>
        /// Bindable property to get and set the TotalValue2Text label of the ProgressBar stack.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TotalValue2TextProperty = BindableProperty.Create(nameof(TotalValue2Text), typeof(string), typeof(ProgressBarStack), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var control = ((ProgressBarStack)bindable);
            control.privateTotalValue2Text = (string)newValue;
        });
        /// <summary>
        /// The text for TotalValue2 label in PoressBarStack.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack"/>
        public string TotalValue2Text
        {
            set { SetValue(TotalValue2TextProperty, value); }
        }
        private string privateTotalValue2Text
        {
            // Text for the second label of the second row goes through the same path, with
            // RootLayout supplied as well.
            set { ProgressBarCommonUtility.Instance.SetTextValue(progressBarStackPreset.TotalValue2, value, progressBarStackPreset.RootLayout); }
        }

        /// <summary>
        /// Bindable property to set the padding of root layout(LinearLayout) in ProgressBarStack.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty RootLayoutPaddingProperty = BindableProperty.Create(nameof(RootLayoutPadding), typeof(Padding), typeof(ProgressBarStack), default(Padding), propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Padding is forwarded on each change. There is no getter, so the applied padding can
            // only be read from RootLayout itself.
            var control = ((ProgressBarStack)bindable);
            control.privateRootLayoutPadding = (Padding)newValue;
        });
        /// <summary>
        /// Set the padding of root layout(LinearLayout) in ProgressBarStack.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack"/>
        public Padding RootLayoutPadding
        {
            set { SetValue(RootLayoutPaddingProperty, value); }
        }
        private Padding privateRootLayoutPadding
        {
            // This targets the preset's RootLayout directly, not a named element looked up at run
            // time.
            set { ProgressBarCommonUtility.Instance.SetLayoutPadding(progressBarStackPreset.RootLayout, value); }
        }

        /// <summary>
        /// Bindable property to set the stack space between the items of root layout(LinearLayout) in ProgressBarStack.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty RootLayoutItemGapProperty = BindableProperty.Create(nameof(RootLayoutItemGap), typeof(int), typeof(ProgressBarStack), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            // The gap between the rows of RootLayout is applied on each change. Setting the same
            // number twice does not fire the handler again.
            var control = ((ProgressBarStack)bindable);
            control.privateRootLayoutItemGap = (int)newValue;
        });
        /// <summary>
        /// Set the stack space between the items of root layout(LinearLayout) in ProgressBarStack.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack"/>
        public int RootLayoutItemGap
        {
            set { SetValue(RootLayoutItemGapProperty, value); }
        }
        private int privateRootLayoutItemGap
        {
            // This uses the same utility call as the row gaps below, but aims at the preset's
            // RootLayout.
            set { ProgressBarCommonUtility.Instance.SetLayoutItemGap(progressBarStackPreset.RootLayout, value); }
        }

        /// <summary>
        /// Bindable property to set the stack space between the items of Stack1 in ProgressBarStack.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty Stack1ItemGapProperty = BindableProperty.Create(nameof(Stack1ItemGap), typeof(int), typeof(ProgressBarStack), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Gap between the items inside the first row.
            var control = ((ProgressBarStack)bindable);
            control.privateStack1ItemGap = (int)newValue;
        });
        /// <summary>
        /// Set the stack space between the items of Stack1 in ProgressBarStack.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack"/>
        public int Stack1ItemGap
        {
            set { SetValue(Stack1ItemGapProperty, value); }
        }
        private int privateStack1ItemGap
        {
            // The row is looked up by the element name "Stack1". The "as" cast yields null when no
            // element has that name or when it is not a Layout, and the utility then receives
            // null.
            set { ProgressBarCommonUtility.Instance.SetLayoutItemGap(GetElement("Stack1") as Layout, value); }
        }

        /// <summary>
        /// Bindable property to set the stack space between the items of Stack2 in ProgressBarStack.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty Stack2ItemGapProperty = BindableProperty.Create(nameof(Stack2ItemGap), typeof(int), typeof(ProgressBarStack), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var control = ((ProgressBarStack)bindable);
            // Gap between the items inside the second row.
            control.privateStack2ItemGap = (int)newValue;
        });
        /// <summary>
        /// Set the stack space between the items of Stack2 in ProgressBarStack.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack"/>
        public int Stack2ItemGap
        {
            set { SetValue(Stack2ItemGapProperty, value); }
        }
        private int privateStack2ItemGap
        {
            // The row is looked up by the element name "Stack2". The "as" cast yields null when no
            // element has that name or when it is not a Layout.
            set { ProgressBarCommonUtility.Instance.SetLayoutItemGap(GetElement("Stack2") as Layout, value); }
        }

        /// <summary>
        /// Bindable property to set the label properties in ProgressBarStack for CurrentValue1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentValue1PropertyMapProperty = BindableProperty.Create(nameof(CurrentValue1PropertyMap), typeof(Dictionary<string, object>), typeof(ProgressBarStack), default(Dictionary<string, object>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            // The whole dictionary of label properties is handed over at once, so a caller must
            // set a new dictionary to apply changes. Mutating the one already set does not fire
            // this handler.
            var control = ((ProgressBarStack)bindable);
            control.privateCurrentValue1PropertyMap = (Dictionary<string, object>)newValue;
        });
        /// <summary>
        /// Set the label properties in ProgressBarStack for CurrentValue1.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack"/>
        public Dictionary<string, object> CurrentValue1PropertyMap
        {
            set { SetValue(CurrentValue1PropertyMapProperty, value); }
        }
        private Dictionary<string, object> privateCurrentValue1PropertyMap
        {
            set
            {
                // A null map is ignored. Setting null does not undo properties applied by an
                // earlier map; the label keeps them.
                if (value == null)
                {
                    return;
                }
                ProgressBarCommonUtility.Instance.SetLabelProperty(progressBarStackPreset.CurrentValue1, value);
            }
        }

        /// <summary>
        /// Bindable property to set the label properties in ProgressBarStack for TotalValue1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TotalValue1PropertyMapProperty = BindableProperty.Create(nameof(TotalValue1PropertyMap), typeof(Dictionary<string, object>), typeof(ProgressBarStack), default(Dictionary<string, object>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var control = ((ProgressBarStack)bindable);
            control.privateTotalValue1PropertyMap = (Dictionary<string, object>)newValue;
        });
        /// <summary>
        /// Set the label properties in ProgressBarStack for TotalValue1.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack"/>
        public Dictionary<string, object> TotalValue1PropertyMap
        {
            set { SetValue(TotalValue1PropertyMapProperty, value); }
        }
        private Dictionary<string, object> privateTotalValue1PropertyMap
        {
            set
            {
                // Same rule for TotalValue1: null leaves the earlier label properties in place.
                if (value == null)
                {
                    return;
                }
                ProgressBarCommonUtility.Instance.SetLabelProperty(progressBarStackPreset.TotalValue1, value);
            }
        }

        /// <summary>
        /// Bindable property to set the label properties in ProgressBarStack for CurrentValue2.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentValue2PropertyMapProperty = BindableProperty.Create(nameof(CurrentValue2PropertyMap), typeof(Dictionary<string, object>), typeof(ProgressBarStack), default(Dictionary<string, object>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var control = ((ProgressBarStack)bindable);
            control.privateCurrentValue2PropertyMap = (Dictionary<string, object>)newValue;
        });
        /// <summary>
        /// Set the label properties in ProgressBarStack for CurrentValue2.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack"/>
        public Dictionary<string, object> CurrentValue2PropertyMap
        {
            set { SetValue(CurrentValue2PropertyMapProperty, value); }
        }
        private Dictionary<string, object> privateCurrentValue2PropertyMap
        {
            set
            {
                // Same rule for CurrentValue2: null leaves the earlier label properties in place.
                if (value == null)
                {
                    return;
                }
                ProgressBarCommonUtility.Instance.SetLabelProperty(progressBarStackPreset.CurrentValue2, value);
            }
        }

        /// <summary>
        /// Bindable property to set the label properties in ProgressBarStack for TotalValue2.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TotalValue2PropertyMapProperty = BindableProperty.Create(nameof(TotalValue2PropertyMap), typeof(Dictionary<string, object>), typeof(ProgressBarStack), default(Dictionary<string, object>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var control = ((ProgressBarStack)bindable);
            control.privateTotalValue2PropertyMap = (Dictionary<string, object>)newValue;
        });
        /// <summary>
        /// Set the label properties in ProgressBarStack for TotalValue2.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack"/>
        public Dictionary<string, object> TotalValue2PropertyMap
        {
            set { SetValue(TotalValue2PropertyMapProperty, value); }
        }
        private Dictionary<string, object> privateTotalValue2PropertyMap
        {
            set
            {
                // Same rule for TotalValue2: null leaves the earlier label properties in place.
                if (value == null)
                {
                    return;
                }
                ProgressBarCommonUtility.Instance.SetLabelProperty(progressBarStackPreset.TotalValue2, value);
            }
        }

        /// <summary>
        /// ThemeColorChip of CurrentValue1 label's text color.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack" />
        [Obsolete("CurrentLabel1ThemeTextColorChip is deprecated. Please use ThemeColor[ProgressBarStack." + nameof(CurrentLabel1TextThemeColor) + "].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string CurrentLabel1ThemeTextColorChip
        {
            get
            {
                // The obsolete chip accessors work directly on the label and bypass the bindable
                // store and the ThemeColor keys above.
                return ProgressBarCommonUtility.Instance.GetLabelThemeTextColorChip(progressBarStackPreset.CurrentValue1);
            }
            set
            {
                // This writes the chip name straight onto the CurrentValue1 label.
                ProgressBarCommonUtility.Instance.SetLabelThemeTextColorChip(progressBarStackPreset.CurrentValue1, value);
            }
        }
        /// <summary>
        /// ThemeColorChip of CurrentValue2 label's text color.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack" />
        [Obsolete("CurrentLabel2ThemeTextColorChip is deprecated. Please use ThemeColor[ProgressBarStack." + nameof(CurrentLabel2TextThemeColor) + "].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string CurrentLabel2ThemeTextColorChip
        {
            get
            {
                return ProgressBarCommonUtility.Instance.GetLabelThemeTextColorChip(progressBarStackPreset.CurrentValue2);
            }
            set
            {
                ProgressBarCommonUtility.Instance.SetLabelThemeTextColorChip(progressBarStackPreset.CurrentValue2, value);
            }
        }
        /// <summary>
        /// ThemeColorChip of TotalValue1 label's text color.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack" />
        [Obsolete("TotalLabel1ThemeTextColorChip is deprecated. Please use ThemeColor[ProgressBarStack." + nameof(TotalLabel1TextThemeColor) + "].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TotalLabel1ThemeTextColorChip
        {
            get
            {
                return ProgressBarCommonUtility.Instance.GetLabelThemeTextColorChip(progressBarStackPreset.TotalValue1);
            }
            set
            {
                ProgressBarCommonUtility.Instance.SetLabelThemeTextColorChip(progressBarStackPreset.TotalValue1, value);
            }
        }
        /// <summary>
        /// ThemeColorChip of TotalValue2 label's text color.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        /// <seealso cref="ProgressBarStack" />
        [Obsolete("TotalLabel2ThemeTextColorChip is deprecated. Please use ThemeColor[ProgressBarStack." + nameof(TotalLabel2TextThemeColor) + "].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TotalLabel2ThemeTextColorChip
        {
            get
            {
                return ProgressBarCommonUtility.Instance.GetLabelThemeTextColorChip(progressBarStackPreset.TotalValue2);
            }
            set
            {
                ProgressBarCommonUtility.Instance.SetLabelThemeTextColorChip(progressBarStackPreset.TotalValue2, value);
            }
        }
        /// <summary>
        /// The text color of CurrentValue1 label.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Color CurrentLabel1TextColorInternal
        {
            get
            {
                // The colour is read back from the label itself, so it reflects whatever last set
                // it: SetColorByPropertyInternal, the obsolete chip setter, or the preset.
                return ProgressBarCommonUtility.Instance.GetLabelTextColor(progressBarStackPreset.CurrentValue1);
            }
            set
            {
                // This is reached from SetColorByPropertyInternal under the key
                // CurrentLabel1TextThemeColor.
                ProgressBarCommonUtility.Instance.SetLabelTextColor(progressBarStackPreset.CurrentValue1, value);
            }
        }
        /// <summary>
        /// The text color of CurrentValue2 label.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Color CurrentLabel2TextColorInternal
        {
            get
            {
                return ProgressBarCommonUtility.Instance.GetLabelTextColor(progressBarStackPreset.CurrentValue2);
            }
            set
            {
                ProgressBarCommonUtility.Instance.SetLabelTextColor(progressBarStackPreset.CurrentValue2, value);
            }
        }
        /// <summary>
        /// The text color of TotalValue1 label.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Color TotalLabel1TextColorInternal
        {
            get
            {
                return ProgressBarCommonUtility.Instance.GetLabelTextColor(progressBarStackPreset.TotalValue1);
            }
            set
            {
                ProgressBarCommonUtility.Instance.SetLabelTextColor(progressBarStackPreset.TotalValue1, value);
            }
        }
        /// <summary>
        /// The text color of TotalValue2 label.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Color TotalLabel2TextColorInternal
        {
            get
            {
                return ProgressBarCommonUtility.Instance.GetLabelTextColor(progressBarStackPreset.TotalValue2);
            }
            set
            {
                ProgressBarCommonUtility.Instance.SetLabelTextColor(progressBarStackPreset.TotalValue2, value);
            }
        }

        /// <summary>
        /// The color of indicator in ProgressBar.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Color IndicatorColorInternal
        {
            get
            {
                // The indicator colour is read from and written to the ProgressBar element of the
                // preset, not to a label.
                return ProgressBarCommonUtility.Instance.GetIndicatorColor(progressBarStackPreset.ProgressBar);
            }
            set
            {
                ProgressBarCommonUtility.Instance.SetIndicatorColor(progressBarStackPreset.ProgressBar, value);
            }
        }

        /// <summary>
        /// The color of track in ProgressBar.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Color TrackColorInternal
        {
            get
            {
                // The track colour likewise lives on the ProgressBar element of the preset.
                return ProgressBarCommonUtility.Instance.GetTrackColor(progressBarStackPreset.ProgressBar);
            }
            set
            {
                ProgressBarCommonUtility.Instance.SetTrackColor(progressBarStackPreset.ProgressBar, value);
            }
        }

        /// <summary>
        /// Initialize Preset
        /// </summary>
        /// <param name="preset">PresetBase</param>
        /// <exception cref="ArgumentNullException">The preset was set null.</exception>
        internal override void InitializeComponent(PresetBase preset)
        {
            CProgressBarStack01 _preset = preset as CProgressBarStack01;
            if (_preset == null)
            {
                throw new ArgumentNullException($"preset was wrong : {preset}");
            }
            if (progressBarStackPreset == null)
            {
                progressBarStackPreset = _preset;
            }
        }
    }
}
