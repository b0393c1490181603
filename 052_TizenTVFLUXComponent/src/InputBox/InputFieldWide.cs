using System;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component.InputBox
{
    /// <summary>The kind of input panel (IME) a field asks for.</summary>
    public enum InputMethodTypes
    {
        InputPanelNormal,
        InputPanelPassword,
    }

    /// <summary>How the input panel capitalizes what is typed.</summary>
    public enum AutoCapitalTypes
    {
        None,
        Word,
        Sentence,
        AllCharacter,
    }

    /// <summary>
    /// A wide text input field ("C_InputFieldW_01"): its text (up to <see cref="MaximumInputtedTextLength"/>
    /// characters), hint, the input panel it opens, and the panel's events. No input panel runs here: its data is
    /// kept, showing and hiding it raise <see cref="InputPanelVisibilityChanged"/>.
    /// </summary>
    public class InputFieldWide : Component
    {
        private string text = "";
        private bool inputPanelShown;

        public InputFieldWide(string preset = "C_InputFieldW_01") : base(preset)
        {
            Focusable = true;
            FocusGained += (s, e) => FocusChanged?.Invoke(this, true);
            FocusLost += (s, e) => FocusChanged?.Invoke(this, false);
        }

        public string HintText { get; set; }

        public bool StateLabelEnabled { get; set; } = true;

        /// <summary>The longest text the field takes (0: no limit).</summary>
        public int MaximumInputtedTextLength { get; set; }

        public InputMethodTypes InputMethodType { get; set; }

        public AutoCapitalTypes AutoCapitalType { get; set; }

        /// <summary>The data last sent to the input panel (e.g. "layouttype=1&amp;entrylimit=30").</summary>
        public string InputPanelSpecificData { get; private set; }

        /// <summary>The field's text; a text longer than the limit is cut to it and raises MaxLengthReached.</summary>
        public string Text
        {
            get => text;
            set
            {
                string newText = value ?? "";
                if (MaximumInputtedTextLength > 0 && newText.Length > MaximumInputtedTextLength)
                {
                    newText = newText.Substring(0, MaximumInputtedTextLength);
                    MaxLengthReached?.Invoke(this, newText.Length);
                }
                if (newText != text)
                {
                    text = newText;
                    TextChanged?.Invoke(this, text);
                }
            }
        }

        public event EventHandler<bool> FocusChanged;
        public event EventHandler<string> InputPanelKey;
        public event EventHandler<string> TextChanged;
        public event EventHandler<int> MaxLengthReached;
        public event EventHandler<Rectangle> InputPanelAreaInfoChanged;
        public event EventHandler<bool> InputPanelVisibilityChanged;
        public event EventHandler<string> InputPanelSpecificCommandReceived;

        public void SendSpecificDataToInputPanel(string data)
        {
            InputPanelSpecificData = data;
        }

        public void ShowInputPanel()
        {
            SetInputPanelShown(true);
        }

        public void HideInputPanel()
        {
            SetInputPanelShown(false);
        }

        private void SetInputPanelShown(bool shown)
        {
            if (inputPanelShown != shown)
            {
                inputPanelShown = shown;
                InputPanelVisibilityChanged?.Invoke(this, shown);
            }
        }
    }
}
