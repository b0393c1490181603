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
}
