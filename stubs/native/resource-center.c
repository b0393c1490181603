/* Stand-in for the resource center library: the zones of the multiview layout and the apps placed in them. An app's
 * zone set is kept and comes back in the zone list; the audio focus is kept and tells its callback; a best-quality
 * zone switch tells its callback; the other callbacks are kept. */
#include "stub.h"

#define ZONES 32

typedef struct { int zone_id; char app_id[256]; } rc_zone;
typedef struct { int count; rc_zone zones[ZONES]; int next; } rc_zone_list;
typedef void (*audio_focus_cb)(int zone_id, void *user_data);
typedef void (*best_zone_cb)(int prev_zone_id, int cur_zone_id, int result, void *user_data);
typedef void (*max_resolution_cb)(const char *app_id, int width, int height, int framerate);

static rc_zone zones[ZONES];
static int zone_count, audio_focus, best_zone;
static audio_focus_cb focus_cb;
static void *focus_data;
static best_zone_cb best_cb;
static void *best_data;
static max_resolution_cb resolution_cb;

static void put_zone(rc_zone *list, int *count, int zone_id, const char *app_id)
{
    int i;
    for (i = 0; i < *count; i++)
        if (list[i].zone_id == zone_id)
            break;
    if (i == ZONES)
        return;
    if (i == *count)
        (*count)++;
    list[i].zone_id = zone_id;
    snprintf(list[i].app_id, sizeof list[i].app_id, "%s", app_id ? app_id : "");
}

static void drop_zone(int zone_id, const char *app_id)
{
    int i;
    for (i = 0; i < zone_count; i++) {
        if (zones[i].zone_id == zone_id && (!app_id || strcmp(zones[i].app_id, app_id) == 0)) {
            zones[i] = zones[--zone_count];
            return;
        }
    }
}

int rc_get_zone_id(rc_zone *zone, int *zone_id)
{
    if (!zone) return -1;
    *zone_id = zone->zone_id;
    return 0;
}

const char *rc_zone_get_app_id(rc_zone *zone) { return zone ? zone->app_id : NULL; }

rc_zone_list *rc_app_list_create_new(void) { return calloc(1, sizeof(rc_zone_list)); }
int rc_app_list_add(rc_zone_list *list, int zone_id, const char *app_id) { put_zone(list->zones, &list->count, zone_id, app_id); return 0; }
void rc_app_list_free(rc_zone_list *list) { free(list); }

int rc_set_resource_policy_internal(int policy) { return 0; }

int rc_set_resource_policy_app_zone_info(int policy, rc_zone_list *list)
{
    int i;
    for (i = 0; list && i < list->count; i++)
        put_zone(zones, &zone_count, list->zones[i].zone_id, list->zones[i].app_id);
    return 0;
}

int rc_set_audio_focus(int zone_id)
{
    audio_focus = zone_id;
    if (focus_cb)
        focus_cb(zone_id, focus_data);
    return 0;
}

int rc_get_audio_focus(int *zone_id) { *zone_id = audio_focus; return 0; }
int rc_register_audio_focus_changed_callback(audio_focus_cb cb, void *user_data) { focus_cb = cb; focus_data = user_data; return 0; }
int rc_unregister_audio_focus_changed_callback(audio_focus_cb cb) { if (focus_cb == cb) focus_cb = NULL; return 0; }

int rc_get_multiview_zone_list(rc_zone_list **list)
{
    rc_zone_list *copy = calloc(1, sizeof(rc_zone_list));
    memcpy(copy->zones, zones, sizeof zones);
    copy->count = zone_count;
    *list = copy;
    return 0;
}

int rc_get_next_zone(rc_zone_list *list, rc_zone **zone)
{
    if (!list || list->next >= list->count)
        return -1;
    *zone = &list->zones[list->next++];
    return 0;
}

void rc_free_zone_list(rc_zone_list *list) { free(list); }

int rc_set_app_zone_info(const char *app_id, int zone_id) { put_zone(zones, &zone_count, zone_id, app_id); return 0; }
int rc_set_removable_app_zone_info(const char *app_id, int zone_id) { put_zone(zones, &zone_count, zone_id, app_id); return 0; }
int rc_clear_removable_app_zone_info(void) { zone_count = 0; return 0; }
int rc_remove_app_zone_info(const char *app_id, int zone_id) { drop_zone(zone_id, app_id); return 0; }
int rc_set_pre_assigned_app_zone_info(const char *app_id, int zone_id) { put_zone(zones, &zone_count, zone_id, app_id); return 0; }
int rc_set_pre_assigned_app_list(rc_zone_list *list) { return rc_set_resource_policy_app_zone_info(0, list); }

int rc_switch_best_quality_zone(int cur_zone_id, int next_zone_id)
{
    best_zone = next_zone_id;
    if (best_cb)
        best_cb(cur_zone_id, next_zone_id, 0, best_data);
    return 0;
}

int rc_restore_best_quality_zone(void) { best_zone = 0; return 0; }
int rc_notify_layout_state(int state) { return 0; }
int rc_register_best_quality_zone_switched_callback(best_zone_cb cb, void *user_data) { best_cb = cb; best_data = user_data; return 0; }
int rc_unregister_best_quality_zone_switched_callback(best_zone_cb cb) { if (best_cb == cb) best_cb = NULL; return 0; }
int rc_register_max_video_resolution_changed_callback(const char *app_id, max_resolution_cb cb, void *user_data) { resolution_cb = cb; return 0; }
int rc_unregister_max_video_resolution_changed_callback(const char *app_id, max_resolution_cb cb) { if (resolution_cb == cb) resolution_cb = NULL; return 0; }
