// Stand-in for the OS UI toolkit (Tizen.NUI.Text): how a label fits its text to its size (kept as set).
namespace Tizen.NUI.Text
{
    public class TextFit
    {
        public TextFit() { }

        public bool Enable { get; set; }
        public float MinSize { get; set; }
        public float MaxSize { get; set; }
        public float StepSize { get; set; }
        public float FontSize { get; set; }
        public FontSizeType FontSizeType { get; set; }
    }
}
