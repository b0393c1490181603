using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The greatest height, in units, of a toast popup's root.</summary>
    internal enum MessageMaximumHeightSize
    {
        SIZE_64 = 64
    }
}
