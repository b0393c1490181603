// Stand-in for the OS UI toolkit (Tizen.NUI.Uix.Scroll): the namespace, which parts name in a using directive but take nothing from.
namespace Tizen.NUI.Uix.Scroll
{
    internal static class NamespaceMarker
    {
    }
}
