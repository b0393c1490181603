/*
 * Declares the native entry points of the PVR service library for managed callers. They fall into
 * groups: service init and destroy, device and performance-test queries, handle acquisition and
 * release, playback control, recording control, state queries by service id, and, in the nested
 * Internal class, callback registration. Every call returns an int status, and outputs come back
 * through ref parameters or caller-allocated arrays. Arrays go with a maximum count and a ref
 * count that the library fills. Strings use the default DllImport marshalling, so managed code
 * must match the native signatures exactly.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Tizen.TV.Broadcast.Pvr.Types;

namespace Tizen.TV.Broadcast.Pvr
{
    /// <summary>
    /// P/Invoke surface of the PVR service library. Results are 0 on success. A flag comes back as a 4-byte
    /// value (uint, or bool marshalled as one).
    /// </summary>
    internal static class PvrServiceCTypeAPI
    {
        /// <summary>
        /// No file of the project names the library; this is the build's name.
        /// </summary>
        internal const string Library = "libpvr-service-api.so";

        /// <summary>
        /// Both service calls take no arguments and report only their status.
        /// </summary>
        [DllImport(Library)] internal static extern int svc_pvr_service_init();
        [DllImport(Library)] internal static extern int svc_pvr_service_destroy();

        [DllImport(Library)] internal static extern int svc_pvr_is_need_performance_test(ref uint result);
        [DllImport(Library)] internal static extern int svc_pvr_start_performance_test(int devHandle);
        /// <summary>
        /// The PsResult struct is filled in place; devHandle is one of the handles reported by
        /// svc_pvr_get_device_list or svc_pvr_get_default_rec_device.
        /// </summary>
        [DllImport(Library)] internal static extern int svc_pvr_get_performance_test_result(int devHandle, ref PsResult result);
        [DllImport(Library)] internal static extern int svc_pvr_set_default_rec_device(int devHandle);
        [DllImport(Library)] internal static extern int svc_pvr_get_default_rec_device(ref int devHandle);
        /// <summary>
        /// The caller allocates deviceHandleList, and [Out] copies the native writes back into it.
        /// Pass the array length as maxCount; numOfItem then gives how many leading entries hold
        /// handles. For example, with an array of 8 and maxCount 8, a reported numOfItem of 3 means
        /// that only entries 0 to 2 are valid.
        /// </summary>
        [DllImport(Library)] internal static extern int svc_pvr_get_device_list([Out] int[] deviceHandleList, int maxCount, ref int numOfItem);
        /// <summary>
        /// PsDeviceInfo is filled in place for the device handle that is passed.
        /// </summary>
        [DllImport(Library)] internal static extern int svc_pvr_get_device_info(int devHandle, ref PsDeviceInfo devInfo);
        [DllImport(Library)] internal static extern int svc_pvr_is_available(ref uint result);

        /// <summary>
        /// Each of the three get calls fills an int handle; svc_pvr_release_handle takes that same
        /// int back.
        /// </summary>
        [DllImport(Library)] internal static extern int svc_pvr_get_handle(ref int handle);
        /// <summary>
        /// Uses the same array pattern as the device list: caller-allocated handleList, maxCount as
        /// the bound, and count as the number filled.
        /// </summary>
        [DllImport(Library)] internal static extern int svc_pvr_get_handle_for_record([Out] int[] handleList, int maxCount, ref int count);
        [DllImport(Library)] internal static extern int svc_pvr_get_handle_for_playback(ref int handle);
        [DllImport(Library)] internal static extern int svc_pvr_release_handle(int handle);

        [DllImport(Library)] internal static extern int svc_pvr_play_pause(int handle);
        [DllImport(Library)] internal static extern int svc_pvr_step_frame(int handle);
        [DllImport(Library)] internal static extern int svc_pvr_play_resume(int handle);
        /// <summary>
        /// Forward and rewind speeds are chosen through the Types enums, which are marshalled as
        /// their underlying integer value.
        /// </summary>
        [DllImport(Library)] internal static extern int svc_pvr_play_forward(int handle, PsPlayForwardType forwardType);
        [DllImport(Library)] internal static extern int svc_pvr_play_rewind(int handle, PsPlayRewindType rewindType);
        /// <summary>
        /// Takes a skip kind plus two plain integers, a position and a rate, next to the handle.
        /// </summary>
        [DllImport(Library)] internal static extern int svc_pvr_play_skip(int handle, PsPlaySkipType skipType, int skipPos, int rate);
        /// <summary>
        /// The uri is passed as a string argument, together with an integer start position.
        /// </summary>
        [DllImport(Library)] internal static extern int svc_pvr_play_start(int handle, string uri, int startPos);
        [DllImport(Library)] internal static extern int svc_pvr_play_stop(int handle);

        /// <summary>
        /// Service ids are 64-bit unsigned values here and in most calls below.
        /// </summary>
        [DllImport(Library)] internal static extern int svc_pvr_record_start(int handle, ulong serviceId, PsRecordType recordType);
        [DllImport(Library)] internal static extern int svc_pvr_record_stop(int handle);
        [DllImport(Library)] internal static extern int svc_pvr_switch_to_record(int handle, PsSwitchType switchType);
        [DllImport(Library)] internal static extern int svc_pvr_stop_pvr(int handle);

        /// <summary>
        /// One call returns a status plus three outputs: a PsResult and two 64-bit values for time
        /// and duration.
        /// </summary>
        [DllImport(Library)] internal static extern int svc_pvr_get_progress(int handle, ref PsResult result, ref long time, ref long duration);
        [DllImport(Library)] internal static extern int svc_pvr_set_recording_duration(int handle, int duration);
        [DllImport(Library)] internal static extern int svc_pvr_get_recording_duration(int handle, ref int duration);
        [DllImport(Library)] internal static extern int svc_pvr_is_ch_change_available_on_recording(ulong serviceId, ref uint result);
        /// <summary>
        /// No size goes with the StringBuilder, so its capacity must be set large enough before the
        /// call; the marshaller passes a buffer of that capacity and copies the text back.
        /// </summary>
        [DllImport(Library)] internal static extern int svc_pvr_get_recording_uri(int handle, StringBuilder uri);
        /// <summary>
        /// Checks ahead of time for one service and record type, and reports the outcome in a
        /// PsResult.
        /// </summary>
        [DllImport(Library)] internal static extern int svc_pvr_precheck_recording_available(ulong serviceId, PsRecordType recordType, ref PsResult result);
        [DllImport(Library)] internal static extern int svc_pvr_is_timeshifting(ulong serviceId, ref uint result);
        [DllImport(Library)] internal static extern int svc_pvr_is_recording(ulong serviceId, ref uint result);
        [DllImport(Library)] internal static extern int svc_pvr_is_timer_recording(ulong serviceId, ref uint result);
        [DllImport(Library)] internal static extern int svc_pvr_is_recording_now(ref uint result);
        [DllImport(Library)] internal static extern int svc_pvr_is_playing_multimedia(ref uint result);
        [DllImport(Library)] internal static extern int svc_pvr_get_max_recordable_time(ref int time);
        [DllImport(Library)] internal static extern int svc_pvr_is_timeshifting_now(ref uint result);
        [DllImport(Library)] internal static extern int svc_pvr_is_source_change_available_on_recording(int sourceType, ref uint result);
        /// <summary>
        /// Same array pattern as above, with ulong service ids.
        /// </summary>
        [DllImport(Library)] internal static extern int svc_pvr_get_recording_service_id_list([Out] ulong[] serviceIdList, int maxCount, ref int count);
        /// <summary>
        /// The reminder is a 64-bit unsigned value, and calledApp is passed as a string.
        /// </summary>
        [DllImport(Library)] internal static extern int svc_pvr_start_recording_ex(ulong serviceId, PsShowE show, string calledApp, ulong reminder);
        /// <summary>
        /// Unlike its neighbours, this call takes the service id as a signed long, so callers
        /// holding a ulong id must convert it.
        /// </summary>
        [DllImport(Library)] internal static extern int svc_pvr_stop_reocrding_sync(long serviceId, string calledApp);
        [DllImport(Library)] internal static extern int svc_pvr_stop_timeshift(ulong serviceId, PsShowE show, string calledApp);
        /// <summary>
        /// Two outputs come back in one call: the record state enum, and a bool for timeshift.
        /// </summary>
        [DllImport(Library)] internal static extern int svc_pvr_get_record_state_by_service_id(ulong serviceId, ref PsRecordStateE recordState, ref bool isTimeshift);
        [DllImport(Library)] internal static extern int svc_pvr_is_past_record_complete(ulong serviceId, ref bool result);
        /// <summary>
        /// The current live TV service id is written into the ref ulong.
        /// </summary>
        [DllImport(Library)] internal static extern int svc_pvr_get_current_livetv_service_id(ref ulong serviceId);

        /// <summary>
        /// Callback registration: the callback and the caller's data go to the library as pointers.
        /// </summary>
        internal static class Internal
        {
            /// <summary>
            /// Whatever the callback pointer refers to must stay alive until the matching
            /// unregister call, because the library keeps only the raw pointer.
            /// </summary>
            [DllImport(Library)] internal static extern int svc_pvr_register_signal_cb(IntPtr callback, IntPtr userData);
            /// <summary>
            /// Unregistering takes only the callback pointer, so it must be the same pointer value
            /// that was registered.
            /// </summary>
            [DllImport(Library)] internal static extern int svc_pvr_unregister_signal_cb(IntPtr callback);
            [DllImport(Library)] internal static extern int svc_pvr_register_result_pvr_cb(IntPtr callback, IntPtr userData);
            [DllImport(Library)] internal static extern int svc_pvr_unregister_result_pvr_cb(IntPtr callback);
            [DllImport(Library)] internal static extern int svc_pvr_register_to_other_apps_cb(IntPtr callback, IntPtr userData);
            [DllImport(Library)] internal static extern int svc_pvr_unregister_to_other_apps_cb(IntPtr callback);
        }
    }
}
