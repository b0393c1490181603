// Stand-in for the TV app library's app states (Tizen.TV.Application.AppStatus); no file gives their numbers: declared order.
namespace Tizen.TV.Application
{
    public enum AppStatus
    {
        AppStatusNone,
        AppStatusForeground,
        AppStatusBackground,
    }
}
