// Stand-in for the OS namespace Tizen.Applications.Attributes: parts import it but use nothing from it; this marker only makes it exist.
namespace Tizen.Applications.Attributes
{
    internal static class NamespaceMarker
    {
    }
}
