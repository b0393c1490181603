/* Stand-in for the TV sensor library (libcapi-tvsensor-tv): each sensor's active state is kept and read back, and
 * setting it calls the activation callbacks; an ambient setting is written as a member of the JSON object in vconf
 * db/ambient_info/setting (the settings store the managed Vconf reads, vconf-store.h), then the ambient info
 * callbacks are called. Results are 1 (true, done); an unknown sensor or callback gives 0. */
#include "vconf-store.h"
#include "flatjson.h"

#define SENSOR_COUNT 3 /* LightSensor, SoundSensor, CameraSensor */
#define MAX_CB 16

typedef void (*sensor_cb)(void *user_data);
typedef struct { sensor_cb fn; void *user; } entry;

static int active[SENSOR_COUNT];
static entry activation[MAX_CB], ambient[MAX_CB];

static int add(entry *list, sensor_cb fn, void *user)
{
    int i;
    for (i = 0; i < MAX_CB; i++)
        if (!list[i].fn) {
            list[i].fn = fn;
            list[i].user = user;
            return 1;
        }
    return 0;
}

static int drop(entry *list, sensor_cb fn)
{
    int i;
    for (i = 0; i < MAX_CB; i++)
        if (fn && list[i].fn == fn) {
            list[i].fn = NULL;
            return 1;
        }
    return 0;
}

static int raise_all(entry *list)
{
    int i;
    for (i = 0; i < MAX_CB; i++)
        if (list[i].fn)
            list[i].fn(list[i].user);
    return 1;
}

int tv_sensor_get_active_value(int type) { return type >= 0 && type < SENSOR_COUNT ? active[type] : 0; }

int tv_sensor_set_active_value(int type, int on)
{
    if (type < 0 || type >= SENSOR_COUNT)
        return 0;
    active[type] = on != 0;
    return raise_all(activation);
}

int tv_sensor_register_activation_callback(sensor_cb fn, void *user) { return fn ? add(activation, fn, user) : 0; }
int tv_sensor_unregister_activation_callback(sensor_cb fn) { return drop(activation, fn); }
int tv_ambient_info_register_callback(sensor_cb fn, void *user) { return fn ? add(ambient, fn, user) : 0; }
int tv_ambient_info_unregister_callback(sensor_cb fn) { return drop(ambient, fn); }

/* Sets member key of the ambient settings to the JSON text raw. */
static int set_setting(const char *key, const char *raw)
{
    char *old = vconf_get("db/ambient_info/setting");
    char *now = json_set(old, old ? (int)strlen(old) : 0, key, raw);
    vconf_set("db/ambient_info/setting", now);
    free(old);
    free(now);
    return raise_all(ambient);
}

static int set_number(const char *key, int value)
{
    char raw[16];
    snprintf(raw, sizeof raw, "%d", value);
    return set_setting(key, raw);
}

static int set_text(const char *key, const char *value)
{
    char *raw = json_quote(value);
    int result = set_setting(key, raw);
    free(raw);
    return result;
}

int tv_ambient_info_set_setting(const char *type, int on) { return type && *type ? set_text(type, on ? "on" : "off") : 0; }
int tv_ambient_info_set_sensitivity_level(int level) { return set_number("sensitivity", level); }
int tv_ambient_info_set_display_time(int sec) { return set_number("display_time", sec); }
int tv_ambient_info_set_message(const char *msg) { return set_text("last_message", msg); }
int tv_ambient_info_set_background_content(const char *name) { return set_text("bg_content_name", name); }
int tv_ambient_info_set_slide_time(int sec) { return set_number("slide_time", sec); }
int tv_ambient_info_set_widget_order(const char *order) { return set_text("widget_order", order); }
