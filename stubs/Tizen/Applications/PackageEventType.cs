// Stand-in for the OS package event types (Tizen.Applications.PackageEventType).
namespace Tizen.Applications
{
    public enum PackageEventType
    {
        Install,
        Uninstall,
    }
}
