// Stand-in for TV platform namespaces that 042 names in using lines but takes no type from; each holds only this marker.
namespace Tizen.TV.NUI.Components { internal static class NamespaceMarker { } }
namespace Tizen.TV.NUI.Components.Focus { internal static class NamespaceMarker { } }
namespace Tizen.TV.NUI.Component { internal static class NamespaceMarker { } }
namespace Tizen.TV.System.Input { internal static class NamespaceMarker { } }
namespace Tizen.TV.Common { internal static class NamespaceMarker { } }
namespace Tizen.TV.Service.CoBA.CDP { internal static class NamespaceMarker { } }
namespace Tizen.Tv.CoBA.App.Plugins { internal static class NamespaceMarker { } }
