/*
 * Declares the P/Invoke entry points of the webappservice library for reading and changing the app
 * database and for launching and stopping apps. Every function returns an int status and hands
 * data back through out parameters. Fixed-size values such as enums and structs are written
 * straight into managed memory, while strings and lists mostly come back as raw pointers that the
 * caller converts. Change notifications use a register/unregister pair per event, with the
 * callbacks marshalled as Cdecl function pointers.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.Applications;

internal static partial class Interop
{
    /// <summary>
    /// The app database of the webappservice module.
    /// </summary>
    internal static class WASDBAPI
    {
        /// <summary>
        /// Sequential layout keeps the three ints in this order so the struct matches the native
        /// filter. It is passed by value to WASGetAppList, so adding, removing or reordering fields
        /// changes what the native side reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct was_app_filter_s
        {
            public int app_featured;
            public int is_premium_game;
            public int app_type;
        }

        /// <summary>Numbered as WASDBSyncState.</summary>
        internal enum was_tv_sync_status_e
        {
        }

        /// <summary>Numbered as APPViewMode.</summary>
        internal enum was_app_viewmode_e
        {
        }

        /// <summary>Numbered as AppDB.FactoryResetType.</summary>
        internal enum was_factory_reset_type_e : uint
        {
        }

        /// <summary>Numbered as AppDB.AppsyncStartStatus.</summary>
        internal enum was_appsync_start_status_e : uint
        {
        }

        /// <summary>Numbered as AppDB.SmarthubResetStatus.</summary>
        internal enum was_smarthub_reset_status_e : uint
        {
        }

        /// <summary>Numbered as AppDB.BootStatus.</summary>
        internal enum was_boot_status_e : uint
        {
        }

        /// <summary>
        /// Native code gets only a function pointer for a delegate, so the caller must keep the
        /// delegate instance referenced from registration until the matching WASUnRegister call, or
        /// the garbage collector may collect it while native code can still invoke it. The status
        /// arrives as the enum, so its numbering must match the native values.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void was_factory_reset_type_changed_cb(was_factory_reset_type_e type, IntPtr userData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void was_appsync_start_changed_cb(was_appsync_start_status_e status, IntPtr userData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void was_smarthub_reset_status_changed_cb(was_smarthub_reset_status_e status, IntPtr userData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void was_installed_appid_changed_cb(string appId, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetTVSyncStatus(out was_tv_sync_status_e status);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetAppRating(string storeId, out int rating);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASSetAppRating(string storeId, int rating);

        /// <summary>
        /// The store id comes back as a raw pointer, not a string, so the caller converts it with
        /// Marshal itself.
        /// </summary>
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetEmanualID(out IntPtr storeId);

        /// <summary>
        /// list points to count entries that the caller reads itself; the filter struct is copied
        /// by value into the call.
        /// </summary>
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetAppList(was_app_filter_s filter, was_app_viewmode_e viewMode, int launchOption1, int launchOption2, out IntPtr list, out int count);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetAllAppList(out IntPtr list, out int count);

        /// <summary>
        /// Fills the AppInfoData struct in place; the DownloadableApp constructor then copies it
        /// field by field into managed properties.
        /// </summary>
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetAppInfo(string id, out AppInfoData data);

        /// <summary>
        /// Unlike the out IntPtr calls, here the marshaller builds the managed string itself from
        /// the returned native text.
        /// </summary>
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetAppidByRuntitle(string runTitle, out string storeId);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASSetAppLock(string storeId, int isLock);

        /// <summary>
        /// count is the number of entries asked for and realCount is the number actually returned,
        /// which the caller uses as the length of list.
        /// </summary>
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetRecentlyUsedAppList(int count, out IntPtr list, out int realCount);

        /// <summary>
        /// These checks give their answer as the return value itself rather than through an out
        /// parameter, so there is no separate status code.
        /// </summary>
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASIsISPApp(string storeId);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASIsHybridApp(string storeId);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASCheckingIsInstalling(string storeId);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASCheckUpdatePopup(string id);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetFactoryResetType(out was_factory_reset_type_e type);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetAppsyncStartStatus(out was_appsync_start_status_e status);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetSmarthubResetStatus(out was_smarthub_reset_status_e status);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetWasBootStatus(out was_boot_status_e status);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetInstalledAppId(out IntPtr appId);

        /// <summary>
        /// Each register call pairs with the WASUnRegister call of the same event below, which
        /// takes the same delegate type; userData matches the last parameter of the callback type.
        /// </summary>
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASRegisterFactoryResetTypeChangedCB(was_factory_reset_type_changed_cb callback, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASRegisterAppsyncStartChangedCB(was_appsync_start_changed_cb callback, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASRegisterSmarthubResetStatusChangedCB(was_smarthub_reset_status_changed_cb callback, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASRegisterInstalledAppIdChangedCB(was_installed_appid_changed_cb callback, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASUnRegisterFactoryResetTypeChangedCB(was_factory_reset_type_changed_cb callback);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASUnRegisterAppsyncStartChangedCB(was_appsync_start_changed_cb callback);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASUnRegisterSmarthubResetStatusChangedCB(was_smarthub_reset_status_changed_cb callback);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASUnRegisterInstalledAppIdChangedCB(was_installed_appid_changed_cb callback);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetAppInfoJson(string id, out IntPtr json);

        /// <summary>
        /// SafeAppControlHandle keeps the app control handle from being released while the native
        /// call runs.
        /// </summary>
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetAppListJson(SafeAppControlHandle request, out IntPtr json);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASSetAppChange();
    }

    /// <summary>
    /// Launching and terminating the installed apps.
    /// </summary>
    internal static class WASLauncherAPI
    {
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASLaunchAppExten(SafeAppControlHandle request, was_app_notify_cb callback, IntPtr userData);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASTerminateApp(string id);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASTerminateAppWithPreload(string id);

        [DllImport(Libraries.WebAppService)]
        internal static extern int WASTerminateAppByRuntitle(string runTitle);

        /// <summary>
        /// The status is written straight into the public AppLaunch.AppRunningStatus enum, so that
        /// enum's numbering must match the native one.
        /// </summary>
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetAppStatus(string id, out Tizen.TV.DownloadableApplications.AppLaunch.AppRunningStatus status);

        /// <summary>
        /// Like WASGetInstalledAppId, this returns the app id as a raw pointer for the caller to
        /// convert.
        /// </summary>
        [DllImport(Libraries.WebAppService)]
        internal static extern int WASGetCurrentShowingApp(out IntPtr appId);
    }
}
