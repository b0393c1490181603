/*
 * A vertical slider component built on a SliderPresetBase. Its public properties pass through
 * bindable properties whose change callbacks forward each value to the preset's Slider, root
 * layout or tooltip, or to a SliderUtility helper. Input arrives three ways: Up/Down keys in
 * OnKey, wheel events turned into Down-state keys, and Execute on the front and back indicators.
 * Each of these steps CurrentValue through SliderUtility. When the inner Slider reports a change,
 * it is re-raised as ValueChangedEvent, with the isWheelEvent flag telling wheel-driven changes
 * apart. InitializeComponent wires the preset once, and Dispose unhooks those handlers.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using View = Tizen.NUI.BaseComponents.View;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Throughout this class, front parts (TitleFront, IndicatorFront) serve the bottom, minus and
    /// decreasing side, and back parts (TitleBack, IndicatorBack) serve the top, plus and
    /// increasing side, as the property and handler mappings below show.
    /// </summary>
    public class BasicSliderV : Component
    {
        #region Public Event
        /// <summary>
        /// Custom accessors keep subscribers in the private valueChangedHandler delegate, which
        /// OnSliderValueChangedEvent invokes; normal delegate combining applies, so a handler added
        /// twice runs twice until it is removed twice.
        /// </summary>
        public event EventHandler<ValueChangedArgs> ValueChangedEvent
        {
            add
            {
                valueChangedHandler += value;
            }
            remove
            {
                valueChangedHandler -= value;
            }
        }
        #endregion

        #region Public Class
        /// <summary>
        /// Payload built in OnSliderValueChangedEvent: CurrentValue, IsTouchEvent and
        /// DragAndDropMode are copied from the inner slider's arguments, while IsWheelEvent comes
        /// from this component's own isWheelEvent flag.
        /// </summary>
        public class ValueChangedArgs : EventArgs
        {
            public int CurrentValue;
            public bool IsTouchEvent = false;
            public bool IsWheelEvent = false;
            public PanGestureState.DragAndDropMode DragAndDropMode;
        }
        #endregion

        #region Bindable Property
        /// <summary>
        /// Every bindable property here follows one pattern: propertyChanged casts the new value
        /// and writes it to the matching private property, which forwards it to the preset or the
        /// utility; where a defaultValueCreator exists, it reads that private property, so the
        /// initial value seen through GetValue is whatever the preset's slider holds at that moment
        /// rather than the type default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MinValueProperty = BindableProperty.Create(nameof(MinValue), typeof(int), typeof(BasicSliderV), default(int), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateMinValue = (int)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    var view = bindable as BasicSliderV;
                    return view.privateMinValue;
                });
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(nameof(MaxValue), typeof(int), typeof(BasicSliderV), default(int), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateMaxValue = (int)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    var view = bindable as BasicSliderV;
                    return view.privateMaxValue;
                });
        /// <summary>
        /// The change callback for CurrentValue is also where the wheel flag gets cleared, through
        /// the privateCurrentValue setter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentValueProperty = BindableProperty.Create(nameof(CurrentValue), typeof(int), typeof(BasicSliderV), default(int), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateCurrentValue = (int)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    var view = bindable as BasicSliderV;
                    return view.privateCurrentValue;
                });
        /// <summary>
        /// The default creator for Step falls back to 1, not 0, when the preset has no slider,
        /// because privateStep does so.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty StepProperty = BindableProperty.Create(nameof(Step), typeof(int), typeof(BasicSliderV), default(int), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateStep = (int)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    var view = bindable as BasicSliderV;
                    return view.privateStep;
                });
        /// <summary>
        /// No defaultValueCreator here, so the bindable default is null; the label reaches the
        /// slider's tooltip only when the slider and both tooltip references on the preset exist.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TooltipLabelProperty = BindableProperty.Create(nameof(TooltipLabel), typeof(string), typeof(BasicSliderV), default(string), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateTooltipLabel = (string)newValue;
                });
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TrackPresetProperty = BindableProperty.Create(nameof(TrackPreset), typeof(string), typeof(BasicSliderV), default(string), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateTrackPreset = (string)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    var view = bindable as BasicSliderV;
                    return view.privateTrackPreset;
                });
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty IndicatorPresetProperty = BindableProperty.Create(nameof(IndicatorPreset), typeof(string), typeof(BasicSliderV), default(string), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateIndicatorPreset = (string)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    var view = bindable as BasicSliderV;
                    return view.privateIndicatorPreset;
                });
        /// <summary>
        /// TitleTop is sent to the utility's back title, while TitleBottom (next) is sent to its
        /// front title; neither exposes a getter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TitleTopProperty = BindableProperty.Create(nameof(TitleTop), typeof(string), typeof(BasicSliderV), default(string), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateTitleTop = (string)newValue;
                });
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TitleBottomProperty = BindableProperty.Create(nameof(TitleBottom), typeof(string), typeof(BasicSliderV), default(string), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateTitleBottom = (string)newValue;
                });
        /// <summary>
        /// Reads start from the preset's tooltipPositionType field through the default creator;
        /// writes go to SliderUtility.SetTooltipPositionType, and after the first set, GetValue
        /// returns the stored bindable value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TooltipPositionTypeProperty = BindableProperty.Create(nameof(TooltipPositionType), typeof(SliderPresetBase.TooltipPositionTypes), typeof(BasicSliderV),
            default(SliderPresetBase.TooltipPositionTypes), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateTooltipPositionType = (SliderPresetBase.TooltipPositionTypes)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    var view = bindable as BasicSliderV;
                    return view.privateTooltipPositionType;
                });
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TitleFrontVisibilityProperty = BindableProperty.Create(nameof(TitleFrontVisibility), typeof(bool), typeof(BasicSliderV), default(bool), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateTitleFrontVisibility = (bool)newValue;
                });
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TitleBackVisibilityProperty = BindableProperty.Create(nameof(TitleBackVisibility), typeof(bool), typeof(BasicSliderV), default(bool), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateTitleBackVisibility = (bool)newValue;
                });
        /// <summary>
        /// TitleBottomPropertyMap goes to the front title and TitleTopPropertyMap to the back
        /// title, matching the TitleBottom/TitleTop mapping; the dictionaries are handed to the
        /// utility as given.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TitleBottomPropertyMapProperty = BindableProperty.Create(nameof(TitleBottomPropertyMap), typeof(Dictionary<string, Object>), typeof(BasicSliderV), default(Dictionary<string, Object>), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateTitleBottomPropertyMap = (Dictionary<string, Object>)newValue;
                });
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TitleTopPropertyMapProperty = BindableProperty.Create(nameof(TitleTopPropertyMap), typeof(Dictionary<string, Object>), typeof(BasicSliderV), default(Dictionary<string, Object>), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateTitleTopPropertyMap = (Dictionary<string, Object>)newValue;
                });
        /// <summary>
        /// The three root layout properties write into sliderPreset.RootLayout.LayoutParam and have
        /// no effect when the preset has no root layout.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty RootLayoutItemGapProperty = BindableProperty.Create(nameof(RootLayoutItemGap), typeof(int), typeof(BasicSliderV), default(int), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateRootLayoutItemGap = (int)newValue;
                });
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty RootLayoutAlignmentProperty = BindableProperty.Create(nameof(RootLayoutAlignment), typeof(Aligns), typeof(BasicSliderV), default(Aligns), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateRootLayoutAlignment = (Aligns)newValue;
                });
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty RootLayoutPaddingProperty = BindableProperty.Create(nameof(RootLayoutPadding), typeof(Padding), typeof(BasicSliderV), default(Padding), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateRootLayoutPadding = (Padding)newValue;
                });
        /// <summary>
        /// TooltipGap becomes a signed horizontal offset for the tooltip, chosen by the current
        /// TooltipPositionType; see privateTooltipGap.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TooltipGapProperty = BindableProperty.Create(nameof(TooltipGap), typeof(int), typeof(BasicSliderV), default(int), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateTooltipGap = (int)newValue;
                });
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty PlusIndicatorPropertyMapProperty = BindableProperty.Create(nameof(PlusIndicatorPropertyMap), typeof(Dictionary<string, Object>), typeof(BasicSliderV), default(Dictionary<string, Object>), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privatePlusIndicatorPropertyMap = (Dictionary<string, Object>)newValue;
                });
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MinusIndicatorPropertyMapProperty = BindableProperty.Create(nameof(MinusIndicatorPropertyMap), typeof(Dictionary<string, Object>), typeof(BasicSliderV), default(Dictionary<string, Object>), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateMinusIndicatorPropertyMap = (Dictionary<string, Object>)newValue;
                });
        /// <summary>
        /// Visibility flags call the utility's Change...Visibility methods, not a Set method, and
        /// start from the bool default false because there is no default creator.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty PlusIndicatorVisibilityProperty = BindableProperty.Create(nameof(PlusIndicatorVisibility), typeof(bool), typeof(BasicSliderV), default(bool), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privatePlusIndicatorVisibility = (bool)newValue;
                });
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MinusIndicatorVisibilityProperty = BindableProperty.Create(nameof(MinusIndicatorVisibility), typeof(bool), typeof(BasicSliderV), default(bool), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateMinusIndicatorVisibility = (bool)newValue;
                });
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TooltipPropertyMapProperty = BindableProperty.Create(nameof(TooltipPropertyMap), typeof(Dictionary<string, Object>), typeof(BasicSliderV), default(Dictionary<string, Object>), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = bindable as BasicSliderV;
                    view.privateTooltipPropertyMap = (Dictionary<string, Object>)newValue;
                });
        #endregion

        #region Private Field
        /// <summary>
        /// Set to true by OnWheelEvent just before it routes a synthetic key, copied into
        /// ValueChangedArgs.IsWheelEvent by OnSliderValueChangedEvent, and cleared by the
        /// privateCurrentValue setter after each CurrentValue write.
        /// </summary>
        private bool isWheelEvent = false;
        #endregion

        #region Public Property
        /// <summary>
        /// SetValue stores the value in the bindable system and, through the change callback, on
        /// the preset's slider; GetValue returns the bindable value, which starts from the slider's
        /// value through the default creator.
        /// </summary>
        public int MinValue
        {
            get => (int)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public int MaxValue
        {
            get => (int)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        /// <summary>
        /// Writing this property is how every input path in this class applies a new value: the
        /// indicator Execute handlers and UpdateCurrentValue read it, adjust a copy, and assign the
        /// copy back.
        /// </summary>
        public int CurrentValue
        {
            get => (int)GetValue(CurrentValueProperty);
            set => SetValue(CurrentValueProperty, value);
        }

        public int Step
        {
            get => (int)GetValue(StepProperty);
            set => SetValue(StepProperty, value);
        }

        /// <summary>
        /// Write-only, like the other setter-only properties below: no getter is exposed, and the
        /// bindable property has no default creator.
        /// </summary>
        public string TooltipLabel
        {
            set => SetValue(TooltipLabelProperty, value);
        }

        /// <summary>
        /// Bypasses the bindable system and reads or writes the slider handle's UnitSize directly;
        /// without a slider, the getter returns null and the setter does nothing.
        /// </summary>
        public UnitSize HandleUnitSize
        {
            get => sliderPreset.Slider?.handle.UnitSize;
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.handle.UnitSize = value;
                }
            }
        }

        public string TrackPreset
        {
            get => (string)GetValue(TrackPresetProperty);
            set => SetValue(TrackPresetProperty, value);
        }

        public string IndicatorPreset
        {
            get => (string)GetValue(IndicatorPresetProperty);
            set => SetValue(IndicatorPresetProperty, value);
        }

        /// <summary>
        /// Sets the text of the back title, at the top end of this vertical slider; TitleBottom
        /// sets the front title.
        /// </summary>
        public string TitleTop
        {
            set => SetValue(TitleTopProperty, value);
        }

        public string TitleBottom
        {
            set => SetValue(TitleBottomProperty, value);
        }

        /// <summary>
        /// Unlike most setter-only neighbours, this one is readable, because privateTooltipGap
        /// needs it to choose the sign of the gap.
        /// </summary>
        public SliderPresetBase.TooltipPositionTypes TooltipPositionType
        {
            get => (SliderPresetBase.TooltipPositionTypes)GetValue(TooltipPositionTypeProperty);
            set => SetValue(TooltipPositionTypeProperty, value);
        }

        public bool TitleFrontVisibility
        {
            set => SetValue(TitleFrontVisibilityProperty, value);
        }

        public bool TitleBackVisibility
        {
            set => SetValue(TitleBackVisibilityProperty, value);
        }

        public Dictionary<string, Object> TitleBottomPropertyMap
        {
            set => SetValue(TitleBottomPropertyMapProperty, value);
        }

        public Dictionary<string, Object> TitleTopPropertyMap
        {
            set => SetValue(TitleTopPropertyMapProperty, value);
        }

        public Dictionary<string, Object> PlusIndicatorPropertyMap
        {
            set => SetValue(PlusIndicatorPropertyMapProperty, value);
        }

        public Dictionary<string, Object> MinusIndicatorPropertyMap
        {
            set => SetValue(MinusIndicatorPropertyMapProperty, value);
        }

        public bool PlusIndicatorVisibility
        {
            set => SetValue(PlusIndicatorVisibilityProperty, value);
        }

        public bool MinusIndicatorVisibility
        {
            set => SetValue(MinusIndicatorVisibilityProperty, value);
        }
        
        public int RootLayoutItemGap
        {
            set => SetValue(RootLayoutItemGapProperty, value);
        }

        public Aligns RootLayoutAlignment
        {
            set => SetValue(RootLayoutAlignmentProperty, value);
        }

        public Padding RootLayoutPadding
        {
            set => SetValue(RootLayoutPaddingProperty, value);
        }

        public int TooltipGap
        {
            set => SetValue(TooltipGapProperty, value);
        }

        public Dictionary<string, Object> TooltipPropertyMap
        {
            set => SetValue(TooltipPropertyMapProperty, value);
        }
        #endregion

        #region Private Property
        /// <summary>
        /// The private properties bridge the bindable callbacks and the preset: each getter serves
        /// a default creator and returns default (0) when the slider is absent, and each setter
        /// silently drops the value in that case.
        /// </summary>
        private int privateMinValue
        {
            get => sliderPreset.Slider != null ? sliderPreset.Slider.MinValue : default;
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.MinValue = value;
                }
            }
        }

        private int privateMaxValue
        {
            get => sliderPreset.Slider != null ? sliderPreset.Slider.MaxValue : default;
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.MaxValue = value;
                }
            }
        }

        /// <summary>
        /// Forwards the new value to the slider and then ends any wheel-driven update.
        /// </summary>
        private int privateCurrentValue
        {
            get => sliderPreset.Slider != null ? sliderPreset.Slider.CurrentValue : default;
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.CurrentValue = value;
                }
                // The flag is cleared after the slider assignment, not before: if the slider
                // raises ValueChangedEvent during that assignment, OnSliderValueChangedEvent still
                // reads true for a wheel step, and clearing it afterwards keeps later CurrentValue
                // changes from being reported as wheel changes.
                isWheelEvent = false;
            }
        }

        private int privateStep
        {
            // Returns 1 instead of 0 when there is no slider, so the default Step is not zero in
            // that case.
            get => sliderPreset.Slider != null ? sliderPreset.Slider.Step : 1;
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.Step = value;
                }

            }
        }

        private string privateTooltipLabel
        {
            set
            {
                // The slider, the preset's own Tooltip and the slider's Tooltip must all be
                // non-null; the label itself is written only to the slider's tooltip.
                if (sliderPreset.Slider != null &&
                    sliderPreset.Tooltip != null &&
                    sliderPreset.Slider.Tooltip != null)
                {
                    sliderPreset.Slider.Tooltip.Label = value;
                }
            }
        }

        private string privateTrackPreset
        {
            get => sliderPreset.Slider?.TrackPreset;
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.TrackPreset = value;
                }
            }
        }

        private string privateIndicatorPreset
        {
            get => sliderPreset.Slider?.IndicatorPreset;
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.IndicatorPreset = value;
                }
            }
        }

        /// <summary>
        /// Bottom maps to the front title, the same part whose colour TitleMinusTextColorInternal
        /// sets.
        /// </summary>
        private string privateTitleBottom
        {
            set
            {
                sliderUtility?.SetTitleFront(value);
            }
        }

        /// <summary>
        /// Top maps to the back title, the same part whose colour TitlePlusTextColorInternal sets.
        /// </summary>
        private string privateTitleTop
        {
            set
            {
                sliderUtility?.SetTitleBack(value);
            }
        }

        private SliderPresetBase.TooltipPositionTypes privateTooltipPositionType
        {
            // Reads the preset field directly, while the setter goes through the utility and
            // stores nothing here itself.
            get => sliderPreset.tooltipPositionType;
            set
            {
                sliderUtility?.SetTooltipPositionType(value);
            }
        }

        private bool privateTitleFrontVisibility
        {
            set
            {
                sliderUtility?.SetTitleFrontVisibility(value);
            }
        }

        private bool privateTitleBackVisibility
        {
            set
            {
                sliderUtility?.SetTitleBackVisibility(value);
            }
        }

        private Dictionary<string, Object> privateTitleBottomPropertyMap
        {
            set
            {
                sliderUtility?.SetTitleFrontPropertyMap(value);
            }
        }

        private Dictionary<string, Object> privateTitleTopPropertyMap
        {
            set
            {
                sliderUtility?.SetTitleBackPropertyMap(value);
            }
        }

        private Dictionary<string, Object> privatePlusIndicatorPropertyMap
        {
            set
            {
                // Plus and minus indicator settings are passed straight to the utility; nothing is
                // applied when the utility has been cleared by Dispose.
                sliderUtility?.SetPlusIndicatorPropertyMap(value);
            }
        }

        private Dictionary<string, Object> privateMinusIndicatorPropertyMap
        {
            set
            {
                sliderUtility?.SetMinusIndicatorPropertyMap(value);
            }
        }

        private bool privatePlusIndicatorVisibility
        {
            set
            {
                sliderUtility?.ChangePlusIndicatorVisibility(value);
            }
        }

        private bool privateMinusIndicatorVisibility
        {
            set
            {
                sliderUtility?.ChangeMinusIndicatorVisibility(value);
            }
        }

        private Dictionary<string, Object> privateTooltipPropertyMap
        {
            set
            {
                sliderUtility?.SetTooltipPropertyMap(value);
            }
        }

        /// <summary>
        /// Root layout setters write one LayoutParam field each and are skipped when the preset has
        /// no RootLayout.
        /// </summary>
        private int privateRootLayoutItemGap
        {
            set
            {
                if (sliderPreset.RootLayout != null)
                {
                    sliderPreset.RootLayout.LayoutParam.ItemGap = value;
                }
            }
        }

        private Aligns privateRootLayoutAlignment
        {
            set
            {
                if (sliderPreset.RootLayout != null)
                {
                    sliderPreset.RootLayout.LayoutParam.Align = value;
                }
            }
        }

        private Padding privateRootLayoutPadding
        {
            set
            {
                if (sliderPreset.RootLayout != null)
                {
                    sliderPreset.RootLayout.LayoutParam.Padding = value;
                }
            }
        }

        /// <summary>
        /// Turns the gap into the tooltip's X offset, using the TooltipPositionType in effect at
        /// the moment of setting; changing the position type later does not re-apply the gap here.
        /// </summary>
        private int privateTooltipGap
        {
            set
            {
                if (sliderPreset.tooltip != null)
                {
                    // With Left, the gap is negated: a gap of 12 gives UnitPositionX = -12, and
                    // with Right the same gap gives 12. Any other position type leaves
                    // UnitPositionX unchanged.
                    if (TooltipPositionType == SliderPresetBase.TooltipPositionTypes.Left)
                    {
                        sliderPreset.tooltip.UnitPositionX = -value;
                    }
                    else if (TooltipPositionType == SliderPresetBase.TooltipPositionTypes.Right)
                    {
                        sliderPreset.tooltip.UnitPositionX = value;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The internal colour properties are targets of SetColorByPropertyInternal, which selects
        /// them by their exact names; Plus maps to the back title and Minus to the front title.
        /// </summary>
        internal Color TitlePlusTextColorInternal
        {
            get => sliderPreset.TitleBack?.TextColor;
            set
            {
                if (sliderPreset.TitleBack != null)
                {
                    sliderPreset.TitleBack.TextColor = value;
                }
            }
        }

        internal Color TitleMinusTextColorInternal
        {
            get => sliderPreset.TitleFront?.TextColor;
            set
            {
                if (sliderPreset.TitleFront != null)
                {
                    sliderPreset.TitleFront.TextColor = value;
                }
            }
        }

        /// <summary>
        /// The plus overlay goes to IndicatorBack and the minus overlay to IndicatorFront, matching
        /// the Execute handlers, where the back indicator increases the value and the front one
        /// decreases it.
        /// </summary>
        internal Color IndicatorPlusOverlayColorInternal
        {
            get => sliderPreset.IndicatorBack?.OverlayColor;
            set
            {
                if (sliderPreset.IndicatorBack != null)
                {
                    sliderPreset.IndicatorBack.OverlayColor = value;
                }
            }
        }

        internal Color IndicatorMinusOverlayColorInternal
        {
            get => sliderPreset.IndicatorFront?.OverlayColor;
            set
            {
                if (sliderPreset.IndicatorFront != null)
                {
                    sliderPreset.IndicatorFront.OverlayColor = value;
                }
            }
        }

        /// <summary>
        /// The current bar colour goes to the slider's indicator part and the track colour to its
        /// track part; both getters return null without a slider.
        /// </summary>
        internal Color CurrentBarColorInternal
        {
            get => sliderPreset.Slider?.indicator.BarColor;
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.indicator.BarColor = value;
                }
            }
        }

        internal Color TrackBarColorInternal
        {
            get => sliderPreset.Slider?.track.BarColor;
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.track.BarColor = value;
                }
            }
        }

        /// <summary>
        /// preset
        /// </summary>
        internal SliderPresetBase sliderPreset = null;
        /// <summary>
        /// Event handler for ValueChangedEvent
        /// </summary>
        private EventHandler<ValueChangedArgs> valueChangedHandler = null;
        /// <summary>
        /// Created in Initialize with the preset and this component; title, tooltip, focus and
        /// value-stepping work is delegated to it, and every use is null-conditional or guarded
        /// because Dispose sets it to null.
        /// </summary>
        private SliderUtility sliderUtility = null;

        #region Constructor
        /// <summary>
        /// The default preset name contains "SliderV", which OnKey requires before Up and Down keys
        /// change the value; with a preset name lacking it, those keys are left unhandled.
        /// Initialize runs after the base constructor has finished.
        /// </summary>
        public BasicSliderV(string preset = "C_BasicSliderV_01") : base(preset, null)
        {
            Initialize();
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Lays out the component through the base, then refreshes the slider's tooltip layout; it
        /// reads sliderPreset.Slider without a null check, so a slider must exist.
        /// </summary>
        public override void UpdateLayout()
        {
            base.UpdateLayout();

            if (sliderPreset.Slider.Tooltip != null)
            {
                sliderPreset.Slider.Tooltip.UpdateLayout();
            }
        }

        /// <summary>
        /// Focus handling on gain and loss is delegated to the utility and does nothing once
        /// Dispose has cleared it.
        /// </summary>
        public override void OnFocusGained()
        {
            sliderUtility?.OnFocusGained();
        }

        public override void OnFocusLost()
        {
            sliderUtility?.OnFocusLost();
        }

        /// <summary>
        /// Returns false for a disabled component, for key-up events, for names other than Up and
        /// Down, and for presets whose name lacks "SliderV"; otherwise it returns the result of
        /// UpdateCurrentValue.
        /// </summary>
        public override bool OnKey(Key key)
        {
            if (Disabled)
            {
                return false;
            }

            if (key.State == Key.StateType.Down)
            {
                // Wheel input also arrives here, as a synthetic key whose name was produced by
                // ConvertWheelEventToVertical.
                string keyName = key.KeyPressedNameInVerticalDirection();

                if (keyName == "Up" || keyName == "Down")
                {
                    // With the default preset "C_BasicSliderV_01" this check passes, so pressing
                    // Down leads to UpdateCurrentValue("Down").
                    if (presetName.Contains("SliderV"))
                    {
                        return UpdateCurrentValue(keyName);
                    }
                }
            }
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool SetColorByPropertyInternal(string property, Color color)
        {
            // The six internal colour names are handled here and return true; any other name is
            // passed to the base, and false is returned only when the base also declines it.
            switch (property)
            {
                case "TitleMinusTextColorInternal":
                    TitleMinusTextColorInternal = color;
                    return true;

                case "TitlePlusTextColorInternal":
                    TitlePlusTextColorInternal = color;
                    return true;

                case "IndicatorMinusOverlayColorInternal":
                    IndicatorMinusOverlayColorInternal = color;
                    return true;

                case "IndicatorPlusOverlayColorInternal":
                    IndicatorPlusOverlayColorInternal = color;
                    return true;

                case "CurrentBarColorInternal":
                    CurrentBarColorInternal = color;
                    return true;

                case "TrackBarColorInternal":
                    TrackBarColorInternal = color;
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
        /// Repeated calls return at once because of the disposed check. Only an explicit dispose
        /// unhooks the indicator, slider and wheel handlers attached by InitializeComponent and
        /// Initialize, and disposes the utility; base.Dispose runs in both cases, and the preset
        /// reference is dropped last, after which most members, which dereference sliderPreset
        /// unchecked, can no longer be used.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                if (sliderPreset.IndicatorFront != null)
                {
                    sliderPreset.IndicatorFront.Execute -= OnIndicatorFrontExecute;
                }

                if (sliderPreset.IndicatorBack != null)
                {
                    sliderPreset.IndicatorBack.Execute -= OnIndicatorBackExecute;
                }

                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.ValueChangedEvent -= OnSliderValueChangedEvent;
                    sliderPreset.Slider.PressEvent -= OnSliderPressEvent;
                }

                WheelEvent -= OnWheelEvent;

                sliderUtility?.Dispose();
                sliderUtility = null;
            }

            base.Dispose(type);

            sliderPreset = null;
        }
        #endregion

        #region Internal Method
        /// <summary>
        /// Accepts only a SliderPresetBase; any other preset, including null, throws
        /// ArgumentNullException with the preset in the message. One preset is bound per instance:
        /// if sliderPreset is already set, the method returns without rewiring. For the first
        /// preset, it subscribes to each indicator's Execute event and enables its "Hover" input,
        /// then hooks the slider's ValueChangedEvent and PressEvent, skipping any missing part.
        /// Dispose removes exactly these subscriptions.
        /// </summary>
        internal override void InitializeComponent(PresetBase preset)
        {
            if (!(preset is SliderPresetBase sliderPreset))
            {
                throw new ArgumentNullException($"preset was wrong : {preset}");
            }

            if (this.sliderPreset != null)
            {
                return;
            }

            this.sliderPreset = sliderPreset;

            if (sliderPreset.IndicatorFront != null)
            {
                sliderPreset.IndicatorFront.Execute += OnIndicatorFrontExecute;
                sliderPreset.IndicatorFront.InputEnabler["Hover"] = true;
            }

            if (sliderPreset.IndicatorBack != null)
            {
                sliderPreset.IndicatorBack.Execute += OnIndicatorBackExecute;
                sliderPreset.IndicatorBack.InputEnabler["Hover"] = true;
            }

            if (sliderPreset.Slider != null)
            {
                sliderPreset.Slider.ValueChangedEvent += OnSliderValueChangedEvent;
                sliderPreset.Slider.PressEvent += OnSliderPressEvent;
            }
        }

        /// <summary>
        /// Recomputes the tooltip position for the new UI direction before the base handles the
        /// change.
        /// </summary>
        internal override void UIDirectionChanged(object sender, FluxView.DirectionChangedEventArgs e)
        {
            sliderUtility?.UpdateTooltipPositionType();
            base.UIDirectionChanged(sender, e);
        }
        #endregion
        
        #region Obsolete Color Chip Property
        /// <summary>
        /// Maps to the "TextColor" theme entry of the back (top) title; the getter returns an empty
        /// string and the setter does nothing when that title is missing.
        /// </summary>
        [Obsolete("TitleTopThemeTextColorChip is deprecated. Please use ThemeColor[BasicSliderCommon.TitlePlusTextThemeColor].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TitleTopThemeTextColorChip
        {
            get => sliderPreset.TitleBack != null ? sliderPreset.TitleBack.ThemeColor["TextColor"].ColorChip : string.Empty;
            set
            {
                if (sliderPreset.TitleBack != null)
                {
                    sliderPreset.TitleBack.ThemeColor["TextColor"].ColorChip = value;
                }
            }
        }

        /// <summary>
        /// Maps to the "TextColor" theme entry of the front (bottom) title, with the same fallback
        /// when it is missing.
        /// </summary>
        [Obsolete("TitleBottomThemeTextColorChip is deprecated. Please use ThemeColor[BasicSliderCommon.TitleMinusTextThemeColor].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TitleBottomThemeTextColorChip
        {
            get => sliderPreset.TitleFront != null ? sliderPreset.TitleFront.ThemeColor["TextColor"].ColorChip : string.Empty;
            set
            {
                if (sliderPreset.TitleFront != null)
                {
                    sliderPreset.TitleFront.ThemeColor["TextColor"].ColorChip = value;
                }
            }
        }

        /// <summary>
        /// Up maps to the back indicator's "OverlayColor" theme entry, the indicator whose Execute
        /// increases the value.
        /// </summary>
        [Obsolete("IndicatorUpThemeOverlayColorChip is deprecated. Please use ThemeColor[BasicSliderCommon.IndicatorPlusOverlayThemeColor].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string IndicatorUpThemeOverlayColorChip
        {
            get => sliderPreset.IndicatorBack != null ? sliderPreset.IndicatorBack.ThemeColor["OverlayColor"].ColorChip : string.Empty;
            set
            {
                if (sliderPreset.IndicatorBack != null)
                {
                    sliderPreset.IndicatorBack.ThemeColor["OverlayColor"].ColorChip = value;
                }
            }
        }

        /// <summary>
        /// Down maps to the front indicator's "OverlayColor" theme entry, the indicator whose
        /// Execute decreases the value.
        /// </summary>
        [Obsolete("IndicatorDownThemeOverlayColorChip is deprecated. Please use ThemeColor[BasicSliderCommon.IndicatorMinusOverlayThemeColor].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string IndicatorDownThemeOverlayColorChip
        {
            get => sliderPreset.IndicatorFront != null ? sliderPreset.IndicatorFront.ThemeColor["OverlayColor"].ColorChip : string.Empty;
            set
            {
                if (sliderPreset.IndicatorFront != null)
                {
                    sliderPreset.IndicatorFront.ThemeColor["OverlayColor"].ColorChip = value;
                }
            }
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Hooks the wheel handler and builds the utility from the sliderPreset field as it stands
        /// when the constructor body runs, so the preset must already be assigned by then; Dispose
        /// undoes both steps.
        /// </summary>
        private void Initialize()
        {
            WheelEvent += OnWheelEvent;
            sliderUtility = new SliderUtility(sliderPreset, this);
        }

        /// <summary>
        /// When the wheel cannot be converted to a vertical name, the event is left unhandled.
        /// Otherwise the flag is raised before calling OnKey, so the CurrentValue write inside
        /// UpdateCurrentValue, and any slider change event it causes, is reported as wheel-driven.
        /// </summary>
        private bool OnWheelEvent(object source, View.WheelEventArgs e)
        {
            string name = GestureDetector.Instance.ConvertWheelEventToVertical(e);
            if (name == null)
            {
                return false;
            }

            isWheelEvent = true;
            // The key is marked Down so it passes OnKey's state check like a real key press.
            Key key = new Key { KeyPressedName = name, State = Key.StateType.Down, };
            return OnKey(key);
        }

        private void OnSliderPressEvent(object sender, EventArgs e)
        {
            // Press handling is delegated to the utility and is skipped after Dispose.
            sliderUtility?.OnSliderPressEvent();
        }

        private void OnSliderValueChangedEvent(object sender, Slider.ValueChangedArgs e)
        {
            // Only touch-driven changes take focus for this component; key, indicator and wheel
            // changes leave focus as it is.
            if (!Focused && e.IsTouchEvent)
            {
                FocusManager.Instance.SetCurrentFocusView(this);
            }

            ValueChangedArgs args = new ValueChangedArgs()
            {
                CurrentValue = e.CurrentValue,
                IsTouchEvent = e.IsTouchEvent,
                IsWheelEvent = isWheelEvent,
                DragAndDropMode = e.DragAndDropMode
            };
            // Invoked through a null-conditional call, so changes with no subscribers are ignored;
            // subscribers run synchronously inside the slider's own change notification.
            valueChangedHandler?.Invoke(this, args);
        }

        /// <summary>
        /// A copy of CurrentValue goes to ReduceCurrentValue, bounded by MinValue and stepped by
        /// Step, and the result is written back through the bindable CurrentValue, so both the
        /// binding and the slider update; without a utility, the unchanged value is written back.
        /// </summary>
        private void OnIndicatorFrontExecute(object sender, ExecuteEventArgs e)
        {
            int value = CurrentValue;
            sliderUtility?.ReduceCurrentValue(ref value, MinValue, Step);
            CurrentValue = value;
        }

        /// <summary>
        /// Mirrors the front handler for the back indicator: IncreaseCurrentValue is bounded by
        /// MaxValue and stepped by Step.
        /// </summary>
        private void OnIndicatorBackExecute(object sender, ExecuteEventArgs e)
        {
            int value = CurrentValue;
            sliderUtility?.IncreaseCurrentValue(ref value, MaxValue, Step);
            CurrentValue = value;
        }

        /// <summary>
        /// Returns the utility's result for the chosen direction, or false when no utility exists
        /// or the key name is neither Up nor Down; whenever the utility exists, CurrentValue is
        /// written back, even if unchanged, which also clears the wheel flag.
        /// </summary>
        private bool UpdateCurrentValue(string keyName)
        {
            bool ret = false;

            if (sliderUtility != null)
            {
                int value = CurrentValue;
                if (keyName == "Down")
                {
                    ret = sliderUtility.ReduceCurrentValue(ref value, MinValue, Step);
                }
                else if (keyName == "Up")
                {
                    ret = sliderUtility.IncreaseCurrentValue(ref value, MaxValue, Step);
                }
                CurrentValue = value;
            }

            return ret;
        }
        #endregion
    }
}
