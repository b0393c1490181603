// Stand-in for the OS low-memory levels (Tizen.Applications.LowMemoryStatus).
namespace Tizen.Applications
{
    public enum LowMemoryStatus
    {
        None,
    }
}
