using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The names of the components' states. A state's name is made of its parts (Normal, Selected or Disabled, then
    /// Focused, Checked, Pressed, Hovered), so a state is found focused when its name contains "Focused";
    /// <see cref="StateAll"/> names every state. The opacities a view takes when disabled or pressed are kept here
    /// per view.
    /// </summary>
    public static class StateUtility
    {
        public const string Normal = "Normal";

        public const string Focused = "Focused";

        public const string Disabled = "Disabled";

        public const string Selected = "Selected";

        public const string Checked = "Checked";

        public const string Pressed = "Pressed";

        public const string Hovered = "Hovered";

        public const string LongPressed = "LongPressed";

        public const string NormalFocused = "NormalFocused";

        public const string NormalChecked = "NormalChecked";

        public const string NormalPressed = "NormalPressed";

        public const string NormalHovered = "NormalHovered";

        public const string NormalFocusedPressed = "NormalFocusedPressed";

        public const string NormalFocusedChecked = "NormalFocusedChecked";

        public const string NormalFocusedHovered = "NormalFocusedHovered";

        public const string SelectedChecked = "SelectedChecked";

        public const string SelectedFocused = "SelectedFocused";

        public const string SelectedFocusedChecked = "SelectedFocusedChecked";

        public const string SelectedHovered = "SelectedHovered";

        public const string SelectedFocusedHovered = "SelectedFocusedHovered";

        public const string SelectedPressed = "SelectedPressed";

        public const string SelectedFocusedPressed = "SelectedFocusedPressed";

        public const string DisabledChecked = "DisabledChecked";

        public const string DisabledFocused = "DisabledFocused";

        public const string DisabledFocusedChecked = "DisabledFocusedChecked";

        public const string DisabledHovered = "DisabledHovered";

        public const string DisabledFocusedHovered = "DisabledFocusedHovered";

        public const string DisabledPressed = "DisabledPressed";

        public const string DisabledFocusedPressed = "DisabledFocusedPressed";

        public const string StateAll = "StateAll";

        public const string Basic = "Basic";
        private static readonly ConditionalWeakTable<View, Dictionary<string, float>> opacities = new ConditionalWeakTable<View, Dictionary<string, float>>();

        /// <summary>Sets the opacity a view takes in the disabled states.</summary>
        public static void UpdateDisabledOpacityValue(View view, float opacity)
        {
            SetOpacity(view, Disabled, opacity);
        }

        /// <summary>Sets the opacity a view takes in the pressed states.</summary>
        public static void UpdatePressedOpacityValue(View view, float opacity)
        {
            SetOpacity(view, Pressed, opacity);
        }

        /// <summary>The opacity a view takes in a state: the disabled or pressed one set for it, else 1.</summary>
        internal static float GetOpacity(View view, string state)
        {
            if (view != null && state != null && opacities.TryGetValue(view, out Dictionary<string, float> byState))
            {
                if (state.Contains(Disabled) && byState.TryGetValue(Disabled, out float disabled))
                {
                    return disabled;
                }
                if (state.Contains(Pressed) && byState.TryGetValue(Pressed, out float pressed))
                {
                    return pressed;
                }
            }
            return 1.0f;
        }

        /// <summary>The opacity a view with a disabled or pressed opacity set takes in a state; false for a view without one.</summary>
        internal static bool TryGetOpacity(View view, string state, out float opacity)
        {
            opacity = 1.0f;
            if (view == null || !opacities.TryGetValue(view, out Dictionary<string, float> _))
            {
                return false;
            }
            opacity = GetOpacity(view, state);
            return true;
        }

        private static void SetOpacity(View view, string kind, float opacity)
        {
            if (view != null)
            {
                opacities.GetOrCreateValue(view)[kind] = opacity;
            }
        }
    }
}
