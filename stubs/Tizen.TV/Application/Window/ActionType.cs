// Stand-in for the TV window library's virtual key actions (Tizen.TV.Application.Window.ActionType): what a virtual key device sends; no file gives their numbers: declared order.
namespace Tizen.TV.Application.Window
{
    public enum ActionType
    {
        Click,
        Press,
        Release,
    }
}
