/*
 * Declares the resource-center calls for multiview zones: reading a zone's id and app id, building
 * app lists, assigning apps to zones, moving audio focus, switching the best-quality zone and
 * reporting layout state. It also declares the callback types the native side invokes. Zone and
 * list handles are raw pointers that the marshaler neither copies nor frees. The rc_app_list
 * functions form a create, add and free set around one handle. Registrations take function
 * pointers, so the delegates behind them must stay referenced until unregistered.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.TV.System.RscManCenter;

/// <summary>
/// The native resource center behind <see cref="Tizen.TV.System.RscManCenter.RscCenter"/>: zones, app zone info,
/// audio focus and the best-quality zone.
/// </summary>
internal static partial class Interop
{
    internal static partial class Libraries
    {
        /// <summary>
        /// Resolved through the library search path on the first call into RscCenter.
        /// </summary>
        public const string RscCenter = "libresource-center.so";
    }

    internal static partial class RscCenter
    {
        /// <summary>
        /// zone_id is written by the native call, and the int result is returned unchecked.
        /// </summary>
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_get_zone_id(IntPtr zone, out int zone_id);
        /// <summary>
        /// Returns a raw char pointer that is neither copied nor freed here.
        /// </summary>
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr rc_zone_get_app_id(IntPtr zone);
        /// <summary>
        /// Returns a raw list handle that this class does not track; rc_app_list_free is the only
        /// release declared for it.
        /// </summary>
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr rc_app_list_create_new();
        /// <summary>
        /// app_id is marshaled to a null-terminated copy that the runtime frees when the call
        /// returns.
        /// </summary>
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_app_list_add(IntPtr list, int zone_id, string app_id);
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern void rc_app_list_free(IntPtr list);
        /// <summary>
        /// rc_rsc_policy_e crosses as its underlying int, so a value cast from a plain number
        /// passes through even though the enum names no members.
        /// </summary>
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_set_resource_policy_internal(rc_rsc_policy_e policy);
        /// <summary>
        /// The list goes in as a raw handle; whether it may be freed right after this call is not
        /// settled here.
        /// </summary>
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_set_resource_policy_app_zone_info(rc_rsc_policy_e policy, IntPtr list);
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_set_audio_focus(int zone_id);
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_get_audio_focus(out int zone_id);
        /// <summary>
        /// The callback is a raw function pointer, so the caller keeps its delegate referenced and
        /// passes the same pointer to rc_unregister_audio_focus_changed_callback.
        /// </summary>
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_register_audio_focus_changed_callback(IntPtr callback, IntPtr user_data);
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_unregister_audio_focus_changed_callback(IntPtr callback);
        /// <summary>
        /// zones and zone are plain pointers. The caller supplies the memory and reads back
        /// whatever the native calls place there; rc_free_zone_list is the matching release.
        /// </summary>
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_get_multiview_zone_list(IntPtr zones);
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_get_next_zone(IntPtr zones, IntPtr zone);
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern void rc_free_zone_list(IntPtr zones);
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_set_app_zone_info(string app_id, int zone_id);
        /// <summary>
        /// Separate from rc_set_app_zone_info: only entries set here are affected by
        /// rc_clear_removable_app_zone_info, which takes no arguments.
        /// </summary>
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_set_removable_app_zone_info(string app_id, int zone_id);
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_clear_removable_app_zone_info();
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_remove_app_zone_info(string app_id, int zone_id);
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_set_pre_assigned_app_zone_info(string app_id, int zone_id);
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_set_pre_assigned_app_list(IntPtr list);
        /// <summary>
        /// Takes the current and next zone ids by value and returns only the native status.
        /// </summary>
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_switch_best_quality_zone(int cur_zone_id, int next_zone_id);
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_restore_best_quality_zone();
        /// <summary>
        /// RCLayoutState crosses as its underlying int, like the policy enum.
        /// </summary>
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_notify_layout_state(RCLayoutState state);
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_register_best_quality_zone_switched_callback(IntPtr callback, IntPtr user_data);
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_unregister_best_quality_zone_switched_callback(IntPtr callback);
        /// <summary>
        /// Unlike the other registrations, this one is keyed by app_id, so unregistering needs the
        /// same app id together with the same callback pointer.
        /// </summary>
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_register_max_video_resolution_changed_callback(string app_id, IntPtr callback, IntPtr user_data);
        [DllImport(Libraries.RscCenter, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rc_unregister_max_video_resolution_changed_callback(string app_id, IntPtr callback);
    }
}

namespace Tizen.TV.System.RscManCenter
{
    // No caller names a member of these enums and no file gives their native numbers (see the README).

    /// <summary>
    /// The resource policy of <see cref="RscCenter.SetResourcePolicy(rc_rsc_policy_e)"/>.
    /// </summary>
    public enum rc_rsc_policy_e
    {
    }

    /// <summary>
    /// The content layout state of <see cref="RscCenter.NotifyLayoutState"/>.
    /// </summary>
    public enum RCLayoutState
    {
    }

    /// <summary>
    /// The audio focus moved to <paramref name="zone_id"/>.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void RscAudioFocusChangedCb(int zone_id, IntPtr userData);

    /// <summary>
    /// The best-quality zone was switched; <paramref name="result"/> is negative on failure.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void RscBestQualityZoneSwitchedCb(int prev_zone_id, int cur_zone_id, int result, IntPtr userData);

    /// <summary>
    /// The maximum video resolution of an app changed.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void RscMaxResolutionChangedCb(string AppId, int Width, int Height, int Framerate);
}
