// Stand-in for the OS UI toolkit (Tizen.NUI.Binding.Converters): the namespace, which parts name in a using directive but take nothing from.
namespace Tizen.NUI.Binding.Converters
{
    internal static class NamespaceMarker
    {
    }
}
