// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast): sub-namespaces that callers import (using) but take no type from; each holds only this marker.
namespace Tizen.TV.Broadcast.Hybridcast.Thumbnail.Data { internal static class NamespaceMarker { } }
namespace Tizen.TV.Broadcast.Hybridcast.InteractiveAVManager { internal static class NamespaceMarker { } }
