// Stand-in for the OS app-control reply callback (Tizen.Applications.AppControlReplyCallback).
namespace Tizen.Applications
{
    public delegate void AppControlReplyCallback(AppControl launchRequest, AppControl replyRequest, AppControlReplyResult result);
}
