using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The least height, in units, of a toast popup's root.</summary>
    internal enum MessageMinimumHeightSize
    {
        SIZE_10 = 10,
        SIZE_16 = 16
    }
}
