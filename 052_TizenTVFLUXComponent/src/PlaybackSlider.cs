/*
 * Wraps the Slider held by a SliderPresetBase into a playback control with minus and plus
 * indicator buttons, a state icon, current and total time titles and a tooltip.
 * InitializeComponent stores the preset and subscribes to the indicators and the inner Slider, and
 * Dispose unsubscribes the same handlers. Each public bindable property keeps its value in the
 * binding store, and its propertyChanged callback writes it through a matching private property
 * onto the preset parts or into SliderUtility, which also handles focus, press and stepping. Left
 * and Right keys either move the committed CurrentValue at once or, in manual mode, move only the
 * handle until Enter commits it or Back reverts it. Value and handle changes of the inner Slider
 * are raised again through this control's own events.
 */
using System;
using System.Buffers.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// PlaybackSlider utilizes SliderPresetBase to enhance the regular Slider preset with additional features specifically for playback controls.
    /// </summary>
    /// <remarks>
    /// The `PlaybackSlider` class, inherited from `Component`, incorporates the properties and features of `SliderPresetBase`, offering enhanced support for playback controls.
    /// </remarks>
    public class PlaybackSlider : Component
    {
        /// <summary>
        /// Preset that owns the inner Slider, the indicators, the titles, the state icon, the
        /// tooltip and the root layout. Most members dereference it without checking it for null,
        /// so it has to be stored by InitializeComponent before they run. Dispose clears it only
        /// after base.Dispose has finished.
        /// </summary>
        internal SliderPresetBase sliderPreset = null;
        /// <summary>
        /// Stays false unless the two-argument constructor passes true. When true, Left and Right
        /// move only the handle and put the Slider into edit mode, and Enter or Back then ends the
        /// edit, so CurrentValue changes only on commit.
        /// </summary>
        readonly bool isManualMode = false;
        /// <summary>
        /// Created once in Initialize from the preset and this control. Every use goes through ?.,
        /// so once Dispose sets it to null, focus, stepping, title and tooltip calls become no-ops
        /// instead of throwing.
        /// </summary>
        private SliderUtility sliderUtility = null;

        /// <summary>
        /// Private delegate behind ValueChangedEvent. It is invoked only from
        /// OnSliderValueChangedEvent, which turns the Slider's own arguments into this class's
        /// ValueChangedArgs first.
        /// </summary>
        event EventHandler<ValueChangedArgs> valueChangedHandler = null;

        /// <summary>
        /// Event triggered when the value of the Slider changes.
        /// </summary>
        public event EventHandler<ValueChangedArgs> ValueChangedEvent
        {
            // The accessors only combine into or remove from the private delegate, so subscribers
            // are called in the order they were added when the inner Slider reports a change.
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
        /// Private delegate behind HandleValueChangedEvent. It is raised only by
        /// OnSliderHandleValueChangedEvent and carries the handle value with this control as
        /// sender.
        /// </summary>
        event EventHandler<int> handleValueChangedHandler = null;

        /// <summary>
        /// Event triggered when the HandleValue changes.
        /// </summary>
        public event EventHandler<int> HandleValueChangedEvent
        {
            add
            {
                handleValueChangedHandler += value;
            }
            remove
            {
                handleValueChangedHandler -= value;
            }
        }

        /// <summary>
        /// Constructs an instance of the PlaybackSlider class.
        /// </summary>
        /// <param name="preset">The preset to be applied to the PlaybackSlider.</param>
        public PlaybackSlider(string preset = "C_PlaybackSlider_01") : base(preset, null)
        {
            // Runs after the base constructor. Initialize hands the current sliderPreset to
            // SliderUtility, so the preset must already be stored by then.
            Initialize();
        }

        /// <summary>
        /// Constructs an instance of the PlaybackSlider class.
        /// </summary>
        /// <param name="preset">The preset to be applied to the PlaybackSlider.</param>
        /// <param name="isManualMode">Flag indicating whether manual mode is enabled for handling key input.</param>
        public PlaybackSlider(string preset, bool isManualMode) : base(preset, null)
        {
            // Called before the readonly flag is set. Nothing that runs in Initialize reads
            // isManualMode; only key handling reads it later.
            Initialize();
            this.isManualMode = isManualMode;
        }

        /// <summary>
        /// Updates the layout of the PlaybackSlider control.
        /// </summary>
        public override void UpdateLayout()
        {
            // The base layout runs first. After that, the inner Slider is laid out again only when
            // it carries a tooltip.
            base.UpdateLayout();
            if (sliderPreset.Slider.Tooltip != null)
            {
                sliderPreset.Slider.UpdateLayout();
            }
        }

        /// <summary>
        /// Invoked when the PlaybackSlider gains focus.
        /// </summary>
        public override void OnFocusGained()
        {
            // Focus handling is left entirely to SliderUtility. Nothing happens if it has been
            // released.
            sliderUtility?.OnFocusGained();
        }

        /// <summary>
        /// Invoked when the PlaybackSlider loses focus.
        /// </summary>
        public override void OnFocusLost()
        {
            // Mirrors OnFocusGained: focus loss is left to SliderUtility and is skipped after
            // disposal.
            sliderUtility?.OnFocusLost();
        }

        /// <summary>
        /// Invoked when a key is pressed while the PlaybackSlider control is focused.
        /// </summary>
        /// <param name="key">The key that was pressed.</param>
        /// <returns>Returns true if the key event is handled; otherwise, false.</returns>
        public override bool OnKey(Key key)
        {
            // A disabled control reports every key as unhandled, so the key can reach other
            // handlers.
            if (Disabled)
            {
                return false; // Skip all key events if disabled
            }

            // Only key-down events are handled. Key-up events and any other key names fall through
            // to the final return false.
            if (key.State == Key.StateType.Down)
            {
                // Left lowers the value and Right raises it, in either mode. The result says
                // whether the value could still move, so a key pressed at a bound is left
                // unhandled.
                if (key.KeyPressedName == "Left" || key.KeyPressedName == "Right")
                {
                    if (isManualMode)
                    {
                        // Entering edit mode before the handle moves marks the handle as ahead of
                        // the committed indicator, which Enter or Back then resolves.
                        sliderPreset.Slider.IsInEdit = true;
                        return UpdateHandleValue(key.KeyPressedName);
                    }
                    else
                    {
                        // Outside manual mode the key changes CurrentValue directly, and there is
                        // no separate edit phase.
                        return UpdateCurrentValue(key.KeyPressedName);
                    }
                }
                else if (key.KeyPressedName == "Return" || key.KeyPressedName == "KP_Enter")
                {
                    // Enter is consumed only while an edit is pending. Otherwise it returns false,
                    // so other handlers can use it.
                    if (sliderPreset.Slider.IsInEdit)
                    {
                        // Commits the edit: the indicator is moved to where the handle was
                        // stepped, and only then is edit mode cleared.
                        sliderPreset.Slider.ScrollIndicatorToHandle();
                        sliderPreset.Slider.IsInEdit = false;
                        return true;
                    }
                }
                else if (key.KeyPressedName == "XF86Back")
                {
                    // Back is consumed only during a pending edit. It cancels the edit instead of
                    // navigating away.
                    if (sliderPreset.Slider.IsInEdit)
                    {
                        // Reverts the edit: the handle goes back to the indicator's committed
                        // position, and edit mode is then cleared.
                        sliderPreset.Slider.ScrollHandleToIndicator();
                        sliderPreset.Slider.IsInEdit = false;
                        return true;
                    }
                }
            }

            // Reached for key-up events, for keys this control does not handle, and for Enter or
            // Back when no edit is pending.
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool SetColorByPropertyInternal(string property, Color color)
        {
            // Maps a theme property name to the matching internal color setter. Each known name
            // returns true after setting the color on its preset part.
            switch (property)
            {
                case "IndicatorMinusOverlayColorInternal":
                    {
                        IndicatorMinusOverlayColorInternal = color;
                        return true;
                    }
                case "IndicatorPlusOverlayColorInternal":
                    {
                        IndicatorPlusOverlayColorInternal = color;
                        return true;
                    }
                case "CurrentTimeTextColorInternal":
                    {
                        CurrentTimeTextColorInternal = color;
                        return true;
                    }
                case "TotalTimeTextColorInternal":
                    {
                        TotalTimeTextColorInternal = color;
                        return true;
                    }
                case "CurrentBarColorInternal":
                    {
                        CurrentBarColorInternal = color;
                        return true;
                    }
                case "PreloadingBarColorInternal":
                    {
                        PreloadingBarColorInternal = color;
                        return true;
                    }
                case "TrackBarColorInternal":
                    {
                        TrackBarColorInternal = color;
                        return true;
                    }
                default:
                    {
                        // Unknown names go to the base component, and its result is returned as
                        // is. False means neither this control nor the base knows the property.
                        if (base.SetColorByPropertyInternal(property, color))
                        {
                            return true;
                        }
                        return false;
                    }
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            // A second Dispose call returns at once, so handlers are not removed twice and
            // SliderUtility is not disposed again.
            if (disposed)
            {//Did Dispose has been already called?
                return;
            }
            // Event handlers and SliderUtility are released only on explicit disposal. Each part
            // is checked for null the same way InitializeComponent checked it before subscribing.
            if (type == DisposeTypes.Explicit)
            {//Explicitly requested to dispose?
                // Removes exactly the indicator handlers that InitializeComponent added, so the
                // preset parts stop calling into this control.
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
                    // Detaches the three Slider handlers that InitializeComponent attached, in the
                    // same order.
                    sliderPreset.Slider.ValueChangedEvent -= OnSliderValueChangedEvent;
                    sliderPreset.Slider.HandleValueChangedEvent -= OnSliderHandleValueChangedEvent;
                    sliderPreset.Slider.PressEvent -= OnSliderPressEvent;
                }
                // After SliderUtility is disposed and set to null, every ?. call on it in the
                // property setters does nothing.
                sliderUtility?.Dispose();
                sliderUtility = null;
            }
            // The base disposal runs while sliderPreset is still set. The preset reference is
            // dropped only afterwards.
            base.Dispose(type);
            sliderPreset = null;
        }

        #region Properties

        /// <summary>
        /// Every bindable property below works the same way. propertyChanged writes the new value
        /// through a private property onto the inner Slider or preset part. Where a
        /// defaultValueCreator exists, it reads the initial value back from that part, so an unset
        /// property reports what the preset already holds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MinValueProperty = BindableProperty.Create(nameof(MinValue), typeof(int), typeof(PlaybackSlider), default(int), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateMinValue = (int)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                return view.privateMinValue;
            });

        /// <summary>
        /// The minimum value of the Slider.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.MinValue = 10;
        /// </code>
        /// </example>
        public int MinValue
        {
            get
            {
                // GetValue returns what the binding store holds. Until a value is set, that comes
                // from the defaultValueCreator, which reads MinValue from the inner Slider.
                return (int)GetValue(MinValueProperty);
            }
            set
            {
                SetValue(MinValueProperty, value);
            }
        }

        /// <summary>
        /// Same pattern as MinValueProperty. The upper bound is passed on to the inner Slider, and
        /// stepping clamps against it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(nameof(MaxValue), typeof(int), typeof(PlaybackSlider), default(int), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateMaxValue = (int)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                return view.privateMaxValue;
            });

        /// <summary>
        /// The maximum value of the Slider.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.MaxValue = 100;
        /// </code>
        /// </example>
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
        /// Writes reach the inner Slider through privateCurrentValue. Indicator presses and
        /// non-manual Left or Right keys also update this property, so the store and the Slider
        /// stay in step.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentValueProperty = BindableProperty.Create(nameof(CurrentValue), typeof(int), typeof(PlaybackSlider), default(int), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateCurrentValue = (int)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                return view.privateCurrentValue;
            });

        /// <summary>
        /// The current value of Slider.
        /// Indicates that a value within the min/max range has been changed by the user.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.CurrentValue = 30;
        /// </code>
        /// </example>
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
        /// The preload position is forwarded to the inner Slider's PreloadValue. No code in this
        /// class reads it apart from the default creator.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty PreloadValueProperty = BindableProperty.Create(nameof(PreloadValue), typeof(int), typeof(PlaybackSlider), default(int), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privatePreloadValue = (int)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                return view.privatePreloadValue;
            });

        /// <summary>
        /// The preload value of Slider.
        /// Indicates that load a content within the min/max range by app engine.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.PreloadValue = 30;
        /// </code>
        /// </example>
        public int PreloadValue
        {
            get
            {
                return (int)GetValue(PreloadValueProperty);
            }
            set
            {
                SetValue(PreloadValueProperty, value);
            }
        }

        /// <summary>
        /// The step size is used by both CurrentValue stepping and handle stepping. Without a
        /// Slider, the default creator reads 1 through privateStep, not 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty StepProperty = BindableProperty.Create(nameof(Step), typeof(int), typeof(PlaybackSlider), default(int), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateStep = (int)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                return view.privateStep;
            });

        /// <summary>
        /// The unit to change the value of Slider.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.Step = 2;
        /// </code>
        /// </example>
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
        /// Has no defaultValueCreator, so the stored default is null until the label is set. The
        /// property has no getter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TooltipLabelProperty = BindableProperty.Create(nameof(TooltipLabel), typeof(string), typeof(PlaybackSlider), default(string), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateTooltipLabel = (string)newValue;
            });

        /// <summary>
        /// Sets the Label of Tooltip of the PlaybackSlider.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.TooltipLabel = "Tooltip";
        /// </code>
        /// </example>
        public string TooltipLabel
        {
            // Write-only. The label reaches the Slider's tooltip only if the preset and the Slider
            // both have a tooltip.
            set
            {
                SetValue(TooltipLabelProperty, value);
            }
        }

        /// <summary>
        /// The bindable property keeps the store updated through privateTrackPreset, but the public
        /// TrackPreset accessor below does not use it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TrackPresetProperty = BindableProperty.Create(nameof(TrackPreset), typeof(string), typeof(PlaybackSlider), default(string), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateTrackPreset = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                return view.privateTrackPreset;
            });

        /// <summary>
        /// The track preset set for the PlaybackSlider.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.TrackPreset = "trackPreset";
        /// </code>
        /// </example>
        public string TrackPreset
        {
            // Reads the Slider directly instead of calling GetValue. It returns null when there is
            // no Slider.
            get
            {
                return sliderPreset.Slider?.TrackPreset;
            }
            set
            {
                // Writes straight to the Slider, without SetValue, so the TrackPresetProperty
                // store and its propertyChanged callback are not involved.
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.TrackPreset = value;
                }
            }
        }

        /// <summary>
        /// The default creator reads the Slider's current IndicatorPreset. Setting a value forwards
        /// it through privateIndicatorPreset.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty IndicatorPresetProperty = BindableProperty.Create(nameof(IndicatorPreset), typeof(string), typeof(PlaybackSlider), default(string), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateIndicatorPreset = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                return view.privateIndicatorPreset;
            });

        /// <summary>
        /// The indicator preset set for the PlaybackSlider.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.IndicatorPreset = "indicatorPreset";
        /// </code>
        /// </example>
        public string IndicatorPreset
        {
            get
            {
                return (string)GetValue(IndicatorPresetProperty);
            }
            set
            {
                SetValue(IndicatorPresetProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets the Unit size of the PlaybackSlider indicator.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.HandleUnitSize.Width = 25;
        /// </code>
        /// </example>
        public UnitSize HandleUnitSize
        {
            // Has no bindable property. It returns or replaces the UnitSize of the Slider's handle
            // directly and gives null when there is no Slider.
            get
            {
                return sliderPreset.Slider?.handle.UnitSize;
            }
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.handle.UnitSize = value;
                }
            }
        }

        /// <summary>
        /// Setting a URL also shows the state icon, through privateStateIconURL. The default
        /// creator reads the icon's current ResourceUrl.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty StateIconURLProperty = BindableProperty.Create(nameof(StateIconURL), typeof(string), typeof(PlaybackSlider), default(string), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateStateIconURL = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                return view.privateStateIconURL;
            });

        /// <summary>
        /// Sets the StateIconURL of the PlaybackSlider.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.StateIconURL = "IconCancel.png";
        /// </code>
        /// </example>
        public string StateIconURL
        {
            get
            {
                return (string)GetValue(StateIconURLProperty);
            }
            set
            {
                SetValue(StateIconURLProperty, value);
            }
        }

        /// <summary>
        /// Write-only through StateIconSize. A new size is applied to the state icon only when the
        /// preset has one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty StateIconSizeProperty = BindableProperty.Create(nameof(StateIconSize), typeof(UnitSize), typeof(ButtonBasicIcon), default(UnitSize), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateStateIconSize = (UnitSize)newValue;
            });

        /// <summary>
        /// Gets/Sets the Unit size of the PlaybackSlider StateIcon.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.StateIconSize = new UnitSize(ScreenSize.Width/5, 50);
        /// </code>
        /// </example>
        public UnitSize StateIconSize
        {
            set
            {
                SetValue(StateIconSizeProperty, value);
            }
        }

        /// <summary>
        /// The text goes to SliderUtility's front title setter. The property is write-only and has
        /// no default creator.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentTimeProperty = BindableProperty.Create(nameof(CurrentTime), typeof(string), typeof(PlaybackSlider), default(string), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateCurrentTime = (string)newValue;
            });

        /// <summary>
        /// Property to set the Position Title.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.CurrentTime = "0:23";
        /// </code>
        /// </example>
        public string CurrentTime
        {
            set
            {
                SetValue(CurrentTimeProperty, value);
            }
        }

        /// <summary>
        /// The text goes to SliderUtility's back title setter. Like CurrentTime, it cannot be read
        /// back.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TotalTimeProperty = BindableProperty.Create(nameof(TotalTime), typeof(string), typeof(PlaybackSlider), default(string), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateTotalTime = (string)newValue;
            });

        /// <summary>
        /// Property to set the Duration Time.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.TotalTime = "30:23";
        /// </code>
        /// </example>
        public string TotalTime
        {
            set
            {
                SetValue(TotalTimeProperty, value);
            }
        }

        /// <summary>
        /// Reading returns the stored value, or by default the preset's tooltipPositionType.
        /// Writing passes the type to SliderUtility. privateTooltipGap reads this property, so set
        /// the position type before TooltipGap.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TooltipPositionTypeProperty = BindableProperty.Create(nameof(TooltipPositionType), typeof(SliderPresetBase.TooltipPositionTypes), typeof(PlaybackSlider), default(SliderPresetBase.TooltipPositionTypes), BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    PlaybackSlider view = (PlaybackSlider)bindable;
                    view.privateTooltipPositionType = (SliderPresetBase.TooltipPositionTypes)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    PlaybackSlider view = (PlaybackSlider)bindable;
                    return view.privateTooltipPositionType;
                });

        /// <summary>
        /// Gets/Sets the TooltipPositionType of the PlaybackSlider.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.TooltipPositionType = SliderPresetBase.TooltipPositionTypes.Top;
        /// </code>
        /// </example>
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
        /// Visibility of the plus indicator is handed to SliderUtility. Being write-only, its state
        /// cannot be read back here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty PlusIndicatorVisibilityProperty = BindableProperty.Create(nameof(PlusIndicatorVisibility), typeof(bool), typeof(PlaybackSlider), default(bool), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privatePlusIndicatorVisibility = (bool)newValue;
            });

        /// <summary>
        /// Sets the Visibility of the PlusIndicator.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.PlusIndicatorVisibility = true;
        /// </code>
        /// </example>
        public bool PlusIndicatorVisibility
        {
            set
            {
                SetValue(PlusIndicatorVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Visibility of the minus indicator is handed to SliderUtility, in the same way as for the
        /// plus indicator.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MinusIndicatorVisibilityProperty = BindableProperty.Create(nameof(MinusIndicatorVisibility), typeof(bool), typeof(PlaybackSlider), default(bool), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateMinusIndicatorVisibility = (bool)newValue;
            });

        /// <summary>
        /// Sets the Visibility of the MinusIndicator.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.MinusIndicatorVisibility = true;
        /// </code>
        /// </example>
        public bool MinusIndicatorVisibility
        {
            set
            {
                SetValue(MinusIndicatorVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Front title visibility is forwarded to SliderUtility. Nothing is done after disposal.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TitleFrontVisibilityProperty = BindableProperty.Create(nameof(TitleFrontVisibility), typeof(bool), typeof(PlaybackSlider), default(bool), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateTitleFrontVisibility = (bool)newValue;
            });

        /// <summary>
        /// Sets the Visibility of the TitleFront.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.TitleFrontVisibility = true;
        /// </code>
        /// </example>
        public bool TitleFrontVisibility
        {
            set
            {
                SetValue(TitleFrontVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Back title visibility is forwarded to SliderUtility. Nothing is done after disposal.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TitleBackVisibilityProperty = BindableProperty.Create(nameof(TitleBackVisibility), typeof(bool), typeof(PlaybackSlider), default(bool), BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    PlaybackSlider view = (PlaybackSlider)bindable;
                    view.privateTitleBackVisibility = (bool)newValue;
                });

        /// <summary>
        /// Sets the Visibility of the TitleBack.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.TitleBackVisibility = true;
        /// </code>
        /// </example>
        public bool TitleBackVisibility
        {
            set
            {
                SetValue(TitleBackVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Sets the ItemGap of the preset's root layout parameters. It is ignored when the preset
        /// has no root layout.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty RootLayoutItemGapProperty = BindableProperty.Create(nameof(RootLayoutItemGap), typeof(int), typeof(PlaybackSlider), default(int), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateRootLayoutItemGap = (int)newValue;
            });

        /// <summary>
        /// The ItemGap of the RootLayout.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.RootLayoutItemGap = 20;
        /// </code>
        /// </example>
        public int RootLayoutItemGap
        {
            set
            {
                SetValue(RootLayoutItemGapProperty, value);
            }
        }

        /// <summary>
        /// Sets the Align of the root layout parameters. Like the gap, it needs a root layout.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty RootLayoutAlignmentProperty = BindableProperty.Create(nameof(RootLayoutAlignment), typeof(Aligns), typeof(PlaybackSlider), default(Aligns), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateRootLayoutAlignment = (Aligns)newValue;
            });

        /// <summary>
        /// The Alignment of the RootLayout.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.RootLayoutAlignment = LayoutParamPolicies.Align.Middle;
        /// </code>
        /// </example>
        public Aligns RootLayoutAlignment
        {
            set
            {
                SetValue(RootLayoutAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Sets the Padding of the root layout parameters. The Padding object is passed on as
        /// given.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty RootLayoutPaddingProperty = BindableProperty.Create(nameof(RootLayoutPadding), typeof(Padding), typeof(PlaybackSlider), default(Padding), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateRootLayoutPadding = (Padding)newValue;
            });

        /// <summary>
        /// The Padding of the RootLayout.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.RootLayoutPadding = new Padding(5, 5, 5, 5);
        /// </code>
        /// </example>
        public Padding RootLayoutPadding
        {
            set
            {
                SetValue(RootLayoutPaddingProperty, value);
            }
        }

        /// <summary>
        /// A null map is ignored. Otherwise entries the state icon refuses to change are filtered
        /// out of a copy before it is applied.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty StateIconPropertyMapProperty = BindableProperty.Create(nameof(StateIconPropertyMap), typeof(Dictionary<string, object>), typeof(PlaybackSlider), default(Dictionary<string, object>), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateStateIconPropertyMap = (Dictionary<string, object>)newValue;
            });

        /// <summary>
        /// Applies PropertyMap to StateIcon.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.StateIconPropertyMap = new ButtonBasicIconPresetBase().GetDefaultPresetCollection();
        /// </code>
        /// </example>
        public Dictionary<string, object> StateIconPropertyMap
        {
            set
            {
                SetValue(StateIconPropertyMapProperty, value);
            }
        }

        /// <summary>
        /// The map for the front title is handed to SliderUtility unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TitleFrontPropertyMapProperty = BindableProperty.Create(nameof(TitleFrontPropertyMap), typeof(Dictionary<string, object>), typeof(PlaybackSlider), default(Dictionary<string, object>), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateTitleFrontPropertyMap = (Dictionary<string, object>)newValue;
            });

        /// <summary>
        /// Applies PropertyMap to TitleFront.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.TitleFrontPropertyMap = new ButtonBasicPresetBase().GetDefaultPresetCollection();
        /// </code>
        /// </example>
        public Dictionary<string, object> TitleFrontPropertyMap
        {
            set
            {
                SetValue(TitleFrontPropertyMapProperty, value);
            }
        }

        /// <summary>
        /// The map for the back title is handed to SliderUtility unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TitleBackPropertyMapProperty = BindableProperty.Create(nameof(TitleBackPropertyMap), typeof(Dictionary<string, object>), typeof(PlaybackSlider), default(Dictionary<string, object>), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateTitleBackPropertyMap = (Dictionary<string, object>)newValue;
            });

        /// <summary>
        /// Applies PropertyMap to TitleBack.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.TitleBackPropertyMap = new ButtonBasicPresetBase().GetDefaultPresetCollection();
        /// </code>
        /// </example>
        public Dictionary<string, object> TitleBackPropertyMap
        {
            set
            {
                SetValue(TitleBackPropertyMapProperty, value);
            }
        }

        /// <summary>
        /// The gap becomes a vertical offset of the tooltip, and its sign depends on
        /// TooltipPositionType at the time it is set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TooltipGapProperty = BindableProperty.Create(nameof(TooltipGap), typeof(int), typeof(PlaybackSlider), default(int), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateTooltipGap = (int)newValue;
            });

        /// <summary>
        /// Gets/Sets the Unit offset of the PlaybackSlider Tooltip.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.TooltipGap = 10;
        /// </code>
        /// </example>
        public int TooltipGap
        {
            set
            {
                SetValue(TooltipGapProperty, value);
            }
        }

        /// <summary>
        /// The tooltip property map is handed to SliderUtility unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TooltipPropertyMapProperty = BindableProperty.Create(nameof(TooltipPropertyMap), typeof(Dictionary<string, object>), typeof(PlaybackSlider), default(Dictionary<string, object>), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                PlaybackSlider view = (PlaybackSlider)bindable;
                view.privateTooltipPropertyMap = (Dictionary<string, object>)newValue;
            });

        /// <summary>
        /// Applies PropertyMap to Tooltip.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.TooltipPropertyMap = new ButtonBasicPresetBase().GetDefaultPresetCollection();
        /// </code>
        /// </example>
        public Dictionary<string, object> TooltipPropertyMap
        {
            set
            {
                SetValue(TooltipPropertyMapProperty, value);
            }
        }

        #endregion Properties

        #region PrivateProperties
        
        /// <summary>
        /// The private properties are where bindable values actually reach the preset. Getters fall
        /// back to a default when the part is missing, and setters skip the write.
        /// </summary>
        private int privateMinValue
        {
            get
            {
                // Reports 0 when there is no Slider. That value is then also the start value of
                // MinValueProperty.
                return sliderPreset.Slider != null ? sliderPreset.Slider.MinValue : default(int);
            }
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.MinValue = value;
                }
            }
        }
        
        /// <summary>
        /// The upper bound behaves like privateMinValue: 0 without a Slider, and otherwise it is
        /// written straight to the Slider.
        /// </summary>
        private int privateMaxValue
        {
            get
            {
                return sliderPreset.Slider != null ? sliderPreset.Slider.MaxValue : default(int);
            }
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.MaxValue = value;
                }
            }
        }
        
        /// <summary>
        /// The Slider is the source of truth. The getter feeds the default of CurrentValueProperty,
        /// and the setter moves the Slider when the bindable value changes.
        /// </summary>
        private int privateCurrentValue
        {
            get
            {
                return sliderPreset.Slider != null ? sliderPreset.Slider.CurrentValue : default(int);
            }
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.CurrentValue = value;
                }
            }
        }
        
        /// <summary>
        /// Forwards the preload position to the Slider, or 0 when there is no Slider.
        /// </summary>
        private int privatePreloadValue
        {
            get
            {
                return sliderPreset.Slider != null ? sliderPreset.Slider.PreloadValue : default(int);
            }
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.PreloadValue = value;
                }
            }
        }
        
        private int privateStep
        {
            get
            {
                // Falls back to 1 instead of 0 when there is no Slider.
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
                // All three parts must exist: the Slider, the preset's own tooltip and the
                // Slider's tooltip. Otherwise the label is dropped without an error.
                if (sliderPreset.Slider != null && sliderPreset.Tooltip != null && sliderPreset.Slider.Tooltip != null)
                {
                    sliderPreset.Slider.Tooltip.Label = value;
                }
            }
        }

        private string privateTrackPreset
        {
            get
            {
                // Same Slider read as the public TrackPreset getter. It serves as the default
                // creator's source.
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
                // Returns null when there is no Slider, so IndicatorPreset defaults to null in
                // that case.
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

        private string privateStateIconURL
        {
            get
            {
                // Returns null when the preset has no state icon.
                return sliderPreset.StateIcon?.ResourceUrl;
            }
            set
            {
                if (sliderPreset.StateIcon != null)
                {
                    // The icon is shown before its URL is set. Assigning any URL therefore makes a
                    // hidden state icon visible.
                    sliderPreset.StateIcon.Show();
                    sliderPreset.StateIcon.ResourceUrl = value;
                }
            }
        }

        private UnitSize privateStateIconSize
        {
            set
            {
                // The size is applied only when a state icon exists. Otherwise the value is kept
                // only in the binding store.
                if (sliderPreset.StateIcon != null)
                {
                    sliderPreset.StateIcon.UnitSize = value;
                }
            }
        }

        private string privateCurrentTime
        {
            set
            {
                // The text is passed to SliderUtility's front title setter. After disposal the
                // call is skipped.
                sliderUtility?.SetTitleFront(value);
            }
        }
        private string privateTotalTime
        {
            set
            {
                // The text is passed to SliderUtility's back title setter.
                sliderUtility?.SetTitleBack(value);
            }
        }

        private SliderPresetBase.TooltipPositionTypes privateTooltipPositionType
        {
            get
            {
                // Read from the preset's field and not from SliderUtility. This is the value
                // TooltipPositionType reports before it is set.
                return sliderPreset.tooltipPositionType;
            }
            set
            {
                // Only SliderUtility applies the new position. The preset field read by the getter
                // is not written here.
                sliderUtility?.SetTooltipPositionType(value);
            }
        }

        private bool privatePlusIndicatorVisibility
        {
            set
            {
                // Forwards plus indicator visibility to SliderUtility.
                sliderUtility?.ChangePlusIndicatorVisibility(value);
            }
        }
        private bool privateMinusIndicatorVisibility
        {
            set
            {
                // Forwards minus indicator visibility to SliderUtility.
                sliderUtility?.ChangeMinusIndicatorVisibility(value);
            }
        }
        private bool privateTitleFrontVisibility
        {
            set
            {
                // Forwards front title visibility to SliderUtility.
                sliderUtility?.SetTitleFrontVisibility(value);
            }
        }

        private bool privateTitleBackVisibility
        {
            set
            {
                // Forwards back title visibility to SliderUtility.
                sliderUtility?.SetTitleBackVisibility(value);
            }
        }

        private int privateRootLayoutItemGap
        {
            set
            {
                // Writes into the root layout's existing LayoutParam. A missing root layout makes
                // this a no-op.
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
                // Changes the alignment on the same LayoutParam object as the gap and the padding.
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
                // Padding is applied to the root layout's LayoutParam only when a root layout
                // exists.
                if (sliderPreset.RootLayout != null)
                {
                    sliderPreset.RootLayout.LayoutParam.Padding = value;
                }
            }
        }

        private Dictionary<string, object> privateStateIconPropertyMap
        {
            set
            {
                // A null map is ignored, and the icon keeps its current properties.
                if (value == null)
                {
                    return;
                }
                if (sliderPreset.StateIcon != null)
                {
                    // Keys the icon reports as unchangeable are removed from a copy of the
                    // caller's dictionary before the remaining entries are applied.
                    value = new Dictionary<string, object>(value);
                    // Loops over a list snapshot because the dictionary is changed inside the
                    // loop. Removing entries while enumerating the dictionary itself would throw.
                    foreach (var item in new List<KeyValuePair<string, object>>(value))
                    {
                        if (!sliderPreset.StateIcon.CanBeChanged(item.Key))
                        {
                            value.Remove(item.Key);
                        }
                    }
                    // Only the remaining keys are applied. An empty map reaches SetProperty when
                    // every key is refused.
                    sliderPreset.StateIcon.SetProperty(value);
                }
            }
        }

        private Dictionary<string, object> privateTitleFrontPropertyMap
        {
            set
            {
                // The front title map goes to SliderUtility without filtering.
                sliderUtility?.SetTitleFrontPropertyMap(value);
            }
        }

        private Dictionary<string, object> privateTitleBackPropertyMap
        {
            set
            {
                // The back title map goes to SliderUtility without filtering.
                sliderUtility?.SetTitleBackPropertyMap(value);
            }
        }

        private Dictionary<string, object> privateTooltipPropertyMap
        {
            set
            {
                // The tooltip map goes to SliderUtility without filtering.
                sliderUtility?.SetTooltipPropertyMap(value);
            }
        }

        private int privateTooltipGap
        {
            set
            {
                // Needs the preset's tooltip. The position type is then read through the public
                // TooltipPositionType, meaning the binding store.
                if (sliderPreset.tooltip != null)
                {
                    if (TooltipPositionType == SliderPresetBase.TooltipPositionTypes.Bottom)
                    {
                        // Below the Slider the gap pushes the tooltip downwards. For example, a
                        // gap of 10 gives UnitPositionY 10.
                        sliderPreset.tooltip.UnitPositionY = value;
                    }
                    else if (TooltipPositionType == SliderPresetBase.TooltipPositionTypes.Top)
                    {
                        // Above the Slider the gap is negated. For example, a gap of 10 gives
                        // UnitPositionY -10. Any other position type leaves the offset unchanged.
                        sliderPreset.tooltip.UnitPositionY = -value;
                    }
                }
            }
        }

        #endregion PrivateProperties

        #region InternalProperties
        /// <summary>
        /// The internal color properties are the targets of SetColorByPropertyInternal. Each reads
        /// or writes one color on a preset part and returns null when that part is missing.
        /// </summary>
        internal Color CurrentTimeTextColorInternal
        {
            get
            {
                return sliderPreset.TitleFront?.TextColor;
            }
            set
            {
                if (sliderPreset.TitleFront != null)
                {
                    sliderPreset.TitleFront.TextColor = value;
                }
            }
        }

        /// <summary>
        /// The back title's text color. It is matched by the name TotalTimeTextColorInternal.
        /// </summary>
        internal Color TotalTimeTextColorInternal
        {
            get
            {
                return sliderPreset.TitleBack?.TextColor;
            }
            set
            {
                if (sliderPreset.TitleBack != null)
                {
                    sliderPreset.TitleBack.TextColor = value;
                }
            }
        }

        /// <summary>
        /// The plus overlay color lives on IndicatorBack, the part whose Execute raises the value.
        /// </summary>
        internal Color IndicatorPlusOverlayColorInternal
        {
            get
            {
                return sliderPreset.IndicatorBack?.OverlayColor;
            }
            set
            {
                if (sliderPreset.IndicatorBack != null)
                {
                    sliderPreset.IndicatorBack.OverlayColor = value;
                }
            }
        }

        /// <summary>
        /// The minus overlay color lives on IndicatorFront, the part whose Execute lowers the
        /// value.
        /// </summary>
        internal Color IndicatorMinusOverlayColorInternal
        {
            get
            {
                return sliderPreset.IndicatorFront?.OverlayColor;
            }
            set
            {
                if (sliderPreset.IndicatorFront != null)
                {
                    sliderPreset.IndicatorFront.OverlayColor = value;
                }
            }
        }

        internal Color CurrentBarColorInternal
        {
            get
            {
                // The bar color of the Slider's indicator part, which is the committed current
                // value bar.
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

        internal Color PreloadingBarColorInternal
        {
            get
            {
                // The bar color of the Slider's preload part.
                return sliderPreset.Slider?.preload.BarColor;
            }
            set
            {
                if (sliderPreset.Slider != null)
                {
                    sliderPreset.Slider.preload.BarColor = value;
                }
            }
        }

        internal Color TrackBarColorInternal
        {
            get
            {
                // The bar color of the Slider's track part, behind both the indicator and preload
                // bars.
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
        #endregion InternalProperties

        /// <summary>
        /// Accepts only a SliderPresetBase and throws ArgumentNullException for any other preset,
        /// including null. Once a preset is stored, later calls return early, so handlers are never
        /// subscribed twice. It wires IndicatorFront and IndicatorBack Execute to value stepping
        /// and enables their Hover input. It then attaches the Slider's value, handle and press
        /// events. Dispose removes the same handlers.
        /// </summary>
        internal override void InitializeComponent(PresetBase preset)
        {
            SliderPresetBase sliderPresetBase = preset as SliderPresetBase;
            if (sliderPresetBase == null)
            {
                throw new ArgumentNullException($"preset was wrong : {preset}");
            }

            if (sliderPreset != null)
            {
                return;
            }
            sliderPreset = sliderPresetBase;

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
                sliderPreset.Slider.HandleValueChangedEvent += OnSliderHandleValueChangedEvent;
                sliderPreset.Slider.PressEvent += OnSliderPressEvent;
            }
        }

        /// <summary>
        /// Forwards the HandleValueChanged event of the Slider.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void OnSliderHandleValueChangedEvent(object sender, int e)
        {
            // Passes the new handle value on with this control as sender, so subscribers never see
            // the inner Slider.
            handleValueChangedHandler?.Invoke(this, e);
        }

        private void Initialize()
        {
            // Reads sliderPreset at this moment, so it depends on InitializeComponent having
            // already stored the preset.
            sliderUtility = new SliderUtility(sliderPreset, this);
        }

        private void OnIndicatorFrontExecute(object sender, ExecuteEventArgs e)
        {
            // Works on a copy because ReduceCurrentValue takes a ref. The new value is then
            // written through CurrentValue, so both the binding store and the Slider change.
            // Without SliderUtility the old value is written back.
            int tempCurrentValue = CurrentValue;
            sliderUtility?.ReduceCurrentValue(ref tempCurrentValue, MinValue, Step);
            CurrentValue = tempCurrentValue;
        }

        private void OnIndicatorBackExecute(object sender, ExecuteEventArgs e)
        {
            int tempCurrentValue = CurrentValue;
            // Mirror of the minus indicator: SliderUtility raises the copy, using MaxValue and
            // Step as its limits.
            sliderUtility?.IncreaseCurrentValue(ref tempCurrentValue, MaxValue, Step);
            CurrentValue = tempCurrentValue;
        }

        private void OnSliderPressEvent(object sender, EventArgs e)
        {
            // Press handling is left to SliderUtility.
            sliderUtility?.OnSliderPressEvent();
        }

        private void OnSliderValueChangedEvent(object sender, Slider.ValueChangedArgs e)
        {
            // A touch change on an unfocused control moves focus here first, so the following key
            // input reaches this control.
            if (Focused == false && e.IsTouchEvent)
            {
                FocusManager.Instance.SetCurrentFocusView(this);
            }

            // Copies all three fields from the Slider's own argument type into this class's
            // ValueChangedArgs before raising the event.
            ValueChangedArgs args = new ValueChangedArgs()
            {
                CurrentValue = e.CurrentValue,
                IsTouchEvent = e.IsTouchEvent,
                DragAndDropMode = e.DragAndDropMode
            };

            valueChangedHandler?.Invoke(this, args);
        }

        private bool UpdateCurrentValue(string keyName)
        {
            bool ret = false;
            // Without SliderUtility nothing changes and false is returned.
            if (sliderUtility != null)
            {
                int tempCurrentValue = CurrentValue;
                if (keyName == "Left")
                {
                    ret = sliderUtility.ReduceCurrentValue(ref tempCurrentValue, MinValue, Step);
                }
                else if (keyName == "Right")
                {
                    ret = sliderUtility.IncreaseCurrentValue(ref tempCurrentValue, MaxValue, Step);
                }
                // Written back even for keys other than Left or Right. The unchanged value then
                // passes through CurrentValue without moving it.
                CurrentValue = tempCurrentValue;
            }
            // The result comes from SliderUtility, so the key counts as handled only if it reports
            // a change.
            return ret;
        }

        private bool UpdateHandleValue(string keyName)
        {
            bool ret = false;
            // Any key other than Left or Right returns false and leaves the handle alone.
            if (keyName == "Left")
            {
                ret = ReduceHandleValue();
            }
            else if (keyName == "Right")
            {
                ret = IncreaseHandleValue();
            }
            return ret;
        }

        private bool ReduceHandleValue()
        {
            bool ret = false;
            // At or below MinValue nothing moves and false is returned, so the key at the lower
            // bound goes unhandled.
            if (sliderPreset.Slider.HandleValue > MinValue)
            {
                // The animation starts before the value changes. True selects the decreasing
                // direction, and IncreaseHandleValue passes false.
                sliderUtility?.DoAnimation(true);
                // Clamps instead of overshooting. For example, HandleValue 3, Step 5 and MinValue
                // 0 give 3-5 = -2, which is below 0, so the handle is set to 0.
                if (sliderPreset.Slider.HandleValue - Step < MinValue)
                {
                    sliderPreset.Slider.HandleValue = MinValue;
                }
                else
                {
                    sliderPreset.Slider.HandleValue -= Step;
                }
                // Keeps edit mode on in manual mode, so a following Enter or Back still finds an
                // edit pending.
                if (isManualMode)
                {
                    sliderPreset.Slider.IsInEdit = true;
                }
                ret = true;
            }
            return ret;
        }

        private bool IncreaseHandleValue()
        {
            bool ret = false;
            // At or above MaxValue the handle stays put and false is returned.
            if (sliderPreset.Slider.HandleValue < MaxValue)
            {
                sliderUtility?.DoAnimation(false);
                // Clamps at the top. For example, HandleValue 98, Step 5 and MaxValue 100 give
                // 103, which is above 100, so the handle is set to 100.
                if (sliderPreset.Slider.HandleValue + Step > MaxValue)
                {
                    sliderPreset.Slider.HandleValue = MaxValue;
                }
                else
                {
                    sliderPreset.Slider.HandleValue += Step;
                }
                ret = true;
            }
            return ret;
        }

        #region DeprecatedChips
        /// <summary>
        /// The color chip of track background.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.TrackBackgroundColorChip = "#DB290FFF";
        /// </code>
        /// </example>
        [Obsolete("TrackBackgroundColorChip is deprecated, please use Custom Preset for that.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TrackBackgroundColorChip { get; set; }

        /// <summary>
        /// The color chip of indicator background.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.IndicatorBackgroundColorChip = "#0070a3FF";
        /// </code>
        /// </example>
        [Obsolete("IndicatorBackgroundColorChip is deprecated, please use Custom Preset for that.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string IndicatorBackgroundColorChip { get; set; }

        /// <summary>
        /// The color chip of TextColor for CurrentTimeTitle Theme.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.CurrentTimeThemeTextColorChip = "#8693a2a5";
        /// </code>
        /// </example>
        [Obsolete("CurrentTimeThemeTextColorChip is deprecated. Please use ThemeColor[SliderCommon.CurrentTimeTextThemeColor].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string CurrentTimeThemeTextColorChip
        {
            get
            {
                // Reads the TextColor entry of the front title's ThemeColor. Returns null when
                // there is no front title.
                return sliderPreset.TitleFront?.ThemeColor["TextColor"].ColorChip;
            }
            set
            {
                if (sliderPreset.TitleFront != null)
                {
                    // Writes into the existing TextColor theme entry of the front title. Nothing
                    // is done without a front title.
                    sliderPreset.TitleFront.ThemeColor["TextColor"].ColorChip = value;
                }
            }
        }

        /// <summary>
        /// The color chip of TextColor for TotalTimeTitle Theme.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.TotalTimeThemeTextColorChip = "#8693a2a5";
        /// </code>
        /// </example>
        [Obsolete("TotalTimeThemeTextColorChip is deprecated. Please use ThemeColor[SliderCommon.TotalTimeTextThemeColor].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TotalTimeThemeTextColorChip
        {
            get
            {
                // Same as CurrentTimeThemeTextColorChip, but for the back title's TextColor theme
                // entry.
                return sliderPreset.TitleBack?.ThemeColor["TextColor"].ColorChip;
            }
            set
            {
                if (sliderPreset.TitleBack != null)
                {
                    // Writes into the back title's existing TextColor theme entry.
                    sliderPreset.TitleBack.ThemeColor["TextColor"].ColorChip = value;
                }
            }
        }

        /// <summary>
        /// The color chip of OverlayColor for Minus indicator Theme.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.IndicatorLeftThemeOverlayColorChip = "#8693a2a5";
        /// </code>
        /// </example>
        [Obsolete("IndicatorLeftThemeOverlayColorChip is deprecated. Please use ThemeColor[SliderCommon.IndicatorMinusOverlayThemeColor].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string IndicatorLeftThemeOverlayColorChip
        {
            get
            {
                // The left or minus chip is the OverlayColor theme entry of IndicatorFront.
                return sliderPreset.IndicatorFront?.ThemeColor["OverlayColor"].ColorChip;
            }
            set
            {
                if (sliderPreset.IndicatorFront != null)
                {
                    // Writes into the OverlayColor theme entry of IndicatorFront when that
                    // indicator exists.
                    sliderPreset.IndicatorFront.ThemeColor["OverlayColor"].ColorChip = value;
                }
            }
        }

        /// <summary>
        /// The color chip of OverlayColor for Plus indicator Theme.
        /// </summary>
        /// <example>
        /// <code>
        /// slider.IndicatorRightThemeOverlayColorChip = "#8693a2a5";
        /// </code>
        /// </example>
        [Obsolete("IndicatorRightThemeOverlayColorChip is deprecated. Please use ThemeColor[SliderCommon.IndicatorPlusOverlayThemeColor].ColorChip")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string IndicatorRightThemeOverlayColorChip
        {
            get
            {
                // The right or plus chip is the OverlayColor theme entry of IndicatorBack.
                return sliderPreset.IndicatorBack?.ThemeColor["OverlayColor"].ColorChip;
            }
            set
            {
                if (sliderPreset.IndicatorBack != null)
                {
                    // Writes into the OverlayColor theme entry of IndicatorBack when that
                    // indicator exists.
                    sliderPreset.IndicatorBack.ThemeColor["OverlayColor"].ColorChip = value;
                }
            }
        }
        #endregion DeprecatedChips

        /// <summary>
        /// The event data passed through the ValueChanged event.
        /// </summary>
        public class ValueChangedArgs : EventArgs
        {
            /// <summary>
            /// Gets the current value of the Slider.
            /// </summary>
            public int CurrentValue;

            /// <summary>
            /// Gets the flag for user event.
            /// </summary>
            public bool IsTouchEvent;

            /// <summary>
            /// Gets the flag used for seek accuracy.
            /// </summary>
            public PanGestureState.DragAndDropMode DragAndDropMode;
        }
    }
}
