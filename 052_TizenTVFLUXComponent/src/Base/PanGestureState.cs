using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The states of a pan (drag) on a component.</summary>
    public static class PanGestureState
    {
        /// <summary>Where a drag is: started, moving, or dropped.</summary>
        public enum DragAndDropMode
        {
            Started,
            Dragging,
            Dropped
        }
    }
}
