using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Application.Window;
using Tizen.TV.UIFW.UIConfig;
using Direction = Tizen.TV.Application.Window.Utils.CursorMgrUtil.Direction;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// An UI component that represents a list of choices that can be selected.
    /// </summary>
    public partial class Dropdown : Control
    {
        private Control focusedControl;

        /// <summary>
        /// The part of the dropdown that has the keys (the real focus stays on the dropdown): its button, or its
        /// open option list. The part it moves to shows the focus (the list by its fake focus), the one it leaves
        /// shows it no more.
        /// </summary>
        private Control FocusedControl
        {
            get
            {
                return focusedControl;
            }
            set
            {
                if (focusedControl == value)
                {
                    return;
                }
                Control old = focusedControl;
                focusedControl = value;
                if (old is LinearView oldList)
                {
                    oldList.StateFakeFocusEnable = false;
                }
                else
                {
                    old?.OnFocusLost();
                }
                if (value is LinearView newList)
                {
                    newList.StateFakeFocusEnable = true;
                }
                else
                {
                    value?.OnFocusGained();
                }
            }
        }

        /// <summary>
        /// This is called by the UIManager when Dropdown property is being changed.
        /// </summary>
        /// <param name="attrs">The attributes to be changed.</param>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.D($"[{Name}] Width: {SizeWidth} Height: {SizeHeight}");

            // The first update stores the attributes and applies them in full, including the Up
            // placement. Later updates only re-apply button and list attributes and never revisit
            // the list's pivot or start position.
            if (this.attrs == null)
            {
                this.attrs = attrs;

                dropdownAttrs = attrs as Dropdown.Attributes;
                SetAttribute(dropdownAttrs);

                if (dropdownAttrs?.ListPosition == ListPosition.Up)
                {
                    // SetAttribute has already run, so the button height read here is the one it
                    // set. With its bottom-centre pivot at the button height, the list starts
                    // behind the button, which Initialize raised above it.
                    optionList.PivotPoint = PivotPoint.BottomCenter;
                    optionList.PositionY = dropdownButton.SizeHeight;
                }
            }
            else
            {
                // dropdownAttrs is replaced even when the new attributes are not
                // Dropdown.Attributes, in which case it becomes null.
                dropdownAttrs = attrs as Dropdown.Attributes;

                var oldAttrs = this.attrs as Dropdown.Attributes;
                var newAttrs = attrs as Dropdown.Attributes;

                // This is a reference comparison, and this.attrs keeps the first attributes
                // object. Passing that same object again skips SetAttribute, even if its fields
                // have changed since.
                if (newAttrs != null && oldAttrs != newAttrs)
                {
                    // Update changed attributes
                    SetAttribute(newAttrs);
                }
            }

        }

        /// <summary>
        /// Focus gained callback procedure
        /// Focus should reset focus on its dropdown button of itself, as it should be.
        /// The focus on dropdown button would have two cases.
        /// The first is that dropdown was close while the option list hiding.
        /// The second is that dropdown has been expanded while option list exposing.
        /// For the first case the button should reset it self to show that it has focus now.
        /// For the second case the list should pop up for user to choose an list item.
        /// </summary>
        public override void OnFocusGained()
        {
            TNLog.I($">>>>>>>>> [{Name}]");
            // A Selected button means the dropdown was expanded when focus left, so the list is
            // shown again. Otherwise focus goes to the button.
            if (dropdownButton.CurrentState == Button.States.Selected)
            {
                // show optionlist
                ShowList();
            }
            else
            {
                FocusedControl = dropdownButton;
            }
        }

        /// <summary>
        /// Focus lost callback procedure
        /// As same as focus gained, we need to discuss to cases of dropdown, close or expanded.
        /// But for the close state we need nothing to do, because every thing is done.
        /// But for the expanded state, the list is exposing, it's not looking good.
        /// So we need to pass the focus to its button and hide the list to make it close.
        /// Setting the focus on button of the dropdown to make too parts of it to be the same state.
        /// </summary>
        public override void OnFocusLost()
        {
            TNLog.I($"[{Name}] <<<<<<<<<");
            // The list is hidden here only when focus effects are on. In every case FocusedControl
            // ends null, so OnKey passes keys on until focus is gained again.
            if (dropdownButton.CurrentState == Button.States.Selected)
            {
                if (InputDeviceManager.Instance.FocusEffectEnabled == true)
                {
                    FocusedControl = dropdownButton;
                    HideList();
                }
            }
            FocusedControl = null;
        }

        /// <summary>
        /// Initializes Dropdown.
        /// </summary>
        private void Initialize()
        {
            // The button sits at the top-left corner with no pivot offset. Its size is set later,
            // in SetAttribute.
            dropdownButton = new DropdownButton()
            {
                Name = "DropdownButton",
                PositionUsesPivotPoint = false,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.Center,
                Position = new Position(0, 0, 0)
            };

            dropdownButton.HoverEvent += OnHoverEvent;
            // Leave hover events must reach OnHoverEvent, or the hover artwork would stay after
            // the pointer leaves.
            dropdownButton.LeaveRequired = true;
            Add(dropdownButton);

            optionList = new OptionList()
            {
                Name = "OptionList",
                PositionUsesPivotPoint = true,
                PivotPoint = PivotPoint.TopCenter,
                ParentOrigin = ParentOrigin.TopCenter,
                Position = new Position(0, 0, 0)
            };

            // The list is added after the button and starts fully transparent. Raising the button
            // keeps it drawn above the list while the list slides out from behind it.
            Add(optionList);
            optionList.Opacity = 0.0f;
            dropdownButton.RaiseToTop();

            dropdownButton.ClickedEvent += ClickEventHandler;
            optionList.OptionListEvent += OnOptionListEvent;
        }

        /// <summary>
        /// This method is for recieving the callback of hover event of button.
        /// </summary>
        /// <param name="source">The source pointer of the button.</param>
        /// <param name="e">The hover state of the button.</param>
        /// <returns>boolean value.</returns>
        private bool OnHoverEvent(object source, View.HoverEventArgs e)
        {
            // Only the first point's state is read.
            PointStateType state = e.Hover.GetState(0);
            DropdownButton button = source as DropdownButton;
            if (button != null)
            {
                switch(state)
                {
                    // Started and Motion both apply the hover artwork, chosen by the high-contrast
                    // setting. Finished, Leave and Interrupted restore the non-hover artwork.
                    case PointStateType.Down:
                    case PointStateType.Motion:
                        if (AccessibilityManager.Instance.HighContrast == true)
                        {
                            button.SetHoverStateResource(ResourceUtility.GetCommonResourcePath(Utility.BasicButtonResourceDir + "c_basic_button_highcontrast_bg_hover.9.webp"), "CC_Basic2100", null, dropdownAttrs.ListPosition, true);
                        }
                        else
                        {
                            button.SetHoverStateResource(ResourceUtility.GetCommonResourcePath(Utility.BasicButtonResourceDir + "c_basic_button_white_bg_hover.9.webp"), "CC_Basic2100", null, dropdownAttrs.ListPosition, true);
                        }
                        break;

                    case PointStateType.Up:
                    case PointStateType.Leave:
                    case PointStateType.Interrupted:
                        SetHoverLeaveResource();
                        break;
                }
            }
            return true;    // Return true to prevent OnTouchEvent()
        }

        /// <summary>
        /// Callback of key event.
        /// This method is for recieving key event and pass it one by one until event finished.
        /// </summary>
        /// <param name="key">The key event be sent to window.</param>
        /// <returns>Boolen type of event consume.</returns>
        public override bool OnKey(Key key)
        {
            // With no focused child, the key is not consumed and passes on to other handlers.
            if (FocusedControl == null)
            {
                TNLog.W($"[{Name}] FocusedControl is null !!");
                return false;
            }

            TNLog.I($"[{Name}] Key State: {key.State} name: {key.KeyPressedName} focusedControl: {FocusedControl?.Name}");

            // Keys are swallowed while the list opens, because focus moves into the list only when
            // the open animation finishes.
            if (listOpenAniPlayer != null && listOpenAniPlayer.State == AnimationPlayer.States.Playing)
            {
                TNLog.W($"[{Name}] AnimationPlayer is Playing!");
                return true;
            }

            // While the list has focus every key is consumed, key-up and unhandled keys included.
            // Only key-down Up, Down, back and Return act.
            if (FocusedControl == optionList)
            {
                if (key.State == Key.StateType.Down)
                {
                    string key_pressed = key.KeyPressedNameInVerticalDirection();

                    if (key_pressed == "Up")
                    {
                        optionList.Move("Up");
                    }
                    else if (key_pressed == "Down")
                    {
                        optionList.Move("Down");
                    }
                    else if (key_pressed == "BackSpace" || key_pressed == "XF86Back")
                    {
                        // Focus returns to the button before the list hides.
                        FocusedControl = dropdownButton;
                        HideList();
                    }
                    else if (key_pressed == "Return")
                    {
                        // Return is passed to the list itself rather than handled here.
                        optionList.OnKey(key);
                    }
                }

                return true;
            }
            else if (FocusedControl == dropdownButton)
            {
                return FocusedControl.OnKey(key);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Restores the non-hover background. The selected artwork is used while CurrentState is
        /// Selected and the normal one otherwise, each in its high-contrast or regular form.
        /// </summary>
        private void SetHoverLeaveResource()
        {
            if (AccessibilityManager.Instance.HighContrast == false)
            {
                if (CurrentState == Button.States.Selected)
                {
                    dropdownButton.SetHoverStateResource(ResourceUtility.GetCommonResourcePath(Utility.ButtonDropdownResourceDir + "c_button_dropdown_bg_select.9.webp"), "CC_Point3100", null, dropdownAttrs.ListPosition, false);
                }
                else
                {
                    dropdownButton.SetHoverStateResource(ResourceUtility.GetCommonResourcePath(Utility.ButtonDropdownResourceDir + "c_button_dropdown_bg_normal.9.webp"), "CC_Basic1100", null, dropdownAttrs.ListPosition, false);
                }
            }
            else
            {
                if (CurrentState == Button.States.Selected)
                {
                    dropdownButton.SetHoverStateResource(ResourceUtility.GetCommonResourcePath(Utility.ButtonDropdownResourceDir + "c_button_dropdown_highcontrast_bg_select.9.webp"), "CC_Point3100", null, dropdownAttrs.ListPosition, false);
                }
                else
                {
                    dropdownButton.SetHoverStateResource(ResourceUtility.GetCommonResourcePath(Utility.ButtonDropdownResourceDir + "c_button_dropdown_highcontrast_bg_normal.9.webp"), "CC_Basic1100", null, dropdownAttrs.ListPosition, false);
                }
            }
        }

        /// <summary>
        /// This method is the event handler of the dropdown button.
        /// </summary>
        /// <param name="source">The button object who raised the event.</param>
        /// <param name="e">The event arguments.</param>
        private void ClickEventHandler(object source, Button.ClickEventArgs e)
        {
            TNLog.D($"[{Name}] ------ enter into Dropdown ClickEventHandler ------");
            // Clicks toggle on the show/hide flag, not on whether an animation has ended.
            if (isOptionListShowing == false)
            {
                ShowList();
            }
            else
            {
                // With focus effects on, focus moves to the button before the list hides.
                // Otherwise focus is left where it is.
                if (InputDeviceManager.Instance.FocusEffectEnabled == true)
                {
                    FocusedControl = dropdownButton;
                }
                HideList();
            }
        }

        /// <summary>
        /// This method is the event handler of whole list opening animation.
        /// </summary>
        /// <param name="sender">The animation player object (with the type of object for animation player ctor paramter) who trigger the event.</param>
        /// <param name="e">The event arguments of ClearEventArgs.</param>
        private void OnListOpenAniFinished(object sender, EventArgs e)
        {
            // Focus enters the list only after the opening animation, which is why OnKey ignores
            // keys while it plays.
            if (InputDeviceManager.Instance.FocusEffectEnabled == true)
            {
                FocusedControl = optionList;
            }
        }

        /// <summary>
        /// This is the event callback from option list about data informations.
        /// </summary>
        /// <param name="o">The sender pointer of OptionItem.</param>
        /// <param name="e">The event informations of OptionItem.</param>
        private void OnOptionListEvent(object o, ListView.ListEventArgs e)
        {
            ItemSelectedEventArgs eventArgs;

            switch (e.EventType)
            {
                // Focus changes inside the list need no action here.
                case ListView.ListEventType.FocusChange:
                    break;
                case ListView.ListEventType.FocusMoveOut:
                    TNLog.D($"[{Name}] Focus move out, direction: {(Direction)e.param[0]}");
                    // Leaving the list sideways closes it: to the right for an Up list, to the
                    // left for a Down list. Other directions, or a null ListPosition, leave it
                    // open.
                    if ((dropdownAttrs.ListPosition == ListPosition.Up && e.param[0] == (int)Direction.Right) ||
                        (dropdownAttrs.ListPosition == ListPosition.Down && e.param[0] == (int)Direction.Left))
                    {
                        if (InputDeviceManager.Instance.FocusEffectEnabled == true)
                        {
                            FocusedControl = dropdownButton;
                        }
                        HideList();
                    }
                    break;
                case ListView.ListEventType.ItemSelected:
                    // With the clicker, the chosen index comes from the event. With other devices,
                    // it is the list's focused index, and focus goes back to the button first.
                    if (InputDeviceManager.Instance.CurrentDevice == CursorMgrUtilExtension.DevClass.CURS_DEVCLASS_CLICKER)
                    {
                        optionList.SelectItemIndex = e.param[0];

                        // update dropdown button not in full screen mode
                        dropdownButton.UpdateNormalState();

                        InputDeviceManager.Instance.SaveCurrentFocusView(this);
                    }
                    else
                    {
                        FocusedControl = dropdownButton;
                        optionList.SelectItemIndex = optionList.FocusItemIndex;
                    }
                    // The label is read from the stored selection, so the button shows the same
                    // item the event reports.
                    dropdownButton.Text = optionList.TextString(optionList.SelectItemIndex);
                    if (VoiceTexts != null || TranslatableVoiceTexts != null)
                    {
                        dropdownButton.VoiceTexts = null;
                    }
                    // The list is hidden before the event is raised, so handlers see a closed list
                    // and the new label.
                    HideList();

                    eventArgs = new ItemSelectedEventArgs();
                    eventArgs.SelectedItemIndex = optionList.SelectItemIndex;
                    ItemSelectedHandler(this, eventArgs);
                    break;
            }
        }

        private void SetAttribute(Dropdown.Attributes attrs)
        {
            TNLog.D($"[{Name}] ------ enter into Dropdown SetAttributes ------");
            if (attrs != null)
            {
                if (attrs.DropdownButtonAttrs != null)
                {
                    // The button takes the dropdown's width at this moment and a fixed height of
                    // 84. A later width change does not reach the button until attributes are
                    // applied again.
                    dropdownButton.Size = new Size(SizeWidth, 84f, 0);
                    dropdownButton.Update(attrs.DropdownButtonAttrs);
                }
                if (attrs.OptionlistAttrs != null)
                {
                    optionList.Update(attrs.OptionlistAttrs);
                }
            }
        }

        private void ItemSelectedHandler(object sender, ItemSelectedEventArgs e)
        {
            // With no handlers this does nothing. Handlers run in the order they were added.
            itemSelectedHandler?.Invoke(sender, e);
        }
    }
}
