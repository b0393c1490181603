/*
 * Fills a caller-supplied root layout with the banner's controls: an optional "do not show again"
 * checkbox and one or more text buttons. Create builds the checkbox, then the buttons, then
 * FocusableItems, which lists the focus order with the checkbox at index 0 when it exists. Key
 * presses and Execute events on buttons become ButtonClick calls carrying the button's index. On
 * the checkbox, they toggle its state and report it to NotificationDataController for the stored
 * notification. Update rebuilds the buttons only when the button count changes, and Dispose
 * releases every control, including the root layout.
 */
using System;
using System.Linq;
using Com.Quavilor.TV.NotificationApp.Models;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;

namespace Com.Quavilor.TV.NotificationApp.UI
{
    /// <summary>
    /// This class creates components of banner content when bixby notification is enough to be displayed within banner size.
    /// </summary>
    public class ButtonContent : IDisposable
    {
        /// <summary>
        /// Type of banner components which is created and configured by ButtonContent.
        /// </summary>
        public enum BannerComponentType
        {
            CheckBox,
            Button,
        }
        /// <summary>
        /// The root layout that contains banner and other content layout.
        /// </summary>

        public Layout RootLayout { get; set; }

        /// <summary>
        /// Frame that holds the checkbox. Created lazily by CreateCheckBox and added to RootLayout
        /// ahead of the button layout.
        /// </summary>
        private Layout checkboxLayout = null;
        /// <summary>
        /// The checkbox object that controls "ShowAgaing: true | false" from user.
        /// </summary>

        public TextTileSingleLine CheckBoxNoShowAgain { get; set; } = null;

        /// <summary>
        /// The array of buttons.
        /// </summary>
        public ButtonBasicText[] Buttons { get; set; } = null;

        /// <summary>
        /// The notification information
        /// </summary>
        public NotificationInfo NotiInfo = null;

        /// <summary>
        /// Either FlexH, for a side-by-side pair of short buttons, or Frame, chosen once by
        /// CreateButtonLayout.
        /// </summary>
        private Layout buttonLayout = null;

        /// <summary>
        /// The number of buttons
        /// </summary>
        private int buttonNum = 0;

        /// <summary>
        /// The event handler which will be invoked when a banner button has been clicked.
        /// </summary>
        public event Action<int> ButtonClick;

        /// <summary>
        /// The array of buttons and Check Box.
        /// Used for setting order of focus traverse
        /// </summary>
        public Component[] FocusableItems { get; set; } = null;

        /// <summary>
        /// The event handler which will be invoked when a banner button has been focused.
        /// </summary>
        public event Action<string, BannerComponentType> ComponentFocused;

        /// <summary>
        /// use this constructor class to create bg layout
        /// </summary>
        public ButtonContent(Layout bgLayout)
        {
            // A null layout is rejected. An item gap of 1 separates the checkbox frame from the
            // button layout.
            RootLayout = bgLayout ?? throw new ArgumentNullException("argument is null");
            RootLayout.LayoutParam.ItemGap = 1;
        }

        private void ClearCheckBox()
        {
            if (CheckBoxNoShowAgain != null)
            {
                CheckBoxNoShowAgain.KeyEvent -= OnCheckBoxClicked;
                CheckBoxNoShowAgain.Execute -= OnComponentExecute;
                CheckBoxNoShowAgain.FocusGained -= OnComponentFocused;
                // Handlers are detached before disposal so the disposed checkbox keeps no
                // references into this object.
                CheckBoxNoShowAgain.UnparentAndDispose();
                CheckBoxNoShowAgain = null;
            }
            if (checkboxLayout != null)
            {
                checkboxLayout.UnparentAndDispose();
                checkboxLayout = null;
            }
        }


        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // The root layout passed to the constructor is disposed here too, so this object owns
            // it from construction on.
            FocusableItems = null;
            NotiInfo = null;
            ClearCheckBox();
            ClearButtons();
            RootLayout?.UnparentAndDispose();
            RootLayout = null;
        }

        private void CreateCheckBoxLayout()
        {
            checkboxLayout = new Layout(LayoutTypes.Frame)
            {
                Name = "checkboxLayout"
            };
            checkboxLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            checkboxLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            checkboxLayout.LayoutParam.Align = Aligns.LeftCenter;
            checkboxLayout.LayoutParam.ItemGap = 0;
        }

        /// <summary>
        /// Must run after Buttons is filled and after any checkbox has been created, because it
        /// reads both.
        /// </summary>
        private void CreateFocusableItems()
        {
            // If no check box exist, FocusableItems is same with Buttons. If not, there is more one space for checkbox
            if (CheckBoxNoShowAgain == null)
            {
                // No copy is made: FocusableItems and Buttons are the same array in this case.
                FocusableItems = Buttons;
            }
            else
            {
                // Example: a checkbox with two buttons gives three slots, [checkbox, Buttons[0],
                // Buttons[1]].
                FocusableItems = new Component[Buttons.Length + 1];
                FocusableItems[0] = CheckBoxNoShowAgain;
                for (int i = 1; i <= Buttons.Length; i++)
                    FocusableItems[i] = Buttons[i - 1];
            }
        }

        /// <summary>
        /// Get all text of all virtual buttons(means CheckBox and Button are all buttons)
        /// Because the focusable items consist of one checkbox and buttons
        /// </summary>
        public string GetItemText(int idx)
        {
            // Button indexes are shifted by one when slot 0 holds the checkbox. With a checkbox,
            // idx 2 reads Buttons[1]; without one, idx 2 reads Buttons[2]. idx must lie within
            // FocusableItems.
            if (FocusableItems[idx] is ButtonBasicText)
            {
                if (FocusableItems[0] is TextTileSingleLine)
                    return Buttons[idx - 1].Text;
                else
                    return Buttons[idx].Text;
            }
            else if (FocusableItems[idx] is TextTileSingleLine)
                return CheckBoxNoShowAgain.MainText;
            else
            {
                NotiLogger.Error("Invalid item or index !");
                return null;
            }
        }

        private void CreateCheckBox(NotificationInfo notification)
        {
            NotiLogger.Info("create check box");
            // create layout for checkbox
            if (checkboxLayout == null)
                CreateCheckBoxLayout();

            // An existing checkbox is kept as is, so a rebuild through Update leaves its state and
            // handlers untouched.
            if (CheckBoxNoShowAgain == null)
            {
                CheckBoxNoShowAgain = new TextTileSingleLine("C_TextTileSingleLine_02", true)
                {
                    CheckBoxVisibility = true,
                    UnitSize = new UnitSize(44, 7),
                    Focusable = true
                };

                if (CheckBoxNoShowAgain.GetElement("MainText") as TextBox is TextBox mainText)
                    mainText.PointSize = Tizen.TV.FLUX.Component.Constant.T24;

                // The initial checked state comes from the controller for this notification, not
                // from the default.
                CheckBoxNoShowAgain.Checked = NotificationDataController.Instance.GetCheckState(notification);
                CheckBoxNoShowAgain.MainText = NotificationAppTextResources.Resources.TV_SID_DONOT_SHOW_AGAIN;
                CheckBoxNoShowAgain.GetElement("MainImage")?.Hide();
                CheckBoxNoShowAgain.GetElement("SubText1").Hide();

                CheckBoxNoShowAgain.KeyEvent += OnCheckBoxClicked;
                CheckBoxNoShowAgain.Execute += OnComponentExecute;
                CheckBoxNoShowAgain.FocusGained += OnComponentFocused;

                checkboxLayout.Add(CheckBoxNoShowAgain);
                RootLayout.Add(checkboxLayout);
            }

            // Stored even when the checkbox already existed, so OnCheckBoxClicked reports against
            // the latest notification.
            NotiInfo = notification;
        }

        /// <summary>
        /// Create the check box and the buttons of the notification
        /// </summary>
        /// <param name="notification"></param>
        public void Create(NotificationInfo notification)
        {
            // The checkbox is added to RootLayout before buttonLayout, which keeps it first in the
            // layout order.
            if (notification.HasCheckBox)
            {
                CreateCheckBox(notification);
            }
            CreateButton(notification);
            CreateFocusableItems();
            // Top padding is added only when at least one item can take focus. With no checkbox
            // and ButtonNum 0, the array is empty and no padding is added.
            if (FocusableItems.Length > 0 )RootLayout.LayoutParam.Padding.Top = 3;
            RootLayout.Add(buttonLayout);
            RootLayout.UpdateLayout();
        }

        /// <summary>
        /// True only when the two-short-button layout was chosen.
        /// </summary>
        public bool IsButtonLayoutFlexH()
        {
            if (buttonLayout != null)
            {
                return (buttonLayout.LayoutParam.type == LayoutTypes.FlexH);
            }
            else
                return false;
        }

        public bool HasCheckBox()
        {
            return (CheckBoxNoShowAgain != null);
        }

        /// <summary>
        /// Create default close button
        /// </summary>
        public void CreateDefaultButton()
        {
            NotiLogger.Info("make default button");

            // Replaces Buttons with a single Close button. buttonLayout is reused if it exists;
            // otherwise a Frame is made.
            Buttons = new ButtonBasicText[1];
            Buttons[0] = new ButtonBasicText("C_ButtonBasicText_01", null)
            {
                Text = NotificationAppTextResources.Resources.COM_SID_CLOSE,
                UnitSize = new UnitSize(44, 7),
                Focusable = true
            };

            if (Buttons[0].GetElement("Label") as TextBox is TextBox label)
                label.PointSize = Tizen.TV.FLUX.Component.Constant.T24;

            Buttons[0].KeyEvent += OnButtonClicked;
            Buttons[0].Execute += OnComponentExecute;
            Buttons[0].FocusGained += OnComponentFocused;

            // Recording 1 means Update with a one-button notification will not rebuild.
            buttonNum = 1;

            if (buttonLayout == null) CreateButtonLayout(false);
            buttonLayout.Add(Buttons[0]);
            buttonLayout.UpdateLayout();
            CreateFocusableItems();
            RootLayout.LayoutParam.Padding.Top = 3;
        }

        private void CreateButton(NotificationInfo notification)
        {
            // An existing array is reused. ClearButtons sets Buttons to null, so the Update path
            // always allocates a new one.
            if (Buttons == null)
            {
                Buttons = new ButtonBasicText[notification.ButtonNum];
            }

            buttonNum = notification.ButtonNum;
            // Exactly two buttons start at 21 units wide to sit side by side. Any other count uses
            // the full 44 units.
            bool canUseShortButton = (notification.ButtonNum == 2);

            // Create buttons
            for (int i = 0; i < notification.ButtonNum; ++i)
            {
                Buttons[i] = new ButtonBasicText("C_ButtonBasicText_01", null)
                {
                    Text = notification.GetButtonText(i),
                    UnitSize = new UnitSize(canUseShortButton ? 21 : 44, 7),
                    Focusable = true,
                    MaximumUnitSize = new UnitSize(44, 7),
                    MinimumUnitSize = new UnitSize(21, 7),
                };

                Buttons[i].LayoutParam.Priority = 4;

                Buttons[i].KeyEvent += OnButtonClicked;
                Buttons[i].Execute += OnComponentExecute;
                Buttons[i].FocusGained += OnComponentFocused;
                if (canUseShortButton)
                {
                    Buttons[i].UpdateLayout();
                    // check button width
                    TextBox label = Buttons[i].GetElement("Label") as TextBox;
                    NotiLogger.Info($"button text nature width {(int?)label?.NaturalSize.Width}");
                    // If a label's natural width is over 168, the pair falls back to full width.
                    // Case i=0: Buttons[0] becomes 44, the flag goes false, and Buttons[1] is then
                    // created at 44. Case i=1: Buttons[1] and the already-built Buttons[0] are
                    // both widened to 44.
                    if (label != null && (int)label.NaturalSize.Width > 168)
                    {
                        Buttons[i].UnitSizeWidth = 44;
                        if (i == 1) Buttons[0].UnitSizeWidth = 44;
                        canUseShortButton = false;
                    }
                }
                if (Buttons[i].GetElement("Label") as TextBox is TextBox tBox)
                {
                    tBox.PointSize = Tizen.TV.FLUX.Component.Constant.T24;
                }
            }
            // Chosen after the loop, so the layout type reflects whether any label was too wide:
            // FlexH only if both fit.
            if (buttonLayout == null) CreateButtonLayout(canUseShortButton);
            for (int i = 0; i < Buttons.Length; i++)
                buttonLayout.Add(Buttons[i]);

            buttonLayout.UpdateLayout();
        }

        private void CreateButtonLayout(bool useShortButton)
        {

            if (useShortButton)
            {
                buttonLayout = new Layout(LayoutTypes.FlexH);
                // With rearranging off, the two short buttons stay on one row.
                buttonLayout.LayoutParam.Rearrange = RearrangeRules.Off;
            }
            else
            {
                buttonLayout = new Layout(LayoutTypes.Frame);
            }
            buttonLayout.Name = "buttonLayout";
            buttonLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            buttonLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            buttonLayout.LayoutParam.Align = Aligns.LeftCenter;
            buttonLayout.LayoutParam.ItemGap = 1;

        }

        private void ClearButtons()
        {
            if (Buttons == null)
                return;

            // Handlers are detached before each button is disposed. The layout is then released so
            // Create can build a new one of the right type.
            for (int i = 0; i < Buttons.Length; ++i)
            {
                Buttons[i].KeyEvent -= OnButtonClicked;
                Buttons[i].Execute -= OnComponentExecute;
                Buttons[i].FocusGained -= OnComponentFocused;
                Buttons[i].UnparentAndDispose();
            }

            Buttons = null;
            if (buttonLayout != null)
            {
                buttonLayout.UnparentAndDispose();
                buttonLayout = null;
            }
        }

        /// <summary>
        /// Matches by ID rather than by reference. Returns -1 when the button is null, no buttons
        /// exist, or none match.
        /// </summary>
        private int GetButtonIndex(ButtonBasicText button)
        {
            if (button == null || Buttons == null)
                return -1;

            for (int i = 0; i < Buttons.Length; i++)
            {
                if (Buttons[i].ID == button.ID)
                {
                    return i;
                }
            }
            return -1;
        }

        private bool OnButtonClicked(object source, View.KeyEventArgs e)
        {
            NotiLogger.Info($"{e.Key.KeyPressedName} {e.Key.State}");
            // The key name is replaced by the result of KeyPressedNameInVerticalDirection before
            // IsPressed tests the event.
            e.Key.KeyPressedName = e.Key.KeyPressedNameInVerticalDirection();
            if (e.IsPressed())
            {
                // Returns true, marking the key as handled, only when a listener exists and the
                // button is found; otherwise false.
                if (ButtonClick != null && source is ButtonBasicText button)
                {
                    int idx = GetButtonIndex(button);

                    if (idx == -1)
                    {
                        NotiLogger.Error("Failed to get the index of clicked button");
                        return false;
                    }
                    NotiLogger.Info("Clicked Button " + idx);
                    ButtonClick?.Invoke(idx);
                    return true;
                }
            }
            return false;
        }

        private bool OnCheckBoxClicked(object source, View.KeyEventArgs e)
        {
            NotiLogger.Info($"{e.Key.KeyPressedName} {e.Key.State}");
            e.Key.KeyPressedName = e.Key.KeyPressedNameInVerticalDirection();
            if (e.IsPressed())
            {
                // Toggles locally first, then reports the new state for NotiInfo, which
                // CreateCheckBox set.
                CheckBoxNoShowAgain.Checked = !CheckBoxNoShowAgain.Checked;
                NotiLogger.Info($"check state {CheckBoxNoShowAgain.Checked}");

                NotificationDataController.Instance.FeedbackCheckState(NotiInfo, CheckBoxNoShowAgain.Checked);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Touch or execute input arrives here. Buttons report their index just as a key press
        /// does.
        /// </summary>
        private void OnComponentExecute(object source, ExecuteEventArgs e)
        {
            NotiLogger.Error("OnButtonExecute!");
            if (ButtonClick != null && source is ButtonBasicText button)
            {
                int idx = GetButtonIndex(button);
                if (idx == -1)
                {
                    NotiLogger.Error("Failed to get the index of touched button");
                    return;
                }
                NotiLogger.Info("Touched Button " + idx);
                ButtonClick?.Invoke(idx);
                return;
            }
            else if (source is TextTileSingleLine)
            {
                // A Return key-down event is built so that executing the checkbox runs the same
                // toggle-and-report path as a remote key press.
                View.KeyEventArgs new_e = new View.KeyEventArgs();
                new_e.Key = new Key();
                new_e.Key.KeyPressedName = "Return";
                new_e.Key.State = Key.StateType.Down;
                OnCheckBoxClicked(source, new_e);
            }
        }

        /// <summary>
        /// Reports the visible text and control type of whatever gained focus.
        /// </summary>
        private void OnComponentFocused(object sender, EventArgs e)
        {
            if (sender is ButtonBasicText button)
            {
                ComponentFocused?.Invoke(button.Text, BannerComponentType.Button);
            }
            else if (sender is TextTileSingleLine checkBox)
            {
                ComponentFocused?.Invoke(checkBox.MainText, BannerComponentType.CheckBox);
            }
        }

        /// <summary>
        /// Reconstruct buttons in ButtonContent if button number in notification has been changed
        /// </summary>
        public void Update(NotificationInfo notification, out bool updateLayoutNeeded)
        {
            // Set to true only when the buttons were rebuilt, telling the caller to refresh its
            // layout.
            updateLayoutNeeded = false;

            if (notification == null)
            {
                NotiLogger.Info($"notification is null");
                return;
            }

            // Only a change in count triggers a rebuild. Example: two buttons to three clears both
            // and creates three. Same count with new texts keeps the old buttons. The checkbox is
            // not recreated.
            if (notification.ButtonNum != buttonNum)
            {
                ClearButtons();
                // apply buttons to banner
                Create(notification);
                updateLayoutNeeded = true;
            }
        }

        internal void UpdateLayout()
        {
            // Recomputes the root layout, for example after the caller reacts to
            // updateLayoutNeeded.
            RootLayout.UpdateLayout();
        }

        /// <summary>
        /// Get everything to be read by voice of any Focusable item in ButtonContent
        /// </summary>
        public string GetFocusableItemVoiceText(int nFocusItemIndex)
        {
            // Appends the localized role word after a comma to the item's text, for example the
            // Close text, a comma, then the button word. Index rules are the same as in
            // GetItemText.
            if (FocusableItems[nFocusItemIndex] is ButtonBasicText)
                return GetItemText(nFocusItemIndex) + "," + NotificationAppTextResources.Resources.TV_SID_BUTTON;
            else if (FocusableItems[nFocusItemIndex] is TextTileSingleLine)
                return GetItemText(nFocusItemIndex) + "," + NotificationAppTextResources.Resources.COM_TV_SID_CHECKBOX;
            else
            {
                NotiLogger.Error("Invalid item or index !");
                return null;
            }
        }
    }
}
