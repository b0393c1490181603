using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The BasicSliderH provide a preset of slider which has horizontal layout, value change arrows and titles in both side.<br />
    /// The users can use a preset style programmatically by defining BasicSliderH instance
    /// with preset name parameter in the constructor method or markup with preset name by setting the Preset property.<br />
    /// If the users have designed style of their own BasicSliderH control by editing the source code,
    /// then the users should set its PresetName property with updated preset name string.
    /// </summary>
    /// <since_tizen> 10 </since_tizen>
    public class BasicSliderH : Component
    {
        /// <summary>
        /// The bindable property of the MinValue property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty MinValueProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(MinValue), typeof(int), typeof(BasicSliderH), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            // The value is pushed straight into the preset's slider. No range check is made
            // against MaxValue at this point.
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateMinValue = (int)newValue;
        },
        defaultValueCreator: (bindable) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            return basicSliderH.privateMinValue;
        });

        /// <summary>
        /// The bindable property of the MaxValue property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty MaxValueProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(MaxValue), typeof(int), typeof(BasicSliderH), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateMaxValue = (int)newValue;
        },
        defaultValueCreator: (bindable) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            return basicSliderH.privateMaxValue;
        });

        /// <summary>
        /// The bindable property of the CurrentValue property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty CurrentValueProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(CurrentValue), typeof(int), typeof(BasicSliderH), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            // This goes through privateCurrentValue, which also resets the wheel flag.
            basicSliderH.privateCurrentValue = (int)newValue;
        },
        defaultValueCreator: (bindable) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            return basicSliderH.privateCurrentValue;
        });

        /// <summary>
        /// The bindable property of the Step property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty StepProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(Step), typeof(int), typeof(BasicSliderH), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateStep = (int)newValue;
        },
        defaultValueCreator: (bindable) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            return basicSliderH.privateStep;
        });

        /// <summary>
        /// The bindable property of the TooltipLabel property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty TooltipLabelProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(TooltipLabel), typeof(string), typeof(BasicSliderH), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateTooltipLabel = (string)newValue;
        });

        /// <summary>
        /// The bindable property of the TrackPreset property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty TrackPresetProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(TrackPreset), typeof(string), typeof(BasicSliderH), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateTrackPreset = (string)newValue;
        },
        defaultValueCreator: (bindable) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            return basicSliderH.privateTrackPreset;
        });

        /// <summary>
        /// The bindable property of the IndicatorPreset property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty IndicatorPresetProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(IndicatorPreset), typeof(string), typeof(BasicSliderH), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateIndicatorPreset = (string)newValue;
        },
        defaultValueCreator: (bindable) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            return basicSliderH.privateIndicatorPreset;
        });

        /// <summary>
        /// The bindable property of the TitleLeft property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty TitleLeftProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(TitleLeft), typeof(string), typeof(BasicSliderH), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateTitleLeft = (string)newValue;
        });

        /// <summary>
        /// The bindable property of the TitleLeftWidth property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty TitleLeftWidthProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(TitleLeftWidth), typeof(int), typeof(BasicSliderH), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateTitleLeftWidth = (int)newValue;
        },
        defaultValueCreator: (bindable) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            return basicSliderH.privateTitleLeftWidth;
        });

        /// <summary>
        /// The bindable property of the TitleRight property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty TitleRightProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(TitleRight), typeof(string), typeof(BasicSliderH), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateTitleRight = (string)newValue;
        });

        /// <summary>
        /// The bindable property of the TitleRightWidth property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty TitleRightWidthProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(TitleRightWidth), typeof(int), typeof(BasicSliderH), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateTitleRightWidth = (int)newValue;
        },
        defaultValueCreator: (bindable) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            return basicSliderH.privateTitleRightWidth;
        });

        /// <summary>
        /// The bindable property of the TooltipPositionType property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty TooltipPositionTypeProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(TooltipPositionType), typeof(SliderPresetBase.TooltipPositionTypes), typeof(BasicSliderH), default(SliderPresetBase.TooltipPositionTypes), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateTooltipPositionType = (SliderPresetBase.TooltipPositionTypes)newValue;
        },
        defaultValueCreator: (bindable) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            return basicSliderH.privateTooltipPositionType;
        });

        /// <summary>
        /// The bindable property of the TitleFrontVisibility property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty TitleFrontVisibilityProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(TitleFrontVisibility), typeof(bool), typeof(BasicSliderH), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateTitleFrontVisibility = (bool)newValue;
        });

        /// <summary>
        /// The bindable property of the TitleBackVisibility property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty TitleBackVisibilityProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(TitleBackVisibility), typeof(bool), typeof(BasicSliderH), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateTitleBackVisibility = (bool)newValue;
        });

        /// <summary>
        /// The bindable property of the TitleFrontPropertyMap property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty TitleFrontPropertyMapProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(TitleFrontPropertyMap), typeof(Dictionary<string, object>), typeof(BasicSliderH), default(Dictionary<string, object>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateTitleFrontPropertyMap = (Dictionary<string, object>)newValue;
        });

        /// <summary>
        /// The bindable property of the TitleBackPropertyMap property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty TitleBackPropertyMapProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(TitleBackPropertyMap), typeof(Dictionary<string, object>), typeof(BasicSliderH), default(Dictionary<string, object>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateTitleBackPropertyMap = (Dictionary<string, object>)newValue;
        });

        /// <summary>
        /// The bindable property of the RootLayoutItemGap property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty RootLayoutItemGapProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(RootLayoutItemGap), typeof(int), typeof(BasicSliderH), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateRootLayoutItemGap = (int)newValue;
        });

        /// <summary>
        /// The bindable property of the RootLayoutAlignment property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty RootLayoutAlignmentProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(RootLayoutAlignment), typeof(Aligns), typeof(BasicSliderH), default(Aligns), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateRootLayoutAlignment = (Aligns)newValue;
        });

        /// <summary>
        /// The bindable property of the RootLayoutPadding property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty RootLayoutPaddingProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(RootLayoutPadding), typeof(Padding), typeof(BasicSliderH), default(Padding), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateRootLayoutPadding = (Padding)newValue;
        });

        /// <summary>
        /// The bindable property of the TooltipGap property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty TooltipGapProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(TooltipGap), typeof(int), typeof(BasicSliderH), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateTooltipGap = (int)newValue;
        });

        /// <summary>
        /// The bindable property of the PlusIndicatorPropertyMap property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty PlusIndicatorPropertyMapProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(PlusIndicatorPropertyMap), typeof(Dictionary<string, object>), typeof(BasicSliderH), default(Dictionary<string, object>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privatePlusIndicatorPropertyMap = (Dictionary<string, object>)newValue;
        });

        /// <summary>
        /// The bindable property of the MinusIndicatorPropertyMap property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty MinusIndicatorPropertyMapProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(MinusIndicatorPropertyMap), typeof(Dictionary<string, object>), typeof(BasicSliderH), default(Dictionary<string, object>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateMinusIndicatorPropertyMap = (Dictionary<string, object>)newValue;
        });

        /// <summary>
        /// The bindable property of the PlusIndicatorVisibility property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty PlusIndicatorVisibilityProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(PlusIndicatorVisibility), typeof(bool), typeof(BasicSliderH), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privatePlusIndicatorVisibility = (bool)newValue;
        });

        /// <summary>
        /// The bindable property of the MinusIndicatorVisibility property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty MinusIndicatorVisibilityProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(MinusIndicatorVisibility), typeof(bool), typeof(BasicSliderH), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateMinusIndicatorVisibility = (bool)newValue;
        });

        /// <summary>
        /// The bindable property of the TooltipPropertyMap property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty TooltipPropertyMapProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(TooltipPropertyMap), typeof(Dictionary<string, object>), typeof(BasicSliderH), default(Dictionary<string, object>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateTooltipPropertyMap = (Dictionary<string, object>)newValue;
        });

        /// <summary>
        /// The bindable property of the MinusIndicatorResourceURL property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty MinusIndicatorResourceURLProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(MinusIndicatorResourceURL), typeof(string), typeof(BasicSliderH), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privateMinusIndicatorResourceURL = (string)newValue;
        },
        defaultValueCreator: (bindable) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            return basicSliderH.privateMinusIndicatorResourceURL;
        });

        /// <summary>
        /// The bindable property of the PlusIndicatorResourceURL property.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property is incomplete, so do not use it. <br />
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly Tizen.NUI.Binding.BindableProperty PlusIndicatorResourceURLProperty = Tizen.NUI.Binding.BindableProperty.Create(nameof(PlusIndicatorResourceURL), typeof(string), typeof(BasicSliderH), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            basicSliderH.privatePlusIndicatorResourceURL = (string)newValue;
        },
        defaultValueCreator: (bindable) =>
        {
            var basicSliderH = (BasicSliderH)bindable;
            return basicSliderH.privatePlusIndicatorResourceURL;
        });

        internal SliderPresetBase sliderPreset = null;

        /// <summary>
        /// All subscribers are kept in this single delegate through the custom add and remove
        /// accessors.
        /// </summary>
        private EventHandler<ValueChangedArgs> valueChangedHandler = null;
        private SliderUtility sliderUtility = null;
        /// <summary>
        /// This flag is true only between a wheel event and the next CurrentValue write.
        /// </summary>
        private bool isWheelEvent = false;

        /// <summary>
        /// Called when the value of a slider is changed.<br />
        /// ValueChangedEvent is called when the CurrentValue attribute of the component is changed by user operation.<br />
        /// To handle notifications for changes in the Step, MaxValue and MinValue attributes, implement PropertyChanged.<br />
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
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

        /// <summary>
        /// BasicSliderH constructor.
        /// </summary>
        /// <param name="preset">preset name should be used or not</param>
        /// <since_tizen> 10 </since_tizen>
        public BasicSliderH(string preset = "C_BasicSliderH_01") : base(preset)
        {
            Initialize();
        }

        /// <summary>
        /// A required method when component size is changed by the layout system 
        /// and all child views are laid out.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public override void UpdateLayout()
        {
            // Only the CBasicSliderH02 preset sizes its root layout from this component's width
            // and takes its height back from it. Other presets use the base layout.
            CBasicSliderH02 rootLayout = sliderPreset as CBasicSliderH02;

            if (rootLayout != null)
            {
                rootLayout.RootLayout.SizeWidth = SizeWidth;
                rootLayout.RootLayout.UpdateLayout();
                // The height is read after the root layout's UpdateLayout, so it reflects the
                // children that were just laid out.
                SizeHeight = rootLayout.RootLayout.SizeHeight;
            }
            else
            {
                base.UpdateLayout();
            }

            // The tooltip is laid out last so that it can place itself against the final slider
            // geometry.
            if (sliderPreset.Slider.Tooltip != null)
            {
                sliderPreset.Slider.Tooltip.UpdateLayout();
            }
        }

        /// <summary>
        /// A required method when component is gained focus.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public override void OnFocusGained()
        {
            sliderUtility?.OnFocusGained();
        }

        /// <summary>
        /// A required method when component is lost focus.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public override void OnFocusLost()
        {
            sliderUtility?.OnFocusLost();
        }

        /// <summary>
        /// A required method when key event in key-input is occurred.
        /// </summary>
        /// <param name="key">key event in key-input</param>
        /// <returns>false when the current focus is disabled</returns>
        /// <since_tizen> 10 </since_tizen>
        public override bool OnKey(Tizen.NUI.Key key)
        {
            // A disabled slider consumes no keys; returning false lets the input go elsewhere.
            if (Disabled == true)
            {
                return false;
            }

            if (key.State == Tizen.NUI.Key.StateType.Down)
            {
                if (key.KeyPressedName == "Left" || key.KeyPressedName == "Right")
                {
                    // Left and Right only move the value when the preset name contains "SliderH";
                    // otherwise the key is not consumed and focus navigation can handle it.
                    if (presetName.Contains("SliderH"))
                    {
                        return UpdateCurrentValue(key.KeyPressedName);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Sets color by color property.
        /// </summary>
        /// <returns>Whether color settings are applied</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool SetColorByPropertyInternal(string property, Tizen.NUI.Color color)
        {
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
                case "HandleOverlayColorInternal":
                    HandleOverlayColorInternal = color;
                    return true;
                default:
                    // Names not handled here fall through to the base class; false means no color
                    // was applied.
                    if (base.SetColorByPropertyInternal(property, color))
                    {
                        return true;
                    }
                    return false;
            }
        }

        /// <summary>
        /// Dispose the BasicSliderH resources.
        /// </summary>
        /// <param name="type">DisposeTypes</param>
        /// <since_tizen> 10 </since_tizen>
        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            // Dispose may be called more than once; after the first call it returns at once.
            if (disposed)
            {
                return;
            }
            // Handlers are only detached on explicit disposal. They mirror the subscriptions made
            // in InitializeComponent and the Created handlers.
            if (type == Tizen.NUI.DisposeTypes.Explicit)
            {
                sliderPreset.IndicatorFrontCreatedEvent -= OnIndicatorFrontCreated;
                sliderPreset.IndicatorBackCreatedEvent -= OnIndicatorBackCreated;

                if (sliderPreset.IndicatorFrontObj != null)
                {
                    sliderPreset.IndicatorFront.Execute -= OnIndicatorFrontExecute;
                }

                if (sliderPreset.IndicatorBackObj != null)
                {
                    sliderPreset.IndicatorBack.Execute -= OnIndicatorBackExecute;
                }

                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.ValueChangedEvent -= OnSliderValueChangedEvent;
                    sliderPreset.Slider.PressEvent -= OnSliderPressEvent;
                }

                WheelEvent -= OnWheelEvent;
                // sliderUtility is disposed and cleared, so the null-conditional calls below do
                // nothing from here on.
                sliderUtility?.Dispose();
                sliderUtility = null;
            }
            base.Dispose(type);

            // The preset reference is dropped after base disposal on every path. Any member that
            // reads sliderPreset afterwards throws a NullReferenceException.
            sliderPreset = null;
        }

        /// <summary>
        /// Gets/Sets the value of MinValue.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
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
        /// Gets/Sets the value of MaxValue.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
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
        /// Gets/Sets the value of CurrentValue.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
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
        /// Gets/Sets a value of Step.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public int Step
        {
            get
            {
                return (int)GetValue(StepProperty);
            }
            set
            {
                SetValue(StepProperty, value);
            }
        }

        /// <summary>
        /// Sets the value of TooltipLabel.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public string TooltipLabel
        {
            set
            {
                SetValue(TooltipLabelProperty, value);
            }
        }

        /// <summary>
        /// Gets the tooltip for a slider.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public Tooltip Tooltip
        {
            get
            {
                return sliderPreset.Slider?.Tooltip;
            }
        }

        /// <summary>
        /// Gets/Sets the UnitSize of Handle.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public UnitSize HandleUnitSize
        {
            get
            {
                return sliderPreset.Slider?.handle.UnitSize;
            }
            set
            {
                if (sliderPreset.Slider != null)
                    sliderPreset.Slider.handle.UnitSize = value;
            }
        }

        /// <summary>
        /// Gets/Sets the track preset name of a slider.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public string TrackPreset
        {
            get
            {
                return GetValue(TrackPresetProperty) as string;
            }
            set
            {
                SetValue(TrackPresetProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the indicator preset name of a slider.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public string IndicatorPreset
        {
            get
            {
                return GetValue(IndicatorPresetProperty) as string;
            }
            set
            {
                SetValue(IndicatorPresetProperty, value);
            }
        }

        /// <summary>
        /// Sets the left title of a slider.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public string TitleLeft
        {
            set
            {
                SetValue(TitleLeftProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the left TextBox width of TitleLeft.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public int TitleLeftWidth
        {
            get
            {
                return (int)GetValue(TitleLeftWidthProperty);
            }
            set
            {
                SetValue(TitleLeftWidthProperty, value);
            }
        }

        /// <summary>
        /// Sets The right title of a slider. 
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public string TitleRight
        {
            set
            {
                SetValue(TitleRightProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the right TextBox width of TitleRight.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public int TitleRightWidth
        {
            get
            {
                return (int)GetValue(TitleRightWidthProperty);
            }
            set
            {
                SetValue(TitleRightWidthProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the tooltip position type of a slider
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public SliderPresetBase.TooltipPositionTypes TooltipPositionType
        {
            get
            {
                return (SliderPresetBase.TooltipPositionTypes)GetValue(TooltipPositionTypeProperty);
            }
            set
            {
                SetValue(TooltipPositionTypeProperty, value);
            }
        }

        /// <summary>
        /// Sets the visibility of left title. 
        /// true - visible, false - invisible
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public bool TitleFrontVisibility
        {
            set
            {
                SetValue(TitleFrontVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Sets the visibility of right title. 
        /// true - visible, false - invisible
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public bool TitleBackVisibility
        {
            set
            {
                SetValue(TitleBackVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the overlay image URL of an indicator front.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public string MinusIndicatorResourceURL
        {
            get
            {
                return GetValue(MinusIndicatorResourceURLProperty) as string;
            }
            set
            {
                SetValue(MinusIndicatorResourceURLProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the overlay image URL of an indicator back.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public string PlusIndicatorResourceURL
        {
            get
            {
                return GetValue(PlusIndicatorResourceURLProperty) as string;
            }
            set
            {
                SetValue(PlusIndicatorResourceURLProperty, value);
            }
        }

        /// <summary>
        /// Sets the name and Value of left title.<br />
        /// Ex) Dictionary<string, object><br />
        /// ["Transform"] = titleLeftTransform (built from a PropertyMap as shown in the Transform example in the PropertyMap Usage Guide)<br />
        /// ["Text"] = "Title"<br />
        /// ["PixelSize"] = 24.0f<br />
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public Dictionary<string, object> TitleFrontPropertyMap
        {
            set
            {
                SetValue(TitleFrontPropertyMapProperty, value);
            }
        }

        /// <summary>
        /// Sets the name and Value of right title.<br />
        /// Ex) Dictionary<string, object><br />
        /// ["Transform"] = titleRightTransform (built from a PropertyMap as shown in the Transform example in the PropertyMap Usage Guide)<br />
        /// ["Text"] = "Title"<br />
        /// ["PixelSize"] = 38.0f<br />
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public Dictionary<string, object> TitleBackPropertyMap
        {
            set
            {
                SetValue(TitleBackPropertyMapProperty, value);
            }
        }

        /// <summary>
        /// Sets the name and Value of right indicator.<br />
        /// Ex)&nbsp;Dictionary&lt;string, object&gt;<br />
        /// ["Transform"] = indicatorRightTransform (built from a PropertyMap as shown in the Transform example in the PropertyMap Usage Guide)<br />
        /// ["ResourceURL"] = "sample.png"<br />
        /// ["PixelSize"] = new Vector2 (45.0f, 45.0f)<br />
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public Dictionary<string, object> PlusIndicatorPropertyMap
        {
            set
            {
                SetValue(PlusIndicatorPropertyMapProperty, value);
            }
        }

        /// <summary>
        /// Sets the name and Value of left indicator.<br />
        /// Ex)&nbsp;Dictionary&lt;string, object&gt;
        /// ["Transform"] = indicatorLeftTransform (built from a PropertyMap as shown in the Transform example in the PropertyMap Usage Guide)
        /// ["ResourceURL"] = "sample.png"
        /// ["PixelSize"] = new Vector2 (45.0f, 45.0f)
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public Dictionary<string, object> MinusIndicatorPropertyMap
        {
            set
            {
                SetValue(MinusIndicatorPropertyMapProperty, value);
            }
        }

        /// <summary>
        /// Sets the visibility of right indicator.<br />
        /// true - visible, false - invisible
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public bool PlusIndicatorVisibility
        {
            set
            {
                SetValue(PlusIndicatorVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Sets the visibility of left indicator.<br />
        /// true - visible, false - invisible
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public bool MinusIndicatorVisibility
        {
            set
            {
                SetValue(MinusIndicatorVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Sets the item gap of root layout.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public int RootLayoutItemGap
        {
            set
            {
                SetValue(RootLayoutItemGapProperty, value);
            }
        }

        /// <summary>
        /// Sets the align of root layout.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public Aligns RootLayoutAlignment
        {
            set
            {
                SetValue(RootLayoutAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Sets the padding of root layout.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public Padding RootLayoutPadding
        {
            set
            {
                SetValue(RootLayoutPaddingProperty, value);
            }
        }

        /// <summary>
        /// Sets the tooltip gap between slider handle and tooltip.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public int TooltipGap
        {
            set
            {
                SetValue(TooltipGapProperty, value);
            }
        }

        /// <summary>
        /// Sets the tooltip property map.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public Dictionary<string, object> TooltipPropertyMap
        {
            set
            {
                SetValue(TooltipPropertyMapProperty, value);
            }
        }

        /// <summary>
        /// These private properties are the backing targets of the bindable properties: the
        /// bindable propertyChanged callbacks write to them, and defaultValueCreator reads from
        /// them. Values live in the preset's Slider, not in fields.
        /// </summary>
        private int privateMinValue
        {
            get
            {
                // With no Slider the range reads as 0 and writes are dropped.
                return sliderPreset.Slider != null ? sliderPreset.Slider.MinValue : 0;
            }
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
            get
            {
                return sliderPreset.Slider != null ? sliderPreset.Slider.MaxValue : 0;
            }
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.MaxValue = value;
                }
            }
        }

        private int privateCurrentValue
        {
            get
            {
                return sliderPreset.Slider != null ? sliderPreset.Slider.CurrentValue : 0;
            }
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.CurrentValue = value;
                }
                // Any programmatic write to CurrentValue clears the wheel flag, so only a change
                // that comes from the wheel path (OnWheelEvent sets the flag, then OnKey writes
                // CurrentValue) can report IsWheelEvent as true. The clear happens after the
                // slider is updated, so a ValueChangedEvent raised synchronously during that
                // update still sees the flag set.
                isWheelEvent = false;
            }
        }

        private int privateStep
        {
            get
            {
                // With no Slider, Step reads as 1 rather than 0, so the step arithmetic never sees
                // a zero default from here.
                return sliderPreset.Slider != null ? sliderPreset.Slider.Step : 1;
            }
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
                // The label is set only when both the preset and the slider hold a tooltip.
                if (sliderPreset.Slider != null && this.sliderPreset.Tooltip != null && this.sliderPreset.Slider.Tooltip != null)
                {
                    this.sliderPreset.Slider.Tooltip.Label = value;
                }
            }
        }

        private string privateTrackPreset
        {
            get
            {
                return sliderPreset.Slider?.TrackPreset;
            }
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
            get
            {
                return sliderPreset.Slider?.IndicatorPreset;
            }
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.IndicatorPreset = value;
                }
            }
        }

        private string privateTitleLeft
        {
            set
            {
                sliderUtility?.SetTitleFront(value);
            }
        }

        private string privateTitleRight
        {
            set
            {
                sliderUtility?.SetTitleBack(value);
            }
        }
        private int privateTitleLeftWidth
        {
            get
            {
                if (sliderPreset.TitleFrontObj != null)
                {
                    return sliderPreset.TitleFront.UnitSizeWidth;
                }
                else
                {
                    // The getter throws when the preset has no left title box, while the setter
                    // silently ignores the same case.
                    throw new InvalidOperationException("BasicSliderH doesn't support TitleLeft TextBox.");
                }
            }
            set
            {
                if (sliderPreset.TitleFront != null)
                {
                    sliderPreset.TitleFront.UnitSizeWidth = value;
                }
            }
        }
        private int privateTitleRightWidth
        {
            get
            {
                if (sliderPreset.TitleBackObj != null)
                {
                    return sliderPreset.TitleBack.UnitSizeWidth;
                }
                else
                {
                    // The getter throws when the preset has no right title box, while the setter
                    // silently ignores the same case.
                    throw new InvalidOperationException("BasicSliderH doesn't support TitleRight TextBox.");
                }
            }
            set
            {
                if (sliderPreset.TitleBack != null)
                {
                    sliderPreset.TitleBack.UnitSizeWidth = value;
                }
            }
        }

        private SliderPresetBase.TooltipPositionTypes privateTooltipPositionType
        {
            get
            {
                return sliderPreset.tooltipPositionType;
            }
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
                // A title's visibility changes the row's content, so the layout is recomputed at
                // once.
                UpdateLayout();
            }
        }

        private bool privateTitleBackVisibility
        {
            set
            {
                sliderUtility?.SetTitleBackVisibility(value);
                UpdateLayout();
            }
        }

        private string privateMinusIndicatorResourceURL
        {
            get
            {
                if (sliderPreset.IndicatorFrontObj != null)
                {
                    return sliderPreset.IndicatorFrontObj.FolderPath;
                }
                else
                {
                    // The getter throws until the minus arrow exists; the setter does nothing in
                    // that case.
                    throw new InvalidOperationException("You set first MinusIndicatorResourceURL");
                }
            }
            set
            {
                if (sliderPreset.IndicatorFront != null)
                {
                    sliderPreset.IndicatorFront.FolderPath = value;
                }
            }
        }

        private string privatePlusIndicatorResourceURL
        {
            get
            {
                if (sliderPreset.IndicatorBackObj != null)
                {
                    return sliderPreset.IndicatorBackObj.FolderPath;
                }
                else
                {
                    // The getter throws until the plus arrow exists; the setter does nothing in
                    // that case.
                    throw new InvalidOperationException("You set first PlusIndicatorResourceURL");
                }
            }
            set
            {
                if (sliderPreset.IndicatorBack != null)
                {
                    sliderPreset.IndicatorBack.FolderPath = value;
                }
            }
        }

        private Dictionary<string, object> privateTitleFrontPropertyMap
        {
            set
            {
                sliderUtility?.SetTitleFrontPropertyMap(value);
            }
        }

        private Dictionary<string, object> privateTitleBackPropertyMap
        {
            set
            {
                sliderUtility?.SetTitleBackPropertyMap(value);
            }
        }

        private Dictionary<string, object> privatePlusIndicatorPropertyMap
        {
            set
            {
                sliderUtility?.SetPlusIndicatorPropertyMap(value);
            }
        }

        private Dictionary<string, object> privateMinusIndicatorPropertyMap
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

        private Dictionary<string, object> privateTooltipPropertyMap
        {
            set
            {
                sliderUtility?.SetTooltipPropertyMap(value);
            }
        }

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

        private int privateTooltipGap
        {
            set
            {
                if (sliderPreset.tooltip != null)
                {
                    // The gap becomes a vertical offset from the handle: positive below it and
                    // negative above it. For example, a gap of 10 gives a UnitPositionY of 10 for
                    // Bottom and -10 for Top. Any other position type leaves the offset unchanged.
                    if (TooltipPositionType == SliderPresetBase.TooltipPositionTypes.Bottom)
                    {
                        sliderPreset.tooltip.UnitPositionY = value;
                    }
                    else if (TooltipPositionType == SliderPresetBase.TooltipPositionTypes.Top)
                    {
                        sliderPreset.tooltip.UnitPositionY = -value;
                    }
                }
            }
        }

        /// <summary>
        /// Plus maps to the Back parts and Minus to the Front parts, for both the titles and the
        /// arrows.
        /// </summary>
        internal Tizen.NUI.Color TitlePlusTextColorInternal
        {
            get
            {
                return sliderPreset.TitleBackObj?.TextColor;
            }
            set
            {
                if (sliderPreset.TitleBack != null)
                {
                    sliderPreset.TitleBack.TextColor = value;
                }
            }
        }

        internal Tizen.NUI.Color TitleMinusTextColorInternal
        {
            get
            {
                return sliderPreset.TitleFrontObj?.TextColor;
            }
            set
            {
                if (sliderPreset.TitleFront != null)
                {
                    sliderPreset.TitleFront.TextColor = value;
                }
            }
        }

        internal Tizen.NUI.Color IndicatorPlusOverlayColorInternal
        {
            get
            {
                return sliderPreset.IndicatorBackObj?.OverlayColor;
            }
            set
            {
                if (sliderPreset.IndicatorBack != null)
                {
                    sliderPreset.IndicatorBack.OverlayColor = value;
                }
            }
        }

        internal Tizen.NUI.Color IndicatorMinusOverlayColorInternal
        {
            get
            {
                return sliderPreset.IndicatorFrontObj?.OverlayColor;
            }
            set
            {
                if (sliderPreset.IndicatorFront != null)
                {
                    sliderPreset.IndicatorFront.OverlayColor = value;
                }
            }
        }

        internal Tizen.NUI.Color HandleOverlayColorInternal
        {
            get
            {
                return sliderPreset.Slider?.handle?.OverlayColor;
            }
            set
            {
                if (sliderPreset.Slider != null && sliderPreset.Slider.handle != null)
                {
                    sliderPreset.Slider.handle.OverlayColor = value;
                }
            }
        }

        internal Tizen.NUI.Color CurrentBarColorInternal
        {
            get
            {
                return sliderPreset.Slider?.indicator.BarColor;
            }
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.indicator.BarColor = value;
                }
            }
        }

        internal Tizen.NUI.Color TrackBarColorInternal
        {
            get
            {
                return sliderPreset.Slider?.track.BarColor;
            }
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.track.BarColor = value;
                }
            }
        }

        /// <summary>
        /// Wiring happens only once. A second preset is ignored once the first has been stored, and
        /// a preset that is not a slider preset throws.
        /// </summary>
        internal override void InitializeComponent(PresetBase preset)
        {
            SliderPresetBase sliderPreset = preset as SliderPresetBase;

            if (sliderPreset == null)
            {
                throw new ArgumentNullException($"preset was wrong : {preset}");
            }

            if (this.sliderPreset != null)
            {
                return;
            }

            this.sliderPreset = sliderPreset;

            if (sliderPreset.IndicatorFrontObj != null)
            {
                sliderPreset.IndicatorFront.Execute += OnIndicatorFrontExecute;

                sliderPreset.IndicatorFront.InputEnabler["Hover"] = true;
            }

            if (sliderPreset.IndicatorBackObj != null)
            {
                sliderPreset.IndicatorBack.Execute += OnIndicatorBackExecute;

                sliderPreset.IndicatorBack.InputEnabler["Hover"] = true;
            }

            sliderPreset.IndicatorFrontCreatedEvent += OnIndicatorFrontCreated;
            sliderPreset.IndicatorBackCreatedEvent += OnIndicatorBackCreated;

            if (sliderPreset.Slider != null)
            {
                sliderPreset.Slider.ValueChangedEvent += OnSliderValueChangedEvent;
                sliderPreset.Slider.PressEvent += OnSliderPressEvent;
            }
        }

        /// <summary>
        /// The arrow can be created after InitializeComponent runs, so Execute and hover are wired
        /// again when the preset reports the creation.
        /// </summary>
        private void OnIndicatorBackCreated(object sender, EventArgs e)
        {
            TouchableArrow IndicatorBack = sliderPreset.IndicatorBack;
            if (IndicatorBack != null)
            {
                IndicatorBack.Execute += OnIndicatorBackExecute;

                IndicatorBack.InputEnabler["Hover"] = true;
            }
        }

        /// <summary>
        /// This is the minus-side counterpart of OnIndicatorBackCreated; it wires the arrow when it
        /// is created later.
        /// </summary>
        private void OnIndicatorFrontCreated(object sender, EventArgs e)
        {
            TouchableArrow IndicatorFront = sliderPreset.IndicatorFront;
            if (IndicatorFront != null)
            {
                IndicatorFront.Execute += OnIndicatorFrontExecute;

                IndicatorFront.InputEnabler["Hover"] = true;
            }
        }

        /// <summary>
        /// WheelEvent is hooked here and unhooked only in an explicit Dispose.
        /// </summary>
        private void Initialize()
        {
            WheelEvent += OnWheelEvent;
            // sliderPreset is passed as it stands at this point, so SliderUtility gets whatever
            // InitializeComponent has assigned by the time the constructor body runs.
            sliderUtility = new SliderUtility(sliderPreset, this);
        }

        private bool OnWheelEvent(object source, Tizen.NUI.BaseComponents.View.WheelEventArgs e)
        {
            // The wheel is mapped onto the horizontal key names; a null name means the wheel input
            // has no horizontal equivalent, and the event is left unhandled.
            string keyName = GestureDetector.Instance.ConvertWheelEventToHorizontal(e, true);

            if (keyName == null)
            {
                return false;
            }

            // Set before OnKey so that the CurrentValue write it triggers reports the change as
            // wheel input. Setting CurrentValue clears the flag again afterwards.
            isWheelEvent = true;

            Tizen.NUI.Key key = new Tizen.NUI.Key
            {
                KeyPressedName = keyName,
                State = Tizen.NUI.Key.StateType.Down
            };

            // The wheel reuses the key path, so the Disabled check, the preset-name check and the
            // Min/Max/Step limits apply to it just as to remote keys.
            return OnKey(key);
        }

        private void OnSliderPressEvent(object sender, EventArgs e)
        {
            sliderUtility?.OnSliderPressEvent();
        }

        private void OnSliderValueChangedEvent(object sender, Slider.ValueChangedArgs e)
        {
            // A touch on an unfocused slider moves focus here first, so that later remote keys act
            // on this slider.
            if (Focused == false && e.IsTouchEvent == true)
            {
                Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(this);
            }

            ValueChangedArgs eventArgs = new ValueChangedArgs
            {
                CurrentValue = e.CurrentValue,
                IsTouchEvent = e.IsTouchEvent,
                IsWheelEvent = isWheelEvent,
                DragAndDropMode = e.DragAndDropMode,
            };

            // Listeners run after focus has been moved, so a handler that queries focus sees this
            // slider.
            valueChangedHandler?.Invoke(this, eventArgs);

        }

        /// <summary>
        /// The minus arrow lowers the value by Step without going past MinValue. If sliderUtility
        /// is null the value is written back unchanged.
        /// </summary>
        private void OnIndicatorFrontExecute(object sender, ExecuteEventArgs e)
        {
            int currentValue = CurrentValue;
            sliderUtility?.ReduceCurrentValue(ref currentValue, MinValue, Step);
            CurrentValue = currentValue;
        }

        /// <summary>
        /// The plus arrow raises the value by Step without going past MaxValue. If sliderUtility is
        /// null the value is written back unchanged.
        /// </summary>
        private void OnIndicatorBackExecute(object sender, ExecuteEventArgs e)
        {
            int currentValue = CurrentValue;
            sliderUtility?.IncreaseCurrentValue(ref currentValue, MaxValue, Step);
            CurrentValue = currentValue;
        }

        /// <summary>
        /// Returns whether the value moved, which becomes the OnKey result. At a limit the key is
        /// reported as not handled, so it can pass on to focus navigation.
        /// </summary>
        private bool UpdateCurrentValue(string keyName)
        {
            bool isChanged = false;

            if (sliderUtility != null)
            {
                int value = CurrentValue;

                if (keyName == "Left")
                {
                    isChanged = sliderUtility.ReduceCurrentValue(ref value, MinValue, Step);
                }
                else if (keyName == "Right")
                {
                    isChanged = sliderUtility.IncreaseCurrentValue(ref value, MaxValue, Step);
                }

                // Written back even when nothing changed; this also clears the wheel flag.
                CurrentValue = value;
            }

            return isChanged;
        }

        /// <summary>
        /// Sets the theme text color of left title.<br />
        /// Ex) TitleLeftThemeTextColorChip = "new color chip key"<br />
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property had been deprecated since 11. <br />
        /// </remarks>
        [Obsolete("TitleLeftThemeTextColorChip is deprecated. Please use ThemeColor[BasicSliderCommon.TitleMinusTextThemeColor].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TitleLeftThemeTextColorChip
        {
            get
            {
                return sliderPreset.TitleFrontObj?.ThemeColor["TextColor"].ColorChip;
            }
            set
            {
                if (sliderPreset.TitleFront != null)
                {
                    sliderPreset.TitleFront.ThemeColor["TextColor"].ColorChip = value;
                }
            }
        }

        /// <summary>
        /// Sets the text theme color of right title.<br />
        /// Ex) TitleRightThemeTextColorChip = "new color chip key"<br />
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property had been deprecated since 11. <br />
        /// </remarks>
        [Obsolete("TitleRightThemeTextColorChip is deprecated. Please use ThemeColor[BasicSliderCommon.TitlePlusTextThemeColor].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TitleRightThemeTextColorChip
        {
            get
            {
                return sliderPreset.TitleBackObj?.ThemeColor["TextColor"].ColorChip;
            }
            set
            {
                if (sliderPreset.TitleBack != null)
                {
                    sliderPreset.TitleBack.ThemeColor["TextColor"].ColorChip = value;
                }
            }
        }

        /// <summary>
        /// Sets the overlay theme color of left indicator.<br />
        /// Ex) IndicatorLeftThemeOverlayColorChip = "new color chip key"<br />
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property had been deprecated since 11. <br />
        /// </remarks>
        [Obsolete("IndicatorLeftThemeOverlayColorChip is deprecated. Please use ThemeColor[BasicSliderCommon.IndicatorMinusOverlayThemeColor].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string IndicatorLeftThemeOverlayColorChip
        {
            get
            {
                return sliderPreset.IndicatorFrontObj?.ThemeColor["OverlayColor"].ColorChip;
            }
            set
            {
                if (sliderPreset.IndicatorFront != null)
                {
                    sliderPreset.IndicatorFront.ThemeColor["OverlayColor"].ColorChip = value;
                }
            }
        }

        /// <summary>
        /// Sets the overlay theme color of right indicator.<br />
        /// Ex) IndicatorRightThemeOverlayColorChip = "new color chip key"<br />
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        /// <remarks>
        /// <br />
        /// This property had been deprecated since 11. <br />
        /// </remarks>
        [Obsolete("IndicatorRightThemeOverlayColorChip is deprecated. Please use ThemeColor[BasicSliderCommon.IndicatorPlusOverlayThemeColor].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string IndicatorRightThemeOverlayColorChip
        {
            get
            {
                return sliderPreset.IndicatorBackObj?.ThemeColor["OverlayColor"].ColorChip;
            }
            set
            {
                if (sliderPreset.IndicatorBack != null)
                {
                    sliderPreset.IndicatorBack.ThemeColor["OverlayColor"].ColorChip = value;
                }
            }
        }

        /// <summary>
        /// The arguments of ValueChangedEvent.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public class ValueChangedArgs : EventArgs
        {
            /// <summary>
            /// The Current value.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            public int CurrentValue;
            /// <summary>
            /// The Drag and Drop mode.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            public PanGestureState.DragAndDropMode DragAndDropMode;
            /// <summary>
            /// The Touch event flag.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            public bool IsTouchEvent;

            /// <summary>
            /// The Wheel event flag.
            /// </summary>
            /// <since_tizen> 10 </since_tizen>
            public bool IsWheelEvent;
        }
    }
}
