using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Which children of a layout take a place: all of them, hidden ones too (Off), or only the shown ones
    /// (ShownOnly: a hidden child leaves no gap).</summary>
    public enum RearrangeRules
    {
        Off,
        ShownOnly,
        Horizontal,
        /// <summary>The children are gathered at the layout's centre (the home's page layouts); no file shows how: laid out as Off.</summary>
        Center
    }
}
