// Stand-in for the TV platform's application libraries (Tizen.TV.Application): sub-namespaces that callers import (using) but take no type from; each holds only this marker.
namespace Tizen.TV.Application.Android { internal static class NamespaceMarker { } }
