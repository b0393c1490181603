// Stand-in for the TV's NUI button (Tizen.NUI.Components.VButton): a focusable view whose focus handlers run as it gains and loses the focus, and whose Clicked the OK key raises.
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI.Components
{
    public class VButton : View
    {
        private bool hasFocus;

        public VButton()
        {
            Focusable = true;
            FocusGained += (sender, e) => SetFocusState(true);
            FocusLost += (sender, e) => SetFocusState(false);
            KeyEvent += (sender, e) =>
            {
                if (e?.Key != null && e.Key.State == Key.StateType.Down && e.Key.KeyPressedName == "Return")
                {
                    Clicked?.Invoke(this, EventArgs.Empty);
                    return true;
                }
                return false;
            };
        }

        /// <summary>Runs when the button gains the focus.</summary>
        public EventHandler Focused { get; set; }

        /// <summary>Runs when the button loses the focus.</summary>
        public EventHandler Unfocused { get; set; }

        public event EventHandler Clicked;

        /// <summary>Whether the button has the focus; set true, it takes it.</summary>
        public bool HasFocus
        {
            get => hasFocus;
            set
            {
                if (value)
                {
                    FocusManager.Instance.SetCurrentFocusView(this);
                }
                SetFocusState(value);
            }
        }

        /// <summary>The press on the button ends without a click.</summary>
        public void Leave()
        {
        }

        private void SetFocusState(bool focused)
        {
            if (hasFocus == focused)
            {
                return;
            }
            hasFocus = focused;
            (focused ? Focused : Unfocused)?.Invoke(this, EventArgs.Empty);
        }
    }
}
