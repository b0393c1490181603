// Stand-in for the OS app-control launch results (Tizen.Applications.AppControlResult).
namespace Tizen.Applications
{
    public enum AppControlResult
    {
        None,
        AppNotFound,
    }
}
