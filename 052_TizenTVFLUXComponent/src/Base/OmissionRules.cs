using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>How a layout omits what does not fit in it: nothing (None), only what falls outside exactly
    /// (Accurately), by clipping at its edges (JustClipping) or a whole child at a time (WholeComponents).
    /// The layout keeps the rule; no file shows a layout omitting by it.</summary>
    public enum OmissionRules
    {
        None,
        Accurately,
        JustClipping,
        WholeComponents
    }
}
