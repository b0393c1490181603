// Stand-in for the TV platform's log library (Tizen.TV.Log): the namespace, which 056 names in a using directive but takes nothing from.
namespace Tizen.TV.Log
{
    internal static class NamespaceMarker
    {
    }
}
