// Stand-in for the OS UI toolkit (Tizen.NUI.Binding.Xaml): the namespace, which parts name in a using directive but take nothing from.
namespace Tizen.NUI.Binding.Xaml
{
    internal static class NamespaceMarker
    {
    }
}
