// Stand-in for the OS package event states (Tizen.Applications.PackageEventState).
namespace Tizen.Applications
{
    public enum PackageEventState
    {
        Started,
        Completed,
    }
}
