using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The overflow options of a text box (<see cref="TextBox.OverflowOption"/>) by what they do.</summary>
    public static class TextOverflowMode
    {
        /// <summary>The text ends with an ellipsis.</summary>
        public const int Ellipsis = TextBox.OverFlowOption1;

        /// <summary>The text scrolls while the box has the focus.</summary>
        public const int Scrollable = TextBox.OverFlowOption4;
    }

    /// <summary>The overflow options of a text box by how a text too long for it is cut.</summary>
    public static class TextOverflowOptions
    {
        /// <summary>The text is cut at the box's end (with an ellipsis, the text box's only cut).</summary>
        public const int Truncate = TextBox.OverFlowOption1;
    }
}
