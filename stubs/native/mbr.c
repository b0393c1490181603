/* Stand-in for the MBR (universal remote) client library: the activities set here are kept and read back as the
 * JSON the managed wrapper parses; a registered callback is called when an activity is added, changed or removed.
 * The event numbers below are not given by any file of the project: they are the order in which the wrapper's
 * enums (072 MbrTypes.cs) name them. */
#include <stdarg.h>
#include "stub.h"

#define MAX_ACTIVITY 8          /* the wrapper's ActivityInfo holds 8 units */
#define KEY_MAP 80              /* the wrapper reads 80 key map entries */
#define INDEX_NONE (-2)         /* no active device: 072's MbrActivityIndex.InvalidActivityIndex, which callers check */
#define EVENT_ACTIVITY_CHANGED 0 /* MbrEventMessage.MBR_EVENT_ACTIVITY_CHANGED */
#define MODIFY_ADD 0             /* ActivityModifyType.MODIFY_ADD */
#define MODIFY_DELETE 1          /* ActivityModifyType.MODIFY_DELETE */
#define MODIFY_MODIFY 2          /* ActivityModifyType.MODIFY_MODIFY */

typedef void (*mbr_event_cb)(void *user_data, const char *event_data);

struct activity {
    int used;
    int source;
    int device_type;
    int setting_method;
    char name[128];
    char codeset[128];
};

static struct activity activities[MAX_ACTIVITY];
static int current = INDEX_NONE;
static int last_stb = INDEX_NONE;
static mbr_event_cb callback;
static void *callback_data;

struct buf { char *s; size_t len, cap; };

static void put(struct buf *b, const char *fmt, ...)
{
    va_list ap;
    int n;
    va_start(ap, fmt);
    n = vsnprintf(NULL, 0, fmt, ap);
    va_end(ap);
    if (b->len + n + 1 > b->cap) {
        b->cap = (b->len + n + 1) * 2;
        b->s = realloc(b->s, b->cap);
    }
    va_start(ap, fmt);
    vsnprintf(b->s + b->len, n + 1, fmt, ap);
    va_end(ap);
    b->len += n;
}

static void put_activity(struct buf *b, int i)
{
    const struct activity *a = &activities[i];
    int k;
    put(b, "{\"activityindex\":%d,\"ActivityMode\":0,\"VideoSource\":%d,\"First Device Type\":%d,\"Second Device Type\":0,"
        "\"First MBR Setting Method\":%d,\"Second MBR Setting Method\":0,\"Activity Name\":\"%s\",\"First Brand\":\"%s\","
        "\"Second Brand\":\"\",\"Codeset For First\":\"%s\",\"Codeset For Second\":\"\"",
        i, a->source, a->device_type, a->setting_method, a->name, a->name, a->codeset);
    put(b, ",\"Supported Key Map For First Index\":[");
    for (k = 0; k < KEY_MAP; k++)
        put(b, "%s{\"Supported Key Map For First\":false}", k ? "," : "");
    put(b, "],\"Supported Key Map For Second Index\":[");
    for (k = 0; k < KEY_MAP; k++)
        put(b, "%s{\"Supported Key Map For Second\":false}", k ? "," : "");
    put(b, "]}");
}

/* The activities that match (source -1: all) as {"Activity Number": n, "ActivityNum Index": [...]}; NULL when
 * none matches and empty_is_null is set. */
static char *activity_json(int source, int only, int empty_is_null)
{
    struct buf b = { 0 };
    int i, n = 0;
    for (i = 0; i < MAX_ACTIVITY; i++)
        if (activities[i].used && (only >= 0 ? i == only : (source < 0 || activities[i].source == source)))
            n++;
    if (n == 0 && empty_is_null)
        return NULL;
    put(&b, "{\"Activity Number\":%d,\"ActivityNum Index\":[", n);
    n = 0;
    for (i = 0; i < MAX_ACTIVITY; i++)
        if (activities[i].used && (only >= 0 ? i == only : (source < 0 || activities[i].source == source))) {
            put(&b, n++ ? "," : "");
            put_activity(&b, i);
        }
    put(&b, "]}");
    return b.s;
}

static int find_source(int source)
{
    int i;
    for (i = 0; i < MAX_ACTIVITY; i++)
        if (activities[i].used && activities[i].source == source)
            return i;
    return -1;
}

static void notify(int modify, int source)
{
    char event[128];
    if (!callback)
        return;
    snprintf(event, sizeof event, "{\"EventType\":%d,\"ModifyType\":%d,\"SourceType\":\"%d\"}",
             EVENT_ACTIVITY_CHANGED, modify, source);
    callback(callback_data, event);
}

static void remove_at(int i)
{
    int source = activities[i].source;
    memset(&activities[i], 0, sizeof activities[i]);
    if (current == i)
        current = INDEX_NONE;
    if (last_stb == i)
        last_stb = INDEX_NONE;
    notify(MODIFY_DELETE, source);
}

int mbr_get_max_activity_number(void) { return MAX_ACTIVITY; }
int mbr_get_activity_index(void) { return current; }
int mbr_is_supported(void) { return 1; }

char *CS_mbr_get_activity_info(void) { return activity_json(-1, -1, 0); }
char *CS_mbr_get_current_activity_info(void) { return current < 0 ? NULL : activity_json(-1, current, 1); }
char *CS_mbr_get_activity_info_for_last_stb(void) { return last_stb < 0 ? NULL : activity_json(-1, last_stb, 1); }
char *CS_mbr_get_all_activity_info_by_source(int source) { return activity_json(source, -1, 1); }

char *CS_mbr_get_activity_info_by_source(int source)
{
    int i = find_source(source);
    return i < 0 ? NULL : activity_json(-1, i, 1);
}

char *CS_mbr_get_activity_info_by_source_for_stb(int source) { return CS_mbr_get_activity_info_by_source(source); }

char *CS_mbr_get_virtual_remote_info(void)
{
    return strdup("{\"LayoutName\":\"\",\"ButtonSize\":0,\"NeedUpdateLayout\":false,\"NeedUpdateCodeset\":false,"
                  "\"DefaultFocusButtonName\":\"\",\"ButtonIndex\":[]}");
}

int mbr_set_activity(int source, int device_type, const char *device_name, const char *codeset, int online, int set_type)
{
    int i = find_source(source), modify = MODIFY_MODIFY;
    if (i < 0) {
        for (i = 0; i < MAX_ACTIVITY && activities[i].used; i++)
            ;
        if (i == MAX_ACTIVITY)
            return 0;
        modify = MODIFY_ADD;
    }
    activities[i].used = 1;
    activities[i].source = source;
    activities[i].device_type = device_type;
    activities[i].setting_method = set_type;
    snprintf(activities[i].name, sizeof activities[i].name, "%s", device_name ? device_name : "");
    snprintf(activities[i].codeset, sizeof activities[i].codeset, "%s", codeset ? codeset : "");
    notify(modify, source);
    return 1;
}

void mbr_set_activity_index(int index)
{
    current = (index >= 0 && index < MAX_ACTIVITY && activities[index].used) ? index : INDEX_NONE;
    if (current != INDEX_NONE)
        last_stb = current;
}

void mbr_remove_activity(int index)
{
    if (index >= 0 && index < MAX_ACTIVITY && activities[index].used)
        remove_at(index);
}

void mbr_remove_activity_all_by_source(int source)
{
    int i;
    for (i = 0; i < MAX_ACTIVITY; i++)
        if (activities[i].used && activities[i].source == source)
            remove_at(i);
}

void mbr_remove_all_activity(void)
{
    int i;
    for (i = 0; i < MAX_ACTIVITY; i++)
        if (activities[i].used)
            remove_at(i);
}

int CS_mbr_register_event_callback(mbr_event_cb cb, void *user_data, int receive_type)
{
    callback = cb;
    callback_data = user_data;
    return 1;
}

int CS_mbr_unregister_event_callback(mbr_event_cb cb, void *user_data)
{
    if (!callback || callback != cb)
        return 0;
    callback = NULL;
    callback_data = NULL;
    return 1;
}

/* Sending a key, a channel or an IR code goes to no device here. */
int mbr_send_channel_number(int major, int minor) { return 1; }
int mbr_send_channel_number_with_source_type(int major, int minor, int source) { return 1; }
int mbr_send_channel_number_with_source_type_no_change_source(int major, int minor, int source) { return 1; }
int mbr_send_key_index(int key, int device_type, int from_ir) { return 1; }
int mbr_send_key_index_to_activity(int key, int device_type, int from_ir, int index) { return 1; }
int mbr_send_ir(const char *key_name, int from_ir) { return 1; }
int mbr_send_power_ir(int optical_hts) { return 1; }
int mbr_update_current_device_from_online(void) { return 1; }

/* No key map is kept: no key is supported. */
int mbr_is_supported_keycode(int key_code) { return 0; }
int mbr_is_supported_keycode_by_source(int key_code, int source) { return 0; }
int mbr_is_input_source_valid(int source) { return 1; }
int mbr_mode(void) { return 0; }
int mbr_handled(const char *key_name) { return 0; }

void mbr_powersync(int source) { STUB_LOG("mbr", "powersync %d", source); }
void CS_mbr_unit_test_init(int device_type, int source) { STUB_LOG("mbr", "unit test init %d %d", device_type, source); }
void set_mbr_activate_data(int state_from, const char *headend, const char *device_type, const char *provider)
{
    STUB_LOG("mbr", "activate data %d %s %s %s", state_from, headend ? headend : "", device_type ? device_type : "", provider ? provider : "");
}
