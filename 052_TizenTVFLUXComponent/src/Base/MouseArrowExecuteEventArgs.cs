using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>What the pointer did on a mouse arrow: one tap, a double tap, a long press begun or ended.</summary>
    public enum MouseArrowEventType
    {
        Tap,
        DooubleTap,
        LongPressStarted,
        LongPressFinished,
        CONTAINER_PRESSED,
        DOT_PRESSED,
        GRADIENT_PRESSED,
    }

    /// <summary>The arguments of an execute on a mouse arrow: which arrow and what the pointer did.</summary>
    public class MouseArrowExecuteEventArgs : EventArgs
    {
        internal MouseArrowExecuteEventArgs(MouseArrowItemType mouseArrowItemType, MouseArrowEventType mouseArrowEventType)
        {
            MouseArrowItemType = mouseArrowItemType;
            MouseArrowEventType = mouseArrowEventType;
        }

        internal MouseArrowItemType MouseArrowItemType { get; set; }

        internal MouseArrowEventType MouseArrowEventType { get; set; }
    }
}
