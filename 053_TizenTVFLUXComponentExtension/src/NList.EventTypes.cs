/*
 * Holds the event data and enumerations for the list component's events. ListEventArgs carries
 * four integer parameters and two object slots. A single shared instance comes from
 * GetReusableInstance, which resets its fields on each call so it can be refilled (for example
 * through SetParam) instead of allocating new arguments. LoopMode names the list's looping
 * behaviours, and ListEventType names the kinds of event raised.
 */
using System;
using Component = Tizen.TV.FLUX.Component.Component;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component.Extension
{
    public partial class NList : Component, IGraphicZoomGeometryUpdater
    {
        /// <summary>
        /// Event data of list view.
        /// <remarks> This class also contains a reusable shared instance.</remarks>
        /// <warning> It's not thread-safe. You can only access it from the main thread.</warning>
        /// </summary>
        public partial class ListEventArgs : EventArgs
        {
            public int[] param = new int[4];
            public object[] data = new object[2];

            /// <summary>
            /// True only for the shared instance, whose contents are overwritten each time
            /// GetReusableInstance hands it out again.
            /// </summary>
            public bool IsReusable { get; private set; } = false;

            /// <summary>
            /// Static and readonly, so every call to GetReusableInstance returns this same object.
            /// </summary>
            private static readonly ListEventArgs reusableInstance = new ListEventArgs() { IsReusable = true };

            internal static ListEventArgs GetReusableInstance()
            {
                // Resetting to FocusChange (the enum's zero value) and zeroing the params keeps a
                // reused instance from carrying values over from the previous event.
                reusableInstance.EventType = ListEventType.FocusChange;
                if (reusableInstance.param == null)
                {
                    reusableInstance.param = new int[4];
                }
                reusableInstance.param[0] = reusableInstance.param[1] = reusableInstance.param[2] =
                    reusableInstance.param[3] = 0;
                // Both slots get a boxed integer 0, not null.
                reusableInstance.data[0] = reusableInstance.data[1] = 0;
                return reusableInstance;
            }

            internal void SetParam(int first, int second, int third, int fourth)
            {
                // Recreates the array if the public field was set to null, so the four writes
                // below cannot throw.
                if (param == null)
                {
                    param = new int[4];
                }

                param[0] = first;
                param[1] = second;
                param[2] = third;
                param[3] = fourth;
            }
        }

        public enum LoopMode
        {
            OFF,
            AUTO,
            FIXED_FOCUS,
            Bounce
        }

        public enum ListEventType
        {
            FocusChange = 0,
            FocusMoveOut,
            FocusMoveIn,
            ItemMoved,
            ItemDeleted,
            ItemInserted,
            GroupInserted,
            GroupRemoved,
            TouchScrollStarted,
            TouchScrollFinished,
            [Obsolete("Deprecated since 11.11.1. Use EditModeExited instead.")]
            TouchEditExit,
            ItemFocusLost,
            ItemFocusGained,
            ItemDragStarted,
            ItemDragFinished,
            EditModeExited,
            ItemFocusLostForCall,
            ItemVisibilityChanged,
            ModeChangedByMouseTouch,
        }
    }
}
