// Stand-in for the OS UI toolkit (Tizen.NUI): the native calls of the Visual layer: its update-property action (a number of
// this stand-in's own).
namespace Tizen.NUI
{
    internal static partial class Interop
    {
        internal static partial class Visual
        {
            public static int GetActionUpdateProperty() => 5;
        }
    }
}
