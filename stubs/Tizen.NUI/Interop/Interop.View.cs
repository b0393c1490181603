// Stand-in for the OS UI toolkit (Tizen.NUI): the native calls of the View layer (none answered yet).
namespace Tizen.NUI
{
    internal static partial class Interop
    {
        internal static partial class View
        {
        }
    }
}
