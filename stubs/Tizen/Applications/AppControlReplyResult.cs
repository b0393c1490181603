// Stand-in for the OS app-control reply results (Tizen.Applications.AppControlReplyResult).
namespace Tizen.Applications
{
    public enum AppControlReplyResult
    {
        Succeeded,
    }
}
