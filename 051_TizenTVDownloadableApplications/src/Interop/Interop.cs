using System;
using System.Runtime.InteropServices;

/// <summary>
/// The native webappservice module and the C library calls behind <see cref="Tizen.TV.DownloadableApplications.AppManager"/>,
/// <see cref="Tizen.TV.DownloadableApplications.AppDB"/> and <see cref="Tizen.TV.DownloadableApplications.AppLaunch"/>.
/// No file gives the module's library name, its structures' layouts, nor the numbers of the enums below that the
/// managed enums do not mirror; the layouts follow the fields in the order the callers read them.
/// </summary>
internal static partial class Interop
{
    internal static class Libraries
    {
        public const string WebAppService = "libwebappservice.so";
        public const string Libc = "libc.so.6";
    }

    internal static class Libc
    {
        [DllImport(Libraries.Libc, EntryPoint = "free")]
        internal static extern void Free(IntPtr ptr);
    }

    /// <summary>
    /// Native event types. The values that AppManager.CallBackEventType mirrors (Bridge casts one to the other) carry
    /// its numbers; no file gives the others, which follow on in order.
    /// </summary>
    internal enum CallBackType : uint
    {
        WAS_EVENT_INSTALL_START = 100,
        WAS_EVENT_DOWNLOAD_PROGRESS = 101,
        WAS_EVENT_DOWNLOAD_SUCCESS = 102,
        WAS_EVENT_DOWNLOAD_FAILED = 103,
        WAS_EVENT_DOWNLOAD_CANCELED = 104,
        WAS_EVENT_INSTALL_PROGRESS = 109,
        WAS_EVENT_INSTALL_SUCCESS = 110,
        WAS_EVENT_INSTALL_FALIED = 111,
        WAS_EVENT_UNINSTALL_START = 120,
        WAS_EVENT_UNINSTALL_PROGRESS = 121,
        WAS_EVENT_UNINSTALL_SUCCESS = 122,
        WAS_EVENT_UNINSTALL_FAILED = 123,
        WAS_EVENT_DOWNLOAD_CANCELED_SUCCESS = 130,
        WAS_EVENT_DOWNLOAD_CANCELED_FAILED = 131,
        WAS_EVENT_MULTI_UNINSTALL_START = 140,
        WAS_EVENT_MULTI_UNINSTALL_PROGRESS = 141,
        WAS_EVENT_MULTI_UNINSTALL_CANCELED = 142,
        WAS_EVENT_MULTI_UNINSTALL_COMPLETE = 143,
        WAS_EVENT_CANCEL_MULTI_UNINSTALL_COMPLETE = 144,
        WAS_EVENT_BUILTIN_APP_SERVICE_RESET_START = 500,
        WAS_EVENT_BUILTIN_APP_SERVICE_RESET_PROGRESS = 501,
        WAS_EVENT_BUILTIN_APP_SERVICE_RESET_END = 502,
        WAS_EVENT_LAUNCH_START,
        WAS_EVENT_LAUNCHED,
        WAS_EVENT_SHOWED,
        WAS_EVENT_LAUNCH_FAILED,
        WAS_EVENT_RESUME,
        WAS_EVENT_RESUME_FAILED,
        WAS_EVENT_TERMINATE,
        WAS_EVENT_TERMINATE_FAILED,
        WAS_EVENT_APP_SYNC_COMPLETED,
        WAS_EVENT_APP_SYNC_FAILED,
        WAS_EVENT_APP_SYNC_INSTALL_COMPLETED,
        WAS_EVENT_APP_SYNC_UNINSTALL_COMPLETED,
        WAS_EVENT_APP_AUTO_UPDATE_COMPLETE,
        WAS_EVENT_INSTALL_PLUGIN,
        WAS_EVENT_INSTALL_PLUGIN_SUCCESS,
        WAS_EVENT_INSTALL_PLUGIN_FAILED,
        WAS_EVENT_DOWNLOAD_PLUGIN_FAILED,
        WAS_EVENT_RM_RESTORE_SUCCESS,
        WAS_EVENT_RM_RESTORE_FAILED,
    }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void was_app_notify_cb(string appId, CallBackType type, int progress, int result, IntPtr userData);

    /// <summary>
    /// One installed app of the app database, as <see cref="Tizen.TV.DownloadableApplications.DownloadableApp"/> reads it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct AppInfoData
    {
        public string store_id;
        public string app_id;
        public string title;
        public string version;
        public int is_locked;
        public string installed_path;
        public string icon_path;
        public string apps_panel_icon_path;
        public string install_date;
        public string package_name;
        public string widget_category;
        public string runtitle;
        public string type;
        public string icon_color_pick;
        public string title_font_color_pick;
        public string firstscreen_icon_path;
        public int gamepad;
        public string firstscreen_icon_dir;
        public int size;
        public int use_count;
        public int app_index;
        public int featured;
        public int app_type;
        public int install_state;
        public int is_hidden;
        public int is_support_voice;
        public int is_support_gesture;
        public int is_network;
        public int is_removable;
        public int is_display;
        public int is_multi_screen;
        public int rating;
        public int is_premium_game;
        public int is_need_login;
        public int is_need_update;
        public int installed_source_type;
        public int is_updated;
        public int is_ticker;
        public int is_multi_screen2;
        public int is_multi_tasking;
        public int is_usb_app;
        public int is_age_auth;
        public int age_limit;
        public int is_need_uninstall;
        public int ambient_screen_support;
        public int is_icon_multilang_support;
        public string ambient_icon_path;
        public int launch_type;
        public int hbbtv;
        public string native_id;
        public int waiting_screen_type;
        public string launch_user_data;
        public int is_transparent_support;
        public int is_partial_overlay_support;
        public int is_websdi_support;
        public int is_disk_cache;
        public int is_force_launch_support;
        public string content_id;
    }

    /// <summary>
    /// One app of a sync or auto-update list, as <see cref="Tizen.TV.DownloadableApplications.MgrAppInfo"/> reads it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct AppSyncListData
    {
        public string store_id;
        public int state;
        public string title;
        public string app_icon;
        public string app_panel_icon;
        public string first_screen_icon;
        public string version;
        public string update_date;
        public int size;
        public int featured;
        public string icon_color_pick;
        public string font_color_pick;
        public int is_display;
        public string first_screen_icon_dir;
        public int is_hidden_install;
    }
}
