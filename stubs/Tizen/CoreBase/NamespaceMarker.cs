// Stand-in for the OS namespace Tizen.CoreBase: parts import it but use nothing from it; this marker only makes it exist.
namespace Tizen.CoreBase
{
    internal static class NamespaceMarker
    {
    }
}
