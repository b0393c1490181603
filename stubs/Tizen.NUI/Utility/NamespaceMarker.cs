// Stand-in for the OS UI toolkit (Tizen.NUI.Utility): the namespace, which parts name in a using alias but take nothing from.
namespace Tizen.NUI.Utility
{
    internal static class NamespaceMarker
    {
    }
}
