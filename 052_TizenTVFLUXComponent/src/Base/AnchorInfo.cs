using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The item a list's layout pass starts from, and where its edge goes.</summary>
    internal class AnchorInfo
    {
        internal int GroupIndex { get; set; }

        internal int ItemIndex { get; set; }

        /// <summary>Where the anchor's leading edge is placed along the scrolling axis, in pixels.</summary>
        internal float Coordinate { get; set; }
    }
}
