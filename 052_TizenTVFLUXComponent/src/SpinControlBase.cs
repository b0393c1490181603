/*
 * Implements a TV spin control that shows one integer, or one entry of a string list, and steps it
 * with direction keys, the mouse wheel, digit keys or the two indicator touch areas. Every public
 * value property is a bindable property whose change callback writes a private backing field and
 * then calls UpdateCurrentValue, which clamps or wraps the value, redraws the visible text item
 * and raises ValueChangedEvent. The preset supplies a two-item TextArray, and each animated step
 * swaps curIndex and nextIndex so the incoming item becomes the current one. Key handling plays
 * the scroll animation before changing CurrentValue. The number pad is a separate application, and
 * a window touch intercept dismisses it.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;

namespace Tizen.TV.FLUX.Component
{
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public class SpinControlBase : Component
    {
        /// <summary>
        /// Event payload carrying the value after clamping or wrapping, as raised by
        /// UpdateCurrentValue.
        /// </summary>
        public class ValueChangedArgs : global::System.EventArgs
        {
            public int CurrentValue;
        }

        /// <summary>
        /// Backing state for AutoProcessNumberKeyEnabled; when true, OnKeyEvent routes digit and
        /// BackSpace keys into UpdateCurrentValueByPressedNumberKey.
        /// </summary>
        private bool privateAutoProcessNumberKeyEnabled { get; set; } = false;

        /// <summary>
        /// Backing state for AutoLaunchNumberKeyPadEnabled, read by the Return and KP_Enter key
        /// path, by background execute and by the window touch intercept.
        /// </summary>
        private bool privateAutoLaunchNumberKeyPadEnabled { get; set; } = false;

        /// <summary>
        /// Range fields that UpdateCurrentValue works on; with a non-empty string list they are
        /// overwritten with 0 and Count - 1.
        /// </summary>
        private int maxValue = 100;
        private int minValue = 0;
        private int currentValue = 0;
        /// <summary>
        /// Last value reported to ValueChangedEvent; starting at -1 makes the first successful
        /// update with a value of 0 or more raise the event.
        /// </summary>
        private int preValue = -1;
        /// <summary>
        /// Digits typed so far through number keys, e.g. 4 then 7 gives 47; reset to 0 when focus
        /// is lost.
        /// </summary>
        private int candidateValue = 0;
        /// <summary>
        /// When non-empty, the control shows textStringList[currentValue] instead of a formatted
        /// number.
        /// </summary>
        private List<string> textStringList = new List<string>();

        /// <summary>
        /// Created lazily by the Prepare methods, reused for every step and released in Dispose.
        /// </summary>
        private FluxAnimationPlayer fadeInAnimationPlayer = null;
        private FluxAnimationPlayer fadeOutAnimationPlayer = null;
        private FluxAnimationPlayer posInAnimation = null;
        private FluxAnimationPlayer posOutAnimation = null;

        private SpinControlPresetBase spinControlPreset = null;

        /// <summary>
        /// Delegate list behind ValueChangedEvent; invoked only from UpdateCurrentValue.
        /// </summary>
        private EventHandler<ValueChangedArgs> valueChangedHandler;

        /// <summary>
        /// Timing values passed to the incoming item's position animation in
        /// PrepareFadeInAppearAnimation.
        /// </summary>
        internal int AnimationDuration = 200;
        internal int AnimationDelay = 33;

        /// <summary>
        /// Indexes into the preset's two-item TextArray: curIndex is the item showing the value and
        /// nextIndex the one that scrolls in next. ExchangeFadeInOutItemIndex swaps them on every
        /// animated step.
        /// </summary>
        private int curIndex = 1;
        private int nextIndex = 0;

        /// <summary>
        /// When true, stepping past either end wraps to the other end instead of clamping.
        /// </summary>
        private bool valueAutoLoop = false;

        /// <summary>
        /// Window whose InterceptTouchEvent is hooked while the number pad is shown; null
        /// otherwise.
        /// </summary>
        private Window currentWindow = null;

        /// <summary>
        /// The preset name is also read later by the key and wheel handlers, which pick the axis
        /// from whether it contains SpinControlH or SpinControlV.
        /// </summary>
        public SpinControlBase(string preset) : base (preset, null)
        {
            Initialize();
        }

        public override void OnFocusGained()
        {
        }

        /// <summary>
        /// In numeric mode, UpdateCurrentValueByPressedNumberKey can leave out-of-range typed
        /// digits on screen. This restores the formatted CurrentValue and drops the partial entry
        /// so the next digit starts a new number.
        /// </summary>
        public override void OnFocusLost()
        {
            if ((textStringList.Count == 0) && (spinControlPreset.TextArray[curIndex].Text != CurrentValue.ToString(TextFormat)))
            {
                spinControlPreset.TextArray[curIndex].Text = CurrentValue.ToString(TextFormat);
            }
            candidateValue = 0;
        }

        public override void UpdateLayout()
        {
            base.UpdateLayout();
        }

        /// <summary>
        /// Only explicit disposal unhooks handlers, stops animations and hides the number pad.
        /// spinControlPreset is cleared last because those steps still dereference it.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (!disposed)
            {
                if (type == DisposeTypes.Explicit)
                {
                    textStringList?.Clear();
                    textStringList = null;
                    KeyEvent -= OnKeyEvent;
                    WheelEvent -= OnWheelEvent;
                    Execute -= OnBackgroundExecute;
                    spinControlPreset.IndicatorPrev.Execute -= OnIndicatorPrevTouchAreaExecute;
                    spinControlPreset.IndicatorNext.Execute -= OnIndicatorNextTouchAreaExecute;
                    DestroyUtility.DestroyFluxAnimationPlayer(ref fadeOutAnimationPlayer);
                    DestroyUtility.DestroyFluxAnimationPlayer(ref fadeInAnimationPlayer);
                    DestroyUtility.DestroyFluxAnimationPlayer(ref posOutAnimation);
                    DestroyUtility.DestroyFluxAnimationPlayer(ref posInAnimation);
                    StopIndicatorAnimation();
                    // Hiding the pad also unhooks the window touch intercept, so the window no
                    // longer calls back into this control.
                    HideNumberPad();
                }
                base.Dispose(type);
                spinControlPreset = null;
            }
        }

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

        public int CurrentValue
        {
            get => (int)GetValue(CurrentValueProperty);
            set => SetValue(CurrentValueProperty, value);
        }

        public List<string> TextStringList
        {
            get => (List<string>)GetValue(TextStringListProperty);
            set => SetValue(TextStringListProperty, value);
        }

        /// <summary>
        /// Write-only; the alignment is applied straight to the layout of the element named Value.
        /// </summary>
        public Aligns ValueAlignment
        {
            set => SetValue(ValueAlignmentProperty, value);
        }

        public string TextFormat
        {
            get => (string)GetValue(TextFormatProperty);
            set => SetValue(TextFormatProperty, value);
        }

        public bool AutoProcessNumberKeyEnabled
        {
            get => (bool)GetValue(AutoProcessNumberKeyEnabledProperty);
            set => SetValue(AutoProcessNumberKeyEnabledProperty, value);
        }

        public bool AutoLaunchNumberKeyPadEnabled
        {
            get => (bool)GetValue(AutoLaunchNumberKeyPadEnabledProperty);
            set => SetValue(AutoLaunchNumberKeyPadEnabledProperty, value);
        }

        /// <summary>
        /// Each bindable property follows one pattern: propertyChanged forwards the new value to a
        /// private setter, and defaultValueCreator reads the backing field so an unset property
        /// reports the control's current state.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty MinValueProperty = BindableProperty.Create("MinValue", typeof(int), typeof(SpinControlBase), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var spinControl = (SpinControlBase) bindable;
            spinControl.privateMinValue = (int) newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var spinControl = (SpinControlBase) bindable;
            return spinControl.privateMinValue;
        });

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create("MaxValue", typeof(int), typeof(SpinControlBase), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var spinControl = (SpinControlBase) bindable;
            spinControl.privateMaxValue = (int) newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var spinControl = (SpinControlBase) bindable;
            return spinControl.privateMaxValue;
        });

        /// <summary>
        /// Setting CurrentValue runs UpdateCurrentValue, which may write a clamped value back to
        /// this same property and so re-enter this callback once.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentValueProperty = BindableProperty.Create("CurrentValue", typeof(int), typeof(SpinControlBase), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var spinControl = (SpinControlBase) bindable;
            spinControl.privateCurrentValue = (int) newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var spinControl = (SpinControlBase) bindable;
            return spinControl.privateCurrentValue;
        });

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty TextStringListProperty = BindableProperty.Create("TextStringList", typeof(List<string>), typeof(SpinControlBase), default(List<string>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var spinControl = (SpinControlBase) bindable;
            spinControl.privateTextStringList = (List<string>) newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var spinControl = (SpinControlBase) bindable;
            return spinControl.privateTextStringList;
        });

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty ValueAlignmentProperty = BindableProperty.Create("ValueAlignment", typeof(Aligns), typeof(SpinControlBase), default(Aligns), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var spinControl = (SpinControlBase) bindable;
            spinControl.privateValueAlignment = (Aligns) newValue;
        });

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty TextFormatProperty = BindableProperty.Create("TextFormat", typeof(string), typeof(SpinControlBase), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var spinControl = (SpinControlBase) bindable;
            spinControl.privateTextFormat = (string) newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var spinControl = (SpinControlBase) bindable;
            return spinControl.privateTextFormat;
        });

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty AutoProcessNumberKeyEnabledProperty = BindableProperty.Create("AutoProcessNumberKeyEnabled", typeof(bool), typeof(SpinControlBase), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var spinControl = (SpinControlBase) bindable;
            spinControl.privateAutoProcessNumberKeyEnabled = (bool) newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var spinControl = (SpinControlBase) bindable;
            return spinControl.privateAutoProcessNumberKeyEnabled;
        });

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty AutoLaunchNumberKeyPadEnabledProperty = BindableProperty.Create("AutoLaunchNumberKeyPadEnabled", typeof(bool), typeof(SpinControlBase), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var spinControl = (SpinControlBase) bindable;
            spinControl.privateAutoLaunchNumberKeyPadEnabled = (bool) newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var spinControl = (SpinControlBase) bindable;
            return spinControl.privateAutoLaunchNumberKeyPadEnabled;
        });

        /// <summary>
        /// Changing either end leaves string-list mode by clearing the list, then checks the
        /// current value against the new range.
        /// </summary>
        private int privateMinValue
        {
            get => minValue;
            set
            {
                minValue = value;
                // The end value is changed, so need to change the end value of the display.
                textStringList.Clear();
                UpdateCurrentValue();
            }
        }

        private int privateMaxValue
        {
            get => maxValue;
            set
            {
                maxValue = value;
                //The end value is changed, so need to change the end value of the display.
                textStringList.Clear();
                UpdateCurrentValue();
            }
        }

        private int privateCurrentValue
        {
            get => currentValue;
            set
            {
                currentValue = value;
                UpdateCurrentValue();
            }
        }

        /// <summary>
        /// Copies the given items into the control's own list rather than keeping the caller's
        /// list, and assigning null only clears it. UpdateCurrentValue then derives the range from
        /// the new count.
        /// </summary>
        private List<string> privateTextStringList
        {
            get => textStringList;
            set
            {
                textStringList?.Clear();
                value?.ForEach((s) => { textStringList.Add(s); });
                UpdateCurrentValue();
            }
        }

        private Aligns privateValueAlignment
        {
            set
            {
                // Nothing happens if the Value element is missing or is not a Layout.
                if (GetElement("Value") is Layout view)
                {
                    view.LayoutParam.Align = value;
                }
            }
        }

        private string privateTextFormat { get; set; }

        /// <summary>
        /// Throws when the preset is null or not a SpinControlPresetBase, since most later methods
        /// dereference spinControlPreset without a check.
        /// </summary>
        internal override void InitializeComponent(PresetBase preset)
        {
            base.InitializeComponent(preset);

            spinControlPreset = preset as SpinControlPresetBase;
            if (null == spinControlPreset)
            {
                throw new global::System.ArgumentNullException($"preset was wrong : {preset}");
            }
            // default value should be true
            DefaultFocusMotionEnabled = true;

            spinControlPreset.IndicatorPrev.Execute += OnIndicatorPrevTouchAreaExecute;
            spinControlPreset.IndicatorNext.Execute += OnIndicatorNextTouchAreaExecute;
        }

        /// <summary>
        /// Lists the properties this class accepts changes for; any other key, TextStringList
        /// included, is decided by the base class.
        /// </summary>
        internal override bool CanBeChanged(string key)
        {
            var props = new string[]
            {
                nameof(MinValue), nameof(MaxValue), nameof(CurrentValue), nameof(ValueAlignment),
                nameof(TextFormat), nameof(AutoProcessNumberKeyEnabled), nameof(AutoLaunchNumberKeyPadEnabled)
            };

            for (int i = 0; i < props.Length; i++)
            {
                if (key == props[i])
                {
                    return true;
                }
            }
            return base.CanBeChanged(key);
        }

        /// <summary>
        /// Background tap takes focus if needed, then launches the number pad when
        /// AutoLaunchNumberKeyPadEnabled is set.
        /// </summary>
        private void OnBackgroundExecute(object sender, ExecuteEventArgs e)
        {
            if (Focused == false)
            {
                FocusManager.Instance.SetCurrentFocusView(this);
            }

            if (AutoLaunchNumberKeyPadEnabled)
            {
                ShowNumberPad();
            }
        }

        /// <summary>
        /// Moves focus here and steps the value through the CurrentValue property, so
        /// UpdateCurrentValue does the clamping, wrapping and notification. Unlike the key path, no
        /// scroll animation is played.
        /// </summary>
        private void OnIndicatorNextTouchAreaExecute(object sender, ExecuteEventArgs e)
        {
            if (Focused == false)
            {
                FocusManager.Instance.SetCurrentFocusView(this);
            }

            CurrentValue += 1;
        }

        /// <summary>
        /// Mirror of the next handler, stepping down by one.
        /// </summary>
        private void OnIndicatorPrevTouchAreaExecute(object sender, ExecuteEventArgs e)
        {
            if (Focused == false)
            {
                FocusManager.Instance.SetCurrentFocusView(this);
            }

            CurrentValue -= 1;
        }

        internal override Color GetPlaneColor()
        {
            return spinControlPreset?.Background?.PlaneColorInternal;
        }

        /// <summary>
        /// Ignored when there is no preset or no background.
        /// </summary>
        internal override void SetPlaneColor(Color color)
        {
            if (null != spinControlPreset?.Background)
            {
                spinControlPreset.Background.PlaneColorInternal = color;
            }
        }

        /// <summary>
        /// Called from the constructor; Dispose removes the same three handlers.
        /// </summary>
        private void Initialize()
        {
            InputEnabler["Touch"] = true;
            InputEnabler["Tap"] = true;
            InputEnabler["Hover"] = true;
            Execute += OnBackgroundExecute;
            KeyEvent += OnKeyEvent;
            WheelEvent += OnWheelEvent;
        }

        /// <summary>
        /// Returns true only for keys it consumed. A disabled control, and any key release, passes
        /// through untouched.
        /// </summary>
        private bool OnKeyEvent(object source, KeyEventArgs e)
        {
            if (Disabled == true)
            {
                return false;
            }

            switch (e.Key.State)
            {
                case Key.StateType.Down:
                    {
                        // The preset name decides the axis. A preset that matches neither name
                        // ignores arrow keys but still handles number and Return keys.
                        bool isHorizontal = presetName.Contains("SpinControlH");
                        bool isVertical = presetName.Contains("SpinControlV");

                        var keyPressedName = e.Key.KeyPressedName;
                        if (isVertical)
                        {
                            // Vertical presets map the key through TVKeyExtension so that Up and
                            // Down can be compared below.
                            keyPressedName = TVKeyExtension.KeyPressedNameInVerticalDirection(e.Key);
                        }

                        if ((isHorizontal == true && keyPressedName == "Left") || (isVertical && keyPressedName == "Down"))
                        {
                            // The animation runs before the decrement because it reads
                            // currentValue to compute the incoming value and fills the incoming
                            // item's text. UpdateCurrentValue then writes the same text into that
                            // item, which curIndex now points to.
                            PlayAnimation(true);
                            CurrentValue--;
                            return true;
                        }
                        else if ((isHorizontal == true && keyPressedName == "Right") || (isVertical && keyPressedName == "Up"))
                        {
                            PlayAnimation(false);
                            CurrentValue++;
                            return true;
                        }
                        else if (AutoProcessNumberKeyEnabled && CheckNumberKey(keyPressedName))
                        {
                            UpdateCurrentValueByPressedNumberKey(keyPressedName);
                            return true;
                        }
                        else if (keyPressedName == "Return" || keyPressedName == "KP_Enter")
                        {
                            if (AutoLaunchNumberKeyPadEnabled)
                            {
                                ShowNumberPad();
                                return true;
                            }
                        }
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Turns a wheel event into a synthetic key-down with the matching direction name and
        /// reuses OnKeyEvent, so wheel and keys share the animation and clamping. A null
        /// conversion, or a preset of neither orientation, leaves the event unhandled.
        /// </summary>
        private bool OnWheelEvent(object source, WheelEventArgs e)
        {
            bool isHorizontal = presetName.Contains("SpinControlH");
            bool isVertical = presetName.Contains("SpinControlV");
            string keyPressedName = null;
            if (isHorizontal)
            {
                keyPressedName= GestureDetector.Instance.ConvertWheelEventToHorizontal(e, true);
            }
            else if (isVertical)
            {
                keyPressedName = GestureDetector.Instance.ConvertWheelEventToVertical(e);
            }

            if (null == keyPressedName)
            {
                return false;
            }

            Key key = new Key();
            key.KeyPressedName = keyPressedName;
            key.State = Key.StateType.Down;
            KeyEventArgs newKeyEvent = new KeyEventArgs();
            newKeyEvent.Key = key;

            return OnKeyEvent(source, newKeyEvent);
        }

        /// <summary>
        /// Central refresh: derives the range, clamps or wraps currentValue, updates the visible
        /// item and notifies listeners once per distinct value.
        /// </summary>
        private void UpdateCurrentValue()
        {

            if (!CheckTextArrayValid())
            {
                return;
            }

            // In case of text string, set end value with count information.
            if (textStringList.Count > 0)
            {
                // For example, three strings force the range fields to 0..2, overriding minValue
                // and maxValue.
                maxValue = textStringList.Count - 1;
                minValue = 0;
            }
            else if (minValue >= maxValue)
            {
                // With an empty or inverted numeric range, nothing is drawn or reported.
                return;
            }

            if (currentValue > maxValue)
            {
                // With wrapping, e.g. range 0..9 and the value stepped from 9 to 10, currentValue
                // becomes 0 and drawing continues below.
                if (valueAutoLoop)
                {
                    currentValue = minValue;
                }
                else
                {
                    // When clamped without looping, the clamped value is written back to the
                    // property, which redraws and notifies through the nested update.
                    currentValue = maxValue;
                    CurrentValue = currentValue;
                    return;
                }
            }

            if (currentValue < minValue)
            {
                if (valueAutoLoop)
                {
                    currentValue = maxValue;
                }
                else
                {
                    // Clamps to minValue and writes it back, e.g. 0 stepped down to -1 becomes 0.
                    // The nested update does the drawing, so this call returns.
                    currentValue = minValue;
                    CurrentValue = currentValue;
                    return;
                }
            }

            // Only the item at curIndex is updated; the other item waits for the next animation to
            // fill it.
            spinControlPreset.TextArray[curIndex].Text = (textStringList.Count > 0) ? textStringList[currentValue] : currentValue.ToString(TextFormat);

            // Guarded by preValue, so re-entry from the write-back, or setting the same value
            // again, raises the event at most once per change.
            if (currentValue != preValue)
            {
                preValue = currentValue;
                ValueChangedArgs tmep = new ValueChangedArgs()
                {
                    CurrentValue = currentValue
                };
                valueChangedHandler?.Invoke(this, tmep);
            }
        }

        /// <summary>
        /// Plays nothing at a non-looping end or on an empty range, so the visuals match whether
        /// the value can actually move.
        /// </summary>
        internal void PlayAnimation(bool isMovedToPreviousItem)
        {
            if (!ShouldPlayAnimation(isMovedToPreviousItem))
            {
                return;
            }

            PlayIndicatorAnimation(isMovedToPreviousItem);
            PlayItemScrollAnimation(isMovedToPreviousItem);
        }

        internal bool ValueAutoLoop
        {
            get => valueAutoLoop;
            set => valueAutoLoop = value;
        }

        private bool CheckTextArrayValid()
        {
            if (spinControlPreset.TextArray == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// E.g. with range 0..9 and no loop, stepping next at 9 or previous at 0 returns false.
        /// </summary>
        private bool ShouldPlayAnimation(bool isMovedToPreviousItem)
        {
            if (!CheckTextArrayValid())
            {
                return false;
            }

            if (minValue >= maxValue)
            {
                return false;
            }

            if (!isMovedToPreviousItem && currentValue + 1 > maxValue && !valueAutoLoop)
            {
                return false;
            }

            if (isMovedToPreviousItem && currentValue - 1 < minValue && !valueAutoLoop)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stops both indicators at their final frame first, so only the one for the current
        /// direction plays.
        /// </summary>
        private void PlayIndicatorAnimation(bool isMovedToPreviousItem)
        {
            StopIndicatorAnimation();
            if (isMovedToPreviousItem == true)
            {
                spinControlPreset.IndicatorPrev.Play();
            }
            else
            {
                spinControlPreset.IndicatorNext.Play();
            }
        }

        private void StopIndicatorAnimation()
        {
            spinControlPreset.IndicatorPrev.Stop(FrameImageBox.EndActions.StopFinal);
            spinControlPreset.IndicatorNext.Stop(FrameImageBox.EndActions.StopFinal);
        }

        /// <summary>
        /// The order is needed: item data and the index swap come first, then both position
        /// animations are set up and the start positions reset, and only then do all four players
        /// start.
        /// </summary>
        private void PlayItemScrollAnimation(bool isMovedToPreviousItem)
        {
            TextBox fadeInItem = null;
            TextBox fadeOutItem = null;

            string property;
            int offsetUnit;
            UpdateAnimationRelatedData(isMovedToPreviousItem, ref fadeInItem, ref fadeOutItem, out property, out offsetUnit);
            PrepareFadeOutAnimation(ref fadeOutItem, property, offsetUnit);
            PrepareFadeInAppearAnimation(ref fadeInItem, property, offsetUnit);
            PlayFadeOutAnimation(ref fadeOutItem);
            PlayFadeInAnimation(ref fadeInItem);
        }

        /// <summary>
        /// Example: with curIndex 1 and nextIndex 0, item 1 fades out and item 0 fades in, and
        /// after the swap curIndex is 0. The incoming item is hidden and given the next value's
        /// text before any animation starts.
        /// </summary>
        private void UpdateAnimationRelatedData(bool isMovedToPreviousItem, ref TextBox fadeInItem, ref TextBox fadeOutItem, out string property, out int offsetUnit)
        {
            fadeOutItem = spinControlPreset.TextArray[curIndex];
            fadeInItem = spinControlPreset.TextArray[nextIndex];
            fadeInItem.Opacity = 0;
            ExchangeFadeInOutItemIndex();
            spinControlPreset.GetAnimationProperty(isMovedToPreviousItem, out property, out offsetUnit);
            int nextValue = GetNextValueIndex(isMovedToPreviousItem);
            fadeInItem.Text = (textStringList.Count > 0) ? textStringList[nextValue] : nextValue.ToString(TextFormat);
        }

        private void ExchangeFadeInOutItemIndex()
        {
            int tempValue = curIndex;
            curIndex = nextIndex;
            nextIndex = tempValue;
        }

        /// <summary>
        /// Computes the value the incoming item will show, e.g. range 0..9 with loop: previous from
        /// 0 gives 9, and next from 9 gives 0. PlayAnimation never reaches the fallback of 0,
        /// because ShouldPlayAnimation rejects boundary steps without looping.
        /// </summary>
        private int GetNextValueIndex(bool isMovedToPreviousItem)
        {
            int result = 0;
            if (isMovedToPreviousItem == true)
            {
                if (currentValue > minValue)
                {
                    result = currentValue - 1;
                }
                else if (valueAutoLoop)
                {
                    result = maxValue;
                }
            }
            else
            {
                if (currentValue < maxValue)
                {
                    result = currentValue + 1;
                }
                else if (valueAutoLoop)
                {
                    result = minValue;
                }
            }
            return result;
        }

        /// <summary>
        /// Sends the outgoing item from position 0 to -offsetUnit, converted to pixels. Reset stops
        /// a run still in progress, so rapid steps restart the motion.
        /// </summary>
        private void PrepareFadeOutAnimation(ref TextBox fadeOutItem, string property, int offsetUnit)
        {
            if (null == fadeOutAnimationPlayer)
            {
                fadeOutAnimationPlayer = new FluxAnimationPlayer(MotionTypes.FadeOut_02);
            }

            if (null == posOutAnimation)
            {
                posOutAnimation = new FluxAnimationPlayer(MotionTypes.Basic_01);
            }

            posOutAnimation.Reset(FluxAnimationPlayer.EndActions.StopFinal);
            posOutAnimation.AnimateTo(fadeOutItem, property, DisplayMetrics.Instance.UnitToPixel(-offsetUnit));
            ResetFadeOutItemPosition(ref fadeOutItem, property);
        }

        /// <summary>
        /// The incoming item starts at offsetUnit and moves to 0, with timing arguments
        /// AnimationDelay and AnimationDuration + AnimationDelay, which are 33 and 233 with the
        /// defaults.
        /// </summary>
        private void PrepareFadeInAppearAnimation(ref TextBox fadeInItem, string property, int offsetUnit)
        {
            if (null == fadeInAnimationPlayer)
            {
                fadeInAnimationPlayer = new FluxAnimationPlayer(MotionTypes.FadeIn_02);
            }

            if (null == posInAnimation)
            {
                posInAnimation = new FluxAnimationPlayer(MotionTypes.Basic_01);
            }

            posInAnimation.Reset(FluxAnimationPlayer.EndActions.StopFinal);
            posInAnimation.AnimateTo(fadeInItem, property, 0, AnimationDelay, AnimationDuration + AnimationDelay);
            ResetFadeInItemPosition(ref fadeInItem, property, offsetUnit);
        }

        /// <summary>
        /// Sets the outgoing item's start position on the animated axis and leaves the other axis
        /// untouched.
        /// </summary>
        private void ResetFadeOutItemPosition(ref TextBox fadeOutItem, string property)
        {
            if (property == SpinControlPresetBase.AnimationPropertyX)
            {
                fadeOutItem.UnitPositionX = 0;
            }
            else
            {
                fadeOutItem.UnitPositionY = 0;
            }
        }

        /// <summary>
        /// Places the incoming item one offset away on the animated axis so it slides in to 0.
        /// </summary>
        private void ResetFadeInItemPosition(ref TextBox fadeInItem, string property, int offsetUnit)
        {
            if (property == SpinControlPresetBase.AnimationPropertyX)
            {
                fadeInItem.UnitPositionX = offsetUnit;
            }
            else
            {
                fadeInItem.UnitPositionY = offsetUnit;
            }
        }

        private void PlayFadeOutAnimation(ref TextBox fadeOutItem)
        {
            fadeOutAnimationPlayer.Play(fadeOutItem);
            posOutAnimation.Play();
        }

        private void PlayFadeInAnimation(ref TextBox fadeInItem)
        {
            fadeInAnimationPlayer.Play(fadeInItem);
            posInAnimation.Play();
        }

        /// <summary>
        /// Accepts BackSpace, the digits 0 to 9 and the keypad names KP_0 to KP_9.
        /// </summary>
        private bool CheckNumberKey(string keyPressedName)
        {
            if (keyPressedName == "BackSpace" || keyPressedName == "0" ||
                            keyPressedName == "1" || keyPressedName == "2" ||
                            keyPressedName == "3" || keyPressedName == "4" ||
                            keyPressedName == "5" || keyPressedName == "6" ||
                            keyPressedName == "7" || keyPressedName == "8" ||
                            keyPressedName == "9" || keyPressedName == "KP_0" ||
                            keyPressedName == "KP_1" || keyPressedName == "KP_2" ||
                            keyPressedName == "KP_3" || keyPressedName == "KP_4" ||
                            keyPressedName == "KP_5" || keyPressedName == "KP_6" ||
                            keyPressedName == "KP_7" || keyPressedName == "KP_8" ||
                            keyPressedName == "KP_9")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a number from successive digit keys. Example with MinValue 0 and MaxValue 50: 4
        /// gives 4 and then 7 gives 47. A following 3 would give 473, which exceeds 50, so entry
        /// restarts at 3. BackSpace turns 47 into 4. A candidate in range becomes CurrentValue. One
        /// outside it, such as 4 when MinValue is 10, is only shown as text in numeric mode.
        /// </summary>
        internal void UpdateCurrentValueByPressedNumberKey(string keyPressedName)
        {
            int addValue = -1;
            if (keyPressedName == "0" || keyPressedName == "1" ||
                    keyPressedName == "2" || keyPressedName == "3" ||
                    keyPressedName == "4" || keyPressedName == "5" ||
                    keyPressedName == "6" || keyPressedName == "7" ||
                    keyPressedName == "8" || keyPressedName == "9")
            {
                // Character arithmetic: '7' - '0' is 7.
                addValue = keyPressedName[0] - '0';
            }
            else if (keyPressedName == "KP_0" || keyPressedName == "KP_1" ||
                    keyPressedName == "KP_2" || keyPressedName == "KP_3" ||
                    keyPressedName == "KP_4" || keyPressedName == "KP_5" ||
                    keyPressedName == "KP_6" || keyPressedName == "KP_7" ||
                    keyPressedName == "KP_8" || keyPressedName == "KP_9")
            {
                // Index 3 is the digit after the KP_ prefix, e.g. KP_5 gives 5.
                addValue = keyPressedName[3] - '0';
            }
            else if (keyPressedName == "BackSpace")
            {
                if (candidateValue > 0)
                {
                    candidateValue = candidateValue / 10;
                }
            }

            if (addValue > -1)
            {
                int temp = candidateValue * 10 + addValue;
                if (temp > MaxValue)
                {
                    candidateValue = addValue;
                }
                else
                {
                    candidateValue = temp;
                }
            }
            // In string-list mode, an out-of-range candidate changes nothing on screen.
            if (candidateValue >= MinValue && candidateValue <= MaxValue)
            {
                CurrentValue = candidateValue;
            }
            else if (textStringList.Count == 0)
            {
                spinControlPreset.TextArray[curIndex].Text = candidateValue.ToString(TextFormat);
            }
        }

        /// <summary>
        /// Asks the platform to launch the application named by ApplicationId with a type extra,
        /// then hooks the window touch intercept so a later touch can dismiss the pad. If the
        /// launch throws, the error is logged and the intercept is not hooked.
        /// </summary>
        private void ShowNumberPad()
        {
            try
            {
                var app = new Tizen.Applications.AppControl
                {
                    ApplicationId = "org.tizen.function-osd"
                };

                app.ExtraData?.Add("type", "NUM_PIN");

                Tizen.Applications.AppControl.SendLaunchRequest(app);

                RegisterInterceptTouchEvent();
                FluxLogger.InfoP("show number pad");
            }
            catch (global::System.Exception e)
            {
                FluxLogger.FatalP("Applications.Exception = %s1", e.Message);
            }
        }

        /// <summary>
        /// Sends a hide command to the same application and unhooks the intercept; called from
        /// Dispose and from the intercept handler.
        /// </summary>
        private void HideNumberPad()
        {
            try
            {
                var app = new Tizen.Applications.AppControl
                {
                    ApplicationId = "org.tizen.function-osd"
                };

                app.ExtraData?.Add("cmd", "hide");
                app.ExtraData?.Add("__NO_RAISE_WINDOW", "enable");

                Tizen.Applications.AppControl.SendLaunchRequest(app);

                UnregisterInterceptTouchEvent();
                FluxLogger.InfoP("hide number pad");
            }
            catch (global::System.Exception e)
            {
                FluxLogger.FatalP("Applications.Exception = %s1", e.Message);
            }
        }

        /// <summary>
        /// Drops any earlier subscription first, so showing the pad twice does not attach the
        /// handler twice, then binds to the window that currently holds this control.
        /// </summary>
        private void RegisterInterceptTouchEvent()
        {
            if (currentWindow != null)
            {
                currentWindow.InterceptTouchEvent -= OnWindowInterceptTouchEvent;
            }

            currentWindow = Window.Get(this);
            if (currentWindow != null)
            {
                currentWindow.InterceptTouchEvent += OnWindowInterceptTouchEvent;
            }
        }

        private void UnregisterInterceptTouchEvent()
        {
            if (currentWindow != null)
            {
                currentWindow.InterceptTouchEvent -= OnWindowInterceptTouchEvent;
                currentWindow = null;
            }
        }

        /// <summary>
        /// Acts only on a primary-button press of the first touch point. A press on any spin
        /// control with the pad enabled keeps the pad and returns true. A press anywhere else hides
        /// the pad, which also removes this handler, and lets the touch continue.
        /// </summary>
        private bool OnWindowInterceptTouchEvent(object source, Window.TouchEventArgs e)
        {
            if (!(e.Touch.GetMouseButton(0) == MouseButton.Primary && e.Touch.GetState(0) == PointStateType.Down))
            {
                return false;
            }

            View view = e.Touch.GetHitView(0);

            if (view is SpinControlBase spinControl)
            {
                if (spinControl.AutoLaunchNumberKeyPadEnabled == false)
                {
                    HideNumberPad();
                    return false;
                }

                return true;
            }
            HideNumberPad();
            return false;
        }
    }
}
