using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>What a spin control's event tells: its value changed, or the focus moved to another spin.</summary>
    public enum EventTypes
    {
        ValueChanged,
        FocusChanged
    }
}
