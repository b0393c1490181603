/*
 * Declares the resource-manager calls that read conflict details, query and subscribe to resource
 * state, walk resource lists and read per-resource capabilities. It also declares the enums,
 * delegate and event-args types callers use, plus a tagged logging helper. A resource list comes
 * back through an out handle, is walked with getters that return element handles, and is released
 * with rm_free_resource_list. State subscription takes a managed delegate directly, while conflict
 * subscription takes a raw function pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Tizen.TV.System.RscMgr;

/// <summary>
/// The native resource manager behind <see cref="RscManager"/>: resource states, lists and conflicts.
/// </summary>
internal static partial class Interop
{
    internal static partial class Libraries
    {
        /// <summary>
        /// Resolved through the library search path on the first call into RscManager.
        /// </summary>
        public const string RscManager = "libresource-manager.so";
    }

    internal static partial class RscManager
    {
        /// <summary>
        /// Each conflict getter reads one field from the conflict handle and returns the value
        /// directly, with no separate status.
        /// </summary>
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rm_conflict_get_category_id(IntPtr rsc);
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rm_conflict_get_device_id(IntPtr rsc);
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rm_conflict_get_consumer_id(IntPtr rsc);
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rm_conflict_get_multiview_zone_id_consumer(IntPtr rsc);
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rm_conflict_get_multiview_zone_id_requester(IntPtr rsc);
        /// <summary>
        /// Returns a raw char pointer that the marshaler neither copies nor frees.
        /// </summary>
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr rm_conflict_get_app_id(IntPtr rsc);
        /// <summary>
        /// state is written by the native call and comes back as the enum's underlying integer.
        /// </summary>
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rm_get_resource_state(int rsc_id, out RmResourceState state);
        /// <summary>
        /// Because the callback is a delegate parameter, the marshaler builds a native thunk tied
        /// to this delegate instance. The caller must keep that instance referenced and pass the
        /// same one to rm_unsubscribe_resource_state_change.
        /// </summary>
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rm_subscribe_resource_state_change(RmRscCategory category, Tizen.TV.System.RscMgr.RscManager.StateChangeCb callback, IntPtr userData);
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rm_unsubscribe_resource_state_change(RmRscCategory category, Tizen.TV.System.RscMgr.RscManager.StateChangeCb callback);
        /// <summary>
        /// The state getters read from a raw state handle and return plain ints, not the
        /// RmRscCategory or RmResourceState enums.
        /// </summary>
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rm_rsc_state_get_category(IntPtr state);
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rm_rsc_state_get_device_id(IntPtr state);
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rm_rsc_state_get_state(IntPtr state);
        /// <summary>
        /// The list handle is written through out and stays in native memory until
        /// rm_free_resource_list is called with it.
        /// </summary>
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rm_get_resource_list(RmRscCategory category, out IntPtr list);
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern void rm_free_resource_list(IntPtr list);
        /// <summary>
        /// first and next return element handles as raw pointers, and nothing here frees them
        /// individually.
        /// </summary>
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr rm_resource_list_get_next(IntPtr list);
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr rm_resource_list_get_first(IntPtr list);
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rm_resource_get_id(IntPtr resource);
        /// <summary>
        /// Enum results arrive as their underlying integer, so values without a named member still
        /// come through.
        /// </summary>
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern RmResolution rm_resource_get_max_resolution(IntPtr resource);
        /// <summary>
        /// The return attribute reads a one-byte C bool; without it the result would be read as a
        /// four-byte integer.
        /// </summary>
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool rm_resource_support_overlay(IntPtr resource);
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern RmSamplingFormat rm_resource_get_max_sampling_format(IntPtr resource);
        /// <summary>
        /// Takes a raw function pointer, so the ConflictEventCb delegate behind it must stay
        /// referenced until rm_unsubscribe_resource_conflict_event is called with the same pointer.
        /// </summary>
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rm_subscribe_resource_conflict_event(IntPtr callback, IntPtr userData);
        [DllImport(Libraries.RscManager, CallingConvention = CallingConvention.Cdecl)]
        public static extern int rm_unsubscribe_resource_conflict_event(IntPtr callback);
    }
}

namespace Tizen.TV.System.RscMgr
{
    // No caller names a member of these enums and no file gives their native numbers (see the README).

    /// <summary>The resource category.</summary>
    public enum RmRscCategory
    {
    }

    /// <summary>The device id of a resource.</summary>
    public enum RmDevice
    {
    }

    /// <summary>The state of a resource.</summary>
    public enum RmResourceState
    {
    }

    /// <summary>The maximum picture resolution of a resource.</summary>
    public enum RmResolution
    {
    }

    /// <summary>The maximum sampling format of a resource.</summary>
    public enum RmSamplingFormat
    {
    }

    /// <summary>
    /// A resource conflict: the conflict handle, read with the RscManager.ConflictGet* methods.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void ConflictEventCb(IntPtr rm_conflict_resource_h, IntPtr userData);

    /// <summary>
    /// The data of the <see cref="RscManager.ConflictCb"/> event.
    /// </summary>
    public class RscManConflictEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the raw conflict handle as passed to the callback, and nothing here copies the
        /// native data behind it. The internal setters mean only this assembly fills the value.
        /// </summary>
        public IntPtr rm_conflict_resource_h { get; internal set; }
        /// <summary>
        /// The user data pointer passed to the callback, kept unchanged.
        /// </summary>
        public IntPtr UserData { get; internal set; }
    }

    /// <summary>
    /// A logger with a fixed tag for this namespace's code.
    /// </summary>
    static internal class Logger
    {
        /// <summary>
        /// Every message from this helper carries this tag.
        /// </summary>
        const string LogTag = "RSC_MANAGER_API_CS";

        /// <summary>
        /// When these arguments are omitted, the compiler fills file, member and line with the call
        /// site's values, so callers pass only the message.
        /// </summary>
        public static void Info(string log, [CallerFilePath] string file = null, [CallerMemberName] string member = null, [CallerLineNumber] int line = 0)
        {
            InternalLog.Info(LogTag, log, file, member, line);
        }
    }
}
