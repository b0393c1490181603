using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Broadcast.Pvr.Types
{
    // These enums cross to the PVR service library; no file gives their native numbers. The members callers name
    // are declared in that order from 0; an enum whose members no caller names has none.

    public enum PsPlayForwardType
    {
    }

    public enum PsPlayRewindType
    {
    }

    public enum PsPlaySkipType
    {
    }

    public enum PsRecordType
    {
    }

    public enum PsSwitchType
    {
    }

    public enum PsResult
    {
    }

    public enum PsShowE
    {
    }

    public enum DeviceStatus
    {
    }

    public enum PsRecordStateE
    {
        PsRecordStateNone,
        PsRecordStatePastRecording,
    }

    /// <summary>
    /// The method of a PVR result told to other apps.
    /// </summary>
    public enum PsMethodThird
    {
        PsmSchedule,
    }

    /// <summary>
    /// The command of a PVR result told to other apps.
    /// </summary>
    public enum PsCMD
    {
        PsCmdStart,
    }

    /// <summary>
    /// A recording device. No file names its fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PsDeviceInfo
    {
    }

    /// <summary>
    /// A PVR result told to other apps, in the order its callers read it (no file gives the native layout).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PvrResultThirdPart
    {
        public PsMethodThird method;
        public PsCMD cmd;
        public ulong serviceId;
        public PsResult result;
    }

    /// <summary>
    /// A PVR service signal. No file gives what the service passes besides the caller's data.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void PvrServiceSignalCb(IntPtr data, IntPtr userData);

    /// <summary>
    /// A PVR result for the PVR app. No file gives what the service passes besides the caller's data.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void PvrServiceResultCb(IntPtr data, IntPtr userData);

    /// <summary>
    /// A PVR result told to other apps.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void PvrResultThirdPartCb(PvrResultThirdPart result, IntPtr userData);
}
