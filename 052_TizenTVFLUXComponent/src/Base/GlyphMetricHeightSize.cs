using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The height, in units, of a text area by its lines (a one-line area: 10 * 3/5).</summary>
    internal enum GlyphMetricHeightSize
    {
        COMMON_AREA_1LINE = 6
    }
}
