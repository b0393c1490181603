// Stand-in for the TV's UI framework (FLUX): sub-namespaces that callers import (using) but take no type from; each holds only this marker.
namespace Tizen.TV.FLUX.Base { internal static class NamespaceMarker { } }
namespace Tizen.TV.FLUX.Controller { internal static class NamespaceMarker { } }
namespace Tizen.TV.FLUX.Data { internal static class NamespaceMarker { } }
namespace Tizen.TV.FLUX.Extension { internal static class NamespaceMarker { } }
namespace Tizen.TV.FLUX.Helper { internal static class NamespaceMarker { } }
namespace Tizen.TV.FLUX.PageTransition { internal static class NamespaceMarker { } }
namespace Tizen.TV.FLUX.Rcu.Constants { internal static class NamespaceMarker { } }
namespace Tizen.TV.FLUX.Rcu.Key { internal static class NamespaceMarker { } }
namespace Tizen.TV.FLUX.Style { internal static class NamespaceMarker { } }
namespace Tizen.TV.FLUX.Util { internal static class NamespaceMarker { } }
namespace Tizen.TV.FLUX.Windows { internal static class NamespaceMarker { } }
namespace Tizen.TV.FLUX.AccessibilityDataService { internal static class NamespaceMarker { } }
namespace Tizen.TV.FLUX.Platform { internal static class NamespaceMarker { } }
namespace Tizen.TV.FLUX.PopupView { internal static class NamespaceMarker { } }
