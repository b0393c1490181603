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
    public class Component : ComponentBase
    {
        private string currentState = StateUtility.Normal;
        internal PresetBase preset;

        public Component()
        {
            Focusable = true;
            FocusGained += (sender, e) => OnFocusGained(sender, e);
            FocusLost += (sender, e) => OnFocusLost(sender, e);
            KeyEvent += (sender, e) => OnKeyEvent(sender, e);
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

        /// <summary>The key of the component's preset.</summary>
        internal string PresetName { get; private set; }

        /// <summary>The layout at the root of the component's parts.</summary>
        internal Layout RootLayout { get; set; }

        /// <summary>The component's state now (a <see cref="StateUtility"/> name).</summary>
        internal string CurrentState => currentState;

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
        internal View GetElement(string name)
        {
            return preset?.GetElement(name);
        }

        /// <summary>Moves the component to a state and applies that state's look.</summary>
        internal void ChangeState(string state)
        {
            if (state == null || state == currentState)
            {
                return;
            }
            currentState = state;
            ApplyComponentStateSpec(state);
        }

        /// <summary>Applies the look of a state (the parts' colours and motions).</summary>
        internal virtual void ApplyComponentStateSpec(string currentState, FluxAnimationPlayer animator = null)
        {
        }

        protected virtual void OnFocusGained(object sender, EventArgs e)
        {
            ChangeState(StateUtility.NormalFocused);
        }

        protected virtual void OnFocusLost(object sender, EventArgs e)
        {
            ChangeState(StateUtility.Normal);
        }

        internal UnitCornerRadiusSizeTypes unitCornerRadiusSizeType;

        /// <summary>Sets a part's colour by the property's name; a component without such a part answers false.</summary>
        public virtual bool SetColorByPropertyInternal(string property, Color color)
        {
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

        /// <summary>Turns the round corners on or off; answers the radius in pixels now applied.</summary>
        internal virtual int UpdateRoundCornerEnabledState(bool isRoundCornerEnabled)
        {
            return isRoundCornerEnabled ? DisplayMetrics.Instance.UnitToPixel((int)UnitCornerRadiusSizeTypeInternal) : 0;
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

        /// <summary>Applies the properties a state gives the component's parts.</summary>
        internal virtual void ApplyStateProperty(string changeState, FluxAnimationPlayer animator = null)
        {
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
        }

        internal virtual bool OnTouched(object source, View.TouchEventArgs e)
        {
            return false;
        }

        internal virtual bool OnHovered(object source, View.HoverEventArgs e)
        {
            return false;
        }

        /// <summary>A key on the focused component: not consumed here, so the arrows move the focus on.</summary>
        internal virtual bool OnKeyEvent(object sender, View.KeyEventArgs e)
        {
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
        }

        /// <summary>The key of the component's preset, as the components read and set it.</summary>
        internal string presetName { get => PresetName; set => PresetName = value; }

        /// <summary>The preset's elements by path id and their ids by name, as the components change them.</summary>
        internal Dictionary<string, ComponentBase> elements => preset?.elements;

        internal Dictionary<string, string> elementName => preset?.ElementName;
    }
}
