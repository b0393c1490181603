using System;

namespace Tizen.TV.NUI
{
    /// <summary>A popup with buttons.</summary>
    public class FlexPopup : Control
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

        public class FlexPopupEventArgs : EventArgs
        {
            public EventType FlexPopupEventType;
        }

        public class FocusChangedEventArgs : EventArgs
        {
        }

        public FlexPopup(string style) : base(style, null)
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
