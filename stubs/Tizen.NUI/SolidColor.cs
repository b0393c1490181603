// Stand-in for the OS UI toolkit (Tizen.NUI): a one-colour paint of a vector shape (kept; nothing is drawn).
namespace Tizen.NUI
{
    public class SolidColor
    {
        public SolidColor(Color color)
        {
            Color = color;
        }

        internal Color Color { get; }
    }
}
