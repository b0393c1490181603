using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A FLUX component: a focusable view whose parts come from a preset (its element tree, under
    /// <see cref="RootLayout"/>) and whose look follows its state (normal, focused, selected, disabled, ...).
    /// Focus gained or lost moves the state between focused and not.
    /// </summary>
    public partial class Component : ComponentBase
    {
        internal PresetBase preset;

        public Component()
        {
            Focusable = true;
            FocusGained += (sender, e) => OnFocusGained(sender, e);
            FocusLost += (sender, e) => OnFocusLost(sender, e);
            base.KeyEvent += OwnKeyEvent;
            TouchEvent += (sender, e) => InputEnabler[ReservedInputTypes.Touch] && OnTouched(sender, e);
            HoverEvent += (sender, e) => InputEnabler[ReservedInputTypes.Hover] && OnHovered(sender, e);
        }

        /// <summary>A component made from the preset registered under a key, named (when a name is given).</summary>
        public Component(string presetName, string name = null) : this()
        {
            if (name != null)
            {
                Name = name;
            }
            PresetName = presetName;
            InitializeComponent(PresetManager.GetPreset(presetName));
        }

        /// <summary>A component over a native view made by the caller (an image view), without a preset.</summary>
        internal Component(global::System.IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
            Focusable = true;
            FocusGained += (sender, e) => OnFocusGained(sender, e);
            FocusLost += (sender, e) => OnFocusLost(sender, e);
            base.KeyEvent += OwnKeyEvent;
            TouchEvent += (sender, e) => InputEnabler[ReservedInputTypes.Touch] && OnTouched(sender, e);
            HoverEvent += (sender, e) => InputEnabler[ReservedInputTypes.Hover] && OnHovered(sender, e);
        }

        /// <summary>A component over a native view made by the caller (a text label), from the preset under a key.</summary>
        internal Component(string presetName, global::System.IntPtr cPtr, bool cMemoryOwn) : this(cPtr, cMemoryOwn)
        {
            PresetName = presetName;
            InitializeComponent(PresetManager.GetPreset(presetName));
        }

        /// <summary>The key of the component's preset.</summary>
        internal string PresetName { get; private set; }

        /// <summary>The layout at the root of the component's parts.</summary>
        internal Layout RootLayout { get; set; }

        /// <summary>The component's state now (a <see cref="StateUtility"/> name).</summary>
        internal string CurrentState => State.CurrentState;

        /// <summary>Takes over a preset's element tree: its root becomes the component's root layout.</summary>
        internal virtual void InitializeComponent(PresetBase preset)
        {
            this.preset = preset;
            if (preset == null)
            {
                return;
            }
            if (preset.GetElementById("1") is Layout root)
            {
                RootLayout = root;
                Add(root);
            }
        }

        /// <summary>An element of the component's preset by name, or null.</summary>
        public ComponentBase GetElement(string name)
        {
            return preset?.GetElement(name);
        }

        /// <summary>Moves the component to a state and applies that state's look.</summary>
        internal void ChangeState(string state)
        {
            State.SetState(state);
        }

        /// <summary>Applies the look of a state: the state's properties, the theme colours, then the parts that follow the state.</summary>
        internal virtual void ApplyComponentStateSpec(string currentState, FluxAnimationPlayer animator = null)
        {
            ApplyStateProperty(currentState, animator);
            if (StateUtility.TryGetOpacity(this, currentState, out float opacity))
            {
                Opacity = opacity;
            }
            themeColor?.ApplyAll();
            PropagateToParts(this, currentState, animator);
        }

        private static void PropagateToParts(View parent, string currentState, FluxAnimationPlayer animator)
        {
            foreach (View child in new List<View>(parent.Children))
            {
                if (child is ComponentBase part && part.EnablePropagateState)
                {
                    if (part is Component component)
                    {
                        component.PropagateState(currentState, animator, false);
                    }
                    else
                    {
                        PropagateToParts(part, currentState, animator);
                    }
                }
            }
        }

        protected virtual void OnFocusGained(object sender, EventArgs e)
        {
            State.UpdateState(StateUtility.Focused, true);
        }

        protected virtual void OnFocusLost(object sender, EventArgs e)
        {
            State.UpdateState(StateUtility.Focused, false);
        }

        internal UnitCornerRadiusSizeTypes unitCornerRadiusSizeType;

        /// <summary>Sets a colour by the property's name: the plate's here; a component without such a part answers false.</summary>
        public virtual bool SetColorByPropertyInternal(string property, Color color)
        {
            if (property == PlaneThemeColor)
            {
                SetPlaneColor(color);
                return true;
            }
            return false;
        }

        /// <summary>The colour of the component's plate (its background).</summary>
        internal virtual Color GetPlaneColor()
        {
            return BackgroundColor;
        }

        internal virtual void SetPlaneColor(Color color)
        {
            BackgroundColor = color;
        }

        /// <summary>The corner radius type of the component.</summary>
        internal virtual UnitCornerRadiusSizeTypes UnitCornerRadiusSizeTypeInternal
        {
            get => unitCornerRadiusSizeType;
            set => unitCornerRadiusSizeType = value;
        }

        /// <summary>Turns the round corners on or off; answers the radius in units now applied (0: square).</summary>
        internal virtual int UpdateRoundCornerEnabledState(bool isRoundCornerEnabled)
        {
            int unitRadius = (isRoundCornerEnabled || isRoundCornerForceEnabled) ? Utility.GetUnitCornerRadiusSize(UnitCornerRadiusSizeTypeInternal) : 0;
            UnitCornerRadius = new Vector4(unitRadius, unitRadius, unitRadius, unitRadius);
            return unitRadius;
        }

        internal virtual void UpdateRoundCornerForceEnabledState(bool isRoundCornerForceEnabled)
        {
        }

        internal virtual void UpdateStrokeEnabledState(bool isStrokeEnabled)
        {
        }

        /// <summary>Whether a property may change now (a component keeps none back).</summary>
        internal virtual bool CanBeChanged(string key)
        {
            return true;
        }

        /// <summary>Applies the properties the current state gives the component.</summary>
        internal virtual void ApplyStateProperty(string changeState, FluxAnimationPlayer animator = null)
        {
            StateProperty stateProperty = State.GetCurrentStateProperty();
            if (stateProperty.animatable.Count != 0)
            {
                SetPropertyBoost(stateProperty.animatable);
            }
            if (stateProperty.unanimatable.Count != 0)
            {
                SetProperty(stateProperty.unanimatable);
            }
        }

        internal virtual void PrepareStateMotion(FluxAnimationPlayer animator)
        {
        }

        internal virtual void onStateChangeAnimationFinished(object sender, EventArgs e)
        {
        }

        protected virtual void OnHighContrastChanged(object sender, EventArgs e)
        {
        }

        protected virtual void OnEnlargeChanged(object sender, EventArgs e)
        {
        }

        internal virtual void HandleHighcontrast(bool isHighcontrast)
        {
        }

        internal virtual void OnScaleFactorChanged(float scaleFactor)
        {
        }

        internal virtual void ApplyScaleValue()
        {
        }

        internal virtual void ApplyCornerRadius()
        {
        }

        internal virtual void ApplyBorderline()
        {
        }

        internal virtual void AddCommonUIPlate()
        {
        }

        internal virtual void RemoveCommonUIPlate()
        {
        }

        internal virtual void UpdateCommonStrokeViewSize()
        {
        }

        internal virtual void UpdateRectUIPlateSize()
        {
        }

        internal virtual float GetCommonStrokeWidth()
        {
            return SizeWidth;
        }

        internal virtual float GetCommonStrokeHeight()
        {
            return SizeHeight;
        }

        internal virtual void PlayAppearAnimation()
        {
            Show();
        }

        internal virtual void PlayDisappearAnimation()
        {
            Hide();
        }

        internal virtual FluxAnimationPlayer GetAppearAnimator()
        {
            return null;
        }

        internal virtual FluxAnimationPlayer GetDisappearAnimator()
        {
            return null;
        }

        /// <summary>Called before and after the root layout is laid out again.</summary>
        internal virtual void PreUpdateLayout()
        {
        }

        internal virtual void PostUpdateLayout()
        {
        }

        /// <summary>The component's height for its width, in pixels.</summary>
        internal virtual int GetHeightByWidth()
        {
            return (int)SizeHeight;
        }

        internal virtual int MeasureHeightPixel(int Size2DWidth)
        {
            return (int)SizeHeight;
        }

        /// <summary>A part made only when first asked for: none here.</summary>
        internal virtual ComponentBase GetOnDemandCreatedElement(string eName)
        {
            return null;
        }

        internal virtual void DisposeComponent()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        internal virtual void OnTouchLongPressed(object source, LongPressGestureDetector.DetectedEventArgs e)
        {
            OnLongPressExecute();
        }

        internal virtual bool OnTouched(object source, View.TouchEventArgs e)
        {
            return false;
        }

        internal virtual bool OnHovered(object source, View.HoverEventArgs e)
        {
            return false;
        }

        /// <summary>The app's key handlers go before the component's own, which stays last: a key a handler
        /// consumed does not reach it.</summary>
        public new event EventHandlerWithReturnType<object, View.KeyEventArgs, bool> KeyEvent
        {
            add
            {
                base.KeyEvent -= OwnKeyEvent;
                base.KeyEvent += value;
                base.KeyEvent += OwnKeyEvent;
                appKeyEvent += value;
            }
            remove
            {
                base.KeyEvent -= value;
                appKeyEvent -= value;
            }
        }

        private EventHandlerWithReturnType<object, View.KeyEventArgs, bool> appKeyEvent;

        /// <summary>The app's key handlers alone (a list's, before its items' own); true when one consumed the key.</summary>
        internal bool RaiseAppKeyEvent(View.KeyEventArgs e)
        {
            foreach (EventHandlerWithReturnType<object, View.KeyEventArgs, bool> handler in appKeyEvent?.GetInvocationList() ?? new Delegate[0])
            {
                if (handler(this, e)) return true;
            }
            return false;
        }

        private bool OwnKeyEvent(object sender, View.KeyEventArgs e) => OnKeyEvent(sender, e);

        internal bool returnPressed;

        /// <summary>A key on the focused component: the OK key released executes it when its press reached the
        /// component; other keys are not consumed, so the arrows move the focus on.</summary>
        internal virtual bool OnKeyEvent(object sender, View.KeyEventArgs e)
        {
            if (e.Key.KeyPressedName == "Return" && e.Key.State == Key.StateType.Down)
            {
                returnPressed = true;
            }
            else if (e.Key.State == Key.StateType.Up && e.Key.KeyPressedName == "Return" && returnPressed)
            {
                returnPressed = false;
                SendExecuteEvent();
                return true;
            }
            return false;
        }

        public override void UpdateLayout()
        {
            if (RootLayout != null)
            {
                if (RootLayout.LayoutParam.WidthResizePolicy != ResizePolicyTypes.Wrap)
                {
                    RootLayout.UnitSizeWidth = UnitSizeWidth;
                }
                if (RootLayout.LayoutParam.HeightResizePolicy != ResizePolicyTypes.Wrap)
                {
                    RootLayout.UnitSizeHeight = UnitSizeHeight;
                }
                PreUpdateLayout();
                RootLayout.UpdateLayout();
                PostUpdateLayout();
            }
            currentDirection = UIDirection;
        }

        /// <summary>The key of the component's preset, as the components read and set it.</summary>
        internal string presetName { get => PresetName; set => PresetName = value; }

        /// <summary>The preset's elements by path id and their ids by name, as the components change them (a
        /// component made without a preset, as a card given none, keeps its own tables).</summary>
        internal Dictionary<string, ComponentBase> elements => (preset ??= new PresetBase()).elements;

        internal Dictionary<string, string> elementName => (preset ??= new PresetBase()).ElementName;
    }
}
