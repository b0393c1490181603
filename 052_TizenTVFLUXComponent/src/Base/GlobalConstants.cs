using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Names shared by presets and components.</summary>
    internal static class GlobalConstants
    {
        /// <summary>The element names a popup's components look their elements up by.</summary>
        internal static class ComponentId
        {
            internal const string COMPONENT_ID_ROOTLAYOUT = "RootLayout";
            internal const string COMPONENT_ID_FLEXV = "FlexV";
            internal const string COMPONENT_ID_TEXTAREA = "Message";
        }
    }
}
