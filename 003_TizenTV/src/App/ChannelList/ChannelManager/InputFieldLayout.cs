/*
 * Shows a text-entry overlay made of a description label, a character counter and an input field,
 * built from a portrait or landscape layout depending on configuration. The constructor builds the
 * layout hidden. ShowLayout adds it to the window's default layer, subscribes to orientation
 * changes and opens the on-screen keyboard. The overlay becomes visible only after the keyboard
 * reports a non-empty area, and it is then placed just above the keyboard. Keyboard keys raise
 * Accepted with the current text or raise Canceled, while HideInputFieldLayout removes the overlay
 * and unsubscribes. An orientation change disposes the layout and rebuilds it with the previous
 * texts.
 */
using System;
using System.Threading.Tasks;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Constants;
using Tizen.NUI.Components;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX;
using Tizen.TV.Prism.CH_Manager;
using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// InputFieldLayout class.
    /// </summary>
    public class InputFieldLayout
    {
        /// <summary>
        /// A delegate for accepted event handler.
        /// </summary>
        public delegate void AcceptedHandler(string message);

        /// <summary>
        /// Occurs when key is canceled.
        /// </summary>
        public EventHandler Canceled;

        /// <summary>
        /// Occurs when key is accepted.
        /// </summary>
        public AcceptedHandler Accepted;

        /// <summary>
        /// Private members.
        /// </summary>
        private int maxInputTextLength = 30;
        /// <summary>
        /// imeLayout owns the views; the four fields below are references into it and are
        /// reassigned on every Initialize.
        /// </summary>
        private RootLayout imeLayout = null;
        private TextBox descriptionTextBox = null;
        private TextBox counterTextBox = null;
        private InputFieldStack inputField = null;
        private Layout layout_1_1 = null;
        /// <summary>
        /// Set to true by UpdateInputPanel and to false by HideInputPanel;
        /// OnInputPanelAreaInfoChanged moves and shows the overlay only while it is true.
        /// </summary>
        private bool isShowingIME = false;
        /// <summary>
        /// Holds the input text captured each time the keyboard is opened or hidden.
        /// </summary>
        private string saveName = string.Empty;

        /// <summary>
        /// InputFieldLayout constructor.
        /// </summary>
        /// <param name="maxInputLength">Maximum input length.</param>
        public InputFieldLayout(int maxInputLength)
        {
            Logger.Debug("");
            // This must be assigned before Initialize, which uses it for the counter, the field
            // limit and the data sent to the input panel.
            maxInputTextLength = maxInputLength;
            Initialize();
        }

        /// <summary>
        /// Dispose the InputFieldLayout.
        /// </summary>
        public void CallDispose()
        {
            Logger.Debug("");

            // Detaches the three handlers added in Initialize, so each Initialize/CallDispose pair
            // leaves exactly one subscription per event.
            if (inputField != null)
            {
                inputField.InputPanelKey -= OnInputPanelKey;
                inputField.InputPanelAreaInfoChanged -= OnInputPanelAreaInfoChanged;
                inputField.TextChanged -= OnInputFieldTextChanged;
            }
            if (imeLayout != null)
            {
                // Setting imeLayout to null makes OnInputPanelAreaInfoChanged and
                // OnInputFieldKeyEvent skip their work after disposal.
                imeLayout.Dispose();
                imeLayout = null;
            }

            Logger.Debug("", "CallDispose");
        }

        /// <summary>
        /// Initializes the input field layout.
        /// </summary>
        private void Initialize()
        {
            Logger.Debug("", "Initialize");

            // Both branches take the same four views, so the rest of this method does not depend
            // on orientation.
            if (Config.IsPortrait())
            {
                CMInputFieldPortraitLayout layout = new CMInputFieldPortraitLayout(Window.Instance.GetDefaultLayer());
                imeLayout = layout;
                inputField = layout.InputField;
                layout_1_1 = layout.Layout_1_1;
                descriptionTextBox = layout.DescriptionTextBox;
                counterTextBox = layout.CounterTextBox;
            }
            else
            {
                CMInputFieldLayout layout = new CMInputFieldLayout(Window.Instance.GetDefaultLayer());
                imeLayout = layout;
                inputField = layout.InputField;
                layout_1_1 = layout.Layout_1_1;
                descriptionTextBox = layout.DescriptionTextBox;
                counterTextBox = layout.CounterTextBox;
            }

            // The background is chosen only here, so a change in contrast mode takes effect on the
            // next rebuild.
            if (HighContrast.IsHighContrast)
            {
                layout_1_1.BackgroundImage = CLResourceUtility.GetResourcePath(
                    CLResourceUtility.Resources.Unique_cm_message_4_line_bg_dim);
            }
            else
            {
                layout_1_1.BackgroundImage = CLResourceUtility.GetResourcePath(
                    CLResourceUtility.Resources.Unique_cm_message_4_line_bg);
            }

            inputField.InputPanelKey += OnInputPanelKey;
            inputField.InputPanelAreaInfoChanged += OnInputPanelAreaInfoChanged;
            inputField.TextChanged += OnInputFieldTextChanged;

            // The counter starts at zero in the same format that OnInputFieldTextChanged uses; a
            // limit of 30 gives " 0/30".
            counterTextBox.Text = $" {0}/{maxInputTextLength}";
            inputField.MaximumInputtedTextLength = maxInputTextLength;
            // The same limit is also passed to the input panel as the entrylimit value in this
            // query-style string.
            inputField.SendSpecificDataToInputPanel($"layouttype=1&entrylimit={maxInputTextLength}&action=floating_ui");
            inputField.Focusable = true;
            inputField.HintText = "";

            // The overlay stays hidden until OnInputPanelAreaInfoChanged receives a non-empty
            // keyboard area.
            imeLayout.Hide();
        }

        /// <summary>
        /// Shows the input field layout.
        /// </summary>
        public void ShowLayout()
        {
            Logger.Debug("");
            // The overlay is not shown directly here; it appears when the keyboard reports its
            // area.
            ShowInputPanel();
        }

        /// <summary>
        /// Sets the label text.
        /// </summary>
        /// <param name="text">The text.</param>
        public void SetLabelText(string text)
        {
            descriptionTextBox.Text = text;
        }

        /// <summary>
        /// Sets the input text.
        /// </summary>
        /// <param name="text">The text.</param>
        public void SetInputText(string text)
        {
            inputField.Text = text;
        }

        /// <summary>
        /// Rebuilds the overlay for the new orientation. It removes the old layout from the layer,
        /// saves both texts before CallDispose destroys the views, and restores them into the fresh
        /// views. It then reopens the keyboard after one second, and the overlay reappears through
        /// OnInputPanelAreaInfoChanged.
        /// </summary>
        private async void OnWindowOrientationChanged(object sender, WindowOrientationChangedEventArgs e)
        {
            Logger.Debug($"OrientationChanged to {e.WindowOrientation}");
            Window.Instance.GetDefaultLayer().Remove(imeLayout);

            string oldDescription = descriptionTextBox.Text;
            string oldInputFieldText = inputField.Text;
            CallDispose();
            Initialize();
            SetLabelText(oldDescription);
            SetInputText(oldInputFieldText);

            Window.Instance.GetDefaultLayer().Add(imeLayout);

            await Task.Delay(1000);
            UpdateInputPanel();
        }

        private void ShowInputPanel()
        {
            Logger.Error("ShowInputPanel");
            // This subscription is removed in HideInputPanel, so rebuilding on rotation happens
            // only while the overlay is on the layer.
            Window.Instance.OrientationChanged += OnWindowOrientationChanged;
            Window.Instance.GetDefaultLayer().Add(imeLayout);
            UpdateInputPanel();
        }

        private void UpdateInputPanel()
        {
            Logger.Debug("");

            // The flag is set before the keyboard opens, so the area report that follows is
            // allowed to position and show the overlay.
            isShowingIME = true;
            saveName = inputField.Text;

            inputField.TextPredictionEnabled = true;
            inputField.Text = inputField.Text;
            inputField.ShowInputPanel();
            inputField.UpdateLayout();
            // Moving focus to the field sends key input to it.
            FocusManager.Instance.SetCurrentFocusView(inputField);
        }

        /// <summary>
        /// Hides the input field layout.
        /// </summary>
        public void HideInputFieldLayout()
        {
            Logger.Debug("");
            HideInputPanel();
        }

        private void HideInputPanel()
        {
            Logger.Error("");

            isShowingIME = false;
            saveName = inputField.Text;

            // Unsubscribing before the removal stops a later rotation from re-adding the overlay
            // after it has been hidden.
            Window.Instance.OrientationChanged -= OnWindowOrientationChanged;
            Window.Instance.GetDefaultLayer().Remove(imeLayout);

            inputField.HideInputPanel();
        }

        private void OnInputFieldTextChanged(object sender, string e)
        {
            if (counterTextBox != null)
            {
                // The count uses the new text's length; typing "News" with a limit of 30 shows "
                // 4/30".
                counterTextBox.Text = $" {e.Length}/{maxInputTextLength}";
            }
        }

        private void OnInputPanelAreaInfoChanged(object sender, Rectangle rectangle)
        {
            Logger.Error("InputPanel rectange," + isShowingIME.ToString() +
                " w = " + rectangle.Width.ToString() +
                ", h = " + rectangle.Height.ToString() +
                ", x = " + rectangle.X.ToString() +
                ", y = " + rectangle.Y.ToString());
            if (isShowingIME && imeLayout != null)
            {
                // A zero-size area is treated as no keyboard area, so the overlay is neither moved
                // nor shown.
                if (rectangle.Width == 0 && rectangle.Height == 0)
                {
                    Logger.Error("something shows on the IME.");
                }
                else
                {
                    Logger.Error($"before layout_1_1.UnitPosition={layout_1_1.PositionX}, {layout_1_1.PositionY}");
                    Logger.Error($"DisplayMetrics.Instance.PixelToUnit(rectangle.Y)={DisplayMetrics.Instance.PixelToUnit(rectangle.Y)}"
                        + $" - layout_1_1.UnitSizeHeight={layout_1_1.UnitSizeHeight}");
                    // The overlay's bottom edge is placed on the keyboard's top edge. If the
                    // keyboard top converts to 600 units and the layout is 200 units tall,
                    // UnitPositionY becomes 400.
                    layout_1_1.UnitPositionY = DisplayMetrics.Instance.PixelToUnit(rectangle.Y) - layout_1_1.UnitSizeHeight;
                    Logger.Error($"after layout_1_1.UnitPosition={layout_1_1.PositionX}, {layout_1_1.PositionY}");

                    imeLayout.Show();
                }
            }
        }

        /// <summary>
        /// Handles hardware key events on the field for the Down state only. Return raises Accepted
        /// with the text, and Cancel or XF86Back raise Canceled. It always returns false, so the
        /// event is not marked as consumed.
        /// </summary>
        private bool OnInputFieldKeyEvent(object source, View.KeyEventArgs e)
        {
            if (imeLayout == null)
            {
                Logger.Error("imeLayout == null");
                return false;
            }

            Logger.Error($"InputFieldKey {e.Key.State} : {e.Key.KeyPressedName}, inputField.Text={inputField?.Text}");
            if (e.Key.State == Key.StateType.Down)
            {
                switch (e.Key.KeyPressedName)
                {
                    case "Return":
                        {
                            if (inputField?.Text != null)
                            {
                                Accepted?.Invoke(inputField?.Text);
                            }
                        }
                        break;
                    case "Cancel":
                    case "XF86Back":
                        {
                            Canceled?.Invoke(this, EventArgs.Empty);
                        }
                        break;
                    default:
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Handles keys sent by the input panel. Unlike OnInputFieldKeyEvent, Select also accepts
        /// here, and no key-state filter applies. Neither branch hides the overlay; that is left to
        /// whoever handles Accepted or Canceled.
        /// </summary>
        private void OnInputPanelKey(object sender, string keyName)
        {
            Logger.Error("Receive InputPanedKey, keyName=" + keyName + ", imeInputField.Text=" + inputField.Text);
            switch (keyName)
            {
                case "Cancel":
                case "XF86Back":
                    {
                        Canceled?.Invoke(this, EventArgs.Empty);
                    }
                    break;
                case "Select":
                case "Return":
                    {
                        if (inputField?.Text != null)
                        {
                            Accepted?.Invoke(inputField.Text);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
