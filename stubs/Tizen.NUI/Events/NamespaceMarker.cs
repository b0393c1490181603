// Stand-in for the OS UI toolkit (Tizen.NUI.Events): the namespace, which parts name in a using directive but take nothing from.
namespace Tizen.NUI.Events
{
    internal static class NamespaceMarker
    {
    }
}
