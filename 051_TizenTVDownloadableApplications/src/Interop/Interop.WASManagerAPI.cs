/*
 * Declares the webappservice entry points for installing, uninstalling, updating, syncing and
 * auto-updating apps, along with the structs, enums and callback types they exchange. Most
 * requests return an int status at once and report later through a Cdecl callback plus a userData
 * pointer. The query calls instead write an enum or struct through an out parameter, or return a
 * raw pointer and a count for the caller to walk. The structs use sequential layout, so their
 * field order and types must stay exactly as the native side lays them out.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.Applications;

internal static partial class Interop
{
    /// <summary>
    /// Install, uninstall, update, sync and auto-update requests of the webappservice module.
    /// </summary>
    internal static class WASManagerAPI
    {
        /// <summary>No file gives the numbers: the id kinds of <see cref="was_app_id_s"/>.</summary>
        internal enum was_app_id_type_e
        {
            /// <summary>
            /// Without written values these are 0 and 1 in declaration order, and the native side
            /// must read the type field of was_app_id_s with the same numbers.
            /// </summary>
            WAS_APP_ID,
            WAS_APP_RUNTITLE,
        }

        /// <summary>
        /// Passed by value into the install, uninstall, update and monitor calls. type tells which
        /// kind of id the id string holds, and the string is marshalled as native text only for the
        /// length of the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct was_app_id_s
        {
            public string id;
            public was_app_id_type_e type;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct was_installing_app_s
        {
            public string app_id;
            public string app_title;
            /// <summary>
            /// An int flag, zero for false, as in the other native records.
            /// </summary>
            public int is_hidden_install;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct was_device_need_memory_s
        {
            public string device_path;
            /// <summary>
            /// need_memory is text, not a number, so any arithmetic on it needs parsing first.
            /// </summary>
            public string need_memory;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct was_app_package_size_info_s
        {
            /// <summary>
            /// long keeps each size 64-bit on both sides; WASGetAppPackageSizeInfo_0 fills all
            /// three through its out parameter.
            /// </summary>
            public long app_size;
            public long data_size;
            public long cache_size;
        }

        /// <summary>
        /// Twenty string fields in a fixed order, filled by WASGetDebugInfo_0; the marshaller turns
        /// each native text pointer into a managed string when the call returns.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct was_debug_info_s
        {
            public string apps_db_status;
            public string networks_status;
            public string hubsite_status;
            public string sync_status;
            public string server_type;
            public string duid;
            public string country;
            public string model_id;
            public string mac_addr;
            public string firmware_version;
            public string sef_version;
            public string wp_baseline;
            public string local_time;
            public string product_type;
            public string category_type;
            public string chip_info;
            public string lineup_model;
            public string local_set;
            public string wrt_db;
            public string webapp_launchfail;
        }

        /// <summary>Numbered as AppManager.NeedMemoryType.</summary>
        internal enum was_apps_operation_type_e : uint
        {
        }

        /// <summary>Numbered as AppManager.AutoUpdateStatus.</summary>
        internal enum was_auto_update_status_e
        {
        }

        /// <summary>Numbered as AppManager.AppSyncStatus.</summary>
        internal enum was_apps_sync_status_e
        {
        }

        /// <summary>Numbered as AppManager.AppStatus.</summary>
        internal enum was_apps_status_e : uint
        {
        }

        /// <summary>Numbered as AppManager.AppInstallStatusEnum.</summary>
        internal enum was_app_install_status_e : uint
        {
        }

        /// <summary>
        /// Unlike the other callback types, userData comes first here; appsinfo points to count
        /// entries, and result is an int passed alongside them.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void was_app_list_cb(IntPtr userData, int result, IntPtr appsinfo, uint count);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void was_app_id_notify_cb(string storeId, was_apps_status_e status, string eTag, IntPtr userData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void was_builtin_app_service_reset_cb(CallBackType type, int progress, IntPtr userData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void was_app_install_status_cb(string storeId, was_app_install_status_e status, IntPtr userData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void was_remove_app_user_data_cb(string storeId, int result, IntPtr userData);

        /// <summary>
        /// Takes two callbacks, one of the list type and one of the notify type, and both delegates
        /// must stay referenced for as long as native code may call them.
        /// </summary>
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASAppSync_0(was_app_list_cb listCallback, was_app_notify_cb resultCallback, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASInstallWebApp_0(was_app_id_s app, string pkgPath, string installPath, was_app_notify_cb callback, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASCancelInstallWebApp_0(was_app_id_s app, was_app_notify_cb callback, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASForceUninstallWebApp_0(was_app_id_s app, was_app_notify_cb callback, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASUninstallWebApp_0(was_app_id_s app, was_app_notify_cb callback, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASUpdateWebApp_0(was_app_id_s app, was_app_notify_cb callback, IntPtr userData);

        /// <summary>
        /// The string array is marshalled as an array of native text pointers, and count must equal
        /// storeIds.Length because native code sees only the pointers.
        /// </summary>
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASMultiUninstallWebApp_0(string[] storeIds, int count, was_app_notify_cb callback, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASCancelMultiUninstallWebApp_0(was_app_notify_cb callback, IntPtr userData);

        /// <summary>
        /// Stopped by WASUnmonitorWebAppInstallStatus_0 with the same app id; until then the
        /// callback delegate must stay referenced.
        /// </summary>
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASMonitorWebAppInstallStatus_0(was_app_id_s app, was_app_notify_cb callback, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASUnmonitorWebAppInstallStatus_0(was_app_id_s app);

        /// <summary>
        /// list and count come back together: list points to count entries the caller reads itself.
        /// </summary>
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetInstallingApps_0(out IntPtr list, out int count);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetDeviceNeedMemoryForOperation_0(was_apps_operation_type_e type, out IntPtr list, out int count);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetAppAutoUpdateStatus_0(out was_auto_update_status_e status);

        /// <summary>
        /// Same two-callback pattern as WASAppSync_0.
        /// </summary>
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASMonitorAppAutoUpdate_0(was_app_list_cb listCallback, was_app_notify_cb resultCallback, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASAppAutoUpdate_0();

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASSCTGuideMessageString_0(out IntPtr message);

        /// <summary>
        /// Returns both a message pointer and a separate int result.
        /// </summary>
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASSCTDiagnoseString_0(out IntPtr message, out int result);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetDebugInfo_0(out was_debug_info_s info);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASRequestappidByRuntitle_0(string runTitle, string eTag, was_app_id_notify_cb callback, IntPtr userData);

        /// <summary>
        /// Asks for the install status through a callback, while WASCheckAppInstallStatus_0 below
        /// writes it straight into an out parameter.
        /// </summary>
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASRequestAppInstallStatus_0(string storeId, was_app_install_status_cb callback, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASCheckAppInstallStatus_0(string storeId, out was_app_install_status_e status);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetAppPackageSizeInfo_0(string storeId, out was_app_package_size_info_s size);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASRequestRemoveAppUserData_0(string storeId, was_remove_app_user_data_cb callback, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASInstallApp_0(SafeAppControlHandle request, was_app_notify_cb callback, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASSkipUpdatePopup_0(string id);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetAppsSyncStatus_0(out was_apps_sync_status_e status);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASBuiltinAppServiceReset_0(was_builtin_app_service_reset_cb callback, IntPtr userData);

        /// <summary>
        /// Like WASInstallApp_0, the request is an app control handle kept alive by
        /// SafeAppControlHandle for the length of the call.
        /// </summary>
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASUninstallApp_0(SafeAppControlHandle request, was_app_notify_cb callback, IntPtr userData);
    }
}
