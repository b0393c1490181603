/*
 * Exposes PVR playback, recording and status operations as instance methods on a lazily created
 * singleton. Each method is a thin wrapper that logs its name and forwards its arguments to the
 * matching PvrServiceCTypeAPI native function. GetInstance builds the singleton once. Its
 * constructor stores whether the device supports PVR in a static flag and refuses construction
 * without the internal platform privilege. Every wrapper checks that flag first and throws
 * NotImplementedException when PVR is unsupported; otherwise it returns the native status code
 * untouched. Most calls take an int handle, which the handle methods at the top return through ref
 * parameters.
 */
using System;
using System.Text;
using Tizen.TV.System.Config;
using Tizen.TV.Broadcast.Pvr.Types;

namespace Tizen.TV.Broadcast.Pvr
{
    public class ControlAPI
    {
        /// <summary>
        /// Stays null until a construction succeeds, so a constructor that throws leaves it null
        /// and the next GetInstance call tries again.
        /// </summary>
        private static ControlAPI instance = null;
        /// <summary>
        /// Lock object that serialises the first construction in GetInstance.
        /// </summary>
        private static readonly object looker = new object();
        /// <summary>
        /// Starts true and is overwritten by the constructor; because it is static, the value read
        /// at construction time governs every wrapper below.
        /// </summary>
        private static bool isSupportPVR = true;

        private ControlAPI()
        {
            // Stored before the privilege check, so the support flag is updated even when the
            // check below fails or throws.
            isSupportPVR = PrivilegeChecker.IsSupported();

            // Without the privilege, construction fails with MethodAccessException carrying the
            // privilege name, and GetInstance lets it propagate.
            if (!PrivilegeChecker.IsAllowed("http://tizen.org/privilege/internal/default/platform"))
            {
                throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
            }
        }

        public static ControlAPI GetInstance()
        {
            Interop.Logger.Fatal("==================== Run GetInstance ====================");
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops a thread that waited on the lock from building a second
            // instance.
            if (instance == null)
            {
                lock (ControlAPI.looker)
                {
                    if (instance == null)
                    {
                        instance = new ControlAPI();
                        return instance;
                    }
                }
            }

            return instance;
        }

        /// <summary>
        /// Asks the native service for a handle, written into handle; the int returned is the
        /// native status code, not the handle.
        /// </summary>
        public int ReserveHandle(ref int handle)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run ReserveHandle ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_get_handle(ref handle);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Fills handleList with handles for recording and reports how many through count.
        /// </summary>
        public int GetHandleForRecord(int[] handleList, ref int count)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run GetHandleForRecord ====================");
                // The capacity passed to native code is the array length, so the caller sizes
                // handleList; a null array throws NullReferenceException here before any native
                // call is made.
                int ret = PvrServiceCTypeAPI.svc_pvr_get_handle_for_record(handleList, handleList.Length, ref count);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Like ReserveHandle, but asks for a handle meant for playback; the handle comes back
        /// through the ref parameter.
        /// </summary>
        public int GetHandleForPlayback(ref int handle)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run GetHandleForPlayback ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_get_handle_for_playback(ref handle);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Gives back a handle obtained from one of the methods above; the handle value is passed
        /// through without any check here.
        /// </summary>
        public int ReleaseHandle(int handle)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run ReleaseHandle ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_release_handle(handle);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        // Playback API Start
        public int PlayPause(int handle)
        {
            // Pauses playback on the given handle; PlayResume is the matching call to continue it.
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run PlayPause ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_play_pause(handle);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Advances playback on the handle by one frame through a single native call.
        /// </summary>
        public int PlayStepFrame(int handle)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run PlayStepFrame ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_step_frame(handle);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public int PlayResume(int handle)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run PlayResume ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_play_resume(handle);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// forwardType is forwarded unchanged as the enum value the native side expects; no mapping
        /// happens here.
        /// </summary>
        public int PlayForward(int handle, PsPlayForwardType forwardType)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run PlayForward ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_play_forward(handle, forwardType);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Mirrors PlayForward, with rewindType passed to native code as given.
        /// </summary>
        public int PlayRewind(int handle, PsPlayRewindType rewindType)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run PlayRewind ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_play_rewind(handle, rewindType);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// skipType, skipPos and rate go to native code as given, with no range or sign check in
        /// this layer.
        /// </summary>
        public int PlaySkip(int handle, PsPlaySkipType skipType, int skipPos, int rate)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run PlaySkip ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_play_skip(handle, skipType, skipPos, rate);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// uri and startPos are forwarded unchanged; an empty or null uri is not rejected here, so
        /// the native result code is the only report.
        /// </summary>
        public int PlayStart(int handle, string uri, int startPos)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run PlayStart ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_play_start(handle, uri, startPos);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Stops playback on the handle; the handle itself is released separately through
        /// ReleaseHandle.
        /// </summary>
        public int PlayStop(int handle)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run PlayStop ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_play_stop(handle);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }
        // Playback API End

        // Record API Start
        public int RecordStart(int handle, ulong serviceId, PsRecordType recordType)
        {
            // Starts recording the service identified by serviceId on the given handle; recordType
            // selects the kind of recording and is forwarded unchanged.
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run RecordStart ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_record_start(handle, serviceId, recordType);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public int RecordStop(int handle)
        {
            // Stops recording on the handle; the native status code is the only result.
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run RecordStop ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_record_stop(handle);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public int SwitchToRecord(int handle, PsSwitchType switchType)
        {
            // Switches the handle's activity to recording in the manner switchType selects; the
            // enum goes to native code unchanged.
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run SwitchToRecord ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_switch_to_record(handle, switchType);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }
        // Record API End

        public int StopPvr(int handle)
        {
            // Stops PVR activity on the handle through a single native call.
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run StopPvr ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_stop_pvr(handle);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public int GetProgress(int handle, ref PsResult result, ref long time, ref long duration)
        {
            if (isSupportPVR)
            {
                // One native call fills result, time and duration through the ref parameters;
                // their units are not converted in this layer.
                Interop.Logger.Fatal("==================== Run GetProgress ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_get_progress(handle, ref result, ref time, ref duration);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public int SetRecordingMaxDuration(int handle, int duration)
        {
            if (isSupportPVR)
            {
                // duration is forwarded as an int with no range check; GetRecordingMaxDuration
                // reads the value back.
                Interop.Logger.Fatal("==================== Run SetRecordingMaxDuration ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_set_recording_duration(handle, duration);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public int GetRecordingMaxDuration(int handle, ref int duration)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run GetRecordingMaxDuration ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_get_recording_duration(handle, ref duration);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Checks, for the given serviceId, whether a channel change is possible while recording;
        /// the verdict comes back through result.
        /// </summary>
        public int IsChChangeAvailableOnRecording(ulong serviceId, ref bool result)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run GetRecordingMaxDuration ====================");
                uint tmpResult = 0; // boolean 
                int ret = PvrServiceCTypeAPI.svc_pvr_is_ch_change_available_on_recording(serviceId, ref tmpResult);
                // Only a native value of exactly 1 becomes true; 0 or any other value, such as 2,
                // becomes false. result is assigned even when ret reports failure.
                result = (tmpResult == 1) ? true : false;
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The native call writes the recording URI into the caller's StringBuilder; the returned
        /// int is only the status code.
        /// </summary>
        public int GetRecordingUri(int handle, StringBuilder uri)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run GetRecordingUri ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_get_recording_uri(handle, uri);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Derives a companion path from the recording URI by making the same native URI call as
        /// GetRecordingUri and then rewriting the extension.
        /// </summary>
        public int GetInfUri(int handle, StringBuilder uri)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run GetInfUri ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_get_recording_uri(handle, uri);
                // Replaces every occurrence of .srf in the builder, wherever it appears; for
                // example /rec/show.srf becomes /rec/show.inf. It runs even when ret reports
                // failure, on whatever text the builder then holds.
                uri.Replace(".srf", ".inf");
                // The rewritten URI is logged before returning.
                string content = string.Format("recordinguri = {0}", uri.ToString());
                Interop.Logger.Fatal(content);

                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// isTimeshift is a PsRecordType naming the kind of recording to pre-check for serviceId;
        /// the native verdict is written into result.
        /// </summary>
        public int IsRecordingAvailable(ulong serviceId, PsRecordType isTimeshift, ref PsResult result)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run IsRecordingAvailable ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_precheck_recording_available(serviceId, isTimeshift, ref result);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Asks whether serviceId is being timeshifted; uses the same uint-to-bool mapping where
        /// only 1 counts as true.
        /// </summary>
        public int IsTimeshifting(ulong serviceId, ref bool result)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run IsTimeshifting ====================");
                uint tmpResult = 0; // boolean 
                int ret = PvrServiceCTypeAPI.svc_pvr_is_timeshifting(serviceId, ref tmpResult);
                // Same rule as the other queries: tmpResult 1 gives true, anything else false.
                result = (tmpResult == 1) ? true : false;
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Asks whether serviceId is currently recording, mapped to bool in the same way.
        /// </summary>
        public int IsRecording(ulong serviceId, ref bool result)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run IsRecording ====================");
                uint tmpResult = 0; // boolean 
                int ret = PvrServiceCTypeAPI.svc_pvr_is_recording(serviceId, ref tmpResult);
                result = (tmpResult == 1) ? true : false;
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Asks whether serviceId has a timer recording, with the same 1-only true mapping.
        /// </summary>
        public int IsTimerRecording(ulong serviceId, ref bool result)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run IsTimerRecording ====================");
                uint tmpResult = 0; // boolean 
                int ret = PvrServiceCTypeAPI.svc_pvr_is_timer_recording(serviceId, ref tmpResult);
                result = (tmpResult == 1) ? true : false;
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Service-wide query that takes no id; reports whether any recording is in progress.
        /// </summary>
        public int IsRecordingNow(ref bool result)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run IsRecordingNow ====================");
                uint tmpResult = 0; // boolean 
                int ret = PvrServiceCTypeAPI.svc_pvr_is_recording_now(ref tmpResult);
                result = (tmpResult == 1) ? true : false;
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Answered by the native multimedia-playing query, mapped to bool with the same rule.
        /// </summary>
        public int IsPlayingNow(ref bool result)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run IsPlayingNow ====================");
                uint tmpResult = 0; // boolean 
                int ret = PvrServiceCTypeAPI.svc_pvr_is_playing_multimedia(ref tmpResult);
                result = (tmpResult == 1) ? true : false;
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The native side writes the time into the ref parameter; no unit conversion happens here.
        /// </summary>
        public int GetMaxRecordableTime(ref int time)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run GetMaxRecordableTime ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_get_max_recordable_time(ref time);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Service-wide counterpart of IsTimeshifting that takes no service id.
        /// </summary>
        public int IsTimeshiftingNow(ref bool result)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run IsTimeshiftingNow ====================");
                uint tmpResult = 0; // boolean 
                int ret = PvrServiceCTypeAPI.svc_pvr_is_timeshifting_now(ref tmpResult);
                result = (tmpResult == 1) ? true : false;
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// sourceType is a plain int passed to native code as given; the answer is mapped to bool
        /// with the 1-only rule.
        /// </summary>
        public int IsSourceChangeAvailableOnRecording(int sourceType, ref bool result)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run IsSourceChangeAvailableOnRecording ====================");
                uint tmpResult = 0; // boolean 
                int ret = PvrServiceCTypeAPI.svc_pvr_is_source_change_available_on_recording(sourceType, ref tmpResult);
                result = (tmpResult == 1) ? true : false;
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// As in GetHandleForRecord, the array length is passed as the capacity and count goes by
        /// reference.
        /// </summary>
        public int GetRecordingServiceidList(ulong[] service_id_list, ref int count)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run GetRecordingServiceidList ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_get_recording_service_id_list(service_id_list, service_id_list.Length, ref count);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Starts a recording by service id rather than by handle; show, calledApp and reminder are
        /// passed through as given.
        /// </summary>
        public int StartRecordingEx(ulong serviceId, PsShowE show, string calledApp, ulong reminder)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run StartRecordingEx ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_start_recording_ex(serviceId, show, calledApp, reminder);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Takes a signed long service id, unlike the ulong used by the other service-id methods,
        /// and passes it and calledApp to the native stop call.
        /// </summary>
        public int StopReocrdingSync(long serviceId, string calledApp)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run StartRecordingEx ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_stop_reocrding_sync(serviceId, calledApp);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Stops timeshift for serviceId, passing show and calledApp unchanged.
        /// </summary>
        public int StopTimeshift(ulong serviceId, PsShowE show, string calledApp)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run StopTimeshift ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_stop_timeshift(serviceId, show, calledApp);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// One native call writes both RecState and IsTimeshift; IsTimeshift is a bool handed
        /// straight to native code rather than routed through a uint as the Is* queries are.
        /// </summary>
        public int GetRecordStateByServiceId(ulong serviceId, ref PsRecordStateE RecState, ref bool IsTimeshift)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run GetRecordStateByServiceId ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_get_record_state_by_service_id(serviceId, ref RecState, ref IsTimeshift);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Unlike the other Is* queries, result is a bool passed directly to native code with no
        /// 1-only mapping.
        /// </summary>
        public int IsPastRecordComplete(ulong serviceId, ref bool result)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run IsPastRecordComplete ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_is_past_record_complete(serviceId, ref result);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The service id of the current live TV service is written into serviceId by the native
        /// call.
        /// </summary>
        public int GetCurrentLivetvServiceId(ref ulong serviceId)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run GetCurrentLivetvServiceId ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_get_current_livetv_service_id(ref serviceId);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }
    }
}
