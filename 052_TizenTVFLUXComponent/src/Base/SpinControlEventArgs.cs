using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The arguments of a spin control's event: what happened, on which spin, the date and time it shows now.</summary>
    public class SpinControlEventArgs : EventArgs
    {
        /// <summary>Arguments of an event of a picker (or spin control).</summary>
        public SpinControlEventArgs(Component spinControl)
        {
            SpinControl = spinControl;
        }

        /// <summary>The picker or spin control the event is of.</summary>
        public Component SpinControl { get; }

        /// <summary>The value changed, or the focus moved to another spin.</summary>
        public EventTypes EventType { get; set; }

        /// <summary>The index of the spin the event is of.</summary>
        public int SpinControlIndex { get; set; }

        /// <summary>The date and time the picker shows after the event.</summary>
        public DateTime CurrentDateTime { get; set; }
    }
}
