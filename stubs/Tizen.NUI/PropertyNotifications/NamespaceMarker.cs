// Stand-in for the OS UI toolkit (Tizen.NUI.PropertyNotifications): the namespace, which parts name in a using directive but take nothing from.
namespace Tizen.NUI.PropertyNotifications
{
    internal static class NamespaceMarker
    {
    }
}
