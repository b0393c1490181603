// Stand-in for the OS UI toolkit (Tizen.NUI.UIComponents): the namespace, which parts name in a using directive but take nothing from.
namespace Tizen.NUI.UIComponents
{
    internal static class NamespaceMarker
    {
    }
}
