using System;
using System.Collections.Generic;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A stacked input field (preset "C_InputFieldS_01"): its text, the hint shown while it is empty, a label and an
    /// additional info line (their property maps kept), and the on-screen input panel it opens and closes, with the
    /// options handed to it. The panel is the toolkit's keyboard (<see cref="InputMethodContext"/>): its text comes in
    /// through <see cref="OnInputPanelText"/>, its keys through <see cref="OnInputPanelKey"/>, its area through
    /// <see cref="OnInputPanelAreaInfo"/>.
    /// </summary>
    public class InputFieldStack : TextBox
    {
        private string inputPanelData;
        private readonly InputMethodContext inputMethodContext = new InputMethodContext();

        public InputFieldStack(string preset = "C_InputFieldS_01") : base(preset)
        {
            inputMethodContext.TextCommitted += (sender, text) => OnInputPanelText(text);
            inputMethodContext.KeyPressed += (sender, keyName) => OnInputPanelKey(keyName);
            inputMethodContext.AreaChanged += (sender, area) => OnInputPanelAreaInfo(area);
        }

        public string HintText { get; set; }

        public int MaximumInputtedTextLength { get; set; }

        public bool TextPredictionEnabled { get; set; }

        public Dictionary<string, object> LabelPropertyMap { get; set; }

        public Dictionary<string, object> AdditionalInfoPropertyMap { get; set; }

        public bool InputPanelShown { get; private set; }

        /// <summary>The text typed on the input panel.</summary>
        public event EventHandler<string> TextChanged;

        /// <summary>A key of the input panel (its name), e.g. its Done key.</summary>
        public event EventHandler<string> InputPanelKey;

        /// <summary>The area the input panel takes on the window.</summary>
        public event EventHandler<Rectangle> InputPanelAreaInfoChanged;

        /// <summary>The options handed to the input panel when it opens.</summary>
        public void SendSpecificDataToInputPanel(string data)
        {
            inputPanelData = data;
        }

        public void ShowInputPanel()
        {
            Tizen.Log.Info("FLUX", $"input panel shown ({inputPanelData})");
            InputPanelShown = true;
            inputMethodContext.ShowInputPanel();
        }

        public void HideInputPanel()
        {
            InputPanelShown = false;
            inputMethodContext.HideInputPanel();
        }

        /// <summary>The input panel's text: cut to the maximum length, then told.</summary>
        public void OnInputPanelText(string text)
        {
            if (MaximumInputtedTextLength > 0 && text != null && text.Length > MaximumInputtedTextLength)
            {
                text = text.Substring(0, MaximumInputtedTextLength);
            }
            Text = text;
            TextChanged?.Invoke(this, text);
        }

        public void OnInputPanelKey(string keyName)
        {
            InputPanelKey?.Invoke(this, keyName);
        }

        public void OnInputPanelAreaInfo(Rectangle area)
        {
            InputPanelAreaInfoChanged?.Invoke(this, area);
        }
    }
}
