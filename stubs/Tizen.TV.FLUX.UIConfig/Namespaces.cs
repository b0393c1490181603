// Stand-in for the UI framework's configuration namespace (Tizen.TV.FLUX.UIConfig): imported (using) by 076, which takes no type from it; it holds only this marker.
namespace Tizen.TV.FLUX.UIConfig { internal static class NamespaceMarker { } }
