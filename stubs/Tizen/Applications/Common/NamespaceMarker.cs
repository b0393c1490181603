// Stand-in for the OS namespace Tizen.Applications.Common: parts import it but use nothing from it; this marker only makes it exist.
namespace Tizen.Applications.Common
{
    internal static class NamespaceMarker
    {
    }
}
