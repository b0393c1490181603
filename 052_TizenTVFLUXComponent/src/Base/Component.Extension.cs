using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The members of a component that the component extension's lists use.</summary>
    public partial class Component
    {
        /// <summary>The arguments of a long press that executes a component.</summary>
        public class LongPressExecuteEventArgs : EventArgs
        {
        }

        /// <summary>Raised when a long press executes the component.</summary>
        public event EventHandler<LongPressExecuteEventArgs> LongPressExecute;

        /// <summary>Whether a tap also focuses the component (kept; a list moving the focus itself turns it off).</summary>
        public bool FocusableInTapEnabled { get; set; } = true;

        /// <summary>The component being pressed, if any.</summary>
        internal static Component PressedComponent { get; set; }

        /// <summary>Raises <see cref="LongPressExecute"/>.</summary>
        internal void OnLongPressExecute()
        {
            LongPressExecute?.Invoke(this, new LongPressExecuteEventArgs());
        }
    }
}
