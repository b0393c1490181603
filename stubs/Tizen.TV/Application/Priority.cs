// Stand-in for the TV platform's app context (Tizen.TV.Application.Priority): how an app's window ranks; no file gives their numbers: declared order.
namespace Tizen.TV.Application
{
    public enum Priority
    {
        Normal,
        Monopoly,
    }
}
