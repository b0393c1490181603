// Stand-in for the OS UI toolkit (Tizen.NUI): where a text lies across its view.
namespace Tizen.NUI
{
    public enum HorizontalAlignment
    {
        Begin,
        Center,
        End,
    }
}
