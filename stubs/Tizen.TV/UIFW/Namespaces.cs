// Stand-in for the TV's UI configuration library (Tizen.TV.UIFW): namespaces that callers name (using, using alias) but take no type from; each holds only this marker.
namespace Tizen.TV.UIFW.UIConfig.Keys { internal static class NamespaceMarker { } }
namespace Tizen.TV.UIFW.UIConfig.Resource { internal static class NamespaceMarker { } }
namespace Tizen.TV.UIFW.UIConfig.UIThemeManager { internal static class NamespaceMarker { } }
namespace Tizen.TV.UIFW.UIConstant.TextAlignment { internal static class NamespaceMarker { } }
namespace Tizen.TV.UIFW.UIConfig.ColorManager { internal static class NamespaceMarker { } }
