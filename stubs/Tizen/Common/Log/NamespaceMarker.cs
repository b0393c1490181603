// Stand-in for the OS namespace Tizen.Common.Log: parts import it but use nothing from it; this marker only makes it exist.
namespace Tizen.Common.Log
{
    internal static class NamespaceMarker
    {
    }
}
