using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// What a text box shows of a text too long for it, as its overflow option (<see cref="TextBox.OverflowOption"/>):
    /// an ellipsis that scrolls the text while the box has the focus, or an ellipsis only.
    /// </summary>
    public enum AutoScrollDisplayOption
    {
        Ellipsis = TextBox.OverFlowOption4,
        TrueEllipsis = TextBox.OverFlowOption1
    }

    /// <summary>How a text box scrolls a text too long for it, as its overflow option: back and forth all the time.</summary>
    public enum AutoScrollModeTypes
    {
        Bounce = TextBox.OverFlowOption5
    }
}
