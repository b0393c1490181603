using System;

namespace Tizen.TV.NUI
{
    /// <summary>A popup with buttons.</summary>
    public class Popup : Control
    {
        public enum ButtonPositionStyle
        {
            ButtonBottom,
            ButtonRight,
        }

        public enum EventType
        {
            ButtonClicked,
        }

        public class PopupEventArgs : EventArgs
        {
            public EventType PopupEventType;
        }

        public class FocusChangedEventArgs : EventArgs
        {
        }

        public Popup(string style) : base(style, null)
        {
        }

        public new class Attributes : Control.Attributes
        {
            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }
    }
}
