#define Debug

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.NUI.Text;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Provides a picker control that selects a (day, month, hour, or other) value.
    /// </summary>
    /// \ingroup CAPI_TV_UIFW_COMPONENT_MODULE
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PickerBase : Component
    {
        internal const int PLUS = 1;
        internal const int MINUS = -1;
        private string themeDelimiterColorChip;
        internal int pickerWidth = 0;
        internal PickerPresetBase pickerPreset = null;
        internal int currentSpinIndex = 0;
        private EventHandler<SpinControlEventArgs> spinControlEventHandler = null;
        private readonly bool autoLaunchNumberKeyPadEnabled = false;

        /// <summary>
        /// Creates a new instance of a PickerBase.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <exception cref="ArgumentNullException">Thrown when staticProperty is null.</exception>
        public PickerBase(string preset) : base(preset, null)
        {
            Initialize();
        }

        /// <summary>
        /// Overrides Component's OnFocusGained method, setting focus to the specified spinarray.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public override void OnFocusGained()
        {
            // The bounds check guards the index. The spinner at it is focused and a FocusChanged
            // event is raised.
            if (currentSpinIndex < pickerPreset.SpinArray.Count())
            {
                SetFocusToSpinner();
            }
        }

        /// <summary>
        /// Overrides Focused's OnFocusLost.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public override void OnFocusLost()
        {
            if (currentSpinIndex < pickerPreset.SpinArray.Count())
            {
                pickerPreset.SpinArray[currentSpinIndex].Focused = false;
            }
        }

        /// <summary>
        /// Updates the layout.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public override void UpdateLayout()
        {
            // The width set by CreatePicker is used, so before CreatePicker runs it is 0.
            UnitSize.Width = pickerWidth;
            UnitSize.Height = Constant.PickerHeight;
            base.UpdateLayout();
        }

        /// <summary>
        /// Changes the delimiter text. The existing text is replaced by the new text.
        /// The format of the string after applying this function can be different from the text defined in the static define property.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <param name="index">[in] The delimiter index</param>
        /// <param name="text">[in] The new text to apply.
        /// Use the delimiter color chip to change the color</param>
        public void ChangeDelimiterText(int index, string text)
        {
            // Indexes past the end are ignored without logging. A negative index is not checked
            // here.
            if (index < pickerPreset.DelimiterArray.Count())
            {
                pickerPreset.DelimiterArray[index].Text = text;
            }
        }

        /// <summary>
        /// Sets the keypair status for the spinner. If you do not pass the spinner index as a key,
        /// this function skips the setting.
        /// Because dates_spin has the following features and states, they cannot be changed, even if you pass that keypair to this function:
        /// - Feature:
        ///   - THEME_FEATURE_SPINNER_UPDATE;
        ///   - THEME_FEATURE_SPINNER_UPDATE;
        ///   - THEME_FEATURE_SPINNER_CURRENT_VALUE;
        ///   - THEME_FEATURE_SPINNER_ANIMATION;
        ///   - THEME_FEATURE_SPINNER_TEXT_SCROLL;
        /// - THEME_STATE:
        ///   - THEME_STATE_FOCUSED;
        ///   - THEME_STATE_DISABLED;
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public List<KeyValueOfProperty> SpinProperty
        {
            set
            {
                SetValue(SpinPropertyProperty, value);
            }
        }

        /// <summary>
        /// Sets the current value of the key pair to the spinner according to the spinner index.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public List<KeyValueOfProperty> SpinCurrentValuePropertyMaps
        {
            set
            {
                SetValue(SpinCurrentValuePropertyMapsProperty, value);
            }
        }

        /// <summary>
        /// Sets the key pair status for the delimiter.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public List<KeyValueOfProperty> DelimiterProperty
        {
            set
            {
                SetValue(DelimiterPropertyProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the theme name of the delimiter's color chip.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public string ThemeDelimiterColorChip
        {
            get
            {
                return (string)GetValue(ThemeDelimiterColorChipProperty);
            }
            set
            {
                SetValue(ThemeDelimiterColorChipProperty, value);
            }
        }

        /// <summary>
        /// Event emitted when a spinner gets focus or its value changes.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public event EventHandler<SpinControlEventArgs> SpinControlEvent
        {
            add
            {
                spinControlEventHandler += value;
            }
            remove
            {
                spinControlEventHandler -= value;
            }
        }

        /// <summary>
        /// Specifies whether number keyPad is enabled or disabled.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public virtual bool AutoLaunchNumberKeyPadEnabled
        {
            get
            {
                return (bool)GetValue(AutoLaunchNumberKeyPadEnabledProperty);
            }
            set
            {
                SetValue(AutoLaunchNumberKeyPadEnabledProperty, value);
            }
        }

        /// <summary>
        /// Sets the padding of the rootLayout which includes all other components.
        /// Minus padding splits parents view.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public Padding RootLayoutPadding
        {
            set
            {
                SetValue(RootLayoutPaddingProperty, value);
            }
        }

        /// <summary>
        /// Sets the spinner property.
        /// </summary>
        private List<KeyValueOfProperty> privateSpinProperty
        {
            // Applies property maps to spinners by index. A null list is ignored. The first index
            // out of range logs an error and stops the loop, so entries after it are not applied.
            // Keys the spinner reports it cannot change are removed from a copy of the caller's
            // map before it is applied.
            set
            {
                if (value == null)
                {
                    return;
                }
                foreach (KeyValueOfProperty pM in value)
                {
                    var index = pM.Index;
                    if (index < 0 || index >= pickerPreset.SpinArray.Count())
                    {
                        FluxLogger.ErrorP("Out of index :%d1", index);
                        return;
                    }
                    var propertyMap = new Dictionary<string, object>(pM.PropertyMap);
                    foreach (var item in new List<KeyValuePair<string, object>>(propertyMap))
                    {
                        if (!pickerPreset.SpinArray[index].CanBeChanged(item.Key))
                        {
                            propertyMap.Remove(item.Key);
                        }
                    }
                    pickerPreset.SpinArray[index].SetProperty(propertyMap);
                }
            }
        }

        /// <summary>
        /// Sets the spinner currentValue property.
        /// </summary>
        private List<KeyValueOfProperty> privateSpinCurrentValuePropertyMaps
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                foreach (KeyValueOfProperty pM in value)
                {
                    var index = pM.Index;
                    // As with SpinProperty, an out of range index stops processing the rest of the
                    // list.
                    if (index < 0 || index >= pickerPreset.SpinArray.Count())
                    {
                        FluxLogger.ErrorP("Out of index :%d1", index);
                        return;
                    }

                    // The caller's map is assigned as it is, with no CanBeChanged filtering,
                    // unlike SpinProperty.
                    pickerPreset.SpinArray[index].CurrentValuePropertyMap = pM.PropertyMap;
                }
            }
        }

        /// <summary>
        /// Sets the delimiter property.
        /// </summary>
        private List<KeyValueOfProperty> privateDelimiterProperty
        {
            // Same rules as privateSpinProperty, applied to delimiters and bounded by
            // DelimiterArray.
            set
            {
                if (value == null)
                {
                    return;
                }
                foreach (KeyValueOfProperty pM in value)
                {
                    var index = pM.Index;
                    if (index < 0 || index >= pickerPreset.DelimiterArray.Count())
                    {
                        FluxLogger.ErrorP("Out of index :%d1", index);
                        return;
                    }
                    var propertyMap = new Dictionary<string, object>(pM.PropertyMap);
                    foreach (var item in new List<KeyValuePair<string, object>>(propertyMap))
                    {
                        if (!pickerPreset.DelimiterArray[index].CanBeChanged(item.Key))
                        {
                            propertyMap.Remove(item.Key);
                        }
                    }
                    pickerPreset.DelimiterArray[index].SetProperty(propertyMap);
                }
            }
        }

        /// <summary>
        /// set the theme name of the delimiter's color chip.
        /// </summary>
        private string privateThemeDelimiterColorChip
        {
            get
            {
                return themeDelimiterColorChip;
            }
            // Stores the chip name so the bindable default can read it back, then pushes it to
            // every non-null delimiter.
            set
            {
                themeDelimiterColorChip = value;
                foreach (var item in pickerPreset.DelimiterArray)
                {
                    if (item == null)
                    {
                        continue;
                    }
                    item.ThemeTextColorChip = themeDelimiterColorChip;
                }
            }
        }

        /// <summary>
        /// Specifies whether number keyPad is enabled or disabled.
        /// </summary>
        private bool privateAutoLaunchNumberKeyPadEnabled
        {
            get
            {
                return autoLaunchNumberKeyPadEnabled;
            }
            // One value drives both keypad launch and digit handling on every spinner. OnKeyEvent
            // tests AutoProcessNumberKeyEnabled to route digits. The getter returns a readonly
            // field, so it does not reflect what was set here.
            set
            {
                foreach (var item in pickerPreset.SpinArray)
                {
                    if (item != null)
                    {
                        item.AutoLaunchNumberKeyPadEnabled = value;
                        item.AutoProcessNumberKeyEnabled = value;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the padding of the rootLayout which includes all other components.
        /// Minus padding splits parents view.
        /// </summary>
        private Padding privateRootLayoutPadding
        {
            // Does nothing until the preset has a root layout. Negative padding is passed through
            // as given.
            set
            {
                if (pickerPreset.RootLayout != null)
                {
                    pickerPreset.RootLayout.LayoutParam.Padding = value;
                }
            }
        }

        /// <summary>
        /// Dispose owned handle.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        protected override void Dispose(DisposeTypes type)
        {
            // Handlers are detached only on explicit dispose. pickerPreset is cleared after base
            // disposal, so no member that reads it may run afterwards.
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                KeyEvent -= OnKeyEvent;
                foreach (var item in pickerPreset.SpinArray)
                {
                    if (item != null)
                    {
                        item.FocusGained -= SpinFocusGained;
                        item.ValueChangedEvent -= SpinValueChangedEvent;
                    }
                }
            }
            base.Dispose(type);

            pickerPreset = null;
        }

        /// <summary>
        /// The time stamp on every raised event. Derived classes can return the picker's value in
        /// place of the clock.
        /// </summary>
        protected virtual DateTime CurrentDateTime()
        {
            return DateTime.Now;
        }

        protected virtual void UpdateDate(int num)
        {
        }

        /// <summary>
        /// Any preset that is not a PickerPresetBase throws here, so the rest of the class can read
        /// pickerPreset without a null check until Dispose.
        /// </summary>
        internal override void InitializeComponent(PresetBase preset)
        {
            pickerPreset = preset as PickerPresetBase;
            if (pickerPreset == null)
            {
                throw new ArgumentNullException($"preset was wrong : {preset}");
            }
        }

        internal virtual void UpdateCurrentValue(int num) { }

        internal virtual void SpinValueChangedEvent(object sender, SpinControlBase.ValueChangedArgs e) { }

        /// <summary>
        /// Moves focus one spinner left or right and returns true only if it moved. In Rtl layouts
        /// the key direction is mirrored, so Left steps to a higher index. The move fails at either
        /// end of the array or on an invisible spinner, and the index is then restored.
        /// </summary>
        private bool ChangeFocused(bool isLeft)
        {
            if (!((pickerPreset.SpinArray != null) && (currentSpinIndex <= pickerPreset.SpinArray.Count())) || (currentSpinIndex < 0))
            {
                return false;
            }

            // Logical left means a lower index. That is isLeft in left to right layouts, or
            // !isLeft in Rtl.
            if (isLeft && (UIDirection != UIDirection.RTL) ||
                !isLeft && (UIDirection == UIDirection.RTL))
            {   // GO Left
                // The index is changed first and undone on failure, so currentSpinIndex stays
                // unchanged when the move is refused.
                currentSpinIndex--;
                if (currentSpinIndex < 0 || !pickerPreset.SpinArray[currentSpinIndex].Visibility)
                {
                    currentSpinIndex++;
                    return false;
                }
                // The spinner just left is unfocused before the new one is focused, so only one
                // spinner shows focus.
                pickerPreset.SpinArray[currentSpinIndex + 1].Focused = false;
            }
            else
            {   // GO Right
                currentSpinIndex++;
                if (currentSpinIndex >= pickerPreset.SpinArray.Length || !pickerPreset.SpinArray[currentSpinIndex].Visibility)
                {
                    currentSpinIndex--;
                    return false;
                }
                pickerPreset.SpinArray[currentSpinIndex - 1].Focused = false;
            }
            SetFocusToSpinner();
            return true;
        }

        private bool OnKeyEvent(object source, KeyEventArgs e)
        {
            var result = false;
            // An index outside the spin array, or a null spinner at that index, leaves the key
            // unconsumed so focus handling can carry on outside the picker.
            if (!(currentSpinIndex >= 0 && currentSpinIndex < pickerPreset.SpinArray.Count()) ||
                pickerPreset.SpinArray[currentSpinIndex] == null)
            {
                return result;
            }
            // Only key presses are handled. The matching release falls through and returns false.
            if (e.Key.State == Key.StateType.Down)
            {
                // Key names are taken in vertical direction form, so the "Up" and "Down" cases
                // below act on whatever name this call returns.
                var keyPressedName = e.Key.KeyPressedNameInVerticalDirection();
                // Number keys are checked before the switch, so with auto processing on they never
                // reach the arrow handling and are always consumed.
                if (pickerPreset.SpinArray[currentSpinIndex].AutoProcessNumberKeyEnabled && CheckNumberKey(keyPressedName))
                {
                    pickerPreset.SpinArray[currentSpinIndex].UpdateCurrentValueByPressedNumberKey(keyPressedName);
                    return true;
                }
                switch (keyPressedName)
                {
                    case "Left":
                        // Leave child focus from picker component if there is no view for left in current
                        result = ChangeFocused(true);
                        break;
                    case "Right":
                        // Leave child focus from picker component if there is no view for right in current
                        result = ChangeFocused(false);
                        break;
                    // Enter moves to the next spinner like Right. On the last visible spinner it
                    // returns false, so the key is not consumed.
                    case "Return":
                    case "KP_Enter":
                        result = ChangeFocused(false);
                        break;

                    case "Up":
                        if (!pickerPreset.SpinArray[currentSpinIndex].Disabled)
                        {
                            // The animation flag is false for Up and true for Down, so the spin
                            // direction matches the value change.
                            pickerPreset.SpinArray[currentSpinIndex].PlayAnimation(false);
                            // Derived pickers apply the step through UpdateCurrentValue. In this
                            // class it does nothing, so only the animation and the event happen
                            // here.
                            UpdateCurrentValue(PLUS);
                            // The ValueChanged event is raised even if the override leaves the
                            // value unchanged. A disabled spinner raises nothing and leaves the
                            // key unconsumed.
                            AddSpinControlEvent(EventTypes.ValueChanged, currentSpinIndex);
                            result = true;
                        }
                        break;

                    case "Down":
                        if (!pickerPreset.SpinArray[currentSpinIndex].Disabled)
                        {
                            pickerPreset.SpinArray[currentSpinIndex].PlayAnimation(true);
                            UpdateCurrentValue(MINUS);
                            AddSpinControlEvent(EventTypes.ValueChanged, currentSpinIndex);
                            result = true;
                        }
                        break;

                    default:
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// BackSpace counts as a number key, so it reaches the spinner's digit handling and not the
        /// switch below.
        /// </summary>
        private bool CheckNumberKey(string keyPressedName)
        {
            if (keyPressedName == "BackSpace" ||
                keyPressedName == "0" ||
                keyPressedName == "1" ||
                keyPressedName == "2" ||
                keyPressedName == "3" ||
                keyPressedName == "4" ||
                keyPressedName == "5" ||
                keyPressedName == "6" ||
                keyPressedName == "7" ||
                keyPressedName == "8" ||
                keyPressedName == "9" ||
                keyPressedName == "KP_0" ||
                keyPressedName == "KP_1" ||
                keyPressedName == "KP_2" ||
                keyPressedName == "KP_3" ||
                keyPressedName == "KP_4" ||
                keyPressedName == "KP_5" ||
                keyPressedName == "KP_6" ||
                keyPressedName == "KP_7" ||
                keyPressedName == "KP_8" ||
                keyPressedName == "KP_9")
            {
                return true;
            }
            return false;
        }

        private void Initialize()
        {
            // State changes are not propagated to children, so spinner focus is managed only
            // through the explicit Focused calls in this class.
            EnablePropagateState = false;
            KeyEvent += OnKeyEvent;
        }

        /// <summary>
        /// Builds the spinners and delimiters through the preset and checks the result. spinCount
        /// must be at least 1 and within Constant.PickerWidth. For example, spinCount 3 reads
        /// PickerWidth[2] and expects 3 spinners and 2 delimiters. Any other shape, or any null
        /// element, throws.
        /// </summary>
        internal void CreatePicker(int spinCount, string delimiter)
        {
            pickerPreset.CreatePicker(spinCount, delimiter);

            // The width comes from a table indexed by spin count minus one. spinCount 0 gives
            // index -1 and throws before the checks below.
            pickerWidth = Constant.PickerWidth[spinCount - 1];

            if (pickerPreset.DelimiterArray == null || pickerPreset.SpinArray == null
                || pickerPreset.SpinArray.Count() != spinCount
                || (spinCount > 1 && pickerPreset.DelimiterArray == null)
                || (pickerPreset.DelimiterArray != null && pickerPreset.DelimiterArray.Count() != spinCount - 1))
            {
                throw new ArgumentNullException("SpinArray create fail");
            }

            foreach (var item in pickerPreset.DelimiterArray)
            {
                if (item == null)
                {
                    throw new ArgumentNullException("DelimiterArray create fail");
                }
            }
            foreach (var item in pickerPreset.SpinArray)
            {
                if (item == null)
                {
                    throw new ArgumentNullException("SpinArray create fail");
                }
                // Handlers are attached only after every element has been checked. Dispose
                // detaches the same two handlers.
                item.FocusGained += SpinFocusGained;
                item.ValueChangedEvent += SpinValueChangedEvent;
            }
        }

        /// <summary>
        /// Keeps currentSpinIndex in step when a spinner gains focus by itself, for example through
        /// FocusManager. If the picker already has focus, focus is reapplied and a FocusChanged
        /// event is raised. Otherwise focus is pulled to the picker, and OnFocusGained then focuses
        /// the spinner.
        /// </summary>
        private void SpinFocusGained(object sender, EventArgs e)
        {
            var spin = sender as SpinControlV;
            if (spin != null)
            {
                for (int i = 0; i < pickerPreset.SpinArray.Count(); i++)
                {
                    if (spin == pickerPreset.SpinArray[i])
                    {
                        currentSpinIndex = i;
                    }
                    else
                    {
                        pickerPreset.SpinArray[i].Focused = false;
                    }
                }
                if (Focused)
                {
                    SetFocusToSpinner();
                }
                else
                {
                    FocusManager.Instance.SetCurrentFocusView(this);
                }
            }
        }

        /// <summary>
        /// Args are built only when someone is subscribed, so CurrentDateTime is not called
        /// otherwise.
        /// </summary>
        private void AddSpinControlEvent(EventTypes eventType, int index)
        {
            if (spinControlEventHandler != null)
            {
                SpinControlEventArgs args = new SpinControlEventArgs(this);
                args.EventType = eventType;
                args.SpinControlIndex = index;
                args.CurrentDateTime = CurrentDateTime();
                spinControlEventHandler(this, args);
            }
        }

        /// <summary>
        /// Callers must make sure currentSpinIndex is in range, because no check is done here.
        /// </summary>
        private void SetFocusToSpinner()
        {
            pickerPreset.SpinArray[currentSpinIndex].Focused = true;
            AddSpinControlEvent(EventTypes.FocusChanged, currentSpinIndex);
        }

        /// <summary>
        /// The Property of SpinProperty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SpinPropertyProperty = BindableProperty.Create(
                "SpinProperty", typeof(List<KeyValueOfProperty>), typeof(PickerBase), default(List<KeyValueOfProperty>),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    PickerBase pickerBase = (PickerBase)bindable;
                    pickerBase.privateSpinProperty = (List<KeyValueOfProperty>)newValue;
                });

        /// <summary>
        /// The Property of SpinCurrentValuePropertyMaps.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SpinCurrentValuePropertyMapsProperty = BindableProperty.Create(
                "SpinCurrentValuePropertyMaps", typeof(List<KeyValueOfProperty>), typeof(PickerBase), default(List<KeyValueOfProperty>),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    PickerBase pickerBase = (PickerBase)bindable;
                    pickerBase.privateSpinCurrentValuePropertyMaps = (List<KeyValueOfProperty>)newValue;
                });

        /// <summary>
        /// The Property of DelimiterProperty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty DelimiterPropertyProperty = BindableProperty.Create(
                "DelimiterProperty", typeof(List<KeyValueOfProperty>), typeof(PickerBase), default(List<KeyValueOfProperty>),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    PickerBase pickerBase = (PickerBase)bindable;
                    pickerBase.privateDelimiterProperty = (List<KeyValueOfProperty>)newValue;
                });

        /// <summary>
        /// The Property of ThemeDelimiterColorChip.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ThemeDelimiterColorChipProperty = BindableProperty.Create(
                "ThemeDelimiterColorChip", typeof(string), typeof(PickerBase), default(string),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    PickerBase pickerBase = (PickerBase)bindable;
                    pickerBase.privateThemeDelimiterColorChip = (string)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    PickerBase pickerBase = (PickerBase)bindable;
                    return pickerBase.privateThemeDelimiterColorChip;
                });

        /// <summary>
        /// The Property of AutoLaunchNumberKeyPadEnabled.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AutoLaunchNumberKeyPadEnabledProperty = BindableProperty.Create(
                "AutoLaunchNumberKeyPadEnabled", typeof(bool), typeof(PickerBase), default(bool),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    PickerBase pickerBase = (PickerBase)bindable;
                    pickerBase.privateAutoLaunchNumberKeyPadEnabled = (bool)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    PickerBase pickerBase = (PickerBase)bindable;
                    return pickerBase.privateAutoLaunchNumberKeyPadEnabled;
                });

        /// <summary>
        /// The Property of RootLayoutPadding.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty RootLayoutPaddingProperty = BindableProperty.Create(
                "RootLayoutPadding", typeof(Padding), typeof(PickerBase), default(Padding),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    PickerBase pickerBase = (PickerBase)bindable;
                    pickerBase.privateRootLayoutPadding = (Padding)newValue;
                });
    }
}
