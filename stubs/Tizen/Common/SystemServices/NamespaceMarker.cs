// Stand-in for the OS namespace Tizen.Common.SystemServices: parts import it but use nothing from it; this marker only makes it exist.
namespace Tizen.Common.SystemServices
{
    internal static class NamespaceMarker
    {
    }
}
