// Stand-in for the OS UI toolkit (Tizen.NUI): how high a notification window stands over the other windows.
namespace Tizen.NUI
{
    public enum NotificationLevel
    {
        Base,
        High,
        Top,
    }
}
