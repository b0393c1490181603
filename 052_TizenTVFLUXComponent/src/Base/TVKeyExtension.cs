using System;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The remote keys as the components read them: a key's name as a vertical list reads it, whether a key came from
    /// the wheel, and how the user reaches the UI now (keys, or mouse and touch; set when the pointer is used).
    /// </summary>
    internal static class TVKeyExtension
    {
        /// <summary>How the user reaches the UI now.</summary>
        internal static Constant.InputDeviceStates InputDeviceState { get; set; } = Constant.InputDeviceStates.KeyInputted;

        internal static bool IsWheelEvent(Key key)
        {
            return key != null && key.IsWheelEvent();
        }

        internal static string KeyPressedNameInVerticalDirection(Key key)
        {
            return key?.KeyPressedNameInVerticalDirection();
        }
    }
}
