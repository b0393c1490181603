using System;
using System.Collections;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The theme colour of one colour property of a component: a colour chip ("CC_...", one colour) or a colour preset
    /// ("CP_...", a chip a state). Setting either applies the colour to the component now.
    /// </summary>
    public class ThemeColorValue
    {
        private readonly ThemeColor owner;
        private readonly string propertyName;
        private string colorChip;
        private string colorPreset;

        internal ThemeColorValue(ThemeColor owner, string propertyName)
        {
            this.owner = owner;
            this.propertyName = propertyName;
        }

        /// <summary>The colour chip of the property (a preset set before is dropped).</summary>
        public string ColorChip
        {
            get => colorChip;
            set
            {
                colorChip = value;
                if (value != null)
                {
                    colorPreset = null;
                }
                owner.Apply(propertyName, this);
            }
        }

        /// <summary>The colour preset of the property (a chip set before is dropped).</summary>
        public string ColorPreset
        {
            get => colorPreset;
            set
            {
                colorPreset = value;
                if (value != null)
                {
                    colorChip = null;
                }
                owner.Apply(propertyName, this);
            }
        }

        /// <summary>The colour chip the property takes in a state: the chip, else the preset's chip for that state.</summary>
        internal string GetColorChip(string state)
        {
            if (colorChip != null)
            {
                return colorChip;
            }
            ColorPreset preset = ColorPresetManager.GetColorPreset(colorPreset);
            if (preset == null)
            {
                return null;
            }
            Dictionary<string, string> set = preset.ColorPresetSet;
            if (state != null && set.TryGetValue(state, out string chip))
            {
                return chip;
            }
            // The longest state key the state is made of (NormalFocused before Normal), else Normal.
            string best = null;
            foreach (string key in set.Keys)
            {
                if (state != null && state.StartsWith(key, StringComparison.Ordinal) && (best == null || key.Length > best.Length))
                {
                    best = key;
                }
            }
            if (best == null && state != null)
            {
                foreach (string part in new[] { StateUtility.Disabled, StateUtility.Selected, StateUtility.Focused, StateUtility.Pressed, StateUtility.Hovered })
                {
                    if (state.Contains(part) && set.ContainsKey(part))
                    {
                        best = part;
                        break;
                    }
                }
            }
            best ??= set.ContainsKey(StateUtility.Normal) ? StateUtility.Normal : null;
            return best != null ? set[best] : null;
        }
    }

    /// <summary>
    /// The theme colours of a component by colour property name ("PlaneColorInternal", "TextColor", "OverlayColor"...).
    /// Made empty, filled in XAML with <see cref="KeyValueOfThemeColor"/> items, then given to a component, which
    /// applies each colour for its state now and again at every state change.
    /// </summary>
    public class ThemeColor : IEnumerable<KeyValueOfThemeColor>
    {
        private readonly Dictionary<string, ThemeColorValue> values = new Dictionary<string, ThemeColorValue>();
        private readonly List<KeyValueOfThemeColor> items = new List<KeyValueOfThemeColor>();
        private Component owner;

        public ThemeColor()
        {
        }

        internal ThemeColor(Component owner)
        {
            this.owner = owner;
        }

        /// <summary>The theme colour of a property, made empty when first asked for.</summary>
        public ThemeColorValue this[string propertyName]
        {
            get
            {
                if (!values.TryGetValue(propertyName, out ThemeColorValue value))
                {
                    value = new ThemeColorValue(this, propertyName);
                    values[propertyName] = value;
                }
                return value;
            }
        }

        /// <summary>Adds a property's colour: a value starting "CP_" is a colour preset, any other a colour chip.</summary>
        public void Add(KeyValueOfThemeColor item)
        {
            if (item == null || item.PropertyName == null)
            {
                return;
            }
            items.Add(item);
            if (item.ColorValue != null && item.ColorValue.StartsWith("CP_", StringComparison.Ordinal))
            {
                this[item.PropertyName].ColorPreset = item.ColorValue;
            }
            else
            {
                this[item.PropertyName].ColorChip = item.ColorValue;
            }
        }

        public IEnumerator<KeyValueOfThemeColor> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();

        /// <summary>Gives the colours to a component and applies them.</summary>
        internal void Attach(Component component)
        {
            owner = component;
            ApplyAll();
        }

        internal void Apply(string propertyName, ThemeColorValue value)
        {
            if (owner == null)
            {
                return;
            }
            string chip = value.GetColorChip(owner.State.CurrentState);
            if (chip != null && ColorChipTable.Instance.ExistColorChip(chip))
            {
                owner.SetColorByPropertyInternal(propertyName, ColorChipTable.Instance.GetColor(chip));
            }
        }

        /// <summary>Applies the colours again for the owner's state now.</summary>
        public void UpdateState()
        {
            ApplyAll();
        }

        /// <summary>Applies every property's colour for the owner's state now.</summary>
        internal void ApplyAll()
        {
            foreach (KeyValuePair<string, ThemeColorValue> pair in values)
            {
                Apply(pair.Key, pair.Value);
            }
        }
    }
}
