using System;
using System.Runtime.InteropServices;
using Tizen.TV.System.DisplayRotator;

internal static partial class Interop
{
    internal static partial class DisplayRotator
    {
        /// <summary>
        /// Called by the rotator with a pointer to a <see cref="DisplayRotatorStatusStruct"/>.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public delegate bool DisplayRotatorEventCallback(IntPtr status, IntPtr data);
    }

    /// <summary>
    /// The rotator's status record: status, orientation and angle.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DisplayRotatorStatusStruct
    {
        public DisplayRotatorStatus status;
        public DisplayRotatorOrientation orientation;
        public float angle;
    }

    internal static DisplayRotatorStatusStruct IntPtrToEventStruct(IntPtr ptr)
    {
        return Marshal.PtrToStructure<DisplayRotatorStatusStruct>(ptr);
    }
}

namespace Tizen.TV.System.DisplayRotator
{
    // The numbers of these enums are the rotator library's; no file of the project gives them, so the members stand in
    // declaration order (see the README).

    /// <summary>
    /// The rotator's status.
    /// </summary>
    public enum DisplayRotatorStatus
    {
        Unknown,
        Stopped,
        NotSupported,
        NotReady,
        RequestChange,
        ChangeStarted,
        RunningClockwise,
        RunningCounterclockwise,
        ChangeDone,
        ChangeFailed,
        Abnormal,
        BreakDown,
    }

    /// <summary>
    /// The rotator's orientation.
    /// </summary>
    public enum DisplayRotatorOrientation
    {
        Landscape,
        Portrait,
    }

    /// <summary>
    /// The results of the rotator library that <see cref="DisplayRotator"/> tells apart.
    /// </summary>
    public enum DisplayRotatorError
    {
        None,
        NotSupported,
        Fail,
    }
}
