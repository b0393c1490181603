using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The properties a component's parts take in one state, split into those that can be animated (positions, sizes,
    /// scales, colours, numbers) and the rest (texts, flags, names), each by property name.
    /// </summary>
    public class StateProperty
    {
        public Dictionary<string, object> animatable = new Dictionary<string, object>();

        public Dictionary<string, object> unanimatable = new Dictionary<string, object>();

        /// <summary>Whether a value is of a kind the animator can move (a number, vector, colour or rotation).</summary>
        internal static bool IsAnimatable(object value)
        {
            return value is float || value is int || value is double || value is Vector2 || value is Vector3 || value is Vector4
                || value is Color || value is Position || value is Size || value is Rotation;
        }

        internal void Set(string propertyName, object value)
        {
            if (IsAnimatable(value))
            {
                unanimatable.Remove(propertyName);
                animatable[propertyName] = value;
            }
            else
            {
                animatable.Remove(propertyName);
                unanimatable[propertyName] = value;
            }
        }

        internal void MergeFrom(StateProperty other)
        {
            foreach (KeyValuePair<string, object> pair in other.animatable)
            {
                Set(pair.Key, pair.Value);
            }
            foreach (KeyValuePair<string, object> pair in other.unanimatable)
            {
                Set(pair.Key, pair.Value);
            }
        }
    }

    /// <summary>
    /// Keeps the state of one component as its parts: the base (Normal, Selected or Disabled) and the flags
    /// (Focused, Checked, Pressed, Hovered, LongPressed); the state's name is made of them in that order
    /// ("SelectedFocusedChecked").
    /// </summary>
    public class StateController
    {
        private static readonly string[] flagOrder =
        {
            StateUtility.Focused, StateUtility.Checked, StateUtility.Pressed, StateUtility.Hovered, StateUtility.LongPressed
        };

        private static readonly Dictionary<string, string> stateNames = new Dictionary<string, string>();
        private readonly HashSet<string> flags = new HashSet<string>();
        private string baseState = StateUtility.Normal;

        /// <summary>Makes the state names of every base and flag combination before the first component needs them.</summary>
        public static void Preload()
        {
            foreach (string baseName in new[] { StateUtility.Normal, StateUtility.Selected, StateUtility.Disabled })
            {
                for (int mask = 0; mask < (1 << flagOrder.Length); mask++)
                {
                    var parts = new List<string>();
                    for (int i = 0; i < flagOrder.Length; i++)
                    {
                        if ((mask & (1 << i)) != 0)
                        {
                            parts.Add(flagOrder[i]);
                        }
                    }
                    ComposeName(baseName, parts);
                }
            }
        }

        private static string ComposeName(string baseName, List<string> parts)
        {
            string key = baseName + "|" + string.Join("|", parts);
            lock (stateNames)
            {
                if (!stateNames.TryGetValue(key, out string name))
                {
                    name = baseName + string.Concat(parts);
                    stateNames[key] = name;
                }
                return name;
            }
        }

        /// <summary>The state's name now.</summary>
        public string CurrentState
        {
            get
            {
                var parts = new List<string>();
                foreach (string flag in flagOrder)
                {
                    if (flags.Contains(flag))
                    {
                        parts.Add(flag);
                    }
                }
                return ComposeName(baseState, parts);
            }
        }

        public bool IsCheckedState => flags.Contains(StateUtility.Checked);

        public bool IsFocusedState => flags.Contains(StateUtility.Focused);

        /// <summary>Turns a part of the state on or off (a base part off goes back to Normal); answers whether the state changed.</summary>
        internal bool Update(string part, bool on)
        {
            string before = CurrentState;
            if (part == StateUtility.Normal || part == StateUtility.Selected || part == StateUtility.Disabled)
            {
                if (on)
                {
                    baseState = part;
                }
                else if (baseState == part)
                {
                    baseState = StateUtility.Normal;
                }
            }
            else if (on)
            {
                flags.Add(part);
            }
            else
            {
                flags.Remove(part);
            }
            return before != CurrentState;
        }

        /// <summary>Takes a whole state name apart into its base and flags.</summary>
        internal bool Set(string state)
        {
            string before = CurrentState;
            string rest = state;
            baseState = StateUtility.Normal;
            foreach (string baseName in new[] { StateUtility.Normal, StateUtility.Selected, StateUtility.Disabled })
            {
                if (rest.StartsWith(baseName, StringComparison.Ordinal))
                {
                    baseState = baseName;
                    rest = rest.Substring(baseName.Length);
                    break;
                }
            }
            flags.Clear();
            // "LongPressed" holds "Pressed": it is taken out first.
            if (rest.Contains(StateUtility.LongPressed))
            {
                flags.Add(StateUtility.LongPressed);
                rest = rest.Replace(StateUtility.LongPressed, "");
            }
            foreach (string flag in flagOrder)
            {
                if (rest.Contains(flag))
                {
                    flags.Add(flag);
                }
            }
            return before != CurrentState;
        }
    }

    /// <summary>
    /// The state of a component: its name now, the properties each state gives it (<see cref="StateUtility.StateAll"/>
    /// and <see cref="StateUtility.Basic"/> for every state, then the base, each flag and the exact state, the later
    /// winning), the actions called when it changes.
    /// </summary>
    public class ComponentState
    {
        private readonly Component owner;
        private readonly Dictionary<string, StateProperty> properties = new Dictionary<string, StateProperty>();
        private readonly List<KeyValuePair<string, Action<string, string>>> stateActions = new List<KeyValuePair<string, Action<string, string>>>();

        internal StateController stateController = new StateController();

        internal ComponentState(Component owner)
        {
            this.owner = owner;
        }

        /// <summary>Called after every state change with the state before and after.</summary>
        public event Action<string, string> PostStateAction;

        /// <summary>The state's name now; setting it moves the component to that state.</summary>
        public string CurrentState
        {
            get => stateController.CurrentState;
            set => SetState(value);
        }

        /// <summary>The properties set for a state's name (not merged), made empty when first asked for.</summary>
        public StateProperty this[string state]
        {
            get
            {
                if (!properties.TryGetValue(state, out StateProperty property))
                {
                    property = new StateProperty();
                    properties[state] = property;
                }
                return property;
            }
        }

        /// <summary>Calls an action whenever the component enters a state that has the part (StateAll: every change).</summary>
        public void AddStateAction(string state, Action<string, string> action)
        {
            if (action != null)
            {
                stateActions.Add(new KeyValuePair<string, Action<string, string>>(state, action));
            }
        }

        public void RemoveStateAction(string state, Action<string, string> action)
        {
            stateActions.RemoveAll(pair => pair.Key == state && pair.Value == action);
        }

        /// <summary>Sets a property's value in a state; applied now when the component is in that state.</summary>
        public void ChangeStatePropertyValue(string state, string propertyName, object value)
        {
            ChangeStatePropertyValueInternal(state, propertyName, value);
            if (Matches(state, CurrentState))
            {
                owner.ApplyStateProperty(CurrentState);
            }
        }

        /// <summary>Sets a property's value in a state without applying it.</summary>
        internal void ChangeStatePropertyValueInternal(string state, string propertyName, object value)
        {
            if (state == null || propertyName == null)
            {
                return;
            }
            this[state].Set(propertyName, value);
        }

        /// <summary>The properties of the current state: every state's, then the base's, each flag's and the exact state's.</summary>
        public StateProperty GetCurrentStateProperty()
        {
            return GetStateProperty(CurrentState);
        }

        internal StateProperty GetStateProperty(string state)
        {
            var result = new StateProperty();
            foreach (string key in new[] { StateUtility.StateAll, StateUtility.Basic })
            {
                if (properties.TryGetValue(key, out StateProperty common))
                {
                    result.MergeFrom(common);
                }
            }
            foreach (KeyValuePair<string, StateProperty> pair in properties)
            {
                if (pair.Key != StateUtility.StateAll && pair.Key != StateUtility.Basic && pair.Key != state && Matches(pair.Key, state))
                {
                    result.MergeFrom(pair.Value);
                }
            }
            if (properties.TryGetValue(state, out StateProperty exact))
            {
                result.MergeFrom(exact);
            }
            return result;
        }

        /// <summary>Whether a state key (a part such as Focused, or a whole name) applies to a state.</summary>
        private static bool Matches(string key, string state)
        {
            if (key == StateUtility.StateAll || key == StateUtility.Basic || key == state)
            {
                return true;
            }
            if (key == StateUtility.Normal || key == StateUtility.Selected || key == StateUtility.Disabled ||
                key == StateUtility.Focused || key == StateUtility.Checked || key == StateUtility.Pressed ||
                key == StateUtility.Hovered || key == StateUtility.LongPressed)
            {
                return state.Contains(key);
            }
            return false;
        }

        /// <summary>Turns a part of the state on or off; a change applies the new state.</summary>
        public void UpdateState(string part, bool on, FluxAnimationPlayer animator = null)
        {
            string from = CurrentState;
            if (stateController.Update(part, on))
            {
                OnChanged(from, animator);
            }
        }

        /// <summary>Moves to a whole state; a change applies it.</summary>
        internal void SetState(string state, FluxAnimationPlayer animator = null)
        {
            if (state == null)
            {
                return;
            }
            string from = CurrentState;
            if (stateController.Set(state))
            {
                OnChanged(from, animator);
            }
        }

        private void OnChanged(string from, FluxAnimationPlayer animator)
        {
            string to = CurrentState;
            owner.ApplyComponentStateSpec(to, animator);
            PostStateAction?.Invoke(from, to);
            foreach (KeyValuePair<string, Action<string, string>> pair in stateActions.ToArray())
            {
                if (pair.Key == StateUtility.StateAll || to == pair.Key || (Matches(pair.Key, to) && !Matches(pair.Key, from)))
                {
                    pair.Value(from, to);
                }
            }
        }
    }
}
