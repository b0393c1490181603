// Stand-in for the OS UI toolkit (Tizen.NUI): whether a view is drawn in order or above the others (kept; nothing is drawn).
namespace Tizen.NUI
{
    public enum DrawModeType
    {
        Normal,
        Overlay2D,
    }
}
