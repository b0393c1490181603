using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The least width, in units, of a toast popup's root by toast mode (message least width and side paddings).</summary>
    internal enum MessageMinimumWidthSize
    {
        TOAST_MODE1 = 39,
        TOAST_MODE2 = 39
    }
}
