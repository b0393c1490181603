/*
 * Builds a popup from a title label and a bottom-left button area that holds a variable number of
 * text buttons. Setting ButtonCount creates or disposes buttons at the end of the list, wires each
 * new button to raise PopupEvent on click and FocusChangedEvent on focus with its own index, and
 * then lays out the row. LayoutButtons reads the current Popup.Attributes for sizes, and OnUpdate
 * reruns it whenever attributes arrive, so a count change and a style change both resize the row.
 */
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
            public int ButtonIndex;
        }

        public class FocusChangedEventArgs : EventArgs
        {
            /// <summary>The index of the button the focus went to.</summary>
            public int ToIndex;
        }

        public Popup(string style) : base(style, null)
        {
            InitializePopup();
        }

        /// <summary>
        /// The buttons in index order; a button's place in this list is the index its events
        /// report.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Button> buttons = new global::System.Collections.Generic.List<Button>();
        private readonly Tizen.NUI.BaseComponents.TextLabel title = new Tizen.NUI.BaseComponents.TextLabel();
        private readonly Tizen.NUI.BaseComponents.View buttonArea = new Tizen.NUI.BaseComponents.View();
        /// <summary>
        /// Holds the last index that was set or focused; FocusGained handlers keep it current, and
        /// a setter call can leave an out-of-range value here.
        /// </summary>
        private int focusedButtonIndex;

        /// <summary>Raised when a button is clicked, with its index.</summary>
        public event EventHandler<PopupEventArgs> PopupEvent;

        /// <summary>Raised when the focus goes to a button, with its index.</summary>
        public event EventHandler<FocusChangedEventArgs> FocusChangedEvent;

        /// <summary>The title shown at the top.</summary>
        public string TitleText
        {
            get
            {
                return title.Text;
            }
            set
            {
                title.Text = value;
            }
        }

        /// <summary>How many buttons the popup has (side by side in its button area, each a basic text button).</summary>
        public int ButtonCount
        {
            get
            {
                return buttons.Count;
            }
            set
            {
                // Trims from the end so the surviving buttons keep their indexes; the Count > 0
                // guard lets a negative value simply empty the list.
                while (buttons.Count > value && buttons.Count > 0)
                {
                    Button last = buttons[buttons.Count - 1];
                    buttons.RemoveAt(buttons.Count - 1);
                    buttonArea.Remove(last);
                    last.Dispose();
                }
                while (buttons.Count < value)
                {
                    // A fresh local on each pass, so every lambda below captures its own index;
                    // for example, growing from 1 to 3 buttons wires indexes 1 and 2.
                    int index = buttons.Count;
                    Button button = new Button("C_ButtonBasic_WhiteText") { Focusable = true, Name = "PopupButton" + index };
                    button.ClickedEvent += (s, e) => PopupEvent?.Invoke(this, new PopupEventArgs() { PopupEventType = EventType.ButtonClicked, ButtonIndex = index });
                    button.FocusGained += (s, e) =>
                    {
                        focusedButtonIndex = index;
                        FocusChangedEvent?.Invoke(this, new FocusChangedEventArgs() { ToIndex = index });
                    };
                    buttons.Add(button);
                    buttonArea.Add(button);
                }
                // Widths depend on the count, so every change lays out all buttons again.
                LayoutButtons();
            }
        }

        /// <summary>The index of the button that has (or takes) the focus; setting it gives that button the focus.</summary>
        public int FocusedButtonIndex
        {
            get
            {
                return focusedButtonIndex;
            }
            set
            {
                // The value is stored even when it is out of range; focus moves only for an index
                // in 0..Count-1 whose button is focusable.
                focusedButtonIndex = value;
                if (value >= 0 && value < buttons.Count && buttons[value].Focusable)
                {
                    Tizen.NUI.FocusManager.Instance.SetCurrentFocusView(buttons[value]);
                }
            }
        }

        public void SetButtonText(int index, string text)
        {
            // The index is checked before the text, so a bad index with null text throws
            // ArgumentException, not ArgumentNullException.
            if (index < 0 || index >= buttons.Count)
            {
                throw new ArgumentException("Invalid button index.");
            }
            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }
            buttons[index].Text = text;
        }

        public string GetButtonText(int index)
        {
            if (index < 0 || index >= buttons.Count)
            {
                throw new ArgumentException("Invalid button index.");
            }
            return buttons[index].Text;
        }

        private void InitializePopup()
        {
            Add(title);
            Add(buttonArea);
            // Pins the area's bottom-left corner to the popup's bottom-left, so the area grows up
            // and to the right as it is resized.
            buttonArea.PositionUsesPivotPoint = true;
            buttonArea.ParentOrigin = Tizen.NUI.ParentOrigin.BottomLeft;
            buttonArea.PivotPoint = Tizen.NUI.PivotPoint.BottomLeft;
        }

        /// <summary>Places the buttons left to right, each of the style's width for its count, the style's gap between them.</summary>
        private void LayoutButtons()
        {
            // When attributes are missing or of another type, height, gap and width all fall to 0.
            Attributes popupAttrs = attrs as Attributes;
            float height = popupAttrs?.ButtonHeight ?? 0;
            float gap = popupAttrs?.ButtonGap ?? 0;
            float x = 0;
            foreach (Button button in buttons)
            {
                // Every button takes the same width, ButtonWidth[Count], chosen by how many
                // buttons there are, not by the button's own index. A null array, a null entry, or
                // a count not below the array length (5 by default) gives 0. With 2 buttons,
                // ButtonWidth[2] = 300 and gap 20, the buttons sit at x 0 and 320.
                float width = (popupAttrs?.ButtonWidth != null && buttons.Count < popupAttrs.ButtonWidth.Length ? popupAttrs.ButtonWidth[buttons.Count] : null) ?? 0;
                button.Position = new Tizen.NUI.Position(x, 0, 0);
                button.Size = new Tizen.NUI.Size(width, height, 0);
                x += width + gap;
            }
            // Drops the trailing gap: in that example x ends at 640, so the area is 620 wide; with
            // no buttons x is 0 and the width is 0.
            buttonArea.Size = new Tizen.NUI.Size(x > gap ? x - gap : 0, height, 0);
        }

        protected override void OnUpdate(Control.Attributes attrs)
        {
            // Null attributes, or attributes of another type, leave the previous ones in force.
            this.attrs = attrs as Attributes ?? this.attrs;
            LayoutButtons();
        }


        public new class Attributes : Control.Attributes
        {
            public ButtonPositionStyle ButtonStyle;
            /// <summary>
            /// One width per button count, indexed 0 to 4; an entry left null means unset.
            /// </summary>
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
                // Clones the width array so that editing the copy's widths leaves the source
                // unchanged; the other fields are assigned as they are.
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
