// Stand-in for the OS UI toolkit's link to the on-screen keyboard (Tizen.NUI.InputMethodContext): the keyboard (IME)
// a text input opens and closes. No keyboard is drawn; the main loop types on the one shown (one at a time, the last
// opened). While it is shown, standard input gives:
//   text WORDS   the keyboard's text becomes WORDS (the words as typed, one space between them; `text` alone: empty),
//                told to its input (TextCommitted)
//   a key name   a key of the keyboard, not of the window (the shown keyboard has the remote's keys): told to its input
//                by its name (KeyPressed); Return is the keyboard's Done key, XF86Back its close key
// Shown, it takes the lower 40% of the window, told to its input (AreaChanged); hidden, none.
using System;

namespace Tizen.NUI
{
    public class InputMethodContext
    {
        private static InputMethodContext shown;

        /// <summary>The text typed on the keyboard.</summary>
        public event EventHandler<string> TextCommitted;

        /// <summary>A key of the keyboard, by its name (Return: its Done key).</summary>
        public event EventHandler<string> KeyPressed;

        /// <summary>The area the keyboard takes on the window.</summary>
        public event EventHandler<Rectangle> AreaChanged;

        /// <summary>The keyboard shown for an input, null while none is.</summary>
        internal static InputMethodContext Shown => shown;

        public void ShowInputPanel()
        {
            shown = this;
            AreaChanged?.Invoke(this, GetInputMethodArea());
        }

        public void HideInputPanel()
        {
            if (shown != this) return;
            shown = null;
            AreaChanged?.Invoke(this, GetInputMethodArea());
        }

        public Rectangle GetInputMethodArea()
        {
            if (shown != this) return new Rectangle(0, 0, 0, 0);
            Size2D window = Window.Instance.Size;
            int height = window.Height * 2 / 5;
            return new Rectangle(0, window.Height - height, window.Width, height);
        }

        /// <summary>The loop's `text` line: the keyboard's text.</summary>
        internal void Type(string text)
        {
            Tizen.Log.Info("NUI", $"keyboard text \"{text}\"");
            TextCommitted?.Invoke(this, text);
        }

        /// <summary>A key line of the loop while the keyboard is shown.</summary>
        internal void Press(string keyName)
        {
            Tizen.Log.Info("NUI", $"keyboard key {keyName}");
            KeyPressed?.Invoke(this, keyName);
        }
    }
}
