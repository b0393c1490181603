// Stand-in for the TV platform's application manager extension (Tizen.TV.Application.AppState): the states an AppStateChangeEventArgs carries; no file gives their numbers: declared order.
namespace Tizen.TV.Application
{
    public enum AppState
    {
        Foreground,
    }
}
