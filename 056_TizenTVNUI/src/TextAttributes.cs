/*
 * Adds text settings to the view attributes. Null fields mean unset, as in the base, and Clone
 * returns a TextAttributes even when called through a ViewAttributes reference.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>The attributes of a text view of a widget.</summary>
    public class TextAttributes : ViewAttributes
    {
        public string Text;
        public string FontFamily;
        public float? PointSize;
        public Color TextColor;
        public string ColorChip;
        /// <summary>
        /// Nullable so that an unset alignment can be told apart from a chosen one.
        /// </summary>
        public HorizontalAlignment? HorizontalAlignment;
        public VerticalAlignment? VerticalAlignment;
        public bool? MultiLine;
        public bool? EnableAutoScroll;

        public TextAttributes()
        {
        }

        /// <summary>
        /// The base copies the view fields first; a null source then leaves every text field null.
        /// </summary>
        public TextAttributes(TextAttributes attrs) : base(attrs)
        {
            if (attrs == null)
            {
                return;
            }
            Text = attrs.Text;
            FontFamily = attrs.FontFamily;
            PointSize = attrs.PointSize;
            TextColor = attrs.TextColor;
            ColorChip = attrs.ColorChip;
            HorizontalAlignment = attrs.HorizontalAlignment;
            VerticalAlignment = attrs.VerticalAlignment;
            MultiLine = attrs.MultiLine;
            EnableAutoScroll = attrs.EnableAutoScroll;
        }

        public override ViewAttributes Clone()
        {
            return new TextAttributes(this);
        }
    }
}
