// Stand-in for the OS UI toolkit (Tizen.NUI.Interop): the namespace, which parts name in a using alias but take nothing from.
namespace Tizen.NUI.Interop
{
    internal static class NamespaceMarker
    {
    }
}
