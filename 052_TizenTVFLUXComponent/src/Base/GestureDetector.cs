using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// What the components read from the pointer's gestures: whether a gesture came from the primary button (a touch
    /// counts as one), and a wheel turn as the arrow key it stands for (up: Up or, horizontally, Left).
    /// </summary>
    internal class GestureDetector
    {
        private static GestureDetector instance;

        private GestureDetector()
        {
        }

        internal static GestureDetector Instance => instance ??= new GestureDetector();

        /// <summary>Drops the shared instance (at clean-up).</summary>
        internal void Dispose()
        {
            instance = null;
        }

        /// <summary>Whether a gesture was made with the primary button.</summary>
        internal bool IsPrimaryMouseButton(Gesture gesture)
        {
            return gesture != null && gesture.Source == Gesture.SourceType.Touch;
        }

        /// <summary>A wheel turn as "Up" or "Down"; null for no turn.</summary>
        internal string ConvertWheelEventToVertical(View.WheelEventArgs e)
        {
            int z = e?.Wheel?.Z ?? 0;
            return z < 0 ? "Up" : z > 0 ? "Down" : null;
        }

        /// <summary>A wheel turn as "Left" or "Right": turning up is Left, or Right when <paramref name="upIsLeft"/> is false; null for no turn.</summary>
        internal string ConvertWheelEventToHorizontal(View.WheelEventArgs e, bool upIsLeft)
        {
            int z = e?.Wheel?.Z ?? 0;
            if (z == 0)
            {
                return null;
            }
            return (z < 0) == upIsLeft ? "Left" : "Right";
        }
    }
}
