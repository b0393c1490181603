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
            public ButtonPositionStyle ButtonStyle;
            public float?[] ButtonWidth = new float?[5];
            public float? ButtonHeight;
            public float? ButtonGap;
            public float? ButtonBottomOffsetY;
            public float? ButtonRightOffsetX;
            public float? TitleHeight;
            public ImageAttributes ColorPickMaskImageAttrs;
            public ImageAttributes BgImageAttrs;
            public TextAttributes TitleAttrs;
            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }
                ButtonStyle = attrs.ButtonStyle;
                ButtonWidth = (float?[])attrs.ButtonWidth?.Clone();
                ButtonHeight = attrs.ButtonHeight;
                ButtonGap = attrs.ButtonGap;
                ButtonBottomOffsetY = attrs.ButtonBottomOffsetY;
                ButtonRightOffsetX = attrs.ButtonRightOffsetX;
                TitleHeight = attrs.TitleHeight;
                ColorPickMaskImageAttrs = attrs.ColorPickMaskImageAttrs;
                BgImageAttrs = attrs.BgImageAttrs;
                TitleAttrs = attrs.TitleAttrs;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }
    }
}
