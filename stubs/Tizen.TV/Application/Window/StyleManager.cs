// Stand-in for the TV window library's style manager (Tizen.TV.Application.Window.StyleManager): the broken-image pictures.
using System;

namespace Tizen.TV.Application.Window
{
    public static class StyleManager
    {
        public enum BrokenImageType
        {
            SmallSize,
            MediumSize,
            LargeSize
        }
    }
}
