using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
namespace Tizen.TV.Broadcast.Aitech
{
    /// <summary>
    /// Values are single bits (1, 2, 4, 8), so they can be OR-combined; for example, FLAG_USER_SET
    /// | FLAG_MENU_SET gives 0x03. The wrappers below take a plain int, so cast with
    /// (int)FLAG_SET.LAG_… when passing one.
    /// </summary>
    public enum FLAG_SET
    {
        FLAG_USER_SET = 0x01,
        FLAG_MENU_SET = 0x02,
        FLAG_COBA_SET = 0x04,
        FLAG_OOBE_SET = 0x08,
    };
    /// <summary>
    /// Static pass-through facade over the native library. Each method logs its name under LogTag
    /// and then forwards its arguments unchanged. No argument is validated here except the key null
    /// checks in GetVconfBool and GetVconfInt.
    /// </summary>
    public class CSaitech
    {
        private const string LogTag = "CS_AITECH_LOG";
        /// <summary>
        /// Enable Intelligence Mode
        /// </summary>
        /// <param name="Enable">0: Setting In-Active, 1: Setting Active</param>
        public static int EnableIntelligentMode(bool Enable)
        {
            // The bool is appended straight after the text, so the log reads "…!True" or
            // "…!False".
            Log.Info(LogTag, "Running EnableIntelligentMode!" + Enable);
            // The native status code is returned as is. This method does not interpret it.
            return Interop_LIB.Aitech.EnableIntelligentMode(Enable);
        }
        /// <summary>
        /// Turn On All Function (AI Power, AI Brightness Adaptation, AI Sound)
        /// </summary>
        /// <param name="Flag">Flag = FLAG_USER_SET: GUI, Flag = FLAG_MENU_SET, Flag = FLAG_COBA_SET</param>
        public static void TurnOnAll(int Flag)
        {
            Log.Info(LogTag, "Running TurnOnAll!");
            // Flag is forwarded without checking it against FLAG_SET, so any int value reaches the
            // native side.
            Interop_LIB.Aitech.TurnOnAll(Flag);
        }
        /// <summary>
        /// Turn Off All Function (AI Power, AI Brightness Adaptation, AI Sound)
        /// </summary>
        /// <param name="Flag">Flag = FLAG_USER_SET: GUI, Flag = FLAG_MENU_SET, Flag = FLAG_COBA_SET</param>
        public static void TurnOffAll(int Flag)
        {
            Log.Info(LogTag, "Running TurnOffAll!");
            Interop_LIB.Aitech.TurnOffAll(Flag);
        }

        /// <summary>
        /// Turn On AI Brightness Comfort
        /// </summary>
        /// <param name="Flag">Flag = FLAG_USER_SET: GUI, Flag = FLAG_MENU_SET, Flag = FLAG_COBA_SET</param>
        public static void TurnOnAIBrightnessComfort(int Flag)
        {
            Log.Info(LogTag, "Running TurnOnAIBrightnessComfort!");
            Interop_LIB.Aitech.TurnOnAIBrightnessComfort(Flag);
        }
        /// <summary>
        /// Turn On AI Brightness
        /// </summary>
        /// <param name="Flag">Flag = FLAG_USER_SET: GUI, Flag = FLAG_MENU_SET, Flag = FLAG_COBA_SET</param>
        public static void TurnOnAIBrightness(int Flag)
        {
            Log.Info(LogTag, "Running TurnOnAIBrightness!");
            Interop_LIB.Aitech.TurnOnAIBrightness(Flag);
        }
        /// <summary>
        /// Turn Off AI Brightness
        /// </summary>
        /// <param name="Flag">Flag = FLAG_USER_SET: GUI, Flag = FLAG_MENU_SET, Flag = FLAG_COBA_SET</param>
        public static void TurnOffAIBrightness(int Flag)
        {
            Log.Info(LogTag, "Running TurnOffAIBrightness!");
            Interop_LIB.Aitech.TurnOffAIBrightness(Flag);
        }
        /// <summary>
        /// Turn On AI Sound, including below functions
        /// </summary>
        /// <param name="Flag">AI Sound, Flag = FLAG_USER_SET: GUI, Flag = FLAG_MENU_SET, Flag = FLAG_COBA_SET</param>
        public static void TurnOnAISound(int Flag)
        {
            Log.Info(LogTag, "Running TurnOnAISound!");
            Interop_LIB.Aitech.TurnOnAISound(Flag);
        }
        /// <summary>
        /// Turn Off AI Sound, including below functions
        /// </summary>
        /// <param name="Flag">AI Sound, Flag = FLAG_USER_SET: GUI, Flag = FLAG_MENU_SET, Flag = FLAG_COBA_SET</param>
        public static void TurnOffAISound(int Flag)
        {
            Log.Info(LogTag, "Running TurnOffAISound!");
            Interop_LIB.Aitech.TurnOffAISound(Flag);
        }
        //AI Volume, including below functions
        /// <summary>
        /// Turn On AI Volume, including below functions
        /// </summary>
        /// <param name="Flag">AI Sound, Flag = FLAG_USER_SET: GUI, Flag = FLAG_MENU_SET, Flag = FLAG_COBA_SET</param>
        public static void TurnOnAIVolume(int Flag)
        {
            Log.Info(LogTag, "Running TurnOnAIVolume!");
            Interop_LIB.Aitech.TurnOnAIVolume(Flag);
        }
        /// <summary>
        /// Turn Off AI Volume, including below functions
        /// </summary>
        /// <param name="Flag">AI Sound, Flag = FLAG_USER_SET: GUI, Flag = FLAG_MENU_SET, Flag = FLAG_COBA_SET</param>
        public static void TurnOffAIVolume(int Flag)
        {
            Log.Info(LogTag, "Running TurnOffAIVolume!");
            Interop_LIB.Aitech.TurnOffAIVolume(Flag);
        }
        /// <summary>
        ///  Turn On AI Active Voice
        /// </summary>
        /// <param name="Flag">AI Sound, Flag = FLAG_USER_SET: GUI, Flag = FLAG_MENU_SET, Flag = FLAG_COBA_SET</param>
        public static void TurnOnAIActiveVoiceAmpl(int Flag)
        {
            Log.Info(LogTag, "Running TurnOnAIActiveVoiceAmpl!");
            Interop_LIB.Aitech.TurnOnAIActiveVoiceAmpl(Flag);
        }
        /// <summary>
        /// Turn Off AI Active Voice
        /// </summary>
        /// <param name="Flag">AI Sound, Flag = FLAG_USER_SET: GUI, Flag = FLAG_MENU_SET, Flag = FLAG_COBA_SET</param>
        public static void TurnOffAIActiveVoiceAmpl(int Flag)
        {
            Log.Info(LogTag, "Running TurnOffAIActiveVoiceAmpl!");
            Interop_LIB.Aitech.TurnOffAIActiveVoiceAmpl(Flag);
        }
        /// <summary>
        /// Turn On Comfort Duration Custom
        /// </summary>
        /// <param name="Flag">AI Sound, Flag = FLAG_USER_SET: GUI, Flag = FLAG_MENU_SET, Flag = FLAG_COBA_SET</param>
        public static void TurnOnComfortDurationCustom(int Flag)
        {
            Log.Info(LogTag, "Running TurnOnComfortDurationCustom!");
            Interop_LIB.Aitech.TurnOnComfortDurationCustom(Flag);
        }
        /// <summary>
        /// Turn Off Comfort Duration Custom
        /// </summary>
        /// <param name="Flag">AI Sound, Flag = FLAG_USER_SET: GUI, Flag = FLAG_MENU_SET, Flag = FLAG_COBA_SET</param>
        public static void TurnOffComfortDurationCustom(int Flag)
        {
            Log.Info(LogTag, "Running TurnOffComfortDurationCustom!");
            Interop_LIB.Aitech.TurnOffComfortDurationCustom(Flag);
        }
        /// <summary>
        /// Set Comfort Level
        /// </summary>
        /// <param name="level">AI Picture Level, Strong, Standard, OFF</param>
        /// <param name="Flag">AI Sound, Flag = FLAG_USER_SET: GUI, Flag = FLAG_MENU_SET, Flag = FLAG_COBA_SET</param>
        public static void SetComformtLevel(string level, int Flag)
        {
            Log.Info(LogTag, "Running SetComformtLevel!");
            // level is passed as a string and is not checked against the listed values here.
            Interop_LIB.Aitech.SetComformtLevel(level, Flag);
        }
        /// <summary>
        /// Set Comfort Start Time
        /// </summary>
        /// <param name="sValue">Time in format HH:mm</param>
        public static void SetComfortStartTime(string sValue)
        {
            Log.Info(LogTag, "Running SetComfortStartTime!");
            // The HH:mm format is not checked here. Whatever string the caller gives is forwarded
            // unchanged.
            Interop_LIB.Aitech.SetComfortStartTime(sValue);
        }
        /// <summary>
        /// Set Comfort End Time
        /// </summary>
        /// <param name="sValue">Time in format HH:mm</param>
        public static void SetComfortEndTime(string sValue)
        {
            Log.Info(LogTag, "Running SetComfortEndTime!");
            Interop_LIB.Aitech.SetComfortEndTime(sValue);
        }
        /// <summary>
        /// Gets vconf boolean type
        /// </summary>
        /// <param name="vconfPath">ConfKey</param>
        /// <param name="val_ret">Pointer Address to receive the boolean value from vconf key</param>
        public static int GetVconfBool(string vconfPath, ref bool val_ret)
        {
            Log.Info(LogTag, "Running GetVconfBool!");
            // Reject a null key before any native memory is allocated, so this early throw leaves
            // nothing allocated.
            if (vconfPath == null)
            {
                throw new Exception("key is null");
            }
            IntPtr val_retptr = IntPtr.Zero;
            // A 4-byte buffer is used because the native call writes an int-sized result into it,
            // not a managed bool.
            val_retptr = Marshal.AllocCoTaskMem(sizeof(int)); // Allocates a block of memory of the specified size, in bytes, from the COM task memory allocator.
            int returnValue = Interop_LIB.Aitech.GetVconfBool(vconfPath, val_retptr);
            // The buffer is read even when returnValue reports failure. The caller must check the
            // returned status before trusting val_ret.
            int val_ref = Marshal.ReadInt32(val_retptr);

            Log.Info(LogTag, "value got p = " + val_ref);
            // Only exactly 1 maps to true. Any other value, including other nonzero ones, yields
            // false.
            val_ret = (Marshal.ReadInt32(val_retptr) == 1 ? true : false);
            Log.Info(LogTag, "value got = " + val_ret);
            Marshal.FreeHGlobal(val_retptr); // Frees all memory allocated from the global heap.
            // Returns the native status code, not the boolean.
            return returnValue;
        }
        /// <summary>
        /// Gets vconf interger type
        /// </summary>
        /// <param name="vconfPath">ConfKey</param>
        /// <param name="val_ret">Pointer Address to receive the integer value from vconf key</param>
        public static int GetVconfInt(string vconfPath, ref int val_ret)
        {
            // vconfPath is logged before the null check, so a null key logs an empty name and then
            // throws.
            Log.Info(LogTag, "Get vconf int key : " + vconfPath);
            if (vconfPath == null)
            {
                throw new Exception("key is null");
            }
            IntPtr val_retptr = IntPtr.Zero;
            val_retptr = Marshal.AllocCoTaskMem(sizeof(int)); // Allocates a block of memory of the specified size, in bytes, from the COM task memory allocator.
            int returnValue = Interop_LIB.Aitech.GetVconfInt(vconfPath, val_retptr);
            // A failure is only logged. Execution continues, and the buffer content is still
            // copied into val_ret.
            if (returnValue != 0)
            {
                Log.Info(LogTag, "Failed to get key value");
            }
            val_ret = Marshal.ReadInt32(val_retptr);
            Log.Info(LogTag, "value got = " + val_ret);
            Marshal.FreeHGlobal(val_retptr); // Frees all memory allocated from the global heap.
            // The caller must treat val_ret as meaningful only when this returned value is 0.
            return returnValue;
        }
        /// <summary>
        /// Gets vconf string type
        /// </summary>
        /// <param name="vconfPath">ConfKey</param>
        /// <param name="RetVal">Pointer Address to receive the string value from vconf key</param>
        public static string GetVconfStr(string vconfPath,ref string RetVal)
        {
            Log.Info(LogTag, "Running GetVconfStr");
            // The returned pointer is native-owned memory. PtrToStringUtf8 copies it into a
            // managed string and releases it through the native bridge.
            IntPtr val_retptr = Interop_LIB.Aitech.GetVconfStr(vconfPath);
            string str = PtrToStringUtf8(val_retptr);
            // The result is delivered as the return value and through RetVal.
            RetVal = str;
            return str;
        }

        public static int AvocGetAiIllumination(ref string val_ret)
        {
            Log.Info(LogTag, "Running AvocGetAiIllumination!");
            // The ref string is marshalled in both directions by the interop layer. The native
            // return code is passed back unchanged.
            return Interop_LIB.Aitech.AvocGetAiIllumination(ref val_ret);
        }

        /// <summary>
        /// Check Adaptive Sound Mode ON or OFF
        /// </summary>
        /// <returns>False if mode OFF otherwiswtrue</returns>
        public static bool IsAdaptiveSoundOn()
        {
            Log.Info(LogTag, "Running IsAdaptiveSoundOn!");
            // The native bool return uses the default 4-byte marshalling, so any nonzero native
            // value reads as true.
            return Interop_LIB.Aitech.IsAdaptiveSoundOn();
        }
        public static void GetUserSettingAiSound(ref string val_ret)
        {
            Log.Info(LogTag, "Running GetUserSettingAiSound!");
            Interop_LIB.Aitech.GetUserSettingAiSound(ref val_ret);
        }

        public static void GetUserSettingAiVolume(ref string val_ret)
        {
            Log.Info(LogTag, "Running GetUserSettingAiVolume!");
            Interop_LIB.Aitech.GetUserSettingAiVolume(ref val_ret);
        }

        public static void GetUserSettingActiveVoiceAmplifier(ref string val_ret)
        {
            Log.Info(LogTag, "Running GetUserSettingActiveVoiceAmplifier!");
            Interop_LIB.Aitech.GetUserSettingActiveVoiceAmplifier(ref val_ret);
        }

        public static int AvocGetComfortModePictureLevel(ref string comfortLevel)
        {
            Log.Info(LogTag, "Running AvocGetComfortModePictureLevel!");
            return Interop_LIB.Aitech.AvocGetComfortModePictureLevel(ref comfortLevel);
        }

        public static int AvocGetComfortModeSetting(ref string isCustomOn)
        {
            Log.Info(LogTag, "Running AvocGetComfortModeSetting!");
            return Interop_LIB.Aitech.AvocGetComfortModeSetting(ref isCustomOn);
        }

        public static int AvocGetComfortModeSunriseCustom(ref string curSunrise)
        {
            Log.Info(LogTag, "Running AvocGetComfortModeSunriseCustom!");
            return Interop_LIB.Aitech.AvocGetComfortModeSunriseCustom(ref curSunrise);
        }

        public static int AvocGetComfortModeSunsetCustom(ref string curSunset)
        {
            Log.Info(LogTag, "Running AvocGetComfortModeSunsetCustom!");
            return Interop_LIB.Aitech.AvocGetComfortModeSunsetCustom(ref curSunset);
        }

        /// <summary>
        /// This returns a native status or flag with no conversion. Its meaning is defined by the
        /// native library.
        /// </summary>
        public static int AvocCheckComfortModeSunriseSunsetCustom()
        {
            Log.Info(LogTag, "Running AvocCheckComfortModeSunriseSunsetCustom!");
            return Interop_LIB.Aitech.AvocCheckComfortModeSunriseSunsetCustom();
        }

        public static int AvocCheckAiIllumination()
        {
            Log.Info(LogTag, "Running AvocCheckAiIllumination!");
            return Interop_LIB.Aitech.AvocCheckAiIllumination();
        }

        public static int AvocCheckAiAudioSceneBased()
        {
            Log.Info(LogTag, "Running AvocCheckAiAudioSceneBased!");
            return Interop_LIB.Aitech.AvocCheckAiAudioSceneBased();
        }

        public static int AvocGetAiAudioSceneBased(ref string onoff)
        {
            Log.Info(LogTag, "Running AvocGetAiAudioSceneBased!");
            return Interop_LIB.Aitech.AvocGetAiAudioSceneBased(ref onoff);
        }
        /// <summary>
        /// Converts a NUL-terminated UTF-8 native string to a managed string and takes ownership of
        /// the native memory. A zero pointer returns an empty string and nothing is freed.
        /// </summary>
        private static string PtrToStringUtf8(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
            {
                return "";
            }
            int len = 0;
            // Scan byte by byte for the terminating zero, because no length is supplied. For
            // example, the bytes 'a','b',0 give len = 2.
            while (Marshal.ReadByte(ptr, len) != 0)
            {
                len++;
            }

            // An empty native string returns here, before the copy and free steps below.
            if (len == 0)
            {
                return "";
            }

            byte[] buffer = new byte[len];
            // Copy into managed memory first; the free on the next line would otherwise leave the
            // decode reading released memory.
            Marshal.Copy(ptr, buffer, 0, len);
            // Release goes through the shared native bridge rather than a Marshal free method,
            // matching the allocator used on the native side.
            global::Interop.CommonBridge.free_native_data(ptr);

            // Decode only after the bytes are copied, because the native block is already released
            // at this point.
            return Encoding.UTF8.GetString(buffer);
        }
    }
}
