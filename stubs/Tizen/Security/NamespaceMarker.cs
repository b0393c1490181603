// Stand-in for the OS namespace Tizen.Security: parts import it but use nothing from it; this marker only makes it exist.
namespace Tizen.Security
{
    internal static class NamespaceMarker
    {
    }
}
