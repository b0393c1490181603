// Stand-in for the OS UI toolkit (Tizen.NUI): the mouse button of a touch point (a finger counts as the primary one).
namespace Tizen.NUI
{
    public enum MouseButton
    {
        Primary,
    }
}
