using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The greatest width, in units, of a toast popup's root by toast mode (message greatest width and side paddings).</summary>
    internal enum MessageMaximumWidthSize
    {
        TOAST_MODE1 = 110
    }
}
