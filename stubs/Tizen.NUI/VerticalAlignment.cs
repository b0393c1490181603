// Stand-in for the OS UI toolkit (Tizen.NUI): where a text lies up and down its view.
namespace Tizen.NUI
{
    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
    }
}
