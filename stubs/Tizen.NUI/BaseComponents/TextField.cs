// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): a one-line text input (its text kept).
namespace Tizen.NUI.BaseComponents
{
    public class TextField : View
    {
        public TextField() { }

        public string Text { get; set; } = "";
    }
}
