/*
 * Declares P/Invoke bindings to one native shared library for reading and changing external
 * speaker settings: connection and feature status, sound mode, woofer level, equalizer levels,
 * speaker route and two event callbacks. Each method passes its arguments straight through and
 * returns the native result unchecked, so callers interpret the int codes themselves. Arrays cross
 * as raw pointers with separate lengths, and callback delegates handed to native code must stay
 * referenced by the caller, since the garbage collector cannot see the native copy.
 */
using System;
using System.Runtime.InteropServices;

internal static partial class Interop
{
    /// <summary>
    /// Every binding names its EntryPoint explicitly, so renaming a C# method leaves the native
    /// symbol unchanged.
    /// </summary>
    internal static class BridgeAPI
    {
        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "InitDbusConnection")]
        internal static extern int InitDbusConnection();

        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "IsSoundBarConnected")]
        internal static extern int IsSoundBarConnected();

        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "IsFeatureSupported")]
        internal static extern int IsFeatureSupported();

        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "GetMode")]
        internal static extern int GetMode();

        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "GetWooferLevel")]
        internal static extern int GetWooferLevel();

        /// <summary>
        /// A bool return is marshalled as a four-byte value by default, where any nonzero result
        /// reads as true.
        /// </summary>
        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "IsAvailableEqualizer")]
        internal static extern bool IsAvailableEqualizer();

        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "IsSSCReady")]
        internal static extern int IsSSCReady();
        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "SetMode")]
        internal static extern int SetMode(int mode);

        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "SetWooferLevel")]
        internal static extern int SetWooferLevel(int wooferLevel);

        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "FiniDbusConnection")]
        internal static extern void FiniDbusConnection();

        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "IsAvailableWooferMode")]
        internal static extern bool IsAvailableWooferMode();

        /// <summary>
        /// The caller supplies the buffer: eqLevels must point to unmanaged memory holding length
        /// values and stay valid for the whole call.
        /// </summary>
        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "SetEqualizerLevel")]
        internal static extern void SetEqualizerLevel(IntPtr eqLevels, int length);

        /// <summary>
        /// Both arguments are written back by native code; the caller then reads length values
        /// starting at the returned eqLevel pointer.
        /// </summary>
        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "GetEqualizerLevel")]
        internal static extern void GetEqualizerLevel(ref IntPtr eqLevel, ref int length);

        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "GetModeList")]
        internal static extern void GetModeList(ref IntPtr modeList, ref int length);

        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "GetWooferState")]
        internal static extern int GetWooferState();

        /// <summary>
        /// spkList goes by value, so native code can fill memory the caller already allocated but
        /// cannot return a new pointer.
        /// </summary>
        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "GetSCL")]
        internal static extern int GetSCL(IntPtr spkList);

        /// <summary>
        /// The soundmode argument arrives as the enum's underlying int, so native values must match
        /// SoundmodeType, e.g. 100 for Standard.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ExtSpkSoundModeChangedCallback(Tizen.TV.Connectivity.ExternalSpeaker.SoundmodeType soundmode, IntPtr user_data);

        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "RequestPreTrial")]
        internal static extern int RequestPreTrial(int RouteValue);

        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "SetSymphonyVconf")]
        internal static extern int SetSymphonyVconf(int RouteValue);

        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "ExtSpkSetSoundModeChangedCb")]
        internal static extern void ExtSpkSetSoundModeChangedCb(ExtSpkSoundModeChangedCallback ext_spk_set_soundmode_changed_cb, IntPtr user_data);

        public delegate void SSCServiceCallback(int nEvent, IntPtr pData, int nDataLen);

        /// <summary>
        /// Keep pCallbackFunc referenced until UnsubscribeSSCCSharpCallback runs; a collected
        /// delegate leaves native code calling freed memory.
        /// </summary>
        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "SubscribeSSCCSharpCallback")]
        internal static extern void SubscribeSSCCSharpCallback(SSCServiceCallback pCallbackFunc);

        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "UnsubscribeSSCCSharpCallback")]
        internal static extern void UnsubscribeSSCCSharpCallback();

        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "getQSymphonyAvailable")]
        internal static extern int getQSymphonyAvailable();

        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "GetSpeakerSelection")]
        internal static extern int GetSpeakerSelection();

        [DllImport(ExternalSpeakerLibraries.Bridge, EntryPoint = "SetSpeakerSelection")]
        internal static extern int SetSpeakerSelection(int RouteValue);


    }
}
