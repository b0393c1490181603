/*
 * Implements a popup control with a title, a message, a custom content area and a row of buttons,
 * all held by a PopupPresetBase taken from the base class's preset. Each public bindable property
 * forwards its change to a private property that edits the matching preset part. When visible
 * content changes, that private property calls UpdateLayoutInternal, which leaves the root layout
 * sizing to virtual hooks that subclasses override. Buttons are created and destroyed by
 * UpdateButtonCount. Each button gets focus, key and execute handlers that derive a zero-based
 * index from the button's name and raise ButtonEvent. Initialize must run before any property is
 * set, because the private setters use popupBasePreset without a null check; Dispose detaches the
 * handlers and then clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Hidden from editor completion; subclasses tune the root layout through UpdateRootLayoutSize,
    /// GetRootLayoutMinHeight and GetRootLayoutMaxHeight.
    /// </summary>
    [EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public class PopupBase : PopupToastBase
    {
        /// <summary>
        /// Plays the appear and disappear animations. It is created in Initialize, then disposed
        /// and set to null on explicit Dispose, which is why every use goes through the
        /// null-conditional operator.
        /// </summary>
        private PopupUtility popupUtility;

        /// <summary>
        /// Delegate behind ButtonEvent; EmitButtonEvent skips building arguments while it is null.
        /// </summary>
        private EventHandler<ButtonEventArgs> buttonEventHandler = null;

        /// <summary>
        /// Zero-based index of the button that last had focus. OnButtonFocusGained writes it
        /// directly, the private FocusedButtonIndex setter writes it after a bounds check, and
        /// OnFocusGained reads it to hand focus back to that button.
        /// </summary>
        private int focusedButtonIndex = 0;

        /// <summary>
        /// Stays null until a URL is set or the private getter first runs; that getter then fills
        /// in the common popup background path.
        /// </summary>
        private string normalBackgroundImageURL = null;

        /// <summary>
        /// Set by a Return or KP_Enter key-down and required by the matching key-up before a click
        /// is raised. It is one flag shared by all buttons, not one per button.
        /// </summary>
        private bool hasReceivedPressKey = false;


        /// <summary>
        /// The base preset cast to PopupPresetBase in Initialize and set to null at the end of
        /// Dispose. Every private setter and public method dereferences it, so they may only run
        /// between those two points.
        /// </summary>
        internal PopupPresetBase popupBasePreset = null;


        /// <summary>
        /// The base constructor runs first and builds the preset from this name. Initialize then
        /// requires that preset to be a PopupPresetBase and throws ArgumentNullException, with the
        /// preset in its message, when it is not.
        /// </summary>
        public PopupBase(string preset) : base(preset)
        {
            FluxLogger.Info($"preset = {preset}");

            Initialize();
        }


        /// <summary>
        /// Carries the event kind and button index. The constructor ignores its argument, and
        /// EmitButtonEvent fills both fields through an object initializer.
        /// </summary>
        public class ButtonEventArgs : EventArgs
        {
            public EventTypes EventType;

            /// <summary>
            /// Zero-based, computed by GetButtonIndex from the last character of the button's name.
            /// </summary>
            public int ButtonIndex;

            public ButtonEventArgs(PopupBase control)
            {
            }
        }

        /// <summary>
        /// ButtonFocusChanged comes from a button gaining focus. ButtonClicked comes either from a
        /// button's Execute event or from a Return or KP_Enter key-up that follows a key-down.
        /// </summary>
        public enum EventTypes
        {
            ButtonFocusChanged,
            ButtonClicked
        }

        /// <summary>
        /// Explicit accessors over a plain delegate field; subscribers run synchronously inside
        /// EmitButtonEvent, on the thread that raised the button event.
        /// </summary>
        public event EventHandler<ButtonEventArgs> ButtonEvent
        {
            add
            {
                buttonEventHandler += value;
            }
            remove
            {
                buttonEventHandler -= value;
            }
        }

        #region Bindable Properties / public properties

        /// <summary>
        /// Each bindable property here follows the same pattern: propertyChanged passes the new
        /// value to a private property that edits the preset. For the first seven, the default
        /// value creator reads the same private property, so GetValue before any set reports what
        /// the preset currently holds, such as the message label's text.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MessageTextProperty = BindableProperty.Create(nameof(MessageText),
            typeof(string), typeof(PopupBase), default(string),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (PopupBase)bindable;
                control.privateMessageText = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var control = (PopupBase)bindable;
                return control.privateMessageText;
            });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(nameof(TitleText),
            typeof(string), typeof(PopupBase), default(string),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (PopupBase)bindable;
                control.privateTitleText = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var control = (PopupBase)bindable;
                return control.privateTitleText;
            });

        /// <summary>
        /// A change in count makes the private setter create or destroy buttons, relayout, and
        /// focus the first button.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ButtonCountProperty = BindableProperty.Create(nameof(ButtonCount),
            typeof(int), typeof(PopupBase), default(int),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (PopupBase)bindable;
                control.privateButtonCount = (int)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var control = (PopupBase)bindable;
                return control.privateButtonCount;
            });

        /// <summary>
        /// The private setter accepts only 0 to ButtonCount - 1 and moves the platform focus to
        /// that button.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty FocusedButtonIndexProperty = BindableProperty.Create(nameof(FocusedButtonIndex),
            typeof(int), typeof(PopupBase), default(int),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (PopupBase)bindable;
                control.privateFocusedButtonIndex = (int)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var control = (PopupBase)bindable;
                return control.privateFocusedButtonIndex;
            });

        /// <summary>
        /// Applied only when positive and only when the preset has a custom area.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CustomHeightProperty = BindableProperty.Create(nameof(CustomHeight),
            typeof(int), typeof(PopupBase), default(int),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (PopupBase)bindable;
                control.privateCustomHeight = (int)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var control = (PopupBase)bindable;
                return control.privateCustomHeight;
            });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ThemeCustomAreaColorChipProperty = BindableProperty.Create(nameof(ThemeCustomAreaColorChip),
            typeof(string), typeof(PopupBase), default(string),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (PopupBase)bindable;
                control.privateThemeCustomAreaColorChip = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var control = (PopupBase)bindable;
                return control.privateThemeCustomAreaColorChip;
            });


        /// <summary>
        /// Used as the background image only while high contrast is off.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty BackgroundImageURLProperty = BindableProperty.Create(nameof(BackgroundImageURL),
            typeof(string), typeof(PopupBase), default(string),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (PopupBase)bindable;
                control.privateBackgroundImageURL = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var control = (PopupBase)bindable;
                return control.privateBackgroundImageURL;
            });

        /// <summary>
        /// Has no default value creator because the property is write-only; each new value is added
        /// to the custom area.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CustomContentProperty = BindableProperty.Create(nameof(CustomContent),
            typeof(ComponentBase), typeof(PopupBase), default(ComponentBase),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (PopupBase)bindable;
                control.privateCustomContent = (ComponentBase)newValue;
            },
            defaultValueCreator: null);


        /// <summary>
        /// This property and the ones after it have no default value creator and back write-only
        /// public properties that only push values into the preset.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TitlePropertyMapProperty = BindableProperty.Create(nameof(TitlePropertyMap),
            typeof(Dictionary<string, object>), typeof(PopupBase), default(Dictionary<string, object>),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (PopupBase)bindable;
                control.privateTitlePropertyMap = (Dictionary<string, object>)newValue;
            },
            defaultValueCreator: null);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TitleOverflowOptionProperty = BindableProperty.Create(nameof(TitleOverflowOption),
            typeof(int), typeof(PopupBase), default(int),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (PopupBase)bindable;
                control.privateTitleOverflowOption = (int)newValue;
            },
            defaultValueCreator: null);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MessagePropertyMapProperty = BindableProperty.Create(nameof(MessagePropertyMap),
            typeof(Dictionary<string, object>), typeof(PopupBase), default(Dictionary<string, object>),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (PopupBase)bindable;
                control.privateMessagePropertyMap = (Dictionary<string, object>)newValue;
            },
            defaultValueCreator: null);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MessageOverflowOptionProperty = BindableProperty.Create(nameof(MessageOverflowOption),
            typeof(int), typeof(PopupBase), default(int),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (PopupBase)bindable;
                control.privateMessageOverflowOption = (int)newValue;
            },
            defaultValueCreator: null);


        /// <summary>
        /// Each KeyValueOfProperty pairs a zero-based button Index with a PropertyMap; the three
        /// button map properties share the same index validation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ButtonPropertyMapsProperty = BindableProperty.Create(nameof(ButtonPropertyMaps),
            typeof(List<KeyValueOfProperty>), typeof(PopupBase), default(List<KeyValueOfProperty>),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (PopupBase)bindable;
                control.privateButtonPropertyMaps = (List<KeyValueOfProperty>)newValue;
            },
            defaultValueCreator: null);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ButtonIconPropertyMapsProperty = BindableProperty.Create(nameof(ButtonIconPropertyMaps),
            typeof(List<KeyValueOfProperty>), typeof(PopupBase), default(List<KeyValueOfProperty>),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (PopupBase)bindable;
                control.privateButtonIconPropertyMaps = (List<KeyValueOfProperty>)newValue;
            },
            defaultValueCreator: null);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ButtonLabelPropertyMapsProperty = BindableProperty.Create(nameof(ButtonLabelPropertyMaps),
            typeof(List<KeyValueOfProperty>), typeof(PopupBase), default(List<KeyValueOfProperty>),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (PopupBase)bindable;
                control.privateButtonLabelPropertyMaps = (List<KeyValueOfProperty>)newValue;
            },
            defaultValueCreator: null);


        /// <summary>
        /// Overrides the base message text so that reads and writes go through the bindable
        /// property and reach the preset's Message label.
        /// </summary>
        public override string MessageText
        {
            get
            {
                return (string)GetValue(MessageTextProperty);
            }
            set
            {
                SetValue(MessageTextProperty, value);
            }
        }

        public string TitleText
        {
            get
            {
                return (string)GetValue(TitleTextProperty);
            }
            set
            {
                SetValue(TitleTextProperty, value);
            }
        }

        /// <summary>
        /// Setting it to a different non-negative value rebuilds the button row; for example, going
        /// from 2 to 3 creates one extra button and then focuses button 0.
        /// </summary>
        public int ButtonCount
        {
            get
            {
                return (int)GetValue(ButtonCountProperty);
            }
            set
            {
                SetValue(ButtonCountProperty, value);
            }
        }

        public int FocusedButtonIndex
        {
            get
            {
                return (int)GetValue(FocusedButtonIndexProperty);
            }
            set
            {
                SetValue(FocusedButtonIndexProperty, value);
                // The toolkit calls a property's change handler on every set: the same index set again focuses its button.
                privateFocusedButtonIndex = value;
            }
        }

        /// <summary>
        /// Unit height of the custom area. The getter reports 0 when the preset has no custom area.
        /// </summary>
        public int CustomHeight
        {
            get
            {
                return (int)GetValue(CustomHeightProperty);
            }
            set
            {
                SetValue(CustomHeightProperty, value);
            }
        }

        public string ThemeCustomAreaColorChip
        {
            get
            {
                return (string)GetValue(ThemeCustomAreaColorChipProperty);
            }
            set
            {
                SetValue(ThemeCustomAreaColorChipProperty, value);
            }
        }

        /// <summary>
        /// Until a value is set, the getter yields the common popup background path through the
        /// default value creator.
        /// </summary>
        public string BackgroundImageURL
        {
            get
            {
                return (string)GetValue(BackgroundImageURLProperty);
            }
            set
            {
                SetValue(BackgroundImageURLProperty, value);
            }
        }

        /// <summary>
        /// Adds the given component to the custom area. Earlier components stay, because the
        /// private setter only calls Add.
        /// </summary>
        public ComponentBase CustomContent
        {
            set
            {
                SetValue(CustomContentProperty, value);
            }
        }

        public Dictionary<string, object> TitlePropertyMap
        {
            set
            {
                SetValue(TitlePropertyMapProperty, value);
            }
        }

        public int TitleOverflowOption
        {
            set
            {
                SetValue(TitleOverflowOptionProperty, value);
            }
        }

        public Dictionary<string, object> MessagePropertyMap
        {
            set
            {
                SetValue(MessagePropertyMapProperty, value);
            }
        }

        public int MessageOverflowOption
        {
            set
            {
                SetValue(MessageOverflowOptionProperty, value);
            }
        }

        public List<KeyValueOfProperty> ButtonPropertyMaps
        {
            set
            {
                SetValue(ButtonPropertyMapsProperty, value);
            }
        }

        public List<KeyValueOfProperty> ButtonIconPropertyMaps
        {
            set
            {
                SetValue(ButtonIconPropertyMapsProperty, value);
            }
        }

        public List<KeyValueOfProperty> ButtonLabelPropertyMaps
        {
            set
            {
                SetValue(ButtonLabelPropertyMapsProperty, value);
            }
        }

        #endregion

        #region bindable properties methods

        /// <summary>
        /// The getter returns null when the preset has no Message label.
        /// </summary>
        private string privateMessageText
        {
            get
            {
                return popupBasePreset.Message?.Text;
            }
            // Setting the same text returns early without touching visibility or layout.
            // Otherwise, null or empty text hides the label and any other text shows it, followed
            // by a relayout. Nothing happens when Message is absent.
            set
            {
                FluxLogger.Info($"MessageText : {value}, Message.Text:{popupBasePreset.Message?.Text}");
                if (popupBasePreset.Message != null)
                {
                    if (popupBasePreset.Message.Text == value)
                    {
                        return;
                    }
                    popupBasePreset.Message.Text = value;

                    if (String.IsNullOrEmpty(popupBasePreset.Message.Text))
                    {
                        popupBasePreset.Message.Hide();
                    }
                    else
                    {
                        popupBasePreset.Message.Show();
                    }
                    UpdateLayoutInternal();
                }
            }
        }

        /// <summary>
        /// The getter returns null when the preset has no Title label.
        /// </summary>
        private string privateTitleText
        {
            get
            {
                return popupBasePreset.Title?.Text;
            }
            set
            {
                FluxLogger.Info($"TitleText : {value}");
                if (popupBasePreset.Title != null)
                {
                    // The text is assigned for every preset. Visibility and relayout follow the
                    // text only for the P_PopupLargeBottom_02 preset; other presets keep the
                    // title's current visibility.
                    popupBasePreset.Title.Text = value;

                    if (presetName.Equals("P_PopupLargeBottom_02"))
                    {
                        if (String.IsNullOrEmpty(popupBasePreset.Title.Text))
                        {
                            popupBasePreset.Title.Hide();
                        }
                        else
                        {
                            popupBasePreset.Title.Show();
                        }
                        UpdateLayoutInternal();
                    }
                }
            }
        }

        /// <summary>
        /// Reports the live button list size, or 0 when the preset has no list.
        /// </summary>
        private int privateButtonCount
        {
            get
            {
                return (popupBasePreset.ButtonList != null) ? popupBasePreset.ButtonList.Count : 0;
            }
            set
            {
                FluxLogger.Info($"ButtonCount : {value}");
                // When ButtonList is null, the lifted comparison null == value is false, so a
                // value of 0 still reaches UpdateButtonCount(0, 0), which hides the button layout.
                if ((popupBasePreset.ButtonList?.Count == value) || (value < 0))
                {
                    return;
                }
                UpdateButtonCount(privateButtonCount, value);
                UpdateLayout();
                // Goes through the public setter so focus moves to the first button; with zero
                // buttons there is no button 0, so focus stays where it is.
                FocusedButtonIndex = 0;
            }
        }

        private int privateFocusedButtonIndex
        {
            get
            {
                return focusedButtonIndex;
            }
            set
            {
                // The bound is the bindable ButtonCount, not the list size. For example, with 3
                // buttons the values 0–2 are accepted and 3 or -1 are ignored.
                if ((value < 0) || (value >= ButtonCount))
                {
                    return;
                }

                focusedButtonIndex = value;

                var button = GetButton(focusedButtonIndex);
                if (button != null)
                {
                    FocusManager.Instance.SetCurrentFocusView(button);
                }
            }
        }

        private int privateCustomHeight
        {
            get
            {
                // Reports 0 when the preset has no custom area.
                return (popupBasePreset.Custom != null) ? popupBasePreset.Custom.UnitSizeHeight : 0;
            }
            set
            {
                // Zero and negative heights are ignored, so the custom height cannot be reset to 0
                // through this property.
                if (value <= 0)
                {
                    return;
                }
                if (popupBasePreset.Custom == null)
                {
                    return;
                }
                FluxLogger.Info($"custom.H customHeight = {value}");
                // Relayout only runs when the height actually changes.
                if (popupBasePreset.Custom.UnitSizeHeight != value)
                {
                    popupBasePreset.Custom.UnitSizeHeight = value;
                    UpdateLayoutInternal();
                }
            }
        }

        private string privateThemeCustomAreaColorChip
        {
            get
            {
                return (popupBasePreset.Custom != null) ? popupBasePreset.Custom.ThemeBackgroundColorChip : null;
            }
            set
            {
                // Dropped silently when the preset has no custom area.
                if (popupBasePreset.Custom != null)
                {
                    popupBasePreset.Custom.ThemeBackgroundColorChip = value;
                }
            }
        }

        private string privateBackgroundImageURL
        {
            get
            {
                // Fills in the common background path lazily on the first read, then returns the
                // cached value.
                normalBackgroundImageURL ??= ResourceUtility.GetCommonResourcePath("i_img_popup_bg.9.webp");

                return normalBackgroundImageURL;
            }
            set
            {
                // The value is cached first, so UpdateBackgroundImage can pick it up right away.
                normalBackgroundImageURL = value;
                UpdateBackgroundImage();
            }
        }

        private ComponentBase privateCustomContent
        {
            set
            {
                // Each value is added as a further child; the text enlarge pass then covers the
                // whole custom subtree, not only the new component. The area is then shown and
                // relaid out.
                var custom = popupBasePreset.Custom;
                if (custom != null)
                {
                    custom.Add(value);

                    UpdateTextEnlargeSpec(custom);

                    custom.Show();
                    UpdateLayoutInternal();
                }
            }
        }

        private Dictionary<string, object> privateTitlePropertyMap
        {
            set
            {
                // A null map leaves the title as it is.
                if (value == null)
                {
                    return;
                }
                if (popupBasePreset.Title != null)
                {
                    // Keys the target refuses are dropped from a copy, so the caller's map stays
                    // as it is.
                    value = new Dictionary<string, object>(value);
                    // Enumerates a snapshot of the pairs, because removing keys from a dictionary
                    // while enumerating that same dictionary throws InvalidOperationException.
                    foreach (var item in new List<KeyValuePair<string, object>>(value))
                    {
                        if (!popupBasePreset.Title.CanBeChanged(item.Key))
                        {
                            value.Remove(item.Key);
                        }
                    }
                    popupBasePreset.Title.SetProperty(value);
                }
            }
        }

        private int privateTitleOverflowOption
        {
            set
            {
                // Ignored when the preset has no Title label.
                if (popupBasePreset.Title != null)
                {
                    popupBasePreset.Title.OverflowOption = value;
                }
            }
        }

        private Dictionary<string, object> privateMessagePropertyMap
        {
            set
            {
                // A null map leaves the message as it is.
                if (value == null)
                {
                    return;
                }
                if (popupBasePreset.Message != null)
                {
                    // Same filtering as for the title: refused keys are removed from a copy.
                    value = new Dictionary<string, object>(value);
                    // The loop also needs a snapshot, because it removes keys from the dictionary
                    // it reads.
                    foreach (var item in new List<KeyValuePair<string, object>>(value))
                    {
                        if (!popupBasePreset.Message.CanBeChanged(item.Key))
                        {
                            value.Remove(item.Key);
                        }
                    }
                    popupBasePreset.Message.SetProperty(value);
                }
            }
        }

        private int privateMessageOverflowOption
        {
            set
            {
                // Ignored when the preset has no Message label.
                if (popupBasePreset.Message != null)
                {
                    popupBasePreset.Message.OverflowOption = value;
                }
            }
        }

        private List<KeyValueOfProperty> privateButtonPropertyMaps
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                // Items are applied in order, and the first out-of-range index logs an error and
                // stops the loop. For example, with 2 buttons and indices 0, 3 and 1, button 0 is
                // updated, 3 stops the loop, and button 1 is never reached.
                foreach (var item in value)
                {
                    var index = item.Index;
                    if ((index < 0) || (index >= ButtonCount))
                    {
                        FluxLogger.Error($"Out of index :{index}");
                        return;
                    }
                    var button = GetButton(index);
                    if (button != null)
                    {
                        // Refused keys are dropped from a copy, so the item's own map stays as it
                        // is.
                        var propertyMap = new Dictionary<string, object>(item.PropertyMap);
                        // Reads the item's own map while removing keys from the copy, so no
                        // snapshot is needed here.
                        foreach (var child in item.PropertyMap)
                        {
                            if (!button.CanBeChanged(child.Key))
                            {
                                propertyMap.Remove(child.Key);
                            }
                        }
                        button.SetProperty(propertyMap);
                    }
                }
            }
        }

        private List<KeyValueOfProperty> privateButtonIconPropertyMaps
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                // Same in-order, stop-at-first-bad-index rule. The icon map is assigned as given,
                // without the CanBeChanged filtering used for the button's own map.
                foreach (var item in value)
                {
                    var index = item.Index;
                    if ((index < 0) || (index >= ButtonCount))
                    {
                        FluxLogger.Error($"Out of index :{index}");
                        return;
                    }
                    var button = GetButton(index);
                    if (button != null)
                    {
                        button.IconPropertyMap = item.PropertyMap;
                    }
                }
            }
        }

        private List<KeyValueOfProperty> privateButtonLabelPropertyMaps
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                // Same in-order, stop-at-first-bad-index rule. The label map is assigned as given,
                // without filtering.
                foreach (var item in value)
                {
                    var index = item.Index;
                    if ((index < 0) || (index >= ButtonCount))
                    {
                        FluxLogger.Error($"Out of index :{index}");
                        return;
                    }
                    var button = GetButton(index);
                    if (button != null)
                    {
                        button.LabelPropertyMap = item.PropertyMap;
                    }
                }
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Shows the custom area, adds the view, turns off text enlargement in the whole custom
        /// subtree and relays out. Nothing happens when the preset has no custom area.
        /// </summary>
        public void AddToCustom(View child)
        {
            var custom = popupBasePreset.Custom;
            if (custom != null)
            {
                custom.Show();

                custom.Add(child);
                UpdateTextEnlargeSpec(custom);

                UpdateLayoutInternal();
            }
        }

        /// <summary>
        /// A null child is allowed and only re-checks whether the area is empty. The area is hidden
        /// and relaid out only when no children remain; removing one of several children does not
        /// trigger a relayout.
        /// </summary>
        public void RemoveFromCustom(View child)
        {
            var custom = popupBasePreset.Custom;
            if (custom != null)
            {
                if (child != null)
                {
                    custom.Remove(child);
                }

                if (custom.ChildCount == 0)
                {
                    custom.Hide();

                    UpdateLayoutInternal();
                }
            }
        }

        /// <summary>
        /// An index outside the current button list is ignored, because GetButton returns null.
        /// </summary>
        public void SetButtonText(int index, string text)
        {
            var button = GetButton(index);
            if (button != null)
            {
                button.Text = text;
            }
        }

        /// <summary>
        /// Returns null for an index outside the current button list.
        /// </summary>
        public string GetButtonText(int index)
        {
            var button = GetButton(index);
            return (button != null) ? button.Text : null;
        }

        /// <summary>
        /// Sets the label and the icon together; an invalid index is ignored.
        /// </summary>
        public void SetButtonTextAndIconUrl(int index, string text, string url)
        {
            var button = GetButton(index);
            if (button != null)
            {
                button.Text = text;
                button.IconResourceURL = url;
            }
        }

        /// <summary>
        /// Pass false to enable the button again; an invalid index is ignored.
        /// </summary>
        public void DisableButton(int index, bool disabled = true)
        {
            var button = GetButton(index);
            if (button != null)
            {
                button.Disabled = disabled;
            }
        }

        /// <summary>
        /// this method does nothing in this class.
        /// </summary>
        public override void OnFocusGained()
        {
            // Do nothing
        }

        /// <summary>
        /// The popup given the focus hands it on to its focused button; one without buttons keeps it.
        /// </summary>
        protected override void OnFocusGained(object sender, EventArgs e)
        {
            base.OnFocusGained(sender, e);
            // Goes through the private setter rather than the field so the bounds check and the
            // focus move both run. For example, if the second button last had focus, the field
            // holds 1 and button 1 gets focus again.
            privateFocusedButtonIndex = focusedButtonIndex;
        }

        /// <summary>
        /// this method does nothing in this class.
        /// </summary>
        public override void OnFocusLost()
        {
            // Do nothing
        }

        /// <summary>
        /// Trigger to update the layout.
        /// </summary>
        public override void UpdateLayout()
        {
            // Public entry point that runs the same guarded relayout as the property setters.
            UpdateLayoutInternal();
        }

        #endregion

        #region dispose and callbacks overrides

        protected override void Dispose(DisposeTypes type)
        {
            // Repeated Dispose calls return here.
            if (disposed)
            {
                return;
            }

            // Only explicit disposal detaches the handlers that Initialize and UpdateButtonCount
            // attached, and disposes the animation helper.
            if (type == DisposeTypes.Explicit)
            {
                if (popupBasePreset.RootLayout != null)
                {
                    popupBasePreset.RootLayout.TouchEvent -= OnLayoutTouchEvent;
                }
                foreach (var button in popupBasePreset.ButtonList)
                {
                    button.FocusGained -= OnButtonFocusGained;
                    button.KeyEvent -= OnKeyEvent;
                    button.Execute -= OnPopupButtonExecute;
                }

                Window.Instance.Resized -= WindowResized;
                VisibilityChanged -= OnVisibilityChanged;
                AddedToWindow -= OnAddedToWindow;
                // NeedRestoreKey is reached through the type name, so it is state shared by every
                // popup. Disposal sets it the same way hiding the popup does.
                PopupUtility.NeedRestoreKey = true;
                popupUtility?.Dispose();
                popupUtility = null;
            }

            base.Dispose(type);
            // Cleared on both dispose paths after the base disposal, so later property sets on
            // this instance dereference null.
            popupBasePreset = null;
        }

        /// <summary>
        /// Chooses the background again, since high contrast forces the common image.
        /// </summary>
        protected override void OnHighContrastChanged(object sender, EventArgs e)
        {
            UpdateBackgroundImage();
        }

        #endregion

        #region animations

        /// <summary>
        /// No animator player is returned for either direction; the appear and disappear animations
        /// are played through PopupUtility instead.
        /// </summary>
        internal override FluxAnimationPlayer GetAppearAnimator()
        {
            return null;
        }

        internal override FluxAnimationPlayer GetDisappearAnimator()
        {
            return null;
        }

        internal override void PlayAppearAnimation()
        {
            popupUtility?.PlayAppearAnimation(this);
        }

        internal override void PlayDisappearAnimation()
        {
            popupUtility?.PlayDisappearAnimation(this);
        }
        #endregion

        #region internal methods

        /// <summary>
        /// Replays the appear animation through the helper, the same call that Initialize and
        /// WindowResized make.
        /// </summary>
        internal override void ApplyScaleValue()
        {
            popupUtility?.PlayAppearAnimation(this);
        }

        /// <summary>
        /// Clamps the popup's unit size into the root layout's minimum and maximum. For example, a
        /// width of 1200 with limits 800–1000 becomes Min(1200, 1000) = 1000, and Max(1000, 800)
        /// keeps 1000. Nothing happens without a root layout.
        /// </summary>
        internal void AdjustComponentSizeByMaxMinSize()
        {
            Layout rootLayout = popupBasePreset.RootLayout;
            if (rootLayout != null)
            {
                UnitSizeWidth = Clamp(UnitSizeWidth, rootLayout.MinimumUnitSize.Width, rootLayout.MaximumUnitSize.Width);
                UnitSizeHeight = Clamp(UnitSizeHeight, rootLayout.MinimumUnitSize.Height, rootLayout.MaximumUnitSize.Height);
                FluxLogger.Info($"UnitSizeHeight = {UnitSizeHeight}, rootLayout.MinimumUnitSize.Height = {rootLayout.MinimumUnitSize.Height}");
            }
        }

        /// <summary>
        /// Hook called at the end of UpdateLayoutInternal; it does nothing here.
        /// </summary>
        internal virtual void UpdateRootLayoutSize()
        {

        }

        /// <summary>
        /// Hook for the landscape branch of UpdateRootLayoutSizeForLargeStylePopup. Zero or less
        /// means use the popup's own UnitSizeHeight.
        /// </summary>
        internal virtual int GetRootLayoutMinHeight()
        {
            return 0;
        }

        /// <summary>
        /// Get max height of popup
        /// </summary>
        /// <returns>Return max height of popup</returns>
        internal virtual int GetRootLayoutMaxHeight()
        {
            // Zero or less has the same meaning in the portrait branch: fall back to
            // UnitSizeHeight.
            return 0;
        }

        #endregion

        #region private methods of methods and callbacks

        private void Initialize()
        {
            // Must come first; every later step and every property setter relies on this cast
            // having succeeded.
            popupBasePreset = preset as PopupPresetBase;
            if (popupBasePreset == null)
            {
                throw new ArgumentNullException($"preset was wrong : {preset}");
            }

            popupUtility = new PopupUtility();
            // The appear animation is started at construction; it is replayed on window resize and
            // on ApplyScaleValue.
            popupUtility?.PlayAppearAnimation(this);

            if (popupBasePreset.RootLayout != null)
            {
                // Without a root layout no touch handler is attached, and Dispose checks for the
                // same case before detaching.
                popupBasePreset.RootLayout.TouchEvent += OnLayoutTouchEvent;
            }

            Window.Instance.Resized += WindowResized;

            AddedToWindow += OnAddedToWindow;
            VisibilityChanged += OnVisibilityChanged;
        }

        void OnAddedToWindow(object sender, EventArgs e)
        {
            // Records in the shared flag whether the popup was hidden at the moment it joined the
            // window.
            PopupUtility.NeedRestoreKey = !Visibility;
        }

        void OnVisibilityChanged(object sender, VisibilityChangedEventArgs e)
        {
            // Keeps the shared flag in step with visibility: true while hidden, false while shown.
            PopupUtility.NeedRestoreKey = !e.Visibility;
        }

        private bool OnLayoutTouchEvent(object source, TouchEventArgs e)
        {
            // Returning true marks every touch on the root layout as consumed.
            return true;
        }

        private void OnPopupButtonExecute(object sender, ExecuteEventArgs e)
        {
            if (sender is ButtonBase button)
            {
                // Focus moves to the executed button first, so its focus handler also raises
                // ButtonFocusChanged, before the click sound, the press animation and
                // ButtonClicked.
                FocusManager.Instance.SetCurrentFocusView(button);

                AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
                button.PlayPressFeedbackAnimation();

                int idx = GetButtonIndex(button);
                FluxLogger.Info($"-------------, button.name = {button.Name}, idx = {idx}, FocusButtonIndex = {FocusedButtonIndex}");
                EmitButtonEvent(EventTypes.ButtonClicked, idx);
            }
        }

        private void UpdateLayoutInternal()
        {
            // Relayout is skipped while either unit dimension is zero or negative, for example
            // before a size has been assigned.
            if ((UnitSizeWidth <= 0) || (UnitSizeHeight <= 0))
            {
                return;
            }

            // The background's explicit size is reset to 0 before the subclass hook resizes the
            // root layout.
            if (popupBasePreset.Background != null)
            {
                popupBasePreset.Background.SizeWidth = 0;
                popupBasePreset.Background.SizeHeight = 0;
            }

            UpdateRootLayoutSize();
        }

        internal void UpdateRootLayoutSizeForLargeStylePopup()
        {
            // Does nothing when there is no window size or no root layout.
            Size2D windowSize = Window.Instance.Size;
            if ((windowSize == null) || (popupBasePreset.RootLayout == null))
            {
                return;
            }

            int rootLayoutHeight;
            // Width greater than height counts as landscape; a square window takes the else
            // branch. For example, 1920×1080 takes the maximum width and GetRootLayoutMinHeight.
            // If that hook returns 0, as the default does, UnitSizeHeight is used instead.
            if (windowSize.Width > windowSize.Height)
            {
                popupBasePreset.RootLayout.UnitSizeWidth = popupBasePreset.RootLayout.MaximumUnitSize.Width;
                rootLayoutHeight = GetRootLayoutMinHeight();
            }
            else
            {
                popupBasePreset.RootLayout.UnitSizeWidth = popupBasePreset.RootLayout.MinimumUnitSize.Width;
                rootLayoutHeight = GetRootLayoutMaxHeight();
            }

            if (rootLayoutHeight <= 0)
            {
                rootLayoutHeight = UnitSizeHeight;
            }

            popupBasePreset.RootLayout.UnitSizeHeight = rootLayoutHeight;
        }

        /// <summary>
        /// Update Text Enlarge policy set on the custom widget tree
        /// </summary>
        /// <param name="parent">component</param>
        private void UpdateTextEnlargeSpec(ComponentBase parent)
        {
            if (parent == null)
            {
                return;
            }

            // ListBase children get enlargement turned off but are not searched further. Every
            // other child is searched recursively; a TextBox is also switched off before its own
            // subtree is searched. Children that are not ComponentBase arrive as null and stop at
            // the null check.
            foreach (var item in parent.Children)
            {
                if (item is ListBase list)
                {
                    list.TextEnlargeEnabled = false;
                    FluxLogger.Info($"{list.GetType()?.Name}:{list.Name}, text.TextEnlargeEnabled:{Convert.ToInt32(list.TextEnlargeEnabled)}");
                }
                else
                {
                    if (item is TextBox text)
                    {
                        text.IsTextEnlarge = false;
                        FluxLogger.Info($"{text.GetType()?.Name}:{text.Name}, text.IsTextEnlarge:{Convert.ToInt32(text.IsTextEnlarge)}");
                    }
                    UpdateTextEnlargeSpec(item as ComponentBase);
                }
            }
        }

        private void WindowResized(object sender, Window.ResizedEventArgs e)
        {
            // A window resize replays the appear animation so the popup is placed again for the
            // new size.
            popupUtility?.PlayAppearAnimation(this);
        }

        private void UpdateButtonCount(int from, int to)
        {
            // Negative counts are ignored.
            if ((from < 0) || (to < 0))
            {
                return;
            }

            if (from < to)
            {
                // CreateButton takes a one-based number, while GetButton takes a zero-based index.
                // For example, growing from 1 to 3 calls CreateButton(2) then GetButton(1), then
                // CreateButton(3) then GetButton(2), wiring each new button's handlers.
                for (int cnt = from + 1; cnt <= to; ++cnt)
                {
                    popupBasePreset.CreateButton(cnt);
                    var button = GetButton(cnt - 1);
                    if (button != null)
                    {
                        button.FocusGained += OnButtonFocusGained;
                        button.KeyEvent += OnKeyEvent;
                        button.Execute += OnPopupButtonExecute;
                    }
                }
            }
            else if (from > to)
            {
                // Buttons are removed from the top down, and each one's handlers are detached
                // while GetButton can still find it. For example, shrinking from 3 to 1 handles
                // button numbers 3 and then 2.
                for (int cnt = from; cnt > to; --cnt)
                {
                    var button = GetButton(cnt - 1);
                    if (button != null)
                    {
                        button.FocusGained -= OnButtonFocusGained;
                        button.KeyEvent -= OnKeyEvent;
                        button.Execute -= OnPopupButtonExecute;
                    }
                    popupBasePreset.DestroyButton(cnt);
                }
            }

            // Runs even when the count is unchanged, so the button row's visibility always follows
            // the target count.
            if (to == 0)
            {
                popupBasePreset.ButtonLayout?.Hide();
            }
            else
            {
                popupBasePreset.ButtonLayout?.Show();
            }
        }

        /// <summary>
        /// A button index
        /// </summary>
        /// <param name="button">A button</param>
        /// <returns>Return index of the button</returns>
        private int GetButtonIndex(ButtonBase button)
        {
            // Only the final character is read. A name ending in "3" gives index 2, and a last
            // character that is not a digit gives 0. Only single-digit suffixes 1–9 map to
            // distinct indices 0–8.
            string str = button.Name.Substring(button.Name.Length - 1, 1);
            if (int.TryParse(str, NumberStyles.Integer, CultureInfo.CurrentCulture, out int value))
            {
                return value - 1;
            }

            return 0;
        }

        private ButtonBasicText GetButton(int index)
        {
            // When ButtonList is null, index >= null is false, so the bounds check passes; the
            // null-conditional call then returns null anyway.
            if ((index < 0) || (index >= popupBasePreset.ButtonList?.Count))
            {
                return null;
            }

            return popupBasePreset.ButtonList?.ElementAtOrDefault(index);
        }

        private void OnButtonFocusGained(object sender, EventArgs e)
        {
            if (sender is ButtonBase button)
            {
                int index = GetButtonIndex(button);
                // The field is written directly, because the private setter would call
                // SetCurrentFocusView again on the button that has just received focus.
                focusedButtonIndex = index;
                FluxLogger.Info($"-------------, button.name = {button.Name}, idx = {index}, FocusButtonIndex = {FocusedButtonIndex}");
                EmitButtonEvent(EventTypes.ButtonFocusChanged, index);
            }
        }

        private bool OnKeyEvent(object source, View.KeyEventArgs e)
        {
            // Keys from anything other than a button are not handled and pass on.
            if ((source as ButtonBase) == null)
            {
                FluxLogger.Info("--------button is null------OnKeyEvent");
                return false;
            }

            FluxLogger.Info($"---e.Key.State = {FluxLogger.EnumToString(e.Key.State)}, e.Key.KeyPressedName = {e.Key.KeyPressedName}");
            switch (e.Key.State)
            {
                case Key.StateType.Down:
                    {
                        if (e.Key.KeyPressedName == "Return" || e.Key.KeyPressedName == "KP_Enter")
                        {
                            // Only the key-down is recorded. The click is raised on key-up, so a
                            // key-up whose key-down went elsewhere is ignored.
                            hasReceivedPressKey = true;
                        }
                        break;
                    }
                case Key.StateType.Up:
                    {
                        if (e.Key.KeyPressedName == "Return" || e.Key.KeyPressedName == "KP_Enter")
                        {
                            if (!hasReceivedPressKey)
                            {
                                return false;
                            }
                            // Cleared before the event is raised, so a second key-up without a new
                            // key-down does not click again.
                            hasReceivedPressKey = false;

                            int idx = GetButtonIndex(source as ButtonBase);
                            FluxLogger.Info($"-------------, button.name = {(source as ButtonBase)?.Name}, idx = {idx}, FocusButtonIndex = {FocusedButtonIndex}");
                            EmitButtonEvent(EventTypes.ButtonClicked, idx);
                            // Returning true marks the key-up as consumed; every other key and
                            // state returns false and passes on.
                            return true;
                        }
                        break;
                    }
            }

            return false;
        }

        private void EmitButtonEvent(EventTypes eventType, int index)
        {
            if (buttonEventHandler != null)
            {
                // Arguments are only built when a subscriber exists; each call creates a new
                // instance.
                ButtonEventArgs e = new ButtonEventArgs(this)
                {
                    EventType = eventType,
                    ButtonIndex = index
                };
                buttonEventHandler(this, e);
            }
        }

        private void UpdateBackgroundImage()
        {
            if (popupBasePreset.Background != null)
            {
                // High contrast ignores any custom URL and uses the common popup background;
                // otherwise the bindable BackgroundImageURL is used.
                if (!SystemProperty.Instance.HighContrast)
                {
                    popupBasePreset.Background.ResourceUrl = BackgroundImageURL;
                }
                else
                {
                    popupBasePreset.Background.ResourceUrl =
                        ResourceUtility.GetCommonResourcePath("i_img_popup_bg.9.webp");
                }
            }
        }

        private int Clamp(int value, int min, int max)
        {
            // The minimum is applied last, so it wins when min exceeds max. For example, value 5
            // with min 10 and max 8 gives Min(5, 8) = 5, then Max(5, 10) = 10.
            int result = Math.Min(value, max);
            result = Math.Max(result, min);

            return result;
        }

        #endregion

    }
}
