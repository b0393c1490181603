// Stand-in for the TV window library's key grab modes (Tizen.TV.Application.Window.GrabModes); no file gives their numbers.
namespace Tizen.TV.Application.Window
{
    public enum GrabModes
    {
        Shared,
        Exclusive,
        TopmostPositionGrab,
    }
}
