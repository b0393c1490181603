// Stand-in for the TV platform's BPI contract: sub-namespaces that callers import (using) but take no type from; each holds only this marker.
namespace Tizen.TV.Service.CoBA.BPI.Scenario { internal static class NamespaceMarker { } }
namespace Tizen.TV.Service.CoBA.BPI.SourceList { internal static class NamespaceMarker { } }
namespace Tizen.TV.Service.CoBA.BPI.Window { internal static class NamespaceMarker { } }
namespace Tizen.TV.Service.CoBA.BPI.Utill { internal static class NamespaceMarker { } }
namespace Tizen.TV.Service.CoBA.BPI.Strategy { internal static class NamespaceMarker { } }
namespace Tizen.TV.Service.CoBA.BPI.Resource { internal static class NamespaceMarker { } }
namespace Tizen.TV.Service.CoBA.BPI.Model { internal static class NamespaceMarker { } }
namespace Tizen.TV.Service.CoBA.BPI.Interface { internal static class NamespaceMarker { } }
namespace Tizen.TV.Service.CoBA.BPI.Extension { internal static class NamespaceMarker { } }
namespace Tizen.TV.Service.CoBA.BPI.Audio { internal static class NamespaceMarker { } }
namespace Tizen.TV.Service.CoBA.BPI.API.Source { internal static class NamespaceMarker { } }
namespace Tizen.TV.Service.CoBA.BPI.API.Configuration { internal static class NamespaceMarker { } }
namespace Tizen.TV.Service.CoBA.BPI.Tile { internal static class NamespaceMarker { } }
