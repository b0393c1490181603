using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Buttons of DropdownButton class. 
    /// This DropdownButton class is UI component that stands up when is focused, and it looks like being placed. 
    /// It also has dropdown icon which is indicating dropdown list item.   
    /// It usually used for problem check. 
    /// When focused there will be tooltips next to it.    
    /// To work properly, IsSelectable property in ControlBase class should be true.   
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public class DropdownButton : Button
    {
        private AnimationPlayer selectInAniPlayer;
        private AnimationPlayer selectOutAniPlayer;
        private AnimationPlayer dimInAniPlayer;
        private AnimationPlayer dimOutAniPlayer;

        /// <summary>
        /// Attribute of the DropdownButton class
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public new class Attributes : Button.Attributes
        {
            /// <summary>
            /// Attribute of dropdown list icon.
            /// </summary>
            /// <since_tizen> 4 </since_tizen>
            public ImageAttributes DropDownIconAttrs = new ImageAttributes();
            /// <summary>
            /// Attribute of dropdown line.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public ImageAttributes DropDownLineAttrs = new ImageAttributes();
            internal string[] DropdownIcons = new string[5];

            /// <summary>
            /// Initializes a new instance of the DropdownButton class.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public Attributes()
            {
            }

            /// <summary>
            /// Copy constructor of DropdownButton Attributes class.
            /// </summary>
            /// <param name="attrs">Attributes</param>
            /// <since_tizen> 3 </since_tizen>
            public Attributes(DropdownButton.Attributes attrs)
                : base(attrs)
            {
                // A null source leaves the default, empty attributes in place.
                if (attrs == null)
                {
                    return;
                }

                if (attrs.DropDownIconAttrs != null)
                {
                    this.DropDownIconAttrs = attrs.DropDownIconAttrs.Clone() as ImageAttributes;
                }
                if (attrs.DropDownLineAttrs != null)
                {
                    this.DropDownLineAttrs = attrs.DropDownLineAttrs.Clone() as ImageAttributes;
                }
                if (attrs.DropdownIcons != null)
                {
                    // This copies the array itself, so the copy and the source can replace entries
                    // independently.
                    this.DropdownIcons = attrs.DropdownIcons.Clone() as string[];
                }
            }

            /// <summary>
            /// Clone function. For a deep copy, you MUST override this if your control has any property of an reference type.
            /// </summary>
            /// <returns> DropdownButton.Attributes class </returns>
            public override Control.Attributes Clone()
            {
                // The copy constructor produces separate image attributes and icon array for the
                // clone.
                return new DropdownButton.Attributes(this);
            }
        }

        private ImageView dropdownIcon = null;
        private ImageView dropdownLine = null;

        private string[] dropdownIcons = null;

        /// <summary>
        /// Initializes a new instance of the DropdownButton class.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public DropdownButton()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the DropdownButton class with the Attributes parameter.
        /// </summary>
        /// <param name="attrs">Attributes of the DropdownButton class.</param>
        /// <since_tizen> 3 </since_tizen>
        public DropdownButton(DropdownButton.Attributes attrs = null) : base(attrs)
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the DropdownButton class with the Style parameter.
        /// </summary>
        /// <param name="style"> nameof xml element "style". </param>
        /// <seealso cref="XmlLoader.GetStyle(string, Type)"/>
        /// <since_tizen> 3 </since_tizen>
        public DropdownButton(string style) : base(style)
        {
            Initialize();
        }

        /// <summary>
        /// <para> Dispose DropdownButton</para>
        /// </summary>
        /// <param name="type">DisposeTypes</param>
        /// <since_tizen> 3 </since_tizen>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            // The animation players are only released on explicit disposal. Each one is cancelled
            // before being cleared and disposed, then nulled so a later call skips it.
            if (type == DisposeTypes.Explicit)
            {
                if (selectInAniPlayer != null)
                {
                    selectInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    selectInAniPlayer.Clear();
                    selectInAniPlayer.Dispose();
                    selectInAniPlayer = null;
                }

                if (selectOutAniPlayer != null)
                {
                    selectOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    selectOutAniPlayer.Clear();
                    selectOutAniPlayer.Dispose();
                    selectOutAniPlayer = null;
                }

                if (dimInAniPlayer != null)
                {
                    dimInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    dimInAniPlayer.Clear();
                    dimInAniPlayer.Dispose();
                    dimInAniPlayer = null;
                }

                if (dimOutAniPlayer != null)
                {
                    dimOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    dimOutAniPlayer.Clear();
                    dimOutAniPlayer.Dispose();
                    dimOutAniPlayer = null;
                }
            }

            base.Dispose(type);
        }

        /// <summary>
        /// Update it's attributes after changed, and change some states if needed.
        /// It's usually called by xml attributes changed. Don't need to call it manually.
        /// </summary>
        /// <param name="attrs">Attributes</param>
        /// <since_tizen> 3 </since_tizen>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.D(String.Format("[{0}] Width: {1} Height: {2}", Name, SizeWidth, SizeHeight));
            // On the first update the attributes are stored and the dim state is applied once.
            // Later updates only reapply the attributes when a different instance arrives. Null or
            // non-DropdownButton attributes are ignored then.
            if (this.attrs == null)
            {
                this.attrs = attrs;
                SetAttribute(attrs as DropdownButton.Attributes);

                EnsureDim();
            }
            else
            {
                DropdownButton.Attributes oldAttrs = this.attrs as DropdownButton.Attributes;
                DropdownButton.Attributes newAttrs = attrs as DropdownButton.Attributes;
                if (newAttrs != null)
                {
                    // This compares references, so changes made inside the same attributes object
                    // do not trigger a reapply here.
                    if (oldAttrs != newAttrs)
                    {
                        this.attrs = newAttrs;
                        SetAttribute(newAttrs);
                    }
                }
            }
        }

        /// <summary>
        /// Plays selected-in motion
        /// </summary>
        protected override void PlaySelectedInMotion()
        {
            TNLog.D("[" + Name + "] ------ enter into DropdownButton playSelectInMotion ------");
            // The focus-in motion is stopped first so it does not run at the same time as the
            // select-in motion.
            StopFocusInMotion();
            // A running opposite motion is cancelled so the two animations do not fight over the
            // same properties.
            if (selectOutAniPlayer != null && selectOutAniPlayer.State == AnimationPlayer.States.Playing)
            {
                selectOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }
            selectInAniPlayer.Play();
        }

        /// <summary>
        /// Plays select-out motion
        /// </summary>
        protected override void PlaySelectedOutMotion()
        {
            TNLog.D("[" + Name + "] ------ enter into DropdownButton playSelectOutMotion ------");
            if (selectInAniPlayer != null && selectInAniPlayer.State == AnimationPlayer.States.Playing)
            {
                selectInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }
            selectOutAniPlayer.Play();
        }

        /// <summary>
        /// Stop or reset selected motion
        /// </summary>
        /// <param name="action">End actions</param>
        protected override void StopSelectedMotion(Animation.EndActions action = Animation.EndActions.Cancel)
        {
            TNLog.D("[" + Name + "] ------ enter into button StopSelectedMotion ------");
            if (selectInAniPlayer != null && selectInAniPlayer.State == AnimationPlayer.States.Playing)
            {
                selectInAniPlayer.Stop(action);
            }
            if (selectOutAniPlayer != null && selectOutAniPlayer.State == AnimationPlayer.States.Playing)
            {
                selectOutAniPlayer.Stop(action);
            }
        }

        /// <summary>
        /// Plays dim-in motion
        /// </summary>
        protected override void PlayDimInMotion()
        {
            TNLog.D("[" + Name + "] ------ enter into button PlayDimInMotion ------");
            // The base dim handling runs first, then the icon's own dim motion.
            base.PlayDimInMotion();
            if (dimOutAniPlayer != null && dimOutAniPlayer.State == AnimationPlayer.States.Playing)
            {
                dimOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }
            dimInAniPlayer.Play();
        }

        /// <summary>
        /// Plays dim-out motion
        /// </summary>
        protected override void PlayDimOutMotion()
        {
            TNLog.D("[" + Name + "] ------ enter into button PlayDimOutMotion ------");
            base.PlayDimOutMotion();
            if (dimInAniPlayer != null && dimInAniPlayer.State == AnimationPlayer.States.Playing)
            {
                dimInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }
            dimOutAniPlayer.Play();
        }

        private Button.States currentState = Button.States.Normal;
        /// <summary>
        /// Change the state of DropdownButton.
        /// It's usually called from OnSkinChanged, OnEnabled, OnFocused function. Don't need to call it manually.
        /// </summary>
        /// <param name="targetState">States to be changed.</param>
        /// <since_tizen> 3 </since_tizen>
        protected override void UpdateState(Button.States targetState)
        {
            TNLog.D(String.Format("[{0}][{1}] currentState: {2} targetState: {3}", Name, ID, currentState, targetState));
            base.UpdateState(targetState);
            DropdownButton.Attributes attrs = this.attrs as DropdownButton.Attributes;
            // This keeps its own copy of the state, which the focus, tap and hover handlers read.
            this.currentState = targetState;

            if (attrs != null && attrs.DropdownIcons != null)
            {
                dropdownIcons = attrs.DropdownIcons;
                if (currentState == Button.States.Focused)
                {
                    // The icon array is indexed by the numeric value of the state, so its entries
                    // must follow the order of States.
                    dropdownIcon.ResourceUrl = dropdownIcons[(int)States.Focused];
                }
                else if (currentState == Button.States.Selected)
                {
                    // Slot 4 of the five-entry icon array holds the arrow for the Selected state.
                    // Slots 0 to 3 are indexed by the States values instead, so reordering the
                    // array or the enum changes which image appears.
                    dropdownIcon.ResourceUrl = dropdownIcons[4];
                }
                else
                {
                    dropdownIcon.ResourceUrl = dropdownIcons[(int)States.Normal];
                }
            }
            // The icon and line are raised after the base state update so they stay above the
            // other button visuals.
            dropdownIcon.RaiseToTop();
            dropdownLine.RaiseToTop();
        }

        /// <summary>
        /// To configure or implement when OK Key is pressed.
        /// </summary>
        /// <param name="currentState">Button.States</param>
        /// <since_tizen> 3 </since_tizen>
        protected override void OnEnterKey(States currentState)
        {
            AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
            // The incoming state is ignored, so the OK key always selects the button.
            currentState = States.Selected; // Set Enter state
            UpdateState(currentState);
        }

        /// <summary>
        /// To configure or implement when button is tab down. This method will call when button is touched or clicked
        /// </summary>
        /// <param name="currentState">current state of button</param>
        /// <since_tizen> 4 </since_tizen>
        internal override void OnTap(States currentState)
        {
            TNLog.I(String.Format("[{0}][{1}] currentState:{2} this.currentState: {3}", Name, ID, currentState, this.currentState));
            if (currentState == Button.States.Selected)
            {
                // Tapping an already selected button closes the selection. It returns to Focused
                // when the focus effect is enabled and to Normal otherwise.
                Button.States newState = InputDeviceManager.Instance.FocusEffectEnabled ? States.Focused : States.Normal;
                UpdateState(newState);
            }
            else
            {
                // The select sound plays only when the tap selects the button, not when it
                // deselects it.
                AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
                UpdateState(Button.States.Selected);
            }

        }

        /// <summary>
        /// To configure or implement when focus is lossed.
        /// Focus lost can be triggered by chaning focus from this control(Button) to other control(Button), disabling/weighting window etc.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public override void OnFocusLost()
        {
            TNLog.I(String.Format("[{0}][{1}] <<<<<<<<<", Name, ID));
            // Only the focused states fall back to their unfocused counterparts. The Selected
            // state survives losing focus, and the tooltips are hidden in every case.
            if (currentState == Button.States.Focused)
            {
                UpdateState(Button.States.Normal);
            }
            else if (currentState == Button.States.Disabled_focused)
            {
                UpdateState(Button.States.Disabled);
            }

            HideTooltips();
        }

        /// <summary>
        /// To configure or implement when focus is gained.
        /// Focus gained can be triggered by chaning focus from other control(Button) to this control(Button), resuming/restoring window
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public override void OnFocusGained()
        {
            TNLog.I(String.Format(">>>>>>>>> [{0}][{1}]", Name, ID));
            AudioFeedback.Instance.Play(AudioFeedback.Pattern.MoveNavigation);

            // Gaining focus also ends the Selected state and moves it to Focused. Other states are
            // left as they are, but the tooltips are shown in every case.
            if (currentState == Button.States.Normal)
            {
                UpdateState(Button.States.Focused);
            }
            else if (currentState == Button.States.Disabled)
            {
                UpdateState(Button.States.Disabled_focused);
            }
            else if (currentState == Button.States.Selected)
            {
                UpdateState(Button.States.Focused);
            }
            ShowTooltips();
        }

        /// <summary>
        /// Set the resource of Hover state
        /// </summary>
        /// <param name="bgImagePath">Background Image Path</param>
        /// <param name="colorChip">Color Chip(Selected Image)</param>
        /// <param name="iconPath">Icon Path</param>
        /// <param name="isHovered">True if hovered. Otherwise, restore state resource.</param>
        /// <since_tizen> 3 </since_tizen>
        public override void SetHoverStateResource(string bgImagePath, string colorChip, string iconPath, bool isHovered)
        {
            SetHoverStateResource(bgImagePath, colorChip, iconPath, Dropdown.ListPosition.Down, isHovered);
        }

        /// <summary>
        /// Set the resource of Hover state
        /// </summary>
        /// <param name="bgImagePath">Background Image Path</param>
        /// <param name="colorChip">Color Chip(Selected Image)</param>
        /// <param name="iconPath">Icon Path</param>
        /// <param name="listPosition">position of list, expanding up or down</param>
        /// <param name="isHovered">True if hovered. Otherwise, restore state resource.</param>
        /// <since_tizen> 4 </since_tizen>
        public void SetHoverStateResource(string bgImagePath, string colorChip, string iconPath, Dropdown.ListPosition? listPosition, bool isHovered)
        {
            base.SetHoverStateResource(bgImagePath, colorChip, iconPath, isHovered);
            if (isHovered)
            {
                // When no list position is given, the list is treated as opening downward, the
                // same as the overload without a position.
                if (!listPosition.HasValue)
                {
                    listPosition = Dropdown.ListPosition.Down;
                }
                if (currentState == Button.States.Selected)
                {
                    // The arrow points away from the list's direction. A list opening downward
                    // shows the up arrow, and a list opening upward shows the down arrow.
                    switch (listPosition)
                    {
                        case Dropdown.ListPosition.Down:
                            dropdownIcon.ResourceUrl = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_up_focus.png");
                            break;
                        case Dropdown.ListPosition.Up:
                            dropdownIcon.ResourceUrl = ResourceUtility.GetCommonResourcePath("component/c_buttondropdown/c_buttondropdown_arrow_down_focus.png");
                            break;
                    }
                }
                else
                {
                    // A hovered button that is not selected always shows the focused arrow,
                    // whatever its state.
                    dropdownIcon.ResourceUrl = dropdownIcons[(int)States.Focused];
                }
            }
            else
            {
                // When the hover ends, the icon comes from the slot matching the current state's
                // numeric value.
                dropdownIcon.ResourceUrl = dropdownIcons[(int)currentState];
            }

        }

        /// <summary>
        /// Make this control dim or normal, depends on current state of this control
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        internal override void EnsureDim()
        {
            base.EnsureDim();
            // A disabled button also shows its icon at the dim opacity.
            if (StateEnable == false)
            {
                dropdownIcon.Opacity = Constants.OPACITY_DIM;
            }
        }

        private void Initialize()
        {
            dropdownIcon = new ImageView()
            {
                Name = "Icon",
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft
            };
            Add(dropdownIcon);
            dropdownLine = new ImageView()
            {
                Name = "Line",
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft
            };
            Add(dropdownLine);

            // The handler is subscribed so the icon and line are mirrored again when the direction
            // changes after construction.
            UIDirectionChangedEvent += OnUIDirectionChagned;


            selectInAniPlayer = new AnimationPlayer(this, TVMotionType.SelectIn, AnimatorType.NUIAnimator);
            selectOutAniPlayer = new AnimationPlayer(this, TVMotionType.SelectOut, AnimatorType.NUIAnimator);
            // The dim players animate only the icon. The select players animate the whole button.
            dimInAniPlayer = new AnimationPlayer(dropdownIcon, TVMotionType.DimIn, AnimatorType.NUIAnimator);
            dimOutAniPlayer = new AnimationPlayer(dropdownIcon, TVMotionType.DimOut, AnimatorType.NUIAnimator);
        }

        private void SetAttribute(DropdownButton.Attributes attrs)
        {
            TNLog.D("[" + Name + "] ------ enter into DropdownButton SetAttributes ------");
            base.SetAttributes(attrs);

            if (attrs != null && attrs.DropDownIconAttrs != null)
            {
                if (attrs.DropDownIconAttrs.Size != null)
                {
                    this.dropdownIcon.Size = attrs.DropDownIconAttrs.Size;
                }
                if (attrs.DropDownIconAttrs.Position != null)
                {
                    if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                    {
                        // In right-to-left layouts the icon is mirrored by measuring its offset
                        // from the right edge. For example, a button width of 400, an icon width
                        // of 40 and X = 20 give 400 - 40 - 20 = 340. Y is kept as given. This
                        // relies on the icon size being assigned above, before the position is
                        // computed.
                        this.dropdownIcon.Position = new Position(this.SizeWidth - this.dropdownIcon.SizeWidth - attrs.DropDownIconAttrs.Position.X, attrs.DropDownIconAttrs.Position.Y, 0);

                    }
                    else
                    {
                        this.dropdownIcon.Position = attrs.DropDownIconAttrs.Position;
                    }
                }
                if (attrs.DropDownIconAttrs.ResourceURL != null)
                {
                    dropdownIcon.ResourceUrl = attrs.DropDownIconAttrs.ResourceURL;
                }
            }

            if (attrs != null && attrs.DropDownLineAttrs != null)
            {
                if (attrs.DropDownLineAttrs.Size != null)
                {
                    this.dropdownLine.Size = attrs.DropDownLineAttrs.Size;
                }
                if (attrs.DropDownLineAttrs.Position != null)
                {
                    if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                    {
                        // The line is mirrored the same way as the icon: X becomes SizeWidth -
                        // line width - X, so width 400, line width 2 and X = 300 give 98.
                        this.dropdownLine.Position = new Position(this.SizeWidth - this.dropdownLine.SizeWidth - attrs.DropDownLineAttrs.Position.X, attrs.DropDownLineAttrs.Position.Y, 0);

                    }
                    else
                    {
                        this.dropdownLine.Position = attrs.DropDownLineAttrs.Position;
                    }
                }
                if (attrs.DropDownLineAttrs.ResourceURL != null)
                {
                    dropdownLine.ResourceUrl = attrs.DropDownLineAttrs.ResourceURL;
                }
            }
            // The state is reapplied so the icon image picks up the icon set from the newly
            // applied attributes.
            Button.States state = this.CurrentState;
            UpdateState(state);
        }

        private void OnUIDirectionChagned(object sender, DirectionChangedEventArgs e)
        {
            TNLog.D(String.Format("[{0}] e.ParentUIDirection: {1} e.OwnUIDirection: {2}", Name, e.ParentUIDirection, e.OwnUIDirection));
            // Before the first attributes arrive there is no position to mirror.
            if (this.attrs == null)
            {
                return;
            }
            DropdownButton.Attributes attrs = this.attrs as DropdownButton.Attributes;
            if (attrs != null)
            {
                {
                    if (this.dropdownIcon != null && attrs.DropDownIconAttrs?.Position != null)
                    {
                        // The parent's direction decides the layout here. Any value other than RTL
                        // or LTR leaves X unchanged, and Y is never touched.
                        if (e.ParentUIDirection == UIDirection.RTL)
                        {
                            this.dropdownIcon.PositionX = this.SizeWidth - this.dropdownIcon.SizeWidth - attrs.DropDownIconAttrs.Position.X;
                        }
                        else if (e.ParentUIDirection == UIDirection.LTR)
                        {
                            this.dropdownIcon.PositionX = attrs.DropDownIconAttrs.Position.X;
                        }
                    }
                    if (this.dropdownLine != null && attrs.DropDownLineAttrs?.Position != null)
                    {
                        if (e.ParentUIDirection == UIDirection.RTL)
                        {
                            this.dropdownLine.PositionX = this.SizeWidth - this.dropdownLine.SizeWidth - attrs.DropDownLineAttrs.Position.X;
                        }
                        else if (e.ParentUIDirection == UIDirection.LTR)
                        {
                            this.dropdownLine.PositionX = attrs.DropDownLineAttrs.Position.X;
                        }
                    }
                }
            }

        }

        internal void UpdateNormalState()
        {
            UpdateState(Button.States.Normal);
        }
    }
}
