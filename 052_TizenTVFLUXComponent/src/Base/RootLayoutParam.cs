using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The layout parameters of a component's root layout.
    /// </summary>
    public class RootLayoutParam : LayoutParam
    {
    }
}
