/*
 * Declares the universal-remote native calls: reading activity info and the activity index,
 * sending channel numbers, keys and IR codes, adding and removing activities, and registering for
 * events. No import names a calling convention or marshaling, so they use the platform's default C
 * convention. Strings go in as temporary null-terminated copies, and each bool parameter or result
 * crosses as a four-byte integer where nonzero means true.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.TV.System.Mbr;

internal static partial class Interop
{
    /// <summary>
    /// The native MBR (universal remote) client behind <see cref="Tizen.TV.System.Mbr.Mbr"/>. No file of the project
    /// names its library; it is loaded as libmbr.so. The CS_* getters return a JSON string the caller frees.
    /// </summary>
    internal static class Mbr
    {
        private const string Lib = "libmbr.so";

        /// <summary>
        /// Returns the count directly, with no status code.
        /// </summary>
        [DllImport(Lib)]
        internal static extern int mbr_get_max_activity_number();

        [DllImport(Lib)]
        internal static extern MbrActivityIndex mbr_get_activity_index();

        /// <summary>
        /// The CS_ getters return a raw pointer that the marshaler neither copies nor frees, so the
        /// caller converts it to a string before releasing it.
        /// </summary>
        [DllImport(Lib)]
        internal static extern IntPtr CS_mbr_get_activity_info();

        [DllImport(Lib)]
        internal static extern IntPtr CS_mbr_get_current_activity_info();

        /// <summary>
        /// sourceType here and below is a plain int, so no enum check happens on the managed side.
        /// </summary>
        [DllImport(Lib)]
        internal static extern IntPtr CS_mbr_get_activity_info_by_source(int sourceType);

        [DllImport(Lib)]
        internal static extern IntPtr CS_mbr_get_activity_info_by_source_for_stb(int sourceType);

        [DllImport(Lib)]
        internal static extern IntPtr CS_mbr_get_activity_info_for_last_stb();

        [DllImport(Lib)]
        internal static extern IntPtr CS_mbr_get_all_activity_info_by_source(int sourceType);

        [DllImport(Lib)]
        internal static extern IntPtr CS_mbr_get_virtual_remote_info();

        [DllImport(Lib)]
        internal static extern bool mbr_is_supported();

        [DllImport(Lib)]
        internal static extern bool mbr_send_channel_number(int major, int minor);

        [DllImport(Lib)]
        internal static extern bool mbr_send_channel_number_with_source_type(int major, int minor, int sourceType);

        [DllImport(Lib)]
        internal static extern bool mbr_send_channel_number_with_source_type_no_change_source(int major, int minor, int sourceType);

        /// <summary>
        /// MbrKeyIndex and MbrDeviceType cross as their underlying integers.
        /// </summary>
        [DllImport(Lib)]
        internal static extern bool mbr_send_key_index(MbrKeyIndex keyIndex, MbrDeviceType deviceType, bool fromIR);

        [DllImport(Lib)]
        internal static extern bool mbr_send_key_index_to_activity(MbrKeyIndex keyIndex, MbrDeviceType deviceType, bool fromIR, MbrActivityIndex index);

        [DllImport(Lib)]
        internal static extern void mbr_set_activity_index(MbrActivityIndex index);

        [DllImport(Lib)]
        internal static extern bool mbr_is_supported_keycode(int keyCode);

        [DllImport(Lib)]
        internal static extern bool mbr_is_supported_keycode_by_source(int keyCode, int sourceType);

        /// <summary>
        /// Because the delegate is a direct parameter, the marshaler makes a thunk bound to this
        /// instance. The caller must keep the instance referenced while it is registered and pass
        /// the same one, with the same userData, to unregister.
        /// </summary>
        [DllImport(Lib)]
        internal static extern bool CS_mbr_register_event_callback(MBREventCallBack callback, IntPtr userData, ReceiveType receiveType);

        [DllImport(Lib)]
        internal static extern bool CS_mbr_unregister_event_callback(MBREventCallBack callback, IntPtr userData);

        [DllImport(Lib)]
        internal static extern void mbr_powersync(int sourceType);

        [DllImport(Lib)]
        internal static extern void CS_mbr_unit_test_init(MbrDeviceType deviceType, int sourceType);

        [DllImport(Lib)]
        internal static extern bool mbr_is_input_source_valid(int sourceType);

        [DllImport(Lib)]
        internal static extern bool mbr_send_ir(string keyName, bool fromIR);

        [DllImport(Lib)]
        internal static extern bool mbr_send_power_ir(bool opticalHTS);

        [DllImport(Lib)]
        internal static extern bool mbr_mode();

        [DllImport(Lib)]
        internal static extern bool mbr_handled(string keyName);

        /// <summary>
        /// The remove calls return nothing, so a failed removal cannot be observed from managed
        /// code.
        /// </summary>
        [DllImport(Lib)]
        internal static extern void mbr_remove_activity(MbrActivityIndex index);

        [DllImport(Lib)]
        internal static extern void mbr_remove_activity_all_by_source(int sourceType);

        [DllImport(Lib)]
        internal static extern void mbr_remove_all_activity();

        [DllImport(Lib)]
        internal static extern bool mbr_update_current_device_from_online();

        /// <summary>
        /// deviceType here is a plain int, whereas the key calls use the MbrDeviceType enum, so
        /// callers convert the value themselves.
        /// </summary>
        [DllImport(Lib)]
        internal static extern bool mbr_set_activity(int sourceType, int deviceType, string deviceName, string codesetName, bool online, MBRSettingType setType);

        /// <summary>
        /// All three strings are copied to temporary native buffers that the runtime frees when the
        /// call returns.
        /// </summary>
        [DllImport(Lib)]
        internal static extern void set_mbr_activate_data(int nStateFrom, string strHeadendID, string strDeviceType, string strProviderName);
    }
}
