// Stand-in for the TV window library's style manager (Tizen.TV.Application.Window.StyleManager): the broken-image pictures, kept by size.
using System;
using System.Collections.Generic;

namespace Tizen.TV.Application.Window
{
    public static class StyleManager
    {
        private static readonly Dictionary<BrokenImageType, string> brokenImages = new Dictionary<BrokenImageType, string>();

        public enum BrokenImageType
        {
            SmallSize,
            MediumSize,
            LargeSize
        }

        /// <summary>Keeps the picture shown for an image that fails to load, for one size.</summary>
        public static void SetBrokenImage(BrokenImageType type, string url) => brokenImages[type] = url;
    }
}
