using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The layout at the root of a component: it fills the component and places the component's parts.
    /// </summary>
    public class RootLayout : Layout
    {
        public RootLayout() : this(LayoutTypes.Frame)
        {
        }

        public RootLayout(LayoutTypes layoutType) : base(layoutType)
        {
            LayoutParam = new RootLayoutParam();
        }
    }
}
