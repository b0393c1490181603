using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The layout parameters of an item in a layout.
    /// </summary>
    public class LayoutItemParam : LayoutParam
    {
    }
}
