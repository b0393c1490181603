// Stand-in for the OS UI toolkit (Tizen.NUI): who disposes a handle, the code (Explicit) or the finalizer (Implicit).
namespace Tizen.NUI
{
    public enum DisposeTypes
    {
        Explicit,
        Implicit,
    }
}
