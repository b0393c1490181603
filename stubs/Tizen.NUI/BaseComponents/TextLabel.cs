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
    }
}
