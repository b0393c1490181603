using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The layout parameters of a component's root layout; given a layout type, the layout that takes them places
    /// its children that way.
    /// </summary>
    public class RootLayoutParam : LayoutParam
    {
        public RootLayoutParam()
        {
        }

        public RootLayoutParam(LayoutTypes layoutType)
        {
            LayoutType = layoutType;
        }

        /// <summary>How the layout that takes these parameters places its children (its own type when not given).</summary>
        public LayoutTypes? LayoutType { get => type; set => type = value; }
    }
}
