/*
 * Declares the P/Invoke entry points that CSaitech forwards to one-to-one, all in one native
 * library with the cdecl calling convention. Setters take an int Flag and return nothing, apart
 * from EnableIntelligentMode, which returns an int. Getters report through a caller-allocated
 * buffer, a returned pointer or a ref string, and most also return an int status. The wrapper
 * layer adds logging and memory handling around these calls.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Broadcast.Aitech
{
    internal static class Interop_LIB
    {
        internal static class Aitech
        {
            /// <summary>
            /// The runtime loads this library on the first call to any entry point below. If it
            /// cannot be found, that call throws DllNotFoundException.
            /// </summary>
            private const string Library_aitechapi = "libaitechapputil.so.0.1";
            //============================
            //New AI Advanced API
            //============================
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern int EnableIntelligentMode(bool Enable);
            //AI Power, including below functions
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void TurnOnAll(int Flag);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void TurnOffAll(int Flag);
            /// <summary>
            /// Flag is passed through as a plain int, and the wrapper documents its values with
            /// FLAG_SET, whose members are single bits: 1, 2, 4 and 8.
            /// </summary>
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void TurnOnAIBrightnessComfort(int Flag);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void TurnOnAIBrightness(int Flag);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void TurnOffAIBrightness(int Flag);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void TurnOnAISound(int Flag);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void TurnOffAISound(int Flag);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            //AI Volume, including below functions
            public static extern void TurnOnAIVolume(int Flag);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void TurnOffAIVolume(int Flag);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void TurnOnAIActiveVoiceAmpl(int Flag);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void TurnOffAIActiveVoiceAmpl(int Flag);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void TurnOffComfortDurationCustom(int Flag);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void TurnOnComfortDurationCustom(int Flag);
            /// <summary>
            /// With the default charset, strings are marshaled as null-terminated UTF-8 char
            /// pointers that are valid only for the duration of the call.
            /// </summary>
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetComformtLevel(string level, int Flag);
            /// <summary>
            /// The managed side does not check the time string before passing it on, so any "HH:mm"
            /// format rule is up to the native side.
            /// </summary>
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetComfortStartTime(string time);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetComfortEndTime(string time);
            /// <summary>
            /// val_ret is a raw pointer to a 4-byte buffer that GetVconfBool allocates and reads
            /// back as Int32. Only the value 1 becomes true.
            /// </summary>
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetVconfBool(string vconfPath, IntPtr val_ret);
            /// <summary>
            /// GetVconfInt reads the buffer even when the returned status is nonzero, and only logs
            /// the failure.
            /// </summary>
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern int GetVconfInt(string vconfPath, IntPtr val_ret);
            /// <summary>
            /// The returned pointer is owned by native code. PtrToStringUtf8 copies the bytes up to
            /// the terminator and releases them through free_native_data, and a zero pointer
            /// becomes "".
            /// </summary>
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr GetVconfStr(string vconfPath);
            /// <summary>
            /// For a ref string the marshaler passes the address of a char pointer and, after the
            /// call, converts whatever the native side stored there into a new managed string.
            /// </summary>
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern int AvocGetAiIllumination(ref string val_ret);
            /// <summary>
            /// The bool return uses the default 4-byte BOOL marshaling, so any nonzero native value
            /// reads as true.
            /// </summary>
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern bool IsAdaptiveSoundOn();
            /// <summary>
            /// These void getters report only through val_ret and give no status code.
            /// </summary>
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern  void GetUserSettingAiSound(ref string val_ret);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern  void GetUserSettingAiVolume(ref string val_ret);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern  void GetUserSettingActiveVoiceAmplifier(ref string val_ret);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern int AvocGetComfortModePictureLevel(ref string comfortLevel);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern  int AvocGetComfortModeSetting(ref string isCustomOn);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern  int AvocGetComfortModeSunriseCustom(ref string curSunrise);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern int AvocGetComfortModeSunsetCustom(ref string curSunset);
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern int AvocGetAiAudioSceneBased(ref string onoff);
            /// <summary>
            /// The Check functions take no arguments, and their int result is returned to callers
            /// unchanged by the wrapper.
            /// </summary>
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern int AvocCheckComfortModeSunriseSunsetCustom();
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern int AvocCheckAiIllumination();
            [DllImport(Library_aitechapi, CallingConvention = CallingConvention.Cdecl)]
            public static extern int AvocCheckAiAudioSceneBased();
        }
    }
}
