/*
 * Shows a singleton bottom popup that asks for an ID in a password-type input field, with Cancel
 * as button 0 and OK as button 1. Show builds the layer, popup and field when they are missing,
 * sets up the buttons, shows the popup, raises VisibleChangeHandler and focuses the popup. When
 * the field gains focus it opens the on-screen input panel, and each text change is stored in
 * inputText. Cancel or Select on the panel closes it and moves focus to OK. Clicking a button
 * removes the popup, field and layer, and for OK with stored text writes that text to the tester
 * ID file. Back closes without saving; both ways of closing report (false, None).
 */
using System;
using System.IO;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.InputBox;
using Tizen.TV.Service.ViewPlugin.Page;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class ToastInputTextPopupView
    {
        private static ToastInputTextPopupView instance = null;
        public static ToastInputTextPopupView Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new ToastInputTextPopupView();
                }
                return instance;
            }
        }

        public bool IsWaitToastPopup { get; set; }= false;
        private UnitSize popupSize = new UnitSize(119, 50);
        private UnitSize popupSizeWithImage = new UnitSize(139, 70);

        public event WidgetManager.WidgetVisibleChangeHandler VisibleChangeHandler = null;

        private Layer layer = null;
        private PopupBottom popup = null;
        private InputFieldWide inputField = null;

        /// <summary>
        /// OK replaces the whole content of this file with the entered text.
        /// </summary>
        private static string testerIDFilePath = "/home/owner/share/testerid";
        /// <summary>
        /// Last text reported by TextChanged; it stays null until the text changes and is reset
        /// each time the field is rebuilt.
        /// </summary>
        private string inputText = null;

        private ToastInputTextPopupView()
        {

        }

        public void Show()
        {
            FSLogger.DebugC("start");
            CreateToastPopup();
            // OnStateChangeEvent relies on these indices: 0 means Cancel and 1 means OK.
            popup.ButtonCount = 2;
            popup.TitleText = "Input Your Single ID";
            // Focus starts on Cancel, so confirming at once closes the popup without writing
            // anything.
            popup.FocusedButtonIndex = 0;
            popup.SetButtonText(1, "OK");
            popup.SetButtonText(0, "Cancle");
            popup.DisableButton(1, false);
            popup.DisableButton(0, false);
            popup.UpdateLayout();
            popup.Show();
            VisibleChangeHandler?.Invoke(true, DimType.Medium);
            FocusManager.Instance.SetCurrentFocusView(popup);
            FSLogger.DebugC("end");
        }

        public void Hide()
        {
            DestroyToastPopup();
        }

        /// <summary>
        /// Only a Back key-down is handled; it closes without saving, the same as Cancel.
        /// </summary>
        private bool KeyEventHandler(object source, View.KeyEventArgs e)
        {
            if (null == e.Key)
            {
                FSLogger.ErrorC("key is null");
                return false;
            }

            if (e.Key.State == Key.StateType.Down)
            {
                FSLogger.DebugC($"{e.Key.KeyPressedName} is pressed");
                if (e.Key.KeyPressedName == "XF86Back")
                {
                    Hide();
                    VisibleChangeHandler?.Invoke(false, DimType.None);
                    return true;
                }
            }
            return false;
        }

        private void CreateInputField()
        {
            inputField = new InputFieldWide("C_InputFieldW_01");
            inputField.Name = "InputFieldW";
            inputField.UnitSize = new UnitSize(90, 10);
            inputField.HintText = "Input the your SingleID";
            inputField.StateLabelEnabled = false;
            inputField.PositionUsesPivotPoint = true;
            // The limit of 30 matches the entrylimit=30 sent to the input panel below.
            inputField.MaximumInputtedTextLength = 30; // sso id max length
            inputField.ParentOrigin = ParentOrigin.Center;
            inputField.PivotPoint = PivotPoint.Center;

            //InputField events
            inputField.FocusChanged += InputFieldFocusChanged;
            inputField.KeyEvent += InputFieldKey;
            inputField.InputPanelKey += InputPanelKey;
            inputField.TextChanged += InputPanelTextChanged;
            inputField.MaxLengthReached += InputPanelMaxLengthReached;
            inputField.InputPanelAreaInfoChanged += InputPanelAreaInfoChanged;
            inputField.InputPanelVisibilityChanged += InputPanelVisibilityChanged;
            inputField.InputPanelSpecificCommandReceived += InputPanelSpecificCommandReceived;

            inputField.SendSpecificDataToInputPanel("layouttype=1&entrylimit=30");
            inputField.UpdateLayout();

            //InputPanel Type
            inputField.InputMethodType = InputMethodTypes.InputPanelPassword;
            inputField.AutoCapitalType = AutoCapitalTypes.None;
        }

        private bool InputFieldKey(Object source, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                FSLogger.DebugC($"InputField receive key event, key name = {e.Key.KeyPressedName}");
            }

            return false; // passing the key input event for handle default menu behavior
        }

        private void InputPanelKey(object sender, string keyName)
        {
            FSLogger.DebugC($"Receive InputPanedKey, keyName = {keyName}");
            // Moving focus to button 1 makes the next confirm click OK.
            if (keyName == "Cancel" || keyName == "Select")
            {
                inputField.HideInputPanel();
                popup.FocusedButtonIndex = 1;
                FocusManager.Instance.SetCurrentFocusView(popup);
            }
        }

        private void InputPanelTextChanged(object sender, string text)
        {
            FSLogger.DebugC($"Text changed, text = {text}");
            // A field that has been cleared gives an empty, non-null string, so OK would then
            // write an empty file.
            inputText = text;
        }

        private void InputPanelMaxLengthReached(object sender, int currentLength)
        {
            FSLogger.DebugC($"Reached max length, current length = {currentLength}");
        }

        private void InputPanelAreaInfoChanged(object sender, Rectangle rectangle)
        {
            FSLogger.DebugC($"InputPanel rectangle, w = {rectangle.Width}, h = {rectangle.Height}, x = {rectangle.X} y = {rectangle.Y}");
        }

        private void InputPanelVisibilityChanged(object sender, bool visibility)
        {
            FSLogger.DebugC($"InputPanel visibility = {(visibility ? "T" : "F")}");
        }

        private void InputPanelSpecificCommandReceived(object sender, string command)
        {
            FSLogger.DebugC($"InputPanel specific command = {command}");
        }

        private void InputFieldFocusChanged(object sender, bool isFocused)
        {
            FSLogger.DebugC($"InputPanel focus changed, isFocused = {(isFocused ? "T" : "F")}");
            // Losing focus does not close the panel here; InputPanelKey and DestroyToastPopup do
            // that.
            if (isFocused)
            {
                inputField.ShowInputPanel();
            }
        }

        private void OnStateChangeEvent(object sender, PopupBase.ButtonEventArgs e)
        {
            // This local shadows the popup field; it is null if the sender is not a PopupBase.
            PopupBase popup = sender as PopupBase;

            switch (e.EventType)
            {
                case PopupBase.EventTypes.ButtonClicked:
                    // The index is read before Hide because Hide disposes the popup and sets the
                    // field to null; if the sender is not a PopupBase, 0 is used and the click
                    // counts as Cancel.
                    int focusedIndex = null != popup ? popup.FocusedButtonIndex : 0;
                    Hide();
                    if (0 == focusedIndex)
                    {
                        FSLogger.DebugC("Cancle Button Click");
                    }
                    else if (1 == focusedIndex)
                    {
                        FSLogger.DebugC("OK Button Click");
                        // Null when the text never changed, so nothing is written and any existing
                        // file is left as it was.
                        if (null != inputText)
                        {
                            // There is no exception handling here, so an I/O failure leaves the
                            // handler before VisibleChangeHandler is raised.
                            if (!File.Exists(testerIDFilePath))
                            {
                                FileStream fs = File.Create(testerIDFilePath);
                                fs.Close();
                            }
                            File.WriteAllText(testerIDFilePath, inputText);
                        }
                    }
                    // Raised after Hide for both buttons.
                    VisibleChangeHandler?.Invoke(false, DimType.None);
                    break;
                case PopupBase.EventTypes.ButtonFocusChanged:
                default:
                    break;
            }
        }

        public bool IsVisible()
        {
            // Returns false when the popup has not been built.
            return popup?.Visibility ?? false;
        }

        public void FocusToSelf()
        {
            if (false == IsVisible())
            {
                return;
            }
            popup?.FocusToSelf();
        }

        public void Dispose()
        {
            DestroyToastPopup();
        }

        /// <summary>
        /// Unlike the image popup, the layer is added to the window once, when it is created.
        /// </summary>
        private void CreateToastPopup()
        {
            if (null == layer)
            {
                layer = new Layer();
                Tizen.NUI.Window.Instance.AddLayer(layer);
            }
            if (null == popup)
            {
                popup = new PopupBottom("P_PopupBasicBottom_01");
                popup.UnitSize = popupSize;
                popup.PositionUsesPivotPoint = true;
                popup.ParentOrigin = ParentOrigin.Center;
                popup.PivotPoint = PivotPoint.Center;
                // Shifts the popup 20 units up from the centre of the layer.
                popup.UnitPositionY = -20;
                layer.Add(popup);
                // The popup starts hidden; Show makes it visible after setting up its buttons.
                popup.Hide();

                //Popup events
                popup.ButtonEvent += OnStateChangeEvent;
                popup.KeyEvent += KeyEventHandler;
            }
            // The field is null on the first Show and after each DestroyToastPopup.
            if (null == inputField)
            {
                inputText = null;
                CreateInputField();
                // The field is rebuilt together with the popup, so its handlers are attached again
                // on each Show and inputText starts empty for each session.
                popup.AddToCustom(inputField);
                popup.UpdateLayout();
            }
        }

        /// <summary>
        /// Releases the field first, then the popup, then the layer; each is set to null, so repeat
        /// calls do nothing.
        /// </summary>
        private void DestroyToastPopup()
        {
            if (null != inputField)
            {
                // The field is removed from the popup's custom area before the popup itself is
                // disposed.
                popup?.RemoveFromCustom(inputField);
                inputField.FocusChanged -= InputFieldFocusChanged;
                inputField.KeyEvent -= InputFieldKey;
                inputField.InputPanelKey -= InputPanelKey;
                inputField.TextChanged -= InputPanelTextChanged;
                inputField.MaxLengthReached -= InputPanelMaxLengthReached;
                inputField.InputPanelAreaInfoChanged -= InputPanelAreaInfoChanged;
                inputField.InputPanelVisibilityChanged -= InputPanelVisibilityChanged;
                inputField.InputPanelSpecificCommandReceived -= InputPanelSpecificCommandReceived;
                inputField.Dispose();
                inputField = null;
            }

            if (null != popup)
            {
                popup.ButtonEvent -= OnStateChangeEvent;
                popup.KeyEvent -= KeyEventHandler;
                layer?.Remove(popup);
                popup.Dispose();
                popup = null;
            }

            if (null != layer)
            {
                Tizen.NUI.Window.Instance.RemoveLayer(layer);
                layer.Dispose();
                layer = null;
            }
        }
    }
}
