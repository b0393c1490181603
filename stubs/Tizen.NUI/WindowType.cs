// Stand-in for the OS UI toolkit (Tizen.NUI): the kind of a window for the window manager (kept).
namespace Tizen.NUI
{
    public enum WindowType
    {
        Normal,
        Notification,
    }
}
