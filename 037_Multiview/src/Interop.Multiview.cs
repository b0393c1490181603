/*
 * Declares the P/Invoke entry points of the native multiview library that MultiviewAPI wraps. A
 * handle returned by multiview_api_create is passed as the first argument to every other function
 * until multiview_api_destroy releases it. Each query and setter returns an int status, which
 * MultiviewAPI compares with ReturnValue (0 means success), and delivers its results through out
 * parameters. The four callback functions take managed delegates, which the runtime marshals to
 * native function pointers.
 */
using System;
using System.Runtime.InteropServices;

using Tizen.TV.Multiview;
using Tizen.TV.Multiview.MultiviewAPIEnum;

internal static partial class Interop
{
    internal static partial class Libraries
    {
        /// <summary>
        /// This is an absolute path. The runtime loads the library on the first call to any entry
        /// here and throws DllNotFoundException if the file is missing.
        /// </summary>
        public const string MULTIVIEWAPI_SO = "/usr/lib/libcapi-multiview-tv.so";
    }

    internal static partial class MultiviewAPIs
    {

        /// <summary>
        /// Returns IntPtr.Zero on failure, which MultiviewAPI.Create logs. appId is marshaled as a
        /// native string.
        /// </summary>
        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_create")]
        internal static extern IntPtr multiview_api_create(string appId);

        /// <summary>
        /// MultiviewAPI.Destroy skips this call for IntPtr.Zero, so this function only receives
        /// non-zero handles.
        /// </summary>
        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_destroy")]
        internal static extern void multiview_api_destroy(IntPtr handle);

        /// <summary>
        /// Writes isSupportMultiview. MultiviewAPI logs that value only when the returned status is
        /// 0.
        /// </summary>
        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_is_fullscreen_app_support_multiview")]
        internal static extern int multiview_api_is_fullscreen_app_support_multiview(IntPtr handle, string fullscreenAppId, out bool isSupportMultiview);

        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_is_layout_control_mode")]
        internal static extern int multiview_api_is_layout_control_mode(IntPtr handle, string layoutId, out bool isLayoutControlMode);

        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_is_layout_pip_mode")]
        internal static extern int multiview_api_is_layout_pip_mode(IntPtr handle, string layoudId, out bool isLayoutPIPMode);

        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_is_mobile_fullview")]
        internal static extern int multiview_api_is_mobile_fullview(IntPtr handle, string layoutId, out bool isMobileFullview);

        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_is_mobile_fullview_in_pip_mode")]
        internal static extern int multiview_api_is_mobile_fullview_in_pip_mode(IntPtr handle, string layoutId, out bool isMobileFullviewInPIPLayout);

        /// <summary>
        /// MultiviewMode is marshaled as its underlying int: 0 for MVModeOn and 1 for MVModeOff.
        /// </summary>
        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_get_mode")]
        internal static extern int multiview_api_get_mode(IntPtr handle, out MultiviewMode mode);

        /// <summary>
        /// The native string pointer written here is converted into a managed string when the call
        /// returns.
        /// </summary>
        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_get_offappid")]
        internal static extern int multiview_api_get_offappid(IntPtr handle, out string appId);

        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_get_focused_appid")]
        internal static extern int multiview_api_get_focused_appid(IntPtr handle, out string appId);

        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_get_connected_mobile_type")]
        internal static extern int multiview_api_get_connected_mobile_type(IntPtr handle, out string type);

        /// <summary>
        /// Width and height are passed by value. GetConnectedMobileSize reads the pair back through
        /// two out ints.
        /// </summary>
        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_set_connected_mobile_size")]
        internal static extern int multiview_api_set_connected_mobile_size(IntPtr handle, string type, int width, int height);

        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_get_connected_mobile_size")]
        internal static extern int multiview_api_get_connected_mobile_size(IntPtr handle, out int width, out int height);

        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_get_entry_point")]
        internal static extern int multiview_api_get_entry_point(IntPtr handle, out bool isExecutableMultiview);

        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_get_current_layout_id")]
        internal static extern int multiview_api_get_current_layout_id(IntPtr handle, out string layoutId);

        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_get_next_layout_id")]
        internal static extern int multiview_api_get_next_layout_id(IntPtr handle, out string layoutId);



        /// <summary>
        /// The delegate is marshaled to a function pointer for this call. The native side can
        /// invoke it later only while the managed delegate stays reachable, which the caller must
        /// ensure. MultiviewAPI passes that same pointer again as userData.
        /// </summary>
        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_add_mode_changed_cb")]
        internal static extern int multiview_api_add_mode_changed_cb(IntPtr handle, MultiviewAPI.MultiviewModeChangedCallback callback, IntPtr userData);

        /// <summary>
        /// Unlike the add call, this one takes only the delegate and no userData.
        /// </summary>
        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_remove_mode_changed_cb")]
        internal static extern int multiview_api_remove_mode_changed_cb(IntPtr handle, MultiviewAPI.MultiviewModeChangedCallback callback);

        /// <summary>
        /// Follows the same pattern as the mode callback. The layout delegate receives a
        /// MultiviewLayoutChangeStatus and two layout ID strings, which are marshaled from native
        /// strings.
        /// </summary>
        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_add_layout_changed_cb")]
        internal static extern int multiview_api_add_layout_changed_cb(IntPtr handle, MultiviewAPI.MultiviewLayoutChangedCallback callback, IntPtr userData);

        [DllImport(Libraries.MULTIVIEWAPI_SO, EntryPoint = "multiview_api_remove_layout_changed_cb")]
        internal static extern int multiview_api_remove_layout_changed_cb(IntPtr handle, MultiviewAPI.MultiviewLayoutChangedCallback callback);
    }
}
