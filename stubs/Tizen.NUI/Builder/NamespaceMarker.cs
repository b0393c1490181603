// Stand-in for the OS UI toolkit (Tizen.NUI.Builder): the namespace, which parts name in a using directive but take nothing from.
namespace Tizen.NUI.Builder
{
    internal static class NamespaceMarker
    {
    }
}
