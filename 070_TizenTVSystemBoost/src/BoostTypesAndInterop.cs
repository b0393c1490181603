using System.Runtime.InteropServices;
using System.ComponentModel;
using Tizen.TV.System.Boost;

namespace Tizen.TV.System.Boost
{
    /// <summary>
    /// @enum BoostTypeFramework
    /// @brief
    /// Selecting boost for framework.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum BoostTypeFramework
    {
        /// <summary>
        /// Select boost for application framework
        // </summary>
        BOOST_APP_FW,
        /// <summary>
        /// Select boost for media framework
        // </summary>
        BOOST_MM_FW,
        /// <summary>
        /// Select boost for TV source framework
        // </summary>
        BOOST_TV_SRC,
        /// <summary>
        /// Select boost for voice framework
        // </summary>
        BOOST_VOICE,
        /// <summary>
        /// Select boost for IOT framework
        // </summary>
        BOOST_IOT,
        /// <summary>
        /// Select boost for API
        // </summary>
        BOOST_API,
        /// <summary>
        /// Select boost for critical service feature
        // </summary>
        BOOST_CSFS,
        /// <summary>
        /// Select boost for generic feature
        // </summary>
        BOOST_GENERIC,
        /// <summary>
        /// Select boost for key
        // </summary>
        BOOST_KEY,
        /// <summary>
        /// Select boost for service daemon
        // </summary>
        BOOST_SERVICE,
        /// <summary>
        /// Select boost for multiview
        // </summary>
        BOOST_MULTIVIEW
    };

    /// <summary>
    /// @enum BoostAppEvent
    /// @brief
    /// Selecting boost for app event.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum BoostAppEvent
    {
        /// <summary>
        /// Select boost for NONE event
        // </summary>
        BOOST_APP_EVENT_NONE,
        /// <summary>
        /// Select boost for application create event
        // </summary>
        BOOST_APP_EVENT_CREATE,
        /// <summary>
        /// Select boost for application create request event
        // </summary>
        BOOST_APP_EVENT_CREATE_REQUEST,
        /// <summary>
        /// Select boost for application create request preload event
        // </summary>
        BOOST_APP_EVENT_CREATE_REQUEST_PRELOAD,
        /// <summary>
        /// Select boost for application resume event
        // </summary>
        BOOST_APP_EVENT_RESUME,
        /// <summary>
        /// Select boost for application resume request event
        // </summary>
        BOOST_APP_EVENT_RESUME_REQUEST,
        /// <summary>
        /// Select boost for application pause event
        // </summary>
        BOOST_APP_EVENT_PAUSE,
        /// <summary>
        /// Select boost for application pause request event
        // </summary>
        BOOST_APP_EVENT_PAUSE_REQUEST,
        /// <summary>
        /// Select boost for application focused event
        // </summary>
        BOOST_APP_EVENT_FOCUSED,
        /// <summary>
        /// Select boost for application unfocused event
        // </summary>
        BOOST_APP_EVENT_UNFOCUSED,
        /// <summary>
        /// Select boost for application return event
        // </summary>
        BOOST_APP_EVENT_RETURN
    };

    /// <summary>
    /// @enum BoostWindowType
    /// @brief
    /// Selecting window type.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum BoostWindowType
    {
        /// <summary>
        /// Select boost for window type undefined
        // </summary>
        WINDOW_TYPE_UNDEFINED,
        /// <summary>
        /// Select boost for window type full
        // </summary>
        WINDOW_TYPE_FULL,
        /// <summary>
        /// Select boost for window type partial
        // </summary>
        WINDOW_TYPE_PARTIAL
    };

    /// <summary>
    /// @enum BoostSchedLevel
    /// @brief
    /// Selecting scheduling policy level.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum BoostSchedLevel
    {
        /// <summary>
        /// Select boost level for null
        // </summary>
        BOOST_API_SCHED_NULL,
        /// <summary>
        /// Select boost level for round robin
        // </summary>
        BOOST_API_SCHED_RR,
        /// <summary>
        /// Select boost level for FIFO
        // </summary>
        BOOST_API_SCHED_FIFO,
        /// <summary>
        /// Select boost level for other
        // </summary>
        BOOST_API_SCHED_OTHER,
        /// <summary>
        /// Select boost level for idle
        // </summary>
        BOOST_API_SCHED_IDLE
    };

    /// <summary>
    /// @enum BoostCgorup
    /// @brief
    /// Selecting cgroup.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum BoostCgorup
    {
        /// <summary>
        /// Select normal boost cgroup
        // </summary>
        BOOST_CGROUP_NORMAL,
        /// <summary>
        /// Select background boost cgroup
        // </summary>
        BOOST_CGROUP_BACKGROUND,
        /// <summary>
        /// Select running boost cgroup
        // </summary>
        BOOST_CGROUP_RUNNING,
        /// <summary>
        /// Select voice boost cgroup
        // </summary>
        BOOST_CGROUP_VOICE,
        /// <summary>
        /// Select IOT boost cgroup
        // </summary>
        BOOST_CGROUP_IOT,
        /// <summary>
        /// Select endpoint boost cgroup
        // </summary>
        BOOST_CGROUP_END
    };

    /// <summary>
    /// @enum BoostCsfsEvent
    /// @brief
    /// Selecting event for critical service feautre.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum BoostCsfsEvent
    {
        /// <summary>
        /// Select csfs event none
        // </summary>
        BOOST_CSFS_EVENT_NONE,
        /// <summary>
        /// Select user request start event
        // </summary>
        BOOST_CSFS_EVENT_USER_REQUEST_START,
        /// <summary>
        /// Select key event
        // </summary>
        BOOST_CSFS_EVENT_KEY,
        /// <summary>
        /// Select max event
        // </summary>
        BOOST_CSFS_EVENT_MAX,
        /// <summary>
        /// Select user request stop event
        // </summary>
        BOOST_CSFS_EVENT_USER_REQUEST_STOP,
        BOOST_CSFS_EVENT_BOOT,
    };

    /// <summary>
    /// @enum BoostGenericEvent
    /// @brief
    /// Selecting event for generic feautre.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum BoostGenericEvent
    {
        /// <summary>
        /// Select generic event none
        // </summary>
        BOOST_GENERIC_EVENT_NONE,
        /// <summary>
        /// Select generic event start
        // </summary>
        BOOST_GENERIC_EVENT_START,
        /// <summary>
        /// Select generic event stop
        // </summary>
        BOOST_GENERIC_EVENT_STOP,
        /// <summary>
        /// Select generic event user request start
        // </summary>
        BOOST_GENERIC_EVENT_USER_REQUEST_START,
        /// <summary>
        /// Select generic event maximum
        // </summary>
        BOOST_GENERIC_EVENT_MAX
    };

    /// <summary>
    /// @enum BoostKeyEvent
    /// @brief
    /// Selecting event for key requester.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum BoostKeyEvent
    {
        /// <summary>
        /// Select key event none
        // </summary>
        BOOST_KEY_EVENT_NONE,
        /// <summary>
        /// Select key event by app framework
        // </summary>
        BOOST_KEY_EVENT_BY_APPFW,
        /// <summary>
        /// Select maximum key event
        // </summary>
        BOOST_KEY_EVENT_MAX
    };

    /// <summary>
    /// @enum BoostMultiviewEvent
    /// @brief
    /// Selecting event for multiview.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum BoostMultiviewEvent
    {
        /// <summary>
        /// Select multiview event none
        // </summary>
        BOOST_MULTIVIEW_EVENT_NONE,
        /// <summary>
        /// Select multiview request start event
        // </summary>
        BOOST_MULTIVIEW_REQUEST_START,
        /// <summary>
        /// Select maximum multiview event
        // </summary>
        BOOST_MULTIVIEW_EVENT_MAX
    };
} /* Tizen.TV.System.Boost */

/// <summary>
/// Interop is declared outside the namespace, and Boost reaches it as global::Interop so the name
/// cannot resolve to anything nested in Tizen.TV.System.Boost.
/// </summary>
internal static class Interop
{
    /// <summary>
    /// This holds the native library path used by every DllImport below.
    /// </summary>
    internal static class Libraries
    {
        /// <summary>
        /// DllImport loads exactly this absolute path, version suffix included. If the device ships
        /// another file name, the first request fails with DllNotFoundException instead of failing
        /// at startup.
        /// </summary>
        public const string BoostLib = "/usr/lib/libcapi-boost-tv.so.0.0.1";
    }

    /// <summary>
    /// Each binding returns the native int unchanged, and the wrappers in Boost treat only negative
    /// values as failure. SetLastError is not set, so Marshal.GetLastWin32Error does not reflect a
    /// failed call.
    /// </summary>
    internal static class Boost
    {
        /// <summary>
        /// The same boost_request_by_pid symbol is bound four times here. Only the out struct type
        /// differs, and nothing else in the argument list tells the native side which layout it
        /// receives.
        /// </summary>
        [DllImport(Libraries.BoostLib, EntryPoint = "boost_request_by_pid")]
        public static extern int BoostRequestByPid(int pid, out BoostAppInfo appInfo);

        /// <summary>
        /// The marshaller passes the address of a BoostGenericInfo, so its field layout has to
        /// match what the native function writes or the fields read back will not line up.
        /// </summary>
        [DllImport(Libraries.BoostLib, EntryPoint = "boost_request_by_pid")]
        public static extern int BoostRequestByPid(int pid, out BoostGenericInfo genericInfo);

        /// <summary>
        /// This is the same entry point with BoostCsfsInfo; the appid variant below carries the
        /// same struct through boost_request_by_appid.
        /// </summary>
        [DllImport(Libraries.BoostLib, EntryPoint = "boost_request_by_pid")]
        public static extern int BoostRequestByPid(int pid, out BoostCsfsInfo csfsInfo);

        /// <summary>
        /// appid is marshalled as a null-terminated string for the duration of the call only, and a
        /// null reference arrives as a null pointer.
        /// </summary>
        [DllImport(Libraries.BoostLib, EntryPoint = "boost_request_by_appid")]
        public static extern int BoostRequestByAppId(string appid, int pid, out BoostCsfsInfo csfsInfo);

        /// <summary>
        /// This requests multiview by pid; the appid form below uses the same struct.
        /// </summary>
        [DllImport(Libraries.BoostLib, EntryPoint = "boost_request_by_pid")]
        public static extern int BoostRequestByPid(int pid, out BoostMultiviewInfo multiviewInfo);

        /// <summary>
        /// Three appid bindings share boost_request_by_appid and are told apart only by the out
        /// type.
        /// </summary>
        [DllImport(Libraries.BoostLib, EntryPoint = "boost_request_by_appid")]
        public static extern int BoostRequestByAppId(string appid, int pid, out BoostMultiviewInfo multiviewInfo);

        /// <summary>
        /// Key info is requested only by appid; there is no pid-only key binding.
        /// </summary>
        [DllImport(Libraries.BoostLib, EntryPoint = "boost_request_by_appid")]
        public static extern int BoostRequestByAppId(string appid, int pid, out BoostKeyInfo keyInfo);

        /// <summary>
        /// tid goes to its own entry point, and only the generic struct is bound for threads.
        /// </summary>
        [DllImport(Libraries.BoostLib, EntryPoint = "boost_request_by_tid")]
        public static extern int BoostRequestByTid(int tid, out BoostGenericInfo genericInfo);
    }
} /* interop */
