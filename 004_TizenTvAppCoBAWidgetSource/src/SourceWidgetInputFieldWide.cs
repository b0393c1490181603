using System;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    /// <summary>
    /// The edit popup's name field: a text field of the given preset and size whose text the on-screen keyboard
    /// (the input panel) edits, at most MaximumInputtedTextLength characters. It tells its focus (FocusChanged),
    /// a changed text (TextChanged) and the keyboard's keys (InputPanelKey: "Select", "Return", "Cancel").
    /// </summary>
    public class SourceWidgetInputFieldWide : TextBox
    {
        private string inputPanelData = null;
        private readonly InputMethodContext inputMethodContext = new InputMethodContext();

        public event EventHandler<string> InputPanelKey;
        public event EventHandler<string> TextChanged;
        public event EventHandler<bool> FocusChanged;

        public SourceWidgetInputFieldWide(string preset, UnitSize size, string text) : base(preset)
        {
            UnitSize = size;
            Text = text;
            Focusable = true;
            FocusGained += (sender, e) => FocusChanged?.Invoke(this, true);
            FocusLost += (sender, e) => FocusChanged?.Invoke(this, false);
            inputMethodContext.TextCommitted += (sender, typed) => OnInputPanelText(typed);
            inputMethodContext.KeyPressed += (sender, keyName) => OnInputPanelKey(keyName);
        }

        /// <summary>The field's text; each change is told (TextChanged), as a text field does.</summary>
        public new string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                TextChanged?.Invoke(this, value);
            }
        }

        public int MaximumInputtedTextLength { get; set; }

        public bool InputPanelShown { get; private set; }

        /// <summary>The options handed to the input panel when it opens.</summary>
        public void SendSpecificDataToInputPanel(string data)
        {
            inputPanelData = data;
        }

        public void ShowInputPanel()
        {
            Tizen.Log.Info("CobaSourceWidget", $"input panel shown ({inputPanelData})");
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
        }

        /// <summary>A key of the input panel.</summary>
        public void OnInputPanelKey(string keyName)
        {
            InputPanelKey?.Invoke(this, keyName);
        }
    }
}
