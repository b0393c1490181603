/*
 * Declares the P/Invoke entry points the TV system manager uses for USB devices and mass storage,
 * feedback playback, internal storage cleanup and power state. Each method binds directly to a C
 * function using the cdecl convention. Callers get back native status integers, raw handles and
 * raw string pointers, and they must check, convert and release these themselves. Callbacks are
 * registered as raw function pointers, so whoever registers one must keep the source delegate
 * reachable until the matching unset or unregister call returns. No managed state is kept here;
 * every call goes straight to the native library.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.TV.System.Manager;

/// <summary>
/// The native device libraries behind Tizen.TV.System.Manager: USB devices and storages, feedback, internal storage
/// and the power device. The generated "_0" wrappers bind to the native names without the suffix.
/// </summary>
internal static partial class Interop
{
    internal static partial class Libraries
    {
        /// <summary>
        /// Bare file names are resolved through the platform's library search path when a method
        /// bound to them is first called, not when the class loads. If the library is missing, that
        /// first call throws DllNotFoundException.
        /// </summary>
        public const string UsbDevice = "libusb-device.so";
        /// <summary>
        /// This library is given as an absolute path with a version suffix, so it is loaded from
        /// exactly that file and the search path is not consulted.
        /// </summary>
        public const string Feedback = "/usr/lib/libfeedback.so.0";
        public const string InternalStorage = "libinternal-storage.so";
        public const string Deviced = "libdeviced.so";
    }

    internal static partial class UsbDevice
    {
        /// <summary>
        /// Returns the native status integer unchanged. usb_device_init_0 and usb_device_fini_0
        /// share no managed state, so any pairing between them is kept by the caller.
        /// </summary>
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_init", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_device_init_0();
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_fini", CallingConvention = CallingConvention.Cdecl)]
        public static extern void usb_device_fini_0();
        /// <summary>
        /// UsbClassE crosses as its underlying integer, so any value passes through unchanged,
        /// including one without a named member.
        /// </summary>
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_get_connected_device_number", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_get_connected_device_number_0(UsbClassE type);
        /// <summary>
        /// The list arguments here and below are plain pointers, so the marshaler neither
        /// allocates, copies nor frees what they point at. The caller owns that storage, and any
        /// release goes through usb_device_free_device_list_0 explicitly.
        /// </summary>
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_device_list", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_device_get_device_list_0(UsbClassE type, IntPtr list);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_list_get_count", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_device_list_get_count_0(IntPtr list);
        /// <summary>
        /// device is passed as a plain pointer value. Anything the native side writes through it is
        /// not marshaled back, so the caller reads it from the memory it supplied.
        /// </summary>
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_list_get_first", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_device_list_get_first_0(IntPtr list, IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_list_get_next", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_device_list_get_next_0(IntPtr list, IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_free_device_list", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_device_free_device_list_0(IntPtr list);
        /// <summary>
        /// Returns nothing, so a failed release cannot be observed from managed code.
        /// </summary>
        [DllImport(Libraries.UsbDevice, EntryPoint = "free_usb_device_h", CallingConvention = CallingConvention.Cdecl)]
        public static extern void free_usb_device_h_0(IntPtr device);

        /// <summary>
        /// Callbacks go in as raw function pointers, typically from
        /// Marshal.GetFunctionPointerForDelegate. The runtime does not keep that delegate alive, so
        /// the caller must hold a reference to it until the matching unset or unregister call;
        /// otherwise native code may call into a collected delegate.
        /// </summary>
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_set_connected_cb", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_set_connected_cb_0(IntPtr callback, IntPtr userData);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_unset_connected_cb", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_unset_connected_cb_0();
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_register_connected_cb", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_register_connected_cb_0(IntPtr callback, IntPtr userData);
        /// <summary>
        /// Takes the same pointer that was registered, so the caller must keep the exact value it
        /// passed to usb_register_connected_cb_0.
        /// </summary>
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_unregister_connected_cb", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_unregister_connected_cb_0(IntPtr callback);
        /// <summary>
        /// signal_id is a plain pointer as well, so any id written through it stays in memory the
        /// caller supplied.
        /// </summary>
        [DllImport(Libraries.UsbDevice, EntryPoint = "storage_subscribe_fstype_changed", CallingConvention = CallingConvention.Cdecl)]
        public static extern int storage_subscribe_fstype_changed_0(IntPtr handler, IntPtr user_data, IntPtr signal_id);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_ports_status_register_connected_cb", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_ports_status_register_connected_cb_0(IntPtr callback, IntPtr userData);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_ports_status_unregister_connected_cb", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_ports_status_unregister_connected_cb_0(IntPtr callback);

        /// <summary>
        /// usb_disable_0 and usb_enable_0 take no device argument and report only the native
        /// status.
        /// </summary>
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_disable", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_disable_0();
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_enable", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_enable_0();
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_ports_get_status", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_ports_get_status_0();
        /// <summary>
        /// UsbPortUpstream is passed by value as its underlying integer.
        /// </summary>
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_set_usb_source", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_device_set_usb_source_0(UsbPortUpstream value);

        /// <summary>
        /// This getter and those below return the value itself rather than a status, so nothing at
        /// this layer tells a failure result apart from a real value.
        /// </summary>
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_class", CallingConvention = CallingConvention.Cdecl)]
        public static extern UsbClassE usb_device_get_class_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_mass_storage_get_filesystem_type", CallingConvention = CallingConvention.Cdecl)]
        public static extern FsTypeE usb_mass_storage_get_filesystem_type_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_mass_storage_get_disk_type", CallingConvention = CallingConvention.Cdecl)]
        public static extern DiskTypeE usb_mass_storage_get_disk_type_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_sub_class", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_device_get_sub_class_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_protocol", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_device_get_protocol_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_vendor_id", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_device_get_vendor_id_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_product_id", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_device_get_product_id_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_bus", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_device_get_bus_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_address", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_device_get_address_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_number", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_device_get_number_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_port", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_device_get_port_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_mass_storage_state", CallingConvention = CallingConvention.Cdecl)]
        public static extern UsbMassStorageStateE usb_mass_storage_state_0(IntPtr device);
        /// <summary>
        /// Returns a raw pointer whose layout is not described here; it reaches the caller
        /// untouched.
        /// </summary>
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_ports_all", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr usb_device_get_ports_all_0(IntPtr device);
        /// <summary>
        /// The string getters return a raw native char pointer that the marshaler neither copies
        /// nor frees. The caller converts it, for example with Marshal.PtrToStringAnsi, and decides
        /// whether to release it.
        /// </summary>
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_manufacturer", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr usb_device_get_manufacturer_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_product", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr usb_device_get_product_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_devname", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr usb_device_get_devname_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_devpath", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr usb_device_get_devpath_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_mountpath", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr usb_device_get_mountpath_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_serial", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr usb_device_get_serial_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_partlabel", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr usb_device_get_partlabel_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_model", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr usb_device_get_model_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_device_get_device_id", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr usb_device_get_device_id_0(IntPtr device);
        /// <summary>
        /// check, mount and unmount act on a device handle and report only a native status integer.
        /// </summary>
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_mass_storage_check_filesystem", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_mass_storage_check_filesystem_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_mass_storage_mount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_mass_storage_mount_0(IntPtr device);
        [DllImport(Libraries.UsbDevice, EntryPoint = "usb_mass_storage_unmount", CallingConvention = CallingConvention.Cdecl)]
        public static extern int usb_mass_storage_unmount_0(IntPtr device);
    }

    internal static partial class Feedback
    {
        /// <summary>
        /// No EntryPoint is given, so each Feedback method binds to the C function that has the
        /// method's own name. Renaming a method here would break its binding.
        /// </summary>
        [DllImport(Libraries.Feedback, CallingConvention = CallingConvention.Cdecl)]
        public static extern int feedback_initialize();
        [DllImport(Libraries.Feedback, CallingConvention = CallingConvention.Cdecl)]
        public static extern int feedback_deinitialize();
        [DllImport(Libraries.Feedback, CallingConvention = CallingConvention.Cdecl)]
        public static extern int feedback_play_type(FeedbackType type, FeedbackPattern pattern);
        [DllImport(Libraries.Feedback, CallingConvention = CallingConvention.Cdecl)]
        public static extern int feedback_play(FeedbackPattern pattern);
        [DllImport(Libraries.Feedback, CallingConvention = CallingConvention.Cdecl)]
        public static extern int feedback_stop();
        /// <summary>
        /// status is a native-sized integer passed by value with no conversion. Any address it
        /// carries must stay valid for the duration of the call.
        /// </summary>
        [DllImport(Libraries.Feedback, CallingConvention = CallingConvention.Cdecl)]
        public static extern int feedback_is_supported_pattern(FeedbackType type, FeedbackPattern pattern, nint status);
    }

    internal static partial class InternalStorage
    {
        /// <summary>
        /// Takes no arguments and returns only the native status.
        /// </summary>
        [DllImport(Libraries.InternalStorage, EntryPoint = "internal_storage_clean_up_unnecessary_files", CallingConvention = CallingConvention.Cdecl)]
        public static extern int internal_storage_clean_up_unnecessary_files_0();
    }

    internal static partial class Deviced
    {
        /// <summary>
        /// The delegate types below describe the native callback signatures. Any instance turned
        /// into a function pointer for a set_..._cb call must stay referenced until the matching
        /// unset call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void StateChangedCb(int prevState, int curState, int prevMode, int curMode, IntPtr userData);

        /// <summary>
        /// inActiveMode is read as a one-byte C bool; without U1 the default marshaling would read
        /// four bytes.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void BackGroundStandbyCb(int reason, int offType, [MarshalAs(UnmanagedType.U1)] bool inActiveMode, IntPtr userData);

        /// <summary>
        /// The out parameters are written by the native call and copied back, and the int result is
        /// returned unchecked.
        /// </summary>
        [DllImport(Libraries.Deviced, CallingConvention = CallingConvention.Cdecl)]
        public static extern int deviced_power_get_state(out int state);
        [DllImport(Libraries.Deviced, CallingConvention = CallingConvention.Cdecl)]
        public static extern int deviced_power_set_state(int state, int flag);
        [DllImport(Libraries.Deviced, CallingConvention = CallingConvention.Cdecl)]
        public static extern int deviced_power_get_wakeup_reason(out int reason);
        [DllImport(Libraries.Deviced, CallingConvention = CallingConvention.Cdecl)]
        public static extern int deviced_get_ambient_mode(out int mode);
        [DllImport(Libraries.Deviced, CallingConvention = CallingConvention.Cdecl)]
        public static extern int deviced_get_ambient_type(out int type);
        /// <summary>
        /// As with the USB callbacks, the unset calls take the same function pointer that was set.
        /// </summary>
        [DllImport(Libraries.Deviced, CallingConvention = CallingConvention.Cdecl)]
        public static extern int deviced_power_set_state_changed_cb(IntPtr callback, IntPtr userData);
        [DllImport(Libraries.Deviced, CallingConvention = CallingConvention.Cdecl)]
        public static extern int deviced_power_unset_state_changed_cb(IntPtr callback);
        [DllImport(Libraries.Deviced, CallingConvention = CallingConvention.Cdecl)]
        public static extern int deviced_power_set_background_standby_cb(IntPtr callback, IntPtr userData);
        [DllImport(Libraries.Deviced, CallingConvention = CallingConvention.Cdecl)]
        public static extern int deviced_power_unset_background_standby_cb(IntPtr callback);
    }
}
