/*
 * Declares the system-info getters for bool, int, string and int-array values. Values are looked
 * up either by a string key in the platform or custom namespace, or by a SystemInfoKeye value.
 * Each getter returns a native status integer and writes the value through an out parameter.
 * String keys are copied to native memory only for the duration of the call.
 */
using System.Runtime.InteropServices;
using Tizen.TV.System.Config;

/// <summary>
/// The system-info getters behind <see cref="system_info"/>; they live in the same native library as runtime info.
/// </summary>
internal static partial class Interop
{
    internal static partial class SystemInfo
    {
        /// <summary>
        /// U1 makes the out bool a single byte, as the C side writes it; the default marshaling
        /// would treat it as a four-byte integer.
        /// </summary>
        [DllImport(Libraries.SystemInfo, EntryPoint = "system_info_get_platform_bool", CallingConvention = CallingConvention.Cdecl)]
        public static extern int system_info_get_platform_bool(string key, [MarshalAs(UnmanagedType.U1)] out bool value);

        [DllImport(Libraries.SystemInfo, EntryPoint = "system_info_get_platform_int", CallingConvention = CallingConvention.Cdecl)]
        public static extern int system_info_get_platform_int(string key, out int value);

        /// <summary>
        /// For an out string, the marshaler turns the returned native char pointer into a managed
        /// string and then frees the native buffer with its default allocator. The caller therefore
        /// gets only the managed copy and has nothing to release.
        /// </summary>
        [DllImport(Libraries.SystemInfo, EntryPoint = "system_info_get_platform_string", CallingConvention = CallingConvention.Cdecl)]
        public static extern int system_info_get_platform_string(string key, out string value);

        [DllImport(Libraries.SystemInfo, EntryPoint = "system_info_get_custom_bool", CallingConvention = CallingConvention.Cdecl)]
        public static extern int system_info_get_custom_bool(string key, [MarshalAs(UnmanagedType.U1)] out bool value);

        [DllImport(Libraries.SystemInfo, EntryPoint = "system_info_get_custom_int", CallingConvention = CallingConvention.Cdecl)]
        public static extern int system_info_get_custom_int(string key, out int value);

        [DllImport(Libraries.SystemInfo, EntryPoint = "system_info_get_custom_string", CallingConvention = CallingConvention.Cdecl)]
        public static extern int system_info_get_custom_string(string key, out string value);

        /// <summary>
        /// SystemInfoKeye crosses as its underlying integer, so the key reaches the native side
        /// exactly as cast.
        /// </summary>
        [DllImport(Libraries.SystemInfo, EntryPoint = "system_info_get_value_int", CallingConvention = CallingConvention.Cdecl)]
        public static extern int system_info_get_value_int(SystemInfoKeye key, out int value);

        [DllImport(Libraries.SystemInfo, EntryPoint = "system_info_get_value_bool", CallingConvention = CallingConvention.Cdecl)]
        public static extern int system_info_get_value_bool(SystemInfoKeye key, [MarshalAs(UnmanagedType.U1)] out bool value);

        [DllImport(Libraries.SystemInfo, EntryPoint = "system_info_get_value_string", CallingConvention = CallingConvention.Cdecl)]
        public static extern int system_info_get_value_string(SystemInfoKeye key, out string value);

        /// <summary>
        /// system_info_value_array is copied back by value, and the marshaler does not follow any
        /// pointer field inside it.
        /// </summary>
        [DllImport(Libraries.SystemInfo, EntryPoint = "system_info_get_value_int_array", CallingConvention = CallingConvention.Cdecl)]
        public static extern int system_info_get_value_int_array(SystemInfoKeye key, out system_info_value_array value);
    }
}
