using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.Application.Utility;
using Tizen.TV.System;

namespace Tizen.TV.FLUX.Component
{
    ///
    /// @brief Structure for Card
    ///
    /// @since_tizen 8.0
    /// @example card_sample.cs
    public class Card : Component
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("UIPlateEffectProperty is deprecated. This effect was deleted in principle. So not work")]
        public static readonly BindableProperty UIPlateEffectProperty = null;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty HighContrastStrokeEnabledProperty = BindableProperty.Create(nameof(HighContrastStrokeEnabled), typeof(bool), typeof(Card), false, propertyChanged: (bindable, oldValue, newValue) =>
        {
            Card owner = (Card)bindable;
            // Changing the setting rebuilds or removes the inner line at once, and the shared
            // plate picks up the new stroke setting on its next attach.
            owner.privateHighContrastStrokeEnabled = (bool)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            Card owner = (Card)bindable;
            return owner.privateHighContrastStrokeEnabled;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("UIPlateEffect is deprecated. This effect was deleted in principle. So not work")]
        public string UIPlateEffect { get; set; } = "";


        ///
        /// @brief 	UnitRadius for UIPlate Radius Size
        /// @SINCE_2_3_121
        /// @remarks This API is related with normal state
        /// @remarks not revise spec, because card is not use UnitRadius
        /// @kind Method
        internal int unitRadius = Utility.GetUnitCornerRadiusSize(Constant.CORNER_RADIUS_DEFAULT_TYPE);
        /// <summary>
        /// True means one static plate serves all sharing cards and is attached only while this
        /// card is focused; false means this card owns a plate that stays attached for its
        /// lifetime.
        /// </summary>
        private readonly bool isUIPlateSharing = true;
        private bool highContrastStrokeEnabled = true;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CardContentProperty = BindableProperty.Create(nameof(CardContent), typeof(ComponentBase), typeof(Card), null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            Card owner = (Card)bindable;
            if (oldValue is ComponentBase oldContent && owner.GetElement("RootLayout") is Layout oldLayout && oldContent.GetParent() == oldLayout)
            {
                oldLayout.Remove(oldContent);
            }
            owner.privateCardContent = (ComponentBase)newValue;
        });

        /// <summary>
        /// A single static placeholder shared by all cards; its entries in the element tables are
        /// removed during plate setup so the real plate can use the same index.
        /// </summary>
        internal static readonly ComponentBase DummyUIPlate = new ComponentBase();
        internal static string DummyUIPlateName = "DummyUIPlate";
        internal static string DummyUIPlateIndex = "1-1";
        internal UIPlate uiPlate;
        private InnerLine innerLine;
        private Layout rootLayout;
        /// <summary>
        /// Static, so it outlives any single card; it is created by the first sharing card and
        /// never recreated while non-null.
        /// </summary>
        private static UIPlate sharedUIPlate;
        private bool sharedUIPlateAdded;

        internal UIPlate CardBackground
        {
            get => uiPlate;
        }


        ///
        /// @brief High Contrast State
        /// @SINCE_2_3_152
        /// @remarks This property is related with high contrast option in system
        /// @kind Property
        public bool HighContrastStrokeEnabled
        {
            get => (bool)GetValue(HighContrastStrokeEnabledProperty);
            set => SetValue(HighContrastStrokeEnabledProperty, value);
        }

        private bool privateHighContrastStrokeEnabled
        {
            get => highContrastStrokeEnabled;
            set
            {
                highContrastStrokeEnabled = value;
                OnHandleHighcontrast();
            }
        }

        ///
        /// @brief set Preset Card Content
        /// @since_tizen 8.0
        /// @remarks This property is related with CardContent
        /// @kind Property
        public ComponentBase CardContent
        {
            get => (ComponentBase)GetValue(CardContentProperty);
            set => SetValue(CardContentProperty, value);
        }

        private ComponentBase privateCardContent
        {
            set
            {
                // Content is added only if the preset defines a "RootLayout" element; otherwise it
                // is dropped without error.
                if (value != null && GetElement("RootLayout") is Layout layout)
                {
                    // Propagation is only ever switched on here, never back off.
                    if (value.EnablePropagateState)
                    {
                        layout.EnablePropagateState = true;
                    }
                    layout.Add(value);
                }
            }
        }
        /// @brief Constructor for card
        /// @since_tizen 8.0
        /// @param preset Preset id for card (e.g. "C_Card_01")
        public Card(string preset = "C_Card_01") : base(preset)
        {
            Initialize();
        }
        /// @brief Constructor with IsUIPlateSharing for card
        /// @SINCE_2_3_144
        /// @param preset The card's preset ID.
        /// @param isUIPlateSharing The card's isUIPlateSharing
        public Card(string preset, bool isUIPlateSharing) : base(preset)
        {
            this.isUIPlateSharing = isUIPlateSharing;
            Initialize();
        }


        /// @brief Constructor for card
        /// @param preset Preset id for card (e.g. "C_Card_01")
        /// @return void
        internal Card(string preset, bool isUIPlateSharing, int unitRadius,bool shaderRoundCorner) : base(preset)
        {
            this.isUIPlateSharing = isUIPlateSharing;
            Initialize(unitRadius, shaderRoundCorner);
        }

        /// @cond
        /// @param The callback function registered by users
        /// @brief Dispose method is an overridden method for class Card.
        /// @since_tizen 8.0
        /// @remarks
        /// @kind Method
        /// @endcond
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                //Called by User
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.
                if (sharedUIPlate != null && sharedUIPlateAdded == true)
                {
                    // The shared plate may have been moved under another card's root layout since
                    // this card added it, so it is only unparented when its parent is this card's
                    // own root layout; otherwise another focused card would lose its background.
                    View parentView = sharedUIPlate.GetParent() as View;
                    if (parentView != null)
                    {
                        var rootID = rootLayout?.ID;
                        if (rootID != parentView.ID)
                        {
                            FluxLogger.Error("Shared UIPlate is not added in this Card~!!!!");
                        }
                        else
                        {
                            sharedUIPlate.Unparent();
                        }
                    }
                }
                DestroyUtility.DestroyView(ref innerLine);
                rootLayout = null;
                uiPlate = null;
            }

            base.Dispose(type);
        }

        /// @brief OnHighContrast event.
        /// @since_tizen 8.0
        /// @remarks This method is called whenever the high contrast is changed.
        /// @remarks Note that this method is invoked only if the high contrast is changed.
        /// @param sender The event source.
        /// @param e the event data.
        /// @kind Method
        /// @return void
        protected override void OnHighContrastChanged(object sender, global::System.EventArgs e)
        {
            OnHandleHighcontrast();
        }


        /// @cond
        /// @brief Apply componentStateSpec with current state.
        /// @since_tizen 8.0
        /// @param currentState Current state
        /// @param animator Animator for changing the state smoothly
        /// @kind Method
        /// @return void
        internal override void ApplyComponentStateSpec(string currentState, FluxAnimationPlayer animator = null)
        {
            // The plate that receives the corner spec is the shared one when sharing, even if this
            // card has just detached it on losing focus.
            UIPlate targetUIPlate;
            if (isUIPlateSharing == true)
            {
                // Attach or detach happens before the corner and stroke specs and before the base
                // spec, so the plate is in place when the base applies the state to this card's
                // elements.
                if (currentState.Contains(StateUtility.Focused))
                {
                    AddSharedUIPlate();
                }
                else
                {
                    RemoveSharedUIPlate();
                }
                targetUIPlate = sharedUIPlate;
            }
            else
            {
                targetUIPlate = uiPlate;
            }

            ApplyUIPlateRoundCornerSpec(targetUIPlate);
            ApplyCommonStrokeViewStateSpec(currentState);
            //Applies rest of Spec that is set at line
            base.ApplyComponentStateSpec(currentState, animator);
        }
        /// @endcond

        ///
        /// @brief This method is used when removing or adding rendering code changed by preset.
        /// @SINCE_2_3_142
        /// @remarks The output of Component depends on ComponentState and ComponentStateSpec at same time use Focus Image
        /// @kind Method
        /// @param preset The card's preset ID
        /// @code
        /// MenuState menuState = new MenuState();
        /// CardPresetBase cardPreset = new CardPresetBase(new string[] { "CardPreset_Normal" });
        /// Card card = new Card(cardState, false);
        /// card.ApplyComponentStateSpec(card.State.CurrentState); // MenuState Focused Image is will be created.
        /// card.ApplyComponentPreset(cardPreset); // Card Focused state Image is will be created.
        /// @endcode
        /// @return void No object is returned
        internal override void InitializeComponent(PresetBase preset)
        {
            base.InitializeComponent(preset);
            if (preset is CardPresetBase cardPreset)
            {
                DefaultFocusMotionEnabled = true;
            }
        }

        ///
        /// @brief This method returns the plane color.
        /// @SINCE_2_3_141
        /// @remarks The result is config value, not a changed value
        /// @kind Method
        /// @return Tizen.NUI.Color
        internal override Color GetPlaneColor()
        {
            if (isUIPlateSharing == true)
            {
                if (sharedUIPlateAdded == true && sharedUIPlate != null)
                {
                    return sharedUIPlate.PlaneColorInternal;
                }

            }
            return base.GetPlaneColor();
        }

        ///
        /// @brief This method sets the plane color.
        /// @SINCE_2_3_141
        /// @remarks The result is config value, not a changed value
        /// @kind Method
        /// @return Tizen.NUI.Color
        /// @param Tizen.NUI.Color
        internal override void SetPlaneColor(Color color)
        {
            if (isUIPlateSharing == true)
            {
                // While focused and holding the shared plate, the colour goes onto the plate and
                // the card's own background is made transparent so the two do not draw on top of
                // each other.
                if (State.CurrentState.Contains(StateUtility.Focused) && sharedUIPlateAdded == true && sharedUIPlate != null)
                {
                    BackgroundColor = Color.Transparent;
                    sharedUIPlate.PlaneColorInternal = color;
                    return;
                }

                // An unfocused sharing card has no plate attached, so the colour is shown through
                // the card's own background instead.
                BackgroundColor = color;
            }
            else
            {
                // With no owned plate the colour is silently dropped.
                if (uiPlate != null)
                {
                    uiPlate.PlaneColorInternal = color;
                    return;
                }
            }
        }

        ///
        /// @brief Function to create defaultStrokeView
        /// @since_tizen 8.0
        /// @remarks This method is called when create stroke view.
        /// @kind Method
        /// @return UIPlate
        internal virtual UIPlate CreateUIPlate(int unitRadius = 2, bool shaderRoundCorner = true)
        {
            var plate = new UIPlate("I_UIPlateRoundRect", true);

            plate.BackgroundStrokeColorVisible = false;
            return plate;
        }

        /// @brief OnHighContrastChanged event.
        /// @since_tizen 8.0
        /// @remarks This method is called whenever the high contrast is changed.
        /// @remarks Note that this method is invoked only if the high contrast is changed.
        /// @param Nothing
        /// @kind Method
        ///  @return void
        internal virtual void OnHandleHighcontrast()
        {
            if (SystemProperty.Instance.HighContrast == true && highContrastStrokeEnabled)
            {
                CreateHighContrastInnerLine();
            }
            else
            {
                DestroyUtility.DestroyView(ref innerLine);
            }
        }

        ///
        /// @brief UnitCornerRadiusSizeType for UIPlate size
        /// @since_tizen_3.0 3.0
        /// @remarks This API is related with normal state sharedUIPlate
        /// @remarks This API value is set after initialization normal state
        /// @kind Property
        /// @return Tizen.NUI.UnitCornerRadiusSizeTypes
        internal override UnitCornerRadiusSizeTypes UnitCornerRadiusSizeTypeInternal
        {
            get => unitCornerRadiusSizeType;
            set
            {
                // Setting the same type again returns early, so the radius is not recomputed.
                if (value == UnitCornerRadiusSizeTypeInternal)
                {
                    return;
                }
                unitCornerRadiusSizeType = value;
                // The new radius is applied only when rounding is on; otherwise just the stored
                // type changes.
                if (isRoundCornerEnabled || isRoundCornerForceEnabled)
                {
                    unitRadius = Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType);
                    UnitCornerRadius = unitRadius;
                    UpdateUIPlateCornerRadius(unitRadius);
                    UpdateInnerLineCornerRadius(unitRadius);
                }

                if (isStrokeEnabled == true && commonStrokeView != null)
                {
                    commonStrokeView.CornerRadiusType = unitCornerRadiusSizeType;
                }
            }
        }

        internal override int UpdateRoundCornerEnabledState(bool isRoundCornerEnabled)
        {
            // An out-of-range radius skips the base update and is returned unchanged, leaving
            // corners as they were.
            if (IsUserDefinedUnitRadiusInSpec(unitRadius) == false)
            {
                FluxLogger.Error("Radius isn't spec unitRadius : %d", unitRadius);
                return unitRadius;
            }
            int radius = base.UpdateRoundCornerEnabledState(isRoundCornerEnabled);
            UpdateCornerRadius(radius);
            return radius;
        }

        internal override void UpdateRoundCornerForceEnabledState(bool isRoundCornerForceEnabled)
        {
            // Only enabling is handled; passing false leaves the force flag and the corners as
            // they are.
            if(isRoundCornerForceEnabled == false)
            {
                return;
            }
            this.isRoundCornerForceEnabled = isRoundCornerForceEnabled;
            int radius = Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType);
            UpdateCornerRadius(radius);
        }

        internal void UpdateCornerRadius(int currentCornerRadius)
        {
            UpdateUIPlateCornerRadius(currentCornerRadius);
            UnitCornerRadius = currentCornerRadius;
            InitializeCommonStrokeView(currentCornerRadius);
            UpdateInnerLineCornerRadius(currentCornerRadius);
        }

        internal override void UpdateStrokeEnabledState(bool isStrokeEnabled)
        {
            // A radius of zero is allowed through even though it is outside the enum range.
            if (IsUserDefinedUnitRadiusInSpec(unitRadius) == false && unitRadius != 0)
            {
                FluxLogger.Fatal("unitRadius isn't spec %d", unitRadius);
                return;
            }

            if (CheckStrokeEnabled(isStrokeEnabled) == false)
            {
                return;
            }

            InitializeCommonStrokeView(unitRadius);
        }

        ///
        /// @brief This method handles long press event on touch device.
        /// @kind Method
        /// @param source The source of the event.
        /// @param e The event data.
        /// @return void
        internal override void OnTouchLongPressed(object source, LongPressGestureDetector.DetectedEventArgs e)
        {
            base.OnTouchLongPressed(source, e);

            if (!GestureDetector.Instance.IsPrimaryMouseButton(e.LongPressGesture))
            {
                return;
            }

            // A single-finger long press at its start clears the touched flag.
            if (e.LongPressGesture.NumberOfTouches == 1 && e.LongPressGesture.State == Gesture.StateType.Started)
            {
                Touched = false;
            }
        }

        private void AddSharedUIPlate()
        {
            // The added flag makes repeated focused states a no-op, so the plate is not added
            // twice.
            if (isUIPlateSharing == true && sharedUIPlateAdded == false && sharedUIPlate != null)
            {
                // The state is pushed before attaching so the plate shows this card's focused look
                // from its first frame.
                sharedUIPlate.PropagateState(State.CurrentState);
                // Size is copied on each attach because the same plate moves between cards of
                // possibly different sizes.
                UpdateSharedUIPlateSize();
                rootLayout = rootLayout ?? GetElement("RootLayout") as Layout;
                if (rootLayout != null)
                {
                    rootLayout.Add(sharedUIPlate);
                }
                // Kept at the bottom so content and the inner line draw above the background.
                sharedUIPlate.LowerToBottom();
                sharedUIPlateAdded = true;
                // The stroke colour follows this card's setting because a previous card may have
                // left a different value on the shared plate.
                sharedUIPlate.BackgroundStrokeColorVisible = highContrastStrokeEnabled;
            }
        }

        private void UpdateSharedUIPlateSize()
        {
            if (sharedUIPlate == null)
            {
                return;
            }
            sharedUIPlate.SizeWidth = SizeWidth;
            sharedUIPlate.SizeHeight = SizeHeight;
            sharedUIPlate.UpdateLayout();
        }

        private void RemoveSharedUIPlate()
        {
            // Only detaches if this card attached it, so an unfocused card cannot pull the plate
            // from a focused one.
            if (isUIPlateSharing == true && sharedUIPlateAdded == true && sharedUIPlate != null)
            {
                View parentView = sharedUIPlate.GetParent() as View;
                if (parentView != null && rootLayout != null && parentView.ID == rootLayout.ID)
                {
                    sharedUIPlate.Unparent();
                }
                sharedUIPlateAdded = false;
            }
        }

        private void InitializeUIPlate(int unitRadius, bool shaderRoundCorner)
        {
            // The placeholder is unparented and its table entries dropped before an owned plate is
            // registered under the same index "1-1".
            DummyUIPlate?.Unparent();
            if (elements.ContainsKey(DummyUIPlateIndex))
            {
                elements.Remove(DummyUIPlateIndex);
            }

            if (elementName.ContainsKey(DummyUIPlateName))
            {
                elementName.Remove(DummyUIPlateName);
            }

            if (isUIPlateSharing)
            {
                //SharedUIPlate should be added on the focused state lazy. It is managed by Component itself. This spec was established with Apps. 
                if (sharedUIPlate == null)
                {
                    sharedUIPlate = CreateUIPlate(unitRadius , shaderRoundCorner);
                    sharedUIPlate.Name = "sharedUIPlate";
                }
                // Clearing the colour preset on every construction resets the shared plate even
                // when an earlier card created it.
                sharedUIPlate.ThemeColor[PlaneThemeColor].ColorPreset = null;
            }
            else
            {
                uiPlate = CreateUIPlate(unitRadius, shaderRoundCorner);
                uiPlate.Name = "Background";
                // The owned plate is registered under the index the placeholder used, so lookups
                // by name "Background" reach it.
                elementName["Background"] = "1-1";
                elements["1-1"] = uiPlate;
                rootLayout = rootLayout ?? GetElement("RootLayout") as Layout;
                if (rootLayout != null)
                {
                    rootLayout.Add(uiPlate);
                }
                uiPlate.ThemeColor[PlaneThemeColor].ColorPreset = null;
                // Lowered after being added so it sits beneath content already in the root layout.
                uiPlate.LowerToBottom();
            }
        }

        private void Initialize(int unitRadius = 2, bool shaderRoundCorner = true)
        {
            Focusable = true;
            InputEnabler["Touch"] = true;
            InputEnabler["Tap"] = true;
            InputEnabler["Hover"] = true;
            InputEnabler["TouchLongPress"] = true;

            // Stored before the plate is created so later corner and stroke updates start from the
            // constructor's radius.
            this.unitRadius = unitRadius;
            InitializeUIPlate(unitRadius, shaderRoundCorner);
            // Run once at construction so the inner line matches the current system high-contrast
            // setting without waiting for a change event.
            OnHandleHighcontrast();

            RoundCornerEnabled = true;
        }

        private void CreateHighContrastInnerLine()
        {
            if (innerLine == null)
            {
                innerLine = new InnerLine()
                {
                    Name = "INNER",
                    WidthResizePolicy = ResizePolicyType.FillToParent,
                    HeightResizePolicy = ResizePolicyType.FillToParent
                };
                Add(innerLine);

                // Copied component by component so the inner line gets its own vector rather than
                // sharing the card's.
                if (UnitCornerRadius != null)
                {
                    innerLine.UnitCornerRadius = new Vector4(UnitCornerRadius.X, UnitCornerRadius.Y, UnitCornerRadius.Z, UnitCornerRadius.W);
                }
                innerLine.PropagateState(State.CurrentState);

                // Raised to the top so the high-contrast line draws over the plate and content.
                innerLine.RaiseToTop();
            }
        }

        private void ApplyUIPlateRoundCornerSpec( UIPlate uiPlate)
        {
            if (uiPlate == null)
            {
                return;
            }

            // Zero means square corners; the radius comes from the size type, not from the stored
            // unitRadius.
            uiPlate.UnitRadius = (isRoundCornerEnabled || isRoundCornerForceEnabled)
            ? Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType)
            : 0;
        }

        private void InitializeCommonStrokeView(int unitRadius)
        {
            if (IsUserDefinedUnitRadiusInSpec(unitRadius))
            {
                // Within the enum's range the radius number is also taken as the size type, e.g.
                // radius 2 becomes the type whose value is 2.
                unitCornerRadiusSizeType = (UnitCornerRadiusSizeTypes)unitRadius;
                enableCommonStrokeView = true;
                CreateCommonStrokeView();
            }
            else if (unitRadius == 0)
            {
                enableCommonStrokeView = true;
                CreateCommonStrokeView();
            }
            else
            {
                enableCommonStrokeView = false;
            }
        }

        private void UpdateUIPlateCornerRadius(int unitCornerRadius)
        {
            if(isUIPlateSharing == true && sharedUIPlate != null)
            {
                sharedUIPlate.UnitRadius = unitCornerRadius;
            }
            else if(uiPlate != null)
            {
                uiPlate.UnitRadius = unitCornerRadius;
            }
        }

        private void UpdateUIPlateType(string type)
        {
            if (isUIPlateSharing == true && sharedUIPlate != null)
            {
                sharedUIPlate.PlateType = type;
            }
            else if (uiPlate != null)
            {
                uiPlate.PlateType = type;
            }

        }

        internal bool IsUserDefinedUnitRadiusInSpec(int unitRadius)
        {
            // The valid range is derived from the enum's own values, so adding enum members widens
            // it with no change here.
            var min = Enum.GetValues(typeof(UnitCornerRadiusSizeTypes)).Cast<int>().Min();
            var max = Enum.GetValues(typeof(UnitCornerRadiusSizeTypes)).Cast<int>().Max();
            if (unitRadius >= min && unitRadius <= max)
            {
                return true;
            }

            return false;
        }


        internal void UpdateInnerLineCornerRadius(int unitCornerRadius)
        {
            if (innerLine == null)
            {
                return;
            }
            innerLine.UnitCornerRadius = unitCornerRadius;
        }
    }
}
