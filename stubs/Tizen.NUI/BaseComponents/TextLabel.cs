// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): a view showing a text (kept with its look; not drawn).
namespace Tizen.NUI.BaseComponents
{
    public class TextLabel : View
    {
        public TextLabel() { }

        public TextLabel(string text)
        {
            Text = text;
        }

        public string Text { get; set; } = "";
        public Color TextColor { get; set; } = new Color(0, 0, 0, 1);
        public float PointSize { get; set; }
        public string FontFamily { get; set; } = "";
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public bool MultiLine { get; set; }
        public bool EnableMarkup { get; set; }
        public bool EnableAutoScroll { get; set; }

        // 056's text members: kept as set; nothing lays text out here, so the natural size is the label's size
        // and a label is one line high for any width.
        public bool MatchSystemLanguageDirection { get; set; }
        public string TranslatableText { get; set; } = "";
        public bool Ellipsis { get; set; } = true;
        public Size2D NaturalSize2D => new Size2D((int)SizeWidth, (int)SizeHeight);
        public int LineCount => 1;

        // 001's and 042's text members, kept as set.
        public float PixelSize { get; set; }
        public float LineSpacing { get; set; }
        public int Lines { get; set; }
        public int AutoScrollLoopCount { get; set; }
        public AutoScrollStopMode AutoScrollStopMode { get; set; }

        /// <summary>What a text too long for the label does.</summary>
        public enum OverflowType
        {
            Truncation,
            Extend,
        }

        /// <summary>The native text label's property indices (see Interop.TextLabel).</summary>
        internal new class Property
        {
            internal static readonly int UNDERLINE = Interop.TextLabel.UnderlineGet();
            internal static readonly int SHADOW = Interop.TextLabel.ShadowGet();
            internal static readonly int TextColor = Interop.TextLabel.TextColorGet();
            internal static readonly int TextDirection = Interop.TextLabel.TextDirectionGet();
        }
    }
}
