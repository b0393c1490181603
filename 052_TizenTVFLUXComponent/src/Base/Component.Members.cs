using System;
using System.Collections.Generic;
using System.Reflection;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The names of the inputs a component takes, as keys of <see cref="Component.InputEnabler"/>.</summary>
    public static class ReservedInputTypes
    {
        public const string Touch = "Touch";
        public const string Tap = "Tap";
        public const string Hover = "Hover";
        public const string TouchLongPress = "TouchLongPress";
    }

    /// <summary>The state properties of a UI plate the components set.</summary>
    public static class ReservedUIPlateProperties
    {
        public const string Shadow1Visible = "Shadow1Visible";
        public const string Shadow2Visible = "Shadow2Visible";
    }

    /// <summary>The colour property names of <see cref="Component.ThemeColor"/> shared by the components.</summary>
    public static class ReservedThemeColorNames
    {
        public const string PlaneColorInternal = "PlaneColorInternal";
        public const string BorderlineColor = "BorderlineColor";
    }

    /// <summary>Which inputs (touch, tap, hover, long press) a component takes, by <see cref="ReservedInputTypes"/> name; all off until set.</summary>
    public class InputEnablerSet
    {
        private readonly Dictionary<string, bool> enabled = new Dictionary<string, bool>();
        private readonly Component owner;

        internal InputEnablerSet(Component owner)
        {
            this.owner = owner;
        }

        public bool this[string inputType]
        {
            get => inputType != null && enabled.TryGetValue(inputType, out bool on) && on;
            set
            {
                if (inputType != null)
                {
                    enabled[inputType] = value;
                    owner?.OnInputEnablerChanged(inputType, value);
                }
            }
        }
    }

    public partial class Component
    {
        public const string EVENT_TOUCH = ReservedInputTypes.Touch;
        public const string EVENT_TAP = ReservedInputTypes.Tap;

        /// <summary>The name of the plate colour in <see cref="ThemeColor"/>.</summary>
        internal const string PlaneThemeColor = ReservedThemeColorNames.PlaneColorInternal;

        /// <summary>When set, a pressed component goes back to normal through the base's state motion.</summary>
        internal static bool EnablePressedToNormalAnimation = false;

        /// <summary>Whether the application shows only part of its components (the saved focus is then not restored).</summary>
        internal static bool isPartialComponent = false;

        public static readonly BindableProperty ThemeColorProperty = BindableProperty.Create(nameof(ThemeColor), typeof(ThemeColor), typeof(Component), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var component = (Component)bindable;
                if (newValue is ThemeColor themeColor && themeColor != component.themeColor)
                {
                    component.themeColor = themeColor;
                    themeColor.Attach(component);
                }
            },
            defaultValueCreator: (bindable) =>
            {
                var component = (Component)bindable;
                return component.themeColor ??= new ThemeColor(component);
            });

        private ComponentState state;
        private ThemeColor themeColor;
        private InputEnablerSet inputEnabler;
        private TapGestureDetector tapGestureDetector;
        private LongPressGestureDetector longPressGestureDetector;

        internal UIPlate commonUIplate;
        internal bool commonUIplateAdded;
        private bool enableCommonUIPlate;

        internal StrokeView commonStrokeView;
        internal bool enableCommonStrokeView;
        internal bool isStrokeEnabled;

        internal bool isRoundCornerEnabled;
        internal bool isRoundCornerForceEnabled;

        /// <summary>The component's state and the properties each state gives it.</summary>
        public ComponentState State => state ??= new ComponentState(this);

        /// <summary>The component's theme colours by colour property name.</summary>
        public ThemeColor ThemeColor
        {
            get => (ThemeColor)GetValue(ThemeColorProperty);
            set => SetValue(ThemeColorProperty, value);
        }

        /// <summary>Which inputs the component takes ("Touch", "Tap", "Hover", "TouchLongPress").</summary>
        public InputEnablerSet InputEnabler => inputEnabler ??= new InputEnablerSet(this);

        /// <summary>A tap executes the component and a long press reaches <see cref="OnTouchLongPressed"/> while those inputs are on.</summary>
        internal void OnInputEnablerChanged(string inputType, bool enabled)
        {
            if (inputType == ReservedInputTypes.Tap)
            {
                if (enabled && tapGestureDetector == null)
                {
                    tapGestureDetector = new TapGestureDetector();
                    tapGestureDetector.Detected += (sender, e) => SendExecuteEvent();
                    tapGestureDetector.Attach(this);
                }
                else if (!enabled && tapGestureDetector != null)
                {
                    tapGestureDetector.Detach(this);
                    tapGestureDetector = null;
                }
            }
            else if (inputType == ReservedInputTypes.TouchLongPress)
            {
                if (enabled && longPressGestureDetector == null)
                {
                    longPressGestureDetector = new LongPressGestureDetector();
                    longPressGestureDetector.Detected += (sender, e) => OnTouchLongPressed(sender, e);
                    longPressGestureDetector.Attach(this);
                }
                else if (!enabled && longPressGestureDetector != null)
                {
                    longPressGestureDetector.Detach(this);
                    longPressGestureDetector = null;
                }
            }
        }

        /// <summary>Raised when the component is executed (the OK key on it, or a tap).</summary>
        public event EventHandler<ExecuteEventArgs> Execute;

        /// <summary>Whether the component moves (scales) when it gets the focus, and when it is selected.</summary>
        public bool DefaultFocusMotionEnabled { get; set; }

        public bool DefaultSelectMotionEnabled { get; set; }

        /// <summary>Whether a touch that left the component still belongs to it until released.</summary>
        public bool GrabTouchAfterLeave { get; set; }

        /// <summary>Whether the component shows its shared UI plate (the plate behind it).</summary>
        internal bool EnableCommonUIPlate
        {
            get => enableCommonUIPlate;
            set => enableCommonUIPlate = value;
        }

        /// <summary>The colour of the component's plate.</summary>
        internal Color PlaneColorInternal
        {
            get => GetPlaneColor();
            set => SetPlaneColor(value);
        }

        /// <summary>Whether the component's corners are round.</summary>
        public bool RoundCornerEnabled
        {
            get => isRoundCornerEnabled;
            set
            {
                isRoundCornerEnabled = value;
                UpdateRoundCornerEnabledState(value);
            }
        }

        /// <summary>Whether the component shows its focus stroke.</summary>
        public bool StrokeEnabled
        {
            get => isStrokeEnabled;
            set
            {
                isStrokeEnabled = value;
                UpdateStrokeEnabledState(value);
            }
        }

        /// <summary>The corner radius type of the component (its radius in units follows it).</summary>
        public UnitCornerRadiusSizeTypes UnitCornerRadiusSizeType
        {
            get => UnitCornerRadiusSizeTypeInternal;
            set => UnitCornerRadiusSizeTypeInternal = value;
        }

        /// <summary>Whether the component has the focus (its state is a focused one); setting it moves the state.</summary>
        public bool Focused
        {
            get => State.CurrentState.Contains(StateUtility.Focused);
            set => State.UpdateState(StateUtility.Focused, value);
        }

        /// <summary>Whether the component is disabled (its state is a disabled one).</summary>
        public bool Disabled
        {
            get => State.CurrentState.StartsWith(StateUtility.Disabled, StringComparison.Ordinal);
            set => State.UpdateState(StateUtility.Disabled, value);
        }

        /// <summary>Whether the component is selected (its state is a selected one).</summary>
        public bool Selected
        {
            get => State.CurrentState.StartsWith(StateUtility.Selected, StringComparison.Ordinal);
            set => State.UpdateState(StateUtility.Selected, value);
        }

        /// <summary>Whether the component is checked (its state is a checked one).</summary>
        public bool Checked
        {
            get => State.CurrentState.Contains(StateUtility.Checked);
            set => State.UpdateState(StateUtility.Checked, value);
        }

        /// <summary>Whether a touch shows the pressed state.</summary>
        public bool PressedStateEnabled { get; set; }

        /// <summary>Whether the corners are round even where round corners are off.</summary>
        public bool RoundCornerForceEnabled
        {
            get => isRoundCornerForceEnabled;
            set
            {
                isRoundCornerForceEnabled = value;
                UpdateRoundCornerForceEnabledState(value);
            }
        }

        /// <summary>Takes the component's background colour off.</summary>
        public void ClearBackground()
        {
            BackgroundColor = new Color(0, 0, 0, 0);
        }

        /// <summary>Whether the pointer is over the component.</summary>
        public bool Hovered
        {
            get => State.CurrentState.Contains(StateUtility.Hovered);
            set => State.UpdateState(StateUtility.Hovered, value);
        }

        /// <summary>Whether the component is being touched (pressed).</summary>
        public bool Touched
        {
            get => touched;
            set
            {
                touched = value;
                PressedComponent = value ? this : (PressedComponent == this ? null : PressedComponent);
                if (PressedStateEnabled)
                {
                    State.UpdateState(StateUtility.Pressed, value);
                }
            }
        }

        private bool touched;

        /// <summary>The UI direction the component was last laid out in.</summary>
        internal UIDirection currentDirection;

        /// <summary>Fillers of a log call's unused number arguments.</summary>
        internal const long xnameDebugLogNo = 9999999L;
        internal const long znameDebugLogNo = 9999999L;
        internal const long cnameDebugLogNo = 9999999L;

        /// <summary>What pointing at the component does.</summary>
        internal PointingBehaviorMode PointingBehavior { get; set; }

        /// <summary>Adds a view to the component (it takes the component's state when asked).</summary>
        public void Attach(ComponentBase view, bool enablePropagateState = false)
        {
            if (view == null)
            {
                return;
            }
            view.EnablePropagateState = enablePropagateState;
            Add(view);
            if (enablePropagateState && view is Component component)
            {
                component.PropagateState(State.CurrentState);
            }
        }

        /// <summary>Takes a view added by <see cref="Attach"/> off the component.</summary>
        public void Detach(ComponentBase view)
        {
            if (view != null && view.GetParent() == this)
            {
                Remove(view);
            }
        }

        /// <summary>Destroys the component's parts (the tree under its root layout).</summary>
        internal void DestroyTree()
        {
            Layout root = RootLayout;
            RootLayout = null;
            if (root != null)
            {
                DestroyUtility.DestroyView(ref root);
            }
        }

        /// <summary>Shows the component with its appear motion.</summary>
        public void ShowWithAppearAnimation()
        {
            PlayAppearAnimation();
        }

        /// <summary>Hides the component with its disappear motion.</summary>
        public void HideWithDisappearAnimation()
        {
            PlayDisappearAnimation();
        }

        /// <summary>Whether the component is the focused view of the window.</summary>
        internal bool IsFocused => FocusManager.Instance.GetCurrentFocusView() == this;

        /// <summary>Moves the focus to the component; inside the focused view (an item of a list that keeps the key
        /// focus and moves it among its items) the component gains the focus (its focused state and focus events).</summary>
        public void SetFocus()
        {
            if (IsInsideFocusedView())
            {
                RaiseFocusGained();
                return;
            }
            FocusManager.Instance.SetCurrentFocusView(this);
        }

        /// <summary>Takes the focus off the component when it has it (or, inside the focused view, when it has the focused state).</summary>
        public void KillFocus()
        {
            if (IsFocused)
            {
                FocusManager.Instance.ClearFocus();
            }
            else if (Focused)
            {
                RaiseFocusLost();
            }
        }

        private bool IsInsideFocusedView()
        {
            View focused = FocusManager.Instance.GetCurrentFocusView();
            for (View view = Parent; focused != null && view != null; view = view.Parent)
            {
                if (view == focused)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Whether the component reacts to the pointer hovering over it (it takes hover input).</summary>
        internal bool NeedHover()
        {
            return InputEnabler[ReservedInputTypes.Hover];
        }

        /// <summary>Whether a screen position lies inside the component.</summary>
        internal bool IsInsidePosition(Vector2 screenPosition)
        {
            Vector2 origin = ScreenPosition;
            return screenPosition.X >= origin.X && screenPosition.X < origin.X + SizeWidth &&
                screenPosition.Y >= origin.Y && screenPosition.Y < origin.Y + SizeHeight;
        }

        /// <summary>Raises <see cref="Execute"/>.</summary>
        internal void SendExecuteEvent()
        {
            Execute?.Invoke(this, new ExecuteEventArgs());
        }

        /// <summary>Sets a property of a state (applied now when the component is in it).</summary>
        public void UpdateStateProperty(string stateName, string propertyName, object propertyValue)
        {
            State.ChangeStatePropertyValue(stateName, propertyName, propertyValue);
        }

        /// <summary>Sets a property of a state without applying it.</summary>
        internal void UpdateStatePropertyInternal(string stateName, string propertyName, object propertyValue)
        {
            State.ChangeStatePropertyValueInternal(stateName, propertyName, propertyValue);
        }

        /// <summary>Moves the component (a part of another) to the state of its owner and applies it.</summary>
        internal void PropagateState(string changeState, FluxAnimationPlayer animator = null, bool applyIfSame = true)
        {
            if (changeState == null)
            {
                return;
            }
            if (changeState == State.CurrentState)
            {
                if (applyIfSame)
                {
                    ApplyComponentStateSpec(changeState, animator);
                }
                return;
            }
            State.SetState(changeState, animator);
        }

        /// <summary>Sets the component's properties by name (values the property takes, or converts to).</summary>
        public void SetProperty(Dictionary<string, object> properties)
        {
            if (properties == null)
            {
                return;
            }
            foreach (KeyValuePair<string, object> pair in properties)
            {
                SetPropertyByName(pair.Key, pair.Value);
            }
        }

        /// <summary>Sets the animatable properties of a state at once.</summary>
        internal void SetPropertyBoost(Dictionary<string, object> properties)
        {
            SetProperty(properties);
        }

        private void SetPropertyByName(string name, object value)
        {
            if (name == null)
            {
                return;
            }
            PropertyInfo property = GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (property == null || !property.CanWrite)
            {
                FluxLogger.DebugP("[%s1] has no property [%s2]", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, GetType().Name, name);
                return;
            }
            try
            {
                object converted = value;
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (value != null && !type.IsInstanceOfType(value))
                {
                    converted = type.IsEnum ? Enum.Parse(type, value.ToString()) : Convert.ChangeType(value, type, global::System.Globalization.CultureInfo.InvariantCulture);
                }
                property.SetValue(this, converted);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is ArgumentException || e is OverflowException)
            {
                FluxLogger.ErrorP("[%s1] can't take [%s2]", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, name, e.Message);
            }
        }

        /// <summary>Lays the component's parts out again from its root layout.</summary>
        internal void UpdateComponentRootLayout()
        {
            UpdateLayout();
        }

        /// <summary>Makes the shared UI plate behind the component (once) and attaches it.</summary>
        internal void CreateCommonUIPlate()
        {
            if (commonUIplate == null)
            {
                commonUIplate = new UIPlate();
                commonUIplate.Name = "commonUIplate";
                commonUIplate.EnablePropagateState = false;
            }
            AddCommonUIPlate();
        }

        /// <summary>Brings the shared UI plate to the component's state.</summary>
        internal void ApplyCommonUIPlateStateSpec(string currentState)
        {
            if (EnableCommonUIPlate && commonUIplate != null && commonUIplateAdded)
            {
                commonUIplate.PropagateState(currentState, null, false);
            }
        }

        /// <summary>Whether the focus stroke is to be made: it is enabled and the component still stands.</summary>
        internal bool CheckStrokeEnabled(bool isStrokeEnabled)
        {
            return isStrokeEnabled && !IsDestroyed;
        }

        /// <summary>Makes the focus stroke over the component (once), shown in the focused states.</summary>
        internal void CreateCommonStrokeView()
        {
            if (!enableCommonStrokeView || commonStrokeView != null)
            {
                return;
            }
            commonStrokeView = new StrokeView(unitCornerRadiusSizeType);
            commonStrokeView.Name = "commonStrokeView";
            commonStrokeView.EnablePropagateState = false;
            UpdateCommonStrokeViewSize();
            Add(commonStrokeView);
            ApplyCommonStrokeViewStateSpec(State.CurrentState);
        }

        /// <summary>Shows the focus stroke in the focused states, hides it in the others.</summary>
        internal void ApplyCommonStrokeViewStateSpec(string currentState)
        {
            if (commonStrokeView == null)
            {
                return;
            }
            if (enableCommonStrokeView && isStrokeEnabled && currentState != null && currentState.Contains(StateUtility.Focused))
            {
                commonStrokeView.Show();
            }
            else
            {
                commonStrokeView.Hide();
            }
        }

        /// <summary>Applies a dictionary of properties to an icon part, leaving out those it keeps back.</summary>
        internal static void SetPropertyToPart(Component part, Dictionary<string, object> value)
        {
            if (part == null || value == null)
            {
                return;
            }
            foreach (string key in new List<string>(value.Keys))
            {
                if (part.CanBeChanged(key) == false)
                {
                    value.Remove(key);
                }
            }
            part.SetProperty(value);
        }
    }
}
