using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>What placing one item (or one line of items) used.</summary>
    internal class LayoutChunkResult
    {
        /// <summary>The space taken along the scrolling axis, in pixels.</summary>
        internal float Consumed { get; set; }

        /// <summary>Whether no more item can be placed.</summary>
        internal bool Finished { get; set; }

        /// <summary>Whether a placed item can take the focus.</summary>
        internal bool Focusable { get; set; }

        internal void Reset()
        {
            Consumed = 0;
            Finished = false;
            Focusable = false;
        }
    }
}
