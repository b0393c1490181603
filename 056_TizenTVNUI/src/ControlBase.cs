using System;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The widgets' base view: its own writing direction (the system's until set) and the event that tells a
    /// change of it.
    /// </summary>
    public class ControlBase : View
    {
        private UIDirection? ownUIDirection;

        /// <summary>The direction a change came from (the system's) and this widget's own, if set.</summary>
        public class DirectionChangedEventArgs : EventArgs
        {
            public UIDirection ParentUIDirection;
            public UIDirection? OwnUIDirection;
        }

        /// <summary>Raised when the widget's writing direction changes.</summary>
        public event EventHandler<DirectionChangedEventArgs> UIDirectionChangedEvent;

        /// <summary>The widget's writing direction: its own if set, else the system's.</summary>
        public UIDirection UIDirection
        {
            get
            {
                return ownUIDirection ?? SystemProperty.Instance.UIDirection;
            }
            set
            {
                ownUIDirection = value;
                UIDirectionChangedEvent?.Invoke(this, new DirectionChangedEventArgs { ParentUIDirection = SystemProperty.Instance.UIDirection, OwnUIDirection = value });
            }
        }
    }
}
