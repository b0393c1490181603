// Stand-in for the OS UI toolkit (Tizen.NUI.Constants): the namespace, which parts name in a using directive but take nothing from.
namespace Tizen.NUI.Constants
{
    internal static class NamespaceMarker
    {
    }
}
