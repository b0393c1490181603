// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): the home of the markup extensions' helpers (none is called here).
namespace Tizen.NUI.Xaml
{
    public static class MarkupExtensions
    {
    }
}
