/* Stand-in for the TV's PVR service library (libpvr-service-api.so, 021): handles, playback, recordings, callbacks. */
#include <stdint.h>
#include <pthread.h>
#include "stub.h"

/* Handles are reserved and released; a handle plays a URI or records a service, and what was set on it is kept and
 * read back. No recording device is attached and nothing is recorded to disk. A recording started for another app
 * (svc_pvr_start_recording_ex) is told to the other-app callbacks as the method and command the callers name
 * (PsmSchedule, PsCmdStart: 0 and 0 in their declared order, as no file gives the numbers), result 0. No file gives
 * what the signal and PVR-result callbacks receive: they are kept, never called. The enum numbers the service
 * answers (PsResult, DeviceStatus) are 0; a record state is PsRecordStateNone (0) without a recording, else 2,
 * past PsRecordStateE's two named members (no file gives the number of a recording in progress). */
#define MAX_HANDLES 16
#define MAX_CALLBACKS 16
#define RECORD_STATE_NONE 0
#define RECORD_STATE_RECORDING 2
#define OK 0
#define FAIL -1

typedef struct { int method, cmd; uint64_t service_id; int result; } third_part_result;
typedef void (*third_part_cb)(third_part_result result, void *user_data);

static struct {
    int used, playing, paused, recording, duration;
    uint64_t service_id;
    char uri[1024];
} handles[MAX_HANDLES];
static struct { void *cb, *user_data; } signal_cbs[MAX_CALLBACKS], result_cbs[MAX_CALLBACKS], other_app_cbs[MAX_CALLBACKS];
static int default_device = -1;
static uint64_t livetv_service_id;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static int valid(int handle)
{
    return handle >= 0 && handle < MAX_HANDLES && handles[handle].used;
}

static int recording_of(uint64_t service_id)
{
    int i;
    for (i = 0; i < MAX_HANDLES; i++)
        if (handles[i].used && handles[i].recording && handles[i].service_id == service_id)
            return i;
    return -1;
}

static int any(int recording)
{
    int i;
    for (i = 0; i < MAX_HANDLES; i++)
        if (handles[i].used && (recording ? handles[i].recording : handles[i].playing))
            return 1;
    return 0;
}

static int reserve(void)
{
    int i;
    for (i = 0; i < MAX_HANDLES; i++)
        if (!handles[i].used) {
            memset(&handles[i], 0, sizeof handles[i]);
            handles[i].used = 1;
            return i;
        }
    return -1;
}

static int add_cb(void *list, void *cb, void *user_data)
{
    struct { void *cb, *user_data; } *slots = list;
    int i;
    for (i = 0; i < MAX_CALLBACKS; i++)
        if (!slots[i].cb || slots[i].cb == cb) {
            slots[i].cb = cb;
            slots[i].user_data = user_data;
            return OK;
        }
    return FAIL;
}

static int remove_cb(void *list, void *cb)
{
    struct { void *cb, *user_data; } *slots = list;
    int i;
    for (i = 0; i < MAX_CALLBACKS; i++)
        if (slots[i].cb == cb) {
            slots[i].cb = NULL;
            return OK;
        }
    return FAIL;
}

int svc_pvr_service_init(void) { return OK; }
int svc_pvr_service_destroy(void) { return OK; }

int svc_pvr_is_need_performance_test(unsigned *result) { *result = 0; return OK; }
int svc_pvr_start_performance_test(int dev) { return FAIL; }
int svc_pvr_get_performance_test_result(int dev, int *result) { *result = 0; return FAIL; }
int svc_pvr_set_default_rec_device(int dev) { default_device = dev; return OK; }
int svc_pvr_get_default_rec_device(int *dev) { *dev = default_device; return OK; }
int svc_pvr_get_device_list(int *list, int max, int *count) { *count = 0; return OK; }
int svc_pvr_get_device_info(int dev, void *info) { return FAIL; }
int svc_pvr_is_available(unsigned *result) { *result = 0; return OK; }

int svc_pvr_get_handle(int *handle)
{
    pthread_mutex_lock(&lock);
    *handle = reserve();
    pthread_mutex_unlock(&lock);
    return *handle < 0 ? FAIL : OK;
}

int svc_pvr_get_handle_for_record(int *list, int max, int *count)
{
    int i, n = 0;
    for (i = 0; i < MAX_HANDLES && n < max; i++)
        if (handles[i].used && handles[i].recording)
            list[n++] = i;
    *count = n;
    return OK;
}

int svc_pvr_get_handle_for_playback(int *handle)
{
    int i;
    for (i = 0; i < MAX_HANDLES; i++)
        if (handles[i].used && handles[i].playing) {
            *handle = i;
            return OK;
        }
    *handle = -1;
    return FAIL;
}

int svc_pvr_release_handle(int handle)
{
    if (!valid(handle))
        return FAIL;
    handles[handle].used = 0;
    return OK;
}

int svc_pvr_play_start(int handle, const char *uri, int start_pos)
{
    if (!valid(handle) || !uri)
        return FAIL;
    snprintf(handles[handle].uri, sizeof handles[handle].uri, "%s", uri);
    handles[handle].playing = 1;
    handles[handle].paused = 0;
    STUB_LOG("pvr", "play %d %s from %d", handle, uri, start_pos);
    return OK;
}

int svc_pvr_play_pause(int handle) { if (!valid(handle) || !handles[handle].playing) return FAIL; handles[handle].paused = 1; return OK; }
int svc_pvr_play_resume(int handle) { if (!valid(handle) || !handles[handle].playing) return FAIL; handles[handle].paused = 0; return OK; }
int svc_pvr_step_frame(int handle) { return valid(handle) && handles[handle].playing ? OK : FAIL; }
int svc_pvr_play_forward(int handle, int type) { return valid(handle) && handles[handle].playing ? OK : FAIL; }
int svc_pvr_play_rewind(int handle, int type) { return valid(handle) && handles[handle].playing ? OK : FAIL; }
int svc_pvr_play_skip(int handle, int type, int pos, int rate) { return valid(handle) && handles[handle].playing ? OK : FAIL; }
int svc_pvr_play_stop(int handle) { if (!valid(handle) || !handles[handle].playing) return FAIL; handles[handle].playing = 0; return OK; }

int svc_pvr_record_start(int handle, uint64_t service_id, int type)
{
    if (!valid(handle))
        return FAIL;
    handles[handle].recording = 1;
    handles[handle].service_id = service_id;
    STUB_LOG("pvr", "record %d service %llu", handle, (unsigned long long)service_id);
    return OK;
}

int svc_pvr_record_stop(int handle) { if (!valid(handle) || !handles[handle].recording) return FAIL; handles[handle].recording = 0; return OK; }
int svc_pvr_switch_to_record(int handle, int type) { return valid(handle) && handles[handle].recording ? OK : FAIL; }

int svc_pvr_stop_pvr(int handle)
{
    if (!valid(handle))
        return FAIL;
    handles[handle].playing = handles[handle].recording = 0;
    return OK;
}

int svc_pvr_get_progress(int handle, int *result, int64_t *time, int64_t *duration)
{
    if (!valid(handle))
        return FAIL;
    *result = 0;
    *time = 0;
    *duration = handles[handle].duration;
    return OK;
}

int svc_pvr_set_recording_duration(int handle, int duration) { if (!valid(handle)) return FAIL; handles[handle].duration = duration; return OK; }
int svc_pvr_get_recording_duration(int handle, int *duration) { if (!valid(handle)) return FAIL; *duration = handles[handle].duration; return OK; }

/* The channel can be changed while nothing records, or to the service that is being recorded. */
int svc_pvr_is_ch_change_available_on_recording(uint64_t service_id, unsigned *result)
{
    *result = !any(1) || recording_of(service_id) >= 0;
    return OK;
}

/* The recording of a handle is a .srf file named after its service (021 turns it into the .inf beside it). The
 * caller's buffer holds at least 256 characters. */
int svc_pvr_get_recording_uri(int handle, char *uri)
{
    if (!valid(handle) || !handles[handle].recording)
        return FAIL;
    snprintf(uri, 256, "pvr/%llu.srf", (unsigned long long)handles[handle].service_id);
    return OK;
}

int svc_pvr_precheck_recording_available(uint64_t service_id, int type, int *result) { *result = 0; return OK; }
int svc_pvr_is_timeshifting(uint64_t service_id, unsigned *result) { *result = 0; return OK; }
int svc_pvr_is_recording(uint64_t service_id, unsigned *result) { *result = recording_of(service_id) >= 0; return OK; }
int svc_pvr_is_timer_recording(uint64_t service_id, unsigned *result) { *result = 0; return OK; }
int svc_pvr_is_recording_now(unsigned *result) { *result = any(1); return OK; }
int svc_pvr_is_playing_multimedia(unsigned *result) { *result = any(0); return OK; }
int svc_pvr_get_max_recordable_time(int *time) { *time = 0; return OK; }
int svc_pvr_is_timeshifting_now(unsigned *result) { *result = 0; return OK; }
int svc_pvr_is_source_change_available_on_recording(int source, unsigned *result) { *result = !any(1); return OK; }

int svc_pvr_get_recording_service_id_list(uint64_t *list, int max, int *count)
{
    int i, n = 0;
    for (i = 0; i < MAX_HANDLES && n < max; i++)
        if (handles[i].used && handles[i].recording)
            list[n++] = handles[i].service_id;
    *count = n;
    return OK;
}

int svc_pvr_start_recording_ex(uint64_t service_id, int show, const char *called_app, uint64_t reminder)
{
    third_part_result told = { 0, 0, service_id, 0 };
    int i, handle;
    pthread_mutex_lock(&lock);
    handle = recording_of(service_id) >= 0 ? -1 : reserve();
    pthread_mutex_unlock(&lock);
    if (handle < 0)
        return FAIL;
    svc_pvr_record_start(handle, service_id, 0);
    STUB_LOG("pvr", "recording %llu for %s", (unsigned long long)service_id, called_app ? called_app : "");
    for (i = 0; i < MAX_CALLBACKS; i++)
        if (other_app_cbs[i].cb)
            ((third_part_cb)other_app_cbs[i].cb)(told, other_app_cbs[i].user_data);
    return OK;
}

int svc_pvr_stop_reocrding_sync(int64_t service_id, const char *called_app)
{
    int handle = recording_of((uint64_t)service_id);
    if (handle < 0)
        return FAIL;
    handles[handle].used = 0;
    return OK;
}

int svc_pvr_stop_timeshift(uint64_t service_id, int show, const char *called_app) { return FAIL; }

int svc_pvr_get_record_state_by_service_id(uint64_t service_id, int *state, int *is_timeshift)
{
    *state = recording_of(service_id) >= 0 ? RECORD_STATE_RECORDING : RECORD_STATE_NONE;
    *is_timeshift = 0;
    return OK;
}

int svc_pvr_is_past_record_complete(uint64_t service_id, int *result) { *result = 0; return OK; }
int svc_pvr_get_current_livetv_service_id(uint64_t *service_id) { *service_id = livetv_service_id; return OK; }

int svc_pvr_register_signal_cb(void *cb, void *user_data) { return add_cb(signal_cbs, cb, user_data); }
int svc_pvr_unregister_signal_cb(void *cb) { return remove_cb(signal_cbs, cb); }
int svc_pvr_register_result_pvr_cb(void *cb, void *user_data) { return add_cb(result_cbs, cb, user_data); }
int svc_pvr_unregister_result_pvr_cb(void *cb) { return remove_cb(result_cbs, cb); }
int svc_pvr_register_to_other_apps_cb(void *cb, void *user_data) { return add_cb(other_app_cbs, cb, user_data); }
int svc_pvr_unregister_to_other_apps_cb(void *cb) { return remove_cb(other_app_cbs, cb); }
